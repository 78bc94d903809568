/*
 * Edits one cut-line configuration through a combo of line types, a colour button, a thickness
 * box, a separation box and an extend-to-edge checkbox. The owner calls CargaConfiguracion with a
 * window and a ConfiguracionLineasDeCorte. That call fills the combo, places the colour button's
 * window and pushes each stored value into its control. After that, each change handler writes its
 * control's value back into ConfiguracionLineaCorte. Choosing a line type also decides which of
 * the other controls are shown, and the owner reads the edited settings from that property.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.LineasCorte;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using static ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte;
using ClasesGlobalesPNPTool.Tipos;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_LineasDeCorte.xaml
    /// </summary>
    public partial class Control_LineasDeCorte : UserControl
    {
        /// <summary>
        /// Starts as a default configuration and is replaced by the object passed to
        /// CargaConfiguracion; every change handler writes into whichever object it holds at that
        /// moment.
        /// </summary>
        public ConfiguracionLineasDeCorte ConfiguracionLineaCorte { get; private set; }


        /// <summary>
        /// Set by CargaConfiguracion and read later by CambiaVisibilidad_Cruz, which shows the
        /// extend-to-edge checkbox only when the full list of line types was loaded.
        /// </summary>
        private bool ComboboxCompleto = false;

        public Control_LineasDeCorte()
        {
            InitializeComponent();
            ConfiguracionLineaCorte = new ConfiguracionLineasDeCorte();

            // Captions are looked up in the resource strings by key, so the visible text comes
            // from the program's resources.
            Label_LineaDeCorte.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_LabelLineaCorteFrontal");
            CheckBox_LineaDeCorteHastaBorde.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_CheckboxHastaBorde");
            Label_Separar.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_LabelLineaCorteSeparar");

            Imagen_Grosor.ToolTip= FuncionesGenerales.DevuelveCadenaRecurso("grosor");
        }

        /// <summary>
        /// Fills the combo with either the full or the reduced list of line types; items are
        /// appended to whatever the combo already holds, and DisplayMemberPath makes each item
        /// display its Text property.
        /// </summary>
        private void CargaComboBox(bool Completo)
        {

          
            ComboBox_LineaDeCorte.DisplayMemberPath = "Text";

            ComboboxItemTiposLineasCorte[] Aux;
            if (Completo)
            {
                Aux = ComboboxItemTiposLineasCorte.CargarTiposLineasCorte();
            }
            else
            {
                Aux = ComboboxItemTiposLineasCorte.CargarTiposLineasCorte_Simple();
            }


            foreach (var t in Aux)
            {
                ComboBox_LineaDeCorte.Items.Add(t);
            }


        }

        /// <summary>
        /// Linear search for the position of the item whose Value equals EfectoEntrada: with the
        /// match third in the list the loop stops at i = 2; with no match i ends at Items.Count,
        /// one past the last item.
        /// </summary>
        private int DevuelveIndiceSeleccionado(TiposLineaCorte EfectoEntrada)
        {


            int i = 0;
            bool Salmon = false;
            do
            {

                ComboboxItemTiposLineasCorte Control_Aux = (ComboboxItemTiposLineasCorte)ComboBox_LineaDeCorte.Items[i];
                if (Control_Aux.Value == EfectoEntrada)
                {
                    Salmon = true;
                }
                else
                {
                    i++;
                }
            } while (Salmon == false && i < ComboBox_LineaDeCorte.Items.Count);

            return i;
        }
        public void CargaConfiguracion(Window VentanaEntrada, ConfiguracionLineasDeCorte LineaEntrada, bool ComboboxCompletoEntrada)
        {
            // Stored before the combo is filled so the visibility rules applied on selection know
            // which list is in use.
            ComboboxCompleto = ComboboxCompletoEntrada;
            CargaComboBox(ComboboxCompleto);

            // Screen point at the right edge and vertical middle of the colour button: a button at
            // screen (100, 200) sized 40 x 20 gives (140, 210), handed to the button as the place
            // for its window. PointToScreen needs the control to be connected to a presentation
            // source, so the control must already be shown.
            Point LocalizacionAux = Boton_ColorPintarLineaCorte.PointToScreen(new Point(0, 0));
            LocalizacionAux.X = LocalizacionAux.X + Boton_ColorPintarLineaCorte.Width;
            LocalizacionAux.Y = LocalizacionAux.Y + (Boton_ColorPintarLineaCorte.Height / 2);
            Boton_ColorPintarLineaCorte.EstableceVentana(VentanaEntrada, LocalizacionAux);

            // Assigned before any control is set, so handlers raised by the assignments below
            // write into the loaded configuration rather than the default one.
            ConfiguracionLineaCorte = LineaEntrada;
            // Selecting the item raises SelectionChanged, which stores the type and applies the
            // matching visibility layout.
            ComboBox_LineaDeCorte.SelectedIndex = DevuelveIndiceSeleccionado(LineaEntrada.Tipolinea);
            CheckBox_LineaDeCorteHastaBorde.IsChecked = LineaEntrada.LineaCorteCruzHastaBorde;


            Boton_ColorPintarLineaCorte.CargaValores(GestionDelColor.DevuelveColor(LineaEntrada.Color));

            // Thickness is shown in points without the unit text, the same unit
            // GrosorLinea_TextChanged parses it back in.
            GrosorLinea.Text = LineaEntrada.Grosor.DevuelveValorXUnitAString(TiposUnidades.pt, false, false);
            Separacion.Text = LineaEntrada.Separacion.ToString();


        }
        private void Separacion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text change re-parses the whole box into Separacion, with 0 passed as the
            // conversion's second argument.
            ConfiguracionLineaCorte.Separacion = FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);
        }

        private void GrosorLinea_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Parsed in points to match how CargaConfiguracion displays the value.
            ConfiguracionLineaCorte.Grosor = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text, TiposUnidades.pt);
        }

        private void Boton_ColorPintarLineaCorte_Click(object sender, RoutedEventArgs e)
        {
            // Copies the colour string the button exposes after its click; the configuration keeps
            // the colour as a string, which CargaConfiguracion turns back into a colour with
            // GestionDelColor.DevuelveColor.
            ConfiguracionLineaCorte.Color = Boton_ColorPintarLineaCorte.String_ColorSalida;
        }

        private void CheckBox_LineaDeCorteHastaBorde_Checked(object sender, RoutedEventArgs e)
        {
            // Reads IsChecked rather than assuming true, and TransformaboolIsChecked turns the
            // nullable state into a bool.
            ConfiguracionLineaCorte.LineaCorteCruzHastaBorde = FuncionesGenerales.TransformaboolIsChecked(CheckBox_LineaDeCorteHastaBorde.IsChecked);
        }
        /// <summary>
        /// Hidden rather than Collapsed keeps each control's layout space, so the row does not
        /// shift when the line type changes.
        /// </summary>
        private void CambiaVisibilidad_Sin_linea()
        {
            CheckBox_LineaDeCorteHastaBorde.Visibility = Visibility.Hidden;
            Boton_ColorPintarLineaCorte.Visibility = Visibility.Hidden;
            Imagen_Grosor.Visibility = Visibility.Hidden;
            GrosorLinea.Visibility = Visibility.Hidden;
            Label_Separar.Visibility = Visibility.Hidden;
            Separacion.Visibility = Visibility.Hidden;
        }

        private void CambiaVisibilidad_Normal()
        {
            CheckBox_LineaDeCorteHastaBorde.Visibility = Visibility.Hidden;
            Boton_ColorPintarLineaCorte.Visibility = Visibility.Visible;
            Imagen_Grosor.Visibility = Visibility.Visible;
            GrosorLinea.Visibility = Visibility.Visible;
            Label_Separar.Visibility = Visibility.Visible;
            Separacion.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Cross marks keep thickness and colour but drop separation; the extend-to-edge checkbox
        /// appears only with the full list of types.
        /// </summary>
        private void CambiaVisibilidad_Cruz()
        {
            CheckBox_LineaDeCorteHastaBorde.Visibility = ComboboxCompleto ? Visibility.Visible : Visibility.Hidden;
            Boton_ColorPintarLineaCorte.Visibility = Visibility.Visible;
            Imagen_Grosor.Visibility = Visibility.Visible;
            GrosorLinea.Visibility = Visibility.Visible;
            Label_Separar.Visibility = Visibility.Hidden;
            Separacion.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same layout as the cross type, except that the extend-to-edge checkbox stays hidden.
        /// </summary>
        private void CambiaVisibilidad_Completa()
        {
            CheckBox_LineaDeCorteHastaBorde.Visibility = Visibility.Hidden;
            Boton_ColorPintarLineaCorte.Visibility = Visibility.Visible;
            Imagen_Grosor.Visibility = Visibility.Visible;
            GrosorLinea.Visibility = Visibility.Visible;
            Label_Separar.Visibility = Visibility.Hidden;
            Separacion.Visibility = Visibility.Hidden;
        }

        private void ComboBox_LineaDeCorte_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TiposLineaCorte EntradaAux = ((ComboboxItemTiposLineasCorte)ComboBox_LineaDeCorte.SelectedItem).Value;
            ConfiguracionLineaCorte.Tipolinea = EntradaAux;
            // Any other value of TiposLineaCorte leaves the current visibility unchanged.
            switch (EntradaAux)
            {
                case TiposLineaCorte.Normal:
                    CambiaVisibilidad_Normal();
                    break;

                case TiposLineaCorte.Cruz:
                    CambiaVisibilidad_Cruz();
                    break;

                case TiposLineaCorte.Completa:
                    CambiaVisibilidad_Completa();
                    break;

                case TiposLineaCorte.Sin_linea:
                    CambiaVisibilidad_Sin_linea();
                    break;
            }

        }
    }
}
