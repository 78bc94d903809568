/*
 * Dialog that collects a card range, a face type and two yes/no choices, then hands them back
 * through public properties. The constructor seeds the range boxes and fills the face list. While
 * the window is open, the text-changed and selection-changed handlers keep MaxCarta, MinCarta and
 * CaraSeleccionada in step with the controls. Accepting copies the check boxes, normalises the
 * range and sets CerradaOk before closing, so a caller should read the results only when CerradaOk
 * is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PNPTool.Properties;
using ClasesGlobalesPNPTool;
using static ClasesGlobalesPNPTool.FuncionesGenerales;
using static ClasesGlobalesPNPTool.EspacioCarta.CaraDeCarta;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_SeleccionarPanelesCaras.xaml
    /// </summary>
    public partial class Window_SeleccionarPanelesCaras : Window
    {
        /// <summary>
        /// Stays false unless the accept button closed the window; closing any other way leaves the
        /// range values as typed, neither swapped nor decremented.
        /// </summary>
        public bool CerradaOk;
        public int MaxCarta { get; set; }
        public int MinCarta { get; set; }
        public bool ImagenesSeleccionadas { get; set; }
        public bool PanelesSeleccionados { get; set; }
        public EnumTipoCara CaraSeleccionada { get; set; }
        /// <summary>
        /// Ventana para seleccinar Paneles,
        /// </summary>
        /// <param name="LimiteMin"></param>
        /// <param name="LimiteMax"></param>
        /// <param name="VentanaEntrada"></param>
        public Window_SeleccionarPanelesCaras(int LimiteMin, int LimiteMax, Window VentanaEntrada)
        {
            InitializeComponent();
            CerradaOk = false;
            Owner = VentanaEntrada;
            ImagenesSeleccionadas = false;
            PanelesSeleccionados = false;
            MaxCarta = LimiteMax;
            MinCarta = LimiteMin;
            TextBox_HastaCarta.Text = LimiteMax.ToString();
            TextBox_DesdeCarta.Text = LimiteMin.ToString();
            foreach (var x in ClasesGlobalesPNPTool.ComboboxItems.ComboboxItemTiposCaras.CargarTiposCara())
            {
                ComboBox_Cara.Items.Add(x);
            }
            // Preselects the first face type so the list never starts with nothing chosen.
            ComboBox_Cara.SelectedIndex = 0;
            Form_SeleccionarPanelesCaras_CheckBox_Imagenes.IsChecked = false;
            Form_SeleccionarPanelesCaras_CheckBox_Paneles.IsChecked = false;

        }

        private void Cambia_DesdeCarta(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Runs on every text change, so MinCarta mirrors the box; this converted value is what
            // the accept handler later swaps and decrements.
            MinCarta = ClasesGlobalesPNPTool.FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);
        }
        private void ComboBox_Cara_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedValue is cast to ComboboxItemTiposCaras because the constructor fills the
            // list with those items; its Value is the face type passed back to the caller.
            CaraSeleccionada = ((ClasesGlobalesPNPTool.ComboboxItems.ComboboxItemTiposCaras)ComboBox_Cara.SelectedValue).Value;
        }
        private void Cambia_HastaCarta(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            MaxCarta = ClasesGlobalesPNPTool.FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);
        }
        private void Boton_Aceptar_Click(object sender, EventArgs e)
        {
            // IsChecked is null when the check box is in its indeterminate state, and that case
            // counts as not selected.
            if (!Form_SeleccionarPanelesCaras_CheckBox_Imagenes.IsChecked.HasValue)
            {
                ImagenesSeleccionadas = false;
            }
            else
            {
                ImagenesSeleccionadas = ClasesGlobalesPNPTool.FuncionesGenerales.TransformaboolIsChecked(Form_SeleccionarPanelesCaras_CheckBox_Imagenes.IsChecked);
            }
            PanelesSeleccionados = ClasesGlobalesPNPTool.FuncionesGenerales.TransformaboolIsChecked(Form_SeleccionarPanelesCaras_CheckBox_Paneles.IsChecked);
            // Reversed bounds are swapped so the range always runs upward, whichever box holds the
            // larger number.
            if (MinCarta > MaxCarta)
            {
                int MinCartaAux;
                int MaxCartaAux;
                MinCartaAux = MinCarta;
                MaxCartaAux = MaxCarta;
                MaxCarta = MinCartaAux;
                MinCarta = MaxCartaAux;
            }
            // After the swap the lower bound drops by one; for example, 9 in Desde and 4 in Hasta
            // leave MinCarta 3 and MaxCarta 9.
            MinCarta -= 1;
            CerradaOk = true;
            Close();
        }

        private void Form_SeleccionarPanelesCaras_Load(object sender, RoutedEventArgs e)
        {
            // Each caption is looked up in the string resources by the control's own Name, so
            // renaming a control in the markup changes which resource key is read.
            Title = DevuelveCadenaRecurso(Name);
            Form_SeleccionarPanelesCaras_Label_Desde.Content = DevuelveCadenaRecurso(Form_SeleccionarPanelesCaras_Label_Desde.Name);
            Form_SeleccionarPanelesCaras_Label_Hasta.Content = DevuelveCadenaRecurso(Form_SeleccionarPanelesCaras_Label_Hasta.Name);
            Form_SeleccionarPanelesCaras_CheckBox_Imagenes.Content = DevuelveCadenaRecurso(Form_SeleccionarPanelesCaras_CheckBox_Imagenes.Name);
            Form_SeleccionarPanelesCaras_CheckBox_Paneles.Content = DevuelveCadenaRecurso(Form_SeleccionarPanelesCaras_CheckBox_Paneles.Name);
            Form_SeleccionarPanelesCaras_Boton_Aceptar.ToolTip = DevuelveCadenaRecurso(Form_SeleccionarPanelesCaras_Boton_Aceptar.Name);
        }
    }
}
