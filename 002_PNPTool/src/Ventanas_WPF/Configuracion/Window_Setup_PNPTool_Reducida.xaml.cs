using ClasesGlobalesPNPTool;
using System;
using System.Windows;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Configuracion
{
    /// <summary>
    /// Lógica de interacción para Window_Setup_PNPTool_Reducida.xaml
    /// </summary>
    public partial class Window_Setup_PNPTool_Reducida : Window
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Window_Setup_PNPTool_Reducida">Window_Setup_PNPTool_Reducida</see>.
        /// </summary>
        public Window_Setup_PNPTool_Reducida()
        {
            InitializeComponent();

            ComboBox_Idiomas_Local.ComboBox_Local.SelectionChanged += ComboBox_Idiomas_SelectedIndexChanged;

            // Millimetres are preselected until the user picks another unit.
            Control_Selector_UnidadesMedida_Local.EstableceValor(ClasesGlobalesPNPTool.Tipos.TiposGenerales.TiposUnidades.mm);
            Control_Selector_UnidadesMedida_Local.Traduce();

            Check_Terminos_Link.Text = FuncionesGenerales.DevuelveCadenaRecurso("Acepto_Terminos_Uso");

            // The Ok button starts disabled and only CambiaCheck enables it, so the settings can't
            // be saved until the terms box is ticked.
            Botones.Boton_Ok.IsEnabled = false;

            Botones.Boton_Ok.Click += Boton_Aceptar_Click;
            Botones.Boton_Cancelar.Click += Boton_Cancelar_Click;
        }

        /// <summary>
        /// Cambia el check.
        /// </summary>
        /// <param name="sender">Objeto que ha lanzado el evento</param>
        /// <param name="e">Argumentos</param>
        private void CambiaCheck(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool and is turned into a plain bool for IsEnabled.
            Botones.Boton_Ok.IsEnabled = FuncionesGenerales.TransformaboolIsChecked(Check_Terminos.IsChecked);
        }

        /// <summary>
        /// Se ha cambiado elemento seleccionado del ComboBox del idioma.
        /// </summary>
        /// <param name="sender">Objeto que ha lanzado el evento</param>
        /// <param name="e">Argumentos</param>
        private void ComboBox_Idiomas_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The language is applied as soon as the selection changes, before any resource string
            // is read, so the texts below come out in the new language.
            ConfiguracionesActuales.ConfiguracionPrograma.CambiaIdioma(ComboBox_Idiomas_Local.IdiomaSeleccionado);

            if (!ClasesGlobalesPNPTool.Tipos.Idiomas.IdiomasSoportados.EstaActualizadoIdioma(ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual))
            {
                PNPTool.Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Idioma_Actualizar"));
            }

            // The link text is set in code rather than in XAML, so it has to be reloaded after
            // every language change.
            Check_Terminos_Link.Text = FuncionesGenerales.DevuelveCadenaRecurso("Acepto_Terminos_Uso");

            Control_Selector_UnidadesMedida_Local.Traduce();

            // The window sizes to its content, so layout is redone to fit translated texts of a
            // different length.
            UpdateLayout();
        }

        /// <summary>
        /// Ejecuta el fichero asociado al link.
        /// </summary>
        /// <param name="sender">Objeto que ha lanzado el evento</param>
        /// <param name="e">Argumentos</param>
        private void Click_Link(object sender, EventArgs e)
        {
            FuncionesGenerales.EjecutaArchivo(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\terminos.html");
        }

        /// <summary>
        /// Cliek al botón aceptar del control de botones.
        /// </summary>
        /// <param name="sender">Objeto que ha lanzado el evento</param>
        /// <param name="e">Argumentos</param>
        private void Boton_Aceptar_Click(object sender, RoutedEventArgs e)
        {
            // Only the units are copied here; the language was already stored when the combo
            // changed.
            ConfiguracionesActuales.ConfiguracionPrograma.SistemaMetrico = Control_Selector_UnidadesMedida_Local.UnidadSeleccionada;
            ConfiguracionesActuales.ConfiguracionPrograma.TerminoSistemaMetrico = Control_Selector_UnidadesMedida_Local.UnidadSeleccionada.ToString();

            // The settings are saved before the dialog result is set and the window closes.
            FicherosXML.GuardarXMLAPPSettings();

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Cliek al botón cancelar del control de botones.
        /// </summary>
        /// <param name="sender">Objeto que ha lanzado el evento</param>
        /// <param name="e">Argumentos</param>
        private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            // Cancelling ends the whole application, not just this window, so the program never
            // runs without accepted terms.
            Application.Current.Shutdown();
        }
    }
}
