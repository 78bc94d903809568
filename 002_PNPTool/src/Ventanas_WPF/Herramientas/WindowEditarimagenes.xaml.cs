using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using PNPTool.Models;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    public partial class WindowEditarimagenes : Window
    {
        #region Variables Globales
        private FormEditarImagenesModelo ModeloVista;
        //Auxiliares
        private readonly ConfiguracionProyectoVActual Configuracion;
        #endregion

        /// <summary>
        /// Constructor del Formulario
        /// </summary>
        /// <param name="configuracionEntrada"></param>
        public WindowEditarimagenes(ConfiguracionProyectoVActual configuracionEntrada)
        {
            InitializeComponent();
            ModeloVista = new FormEditarImagenesModelo();
            // Subscribed before any processing, so every progress report from the model reaches
            // the bar.
            ModeloVista.ProgressChanged += ActualizaProgreso; // Suscríbete al evento

            // The selector starts from the model's default background colour, so the picker and
            // the model agree before the user changes anything.
            Boton_SelectorColor_Local.CargaValores(GestionDelColor.DevuelveColor(ModeloVista.ColorFondo));
            Boton_SelectorColor_Local.HayCambioColor += HayCambioColorEnFondo;
            Configuracion = configuracionEntrada;

            //Indicamos un evento para la tecla suprimir
            PreviewKeyDown += HandleEsc;
            CargaComboExtensiones();
        }

        // Evento que suscribe el Form
        private void HayCambioColorEnFondo(string NuevoColor)
        {
            ModeloVista.ColorFondo = NuevoColor;
        }

        /// <summary>
        /// Cargamos el combo con los valores
        /// </summary>
        private void CargaComboExtensiones()
        {
            ComboBox_Formato.Items.Add(".jpg");
            ComboBox_Formato.Items.Add(".png");
            ComboBox_Formato.Items.Add(".bmp");
            ComboBox_Formato.Items.Add(".gif");
            ComboBox_Formato.Items.Add(".tiff");

            //Cargamos el efecto básico de la imagen
            ComboBox_Formato.SelectedIndex = 0;
            Control_Efecto_Local.CargaConfiguracion(
                ImagenesGeneral.TiposEfectos.Sin_Efecto,
                20,
                TiposGenerales.GruposConfiguracion.Configuracion8);
        }


        /// <summary>
        /// Se produce al hacer clic en el boton de quitar imagenes del listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boton_Quitar_Imagen_Click(object sender, RoutedEventArgs e)
        {
            BorrarFicherosSeleccionados();
        }

        /// <summary>
        /// Se actualia el ProgresBar
        /// </summary>
        /// <param name="progreso"></param>
        private void ActualizaProgreso(int progreso, int Maximo)
        {
            // The maximum is only taken from a report of 0, so each run must report 0 before any
            // other value. Otherwise the bar keeps the previous run's maximum.
            if (progreso == 0)
            {
                BarraDeProgreso.Maximum = Maximo;
            }

            BarraDeProgreso.Value = progreso;
        }


        #region Procesos en el ListBox de Imagenes

        /// <summary>
        /// Este metodo borra las imagenes seleccionadas al pulsar la tecla Suprimir
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            //Si pulsamos la tecla suprimir y el foco esta en el listbox
            if (e.Key == Key.Delete && Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
            {
                BorrarFicherosSeleccionados();
            }
        }

        /// <summary>
        /// Este metodo se utliza para borrar los elementos seleccionados del Listbox_ImagenesParaEditar
        /// </summary>
        private void BorrarFicherosSeleccionados()
        {
            // The selection is copied first because removing items changes SelectedItems while it
            // would be enumerated.
            List<string> ListadoParaBorrar = Listado_Imagenes_Editar.SelectedItems.OfType<string>().ToList();

            foreach (var item in ListadoParaBorrar)
            {
                Listado_Imagenes_Editar.Items.Remove(item);
            }
        }

        /// <summary>
        /// Método que se ejecuta al hacer clic sobre el botón añadir carpeta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boton_Anadir_Carpeta_Click(object sender, RoutedEventArgs e)
        {
            string MirutaCarpeta = string.Empty;
            bool haCancelado = Dialogos.DialogoSeleccionarCarpeta(ref MirutaCarpeta);

            // A true result means a folder was chosen. Any other result adds nothing.
            if (haCancelado == true)
            {
                // Each file still passes through AnadirImagen, so files that are not images are
                // skipped.
                string[] ficheros = FuncionesGenerales.DevuelveListadoImagenesEnDirectorio(MirutaCarpeta);

                for (int i = 0; i < ficheros.Length; i++)
                {
                    AnadirImagen(ficheros[i]);
                }
            }
        }

        /// <summary>
        /// Método que se ejecuta al hacer clic sobre el boton añadir imagen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boton_Anadir_Imagen_Click(object sender, RoutedEventArgs e)
        {
            string[] ficheros = new string[1];
            // Multiple selection is allowed. The array is replaced by the dialog with the chosen
            // paths.
            bool haCancelado = Dialogos.DialogoSeleccionarFicherosImagenes(ref ficheros, true);

            if (haCancelado == true)
            {
                for (int i = 0; i < ficheros.Length; i++)
                {
                    AnadirImagen(ficheros[i]);
                }
            }
        }

        /// <summary>
        /// Método para añadir imagenes al listbox
        /// </summary>
        /// <param name="Ruta"></param>
        private void AnadirImagen(string Ruta)
        {
            // Non-images are dropped silently. Duplicates are not checked, so the same path can
            // appear twice.
            if (ImagenesGeneral.EsImagen(Ruta) == true)
            {
                Listado_Imagenes_Editar.Items.Add(Ruta);

                // Solo modificamos la carpeta si se esta añadiendo una nueva imagen.
                if (Listado_Imagenes_Editar.Items.Count == 1)
                {
                    // A path with no directory part stores an empty string instead of null.
                    ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(Ruta) ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Este metodo se ejecuta al arrastrar una imagen sobre el listbox de imagenes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_Imagenes_Drop(object sender, DragEventArgs e)
        {
            if (e.Data == null)
            {
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // FileDrop data is an array of paths. Dropped folders reach AnadirImagen too and
                // are kept only if EsImagen accepts them.
                string[] Ficheros = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                foreach (var file in Ficheros)
                {
                    AnadirImagen(file);
                }
            }
        }
        #endregion

        #region Controles del Chect Box

        /// <summary>
        /// Indicamos si combertimos las imagenes existentes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_ValidarImagen_CheckBox_Reemplazar_CheckedChange(object sender, RoutedEventArgs e)
        {
            // The same handler serves Checked and Unchecked, so the model always mirrors the box.
            ModeloVista.Reemplazar = FuncionesGenerales.TransformaboolIsChecked(Form_ValidarImagen_CheckBox_Reemplazar.IsChecked);
        }
        #endregion

        #region Controles del Combo Extensiones
        /// <summary>
        /// Se ejecuta cuando se cambia de selección en el combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 means nothing is selected, and Jpg is then used as the fallback
            // format.
            if (ComboBox_Formato.SelectedIndex != -1)
            {
                string? extension = ComboBox_Formato.SelectedItem.ToString();
                if (extension != null)
                {
                    ModeloVista.FormatoSalida = ImagenesGeneral.DevuelveMagickFormatImagen(extension);
                }
            }
            else
            {
                ModeloVista.FormatoSalida = MagickFormat.Jpg;
            }
        }

        #endregion

        /// <summary>
        /// Este metodo se ejecuta cuando se produce el evento OnLoad en la ventana.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            //Cambiamos la tecla de acceso del botón añadir img dependiendo de la configuración
            Key Tecla = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Form_Principal_Modelo_Local.ListadoAccesosDirectos.AnadirImagenNormal);
            // The gesture is built at load time because the key comes from the user's shortcut
            // settings. It always uses Ctrl plus that key, matching the tooltip text.
            RoutedCommand MiControl = new RoutedCommand();
            MiControl.InputGestures.Add(new KeyGesture(Tecla, ModifierKeys.Control));
            // The shortcut reuses the click handler, so keyboard and button follow the same add
            // path.
            CommandBindings.Add(new CommandBinding(MiControl, Boton_Anadir_Imagen_Click));

            //CARGAMOS LAS CADENAS DE RECURSO
            Boton_Anadir_Imagen.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_AnadirImagen") + "(Ctrl+" + Tecla.ToString() + ")";
            Boton_Quitar_Imagen.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_QuitarListbox");
            Boton_Anadir_Carpeta.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_SeleccionarCarpeta");
            Boton_Procesar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_ModificarImagenes");
            Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_ModificarImagenes");
            // Both axes start at 100 percent, which leaves the image size unchanged unless edited.
            Control_TamanoCarta_Local.CargaConfiguracion(new PuntoXY(100, 100));
            // Three characters cap each scale field at 999 percent.
            Control_TamanoCarta_Local.MedidaX.MaxLength = 3;
            Control_TamanoCarta_Local.MedidaY.MaxLength = 3;
        }

        /// <summary>
        /// Método principal que procesa todas las imagenes del listbox editando cada una de ellas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boton_Procesar_Click(object sender, RoutedEventArgs e)
        {
            bool CorrectoElFormulario = true;

            // An empty list fails validation, but the folder dialog is still shown before the
            // error appears.
            if (Listado_Imagenes_Editar.Items.Count <= 0)
            {
                CorrectoElFormulario = false;
            }

            //Obtenemos la escala
            ModeloVista.Escala.X = 100;
            ModeloVista.Escala.Y = 100;

            string MirutaCarpeta = string.Empty;
            bool haCancelado = Dialogos.DialogoSeleccionarCarpeta(ref MirutaCarpeta);

            // Cancelling the folder dialog is reported with the same missing-data error as an
            // empty list.
            if (haCancelado == false)
            {
                CorrectoElFormulario = false;
            }

            //Compruebo si rellenado el formulario
            if (CorrectoElFormulario == false)
            {
                Dialogos.DialogoError_FaltanDatos(this);
                return;
            }

            //Obtenemos la escala
            if (Control_TamanoCarta_Local.MedidaX.Text != null && Control_TamanoCarta_Local.MedidaX.Text != string.Empty)
            {
                ModeloVista.Escala.X = FuncionesGenerales.Convertir_ADoble(Control_TamanoCarta_Local.MedidaX.Text);
            }

            if (Control_TamanoCarta_Local.MedidaY.Text != null && Control_TamanoCarta_Local.MedidaY.Text != string.Empty)
            {
                ModeloVista.Escala.Y = FuncionesGenerales.Convertir_ADoble(Control_TamanoCarta_Local.MedidaY.Text);
            }

            //Obtenemos los valores del Efecto
            ModeloVista.EfectoSeleccionado = Control_Efecto_Local.EfectoSeleccionado;
            ModeloVista.ValorEfecto = Control_Efecto_Local.TamanoEfecto;

            ModeloVista.Ruta = MirutaCarpeta;
            // Only string items are taken. The array is a snapshot, so list edits during
            // processing do not affect this run.
            string[] NuevoListado = Listado_Imagenes_Editar.Items.OfType<string>().ToArray();
            ModeloVista.EditarImagenes(NuevoListado, Configuracion);

            //Finalizamos informando
            Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("proceso_completado"));
            // The bar is cleared only after the completion notice is closed, so the user sees it
            // full until then.
            BarraDeProgreso.Value = 0;
        }

    }
}
