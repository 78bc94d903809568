using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using PNPTool.Controls.ContextMenus;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_ImagenTrasera.xaml
    /// </summary>
    public partial class Control_ImagenTrasera : UserControl
    {
        #region internal declarations

        /// <summary>
        /// True while the panel is collapsed to the 20-unit strip; toggled only by the collapse
        /// button, and MuestraControl leaves it unchanged.
        /// </summary>
        private bool BarraHerramientasContraida;
        /// <summary>
        /// Last width applied through CambiaVisibilidad; it is the value sent in
        /// NotificaCambioTamanoControl.
        /// </summary>
        private double TamanoControl;

        /// <summary>
        /// Open width; it must match Width="170" in the XAML. CambiaVisibilidad shows the content
        /// only when the width equals this value exactly.
        /// </summary>
        private const int TamanoAbierto = 170;

        /// <summary>
        /// Acción para notificar que la carta se ha modificado si es para frontal o trasera 
        /// </summary>
        public Action<bool> NotificaCambioTrasera { get; set; }

        /// <summary>
        /// Acción para notificar que se está abriendo o cerrando (minimizando) el control de la imagen
        /// </summary>
        public Action<double> NotificaCambioTamanoControl { get; set; }

        /// <summary>
        /// Propiedades de la carta trasera
        /// </summary>
        public CaraDeCarta CaraTraseraIgual { get; private set; }

        #endregion

        #region Declaraciones iniciadoras

        /// <summary>
        /// Método inicializador
        /// </summary>
        public Control_ImagenTrasera()
        {
            InitializeComponent();
            CaraTraseraIgual = new();
            TamanoControl = TamanoAbierto;
            BarraHerramientasContraida = false;
            // The Image also takes Drop directly, so a file can be dropped on the picture as well
            // as on the surrounding button.
            PictureBox_Trasera.Drop += PictureBox_Trasera_Drop;
            Boton_ImagenTrasera.ContextMenu = CargaMenuContextualImagen();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Al cargar la ventana
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            Form_Principal_Label_ImagenTrasera.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Principal_Label_ImagenTrasera.Name);
        }

        /// <summary>
        /// Acciones a realizar al dropear algo en las imágenes delanteras o traseras
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void PictureBox_Trasera_Drop(object sender, DragEventArgs e)
        {
            // Only file drops are handled; of several dropped files, only the first is used.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                ActualizaCartaTraseraIgual(files[0]);
            }
        }

        /// <summary>
        /// Notifica que se ha realizado un cambio en la carta frontal o trasera
        /// </summary>
        private void HayCambioTrasera(bool HayCambio)
        {
            NotificaCambioTrasera?.Invoke(HayCambio);
        }

        /// <summary>
        /// Forma de actualizar la carta trasera igual cuando se mueve algo por encima o se selecciona tocando el control imagen
        /// </summary>
        private void ActualizaCartaTraseraIgual(string Ruta)
        {
            // A route equal to the configured white colour value, or an empty route, means no
            // image: the preview box shrinks back to 50x50, the current image stays, and no change
            // is notified.
            if (Ruta == ConfiguracionesActuales.ConfiguracionPrograma.Color_Blanco || Ruta == string.Empty)
            {
                PictureBox_Trasera.MaxHeight = 50;
                PictureBox_Trasera.MaxWidth = 50;
                return;
            }
            else
            {
                // Enlarge the preview before loading, so a real image shows at up to 140 wide and
                // 220 high.
                PictureBox_Trasera.MaxHeight = 220;
                PictureBox_Trasera.MaxWidth = 140;
                var datosCarta = ImagenesGeneral.ObtenerPropiedadesImagen(Ruta);
                // A corrupt image leaves the previous picture and data in place, yet the change is
                // still notified below.
                if (!datosCarta.EsCorrupta)
                {
                    PictureBox_Trasera.Source = ImagenesWPF.BitmapDesdeCara(datosCarta, true).Item1;
                    CaraTraseraIgual.Copiar(datosCarta);
                }
            }
            HayCambioTrasera(true);
        }

        /// <summary>
        /// Método público para permitir introducir una referencia externa
        /// </summary>
        public void ActualizaCartaTraseraIgual(CaraDeCarta NuevaCara)
        {
            if (NuevaCara is null)
            {
                return;
            }
            // The data is copied first; the string overload then reloads from the route, so when
            // the image is valid the data of NuevaCara, with its rotation and flip settings, is
            // copied again and the preview is redrawn from it.
            CaraTraseraIgual.Copiar(NuevaCara);
            ActualizaCartaTraseraIgual(NuevaCara.Ruta);
            if (NuevaCara.Ruta != ConfiguracionesActuales.ConfiguracionPrograma.Color_Blanco && NuevaCara.Ruta != string.Empty && !ImagenesGeneral.EsCorrupta(NuevaCara.Ruta).HayError)
            {
                CaraTraseraIgual.Copiar(NuevaCara);
                PictureBox_Trasera.Source = ImagenesWPF.BitmapDesdeCara(CaraTraseraIgual, true).Item1;
            }
        }

        /// <summary>
        /// Cuando se hace click en el PictureBox de la imagen detrasera
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void PictureBox_Trasera_Click(object sender, RoutedEventArgs e)
        {
            // One-slot array filled by the dialog through ref; the false argument is taken to ask
            // for a single file, and only Ruta[0] is used.
            var Ruta = new string[1];
            if (Dialogos.DialogoSeleccionarFicherosImagenes(ref Ruta, false))
            {
                ActualizaCartaTraseraIgual(Ruta[0]);
            }
        }

        /// <summary>
        /// Método de limpieza
        /// </summary>
        public void Clear()
        {
            CaraTraseraIgual = new();
            // Resets to the folder placeholder icon but leaves MaxWidth and MaxHeight as the last
            // image set them.
            PictureBox_Trasera.Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.folder_big);
            PictureBox_Trasera.UpdateLayout();
        }

        /// <summary>
        /// Método para cargar el menú contextual de la Image de imágenes
        /// </summary>
        /// <returns></returns>
        private Control_MenuContextual_PanelImagen CargaMenuContextualImagen()
        {
            Control_MenuContextual_PanelImagen MenuContextualPanelImagen = new();
            // The shared panel menu is cut down to the options that apply to the back image before
            // the handlers are attached.
            MenuContextualPanelImagen.OcultaParaTrasera();

            MenuContextualPanelImagen.ContextMenuStrip_BotonRotar_Izquierda.Click += RotarImagenIzquierda;
            MenuContextualPanelImagen.ContextMenuStrip_BotonRotar_Derecha.Click += RotarImagenDerecha;
            MenuContextualPanelImagen.ContextMenuStrip_BotonRotar_Vertical.Click += VoltearImagenVertical;
            MenuContextualPanelImagen.ContextMenuStrip_BotonRotar_Horizontal.Click += VoltearImagenHorizontal;

            MenuContextualPanelImagen.MenuContextualPanelImagen_AbrirCon.Click += MenuAbrirConSistema;
            MenuContextualPanelImagen.MenuContextualPanelImagen_Explorador.Click += MenuAbrirExplorador;
            return MenuContextualPanelImagen;
        }

        /// <summary>
        /// Gira la imagen a la izquierda
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void RotarImagenIzquierda(object sender, RoutedEventArgs e)
        {
            // -90 turns left and 90 turns right. The angle is applied through CambiaDatosRotacion,
            // so whether it adds to the stored rotation depends on that method.
            var Rotacion = new ImagenesGeneral.PropiedadesRotacion
            {
                Angulo_Rotacion = -90
            };
            RotaryTransformarImagenDesdeMenu(sender, Rotacion);
        }

        /// <summary>
        /// Gira la imagen a la derecha
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void RotarImagenDerecha(object sender, RoutedEventArgs e)
        {
            var Rotacion = new ImagenesGeneral.PropiedadesRotacion
            {
                Angulo_Rotacion = 90
            };
            RotaryTransformarImagenDesdeMenu(sender, Rotacion);
        }

        /// <summary>
        /// Voltea la imagen de manera vertical
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void VoltearImagenVertical(object sender, RoutedEventArgs e)
        {
            var Rotacion = new ImagenesGeneral.PropiedadesRotacion
            {
                Voltear_Vertical = true
            };
            RotaryTransformarImagenDesdeMenu(sender, Rotacion);
        }

        /// <summary>
        /// Voltea la imagen de manera horizontal
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void VoltearImagenHorizontal(object sender, RoutedEventArgs e)
        {
            var Rotacion = new ImagenesGeneral.PropiedadesRotacion
            {
                Voltear_Horizontal = true
            };
            RotaryTransformarImagenDesdeMenu(sender, Rotacion);
        }

        /// <summary>
        /// Hace las acciones pertinentes en la imagen según la seleccionada en el menú 
        /// </summary>
        /// <param name="Propiedades"> Propiedades </param>
        private void RotaryTransformarImagenDesdeMenu(object sender, ImagenesGeneral.PropiedadesRotacion Propiedades)
        {
            // Rotation is stored in the card data and the preview is redrawn from it, so the same
            // transform is carried with the card. No change notification is raised here.
            CaraTraseraIgual.CambiaDatosRotacion(Propiedades);
            PictureBox_Trasera.Source = ImagenesWPF.BitmapDesdeCara(CaraTraseraIgual, true).Item1;
        }

        /// <summary>
        /// En el menú de cada imagen, la opción de abrir la imagen con la aplicación predefinida en Windows
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void MenuAbrirConSistema(object sender, RoutedEventArgs e)
        {
            FuncionesGenerales.ShowOpenWithDialog(CaraTraseraIgual.RutaOriginal);
        }

        /// <summary>
        /// En el menú de cada imagen, la opción de abrir la carpeta donde está la imagenen el Explorador de Archivos
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        private void MenuAbrirExplorador(object sender, RoutedEventArgs e)
        {
            FuncionesGenerales.AbreExplorer(CaraTraseraIgual.RutaOriginal);
        }

        /// <summary>
        /// Envía el mensaje para notificar del cambio de tamaño del panel
        /// </summary>
        private void NotificaCambioTamano()
        {
            // Invoked without a null check, unlike NotificaCambioTrasera; a handler must be
            // assigned before the panel is resized, shown or collapsed.
            NotificaCambioTamanoControl(TamanoControl);
        }

        /// <summary>
        /// Cambiar la forma de mostrar los botones del Panel del converso cuando el tamaño es mayor o menor que cero
        /// </summary>
        /// <param name="NuevoTamano"> Nuevo tamaño del panel </param>
        private void CambiaVisibilidad(double NuevoTamano)
        {
            TamanoControl = NuevoTamano;
            Width = NuevoTamano;
            Visibility Mostrar;
            // Exact comparison on double; only the values 0, 20 and TamanoAbierto are ever passed,
            // so it holds.
            if (NuevoTamano == TamanoAbierto)
            {
                Mostrar = Visibility.Visible;
            }
            else
            {
                Mostrar = Visibility.Hidden;
            }
            Boton_ImagenTrasera.Visibility = Form_Principal_Label_ImagenTrasera.Visibility = Mostrar;
            if (Mostrar == Visibility.Hidden)
            {
                Boton_ContraerHerramientas.Content = "+";
                // Width 0 (hidden by MuestraControl) also hides the expand button, so the user
                // cannot reopen it; 20 (collapsed) keeps "+" visible so it can be expanded again.
                if (NuevoTamano == 0)
                {
                    Boton_ContraerHerramientas.Visibility = Visibility.Hidden;
                }
                else
                {
                    Boton_ContraerHerramientas.Visibility = Visibility.Visible;
                }
            }
            else
            {
                Boton_ContraerHerramientas.Content = "-";
                Boton_ContraerHerramientas.Visibility = Mostrar;
            }
            NotificaCambioTamano();
        }

        /// <summary>
        /// Muestra o oculta el control de carta
        /// </summary>
        /// <param name="Mostrar"> True si mostrar, false si ocultar </param>
        public void MuestraControl(bool Mostrar)
        {
            if (Mostrar)
            {
                CambiaVisibilidad(TamanoAbierto);
                return;
            }
            CambiaVisibilidad(0);
        }

        /// <summary>
        /// Acciones a realizar cuando se clica el botón de contraer o expandir el panel
        /// </summary>
        /// <param name="sender"> Quien envía el mensaje </param>
        /// <param name="e"> Parámetros del mensaje </param>
        public void Boton_ContraerHerramientas_Click(object sender, RoutedEventArgs e)
        {
            BarraHerramientasContraida = !BarraHerramientasContraida;
            if (BarraHerramientasContraida)
            {
                // 20 matches the collapse button's width, leaving just that button on screen.
                CambiaVisibilidad(20);
            }
            else
            {
                CambiaVisibilidad(TamanoAbierto);
            }
        }

        #endregion
    }
}
