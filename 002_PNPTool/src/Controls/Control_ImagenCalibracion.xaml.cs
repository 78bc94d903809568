using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_ImagenCalibracion.xaml
    /// </summary>
    public partial class Control_ImagenCalibracion : UserControl
    {
        /// <summary>
        /// Clase con los datos del encabezado
        /// </summary>
        public EncabezadoPie EncabezadoPieLocal { get; private set; }

        /// <summary>
        /// Método inicializador
        /// </summary>
        public Control_ImagenCalibracion()
        {
            InitializeComponent();
            // Placeholder used until CargaConfiguracion replaces it, so the text handlers have an
            // object to write to even before anything is loaded.
            EncabezadoPieLocal = new();
        }

        /// <summary>
        /// Cuando cambia el estado del checkbox de esta propiedad
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void Form_Setup_Encabezado_CheckImagenCalibracion_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            EncabezadoPieLocal.MostrarCalibracionImagen = FuncionesGenerales.TransformaboolIsChecked(Form_Setup_Encabezado_CheckImagenCalibracion.IsChecked);
            var Visibilidad = System.Windows.Visibility.Visible;
            if (!EncabezadoPieLocal.MostrarCalibracionImagen)
            {
                Visibilidad = System.Windows.Visibility.Hidden;
            }
            Label_X.Visibility = Visibilidad;
            Label_Y.Visibility = Visibilidad;
            Form_Setup_Encabezado_TextBox_tamano_imagen_calibracion_X.Visibility = Visibilidad;
            Form_Setup_Encabezado_TextBox_tamano_imagen_calibracion_Y.Visibility = Visibilidad;
        }

        /// <summary>
        /// Cuando cambia el contenido del textbox del eje x 
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void Tamano_X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text is read in millimetres and converted to XUnit; how empty or non-numeric text is
            // handled is up to XUnit.DevuelveValorStringAXUnit.
            EncabezadoPieLocal.TamanoImagenCalibracion.X = XUnit.DevuelveValorStringAXUnit(((TextBox)e.OriginalSource).Text, TiposGenerales.TiposUnidades.mm);
        }

        /// <summary>
        /// Cuando cambia el contenido del textbox del eje y 
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void Tamano_Y_TextChanged(object sender, TextChangedEventArgs e)
        {
            EncabezadoPieLocal.TamanoImagenCalibracion.Y = XUnit.DevuelveValorStringAXUnit(((TextBox)e.OriginalSource).Text, TiposGenerales.TiposUnidades.mm);
        }

        /// <summary>
        /// Se carga el control con la configuración a mostrar en el mismo 
        /// </summary>
        /// <param name="EncabezadoPieEntrada"> Parámetros usados para la configuración del control </param>
        public void CargaConfiguracion(EncabezadoPie EncabezadoPieEntrada)
        {
            // Keeps a clone, so edits made in the control never touch the caller's object; read
            // EncabezadoPieLocal to get the result. This replaces the instance, so references
            // taken before this call go stale.
            EncabezadoPieLocal = EncabezadoPieEntrada.Clone();
            Form_Setup_Encabezado_CheckImagenCalibracion.IsChecked = EncabezadoPieLocal.MostrarCalibracionImagen;
            // Called directly because setting IsChecked to the value it already has raises no
            // event, and the size fields' visibility would then not match the loaded flag.
            Form_Setup_Encabezado_CheckImagenCalibracion_Checked(new object(), new System.Windows.RoutedEventArgs());
            // Writing the text fires Tamano_X_TextChanged, which parses it back into
            // EncabezadoPieLocal; the value goes through a millimetre round trip.
            Form_Setup_Encabezado_TextBox_tamano_imagen_calibracion_X.Text = EncabezadoPieLocal.TamanoImagenCalibracion.X.DevuelveValorXUnitAString(TiposGenerales.TiposUnidades.mm, false, false);
            Form_Setup_Encabezado_TextBox_tamano_imagen_calibracion_Y.Text = EncabezadoPieLocal.TamanoImagenCalibracion.Y.DevuelveValorXUnitAString(TiposGenerales.TiposUnidades.mm, false, false);
        }

        /// <summary>
        /// Al cargar la ventana
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void OnLoad(object sender, System.Windows.RoutedEventArgs e)
        {
            Form_Setup_Encabezado_CheckImagenCalibracion.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Setup_Encabezado_CheckImagenCalibracion));
            // Tooltips are set on Loaded rather than in the constructor, so they read the unit
            // term from the program settings as it stands when the control is shown.
            Label_X.ToolTip = $"{FuncionesGenerales.DevuelveCadenaRecurso("Ancho")} ({ConfiguracionesActuales.ConfiguracionPrograma.TerminoSistemaMetrico})";
            Label_Y.ToolTip = $"{FuncionesGenerales.DevuelveCadenaRecurso("Alto")} ({ConfiguracionesActuales.ConfiguracionPrograma.TerminoSistemaMetrico})";
        }
    }
}
