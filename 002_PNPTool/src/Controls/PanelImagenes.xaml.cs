/*
 * Keeps the project's card panels in a WrapPanel, together with a running total of copies, a count
 * of selected panels and a list of selected faces, and keeps them in step as cards are added,
 * moved, cloned, removed, rotated or swapped. Each PanelCarta_WPF child is wired up in
 * Post_CreaPanelImagen_WPF. Its position in Panel_Imagenes.Children is its card index, and
 * IndiceCarta, the Tags read by Convertir_TagAInt and the "Side n" strings in CarasSeleccionadas
 * are all read as that index, so inserts and removals are followed by ActualizaLabelCartas. Each
 * user edit becomes a Comandos entry sent through EnviaComando, the *_Undo methods at the end take
 * those entries back, and BloquearActualizarPilaOperacionesLocal lets a compound operation silence
 * its inner steps and push one entry. OnLoad must run first, because it creates the timer,
 * selection record and model that the rest reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using static ClasesGlobalesPNPTool.PilaOperaciones;
using ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls
{
    public partial class PanelImagenes : UserControl
    {
        /// <summary>
        /// Number of child panels in the WrapPanel. Every child is later cast to PanelCarta_WPF, so
        /// nothing else may be added to Panel_Imagenes.
        /// </summary>
        public int ElementosTotales => TotalElementos();
        /// <summary>
        /// Colourspace handed to the model when images are loaded. OnLoad sets it to RGB.
        /// </summary>
        public ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorspaceProyectoLocal { get; set; }
        // Lógica y variables generales.......................
        private int PanelCarta_WPF_UltimoSeleccionado;
        /// <summary>
        /// Card whose image button the mouse is over. The zoom timer opens this card's popup, and
        /// MouseLeave closes it and clears the field.
        /// </summary>
        private PanelCarta_WPF PanelCarta_WPF_MouseOn;
        /// <summary>
        /// Set to the dragged card when a card drag starts, and cleared after a card drop.
        /// </summary>
        private PanelCarta_WPF PanelCarta_WPF_Arrastras;
        /// <summary>
        /// When false, only front faces count: back-face load errors, bulk rotations and bulk image
        /// changes skip CaraTrasera. New panels are also built with this flag.
        /// </summary>
        public bool PanelDoble { private get; set; }
        public PNPTool.Ventanas_WPF.VentanaPrincipal.UIState UI { get; set; }
        /// <summary>
        /// Running total of copies over all panels. Post_CreaPanelImagen_WPF adds a new panel's
        /// copies, EliminaPanel subtracts them, and copy-count edits add the difference; each
        /// change is forwarded through NotificaCambioCartasCopias.
        /// </summary>
        private int CartasTotales;
        //..........................................................

        // Modo ZOOM............
        private bool VisibleFondoFrontal;
        /// <summary>
        /// Both colour flags are stored here so that panels created later get the same
        /// HabilitaCambioColorEnCaras settings as the ones updated by HabilitarCambioColorEnCaras.
        /// </summary>
        private bool VisibleFondoTrasera;
        /// <summary>
        /// Says which face the zoom popup shows, TraseraKey or FrontalKey. It is set by the last
        /// MouseMove over an image button.
        /// </summary>
        private string ImagenZoom;
        private const string TraseraKey = "T";
        private const string FrontalKey = "F";
        /// <summary>
        /// Measures hover time. The zoom timer opens the popup only once this reads 300 ms or more.
        /// </summary>
        private Stopwatch TiempoStartZoom;
        /// <summary>
        /// Ticks every 100 ms while it is enabled, and stops itself when it opens the popup.
        /// </summary>
        public DispatcherTimer Timer_PanelZoom { get; set; }
        //........................

        // Otros..................
        private class ClaseCarasSeleccionadas
        {
            /// <summary>
            /// Count of selected faces, raised and lowered by HayCambioSeleccionCara.
            /// </summary>
            public int ContadorCarasSeleccionadas;
            /// <summary>
            /// Selected faces as strings "Frontal n" or "Trasera n", in click order, where n is the
            /// card index. IntercambiarImagenes swaps the first two, and CompruebaCaraSeleccionada
            /// rewrites n when cards move.
            /// </summary>
            public string[] CarasSeleccionadas;
            /// <summary>
            /// Count of selected panels, kept by HayCambioSeleccionPanel. The multi-panel drop
            /// loops until it has moved this many panels, so the count must match the panels
            /// actually marked as selected.
            /// </summary>
            public int ContadorPanelesSeleccionados;

            /// <summary>
            /// Starts with no faces or panels listed. The face counter keeps the int default of
            /// zero.
            /// </summary>
            public ClaseCarasSeleccionadas()
            {
                ContadorPanelesSeleccionados = 0;
                CarasSeleccionadas = [];
            }
        }
        private ClaseCarasSeleccionadas CarasSeleccionadasPantalla;
        public int ContadorCarasSeleccionadas => CarasSeleccionadasPantalla.ContadorCarasSeleccionadas;
        /// <summary>
        /// While true, EliminaPanel and Subir_imagenes push no undo entries of their own, so a
        /// compound operation can push a single entry covering all of its steps. Every user sets it
        /// back to false afterwards.
        /// </summary>
        private bool BloquearActualizarPilaOperacionesLocal;
        private PNPTool.Models.Form_Principal_Modelo_Local ModeloVistaLocal;
        //.....................

        //NOTIFICACIONES..............................................................
        public Action<int> NotificaCambioCartasCopias { get; set; }
        public Action<bool> ActivaIntercambia { get; set; }
        public Action<bool, string> ProyectoCambia { get; set; }
        public Action<bool, double, string> ActualizaBarraProgreso { get; set; }
        /// <summary>
        /// Owner window for the dialogs this control opens. It is a bare Window until
        /// EstableceVentana supplies the real one.
        /// </summary>
        private Window VentanaPropietaria = new();
        /// <summary>
        /// Receives every undo entry. This and the other Action properties are called with Invoke,
        /// so the host must set them before any operation that notifies, or a
        /// NullReferenceException follows.
        /// </summary>
        public Action<Comandos> EnviaComando { get; set; }
        //...........................................................................

        public PanelImagenes()
        {
            InitializeComponent();
            // Created here because the zoom handlers use it; the timer itself is made in OnLoad.
            TiempoStartZoom = new Stopwatch();
        }

        private void NotificaEntradaPila(Comandos Entrada)
        {
            EnviaComando.Invoke(Entrada);
        }

        private void NotificaProyectoCambia(bool Cambio)
        {
            ProyectoCambia.Invoke(Cambio, string.Empty);
        }

        private void NotificaProyectoCambia(bool Cambio, string Ruta)
        {
            ProyectoCambia.Invoke(Cambio, Ruta);
        }

        /// <summary>
        /// Must be called once before the control is used. It builds the background context menu,
        /// the UI state, the zoom timer, the selection record and the model, and it hooks
        /// mouse-down and file drop on the WrapPanel.
        /// </summary>
        public void OnLoad()
        {
            CreaMenuContextualPanel_Imagenes();
            UI = new PNPTool.Ventanas_WPF.VentanaPrincipal.UIState();
            CartasTotales = 0;

            Timer_PanelZoom = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            Timer_PanelZoom.Tick += Timer_PanelZoom_Tick;

            Panel_Imagenes.MouseDown += Panel_Imagenes_MouseDown;

            // Drag and drop en el panel del WrapPanel.....
            Panel_Imagenes.AllowDrop = true;
            Panel_Imagenes.Drop += PanelImagenes_Drop;
            //.............
            PanelCarta_WPF_UltimoSeleccionado = -1;
            CarasSeleccionadasPantalla = new ClaseCarasSeleccionadas();
            ModeloVistaLocal = new Models.Form_Principal_Modelo_Local();
            ColorspaceProyectoLocal = ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB;
            BloquearActualizarPilaOperacionesLocal = false;
        }

        /// <summary>
        /// Progress is a percentage from 0 to 100. The bool overload shows or hides the bar with
        /// zero progress.
        /// </summary>
        private void OnProgressChange(double progress)
        {
            ActualizaBarraProgreso.Invoke(true, progress, string.Empty);
        }

        private void OnProgressChange(bool muestra)
        {
            ActualizaBarraProgreso.Invoke(muestra, 0.0d, string.Empty);
        }

        public void LocalizaControles()
        {
            //Localizacion del context menú
            if (Panel_Imagenes.ContextMenu != null)
            {
                ((Controls.ContextMenus.Control_MenuContextual_PanelPrincipal)Panel_Imagenes.ContextMenu).LocalizaControles();
            }
            //...................
        }

        /// <summary>
        /// Context menu for clicks on empty WrapPanel space. Its three items append a normal, white
        /// or empty card at the end, which is what Posicion -1 means throughout this control.
        /// </summary>
        private void CreaMenuContextualPanel_Imagenes()
        {
            var MenuGalettti = new Controls.ContextMenus.Control_MenuContextual_PanelPrincipal();

            MenuGalettti.Añadir_imagen_final.Click += ImagenesToolStripMenuItem_Click;
            MenuGalettti.Añadir_imagen_blanca_final.Click += ImagenesEnBlancoToolStripMenuItem_Click;
            MenuGalettti.Añadir_imagen_vacia_final.Click += ImagenesVaciasToolStripMenuItem_Click;

            Panel_Imagenes.ContextMenu = MenuGalettti;
        }

        private void ImagenesVaciasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Subir_Imagen_Vacia(-1);
        }

        //---------------ContexMenus-----------------------------
        private void ImagenesEnBlancoToolStripMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Subir_Imagenes_Blanca(-1);
        }

        private void ImagenesToolStripMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AnadirImagenNormal(-1);
        }
        //-------------------------------------------------------

        private void Panel_Imagenes_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a press on the WrapPanel itself counts. A press on a card has a card element as
            // OriginalSource and is handled by PanelCarta_MouseDown instead.
            var peso = false;
            if (e.OriginalSource is WrapPanel)
            {
                peso = true;
            }

            if (!peso)
            {
                return;
            }

            // A plain left click on empty space clears the panel selection. Shift, Ctrl or a held
            // right button leave it as it is.
            if (!(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || e.RightButton == MouseButtonState.Pressed))
            {
                BorrarSeleccion_Paneles();
            }
        }

        /// <summary>
        /// A non-negative Desde applies the face to cards Desde up to, but not including, Hasta. A
        /// negative Desde applies it to every card whose face on the same side as CaraAModificar is
        /// selected.
        /// </summary>
        public void AnadirImagenEnBloque_Click(CaraDeCarta CaraAModificar, int Desde, int Hasta)
        {
            if (Desde >= 0)
            {
                AnadirImagenEnBloque_Rango(CaraAModificar, Desde, Hasta);
                return;
            }

            AnadirImagenEnBloque_Seleccionadas(CaraAModificar);
        }

        private void AnadirImagenEnBloque_Rango(CaraDeCarta CaraAModificar, int desde_carta, int hasta_archivo)
        {
            // Hasta is exclusive: Desde 2 and Hasta 5 update cards 2, 3 and 4. Indices at or past
            // the end fall back to the last card inside DevuelvePanelEnPosicion.
            for (int i = desde_carta; i < hasta_archivo; i++)
            {
                var Panelezco = DevuelvePanelEnPosicion(i);
                Panelezco.ActualizaImagenesEnBloque(CaraAModificar);
            }

            ActualizaLabelCartas(desde_carta);
        }

        private void AnadirImagenEnBloque_Seleccionadas(CaraDeCarta CaraAModificar)
        {
            // The loop counter is a local that hides the CartasTotales field, so the copy total is
            // not touched here.
            for (int CartasTotales = 0; CartasTotales < ElementosTotales; CartasTotales++)
            {
                var Panelezco = DevuelvePanelEnPosicion(CartasTotales);
                // The side that is checked follows CaraAModificar.TipoCara: Frontal looks at front
                // selection, and any other value looks at back selection.
                bool Seleccionada = (CaraAModificar.TipoCara == CaraDeCarta.EnumTipoCara.Frontal) ? Panelezco.CartaLocal.CaraFrontal.Seleccionada : Panelezco.CartaLocal.CaraTrasera.Seleccionada;
                if (Seleccionada)
                {
                    Panelezco.ActualizaImagenesEnBloque(CaraAModificar);
                }
            }

            ActualizaLabelCartas(0);
        }

        //--------------------------------------Drag and drop-------------------------------------

        private (bool Permitido, string[] Archivos) PanelImagenes_Drop_SePuede(System.Windows.DragEventArgs e)
        {
            string[] Saux = [];
            // The drop is refused while a card is being dragged inside the control
            // (UI.IsDragging), or when the data holds no file list.
            if ((UI.IsDragging) || !e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                return (false,Saux);
            }
            
            var ImagenesASubir = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop, false);

            // Sorting makes the new cards follow alphabetical file order, whatever order the drop
            // source supplied.
            ImagenesASubir = FuncionesGenerales.OrdenaAlfabeticamente(ImagenesASubir);
            
            // A single .pnp file does not become a card. Its path is passed to ProyectoCambia, and
            // the drop is refused here.
            if ((ImagenesASubir.Length == 1) && (Path.GetExtension(ImagenesASubir[0]) == ".pnp"))
            {
                NotificaProyectoCambia(false, ImagenesASubir[0]);
                return (false, Saux);
            }
            // The model narrows the paths down to the files it accepts. An empty result refuses
            // the drop.
            var Archivos = ClasesGlobalesPNPTool.Models.FormPrincipalModelo.ProcesaRutasDragDrop(ImagenesASubir);
            if (Archivos.Length == 0)
            {
                return (false, Saux);
            }

            return (true, Archivos);
        }

        //'Se produce cuando se sueltan imagenes en el Panel
        private void PanelImagenes_Drop(object sender, System.Windows.DragEventArgs e)
        {
            string[] ArchivosSoportados;
            bool Chequea;
            // True when the drop landed on a card panel rather than on empty space. In that case
            // the new cards are moved to that card's position instead of staying at the end.
            var EsCarta = e.Source is PanelCarta_WPF;

            (Chequea, ArchivosSoportados) = PanelImagenes_Drop_SePuede(e);
            
            if (!Chequea)
            {
                return;
            }
            
            if (EsCarta)
            {
                // Suppresses the append entry that Subir_imagenes would push and the delete
                // entries that the moves would push, so that one create entry with the real
                // position is pushed below.
                BloquearActualizarPilaOperacionesLocal = true;
            }

            // Files are always appended at the end first. For a drop on a card, they are then
            // moved from the end one at a time.
            Subir_imagenes(ImagenesGeneral.TiposImagenes.normal, ArchivosSoportados, ArchivosSoportados.Length, -1);
            NotificaProyectoCambia(true);

            if (EsCarta)
            {
                // Example: two files dropped on card 3 of 10 give PosicionInicial 4, with the
                // appended cards at 10 and 11. MuevePanelA(11, 4) and then MuevePanelA(11, 5)
                // leave the two new cards at indices 3 and 4, and the old card 3 ends at 5.
                var PosicionInicial = ((PanelCarta_WPF)e.Source).IndiceCarta + 1;
                for (var i = 0; i < ArchivosSoportados.Length; i++)
                {
                    MuevePanelA(ElementosTotales - 1, PosicionInicial + i);
                }

                // Records the index of the first new card, the dropped-on card's old index, as
                // Subir_imagenes_WPF_Undo expects.
                NotificaEntradaPila(PilaOperaciones.AccionCreaPaneles(PosicionInicial - 1, ArchivosSoportados.Length));
                ActualizaLabelCartas(0);
                BloquearActualizarPilaOperacionesLocal = false;
            }

            ArchivosSoportados = [];
            // Clears the anchor, so a card drop after this is ignored until a card is clicked
            // again.
            PanelCarta_WPF_UltimoSeleccionado = -1;
        }

        /// <summary>
        /// Saves each new card's front and back rotation into row i, columns 0 and 1, then gives
        /// the cards fresh rotation objects. The panels are therefore built unrotated, and
        /// Subir_imagenes copies the saved values back after creation.
        /// </summary>
        private static void RotacionesBucle(Carta[] NuevosPaneles, ref ImagenesGeneral.PropiedadesRotacion[,] Rotaciones)
        {
            Rotaciones = new ImagenesGeneral.PropiedadesRotacion[NuevosPaneles.Length, 2];
            for (var i = 0; i < NuevosPaneles.Length; i++)
            {
                Rotaciones[i, 0] = new ImagenesGeneral.PropiedadesRotacion();
                Rotaciones[i, 1] = new ImagenesGeneral.PropiedadesRotacion();
                Rotaciones[i, 0].Copiar(NuevosPaneles[i].CaraFrontal.PropiedadesRotacion);
                Rotaciones[i, 1].Copiar(NuevosPaneles[i].CaraTrasera.PropiedadesRotacion);
                NuevosPaneles[i].CaraFrontal.PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();
                NuevosPaneles[i].CaraTrasera.PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();
            }
        }

        /// <summary>
        /// Asks the model for cards, creates one panel per card at Posicion (or at the end for -1)
        /// and returns true. It returns false when the model gives null or a single card whose
        /// front has no path.
        /// </summary>
        private bool Subir_imagenes(ImagenesGeneral.TiposImagenes formato, string[] ImagenesASubir, int cuantas_imagenes, int Posicion)
        {
            var NuevosPaneles = ModeloVistaLocal.Subir_imagenes_WPF(formato, ImagenesASubir, cuantas_imagenes, PanelDoble, ColorspaceProyectoLocal, VentanaPropietaria).Item1;

            if (NuevosPaneles == null)
            {
                return false;
            }
            else if ((NuevosPaneles.Length == 1) && (NuevosPaneles[0].CaraFrontal.Ruta == null))
            {
                return false;
            }
            ImagenesGeneral.PropiedadesRotacion[,] Rotaciones = new ImagenesGeneral.PropiedadesRotacion[0, 0];
            RotacionesBucle(NuevosPaneles, ref Rotaciones);
            Error Error_subir;
            var Errores = new StringBuilder();
            bool Hayerror = false;

            // Shows the bar. Each step reports (i + 1) / count × 100, so the third of four cards
            // reports 75.
            OnProgressChange(true);
            for (var i = 0; i < NuevosPaneles.Length; i++)
            {
                OnProgressChange(((double)(i + 1) / NuevosPaneles.Length) * 100.0d);
                
                // With a fixed Posicion every panel is inserted at the same index, so each new
                // panel goes before the previous one. Failures are collected as lines of the form
                // "#i F: path B: path".
                Error_subir = CrearPanelImagen_WPF(NuevosPaneles[i], Posicion);
                if (Error_subir.HayError)
                {
                    Hayerror = true;
                    var aux = Error_subir.Message;
                    Errores.AppendLine("#" + i.ToString() + " " + aux);
                }
                Carta Ca;
                // The rotation is read back onto the panel just created: the last one when
                // appending, else the one at the insert position.
                Ca = DevuelvePanelEnPosicion(Posicion == -1 ? ElementosTotales - 1 : Posicion).CartaLocal;
                Ca.CaraFrontal.PropiedadesRotacion.Copiar(Rotaciones[i, 0]);
                Ca.CaraTrasera.PropiedadesRotacion.Copiar(Rotaciones[i, 1]);
                // Lets the UI redraw between cards and runs the project's collection helper with
                // the loop index.
                PNPTool.Models.FuncionesGenerales_Programa.AllowUIToUpdate();
                FuncionesGenerales.LimpiarGC(i);

            }

            OnProgressChange(false);

            if (Hayerror)
            {
                // One warning lists every card whose front, or in double mode whose back, failed
                // to load.
                Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Imagen_no_encontrada"), Errores.ToString(), VentanaPropietaria);
            }

            if (!BloquearActualizarPilaOperacionesLocal)
            {
                // A Posicion of -1 tells the undo step that the panels were appended at the end.
                NotificaEntradaPila(PilaOperaciones.AccionCreaPaneles(Posicion, NuevosPaneles.Length));
            }

            NotificaProyectoCambia(true);

            FuncionesGenerales.LimpiarGC();
            return true;
        }

        /// <summary>
        /// Destino is a 1-based target, and the card ends at index Destino - 1, so Origen ==
        /// Destino - 1 is already in place. Moving back from Origen 5 to Destino 2 inserts at 1,
        /// the original shifts to 6 and is removed there. Moving forward from 1 to Destino 4
        /// inserts at 4, removes 1, and the card ends at 3.
        /// </summary>
        private void MuevePanelA(int Origen, int Destino)
        {
            var panelactual = DevuelvePanelEnPosicion(Origen);
            if (Origen == Destino - 1)
            {
                return;
            }
            else if (Origen >= Destino)
            {
                Destino--;
                Origen++;
            }

            // The card is rebuilt as a new panel holding a copy of its data. The old panel is then
            // removed through EliminaPanel, which takes off the copies the new panel added and
            // pushes a delete entry unless the caller set the block flag.
            var NuevoPanel = new PanelCarta_WPF((Destino), PanelDoble, panelactual.CartaLocal);
            Post_CreaPanelImagen_WPF(NuevoPanel, Destino);
            NuevoPanel.CartaLocal.Copiar(panelactual.CartaLocal);
            EliminaPanel(Origen);
            // Renumbers only from Origen on. The callers in this control follow with a full
            // renumber from 0.
            ActualizaLabelCartas(Origen);
        }

        //-------------------------FUNCIONES GENERALES----------------------------
        public void EstableceVentana(Window VentanaEntrada)
        {
            VentanaPropietaria = VentanaEntrada;
        }

        /// <summary>
        /// Posicion -1 appends. Any other value inserts the new cards before the card now at that
        /// index.
        /// </summary>
        public void AnadirImagenNormal(int Posicion)
        {
            Subir_imagenes(ImagenesGeneral.TiposImagenes.normal, [], 0, Posicion);
        }
        
        private void AnadePanel(PanelCarta_WPF PanelEntrada)
        {
            Panel_Imagenes.Children.Add(PanelEntrada);
        }

        public bool DevuelveEstaCargandoProyecto()
        {
            return UI.EstaAbriendoProyecto;
        }

        private int DevuelvePosicionDePanel(PanelCarta_WPF PanelEntrada)
        {
            return Panel_Imagenes.Children.IndexOf(PanelEntrada);
        }

        private void InsertaPanel(int Donde, PanelCarta_WPF PanelEntrada)
        {
            Panel_Imagenes.Children.Insert(Donde, PanelEntrada);
        }

        public void Subir_Imagen_Vacia(int Posicion)
        {
            Subir_ImagenesNoNormal(ImagenesGeneral.TiposImagenes.Vacia, Posicion);
        }

        public void Subir_Imagenes_Blanca(int Posicion)
        {
            Subir_ImagenesNoNormal(ImagenesGeneral.TiposImagenes.blanca, Posicion);
        }

        private int TotalElementos()
        {
            return Panel_Imagenes.Children.Count;
        }
        
        // Modo zoom: temporizador
        private void Timer_PanelZoom_Tick(object sender, EventArgs e)
        {
            if (TiempoStartZoom.Elapsed.TotalMilliseconds >= 300d)
            {
                Timer_PanelZoom.Stop();
                if (PanelCarta_WPF_MouseOn != null)
                if (PanelCarta_WPF_MouseOn.CartaLocal.CaraFrontal.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
                {
                    PanelCarta_WPF_MouseOn.PopUpCarta.IsOpen = true;
                }
            }
        }

        private void BorrarSeleccion_Paneles()
        {
            if (CarasSeleccionadasPantalla.ContadorPanelesSeleccionados <= 0)
            {
                return;
            }

            for (var i = 0; i < TotalElementos(); i++)
            {
               DevuelvePanelEnPosicion(i).MarcarSeleccion(true, false, CaraDeCarta.EnumTipoCara.Ninguna, false, PanelDoble);
            }

            CarasSeleccionadasPantalla.ContadorPanelesSeleccionados = 0;
        }
       
        public void BorrarSeleccion()
        {
            for (var i = 0; i < TotalElementos(); i++)
            {
                DevuelvePanelEnPosicion(i).MarcarSeleccion(true, true, CaraDeCarta.EnumTipoCara.Ambas, false, PanelDoble);
            }

                CarasSeleccionadasPantalla.ContadorCarasSeleccionadas = 0;
                CarasSeleccionadasPantalla.CarasSeleccionadas = [];
                CarasSeleccionadasPantalla.ContadorPanelesSeleccionados = 0;
                ActivaIntercambia.Invoke(false);
        }

        /// <summary>
        /// Indices at or past the end give the last panel: 12 in a list of 10 returns panel 9. The
        /// cast assumes every child is a PanelCarta_WPF.
        /// </summary>
        private PanelCarta_WPF DevuelvePanelEnPosicion(int Posicion)
        {
            if (Posicion >= TotalElementos())
            {
                Posicion = TotalElementos() - 1;
            }

            return (PanelCarta_WPF)Panel_Imagenes.Children[Posicion];
            
        }
        
        /// <summary>
        /// Builds a panel for the card, inserts it at Posicion (-1 appends), copies the card data
        /// onto it and returns an Error. The Error's message names the failed front path after " F:
        /// " and, in double mode, the failed back path after " B: ". The starting index is the
        /// current count, and later renumbering corrects it.
        /// </summary>
        public Error CrearPanelImagen_WPF(Carta CartaACrear, int Posicion = -1)
        {
            Error ErrorQueDevolver = new();

            var PanelEntrada = new PanelCarta_WPF(ElementosTotales, PanelDoble, CartaACrear);

            if (PanelEntrada.CartaLocal.CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.Error)
            {
                ErrorQueDevolver.HayError = true;
                ErrorQueDevolver.Message = " F: " + CartaACrear.CaraFrontal.RutaOriginal;
            }

            if (PanelDoble && (PanelEntrada.CartaLocal.CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.Error))
            {
                ErrorQueDevolver.HayError = true;
                ErrorQueDevolver.Message += " B: " + CartaACrear.CaraTrasera.RutaOriginal;
            }

            Post_CreaPanelImagen_WPF(PanelEntrada, Posicion);
            PanelEntrada.CartaLocal.Copiar(CartaACrear);
            return ErrorQueDevolver;
        }

        /// <summary>
        /// Finds the card from the clicked element by walking up its Parent chain. A DockPanel sits
        /// two levels below the card and a Label six; any other element type gives null. The casts
        /// assume this layout of PanelCarta_WPF.
        /// </summary>
        static private PanelCarta_WPF PanelCarta_MouseDown_DevuelvePanel(object sender)
        {
            PanelCarta_WPF Created_Panel;

            switch (sender.GetType().Name)
            {
                case "DockPanel":
                    Created_Panel = (PanelCarta_WPF)((Border)((DockPanel)sender).Parent).Parent;
                    break;
                case "Label":
                    Created_Panel = (PanelCarta_WPF)((Border)((DockPanel)((Grid)((Button)((Grid)((Label)sender).Parent).Parent).Parent).Parent).Parent).Parent;
                    break;
                default:
                    Created_Panel = null;
                    break;
            }

            return Created_Panel;
        }

        /// <summary>
        /// Stores the zoom value in UI, so panels created later take the same size, then resizes
        /// every card. With no cards the value is not stored.
        /// </summary>
        public void Slider_Zoom_ValueChanged(double e)
        {
            if (ElementosTotales <= 0)
            {
                return;
            }

            UI.ValorResize = e;
            for (int i = 0; i < ElementosTotales; i++)
            {
                DevuelvePanelEnPosicion(i).Resize(UI.ValorResize);
            }
        }

        /// <summary>
        /// Without Shift, the click becomes the range anchor, and the panel selection is cleared
        /// unless Ctrl is held or this card is already selected. With Shift, cards strictly between
        /// the anchor (0 if none) and the clicked card are marked: anchor 2 and click 6 mark 3, 4
        /// and 5. A Shift click leaves the anchor where it was.
        /// </summary>
        private void PanelCarta_MouseDown(object sender, MouseEventArgs e)
        {
            PanelCarta_WPF Created_Panel = PanelCarta_MouseDown_DevuelvePanel(sender);
            if (Created_Panel == null)
            {
                return;
            }

            var PosicionPanel = Created_Panel.IndiceCarta;

            if (!(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
            {
                PanelCarta_WPF_UltimoSeleccionado = PosicionPanel;
                if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Created_Panel.CartaLocal.Seleccionada))
                {
                    BorrarSeleccion_Paneles();
                }

                return;
            }
            var PosicionPanel2 = PosicionPanel;
            int aux1 = 0;
            if (PanelCarta_WPF_UltimoSeleccionado != -1)
            {
                aux1 = PanelCarta_WPF_UltimoSeleccionado;
            }

            int aux, aux2, aux3;
            // aux ends as the lower index and aux2 as the higher, whichever direction the range
            // runs.
            if (PosicionPanel2 < aux1)
            {
                var auxx = PosicionPanel2;
                aux3 = aux1;
                aux2 = aux3;
                aux = auxx;
            }
            else
            {
                var auxx = aux1;
                aux3 = PosicionPanel2;
                aux2 = aux3;
                aux = auxx;
            }

            for (var i = aux + 1; i < aux2; i++)
            {
                DevuelvePanelEnPosicion(i).MarcarSeleccion(true, false, CaraDeCarta.EnumTipoCara.Ninguna, true, PanelDoble);
            }
        }

        /// <summary>
        /// While the left button is held, this starts a move drag carrying the card itself. Nothing
        /// happens while a project is opening or when the move comes from the copies text box.
        /// DoDragDrop blocks until the drop ends.
        /// </summary>
        private void PanelCarta_MouseMove(object sender, MouseEventArgs e)
        {
            if (DevuelveEstaCargandoProyecto())
            {
                return;
            }

            if (sender is TextBox_Entero_WPF)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                PanelCarta_WPF_Arrastras = (PanelCarta_WPF)sender;
                var data = new System.Windows.DataObject(System.Windows.DataFormats.Serializable, sender);
                System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, sender, System.Windows.DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Removes and then inserts, so Donde is an index into the list without the panel, and the
        /// panel ends exactly at Donde.
        /// </summary>
        private void MuevePanel(int Donde, PanelCarta_WPF PanelEntrada)
        {
            EliminaPanel(PanelEntrada);
            InsertaPanel(Donde, PanelEntrada);
        }

        private void EliminaPanel(PanelCarta_WPF PanelEntrada)
        {
            Panel_Imagenes.Children.Remove(PanelEntrada);
        }

        /// <summary>
        /// Removes the panel at Indice and takes its copies off the total; a selected panel also
        /// leaves the selection count. It then pushes a Del_Panel entry holding the index and the
        /// card, unless the block flag is set. An empty control is ignored, and the caller
        /// renumbers.
        /// </summary>
        private void EliminaPanel(int Indice)
        {
            if (ElementosTotales == 0)
            {
                return;
            }

            var Carta_a_borrar = DevuelvePanelEnPosicion(Indice).CartaLocal;


            NotificaCambioNumeroCartas(-Carta_a_borrar.NumerodeCopias);
            // Un panel seleccionado que se quita deja de contar en la selección.
            if (Carta_a_borrar.Seleccionada)
            {
                HayCambioSeleccionPanel(false);
            }
            Panel_Imagenes.Children.RemoveAt(Indice);

            if (!BloquearActualizarPilaOperacionesLocal)
            {
                var aux = new ArgumentosPanelCarta();
                aux.AnadirArgumento(Indice, Carta_a_borrar);
                NotificaEntradaPila(new(Comandos.ListadoComandos.Del_Panel, aux));
            }
        }

        // Area de intercambio de paneldear
        private void PanelCarta_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // The origin is the last card clicked without Shift, set by the mouse-down that
            // started the drag. Dropping a card on itself changes nothing.
            if (PanelCarta_WPF_UltimoSeleccionado < 0)
            {
                return;
            }

            PanelCarta_WPF NuevoSeleccionado = (PanelCarta_WPF)sender;
            int where_to_drop = NuevoSeleccionado.IndiceCarta;
            int origen = PanelCarta_WPF_UltimoSeleccionado;

            if (PanelCarta_WPF_UltimoSeleccionado == where_to_drop)
            {
                return;
            }

            // With no panel selected, only the dragged card moves and ends at the target's index.
            // Origin 2 dropped on 5 puts it at 5 and shifts cards 3 to 5 down by one.
            if (CarasSeleccionadasPantalla.ContadorPanelesSeleccionados == 0)
            {
                // This keeps the "Cara index" entries in CarasSeleccionadas pointing at the moved
                // panel and at the panels it shifts, so that a later swap hits the right cards.
                CompruebaCaraSeleccionada(origen, where_to_drop);
                MuevePanel(where_to_drop, DevuelvePanelEnPosicion(origen));
                NotificaEntradaPila(PilaOperaciones.AccionMuevePanel(origen, where_to_drop));
            }
            else
            {
                // Otherwise every selected panel is moved to the target index. i advances only
                // past unselected panels, because after a move the list has shifted and the panel
                // now at i must be checked again. The loop ends when as many panels have moved as
                // ContadorPanelesSeleccionados counts, and each original index is recorded for the
                // undo step.
                var cuantas = 0;
                var i = 0;
                int[] Origenes = [];
                do
                {
                    NuevoSeleccionado = DevuelvePanelEnPosicion(i);
                    if (NuevoSeleccionado.CartaLocal.Seleccionada)
                    {
                        origen = DevuelvePosicionDePanel(NuevoSeleccionado);
                        CompruebaCaraSeleccionada(origen, where_to_drop);
                        MuevePanel(where_to_drop, NuevoSeleccionado);
                        cuantas++;
                        Array.Resize(ref Origenes, cuantas);
                        Origenes[cuantas-1] = origen;
                    }
                    else
                    {
                        i++;
                    }
                }
                while (cuantas < CarasSeleccionadasPantalla.ContadorPanelesSeleccionados);
                NotificaEntradaPila(PilaOperaciones.AccionMuevePanel(Origenes,where_to_drop));
            }

            PanelCarta_WPF_Arrastras = null;
            ActualizaLabelCartas(0);
        }

        /// <summary>
        /// Renumbers every card's IndiceCarta from its position.
        /// </summary>
        public void ActualizaLabelCartas()
        {
            ActualizaLabelCartas(0);
        }

        private void ActualizaLabelCartas(int Desde)
        {
            ActualizaLabelCartas(Desde, ElementosTotales);
        }

        /// <summary>
        /// Sets IndiceCarta to the child position for indices Desde up to, but not including,
        /// Hasta, swapping the bounds when they are given backwards. Other code reads IndiceCarta
        /// as the card's position, so it has to follow every insert, removal or move.
        /// </summary>
        private void ActualizaLabelCartas(int Desde, int Hasta)
        {
            if (Desde > Hasta)
            {
                int aux3;
                aux3 = Hasta;
                Hasta = Desde;
                Desde = aux3;
            }

            for (var i = Desde; i < Hasta; i++)
            {
                DevuelvePanelEnPosicion(i).IndiceCarta = i;
            }
        }


        /// <summary>
        /// Rewrites the index part of each "Side n" entry for a single move from origen to
        /// where_to_drop. Moving 5 to 2 turns an entry at 5 into 2 and entries at 2 to 4 into 3 to
        /// 5.
        /// </summary>
        public void CompruebaCaraSeleccionada(int origen, int where_to_drop)
        {
            for (var i = 0; i < CarasSeleccionadasPantalla.CarasSeleccionadas.Length; i++)
            {
                string[] Saux = (CarasSeleccionadasPantalla.CarasSeleccionadas[i]).Split(' ');
                int Indice = Convert.ToInt32(Saux[1]);
                // The panels between the two indices shift one place towards the origin.
                if (Indice == origen)
                {
                    Indice = where_to_drop;
                }
                else if (Indice > origen && Indice <= where_to_drop)
                {
                    Indice--;
                }
                else if (Indice < origen && Indice >= where_to_drop)
                {
                    Indice++;
                }
                CarasSeleccionadasPantalla.CarasSeleccionadas[i] = Saux[0] + " " + Indice.ToString();
            }
        }

        /// <summary>
        /// Connects a new panel to this control and places it: colour settings, copy, mouse, drop,
        /// popup and selection events, its context menu and its image buttons. It inserts at
        /// Posicion or appends for -1, adds the panel's copies to the total, gives both faces a new
        /// rotation object and sizes the panel to the current zoom. Callers copy the card data
        /// after this call.
        /// </summary>
        private void Post_CreaPanelImagen_WPF(PanelCarta_WPF PanelEntrada, int Posicion)
        {
            PanelEntrada.HabilitaCambioColorEnCaras(VisibleFondoFrontal, VisibleFondoTrasera);
            
            #region
            //Eventos
            PanelEntrada.Mi_Control_Numerico.ControlNumerico.TextChanged += Numero_Copias_Cambia;
            PanelEntrada.StackPrincipal.PreviewMouseLeftButtonDown += PanelCarta_MouseDown;
            PanelEntrada.MouseMove += PanelCarta_MouseMove;
            PanelEntrada.Drop += PanelCarta_Drop;

            // The zoom popup is hooked only for cards whose front is not an empty image.
            if (PanelEntrada.CartaLocal.CaraFrontal.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
            {
                PanelEntrada.PopUpCarta.Opened += PanelEntrada_PopUpCarta_Opened;
            }

            PanelEntrada.NotificaCambiosSeleccionCara += HayCambioSeleccionCara;
            PanelEntrada.NotificaCambiosSeleccionPanel += HayCambioSeleccionPanel;
            PanelEntrada.ControlarPilaUndo_DesdePanelCarta += ControlarPilaUndo_DesdePanelCarta;
            // Un panel creado con su carta ya seleccionada (copia, deshacer, proyecto) cuenta en la selección.
            if (PanelEntrada.CartaLocal.Seleccionada)
            {
                // Counts the panel in the selection, matching the decrement EliminaPanel makes
                // when it is removed.
                HayCambioSeleccionPanel(true);
            }

            
            PanelEntrada.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 1);
            if (Posicion != -1)
            {
                InsertaPanel(Posicion, PanelEntrada);

            }
            else
            {
                AnadePanel(PanelEntrada);
            }

            NotificaCambioNumeroCartas(PanelEntrada.CartaLocal.NumerodeCopias);
            Post_CreaPanelImagen_WPF_AccionesPanelImagen(PanelEntrada);
            // Rotation is cleared here. Subir_imagenes reapplies the saved rotation after this
            // step.
            PanelEntrada.CartaLocal.CaraFrontal.PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();
            PanelEntrada.CartaLocal.CaraTrasera.PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();

            PanelEntrada.BotonImagenFrontal.Click += PanelEntrada_Boton_PanelCarta_Click;
            PanelEntrada.BotonImagenTrasera.Click += PanelEntrada_Boton_PanelCarta_Click;

            PanelEntrada.BotonImagenFrontal.MouseMove += PanelesImagenes_MouseMove;
            PanelEntrada.BotonImagenTrasera.MouseMove += PanelesImagenes_MouseMove;
            PanelEntrada.BotonImagenFrontal.MouseLeave += PanelesImagenes_MouseLeave;
            PanelEntrada.BotonImagenTrasera.MouseLeave += PanelesImagenes_MouseLeave;
            // The first card added takes keyboard focus.
            if (ElementosTotales == 1)
            {
                DevuelvePanelEnPosicion(0).Focus(); 
            }
            PanelEntrada.Resize(UI.ValorResize);
            #endregion
        }

        /// <summary>
        /// Toggles a face in the CarasSeleccionadas list. The side is the button name after its
        /// first 11 characters, so "BotonImagenTrasera" leaves "Trasera". The swap action is
        /// enabled only while exactly two faces are listed.
        /// </summary>
        private void PanelEntrada_Boton_PanelCarta_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var boton = (Button)sender;
            PanelCarta_WPF padre = DevuelvePadreBotonImagen(boton);
            if (padre == null)
            {
                return;
            }

            CaraDeCarta ctrl;
            string sCaraSeleccionada = boton.Name.ToString();
            sCaraSeleccionada = sCaraSeleccionada[11..(sCaraSeleccionada.Length)];
            ctrl = (sCaraSeleccionada == "Frontal") ? padre.CartaLocal.CaraFrontal : padre.CartaLocal.CaraTrasera;

            PanelEntrada_Boton_PanelCarta_Click_Modelo(padre.IndiceCarta, sCaraSeleccionada, ctrl);
            ActivaIntercambia.Invoke(CarasSeleccionadasPantalla.CarasSeleccionadas.Length == 2);
        }
        
        /// <summary>
        /// Linear search for an exact "Side n" string. It returns true with the match's index;
        /// false with 0 for an empty list; or false with the last index when the string is absent.
        /// </summary>
        private (bool encontrado, int indice) CarasSeleccionadas_EncuentraValor(string sCaraSeleccionada)
        {
            int i = 0;
            bool Encontrado = false;
            int Total = CarasSeleccionadasPantalla.CarasSeleccionadas.Length;

            if (Total == 0)
            {
                return (Encontrado, i);
            }

            do
            {
                Encontrado = CarasSeleccionadasPantalla.CarasSeleccionadas[i] == sCaraSeleccionada;
                i++;
            }
            while (!((Encontrado) || (i >= Total)));

            return (Encontrado, i - 1);
        }
        
        /// <summary>
        /// Moves the entries after indice one place left and drops the last slot, so removing index
        /// 0 from [a, b, c] leaves [b, c]. Does nothing when the entry was not found.
        /// </summary>
        private void CarasSeleccionadas_RetiraIndice(bool encontrado, int indice)
        {
            if (!encontrado) return;
            int Total = CarasSeleccionadasPantalla.CarasSeleccionadas.Length - 1;
            for (var x = indice; x < Total; x++)
            {
                CarasSeleccionadasPantalla.CarasSeleccionadas[x] = CarasSeleccionadasPantalla.CarasSeleccionadas[x + 1];
            }
            Array.Resize(ref CarasSeleccionadasPantalla.CarasSeleccionadas, Total);
        }

        /// <summary>
        /// Appends at the end, growing the array by one slot.
        /// </summary>
        private void CarasSeleccionadas_InsertaIndice(string sCaraSeleccionada)
        {
            int aux2 = CarasSeleccionadasPantalla.CarasSeleccionadas.Length + 1;
            Array.Resize(ref CarasSeleccionadasPantalla.CarasSeleccionadas, aux2);
            CarasSeleccionadasPantalla.CarasSeleccionadas[aux2-1] = sCaraSeleccionada;
        }

        /// <summary>
        /// Builds the key, so "Frontal" and 4 give "Frontal 4". A face whose Seleccionada is true
        /// is appended; otherwise its entry is removed if present.
        /// </summary>
        public void PanelEntrada_Boton_PanelCarta_Click_Modelo(int Indice, string sCaraSeleccionada, CaraDeCarta CaraSeleccionada)
        {
            sCaraSeleccionada = sCaraSeleccionada + " " + Indice.ToString();
            
            if (CaraSeleccionada.Seleccionada)
            {
                CarasSeleccionadas_InsertaIndice(sCaraSeleccionada);
                return;
            }
            var (encontrado, indice) = CarasSeleccionadas_EncuentraValor(sCaraSeleccionada);
            CarasSeleccionadas_RetiraIndice(encontrado, indice);
        }

        /// <summary>
        /// Forwards a single-card edit to the undo stack. CambiarImagen becomes a CambiarCara
        /// entry, and every other action is treated as a rotation, with its arguments cast to
        /// match.
        /// </summary>
        private void ControlarPilaUndo_DesdePanelCarta(PanelCarta_WPF.TiposAccionesPanelCara AccionEntrada, object Argumentos)
        {
            switch (AccionEntrada)
            {
                case PanelCarta_WPF.TiposAccionesPanelCara.CambiarImagen:
                    NotificaEntradaPila(new Comandos(Comandos.ListadoComandos.CambiarCara, (ArgumentosCaraCarta)Argumentos));
                    break;
                default:
                    NotificaEntradaPila(new Comandos(Comandos.ListadoComandos.RotarCara, (ArgumentosRotacionPanelCarta)Argumentos));
                    break;
            }
        }

        /// <summary>
        /// Adds a signed delta. Passing 0 just re-sends the current total.
        /// </summary>
        private void NotificaCambioNumeroCartas(int NuevasCartas)
        {
            CartasTotales += NuevasCartas;
            NotificaCambioCartasCopias.Invoke(CartasTotales);
        }
        
        //Control del PopUp ``Zoom``
        private void PanelesImagenes_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving an image button stops the pending zoom and closes any popup that is open.
            Timer_PanelZoom.Stop();
            if (PanelCarta_WPF_MouseOn == null)
            {
                return;
            }
            PanelCarta_WPF_MouseOn.PopUpCarta.IsOpen = false;
            PanelCarta_WPF_MouseOn = null;
        }

        /// <summary>
        /// Hovering an image button that has a Tag arms the zoom: it records which face to show,
        /// starts the stopwatch, enables the timer and remembers the card. Buttons with no Tag are
        /// ignored.
        /// </summary>
        private void PanelesImagenes_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var QuePicturebox = (Button)sender;
            object nm;
            nm = QuePicturebox.Tag;
            if (nm == null)
            {
                return;
            }
            else if (((Button)sender).Name.ToString() == "BotonImagenTrasera")
            {
                ImagenZoom = TraseraKey;
            }
            else
            {
                ImagenZoom = FrontalKey;
            }

            TiempoStartZoom.Start();
            Timer_PanelZoom.IsEnabled = true;
            PanelCarta_WPF_MouseOn = DevuelvePadreBotonImagen(QuePicturebox);
        }

        /// <summary>
        /// The button's Tag holds its card index, or 0 when it cannot be read.
        /// </summary>
        private PanelCarta_WPF DevuelvePadreBotonImagen(Button BotonQueLlama)
        {
            var aux1 = FuncionesGenerales.Convertir_TagAInt(BotonQueLlama.Tag, 0);
            if (DevuelvePanelEnPosicion(aux1).GetType() == typeof(PanelCarta_WPF))
            {
                return (DevuelvePanelEnPosicion(aux1));
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Releases each card's images before clearing the children, then resets the selected-panel
        /// count and the copy total and reports 0. No undo entry is pushed.
        /// </summary>
        public void BorrarTodo()
        {
            for (var i = 0; i < TotalElementos(); i++)
            { 
                DevuelvePanelEnPosicion(i).QuitaImagenes();
            }
            Panel_Imagenes.Children.Clear();
            CarasSeleccionadasPantalla.ContadorPanelesSeleccionados = 0;

            CartasTotales = 0;
            NotificaCambioNumeroCartas(0);
        }
        
        /// <summary>
        /// Applies the background colour options to every card and keeps them for cards added
        /// later.
        /// </summary>
        public void HabilitarCambioColorEnCaras(bool verfrontal, bool vertrasera)
        {
            VisibleFondoFrontal = verfrontal;
            VisibleFondoTrasera = vertrasera;
            for (int i = 0; i < TotalElementos(); i++)
            {
                var PanelEnProceso = DevuelvePanelEnPosicion(i);
                PanelEnProceso.HabilitaCambioColorEnCaras(verfrontal, vertrasera);
                PanelEnProceso.HabilitaCambioColorEnCaras_Restaura(false);
            }
        }
        
        /// <summary>
        /// Removes every selected panel as one undo step. The block flag stops EliminaPanel pushing
        /// one entry per panel; instead each card goes into one Del_Panel entry with its index at
        /// the moment of removal. With B and D selected in A to E, this records B at 1 and then D
        /// at 2, because D has already moved down.
        /// </summary>
        public void BorrarPaneles()
        {
            if (CarasSeleccionadasPantalla.ContadorPanelesSeleccionados == 0)
            {
                return;
            }

            int i = 0;
            var aux = new ArgumentosPanelCarta();
            BloquearActualizarPilaOperacionesLocal = true;
            // i advances only past unselected panels, because a removal shifts the next panel into
            // position i.
            do
            {
                var auxCarta = DevuelvePanelEnPosicion(i).CartaLocal;
                if (auxCarta.Seleccionada)
                {
                    aux.AnadirArgumento(i, auxCarta);
                    EliminaPanel(i);
                }
                else
                {
                    i++;
                }
            }
            while (i < TotalElementos());
            NotificaEntradaPila(new(Comandos.ListadoComandos.Del_Panel, aux));
            BloquearActualizarPilaOperacionesLocal = false;

            NotificaCambioNumeroCartas(0);
            ActualizaLabelCartas(0);
            NotificaProyectoCambia(true);
        }
        
        /// <summary>
        /// Asks every card to reload its images, then runs the collection helper once.
        /// </summary>
        public void RefrescaTodosLosPaneles()
        {
            var m_Total = TotalElementos();
            if (m_Total == 0)
            {
                return;
            }

            for (var i = 0; i < m_Total; i++)
            { 
                DevuelvePanelEnPosicion(i).RefrescaImagenesPanel();
            }
            FuncionesGenerales.LimpiarGC();
 
        }

        /// <summary>
        /// Called by a card whose panel selection changed; adds 1 or subtracts 1.
        /// </summary>
        private void HayCambioSeleccionPanel(bool Seleccionado)
        {
            CarasSeleccionadasPantalla.ContadorPanelesSeleccionados += Seleccionado ? 1 : -1;
        }
        
        /// <summary>
        /// Called by a card whose face selection changed or whose face menu ran an action. A
        /// non-null Seleccionado adjusts the face count. A non-null action is then applied to every
        /// selected face on every card: CambiarImagen and ImagenBlanco take the image loop, and all
        /// other actions take the rotation loop.
        /// </summary>
        private void HayCambioSeleccionCara(bool? Seleccionado, PanelCarta_WPF.TiposAccionesPanelCara? AccionEntrada, string Ruta)
        {
            if (Seleccionado is not null)
            {
                CarasSeleccionadasPantalla.ContadorCarasSeleccionadas += FuncionesGenerales.TransformaboolIsChecked(Seleccionado) ? 1 : -1;
            }

            if (AccionEntrada == null)
            {
                return;
            }
            
            var RutaLocal = Ruta ?? string.Empty;
            bool HayQueActualizarLosDatos = true;

            if ((AccionEntrada == PanelCarta_WPF.TiposAccionesPanelCara.CambiarImagen) 
                || (AccionEntrada == PanelCarta_WPF.TiposAccionesPanelCara.ImagenBlanco))
            {
                HayQueActualizarLosDatos = false;
            }

            int Limite = TotalElementos();

            if (!HayQueActualizarLosDatos)
            {
                HayCambioSeleccionCara_NoRotacionBucle(AccionEntrada, RutaLocal, Limite);
            }
            else
            {
                HayCambioSeleccionCara_RotacionBucle(AccionEntrada, Limite);
            }
        }

        /// <summary>
        /// Maps the action to a transform: R90 gives 90 degrees, R270 gives -90, VV a vertical flip
        /// and VH a horizontal one, while any other action leaves the default. Each selected front,
        /// and each selected back in double mode, is transformed and recorded, and one entry
        /// converted by the model goes on the stack.
        /// </summary>
        private void HayCambioSeleccionCara_RotacionBucle(PanelCarta_WPF.TiposAccionesPanelCara? AccionEntrada, int Limite)
        {
            ArgumentosRotacionPanelCarta aux = new();
            for (var i = 0; i < Limite; i++)
            {
                PanelCarta_WPF PanelCartaEnCuestion = DevuelvePanelEnPosicion(i);
                ImagenesGeneral.PropiedadesRotacion Rotation = new();
                switch (AccionEntrada)
                {
                    case PanelCarta_WPF.TiposAccionesPanelCara.R90:
                        Rotation.Angulo_Rotacion = 90;
                        break;
                    case PanelCarta_WPF.TiposAccionesPanelCara.R270:
                        Rotation.Angulo_Rotacion = -90;
                        break;
                    case PanelCarta_WPF.TiposAccionesPanelCara.VV:
                        Rotation.Voltear_Vertical = true;
                        break; 
                    case PanelCarta_WPF.TiposAccionesPanelCara.VH:
                        Rotation.Voltear_Horizontal = true;
                        break;
                }

                if (PanelCartaEnCuestion.CartaLocal.CaraFrontal.Seleccionada)
                {
                    aux.AnadirArgumento(PanelCartaEnCuestion.IndiceCarta, CaraDeCarta.EnumTipoCara.Frontal,Rotation);
                    PanelCartaEnCuestion.RotaryTransformarImagenDesdeMenu(CaraDeCarta.EnumTipoCara.Frontal, Rotation, true);
                }
                if (PanelDoble && PanelCartaEnCuestion.CartaLocal.CaraTrasera.Seleccionada)
                {
                    aux.AnadirArgumento(PanelCartaEnCuestion.IndiceCarta, CaraDeCarta.EnumTipoCara.Trasera, Rotation);
                    PanelCartaEnCuestion.RotaryTransformarImagenDesdeMenu(CaraDeCarta.EnumTipoCara.Trasera, Rotation, true);
                }

            }

            NotificaEntradaPila(new(Models.Form_Principal_Modelo_Local.ConvierteAccionPanelCarta_Undo(AccionEntrada), aux));
        }


        /// <summary>
        /// ImagenBlanco puts a white image on the chosen face; every other action loads RutaLocal
        /// into it.
        /// </summary>
        private static void HayCambioSeleccionCara_NoRotacion(PanelCarta_WPF.TiposAccionesPanelCara? AccionEntrada, PanelCarta_WPF PanelActual,
                                         string RutaLocal, CaraDeCarta.EnumTipoCara CaraEntrada)
        {
            if (AccionEntrada == PanelCarta_WPF.TiposAccionesPanelCara.ImagenBlanco)
            {
                var Gg = (CaraEntrada == CaraDeCarta.EnumTipoCara.Frontal) ? PanelActual.CartaLocal.CaraFrontal : PanelActual.CartaLocal.CaraTrasera;
                PanelActual.CambiarImagenBlanco(Gg);
                return;
            }

            PanelActual.CambiarImagen(RutaLocal, CaraEntrada);
        }

        /// <summary>
        /// Each selected face is added to the undo arguments with its card index before it is
        /// changed; backs are handled only in double mode. One entry covers the whole batch.
        /// </summary>
        private void HayCambioSeleccionCara_NoRotacionBucle(PanelCarta_WPF.TiposAccionesPanelCara? AccionEntrada,
                                                            string RutaLocal, int Limite)
        {
            var auxArg = new ArgumentosCaraCarta();
            for (int i = 0; i < Limite; i++)
            {
                var PanelEnProceso = DevuelvePanelEnPosicion(i);
                
                if (PanelEnProceso.CartaLocal.CaraFrontal.Seleccionada)
                {
                    auxArg.AnadirArgumento(PanelEnProceso.IndiceCarta, PanelEnProceso.CartaLocal.CaraFrontal);
                    HayCambioSeleccionCara_NoRotacion(AccionEntrada, PanelEnProceso, RutaLocal, CaraDeCarta.EnumTipoCara.Frontal);
                }

                if (PanelDoble && PanelEnProceso.CartaLocal.CaraTrasera.Seleccionada)
                {
                    auxArg.AnadirArgumento(PanelEnProceso.IndiceCarta, PanelEnProceso.CartaLocal.CaraTrasera);
                    HayCambioSeleccionCara_NoRotacion(AccionEntrada, PanelEnProceso, RutaLocal, CaraDeCarta.EnumTipoCara.Trasera);
                }
            }

            NotificaEntradaPila(new(Models.Form_Principal_Modelo_Local.ConvierteAccionPanelCarta_Undo(AccionEntrada), auxArg));
        }


        //Control Numerico sobre las copias de la imagen
        private void Numero_Copias_Cambia(object sender, TextChangedEventArgs e)
        {
            // The text box Tag holds the card index.
            if (sender == null)
            {
                return;
            }

            var Stt = FuncionesGenerales.Convertir_TagAInt(((TextBox_Entero_WPF)sender).Tag, 0);
            var PanelActual = DevuelvePanelEnPosicion(Stt);

            // The change since the previous value: going from 1 to 3 copies adds 2 to the total.
            var hh = PanelActual.CartaLocal.NumerodeCopias - PanelActual.NumeroAnteriorCopias;

            NotificaCambioNumeroCartas(hh);
        }

        /// <summary>
        /// Fills the zoom popup as it opens. The card index comes from the Tag of the popup's
        /// parent DockPanel, and the front path and rotation are used unless the last hovered
        /// button was the back one.
        /// </summary>
        private void PanelEntrada_PopUpCarta_Opened(object sender, EventArgs e)
        {

            if (sender == null)
            {
                return;
            }

            var ss = (System.Windows.Controls.Primitives.Popup)sender;
            if (ss == null)
            {
                return;
            }
            
            PanelCartaZoom_WPF PanelZoom = (PanelCartaZoom_WPF)ss.Child;
            PanelCarta_WPF Panelezco = DevuelvePanelEnPosicion(FuncionesGenerales.Convertir_TagAInt(((DockPanel)ss.Parent).Tag, 0));
            string Ruta = Panelezco.CartaLocal.CaraFrontal.RutaOriginal;
            ImagenesGeneral.PropiedadesRotacion Propiedades = Panelezco.CartaLocal.CaraFrontal.PropiedadesRotacion;
            if (ImagenZoom == TraseraKey)
            {
                Ruta = Panelezco.CartaLocal.CaraTrasera.RutaOriginal;
                Propiedades = Panelezco.CartaLocal.CaraTrasera.PropiedadesRotacion;
            }

            PanelZoom.Muestra(Ruta, Propiedades);
        }
        //Crea las imagenes de "Añadir imagen en blanco" y "Añade imagen vacia"
        private void Subir_ImagenesNoNormal(ImagenesGeneral.TiposImagenes TipoImagen, int Posicion)
        {
            // Creates one white or empty card at Posicion (-1 appends) and pushes a one-card
            // create entry, whatever the block flag says.
            var NuevoPanelDe = new PanelCarta_WPF(ElementosTotales, PanelDoble, TipoImagen);
            Post_CreaPanelImagen_WPF(NuevoPanelDe, Posicion);

            NotificaEntradaPila(PilaOperaciones.AccionCreaPaneles(Posicion, 1));
        }

        /// <summary>
        /// Collects the cards into a new deck in display order.
        /// </summary>
        public Mazo GenerarMazoDesdePaneles()
        {
            Mazo Aux = new();

            for (var i = 0; i < ElementosTotales; i++)
            {
                var Panelezco = DevuelvePanelEnPosicion(i);
                Aux.AnadirCartaAMazo(Panelezco.CartaLocal);
            }

            return Aux;
        }

        /// <summary>
        /// Turns a "Side n" pair into the card at n plus the data face and Image for that side. Any
        /// side other than "Frontal" means the back.
        /// </summary>
        private (PanelCarta_WPF panelactual,CaraDeCarta.EnumTipoCara CaraOperacion,CaraDeCarta 
            CaraModificada,System.Windows.Controls.Image ImagenModificada) IntercambiarImagenes_Sub(string[] Saux)
        {
            var origen = Convert.ToInt32(Saux[1]);
            var panelactual = DevuelvePanelEnPosicion(origen);
            var CaraOperacion = CaraDeCarta.EnumTipoCara.Frontal;
            var CaraModificada = panelactual.CartaLocal.CaraFrontal;
            var ImagenModificada = panelactual.ImagenFrontal;
            if (Saux[0] != "Frontal")
            {
                CaraOperacion = CaraDeCarta.EnumTipoCara.Trasera;
                CaraModificada = panelactual.CartaLocal.CaraTrasera;
                ImagenModificada = panelactual.ImagenTrasera;
            }
            return (panelactual,CaraOperacion,CaraModificada,ImagenModificada);
        }

        /// <summary>
        /// Swaps the first two faces listed in CarasSeleccionadas, so it needs at least two
        /// entries. The displayed bitmaps are swapped through clones held in a spare Image, and the
        /// face data through a copy. TipoCara is set back after each copy, so every face keeps its
        /// own side even when a front is swapped with a back.
        /// </summary>
        public void IntercambiarImagenes()
        {
            (PanelCarta_WPF panelcarta1,CaraDeCarta.EnumTipoCara CaraOperacion1 ,
                CaraDeCarta CaraModificada1, System.Windows.Controls.Image ImagenModificada1) = 
                IntercambiarImagenes_Sub(CarasSeleccionadasPantalla.CarasSeleccionadas[0].Split(' '));
            
            (PanelCarta_WPF panelcarta2, CaraDeCarta.EnumTipoCara CaraOperacion2,
                CaraDeCarta CaraModificada2, System.Windows.Controls.Image ImagenModificada2) =
                IntercambiarImagenes_Sub(CarasSeleccionadasPantalla.CarasSeleccionadas[1].Split(' '));
            
            var ImagenAux = new System.Windows.Controls.Image { Source = ImagenModificada1.Source.Clone() };
            ImagenModificada1.Source = ImagenModificada2.Source.Clone();
            ImagenModificada2.Source = ImagenAux.Source.Clone();
            ImagenAux.Source = default;

            ImagenAux.UpdateLayout();
            ImagenModificada1.UpdateLayout();
            ImagenModificada2.UpdateLayout();

            FuncionesGenerales.LimpiarGC();
            CaraDeCarta CaraCopia = new();
            CaraCopia.Copiar(CaraModificada1);
            CaraModificada1.Copiar(CaraModificada2);
            CaraModificada1.TipoCara = CaraOperacion1;

            CaraModificada2.Copiar(CaraCopia);
            CaraModificada2.TipoCara = CaraOperacion2;

            panelcarta1.EstableTextoTitulo();
            panelcarta2.EstableTextoTitulo();
        }

        /// <summary>
        /// Opens the selection dialog with a range from 1 to the card count. A cancelled dialog, or
        /// one with neither option chosen, changes nothing. Otherwise the selection is cleared, and
        /// indices from the dialog's MinCarta up to, but not including, MaxCarta are marked with
        /// the chosen panel and face options.
        /// </summary>
        public void SeleccionarTodo()
        {
            if (ElementosTotales <= 0)
            {
                return;
            }

            var MinCarta = 1;
            PNPTool.Ventanas_WPF.Window_SeleccionarPanelesCaras VentanaSeleccion = 
                new(MinCarta, ElementosTotales,VentanaPropietaria);
            VentanaSeleccion.ShowDialog();

            bool ImagenesSeleccionadas = VentanaSeleccion.ImagenesSeleccionadas;
            bool PanelesSeleccionados = VentanaSeleccion.PanelesSeleccionados;
            CaraDeCarta.EnumTipoCara CaraSeleccionada = VentanaSeleccion.CaraSeleccionada;
            int MaxCarta = VentanaSeleccion.MaxCarta;
            MinCarta = VentanaSeleccion.MinCarta;

            if (!(VentanaSeleccion.CerradaOk && (VentanaSeleccion.ImagenesSeleccionadas || VentanaSeleccion.PanelesSeleccionados)))
            {
                return;
            }

            BorrarSeleccion();

            //Emperezamos la selección...
            for (int i = MinCarta; i < MaxCarta; i++)
            {
                DevuelvePanelEnPosicion(i).MarcarSeleccion(PanelesSeleccionados, 
                    ImagenesSeleccionadas, CaraSeleccionada, true, PanelDoble);
            }

        }

        //Se crea el Contex y sus acciones para cada panel introducido en el proyecto
        private void Post_CreaPanelImagen_WPF_AccionesPanelImagen(PanelCarta_WPF PanelEntrada)
        { 
            // Hooks the card's own context menu. Each handler reads the card index from the menu's
            // Tag.
            var Auxiliar = (Controls.ContextMenus.Control_MenuContextual_PanelCarta)PanelEntrada.StackPrincipal.ContextMenu;
            Auxiliar.Añadir_imagen_final.Click += PanelEntrada_ContextMenuAnadirImagen_Click;
            Auxiliar.Añadir_imagen_blanca_final.Click += PanelEntrada_ContextMenuAnadirImagenBlanca_Click;
            Auxiliar.Añadir_imagen_vacia_final.Click += PanelEntrada_ContextMenuAnadirImagenVacia_Click;
            Auxiliar.Clonar.Click += PanelEntrada_ContextMenuClonar_Click;
            Auxiliar.Mover_A.Click += PanelEntrada_ContextMenuMoverA_Click;
            Auxiliar.Quitar_Carta.Click += PanelEntrada_ContextMenuEliminar_Click;
            Auxiliar.MenuContextualPanelImagen_CambiarCopias.Click += PanelEntrada_ContextMenuCambiarCopias_Click;
        }

        /// <summary>
        /// Inserting at the clicked card's index places the new card before it, and renumbering
        /// starts there.
        /// </summary>
        private void PanelEntrada_ContextMenuAnadirImagen_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var indice = DevuelveCartaQuellama_ContextMenu(sender);
            AnadirImagenNormal(indice);
            ActualizaLabelCartas(indice);
        }

        private void PanelEntrada_ContextMenuAnadirImagenBlanca_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var indice = DevuelveCartaQuellama_ContextMenu(sender);
            Subir_Imagenes_Blanca(indice);
            ActualizaLabelCartas(indice);
        }

        private void PanelEntrada_ContextMenuAnadirImagenVacia_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var indice = DevuelveCartaQuellama_ContextMenu(sender);
            Subir_Imagen_Vacia(indice);
            ActualizaLabelCartas(indice);
        }

        /// <summary>
        /// The clone is built from the card, inserted at its index (before the original, which
        /// moves to indice + 1) and then given a copy of the data. One create entry is pushed.
        /// </summary>
        private void PanelEntrada_ContextMenuClonar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var indice = DevuelveCartaQuellama_ContextMenu(sender);
            var PanelEntrada = DevuelvePanelEnPosicion(indice);
            var NuevoPanelAClonar = new PanelCarta_WPF(indice, PanelDoble, PanelEntrada.CartaLocal);

            Post_CreaPanelImagen_WPF(NuevoPanelAClonar, indice);
            NuevoPanelAClonar.CartaLocal.Copiar(PanelEntrada.CartaLocal);
            NotificaEntradaPila(PilaOperaciones.AccionCreaPaneles(indice, 1));
            ActualizaLabelCartas(indice);
        }

        /// <summary>
        /// The dialog value is a 1-based target position. MuevePanelA runs with the block flag so
        /// no delete entry is pushed; instead one move entry goes from the old index to the 0-based
        /// index PosicionSiguiente - 1.
        /// </summary>
        private void PanelEntrada_ContextMenuMoverA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PNPTool.Ventanas_WPF.Window_moverA VentanaMoverA = new(ElementosTotales, false,VentanaPropietaria);
            VentanaMoverA.ShowDialog();

            if (!VentanaMoverA.BienCerrada)
            {
                return;
            }

            var PanelActual = DevuelveCartaQuellama_ContextMenu(sender);
            var PosicionSiguiente = VentanaMoverA.Valor;
            
            BloquearActualizarPilaOperacionesLocal = true;
            MuevePanelA(PanelActual, PosicionSiguiente);
            BloquearActualizarPilaOperacionesLocal = false;

            ActualizaLabelCartas(0);
            

            NotificaEntradaPila(PilaOperaciones.AccionMuevePanel(PanelActual, PosicionSiguiente-1));
        }

        /// <summary>
        /// Applies the chosen count to every selected card and to the clicked card, storing each
        /// old count with its index for the undo step.
        /// </summary>
        private void PanelEntrada_ContextMenuCambiarCopias_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var Indice = DevuelveCartaQuellama_ContextMenu(sender);

            PNPTool.Ventanas_WPF.Window_moverA VentanaCopias = new(DevuelvePanelEnPosicion(Indice).NumeroCopias, true,VentanaPropietaria);
            VentanaCopias.ShowDialog();

            if (!VentanaCopias.BienCerrada)
            {
                return;
            }

            int Copias = VentanaCopias.Valor;

            ArgumentosCambiarNumeroCopias aux = new();
            for (int i = 0; i < ElementosTotales; i++)
            {
                var PanelTemporal = DevuelvePanelEnPosicion(i);
                aux.NumeroCopias = Copias;
                if (PanelTemporal.CartaLocal.Seleccionada || i == Indice)
                {
                    aux.AnadirArgumento(i,PanelTemporal.NumeroCopias);
                    PanelTemporal.NumeroCopias = Copias;
                }
            }

            NotificaEntradaPila(new(Comandos.ListadoComandos.CambiarCopias, aux));
        }

        /// <summary>
        /// EliminaPanel pushes its own Del_Panel entry here. The 0 delta just re-sends the total.
        /// </summary>
        private void PanelEntrada_ContextMenuEliminar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var indice = DevuelveCartaQuellama_ContextMenu(sender);
            EliminaPanel(indice);
            NotificaCambioNumeroCartas(0);
            ActualizaLabelCartas(indice);
        }

        /// <summary>
        /// The MenuItem's parent ContextMenu has the card index in its Tag, or 0 when it cannot be
        /// read.
        /// </summary>
        private static int DevuelveCartaQuellama_ContextMenu(object sender)
        {
            return FuncionesGenerales.Convertir_TagAInt(((System.Windows.Controls.ContextMenu)((System.Windows.Controls.MenuItem)sender).Parent).Tag, 0);
        }

        //Función llamada desde MÉTODO PILA
        #region GRUPO_DE_COMANDOS_DE_PILA
        public void PanelCarta_WPF_Rotacion_Undo(Comandos ComandoEntrada)
        {
            // Puts each recorded rotation back on the face it came from.
            var aux = (ArgumentosRotacionPanelCarta)ComandoEntrada.Argumentos;
            for (var i = 0; i < aux.Argumentos.Length; i++)
            {
                var Posicion = aux.Argumentos[i].IndiceCarta;
                DevuelvePanelEnPosicion(Posicion).CambiarRotacionImagen_Undo(aux.Argumentos[i].PropiedadesRotacion, aux.Argumentos[i].CaraAfectada);
            }
        }

        public void Subir_imagenes_WPF_Undo(Comandos ComandoEntrada)
        {
            var aux = (ArgumentosCambiarNumeroCopias)ComandoEntrada.Argumentos;
            BloquearActualizarPilaOperacionesLocal = true;
            // NumeroCopias carries the index of the first panel created, whose Cartas[0] panels
            // are removed there, with -1 meaning "remove the last Cartas[0] panels". That second
            // form matches appends to the end.
            if (aux.NumeroCopias != -1)
            { 
                int PanelActual = Convert.ToInt32(aux.NumeroCopias);
                for (int i = 0; i < aux.Cartas[0]; i++)
                {
                    EliminaPanel(PanelActual);
                }
                ActualizaLabelCartas(PanelActual);
            }
            else
            {
               int nCartas = aux.Cartas[0];
               for (int i = 0; i < nCartas; i++)
                {
                    EliminaPanel(ElementosTotales - 1);
                }
            }
            BloquearActualizarPilaOperacionesLocal = false;
        }

        /// <summary>
        /// Recreates removed cards in reverse order, so each recorded index is valid when it is
        /// used. In the BorrarPaneles example, D goes back at 2 into [A, C, E] and then B at 1,
        /// giving A to E again.
        /// </summary>
        public void EliminaPanel_Undo(Comandos ComandoEntrada)
        {
            BloquearActualizarPilaOperacionesLocal = true;
            var aux1 = (ArgumentosPanelCarta)ComandoEntrada.Argumentos;
            for (int i = aux1.Argumentos.Length - 1; i > -1; i--)
            {
                CrearPanelImagen_WPF(aux1.Argumentos[i].CartaLocal, aux1.Argumentos[i].IndiceCarta);
            }

            ActualizaLabelCartas(0);
            BloquearActualizarPilaOperacionesLocal = false;
        }

        public void PanelCarta_Drop_Undo(Comandos ComandoEntrada)
        {
            // NumeroCopias holds the drop index and Cartas the original indices. Going from last
            // to first, the card now at the drop index is moved back to each recorded origin.
            var aux = (ArgumentosCambiarNumeroCopias)ComandoEntrada.Argumentos;
            var NumeroOrigen = aux.NumeroCopias;
            BloquearActualizarPilaOperacionesLocal = true;

            for (var i = aux.Cartas.Length-1; i >= 0; i--)
            {
                MuevePanel(aux.Cartas[i], DevuelvePanelEnPosicion(NumeroOrigen));
            }

            ActualizaLabelCartas(0);
            BloquearActualizarPilaOperacionesLocal = false;
        }

        public void PanelCarta_WPF_CambiarImagen_Undo(Comandos ComandoEntrada)
        {
            // Restores each recorded face's image from its stored original path.
            var aux = (ArgumentosCaraCarta)ComandoEntrada.Argumentos;
            for (var i = 0; i < aux.Argumentos.Length; i++)
            {
                var Posicion = aux.Argumentos[i].IndiceCarta;
                DevuelvePanelEnPosicion(Posicion).CambiarImagen_Undo(aux.Argumentos[i].CaraAfectada.RutaOriginal, aux.Argumentos[i].CaraAfectada);
            }
        }

        public void ContextMenuCambiarCopia_Undo(Comandos ComandoEntrada)
        {
            var aux1 = (ArgumentosCambiarNumeroCopias)ComandoEntrada.Argumentos;
            // The block flag stays on while the old counts are written back.
            BloquearActualizarPilaOperacionesLocal = true;
            for (var i = 0; i < aux1.Cartas.Length; i++)
            {
                DevuelvePanelEnPosicion(aux1.Cartas[i]).NumeroCopias = aux1.CartasCopias[i];
            }
            BloquearActualizarPilaOperacionesLocal = false;
        }

        public void CambioTipoPanel_Undo(Comandos ComandoEntrada)
        {
            // Only the double-panel flag is restored; existing panels are not rebuilt here.
            var aux1 = (ArgumentosCambioPanel)ComandoEntrada.Argumentos;
            PanelDoble = aux1.Configuracion.PanelDoble;
        }

#endregion

    }
}
