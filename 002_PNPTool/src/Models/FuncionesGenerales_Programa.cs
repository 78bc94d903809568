using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.GenerarListadoImagenes;
using ClasesGlobalesPNPTool.Tipos;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;



namespace PNPTool.Models
{
    public static class FuncionesGenerales_Programa
    {
        /// <summary>
        /// A partir de una colección de ficheros arrastrados (DragEventArgs), devuelve dicha colección en forma de array de strings.
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        /// <returns>a(string[])</returns>
        public static string[] DevuelveFicherosaListBox (DragEventArgs e)
        {
            string[] a = [];

            if (e.Data == null)
            {
                return a;
            }

            // Effects tells the drag source whether a file drop is accepted.
            e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.All : DragDropEffects.None;

            // When no file list is present, this cast yields null, not an empty array.
            a = (string[])e.Data.GetData(DataFormats.FileDrop, false);



            return a;
        }

        public static int EncuentraIndiceCombobox (object PosicionEntrada, ComboBox ComboboxEntrada)
        {
            for (int i = 0; i < ComboboxEntrada.Items.Count; i++)
            {
                // Se compara por valor (enum en caja incluidos). Los items deben tener un miembro Value.
                object Valor = ((dynamic)ComboboxEntrada.Items[i]).Value;
                if (Equals(Valor, PosicionEntrada))
                {
                    return i;
                }
            }

            // When nothing matches, the result is 0, which is indistinguishable from a match on
            // the first item.
            return 0;
        }

        public static TreeViewItem GeneraArbolCadenasRecursos ()
        {
            //Estructura general.
            TreeViewItem parent = new()
            {
                Header = "Resources"
            };

            // La tabla de textos de 003 se lee por el nombre de su manifiesto.
            System.Resources.ResourceManager Recursos = new("ClasesGlobalesPNPTool.Resources.Resources", typeof(FuncionesGenerales).Assembly);
            foreach (System.Collections.DictionaryEntry Cadena in Recursos.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true)!)
            {
                parent.Items.Add(new TreeViewItem { Header = Cadena.Key + ": " + Cadena.Value });
            }
            return parent;
        }

        /// <summary>
        /// Con ello tomo la ruta relativa desde donde se ejecute el programa con una precisión de más de 256 caracteres, mejorando las opciones de System.IO.Directory.GetCurrentDirectory.AppendSlash();
        /// por si algún equipo no la recoge bien.
        /// </summary>
        private static void EstableceRutaPrograma ()
        {
            string ruta = AppDomain.CurrentDomain.BaseDirectory ?? "";

            if (ruta != string.Empty)
            {
                // GetDirectoryName drops the trailing separator of BaseDirectory, and one
                // separator is then appended, so RutaPrograma always ends with exactly one
                // separator.
                ConfiguracionesActuales.ConfiguracionPrograma.RutaPrograma = $"{Path.GetDirectoryName(ruta)}{Path.DirectorySeparatorChar}";
            }
            else
            {
                ConfiguracionesActuales.ConfiguracionPrograma.RutaPrograma = $"{Directory.GetCurrentDirectory()}{Path.DirectorySeparatorChar}";
            }
        }

