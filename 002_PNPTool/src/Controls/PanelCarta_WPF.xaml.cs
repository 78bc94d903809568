/*
 * A WPF user control that shows one card as a front image and, for double panels, a back image,
 * and keeps its own copy of the card in CartaLocal. The constructors fill CartaLocal and then call
 * Finaliza_PanelCarta_WPF, which draws the images, attaches context menus, tags the controls with
 * the card index, builds the title and hooks the copies textbox. Context-menu handlers find the
 * face from the menu Tag prefix ("F_" or "T_"). On an unselected face they change it here and push
 * an undo record through ControlarPilaUndo_DesdePanelCarta; on a selected face they change nothing
 * and only forward the request through NotificaCambiosSeleccionCara. Public methods such as
 * CambiarImagen_Undo, CambiarRotacionImagen_Undo, ActualizaImagenesEnBloque and MarcarSeleccion
 * let outside code apply undo, bulk changes and selection.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using static ClasesGlobalesPNPTool.PilaOperaciones;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using Dsafa.WpfColorPicker;
using Microsoft.Win32;
using PNPTool.Controls;
using PNPTool.Controls.ContextMenus;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para PanelCarta_WPF.xaml
    /// </summary>
    public partial class PanelCarta_WPF : UserControl
    {
        # region Arguments

        // Carta donde almacenaremos los datos del panel
        public Carta CartaLocal { get; private set; }
        /// <summary>
        /// Set only by the two parameterised constructors. When false, the back column gets zero
        /// width, the back button gets no context menu, and the back face is skipped by the title,
        /// RefrescaImagenesPanel and the public MarcarSeleccion.
        /// </summary>
        public readonly bool PanelDoble;
        /// <summary>
        /// The constructors write this field directly rather than through IndiceCarta, so
        /// EstableceTags does not run before Finaliza_PanelCarta_WPF has created the stack context
        /// menu whose Tag it writes.
        /// </summary>
        private int IndiceCarta_Valor;

        /// <summary>
        /// Zero-based position of the card; the title shows it plus one.
        /// </summary>
        public int IndiceCarta
        {
            get
            {
                return IndiceCarta_Valor;
            }
            set
            {
                // Every change re-tags all controls and menus and rebuilds the title, so menu
                // handlers and the undo records built later carry the new index.
                IndiceCarta_Valor = value;
                EstableceTags();
            }
        }

        /// <summary>
        /// Compared with the part of a context-menu Tag before the first '_'. Any other result,
        /// including an empty one, is treated as the back face.
        /// </summary>
        private const string SFrontal = "F";

        /// <summary>
        /// Set when an image button toggles a face's selection. The next BotonSeleccionarCarta call
        /// consumes and clears it, so that click does not also toggle the whole card.
        /// </summary>
        private bool VienedeClickImagen;

        /// <summary>
        /// The getter reads CartaLocal, but the setter only stores the value and pushes it to the
        /// numeric control. CartaLocal.NumerodeCopias follows later through
        /// TextBox_NumeroDeCopias_TextChanged when the control's text changes.
        /// </summary>
        public int NumeroCopias
        {
            get
            {
                return CartaLocal.NumerodeCopias;
            }

            set {
                NumeroCopias_Valor = value;
                CambiaCopiasDesdeFuera();
            }
        }
        private int NumeroCopias_Valor;
        /// <summary>
        /// Copies count from before the latest text change. It is 0 right after construction.
        /// </summary>
        public int NumeroAnteriorCopias { get; private set; }

        /// <summary>
        /// The arguments are the selected state, an action and a path. A check change sends only
        /// the state. An action on a selected face sends only the action, plus the file path for
        /// CambiarImagen.
        /// </summary>
        public Action<bool?, TiposAccionesPanelCara?, string?>? NotificaCambiosSeleccionCara { get; set; }

        /// <summary>
        /// Receives the action kind and its argument object: ArgumentosRotacionPanelCarta for
        /// rotations and flips, ArgumentosCaraCarta for image and blank changes.
        /// </summary>
        public Action<TiposAccionesPanelCara, Object?>? ControlarPilaUndo_DesdePanelCarta { get; set; }

        public Action<bool>? NotificaCambiosSeleccionPanel { get; set; }

        /// <summary>
        /// Action kinds sent with undo records and forwarded requests. R90 is a right turn, R270 a
        /// left turn (angle -90), and VV and VH are vertical and horizontal flips.
        /// </summary>
        public enum TiposAccionesPanelCara
        {
            CambiarImagen = 0,
            ImagenBlanco = 1,
            R90 = 2,
            R270 = 3,
            VV = 4,
            VH = 5
        }

        #endregion

        #region Inicializadores de la clase

        /// <summary>
        /// Base constructor chained by the other two, so CartaLocal exists before they copy into
        /// it.
        /// </summary>
        public PanelCarta_WPF()
        {
            InitializeComponent();

            CartaLocal = new Carta();
        }

        /// <summary>
        /// Builds a panel for a new blank or empty card with one copy and fresh sizes. Both faces
        /// of CartaLocal and of cartaaux get the requested type. Any other TipoEntrada leaves the
        /// face types unchanged.
        /// </summary>
        public PanelCarta_WPF(int IndiceEntrada, bool PanelDobleEntrada, ImagenesGeneral.TiposImagenes TipoEntrada) : this()
        {
            IndiceCarta_Valor = IndiceEntrada;
            PanelDoble = PanelDobleEntrada;

            CartaLocal.CaraFrontal.Tamano = new PuntoXUnit();
            CartaLocal.CaraTrasera.Tamano = new PuntoXUnit();
            NumeroAnteriorCopias = 0;
            CartaLocal.NumerodeCopias = 1;
            Mi_Control_Numerico.Valor = 1;

            // cartaaux only tells Finaliza_PanelCarta_WPF which faces are empty, so it skips their
            // menus, and gives the initial selection checks. The images themselves are drawn from
            // CartaLocal.
            Carta cartaaux = new Carta();
            switch (TipoEntrada)
            {
                case ImagenesGeneral.TiposImagenes.blanca:
                    Init_Blanca(ref cartaaux);
                    break;
                case ImagenesGeneral.TiposImagenes.Vacia:
                    Init_Vacia(ref cartaaux);
                    break;
            }
            Finaliza_PanelCarta_WPF(cartaaux);
        }

        /// <summary>
        /// Builds a panel from an existing card. The copies count is set again after Copiar so
        /// CartaLocal and the numeric control start with the source card's count.
        /// </summary>
        public PanelCarta_WPF(int IndiceEntrada, bool PanelDobleEntrada, Carta CartaAPintar): this()
        {
            IndiceCarta_Valor = IndiceEntrada;
            PanelDoble = PanelDobleEntrada;

            //Pintamos los datos de la lista de cartas
            CartaLocal.Copiar(CartaAPintar);
            NumeroAnteriorCopias = 0;
            CartaLocal.NumerodeCopias = CartaAPintar.NumerodeCopias;
            Mi_Control_Numerico.Valor = CartaLocal.NumerodeCopias;

            // The source card is passed here, so its face types and selection flags decide the
            // menus and checks.
            Finaliza_PanelCarta_WPF(CartaAPintar);
        }

        /// <summary>
        /// Stores the configured blank colour as a string in both paths of both faces.
        /// ActualizaControlImagen later turns Ruta back into a colour to paint the blank image.
        /// </summary>
        private void Init_Blanca(ref Carta CartaAPintar)
        {
            string ColorString = GestionDelColor.DevuelveStringColor(ConfiguracionPrograma.ColorBlancoSeleccionado);
            CartaLocal.CaraTrasera.Ruta = CartaLocal.CaraTrasera.RutaOriginal = CartaLocal.CaraFrontal.RutaOriginal = CartaLocal.CaraFrontal.Ruta = ColorString;

            CartaAPintar.CaraTrasera.TipoImagen = CartaAPintar.CaraFrontal.TipoImagen = CartaLocal.CaraTrasera.TipoImagen = CartaLocal.CaraFrontal.TipoImagen = ImagenesGeneral.TiposImagenes.blanca;
        }

        /// <summary>
        /// Empty faces get no path; Finaliza_PanelCarta_WPF gives their buttons no context menu.
        /// </summary>
        private void Init_Vacia(ref Carta CartaAPintar)
        {
            CartaAPintar.CaraTrasera.TipoImagen = CartaAPintar.CaraFrontal.TipoImagen = CartaLocal.CaraTrasera.TipoImagen = CartaLocal.CaraFrontal.TipoImagen = ImagenesGeneral.TiposImagenes.Vacia;
        }

        /// <summary>
        /// The three Reporta methods are no-ops when nobody has subscribed to the matching
        /// callback.
        /// </summary>
        public void Reporta_ControlarPilaUndo_DesdePanelCarta(TiposAccionesPanelCara TipoComando, Object? ListadoComandos)
        {
            ControlarPilaUndo_DesdePanelCarta?.Invoke(TipoComando, ListadoComandos);
        }

        public void ReportaCambioSeleccionCara(bool? Seleccionado, TiposAccionesPanelCara? TipoEntrada, string? Ruta)
        {
            NotificaCambiosSeleccionCara?.Invoke(Seleccionado, TipoEntrada, Ruta);
        }
        public void ReportaCambioSeleccionPanel(bool Seleccionado)
        {
            NotificaCambiosSeleccionPanel?.Invoke(Seleccionado);
        }

        /// <summary>
        /// Each face button gets its own context menu so its Tag can identify the face.
        /// ClickMode.Press makes the selection toggle fire on mouse down.
        /// </summary>
        private void CargaMenuBoton(Button BotonEntrada)
        {
            BotonEntrada.ContextMenu = CargaMenuContextualImagen();
            BotonEntrada.Click += new RoutedEventHandler(BotonSeleccionarImagen);
            BotonEntrada.ClickMode = ClickMode.Press;
        }

        private void Finaliza_PanelCarta_WPF_Cara(Image ImagenEntrada, CaraDeCarta CaraEntrada, Button BotonEntrada)
        {
            ActualizaControlImagen(ImagenEntrada);
            // Empty faces get no menu. EstableceTags and HabilitaCambioColorEnCarasControl check
            // for that null menu.
            if (CaraEntrada.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
            {
                CargaMenuBoton(BotonEntrada);
            }
        }

        /// <summary>
        /// Order matters here. The stack menu must exist before EstableceTags writes its Tag. The
        /// TextChanged handler is attached last, so setting the numeric value in the constructors
        /// does not reach it.
        /// </summary>
        private void Finaliza_PanelCarta_WPF(Carta CartaAPintar)
        {
            // De momento controles no visibles
            CheckPanel.Visibility = CheckTrasera.Visibility = CheckFrontal.Visibility = System.Windows.Visibility.Hidden;

            // The checks are hidden first; the ActualizaCheck calls below show them again for
            // selected panels or faces and report each state to subscribers.
            Finaliza_PanelCarta_WPF_Cara(ImagenFrontal, CartaAPintar.CaraFrontal, BotonImagenFrontal);

            // Cargamos la imagen trasera
            if (PanelDoble)
            {
                Finaliza_PanelCarta_WPF_Cara(ImagenTrasera, CartaAPintar.CaraTrasera, BotonImagenTrasera);
            }
            else
            {
                // A single panel collapses the back column, but the back Image control still
                // exists and QuitaImagenes still clears it.
                ColumaTrasera.Width = new GridLength(0);
            }

            // Cargamos el menú contextual del stackpanel
            StackPrincipal.ContextMenu = new Control_MenuContextual_PanelCarta();

            // Actualizamos el texto del título
            EstableTextoTitulo();

            // Estableceremos la etiqueta de las imagenes y los stack
            EstableceTags();

            // Actualizamos los check
            ActualizaCheckPanelSeleccionada();
            ActualizaCheckSeleccionada(CartaAPintar.CaraFrontal.Seleccionada, CheckFrontal);
            ActualizaCheckSeleccionada(CartaAPintar.CaraTrasera.Seleccionada, CheckTrasera);

            Mi_Control_Numerico.ControlNumerico.TextChanged += new TextChangedEventHandler(TextBox_NumeroDeCopias_TextChanged);
            VienedeClickImagen = false;
            AllowDrop = true;
        }

        /// <summary>
        /// Gives all interactive controls the index as text, and the face menus "F_" or "T_" plus
        /// that index. For index 4 that gives "4", "F_4" and "T_4". Menus are skipped when a face
        /// button has none.
        /// </summary>
        public void EstableceTags()
        {
            string Para_Tag = IndiceCarta_Valor.ToString();
            Mi_Control_Numerico.ControlNumerico.Tag = BotonImagenFrontal.Tag = BotonImagenTrasera.Tag = Mi_Control_Numerico.ControlNumerico.Tag = Mi_Control_Numerico.ControlNumericoUp.Tag = StackPrincipal.ContextMenu.Tag = StackPrincipal.Tag =  Mi_Control_Numerico.ControlNumericoDown.Tag = Para_Tag;

            if (BotonImagenFrontal.ContextMenu != null)
            {
                BotonImagenFrontal.ContextMenu.Tag = "F_" + Para_Tag;
            }
            if (BotonImagenTrasera.ContextMenu != null)
            {
                BotonImagenTrasera.ContextMenu.Tag = "T_" + Para_Tag;
            }
            EstableTextoTitulo();
        }

        public void EstableTextoTitulo()
        {
            // For index 0 this starts with "#1 " and the front width and height joined by "-".
            // Double panels append " @ " and the back size.
            string Texto_Label_mm = "#" + (IndiceCarta_Valor + 1).ToString() + " " + CartaLocal.CaraFrontal.Tamano.X.DevuelveValorXUnitAString() + "-" + CartaLocal.CaraFrontal.Tamano.Y.DevuelveValorXUnitAString();
            if (PanelDoble)
            {
                Texto_Label_mm += " @ " + CartaLocal.CaraTrasera.Tamano.X.DevuelveValorXUnitAString() + "-" + CartaLocal.CaraTrasera.Tamano.Y.DevuelveValorXUnitAString();
            }
            EtiquetaNumero.Content = Texto_Label_mm;
        }

        /// <summary>
        /// Wires each menu entry of a new image menu to its handler in this control. Color,
        /// open-with and explorer act only on this card's face.
        /// </summary>
        private ContextMenu CargaMenuContextualImagen()
        {
            Control_MenuContextual_PanelImagen Padre = new Control_MenuContextual_PanelImagen();
            Padre.Nombre_MenuContextualImagen_PanelImagenNormal.Click += new RoutedEventHandler(CambiarImagen);
            Padre.Nombre_MenuContextualImagen_PanelImagenBlanca.Click += new RoutedEventHandler(CambiarImagenBlanco);
            Padre.ContextMenuStrip_BotonRotar_Izquierda.Click += new RoutedEventHandler(RotarImagenIzquierda);
            Padre.ContextMenuStrip_BotonRotar_Derecha.Click += new RoutedEventHandler(RotarImagenDerecha);
            Padre.ContextMenuStrip_BotonRotar_Vertical.Click += new RoutedEventHandler(VoltearImagenVertical);
            Padre.ContextMenuStrip_BotonRotar_Horizontal.Click += new RoutedEventHandler(VoltearImagenHorizontal);
            Padre.MenuContextualPanelImagen_Color.Click += new RoutedEventHandler(CambiaColor);
            Padre.MenuContextualPanelImagen_AbrirCon.Click += new RoutedEventHandler(MenuAbrirConSistema);
            Padre.MenuContextualPanelImagen_Explorador.Click += new RoutedEventHandler(MenuAbrirExplorador);
            return Padre;
        }

        #endregion

        #region Funciones asociadas a los menus contextuales y la gestión de la imagen

        /// <summary>
        /// Only the prefix "F" gives the front; any other prefix gives the back.
        /// </summary>
        private static CaraDeCarta.EnumTipoCara DevuelveTipoCaraDesdeTag(MenuItem sender)
        {
            return DevuelveTagMenu(sender) == SFrontal ? CaraDeCarta.EnumTipoCara.Frontal : CaraDeCarta.EnumTipoCara.Trasera;
        }

        /// <summary>
        /// Reads the Tag of the MenuItem's parent, which is cast to ContextMenu, and returns the
        /// text before the first '_'. For "T_7" it returns "T". It returns an empty string when
        /// there is no parent or no Tag.
        /// </summary>
        private static string DevuelveTagMenu(MenuItem sender)
        {
            ContextMenu? elemento = (ContextMenu?)sender.Parent;
            string TagARetornar = string.Empty;
            if (elemento == null || elemento.Tag == null)
            {
                return string.Empty;
            }
            string? tag = elemento.Tag.ToString();
            if (tag != null)
            {
                string[] TagNuevo = tag.Split('_');
                if (TagNuevo.Length > 0)
                {
                    TagARetornar = TagNuevo[0];
                }
            }
            return TagARetornar;
        }

        private void MenuAbrirConSistema(object sender, RoutedEventArgs e)
        {
            if (DevuelveTagMenu((MenuItem)sender) == SFrontal)
            {
                // Uses RutaOriginal, not Ruta, for the external open.
                FuncionesGenerales.ShowOpenWithDialog(CartaLocal.CaraFrontal.RutaOriginal);
                return;
            }
            FuncionesGenerales.ShowOpenWithDialog(CartaLocal.CaraTrasera.RutaOriginal);
        }

        private void MenuAbrirExplorador(object sender, RoutedEventArgs e)
        {
            FuncionesGenerales.AbreExplorer(DevuelveTagMenu((MenuItem)sender) == SFrontal ? CartaLocal.CaraFrontal.RutaOriginal : CartaLocal.CaraTrasera.RutaOriginal);
        }

        /// <summary>
        /// Applies a rotation or flip to the face's displayed image. With CambiaDatos it also
        /// records the change in the face data. The new bitmap is built from the control's current
        /// Source, so successive turns build on each other on screen. The title is rebuilt
        /// afterwards from the face sizes.
        /// </summary>
        public void RotaryTransformarImagenDesdeMenu(CaraDeCarta.EnumTipoCara CaraEntrada, ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada, bool CambiaDatos)
        {
            CaraDeCarta CaraARotar = CartaLocal.CaraFrontal;
            Image ImagenQueCambiar = ImagenFrontal;
            if (CaraEntrada != CaraDeCarta.EnumTipoCara.Frontal)
            {
                CaraARotar = CartaLocal.CaraTrasera;
                ImagenQueCambiar = ImagenTrasera;
            }

            if (CambiaDatos)
            {
                CaraARotar.CambiaDatosRotacion(PropiedadesEntrada);
            }

            ImagenQueCambiar.Source = ImagenesWPF.BitmapDesdeControlImagen(ImagenQueCambiar.Source, PropiedadesEntrada);
            ImagenQueCambiar.UpdateLayout();

            EstableTextoTitulo();
        }
        /// <summary>
        /// Turns the rotation properties into a command kind. Later checks override earlier ones,
        /// so a horizontal flip wins over a vertical flip, which wins over an angle. An angle of
        /// -90 gives R270 and anything else R90.
        /// </summary>
        private void RotaryTransformarImagenDesdeMenu(CaraDeCarta.EnumTipoCara CaraEntrada, ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada)
        {
            // Buscar imagen correspondiente - cambiar si hay otra cara.
            CaraDeCarta CaraARotar = CartaLocal.CaraFrontal;
            if (CaraEntrada != CaraDeCarta.EnumTipoCara.Frontal)
            {
                CaraARotar = CartaLocal.CaraTrasera;
            }

            // Definiremos el tipo de comando que se enviará, ya sea dentro de la carta o fuera, el comportamiento por defecto será derecha.
            TiposAccionesPanelCara TipoComandoARealizar = TiposAccionesPanelCara.R90;
            if (PropiedadesEntrada.Angulo_Rotacion == -90)
            {
                TipoComandoARealizar = TiposAccionesPanelCara.R270;
            }
            if (PropiedadesEntrada.Voltear_Vertical)
            {
                TipoComandoARealizar = TiposAccionesPanelCara.VV;
            }
            if (PropiedadesEntrada.Voltear_Horizontal)
            {
                TipoComandoARealizar = TiposAccionesPanelCara.VH;
            }

            // Rotamos siempre y cuando no esté seleccionado
            if (!CaraARotar.Seleccionada)
            {
                RotaryTransformarImagenDesdeMenu(CaraARotar.TipoCara, PropiedadesEntrada, true);

                ArgumentosRotacionPanelCarta NuevaRotacionPanelCarta = new ArgumentosRotacionPanelCarta();
                // The undo record holds the card index, the face and the properties applied.
                NuevaRotacionPanelCarta.AnadirArgumento(IndiceCarta, CaraARotar.TipoCara, PropiedadesEntrada);
                Reporta_ControlarPilaUndo_DesdePanelCarta(TipoComandoARealizar, NuevaRotacionPanelCarta); // Se gestiona dentro del main
            }
            else
            {
                ReportaCambioSeleccionCara(null, TipoComandoARealizar, null);
            }
        }

        /// <summary>
        /// Reverses a rotation by negating the angle, so 90 becomes -90. Flip flags are kept as
        /// they are, because repeating the same flip restores the image.
        /// </summary>
        public void CambiarRotacionImagen_Undo(ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada, CaraDeCarta.EnumTipoCara CaraEntrada)
        {
            // Generamos una rotacion invertida
            PropiedadesEntrada.Angulo_Rotacion = -PropiedadesEntrada.Angulo_Rotacion;
            RotaryTransformarImagenDesdeMenu(CaraEntrada, PropiedadesEntrada, true);
        }

        private void RotarImagenIzquierda(object sender, RoutedEventArgs e)
        {
            // Each of the four menu handlers builds fresh properties with only one field set: -90,
            // 90, vertical flip or horizontal flip.
            ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada = new ImagenesGeneral.PropiedadesRotacion();
            PropiedadesEntrada.Angulo_Rotacion = -90;
            RotaryTransformarImagenDesdeMenu(DevuelveTipoCaraDesdeTag((MenuItem)sender), PropiedadesEntrada);
        }

        private void RotarImagenDerecha(object sender, RoutedEventArgs e)
        {
            ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada = new ImagenesGeneral.PropiedadesRotacion();
            PropiedadesEntrada.Angulo_Rotacion = 90;
            RotaryTransformarImagenDesdeMenu(DevuelveTipoCaraDesdeTag((MenuItem)sender), PropiedadesEntrada);
        }

        private void VoltearImagenVertical(object sender, RoutedEventArgs e)
        {
            ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada = new ImagenesGeneral.PropiedadesRotacion();
           
            PropiedadesEntrada.Voltear_Vertical = true;
            RotaryTransformarImagenDesdeMenu(DevuelveTipoCaraDesdeTag((MenuItem)sender), PropiedadesEntrada);
        }

        private void VoltearImagenHorizontal(object sender, RoutedEventArgs e)
        {
            ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada = new ImagenesGeneral.PropiedadesRotacion();
            PropiedadesEntrada.Voltear_Horizontal = true;
            RotaryTransformarImagenDesdeMenu(DevuelveTipoCaraDesdeTag((MenuItem)sender), PropiedadesEntrada);
        }

        /// <summary>
        /// The picker starts at white. On confirm, the colour is stored as a string in the face's
        /// ColorFondo and painted as the button border; white gives a zero-width border. A
        /// cancelled dialog changes nothing, and no undo record is made.
        /// </summary>
        private void CambiaColor(object sender, RoutedEventArgs e)
        {
            string tagRecuperado = DevuelveTagMenu((MenuItem)sender);
            ColorPickerDialog dlg = new ColorPickerDialog(System.Windows.Media.Colors.White, null);
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                if (tagRecuperado == SFrontal)
                {
                    CartaLocal.CaraFrontal.ColorFondo = GestionDelColor.DevuelveStringColor(dlg.Color);
                    CambiaColoresBotonSeleccionado(BotonImagenFrontal, dlg.Color);
                }
                else
                {
                    CartaLocal.CaraTrasera.ColorFondo = GestionDelColor.DevuelveStringColor(dlg.Color);
                    CambiaColoresBotonSeleccionado(BotonImagenTrasera, dlg.Color);
                }
            }
        }
        
        # endregion


        #region Funciones con accion Undo desde la pila
        /// <summary>
        /// Restores a face from an undo record. A normal image is reloaded from the stored path.
        /// Any other type becomes blank, using the configured blank colour rather than a colour
        /// from the record.
        /// </summary>
        public void CambiarImagen_Undo(string Ruta, CaraDeCarta CaraEntrada)
        {
            if (CaraEntrada.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
            {
                CambiarImagen(Ruta, CaraEntrada.TipoCara);
            }
            else
            {
                CambiarImagenBlanco(CaraEntrada);
            }
        }

        # endregion

        #region Funciones asociadas a los botones para la selección de imágenes y cambio de imagenes con acciones compartidas


        /// <summary>
        /// Loads the file through a temporary card's front face, then copies that face onto the
        /// target face. The selection flag is saved and put back, and TipoCara is reset, because
        /// the copied front face would otherwise make the back face look like a front.
        /// </summary>
        public void CambiarImagen(string Ruta, CaraDeCarta.EnumTipoCara CaraEntrada)
        {
            Carta CartaNueva = new Carta();
            CaraDeCarta CaraARotar = CartaLocal.CaraFrontal;
            Image imagecambiar = ImagenFrontal;
            if (CaraEntrada != CaraDeCarta.EnumTipoCara.Frontal)
            {
                CaraARotar = CartaLocal.CaraTrasera;
                imagecambiar = ImagenTrasera;
            }

            // Cargamos en la carta temporal la ruta que acabamos de pasar, indicando que es imagen y cargando la imagen.
            CartaNueva.CartaDesdeArchivos(Ruta, ImagenesGeneral.TiposImagenes.normal, string.Empty, ImagenesGeneral.TiposImagenes.normal);
            
            // En la carta actual, pasamos a CaraARotar la informacion nueva, ya que el único dato que se actualiza es la resolucion
            bool Seleccionada = CaraARotar.Seleccionada;
            CaraARotar.Copiar(CartaNueva.CaraFrontal);
            CaraARotar.Seleccionada = Seleccionada;
            CaraARotar.TipoCara = CaraEntrada;

            // Evaluamos el caso vacio, para no pintar la traza InvalidParameterException, que es algo normal siendo control de condiciones error.
            ActualizaControlImagen(imagecambiar);

            // Se actualiza el título.
            EstableTextoTitulo();
        }

        /// <summary>
        /// Only the first chosen file is used. An empty choice does nothing and makes no undo
        /// record.
        /// </summary>
        private void CambiarImagen(object sender, RoutedEventArgs e)
        {
            string[] Ficheros = new string[0];
            Dialogos.DialogoSeleccionarFicherosImagenes(ref Ficheros);
            if (Ficheros.Length == 0)
            {
                return;
            }

            CaraDeCarta CaraAModificar = CartaLocal.CaraFrontal;
            if (DevuelveTagMenu((MenuItem)sender) != SFrontal)
            {
                CaraAModificar = CartaLocal.CaraTrasera;
            }

            // The previous face is reported before the change, so the undo record holds the old
            // image.
            if (!CaraAModificar.Seleccionada)
            {
                ReportaCaraAnterior(CaraAModificar);
                CambiarImagen(Ficheros[0], CaraAModificar.TipoCara);
            }
            else
            {
                ReportaCambioSeleccionCara(null, TiposAccionesPanelCara.CambiarImagen, Ficheros[0]);
            }
        }

        /// <summary>
        /// Lleva a la pila de deshacer la cara tal como está antes de cambiarla desde su menú.
        /// </summary>
        private void ReportaCaraAnterior(CaraDeCarta CaraAnterior)
        {
            ArgumentosCaraCarta Anterior = new();
            Anterior.AnadirArgumento(IndiceCarta, CaraAnterior);
            Reporta_ControlarPilaUndo_DesdePanelCarta(TiposAccionesPanelCara.CambiarImagen, Anterior);
        }

        /// <summary>
        /// Mutates the face it is given into a blank of the configured colour with a fresh size,
        /// then copies it into the CartaLocal face named by its TipoCara. For example, a face with
        /// TipoCara Trasera updates the back. From the menu handler the argument is CartaLocal's
        /// own face, so it copies onto itself.
        /// </summary>
        public void CambiarImagenBlanco(CaraDeCarta CaraSeleccionada)
        {
            string ColorString = GestionDelColor.DevuelveStringColor(ConfiguracionPrograma.ColorBlancoSeleccionado);
            CaraSeleccionada.Tamano = new PuntoXUnit();
            CaraSeleccionada.TipoImagen = ImagenesGeneral.TiposImagenes.blanca;
            CaraSeleccionada.RutaOriginal = CaraSeleccionada.Ruta = ColorString;
            if (CaraSeleccionada.TipoCara == CaraDeCarta.EnumTipoCara.Trasera)
            {
                CartaLocal.CaraTrasera.Copiar(CaraSeleccionada);
                ActualizaControlImagen(ImagenTrasera);
                return;
            }
            CartaLocal.CaraFrontal.Copiar(CaraSeleccionada);
            ActualizaControlImagen(ImagenFrontal);
        }

        private void CambiarImagenBlanco(object sender, RoutedEventArgs e)
        {
            CaraDeCarta CaraAEvaluar = CartaLocal.CaraFrontal;
            if (DevuelveTagMenu((MenuItem)sender) != SFrontal)
            {
                CaraAEvaluar = CartaLocal.CaraTrasera;
            }

            if (!CaraAEvaluar.Seleccionada)
            {
                ReportaCaraAnterior(CaraAEvaluar);
                CambiarImagenBlanco(CaraAEvaluar);
            }
            else
            {
                ReportaCambioSeleccionCara(null, TiposAccionesPanelCara.ImagenBlanco, null);
            }
            
        }

        # endregion

        # region Funciones con acciones compartidas
        /// <summary>
        /// Replaces the face named by the incoming TipoCara and redraws it, with no undo record and
        /// no selection check.
        /// </summary>
        public void ActualizaImagenesEnBloque(CaraDeCarta CaraEntrada)
        {
            // Volcamos la información de la carta de entrada
            if (CaraEntrada.TipoCara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                CartaLocal.CaraFrontal.Copiar(CaraEntrada);
                ActualizaControlImagen(ImagenFrontal);
            }
            else
            {
                CartaLocal.CaraTrasera.Copiar(CaraEntrada);
                ActualizaControlImagen(ImagenTrasera);
            }
        }

        public void RefrescaImagenesPanel()
        {
            ActualizaControlImagen(ImagenFrontal);
            if (PanelDoble)
            {
                ActualizaControlImagen(ImagenTrasera);
            }
        }

        /// <summary>
        /// Chooses the face by comparing the control's Name with ImagenFrontal's; any other control
        /// is treated as the back.
        /// </summary>
        private void ActualizaControlImagen(Image ControlImagenEntrada)
        {
            CaraDeCarta CaraEntrada = ControlImagenEntrada.Name == ImagenFrontal.Name ? CartaLocal.CaraFrontal : CartaLocal.CaraTrasera;
            ImagenesGeneral.TiposImagenes TipoImagenARefrescar =  CaraEntrada.TipoImagen;
            switch (TipoImagenARefrescar)
            {
                case ImagenesGeneral.TiposImagenes.normal:
                    (TransformedBitmap ImagenRecortada, Error Error, _) = ImagenesWPF.BitmapDesdeCara(CaraEntrada);
                    if (Error.HayError)
                    {
                        CaraEntrada.TipoImagen = ImagenesGeneral.TiposImagenes.Error;
                    }
                    ControlImagenEntrada.Source = ImagenRecortada;
                    break;
                case ImagenesGeneral.TiposImagenes.blanca:
                    // For blank faces Ruta holds a colour string, not a file path.
                    ControlImagenEntrada.Source = ImagenesWPF.CreaImagenBlanca(GestionDelColor.DevuelveColor(CaraEntrada.Ruta));
                    break;
                case ImagenesGeneral.TiposImagenes.Vacia:
                    ControlImagenEntrada.Source = ImagenesWPF.CargaImagenVacia();
                    break;
            }
            ControlImagenEntrada.UpdateLayout();
        }
        #endregion

        #region Eventos para capturar cambios en el panol y la seleccion para traspasarla
        private void CambiaCopiasDesdeFuera()
        {
            Mi_Control_Numerico.Valor = NumeroCopias_Valor;
        }

        /// <summary>
        /// Saves the old count first so NumeroAnteriorCopias holds the value from before this edit.
        /// Parsing of the text is left to Convert_StringAInt.
        /// </summary>
        private void TextBox_NumeroDeCopias_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reportamos el valor que teniamos antes en el 
            NumeroAnteriorCopias = CartaLocal.NumerodeCopias;
            CartaLocal.NumerodeCopias = FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text);
        }

        # region Gestión de los botones y cambios en parrilla del selector de la carta.

        /// <summary>
        /// Toggles the whole card's selection unless the click was already handled as a face
        /// toggle. Clicks from the numeric control, its up/down buttons or the image buttons are
        /// also excluded by name. The sender is cast to Button.
        /// </summary>
        private void BotonSeleccionarCarta(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            // Enmascaramos el click a la carta ignorando cuando provenga de los botones de la fila numerica y cuando el click venga de algún botón seleccionado de una imagen.
            if (VienedeClickImagen)
            {
                VienedeClickImagen = false;
                return;
            }

            string NombreBoton = ((Button)sender).Name;

            if (NombreBoton != Mi_Control_Numerico.Name && NombreBoton != "ControlNumericoUp" && NombreBoton != "ControlNumericoDown" && NombreBoton != BotonImagenFrontal.Name && NombreBoton != BotonImagenTrasera.Name)
            {
                CartaLocal.Seleccionada = !CartaLocal.Seleccionada;
                ActualizaCheckPanelSeleccionada();
            }
        }

        private void BotonSeleccionarImagen(object sender, RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            Button SenderMio = (Button)sender;
            SeleccionarImagen(SenderMio.Name);
        }

        /// <summary>
        /// Sets the flag before toggling, so the following card-level click is ignored. Any name
        /// other than the front button's toggles the back face.
        /// </summary>
        private void SeleccionarImagen(string Nombre)
        {
            VienedeClickImagen = true;
            if (Nombre == BotonImagenFrontal.Name)
            {
                CartaLocal.CaraFrontal.Seleccionada = !CartaLocal.CaraFrontal.Seleccionada;
                ActualizaCheckSeleccionada(CartaLocal.CaraFrontal.Seleccionada, CheckFrontal);
            }
            else
            {
                CartaLocal.CaraTrasera.Seleccionada = !CartaLocal.CaraTrasera.Seleccionada;
                ActualizaCheckSeleccionada(CartaLocal.CaraTrasera.Seleccionada, CheckTrasera);
            }
        }
        # endregion
        #endregion

        #region Gestión de los cambios de selección y visualizar los bordes de la seleccionada 
        /// <summary>
        /// White means no highlight: the border width becomes 0, otherwise it is 5.
        /// </summary>
        private static void CambiaColoresBotonSeleccionado(object BotonPulsado, System.Windows.Media.Color ColorSeleccionado)
        {
            ((Button)BotonPulsado).BorderBrush = new SolidColorBrush(ColorSeleccionado);
            int grosor = 5;
            if (ColorSeleccionado == System.Windows.Media.Colors.White)
            {
                grosor = 0;
            }
            ((Button)BotonPulsado).BorderThickness = new Thickness(grosor);
        }

        /// <summary>
        /// Actualiza el check del panel, ya sea encendiendo o apagando el documento.
        /// </summary>
        private void ActualizaCheckPanelSeleccionada()
        {
            // Every call also reports the panel state, even when it did not change.
            CheckPanel.Visibility = CartaLocal.Seleccionada ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ReportaCambioSeleccionPanel(CartaLocal.Seleccionada);
        }

        /// <summary>
        /// Actualiza el check de la cara, ya sea encendiendo o apagando el documento.
        /// </summary>
        private void ActualizaCheckSeleccionada(bool Seleccionada, Image CheckFrontal)
        {
            // The parameter shadows the CheckFrontal field and receives either face's check image.
            CheckFrontal.Visibility = Seleccionada ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ReportaCambioSeleccionCara(Seleccionada, null, null);
        }

        /// <summary>
        /// Sets the panel and faces to accion only where they differ, so no redundant notifications
        /// are sent. The PanelDoble parameter shadows the field. Example: Imagenes_seleccionadas
        /// true, CaraSeleccionada Frontal and accion true show and report only the front check.
        /// </summary>
        public void MarcarSeleccion(bool Paneles_seleccionados, bool Imagenes_seleccionadas, CaraDeCarta.EnumTipoCara CaraSeleccionada, bool accion, bool PanelDoble)
        {
            if (Paneles_seleccionados && CartaLocal.Seleccionada != accion)
            {
                CartaLocal.Seleccionada = accion;
                ActualizaCheckPanelSeleccionada();
            }

            if (!Imagenes_seleccionadas)
            {
                return;
            }
            MarcarSeleccion(CaraSeleccionada, CaraDeCarta.EnumTipoCara.Frontal, CartaLocal.CaraFrontal, CheckFrontal, accion);

            if (PanelDoble)
            {
                MarcarSeleccion(CaraSeleccionada, CaraDeCarta.EnumTipoCara.Trasera, CartaLocal.CaraTrasera, CheckTrasera, accion);
            }
        }

        private void MarcarSeleccion(CaraDeCarta.EnumTipoCara CaraSeleccionada, CaraDeCarta.EnumTipoCara TipoCaraCaraAfectada, CaraDeCarta CaraAfectada, Image ImageAfectada, bool accion)
        {
            // Ambas matches both faces; otherwise only the face whose type equals
            // CaraSeleccionada.
            if (CaraSeleccionada == CaraDeCarta.EnumTipoCara.Ambas || CaraSeleccionada == TipoCaraCaraAfectada)
            {
                if (CaraAfectada.Seleccionada != accion)
                {
                    CaraAfectada.Seleccionada = accion;
                    ActualizaCheckSeleccionada(CaraAfectada.Seleccionada, ImageAfectada);
                }
            }
        }

        /// <summary>
        /// Only the front button is affected. Without Restaura it gets a white, zero-width border;
        /// with Restaura it repaints its current border colour, which is cast to SolidColorBrush,
        /// and that gives width 5 unless the colour is white.
        /// </summary>
        public void HabilitaCambioColorEnCaras_Restaura(bool Restaura)
        {
            System.Windows.Media.Color ColorNecesario = System.Windows.Media.Colors.White;
            Brush? ColorActual = BotonImagenFrontal.BorderBrush;
            if (ColorActual != null && Restaura)
            {
                ColorNecesario = ((SolidColorBrush)ColorActual).Color;
            }
            CambiaColoresBotonSeleccionado(BotonImagenFrontal, ColorNecesario);
        }

        private static void HabilitaCambioColorEnCarasControl(Button BotonEntrada, bool Visible)
        {
            // Buttons without a menu, such as those of empty faces or of a single panel's back,
            // are left alone. Collapsed removes the colour entry from the menu layout.
            Control_MenuContextual_PanelImagen? Padre = (Control_MenuContextual_PanelImagen?)BotonEntrada.ContextMenu;
            if (Padre != null)
            {
                System.Windows.Visibility Visibilidad = Visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                Padre.MenuContextualPanelImagen_Color.Visibility = Visibilidad;
            }
        }

        public void HabilitaCambioColorEnCaras(bool VisibleF, bool VisibleT)
        {
            HabilitaCambioColorEnCarasControl(BotonImagenFrontal, VisibleF);
            HabilitaCambioColorEnCarasControl(BotonImagenTrasera, VisibleT);
        }

        /// <summary>
        /// ValorResize is a percentage of the base size: 95 by 155 for single panels and 190 by 155
        /// for double ones. At 50, Convert.ToInt32 rounds half to even, so the width goes 47.5 to
        /// 48 and the height goes 77.5 to 78.
        /// </summary>
        public void Resize(double ValorResize)
        {
            double ResizeDouble = ValorResize / 100;
            int Ancho = 95;
            if (PanelDoble)
            {
                Ancho = 190;
            }
            Width = Convert.ToInt32(Ancho * ResizeDouble);
            Height = Convert.ToInt32(155 * ResizeDouble);
        }

        /// <summary>
        /// Clears only the displayed bitmaps; CartaLocal is untouched, so RefrescaImagenesPanel can
        /// draw them again.
        /// </summary>
        public void QuitaImagenes()
        {
            ImagenFrontal.Source = null;
            ImagenFrontal.UpdateLayout();
            ImagenTrasera.Source = null;
            ImagenTrasera.UpdateLayout();
        }
        #endregion
    }
}
