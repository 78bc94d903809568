/*
 * Edits the page-number part of a header/footer setting: whether a page number is shown, the
 * number to start from and where it goes on the page. The control works on its own EncabezadoPie,
 * a new one at construction and EncabezadoPieEntrada.Clone() after CargaConfiguracion, and callers
 * read the result back from EncabezadoPieLocal. The checkbox, the numeric box and the position
 * combo each write into that object as soon as they change. The checkbox also shows or hides the
 * label, the numeric box and the combo.
 */
using System.Windows;
using System.Windows.Controls;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;

using PNPTool.Models;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_NumeroDeHoja.xaml
    /// </summary>
    public partial class Control_NumeroDeHoja : UserControl
    {
        /// <summary>
        /// Working object changed by the handlers below; read it once the user has finished to get
        /// the chosen values.
        /// </summary>
        public EncabezadoPie EncabezadoPieLocal { get; private set; }

        public Control_NumeroDeHoja()
        {
            this.InitializeComponent();
            EncabezadoPieLocal = new EncabezadoPie();

            CargaComboBox();

            // The numeric box's inner text box drives NumeroPaginaInicial, so each text change is
            // copied into the working object at once.
            Form_Setup_Encabezado_NumericUpDownHoja.ControlNumerico.TextChanged += CambioTexto;
        }

        private void CambioTexto(object sender, TextChangedEventArgs e)
        {
            EncabezadoPieLocal.NumeroPaginaInicial = Form_Setup_Encabezado_NumericUpDownHoja.Valor;
        }

        /// <summary>
        /// Carga la configuración del control
        /// </summary>
        /// <param name="EncabezadoPieEntrada"></param>
        public void CargaConfiguracion(EncabezadoPie EncabezadoPieEntrada)
        {
            EncabezadoPieLocal = EncabezadoPieEntrada.Clone();

            Form_Setup_Encabezado_CheckMostrarNumeroHoja.IsChecked = EncabezadoPieLocal.MostrarNumeroPagina;

            // The handler is called directly so that MostrarNumeroPagina and the visibility follow
            // the loaded value even when setting IsChecked raised no event.
            Form_Setup_Encabezado_CheckMostrarNumeroHoja_Checked(new(), new());//Visibilidad Label/NumericUpDown

            Form_Setup_Encabezado_NumericUpDownHoja.Valor = EncabezadoPieLocal.NumeroPaginaInicial;

            Form_Setup_Caras_ComboBox_PosicionHojaNumero.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(EncabezadoPieLocal.PosicionNumeroPaginaProyecto, Form_Setup_Caras_ComboBox_PosicionHojaNumero);
        }

        private void Form_Setup_Caras_ComboBox_PosicionHojaNumero_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast expects the combo to hold only ComboboxItemPosicionNumeroHoja entries,
            // which is what CargaComboBox adds.
            EncabezadoPieLocal.PosicionNumeroPaginaProyecto = ((ComboboxItemPosicionNumeroHoja)(Form_Setup_Caras_ComboBox_PosicionHojaNumero.SelectedItem)).Value;
        }

        private void Form_Setup_Encabezado_CheckMostrarNumeroHoja_Checked(object sender, RoutedEventArgs e)
        {
            EncabezadoPieLocal.MostrarNumeroPagina = FuncionesGenerales.TransformaboolIsChecked(Form_Setup_Encabezado_CheckMostrarNumeroHoja.IsChecked);

            Visibility TipoVisibilidad = Visibility.Visible;
            // Hidden rather than Collapsed keeps the layout space of the three controls, so the
            // form does not shift when numbering is turned off.
            if (EncabezadoPieLocal.MostrarNumeroPagina == false)
            {
                TipoVisibilidad = Visibility.Hidden;
            }
            else if (EncabezadoPieLocal.NumeroPaginaInicial == 0)
            {
                // Turning numbering on while the start page is 0 sets the box to 1, so a shown
                // number does not start at 0.
                Form_Setup_Encabezado_NumericUpDownHoja.Valor = 1;
            }

            Form_Setup_Encabezado_LabelNumeroHojaIniciar.Visibility = TipoVisibilidad;
            Form_Setup_Encabezado_NumericUpDownHoja.Visibility = TipoVisibilidad;
            Form_Setup_Caras_ComboBox_PosicionHojaNumero.Visibility = TipoVisibilidad;
        }

        private void CargaComboBox()
        {
            // Items are added without selecting one, so no position is chosen until
            // CargaConfiguracion selects it.
            ComboboxItemPosicionNumeroHoja[] Posiciones = ClasesGlobalesPNPTool.ComboboxItemPosicionNumeroHoja.CargarPosicionesHoja();
            foreach (var indice in Posiciones)
            {
                Form_Setup_Caras_ComboBox_PosicionHojaNumero.Items.Add(indice);
            }
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Each caption is looked up as a resource string keyed by the control's own Name, so
            // renaming a control in XAML also changes which text it shows.
            Form_Setup_Encabezado_CheckMostrarNumeroHoja.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Encabezado_CheckMostrarNumeroHoja.Name);
            Form_Setup_Encabezado_LabelNumeroHojaIniciar.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Encabezado_LabelNumeroHojaIniciar.Name);
        }
    }
}
