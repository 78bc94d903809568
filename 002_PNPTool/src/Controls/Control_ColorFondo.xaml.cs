/*
 * Lets the user choose whether a card face gets a background, of which kind and in which color,
 * and exposes the choice through three read-only properties. CargaValores takes the starting
 * values from a ConfiguracionCara and fills the combo box. From then on, the checkbox, the combo
 * box and the color button's HayCambioColor event each update their property. The checkbox decides
 * whether the combo box shows, and the color button shows only when the background is on and the
 * kind is ColorSolido.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_ColorFondo.xaml
    /// </summary>
    public partial class Control_ColorFondo : UserControl
    {
        public Boolean PintarColorFondo { get; private set; }
        public String ColorFondo { get; private set; }

        public TiposGenerales.TiposFondoCarta Efecto_FondoCarta { get; private set; }


        public Control_ColorFondo()
        {
            InitializeComponent();
            // Keeps ColorFondo in step with the color picked on the button, storing the string as
            // received.
            Boton_ColorPintarMarco.HayCambioColor += HayCambioColorEnMarco;
        }

        private void HayCambioColorEnMarco(String NuevoColor)
        {
            ColorFondo = NuevoColor;
        }



        public void CargaValores(ConfiguracionCara CaraEntrada)
        {
            PintarColorFondo = CaraEntrada.PintarFondo;
            ColorFondo = CaraEntrada.ColorRellenoFondo;
            Efecto_FondoCarta = CaraEntrada.Efecto_FondoCarta;
            foreach (ComboboxItemTiposFondoCarta item in ComboboxItemTiposFondoCarta.CargarTiposFondoCarta())
            {
                ComboBox_TiposFondoCarta.Items.Add(item);
            }
            // The handler is attached before SelectedIndex is set, so this assignment raises it
            // and applies Efecto_FondoCarta and the button visibility.
            ComboBox_TiposFondoCarta.SelectionChanged += ComboBox_ComboBox_TiposFondoCarta_SelectionChanged;
            // ColorSolido selects index 0 and any other kind selects index 1.
            ComboBox_TiposFondoCarta.SelectedIndex = Efecto_FondoCarta == TiposGenerales.TiposFondoCarta.ColorSolido ? 0 : 1;
            CheckBox_PintarFondo.IsChecked = PintarColorFondo;
            // The handler is called directly so the visibility matches the loaded flag whether or
            // not setting IsChecked raised an event. Because it runs after the combo setup, it
            // hides the button again when the background is off.
            CheckBox_PintarFondo_Checked(new object(), new RoutedEventArgs());
            Boton_ColorPintarMarco.CargaValores(GestionDelColor.DevuelveColor(ColorFondo));
        }

        private void CambiaTamanoControl(Visibility Visibilidad)
        {
            // Example: with the checkbox on and ColorSolido chosen, the button shows. With the
            // checkbox off, it is hidden even for ColorSolido, and any other kind hides it too.
            if (((ComboboxItemTiposFondoCarta)ComboBox_TiposFondoCarta.SelectedItem).Value == TiposGenerales.TiposFondoCarta.ColorSolido && Visibilidad == Visibility.Visible)
            {
                Boton_ColorPintarMarco.Visibility = Visibility.Visible;
            }
            else
            {
                Boton_ColorPintarMarco.Visibility = Visibility.Hidden;
            }
        }


        private void OnLoad(object sender, RoutedEventArgs e)
        {
            CheckBox_PintarFondo.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_CheckboxPintarFondo");
        }

        private void CheckBox_PintarFondo_Checked(object sender, RoutedEventArgs e)
        {
            Visibility Visibilidad = System.Windows.Visibility.Visible;
            PintarColorFondo = FuncionesGenerales.TransformaboolIsChecked(CheckBox_PintarFondo.IsChecked);
            if (!PintarColorFondo)
            {
                Visibilidad = System.Windows.Visibility.Hidden;
            }
            ComboBox_TiposFondoCarta.Visibility = Visibilidad;
            CambiaTamanoControl(Visibilidad);
        }

        private void ComboBox_ComboBox_TiposFondoCarta_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Visibility Visibilidad = System.Windows.Visibility.Hidden;
            Efecto_FondoCarta = ((ComboboxItemTiposFondoCarta)ComboBox_TiposFondoCarta.SelectedItem).Value;

            if (Efecto_FondoCarta == TiposGenerales.TiposFondoCarta.ColorSolido)
            {
                Visibilidad = System.Windows.Visibility.Visible;
            }
            CambiaTamanoControl(Visibilidad);
        }
    }
}
