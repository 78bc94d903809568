using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_IDFichero.xaml
    /// </summary>
    public partial class Control_IDFichero : UserControl
    {
        /// <summary>
        /// Working copy of the settings, kept for the life of the control; CargaConfiguracion
        /// copies into it rather than replacing it, so callers holding this reference see later
        /// edits.
        /// </summary>
        public ConfiguracionOtrosParametrosVActual Parametros { get; private set; }

        /// <summary>
        /// Método inicializador
        /// </summary>
        public Control_IDFichero()
        {
            // InitializeComponent must run first; the named check box and label below are null
            // until it has run.
            InitializeComponent();
            Parametros = new();
            Form_Setup_Otros_Checkbox_ID.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Setup_Otros_Checkbox_ID));
            Form_Setup_Otros_Label_ID.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_ID.Name);
        }

        /// <summary>
        /// Se carga el control con la configuración a mostrar en el mismo
        /// </summary>
        /// <param name="ParametrosEntrada"> Parámetros usados para la configuración del control </param>
        public void CargaConfiguracion(ConfiguracionOtrosParametrosVActual ParametrosEntrada)
        {
            // Copies field by field into the existing instance instead of storing the caller's
            // object, so edits in the control do not reach the caller's object until it reads
            // Parametros.
            Parametros.Copiar(ParametrosEntrada);
            // Setting IsChecked raises Checked or Unchecked only when the value actually changes,
            // so the label and text box visibility follow the loaded flag.
            Form_Setup_Otros_Checkbox_ID.IsChecked = Parametros.GenerarIDFichero;
            Form_Setup_Otros_Textbox_ID.Text = Parametros.IDFichero_Semilla;
        }

        /// <summary>
        /// Cuando se clicka el ckeckbox del control para activar o desactivar la edición del textbox
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros introducidos con el mensaje </param>
        private void Form_Setup_Otros_Checkbox_ID_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null (indeterminate) IsChecked goes through TransformaboolIsChecked to get a plain
            // bool.
            Parametros.GenerarIDFichero = FuncionesGenerales.TransformaboolIsChecked(Form_Setup_Otros_Checkbox_ID.IsChecked);
            var Estilo = System.Windows.Visibility.Visible;
            if (!Parametros.GenerarIDFichero)
            {
                Estilo = System.Windows.Visibility.Hidden;
            }
            Form_Setup_Otros_Label_ID.Visibility = Estilo;
            Form_Setup_Otros_Textbox_ID.Visibility = Estilo;
        }

        /// <summary>
        /// Cuando se introducen datos en el texbox de edición del OID 
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros introducidos con el mensaje </param>
        private void Form_Setup_Otros_Textbox_ID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing Text back inside its own TextChanged handler raises the event again only if
            // the value differs; here it is the same text, so the recursion stops at once.
            Form_Setup_Otros_Textbox_ID.Text = ((TextBox)e.OriginalSource).Text;
            Parametros.IDFichero_Semilla = Form_Setup_Otros_Textbox_ID.Text;
        }
    }
}
