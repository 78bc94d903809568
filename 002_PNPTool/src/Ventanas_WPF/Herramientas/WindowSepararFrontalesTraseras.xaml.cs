/*
 * Window that asks for a destination folder and a text criterion and passes both to
 * FormSepararFrontalesTraserasModelo, whose separar call does the work. The criterion is copied
 * into the model on every keystroke. The folder is copied only when OK is pressed, after both
 * values are checked for being non-empty. The title and labels are filled from resource strings on
 * load.
 */
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using PNPTool.Controls;
using static PNPTool.Models.Dialogos;
using Button = System.Windows.Controls.Button;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    /// <summary>
    ///     Interaction logic for Window_separar_frontales_traseras.xaml
    /// </summary>
    public partial class WindowSepararFrontalesTraseras
    {
        private readonly FormSepararFrontalesTraserasModelo ModeloVista;

        public WindowSepararFrontalesTraseras()
        {
            InitializeComponent();

            ModeloVista = new FormSepararFrontalesTraserasModelo();

            // Puts the picker in folder mode, so FicheroSeleccionado holds a folder path.
            Control_BuscarCarpeta.EstableceParametros(BuscarCarpeta.TiposdeBuscar.Carpeta);

            // The shared OK/Cancel control's buttons are hooked here: OK runs the separation and
            // Cancel only closes.
            Control_Botones_OkCancelar_Local.Boton_Ok.Click += BotonSeparar_Click;
            Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += BotonCerrar_Click;
        }

        private void BotonCerrar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void BotonSeparar_Click(object sender, RoutedEventArgs e)
        {
            // Both values must be non-empty, and the criterion check depends on the TextChanged
            // handler having already copied the text box into the model.
            if (Control_BuscarCarpeta.FicheroSeleccionado == string.Empty ||
                ModeloVista.Criterio == string.Empty)
            {
                DialogoError_FaltanDatos(this);
                return;
            }

            ModeloVista.Destino = Control_BuscarCarpeta.FicheroSeleccionado;
            ModeloVista.separar();

            // The completion dialog and Close come only after separar has returned.
            DialogoProcesoCompletado(string.Empty);
            Close();
        }

        private void TextBox_criterio_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            ModeloVista.Criterio = TextBox_Criterio.Text;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // traducimos los controles
            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);
            Form_Separar_Frontales_Traseras_Label_Carpeta.Content =
                FuncionesGenerales.DevuelveCadenaRecurso("Form_Dice7Pixels_LabelDestino");
            Form_Separar_Frontales_Traseras_Label_Criterio.Content =
                FuncionesGenerales.DevuelveCadenaRecurso(Form_Separar_Frontales_Traseras_Label_Criterio.Name);
            // This overwrites the destination text assigned just above, so the label ends with the
            // string keyed by its own Name.
            Form_Separar_Frontales_Traseras_Label_Carpeta.Content =
                FuncionesGenerales.DevuelveCadenaRecurso(Form_Separar_Frontales_Traseras_Label_Carpeta.Name);
        }
    }
}