        /// <summary>
        /// Guarda en la cabercera del Log la información del Sistema.
        /// </summary>
        private static void Estableceinformacion ()
        {
            ClasesGlobalesPNPTool.FuncionesGenerales.LogEnter();
            InformacionSistema informacion = new InformacionSistema();
            ClasesGlobalesPNPTool.FuncionesGenerales.InsertaLog(informacion.Informacion_Sistema);
            ClasesGlobalesPNPTool.FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Calcula la escala del monitor a partir de la anchura real de la pantalla principal y la guarda para el zoom del SVG en XAML.
        /// Es una escala importante porque al ser todo vectores, si no lo tengo controlado... la pantalla se queda negra.
        /// </summary>
        private static void DefinelimitePantalla ()
        {
            int anchura = 1024;

            if (WpfScreenHelper.Screen.PrimaryScreen != null)
            {
                anchura = Convert.ToInt32(WpfScreenHelper.Screen.PrimaryScreen.Bounds.Width);
            }

            // The ratio is the real pixel width over WPF's device-independent width, times 100.
            // For example, 1920 real pixels over 1536 DIPs gives 125. The 1024 fallback is used
            // only when the helper reports no primary screen.
            ConfiguracionesActuales.ConfiguracionPrograma.TamanoZoomMonitor.X = (int)(100 * anchura / SystemParameters.PrimaryScreenWidth);
        }

        /// <summary>
        /// Función para comprobar los permisos sobre algunas carpetas.
        /// </summary>
        private static Error CompruebaPermisosArchivos ()
        {
            Error ErrorDevolver = ClasesGlobalesPNPTool.FuncionesGenerales.CompruebaPermisosArchivos();
            ClasesGlobalesPNPTool.FuncionesGenerales.LogEnter();
            if (ErrorDevolver.HayError)
            {
                // Hubo errores, se informa
                ClasesGlobalesPNPTool.FuncionesGenerales.LogExit(ErrorDevolver.Message);
                ClasesGlobalesPNPTool.FuncionesGenerales.InsertaLog(ErrorDevolver.Message);
                Dialogos.DialogoError(ErrorDevolver.Message);
            }
            ClasesGlobalesPNPTool.FuncionesGenerales.LogExit();
            return ErrorDevolver;
        }

        /// <summary>
        /// Si no existe el fichero de configuración principal, se llama al asistente de configuración para 'rellenarlo'.
        /// </summary>
        /// <returns>bool</returns>
        private static bool MuestraVentana_ConfiguracionReducida ()
        {
            // This defaults to true, so an existing configuration file skips the wizard and lets
            // startup continue.
            bool ComprobacionAsistentevacio_mayorque_lowercase = true;

            ClasesGlobalesPNPTool.FuncionesGenerales.LogEnter();
            if (!File.Exists(ConfiguracionesActuales.ConfiguracionPrograma.NombreFicheroConfiguracionAPP))
            {
                //Nunca se ha configurado el programa por primera vez o a sido borrado el fichero de confirguación.
                //Se toma la conf. de la máquina.
                string culturaguardada = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                ClasesGlobalesPNPTool.FuncionesGenerales.InsertaLog(culturaguardada);
                // The machine's two-letter culture code is used as the initial language before the
                // wizard opens.
                ConfiguracionesActuales.ConfiguracionPrograma.CambiaIdioma(new ClasesGlobalesPNPTool.Tipos.Idiomas.IdiomasSoportados().DevuelveIdiomaCodigo(culturaguardada));
                // A cancelled or closed wizard yields a false or null dialog result, which is
                // converted to a bool. That value decides whether startup continues.
                ComprobacionAsistentevacio_mayorque_lowercase = ClasesGlobalesPNPTool.FuncionesGenerales.TransformaboolIsChecked(new Ventanas_WPF.Configuracion.Window_Setup_PNPTool_Reducida().ShowDialog());
            }
            ClasesGlobalesPNPTool.FuncionesGenerales.LogExit();
            return ComprobacionAsistentevacio_mayorque_lowercase;
        }

        /// <summary>
        /// Controla que cuando se cierra la pantalla splash, se llame o se genere la MainWindow del programa.
        /// </summary>
        /// <param name="sigue">bool</param>
        /// <returns>void</returns>
        private static void MuestraVentana_Splash (bool sigue)
        {
            if (!sigue)
            {
                return;
            }

            new Ventanas_WPF.Window_SplashScreen().ShowDialog();

            ClasesGlobalesPNPTool.FuncionesGenerales.LimpiarGC();

            Application.Current.MainWindow = new Ventanas_WPF.Window_Principal_v2();
            Application.Current.MainWindow.Show();
        }


        /// <summary>
        /// Se llama directamente desde el programa para iniciarlo.
        /// </summary>
        /// <returns>bool</returns>
        public static bool IniciarPrograma ()
        {
            // The program folder must be set first, because the configuration path and the log
            // below are built from it.
            EstableceRutaPrograma(); //Intenta generar ruta no inferior a 256 caracteres.

            ConfiguracionesActuales.ConfiguracionPrograma.EstableceRuta_ConfiguracionProgramaGlobal();     //Comprueba que exista el fichero ConfiguracionesActuales.ConfiguracionPrograma, ya que más tarde podría descoger la ruta de otra manera. En causas de error, se mostrará un mensaje.
            ClasesGlobalesPNPTool.FuncionesGenerales.CreaLog();                                                         //Crea el LOG del programa
            Estableceinformacion();
            DefinelimitePantalla();    //Define el zoom en función de la resolución del monitor

            // Startup stops when folder permissions fail. The error has already been logged and
            // shown to the user by then.
            if (CompruebaPermisosArchivos().HayError)
            {
                // En caso de error, para pantalla
                return false;
            }

            // Creación de la MainWindow que es la que se habría cargado por defecto.
            Application.Current.MainWindow = new Ventanas_WPF.Window_Principal_v2(0);

            // control de la ventana splash y configuración reducida.
            bool Sigue = MuestraVentana_ConfiguracionReducida();
            MuestraVentana_Splash(Sigue);

            return Sigue;
        }

        public static TreeViewItem GeneraArbolImagenes (Proyecto ProyectoEntrada)
        {
            //Estructura general.
            TreeViewItem parent = new()
            {
                Header = "Image list"
            };

            //Si no hay cartas cargadas, devuelve un arbol incompleto.
            if (ProyectoEntrada.ElMazo.NumeroDeCartas <= 0)
            {
                // With zero or negative cards, only the bare root node is returned, and no array
                // is allocated.
                return parent;
            }

            //Creación de la colección de imágenes del proyecto.
            ListadoImagenes[] Exportacionsimplificadoarlista = new ListadoImagenes[ProyectoEntrada.ElMazo.NumeroDeCartas];
            // The array is filled in place, and its length is fixed by the card count.
            GenerarListadoImagenes.Generar_Listado(ref Exportacionsimplificadoarlista, ProyectoEntrada);

            //Obtengo el tipo de dato a mano, pq como tengo de delegate a Object y tal... los datos luego se rayan.
            PropertyInfo[] info = Exportacionsimplificadoarlista[0].GetType().GetProperties();

            for (int x = 0; x < Exportacionsimplificadoarlista.Length; x++)
            {
                //Cada carta tendrá un padre

                TreeViewItem child = new()
                {
                    Header = $"#{x}:Image"
                };
                string TipoVariable;

                foreach (PropertyInfo varos in info)
                {
                    TipoVariable = varos.Name;

                    // Item is the indexer, which this loop itself uses to read each property by
                    // name, so it is skipped rather than listed as a row.
                    if (TipoVariable == "Item")
                    {
                        continue;
                    }

                    // The colour profile is shown through its name lookup, not through the raw
                    // value.
                    if (TipoVariable == "PerfilCMYK")
                    {
                        // caso personalizado del perfil.
                        child.Items.Add(new TreeViewItem() { Header = $"{TipoVariable}:{MazoWinForm.NombrePerfilColor(Exportacionsimplificadoarlista[x][TipoVariable])}" });
                        continue;
                    }

                    // el resto de tipos.
                    string cadenatemporal = (Exportacionsimplificadoarlista[x][TipoVariable])?.ToString() ?? string.Empty; //Preparo la cadena del contenido de cada fila.
                    child.Items.Add(new TreeViewItem() { Header = $"{TipoVariable}:{cadenatemporal}" });
                }


                child.IsExpanded = true;
                parent.Items.Add(child);
            }

            parent.IsExpanded = true;

            return parent;

        }

        // Función para colocar la pantalla lo mas cerca del ratón cuando se abre, para no perder el tiempo arrastrando en exceso la ventana.
        public static (double, double) ColocaPantalla (Window Ventana, Point PuntoEntrada)
        {
            double AlturaCalculada = 0.0;
            double AnchuraCalculada = 0.0;

            // The window is never placed so far right or down that it spills past the work area,
            // and the pointer position is used when it fits. If the window is larger than the work
            // area, the result goes negative.
            AlturaCalculada = Math.Min(PuntoEntrada.Y, SystemParameters.WorkArea.Height - Ventana.Height);
            AnchuraCalculada = Math.Min(PuntoEntrada.X, SystemParameters.WorkArea.Width - Ventana.Width);

            // The tuple is (top, left), so the vertical value comes first, and callers must read
            // it in that order.
            return new(AlturaCalculada, AnchuraCalculada);
        }

        public static void LocalizaControles_BotonMenu (dynamic BotonEntrada, Form_Principal_Modelo_Local.ListadoAccesosDirectos OpcionEntrada)
        {
            string keyProcessing = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(OpcionEntrada).ToString();

            // The shortcut letter appears in both the tooltip title and the ribbon KeyTip, so both
            // stay in step. Resource keys derive from the button name with _ToolTipDescription and
            // _Small suffixes.
            BotonEntrada.ToolTipTitle = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(BotonEntrada.Name) + " (Ctrl + " + keyProcessing + ")";

            BotonEntrada.KeyTip = keyProcessing;

            BotonEntrada.ToolTipDescription = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(BotonEntrada.Name + "_ToolTipDescription");

            BotonEntrada.Label = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(BotonEntrada.Name + "_Small");
        }

        public static void LocalizaControles_BotonMenu_Sencillo (dynamic BotonEntrada)
        {
            // The button's own name serves as the resource key.
            LocalizaControles_BotonMenu_Sencillo(BotonEntrada, BotonEntrada.Name);
        }

        public static void LocalizaControles_BotonMenu_Sencillo (dynamic BotonEntrada, string Texto)
        {
            string lBuscado = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(Texto);

            BotonEntrada.ToolTipTitle = lBuscado;
            BotonEntrada.Label = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(Texto + "_Small");
            BotonEntrada.ToolTipDescription = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(Texto + "_ToolTipDescription");
        }

        public static void AllowUIToUpdate ()
        {
            //The below DispatcherFrame line is directly from from the example at https://msdn.microsoft.com/en-ca/library/system.windows.threading.dispatcherframe.aspx
            //To quote the above "You enter into a nested loop"

            //DispatcherFrame - Provides a data structure that the Dispatcher can use to support nested message processing. 
            //Push a new frame onto this dispatcher, blocking until the frame is popped. After the frame is popped, execution resumes at the statement after the call to Dispatcher.PushFrame.
            DispatcherFrame frame = new DispatcherFrame();



            //DispatcherPriority - Specifies the priority at which to process the operation in the dispatcher queue.
            //DispatcherObject - An object associated with a thread's Dispatcher.

            //The below line is from https://referencesource.microsoft.com/#WindowsBase/Base/System/Windows/Threading/Dispatcher.cs,79fe4a3cc0f40a56
            //"Enqueues the given operation with the given priority and arguments onto the Dispatcher 
            //and returns immediately.  The operation is a callback which will be invoked with the given arguments."
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render,
                            new DispatcherOperationCallback(delegate (object parameter)
                            {
                                // Clearing Continue lets PushFrame return once the dispatcher has
                                // processed everything queued at Render priority or above. Without
                                // this callback, the nested loop would never exit.
                                frame.Continue = false; //Setting to true will make the frame continue (I refer to this as spinning the loop) until it is exited
                                return null;
                            }), null);

            //Nothing is actually ran yet, just push the frame onto the UI Thread. 
            Dispatcher.PushFrame(frame); //nothing will run until the opration on the dispatched disappears from the UI Thread's message queue


            //Complete earlier operation
            //Dispatcher - Provides services for managing the queue of work items for a thread
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }

    }
}
