/*
 * Edits the PDF output setting kept in Parametros. A combo box picks the output kind, and a size
 * text box appears only for the TamanoMaximo kind. The constructor fills the combo box, and
 * CargaConfiguracion copies a caller's settings into Parametros and shows them. After that, the
 * two change handlers write each user edit straight back into Parametros for callers to read.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using PNPTool.Models;
using PNPTool.Properties;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_CaracteristicasFicheroPDFSalida.xaml
    /// </summary>
    public partial class Control_CaracteristicasFicheroPDFSalida : UserControl
    {
        /// <summary>
        /// This object is created once in the constructor and never replaced. CargaConfiguracion
        /// copies into it with Copiar, so a reference a caller already holds stays valid.
        /// </summary>
        public ConfiguracionOtrosParametrosVActual Parametros { get; private set; }

        public Control_CaracteristicasFicheroPDFSalida()
        {
            InitializeComponent();
            Parametros = new ConfiguracionOtrosParametrosVActual();
            CargaComboBox();
        }

        private void Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano_TextChange(object sender, TextChangedEventArgs e)
        {
             // Runs on every change of the text, converting it to an int with 0 as the second
             // argument, so the stored size follows what is typed.
             Parametros.PdfPorSeparadosTamano = FuncionesGenerales.Convertir_StringAInt(Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano.Text, 0);
        }

        private void Form_Setup_Otros_ComboBox_FicheroPDFSalida_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Parametros.PdfPorSeparados = ((ComboboxItemFicheroPdfSalida)Form_Setup_Otros_ComboBox_FicheroPDFSalida.SelectedItem).Value;
            Visibility Visibilidad = System.Windows.Visibility.Visible;
            // Only TamanoMaximo uses a size, so the label and text box are hidden for any other
            // kind; Hidden keeps their layout space.
            if (Parametros.PdfPorSeparados != ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.TamanoMaximo)
            {
                Visibilidad = System.Windows.Visibility.Hidden;
            }
            Form_Setup_Otros_Label_FicheroPDFSalida_Tamano.Visibility = Visibilidad;
            Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano.Visibility = Visibilidad;
        }


        private void OnLoad(object sender, RoutedEventArgs e)
        {
            Form_Setup_Otros_Label_FicheroPDFSalida.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_FicheroPDFSalida.Name);
            Form_Setup_Otros_Label_FicheroPDFSalida_Tamano.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_FicheroPDFSalida_Tamano.Name);
        }

        public void CargaConfiguracion(ConfiguracionOtrosParametrosVActual ParametrosEntrada)
        {
            Parametros.Copiar(ParametrosEntrada);
            // Setting SelectedIndex raises SelectionChanged, which stores the selected kind in
            // Parametros and sets the size fields' visibility.
            Form_Setup_Otros_ComboBox_FicheroPDFSalida.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(Parametros.PdfPorSeparados, Form_Setup_Otros_ComboBox_FicheroPDFSalida);
            // The handler is detached while the loaded size is written into the box, so that
            // assignment does not run the conversion handler, and it is attached again right
            // after.
            Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano.TextChanged -= Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano_TextChange;
            Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano.Text = Parametros.PdfPorSeparadosTamano.ToString();
            Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano.TextChanged += Form_Setup_Otros_Textbox_FicheroPDFSalida_Tamano_TextChange;
        }

        public void CargaComboBox()
        {
            foreach (ComboboxItemFicheroPdfSalida item in ComboboxItemFicheroPdfSalida.CargarTiposFinalizacionPDF())
            {
                Form_Setup_Otros_ComboBox_FicheroPDFSalida.Items.Add(item);
            }
        }
    }
}
