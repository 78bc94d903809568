// la ventana donde salen y se pegan las cartas

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Fuente;
using ClasesGlobalesPNPTool.Tipos.Personalizados;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using PNPTool.Controls;
using PNPTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static ClasesGlobalesPNPTool.Tipos.AnaliticaFenlarix;
using static PNPTool.Models.Dialogos;
using static PNPTool.Models.Form_Principal_Modelo_Local;

namespace PNPTool.Ventanas_WPF.Herramientas
    {
    public partial class WindowCrearMazoPersonalizadoDeportes : Window
        {

        /// <summary>
        /// ModeloVista owns the deck (ElMazo) that every handler reads and edits. The ListBox
        /// ListadoCartas mirrors ElMazo.ListadoCartas by position, so every add or remove has to
        /// touch both at the same index.
        /// </summary>
        private WindowCrearMazoPersonalizadoDeportesModelo ModeloVista;
        /// <summary>
        /// Point inside the dragged label where the mouse went down. MouseMove subtracts it so the
        /// label keeps that grab offset under the cursor instead of snapping its top-left corner to
        /// the pointer.
        /// </summary>
        private Point PosicionInicialMovimiento;
        /// <summary>
        /// True only between MouseDown and MouseUp on a floating label; while it is false,
        /// MouseMove ignores all movement.
        /// </summary>
        private bool SeEstaMoviendo;


        public WindowCrearMazoPersonalizadoDeportes()
            {
            // InitializeComponent must run first, because LocalizarControles and all the wiring
            // below use named XAML controls that exist only after it.
            InitializeComponent();
            LocalizarControles();

            ModeloVista = new WindowCrearMazoPersonalizadoDeportesModelo();
            // The last-folder setting is built by plain concatenation: no separator is added
            // between RutaMazosPersonalizados and "imagenes", only between "imagenes" and
            // "deportes".
            ConfiguracionPrograma.UltimaCarpeta = ConfiguracionPrograma.RutaMazosPersonalizados + "imagenes" + System.IO.Path.DirectorySeparatorChar + "deportes";
            PosicionInicialMovimiento = new Point(0, 0);
            SeEstaMoviendo = false;
            // Both pickers are put in image mode, and their Boton_Buscar clicks are hooked next,
            // so picking a file updates the deck's template or back path.
            BuscarCarpeta_Local.EstableceParametros(PNPTool.Controls.BuscarCarpeta.TiposdeBuscar.Imagen);
            BuscarCarpeta_LocalTrasera.EstableceParametros(PNPTool.Controls.BuscarCarpeta.TiposdeBuscar.Imagen);
            BuscarCarpeta_Local.Boton_Buscar.Click += Boton_Buscar;
            BuscarCarpeta_LocalTrasera.Boton_Buscar.Click += Boton_Buscar_Trasera;
            // The model reports progress through this delegate while Procesar runs, and
            // ActualizaBarraProgresoDesdeFuera moves the bar.
            ModeloVista.ReportProgressDelegate += ActualizaBarraProgresoDesdeFuera;
            // PreviewKeyDown tunnels from the window down, so HandleEsc sees a key before the
            // focused list item handles it.
            PreviewKeyDown += HandleEsc;

            CreaAccesosDirectos();


            Ribbon_MazoPersonalizado.Boton_AbrirProyecto.Click += this.Boton_AbrirProyecto_Click;
            Ribbon_MazoPersonalizado.Boton_Guardar.Click += this.Boton_Guardar_Click;
            Ribbon_MazoPersonalizado.Boton_Anadir.Click += this.Boton_Anadir_Click;
            Ribbon_MazoPersonalizado.Boton_Quitar.Click += this.Boton_Quitar_Click;
            // Starting Canvas.Left/Top of the two floating labels in canvas units; dragging,
            // Guardar and AbreProyecto all work with these same coordinates.
            Canvas.SetLeft(TextBox_NombreJugador_Flotante, 100);
            Canvas.SetTop(TextBox_NombreJugador_Flotante, 50);
            Canvas.SetLeft(TextBox_NombreEquipo_Flotante, 80);
            Canvas.SetTop(TextBox_NombreEquipo_Flotante, 200);
            }

        /// <summary>
        /// Registers three Ctrl+key shortcuts for adding a player, creating the PDF and saving.
        /// Each key comes from DevuelveTeclaAccesoDirecto, the same source the Boton_Procesar
        /// tooltip uses, so the tooltip shows the bound key. Each shortcut has its own
        /// RoutedCommand in the window's CommandBindings, so it works wherever focus is inside the
        /// window.
        /// </summary>
        private void CreaAccesosDirectos()
            {
            Key A = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(ListadoAccesosDirectos.AnadirImagenNormal);
            var gestureAnadirJugador = new RoutedCommand();
            gestureAnadirJugador.InputGestures.Add(new KeyGesture(A, ModifierKeys.Control));
            this.CommandBindings.Add(new CommandBinding(gestureAnadirJugador, this.AnadirNombreAccesoDirecto));

            A = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(ListadoAccesosDirectos.CreaPDF);
            var gestureCrearPDF = new RoutedCommand();
            gestureCrearPDF.InputGestures.Add(new KeyGesture(A, ModifierKeys.Control));
            this.CommandBindings.Add(new CommandBinding(gestureCrearPDF, this.CrearPDF));

            A = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(ListadoAccesosDirectos.Guardar);
            var gestureGuardar = new RoutedCommand();
            gestureGuardar.InputGestures.Add(new KeyGesture(A, ModifierKeys.Control));
            this.CommandBindings.Add(new CommandBinding(gestureGuardar, this.GuardarProyecto));
            }

        /// <summary>
        /// Runs the parameterless constructor first, then sets Owner so this window belongs to the
        /// calling window.
        /// </summary>
        public WindowCrearMazoPersonalizadoDeportes(Window VentanaEntrada) : this()
            {
            Owner = VentanaEntrada;
            }

        private void LocalizarControles()
            {
            // The tooltip is the "Crear_pdf" resource text plus " (Ctrl+" + key name + ")". For
            // example, with Key.P it ends in "(Ctrl+P)".
            Boton_Procesar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Crear_pdf") + " (Ctrl+" + Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(ListadoAccesosDirectos.CreaPDF).ToString() + ")";
            Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_CreaMazoPersonalizado");

            Label_Trasera.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Principal_Label_ImagenTrasera");
            Label_Plantilla.Content= FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Label_Subgrupo");

            }

        /// <summary>
        /// Mensaje is not used here; only the bar value changes.
        /// </summary>
        private void ActualizaBarraProgresoDesdeFuera(double Valor, string Mensaje)
            {
            BarraProgreso.Value = Valor;
            Models.FuncionesGenerales_Programa.AllowUIToUpdate();
            }

        /// <summary>
        /// On every keystroke, the typed team name goes both into the deck model and onto the
        /// floating preview label.
        /// </summary>
        private void TextBox_NombreEquipo_TextChanged(object sender, TextChangedEventArgs e)
            {
            this.ModeloVista.ElMazo.DatosEquipo.Texto = TextBox_NombreEquipo.Text;
            this.TextBox_NombreEquipo_Flotante.Text = TextBox_NombreEquipo.Text;
            }

        /// <summary>
        /// Reacts only to Space. When a ListBoxItem has keyboard focus, it removes the selected
        /// card just as the Quitar button does.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.Space)
                {
                if (Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
                    {
                    Quitar();
                    return;
                    }
                }
            }

        private void GuardarProyecto(object sender, ExecutedRoutedEventArgs e)
            {
            Guardar();
            }

        private void AbrirProyecto(object sender, ExecutedRoutedEventArgs e) => this.Abrir();

        private void CrearPDF(object sender, ExecutedRoutedEventArgs e) => this.Procesar();

        private void AnadirNombreAccesoDirecto(object sender, ExecutedRoutedEventArgs e) => AnadirJugador();

        private void Boton_Anadir_Click(object sender, RoutedEventArgs e)
            {
            AnadirJugador();
            }

        /// <summary>
        /// Asks for a name in Window_EditarTextBox. Only when the dialog result passes
        /// TransformaboolIsChecked does it add a one-copy card to the model and its name to the
        /// ListBox at the same position. It then selects that card, so SelectionChanged refreshes
        /// the preview.
        /// </summary>
        private void AnadirJugador()
            {
            var ventanaEdicion = new Window_EditarTextBox(this);
            bool? result = ventanaEdicion.ShowDialog();

            if (FuncionesGenerales.TransformaboolIsChecked(result))
                {
                CartaPersonalizada Carta = new CartaPersonalizada();

                Carta.NombreCartaEsp = ventanaEdicion.NombreCarta;
                Carta.NumeroDeCopias = 1;
                this.ModeloVista.ElMazo.Anadir(Carta);
                this.ListadoCartas.Items.Add(Carta.NombreCartaEsp);

                this.ListadoCartas.SelectedIndex = this.ListadoCartas.Items.Count - 1;
                }
            }

        private void Boton_Quitar_Click(object sender, RoutedEventArgs e)
            {
            Quitar();
            }

        private void Quitar()
            {
            int IndiceBorrar = this.ListadoCartas.SelectedIndex;
            // -1 means nothing is selected, so there is nothing to remove.
            if (IndiceBorrar == -1)
                return;

            // The model array and the ListBox are both trimmed by position, so the two lists stay
            // aligned even when several players share a name.
            this.ModeloVista.ElMazo.ListadoCartas = FuncionesGenerales.RemoveAt(this.ModeloVista.ElMazo.ListadoCartas, IndiceBorrar);

            this.ListadoCartas.Items.RemoveAt(IndiceBorrar);
            }

        private void Boton_Buscar(object sender, RoutedEventArgs e)
            {
            // The chosen template is previewed at once in ImagenCarta and stored as the deck
            // template path. Procesar reads the picker again, so typed paths count too.
            ActualizaImagen(ImagenCarta, BuscarCarpeta_Local.FicheroSeleccionado);
            this.ModeloVista.ElMazo.RutaImagenPlantilla = BuscarCarpeta_Local.FicheroSeleccionado;
            }

        private void Boton_Buscar_Trasera(object sender, RoutedEventArgs e)
            {
            // The back image is only stored, never previewed.
            this.ModeloVista.ElMazo.RutaTrasera = BuscarCarpeta_LocalTrasera.FicheroSeleccionado;
            }

        /// <summary>
        /// Shows the selected card's background and puts its name on the floating player label.
        /// With no selection, it shows the blank image and the placeholder text instead.
        /// </summary>
        private void ListadoCartas_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            int Indice = ListadoCartas.SelectedIndex;

            if (Indice < 0)
                {
                ActualizaImagen(ImagenCartaFondo, string.Empty);
                TextBox_NombreJugador_Flotante.Text = "Lorem ipsum";
                return;
                }

            // Width and screen position are captured before the name changes, because new text
            // changes ActualWidth. The width difference is used below to re-centre the label on
            // its old centre.
            double NuevoTamano = TextBox_NombreJugador_Flotante.ActualWidth;
            Point PuntoInicio = TextBox_NombreJugador_Flotante.PointToScreen(new Point(0.0, 0.0));

            TextBox_NombreJugador_Flotante.Text = this.ListadoCartas.SelectedValue.ToString();

            string Fichero;

            // An index equal to the array length gets an empty path, so the card array is not
            // indexed past its end.
            if (Indice != this.ModeloVista.ElMazo.ListadoCartas.Length)
                Fichero = this.ModeloVista.ElMazo.ListadoCartas[Indice].RutaImagenFondo;
            else
                Fichero = string.Empty;

            ActualizaImagen(ImagenCartaFondo, Fichero);
            Point PuntoReferencia = CanvaCarta.PointToScreen(new Point(0.0, 0.0));
            // Worked example: label at screen X 400, canvas at 300, width grows from 80 to 120.
            // The increment is 40, so the new Left is 400 − 20 − 300 = 80. The label grows 20 px
            // on each side and its centre stays put.
            double IncrementoAnchura = TextBox_NombreJugador_Flotante.ActualWidth - NuevoTamano;

            Canvas.SetLeft(TextBox_NombreJugador_Flotante, PuntoInicio.X - IncrementoAnchura / 2 - PuntoReferencia.X);
            }

        /// <summary>
        /// A double-click opens the image picker and uses only the first chosen file as the
        /// selected card's background.
        /// </summary>
        private void ListadoCartas_DobleClick(object sender, MouseEventArgs e)
            {
            if (ListadoCartas.SelectedIndex < 0)
                {
                return;
                }

            // Starts empty and is filled through ref. If it comes back empty, nothing changes.
            string[] FicherosAAbrir = [];
            Models.Dialogos.DialogoSeleccionarFicherosImagenes(ref FicherosAAbrir);

            if (FicherosAAbrir.Length < 1)
                {
                return;
                }

            MeteImagenEnCarta(FicherosAAbrir[0], ListadoCartas.SelectedIndex);
            }

        private void MeteImagenEnCarta(string Ruta, int Indice)
            {
            // Index is a ListBox index, valid in the model because both lists are kept aligned.
            // The card stores only the path, and the preview is refreshed from it.
            this.ModeloVista.ElMazo.ListadoCartas[Indice].RutaImagenFondo = Ruta;
            ActualizaImagen(ImagenCartaFondo, Ruta);
            }

        /// <summary>
        /// Only a drop of exactly one file, with a card selected, is accepted. Its extension is not
        /// checked here; ActualizaImagen only checks that the file exists.
        /// </summary>
        private void ImagenCarta_Drop(object sender, DragEventArgs e)
            {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                return;
                }
            string[] FilePaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (FilePaths.Length != 1)
                {
                return;
                }
            if (ListadoCartas.SelectedIndex < 0)
                {
                return;
                }
            MeteImagenEnCarta(FilePaths[0], ListadoCartas.SelectedIndex);
            }

        /// <summary>
        /// A missing path gets the blank image instead of a load attempt. File.Exists returns false
        /// for null or empty strings, which lets Reset pass String.Empty.
        /// </summary>
        private static void ActualizaImagen(Image ControlEntrada, string Ruta)
            {
            if (!System.IO.File.Exists(Ruta))
                {
                ControlEntrada.Source = ImagenesWPF.CargaImagenBlancaEnSource();
                ControlEntrada.UpdateLayout();
                return;
                }

            ControlEntrada.Source = ImagenesWPF.CargaImagenDesdeFichero(Ruta);
            ControlEntrada.UpdateLayout();
            }

        private void Window_CrearMazoPersonalizadoDeportes_Loaded(object sender, RoutedEventArgs e)
            {
            // Marks team data visible in the deck. Setting IsChecked raises the Checked handler
            // only if the box was unchecked; both lines set the same model flag either way.
            this.ModeloVista.ElMazo.VisibleDatosEquipo = true;
            this.CheckBox_NombreEquipo.IsChecked = true;
            }

        private void CheckBox_NombreEquipo_UnChecked(object sender, RoutedEventArgs e)
            {
            this.ModeloVista.ElMazo.VisibleDatosEquipo = false;
            this.TextBox_NombreEquipo_Flotante.Visibility = Visibility.Hidden;
            }

        private void CheckBox_NombreEquipo_Checked(object sender, RoutedEventArgs e)
            {
            this.ModeloVista.ElMazo.VisibleDatosEquipo = true;
            this.TextBox_NombreEquipo_Flotante.Visibility = Visibility.Visible;
            }

        /// <summary>
        /// Starts a drag. Capturing the mouse keeps MouseMove and MouseUp coming to this label even
        /// when the cursor leaves it. The thick border marks the label being dragged, and MouseUp
        /// sets it back to 0.
        /// </summary>
        private void TextBox_NombreEquipo_Flotante_MouseDown(object sender, MouseButtonEventArgs e)
            {
            TextBox ControlEntrada = ((TextBox)sender);

            PosicionInicialMovimiento = e.GetPosition(ControlEntrada);
            ControlEntrada.CaptureMouse();
            ControlEntrada.BorderThickness = new Thickness(3);
            SeEstaMoviendo = true;
            }

        private void TextBox_NombreEquipo_Flotante_MouseUp(object sender, MouseButtonEventArgs e)
            {
            TextBox ControlEntrada = ((TextBox)sender);

            ControlEntrada.ReleaseMouseCapture();
            ControlEntrada.BorderThickness = new Thickness(0);
            this.SeEstaMoviendo = false;
            }

        /// <summary>
        /// New top-left = cursor in canvas coordinates minus the grab offset, clamped to
        /// ImagenCarta's Width and Height. Example: image 300 wide, label 120 wide, so X is limited
        /// to 0..180. A cursor at 250 grabbed at 20 gives 230, which becomes 180.
        /// </summary>
        private void TextBox_NombreEquipo_Flotante_MouseMove(object sender, MouseEventArgs e)
            {
            if (!this.SeEstaMoviendo)
                return;

            TextBox ControlEntrada = ((TextBox)sender);

            Point PosicionActual = e.GetPosition(this.CanvaCarta);

            PuntoXYDoble Punto = new PuntoXYDoble()
                {
                X = PosicionActual.X - PosicionInicialMovimiento.X,
                Y = PosicionActual.Y - PosicionInicialMovimiento.Y
                };

            // Horizontal bound: the label's right edge may not pass the image's right edge.
            double Limite = this.ImagenCarta.Width - ControlEntrada.ActualWidth;
            if (Punto.X > Limite)
                Punto.X = Limite;

            if (Punto.X < 0)
                Punto.X = 0;

            // Vertical bound, worked the same way from the image Height and the label's
            // ActualHeight.
            Limite = this.ImagenCarta.Height - ControlEntrada.ActualHeight;
            if (Punto.Y < 0)
                Punto.Y = 0;

            if (Punto.Y > Limite)
                Punto.Y = Limite;

            Canvas.SetLeft(ControlEntrada, Punto.X);
            Canvas.SetTop(ControlEntrada, Punto.Y);
            }

        /// <summary>
        /// One handler serves both font buttons. The caller is told apart by comparing its Name
        /// with the team button; any other button is treated as the player button.
        /// </summary>
        private void Boton_ConfigurarTexto_Click(object sender, RoutedEventArgs e)
            {
            Button ControlLlamador = (Button)sender;

            Font FuenteInicio;
            string Texto;
            if (ControlLlamador.Name != this.Boton_ConfigurarTexto_NombreEquipo.Name)
                {
                FuenteInicio = this.ModeloVista.ElMazo.DatosJugador.Fuente;
                Texto = this.TextBox_NombreJugador_Flotante.Text;
                }
            else
                {
                FuenteInicio = this.ModeloVista.ElMazo.DatosEquipo.Fuente;
                Texto = this.TextBox_NombreEquipo_Flotante.Text;
                }

            // The dialog gets the label's current text and the deck's current font for that label,
            // so it opens on the present settings.
            ControlFuente.Fuente.FontDialog ventanaFuente = new ControlFuente.Fuente.FontDialog(Texto, FuenteInicio)
                {
                Owner = this
                };

            // Only when the dialog result passes TransformaboolIsChecked is the chosen font stored
            // in the deck and applied to the matching floating label.
            if (FuncionesGenerales.TransformaboolIsChecked(ventanaFuente.ShowDialog()))
                {
                if (ControlLlamador.Name == this.Boton_ConfigurarTexto_NombreEquipo.Name)
                    {
                    this.ModeloVista.ElMazo.DatosEquipo.Fuente = ventanaFuente.SelectedFont;
                    CopiaFuente(this.TextBox_NombreEquipo_Flotante, ventanaFuente.SelectedFont);
                    }
                else
                    {
                    this.ModeloVista.ElMazo.DatosJugador.Fuente = ventanaFuente.SelectedFont;
                    CopiaFuente(this.TextBox_NombreJugador_Flotante, ventanaFuente.SelectedFont);
                    }
                }
            }

        /// <summary>
        /// A null font leaves the label as it is. The stored colour goes through
        /// GestionDelColor.DevuelveColor before it becomes a brush.
        /// </summary>
        private static void CopiaFuente(TextBox ControlEntrada, Font FuenteEntrada)
            {
            if (FuenteEntrada is null)
                return;

            ControlEntrada.FontFamily = FuenteEntrada.FontFamily;
            ControlEntrada.FontSize = FuenteEntrada.FontSize;
            ControlEntrada.FontWeight = FuenteEntrada.FontWeight;
            ControlEntrada.Foreground = new SolidColorBrush(GestionDelColor.DevuelveColor(FuenteEntrada.ColorFuente));
            }

        private void Boton_Procesar_Click(object sender, RoutedEventArgs e)
            {
            Procesar();
            }

        /// <summary>
        /// Checks run in order: back image, then template, then at least one card. Only the first
        /// failure is shown. Procesar turns null picker values into string.Empty first, so an unset
        /// picker fails here.
        /// </summary>
        private bool TodoOk()
            {
            if (this.ModeloVista.ElMazo.RutaTrasera == string.Empty)
                {
                Dialogos.DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("falta_imagen_trasera"));
                return false;
                }

            if (this.ModeloVista.ElMazo.RutaImagenPlantilla == string.Empty)
                {
                Dialogos.DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"));
                return false;
                }

            if (this.ModeloVista.ElMazo.ListadoCartas.Length == 0)
                {
                Dialogos.DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("Cartas") + "=0");
                return false;
                }

            return true;
            }

        private void Procesar()
            {
            // A path typed into the boxes counts as picked.
            this.ModeloVista.ElMazo.RutaImagenPlantilla = BuscarCarpeta_Local.FicheroSeleccionado ?? string.Empty;
            this.ModeloVista.ElMazo.RutaTrasera = BuscarCarpeta_LocalTrasera.FicheroSeleccionado ?? string.Empty;
            if (!TodoOk())
                return;

            // The model is handed the two label controls themselves, not copies of their text.
            this.ModeloVista.Equipo = TextBox_NombreEquipo_Flotante;
            this.ModeloVista.Jugador = TextBox_NombreJugador_Flotante;
            // Label positions are stored as fractions of the canvas size: screen offset from the
            // canvas corner divided by its ActualWidth or ActualHeight. Example: a label 60 px
            // right of the corner on a 300 px canvas gives X = 0.2. This overwrites the pixel
            // offsets Guardar stores.
            Point Inicio = CanvaCarta.PointToScreen(new Point(0.0, 0.0));
            Point EquipoPos = TextBox_NombreEquipo_Flotante.PointToScreen(new Point(0.0, 0.0));
            Point JugadorPos = TextBox_NombreJugador_Flotante.PointToScreen(new Point(0.0, 0.0));

            this.ModeloVista.ElMazo.DatosEquipo.Posicion.X = (EquipoPos.X - Inicio.X) / this.CanvaCarta.ActualWidth;
            this.ModeloVista.ElMazo.DatosEquipo.Posicion.Y = (EquipoPos.Y - Inicio.Y) / this.CanvaCarta.ActualHeight;

            this.ModeloVista.ElMazo.DatosJugador.Posicion.X = (JugadorPos.X - Inicio.X) / this.CanvaCarta.ActualWidth;
            this.ModeloVista.ElMazo.DatosJugador.Posicion.Y = (JugadorPos.Y - Inicio.Y) / this.CanvaCarta.ActualHeight;

            this.BarraProgreso.Value = 0;
            // Analytics are sent before the folder dialog, so a run cancelled there is still
            // counted.
            EnviaDatosAnaliticos(TiposAcciones.CreaMazoPersonalizadoDeportes);

            string local = string.Empty;
            Models.Dialogos.DialogoSeleccionarCarpeta(ref local);
            // An empty folder means nothing is produced, though the model already holds the
            // fractional positions written above.
            if (local == string.Empty)
                {
                return;
                }

            // The model builds a Proyecto for the chosen folder. The same object drives output
            // creation through Form_Principal_Modelo_Local and is then written as XML beside the
            // output.
            Proyecto ProyectoLocal = this.ModeloVista.Procesar(local);
            Form_Principal_Modelo_Local ModeloVistaLocal = new Form_Principal_Modelo_Local();

            ModeloVistaLocal.BotonCrearFicheroSalida(false, this, ProyectoLocal);

            // Example: folder C:\Out gives C:\Out\MazoPersonalizado.pnp on Windows.
            string Fichero = local + System.IO.Path.DirectorySeparatorChar + "MazoPersonalizado.pnp";
            FicherosXML.GuardarXML_V2(Fichero, ProyectoLocal);
            this.BarraProgreso.Value = 0;
            }

        private void Boton_Guardar_Click(object sender, RoutedEventArgs e)
            {
            Guardar();
            }

        private void Guardar()
            {
            // The dialog offers the deck name as the file name and .pnpm as the extension.
            Microsoft.Win32.SaveFileDialog saveFileDialog = new()
                {
                Title = FuncionesGenerales.DevuelveCadenaRecurso("salvar_como"),
                DefaultExt = ".pnpm",
                Filter = "Mazo Personalizado files(*.pnpm)| *.pnpm",
                FileName = this.ModeloVista.ElMazo.NombreMazo,
                InitialDirectory = string.Empty
                };
            bool? Resultado = saveFileDialog.ShowDialog();

            if (!FuncionesGenerales.TransformaboolIsChecked(Resultado) || saveFileDialog.FileName == string.Empty)
                {
                return;
                }

            // Here positions are offsets from the canvas corner, not canvas fractions as in
            // Procesar, so they do not depend on where the window is. AbreProyecto puts them back
            // as Canvas.Left/Top, so it must read the same kind of value that is written here.
            Point Posicion = this.TextBox_NombreEquipo_Flotante.TranslatePoint(new Point(0.0, 0.0), this.CanvaCarta);
            this.ModeloVista.ElMazo.DatosEquipo.Posicion.X = Posicion.X;
            this.ModeloVista.ElMazo.DatosEquipo.Posicion.Y = Posicion.Y;

            Posicion = this.TextBox_NombreJugador_Flotante.TranslatePoint(new Point(0.0, 0.0), this.CanvaCarta);
            this.ModeloVista.ElMazo.DatosJugador.Posicion.X = Posicion.X;
            this.ModeloVista.ElMazo.DatosJugador.Posicion.Y = Posicion.Y;

            // Every card's RutaImagenFusion is cleared before writing, so the saved deck carries
            // no value for it.
            for (int i = 0; i < this.ModeloVista.ElMazo.ListadoCartas.Length; i++)
                this.ModeloVista.ElMazo.ListadoCartas[i].RutaImagenFusion = string.Empty;

            FicherosXML.GuadarXML_MazoPersonalizado(saveFileDialog.FileName, this.ModeloVista.ElMazo);
            MessageBox.Show("Guardado");
            }

        private void Boton_AbrirProyecto_Click(object sender, RoutedEventArgs e)
            {
            Abrir();
            }

        /// <summary>
        /// Only the first selected file is opened.
        /// </summary>
        private void Abrir()
            {
            string[] ListaFicheros = [];
            // ".pnpm".Substring(1) is "pnpm", so the filter pattern becomes "*pnpm;*.pnpm".
            Models.Dialogos.DialogoSeleccionarFicherosGenerales("Abrir proyecto",
                               ".pnpm",
                               "pnpm project|*" + ".pnpm".Substring(1) + ";*.pnpm",
                               ref ListaFicheros);

            if (ListaFicheros.Length == 0)
                {
                return;
                }

            AbreProyecto(ListaFicheros[0]);
            }

        /// <summary>
        /// Reset clears the list and previews first, so a failed load, reported through Retorno,
        /// leaves an empty view instead of the previous deck.
        /// </summary>
        private void AbreProyecto(string Proyecto)
            {
            Reset();

            var Retorno = this.ModeloVista.CargaMazo(Proyecto);
            if (Retorno.HayError)
                {
                Dialogos.DialogoError(Retorno.Message);
                return;
                }

            // Setting Text raises TextChanged, which writes the same text back into the model and
            // onto the floating team label.
            this.TextBox_NombreEquipo.Text = this.ModeloVista.ElMazo.DatosEquipo.Texto;
            // The box's handlers show or hide the team label as the loaded deck says.
            this.CheckBox_NombreEquipo.IsChecked = this.ModeloVista.ElMazo.VisibleDatosEquipo;
            CopiaFuente(this.TextBox_NombreEquipo_Flotante, this.ModeloVista.ElMazo.DatosEquipo.Fuente);

            // The pickers are filled so Procesar, which re-reads them, uses the loaded paths.
            this.BuscarCarpeta_Local.FicheroSeleccionado = this.ModeloVista.ElMazo.RutaImagenPlantilla;
            this.BuscarCarpeta_LocalTrasera.FicheroSeleccionado = this.ModeloVista.ElMazo.RutaTrasera;
            ActualizaImagen(ImagenCarta, BuscarCarpeta_Local.FicheroSeleccionado);

            // The stored offsets from the canvas corner are the labels' Canvas.Left/Top.
            Canvas.SetLeft(TextBox_NombreJugador_Flotante, this.ModeloVista.ElMazo.DatosJugador.Posicion.X);
            Canvas.SetTop(TextBox_NombreJugador_Flotante, this.ModeloVista.ElMazo.DatosJugador.Posicion.Y);

            Canvas.SetLeft(TextBox_NombreEquipo_Flotante, this.ModeloVista.ElMazo.DatosEquipo.Posicion.X);
            Canvas.SetTop(TextBox_NombreEquipo_Flotante, this.ModeloVista.ElMazo.DatosEquipo.Posicion.Y);
            foreach (CartaPersonalizada CartaCarga in this.ModeloVista.ElMazo.ListadoCartas)
                {
                string Nombre = CartaCarga.NombreCartaEsp;
                this.ListadoCartas.Items.Add(Nombre);
                }

            // Selecting the first card shows its background and name. SelectionChanged then
            // re-centres the player label for the new text width, shifting the Left just loaded.
            if (this.ListadoCartas.Items.Count > 0)
                {
                this.ListadoCartas.SelectedIndex = -1;
                this.ListadoCartas.SelectedIndex = 0;
                }

            // Applied last, after the list and selection are set. CopiaFuente changes only the
            // look, not the position.
            CopiaFuente(this.TextBox_NombreJugador_Flotante, this.ModeloVista.ElMazo.DatosJugador.Fuente);
            }

        /// <summary>
        /// Clears only the view: list items and both previews. The deck model is left to CargaMazo.
        /// </summary>
        private void Reset()
            {
            this.ListadoCartas.Items.Clear();
            ActualizaImagen(ImagenCarta, String.Empty);
            ActualizaImagen(ImagenCartaFondo, String.Empty);
            }
        }
    }
