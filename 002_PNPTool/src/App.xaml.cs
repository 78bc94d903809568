namespace PNPTool
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        // Se mantiene la referencia para que el mutex viva mientras dure la aplicación
        private static System.Threading.Mutex InstanciaUnica;

        /// <summary>
        /// Startup order matters: code-page encodings are registered first, then the
        /// single-instance check, then the optional argument, and only then the program starts.
        /// </summary>
        private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            // Proveedores de codificación NECESARIO para leer ficheros CSV en
            // codificación ANSI
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // Inicializa la aplicación.

            // Comprobar instancias previas
            InstanciaUnica = new System.Threading.Mutex(true, "MyAppName", out bool createdNew);
            // The mutex is created already owned; if another process holds the same name, this
            // instance shuts down before reading arguments or starting anything.
            if (!createdNew)
            {
                _ = System.Windows.MessageBox.Show("App is already running! Exiting the application");
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // Si hay argumentos pasados al ejecutable, de momento solo soporto
            // uno, y ha de ser el el fichero pnj de la partida
            if (e.Args.Length != 0)
            {
                // Only the first argument is kept; any further arguments are ignored.
                ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Argumentos = e.Args[0].ToString();
            }

            // Inicialización de la aplicación
            if (!PNPTool.Models.FuncionesGenerales_Programa.IniciarPrograma())
            {
                // Startup failing in IniciarPrograma ends the application with no window left
                // open.
                System.Windows.Application.Current.Shutdown();
            }
        }
    }
}
