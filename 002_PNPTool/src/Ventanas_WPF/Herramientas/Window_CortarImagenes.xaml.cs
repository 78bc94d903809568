/*
 * Collects a list of image paths, previews one of them, and cuts every listed image into pieces.
 * Cut guides are drawn over the preview by CanvaImagen. Loading runs in order: the constructor
 * calls Inicializa, then OnLoad fills the default values, localises the labels and only then hooks
 * the change handlers. Border, row, column, spacing, colour and format changes go to the canvas,
 * and the border handlers clamp against TamanoPanel, the pixel size of the image last shown.
 * Cutting passes the existing files to the canvas's model and reports progress through a static
 * event, which the window leaves when it closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

using ImageMagick;

using PNPTool.Controls;
using PNPTool.Models;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    /// <summary>
    /// Lógica de interacción para Window_CortarImagenes.xaml
    /// </summary>
    /// 
    public partial class Window_CortarImagenes
    {
        /// <summary>
        /// The border handlers write cut margins into this instance. Boton_Cortar_Click replaces it
        /// with the canvas's own model just before cutting.
        /// </summary>
        private ClasesGlobalesPNPTool.Models.FormCortarImagenesModelo ModeloVista = new ClasesGlobalesPNPTool.Models.FormCortarImagenesModelo();

        /// <summary>
        /// Pixel size of the image last shown, set by TamanoRealImagen. While it is zero on an
        /// axis, the border handlers for that axis refuse input and treat it as "no image loaded".
        /// </summary>
        private PuntoXY TamanoPanel;
        /// <summary>
        /// Size of the first image accepted by AnadirImagen into an empty list; later additions are
        /// compared with it.
        /// </summary>
        private PuntoXY tamano_imagen_inicial = new PuntoXY();

        #region "Ventanas y controles"

        public Window_CortarImagenes()
        {
            Inicializa();
        }

        /// <summary>
        /// The given paths are added without the corruption or size checks of AnadirImagen, and no
        /// image is shown until one is selected.
        /// </summary>
        public Window_CortarImagenes(String[] ListaImagenes, Window VenentaEntrada)
        {
            Inicializa();

            this.Owner = VenentaEntrada;

            for (int i = 0; i < ListaImagenes.Length; i++)
            {
                ListBox_Imagenes.Items.Add(ListaImagenes[i]);
            }
        }

        private void OnContentRendered(object sender, EventArgs e)
        {
            // Tells the canvas the window has rendered, so it can work with laid-out sizes.
            CanvaImagen.SetRendered(true);

            return;
        }

        private void Inicializa()
        {
            InitializeComponent();

            // Created before any handler can read it, so the border handlers see zero until an
            // image is shown.
            TamanoPanel = new PuntoXY();

            if (ConfiguracionPrograma.IniciarVentanaMaximizada) { this.WindowState = WindowState.Maximized; }

            // Subscribed before Inicializa so the zoom handler is already attached when the slider
            // gets its starting values; the slider value is read as a percentage by
            // Slider_Zoom_ValueChanged.
            Control_Slider_Local.NotificaCambioValor += Slider_Zoom_ValueChanged;
            Control_Slider_Local.Inicializa(10, 1, 50, 150, 100);
        }

        /// <summary>
        /// Runs from OnLoad before CargaEventos, so these starting values are set while the change
        /// handlers are still unhooked.
        /// </summary>
        private void CargaValoresIniciales()
        {
            Control_Numerico_NumeroColumnas.Valor = 1;
            Control_Numerico_NumeroColumnas.CambiaParametros(100, 1, 1);

            // The row and column handlers pass count minus one to the canvas, so two rows and one
            // column give one guide on the row axis and none on the column axis.
            Control_Numerico_NumeroFilas.Valor = 2;
            Control_Numerico_NumeroFilas.CambiaParametros(100, 1, 1);

            Control_Numerico_Grosor_LineaCorte.Valor = 1;
            Control_Numerico_Grosor_LineaCorte.CambiaParametros(10, 1, 1);

            for (int i = 0; i < ImagenesSoportadas.CuantasExtensiones; i++)
            {
                ComboBox_extensiones.Items.Add(ImagenesSoportadas.ListadoExtensionesImagenes[i, 1]);
            }

            // Index 1 selects the second entry, so the supported-extensions table needs at least
            // two rows.
            ComboBox_extensiones.SelectedIndex = 1;

            // The picker starts on the guide colour, so a cancelled pick leaves the guides as they are.
            Boton_SelectorColor_LineaCorte.CargaValores(Colors.HotPink);
            CanvaImagen.ModificaColor(new SolidColorBrush(Colors.HotPink));
        }

        private void CargaEventos()
        {
            Control_Numerico_Grosor_LineaCorte.ControlNumerico.TextChanged += Control_Numerico_Grosor_LineaCorte_TextChanged;

            Control_Numerico_NumeroFilas.ControlNumerico.TextChanged += NumericUpDownFilas_TextChanged;
            Control_Numerico_NumeroColumnas.ControlNumerico.TextChanged += NumericUpDownColumnas_TextChanged;

            NumericUpDown_BordeSup.ControlNumerico.TextChanged += NumericUpDown_BordeSup_TextChanged;
            NumericUpDown_BordeInf.ControlNumerico.TextChanged += NumericUpDown_BordeInf_TextChanged;
            NumericUpDown_BordeDrch.ControlNumerico.TextChanged += NumericUpDown_BordeDrch_TextChanged;
            NumericUpDown_BordeIzq.ControlNumerico.TextChanged += NumericUpDown_BordeIzq_TextChanged;

            Control_SeparacionCarta_Local.MedidaX.TextChanged += SeparacionX_TextChanged;
            Control_SeparacionCarta_Local.MedidaY.TextChanged += SeparacionY_TextChanged;

            this.PreviewKeyDown += HandleEsc;

            // The event is static, so without the unsubscribe on Closed it would keep calling into
            // a closed window.
            ClasesGlobalesPNPTool.Models.FormCortarImagenesModelo.ProgressChanged += ActualizaProgreso;
            this.Closed += (s, a) => ClasesGlobalesPNPTool.Models.FormCortarImagenesModelo.ProgressChanged -= ActualizaProgreso;
            this.ContentRendered += Ventana_ContentRendered;
        }

        /// <summary>
        /// Called during the synchronous cut; AllowUIToUpdate lets the progress bar repaint between
        /// images, and an error reported with a step is shown at once.
        /// </summary>
        private void ActualizaProgreso(double progreso, Error Mensaje)
        {
            BarraProgreso.Value = progreso;
            if ((Mensaje != null) && (Mensaje.HayError)) { Dialogos.DialogoError(Mensaje.Message); }

            FuncionesGenerales_Programa.AllowUIToUpdate();
        }

        #endregion

        #region "Botones"

        /// <summary>
        /// Setting the texts fires the border handlers, which push the zeros to the canvas and
        /// model; a field whose text already reads "0" raises no change.
        /// </summary>
        private void Form_CortarImagenes_Boton_Reset_Click(object sender, RoutedEventArgs e)
        {
            NumericUpDown_BordeInf.ControlNumerico.Text = "0";
            NumericUpDown_BordeSup.ControlNumerico.Text = "0";
            NumericUpDown_BordeIzq.ControlNumerico.Text = "0";
            NumericUpDown_BordeDrch.ControlNumerico.Text = "0";

            return;
        }

        private void Ventana_ContentRendered(object sender, EventArgs e)
        {
            // Screen position of the colour button's bottom-right corner (top-left plus its Width
            // and Height), given to the picker so it opens beside the button.
            Point BtnColorPos = Boton_SelectorColor_LineaCorte.PointToScreen(new Point(0, 0));
            BtnColorPos.X += Boton_SelectorColor_LineaCorte.Width;
            BtnColorPos.Y += Boton_SelectorColor_LineaCorte.Height;

            Boton_SelectorColor_LineaCorte.EstableceVentana(this, BtnColorPos);
        }

        /// <summary>
        /// Order matters: values first, then texts, then handlers, so that filling the controls
        /// does not run the border and guide handlers early.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            CargaValoresIniciales();
            LocalizaControles();
            CargaEventos();

            Key TeclaAñadirImagenes = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Form_Principal_Modelo_Local.ListadoAccesosDirectos.AnadirImagenNormal);

            // Binds Ctrl plus the configured shortcut key to the same handler as the add-images
            // button.
            RoutedCommand AnadirImagen = new RoutedCommand();
            AnadirImagen.InputGestures.Add(new KeyGesture(TeclaAñadirImagenes, ModifierKeys.Control));

            CommandBindings.Add(new CommandBinding(AnadirImagen, Form_CortarImagenes_Boton_AnadirImagen_Click));
        }

        /// <summary>
        /// Validates one path before the caller lists it, so a list count of zero here means this
        /// is the first image. A corrupt file returns false. The first image is shown with default
        /// limits and its size becomes the reference. A size mismatch only warns and still returns
        /// true: with a first image of 800x600, an 800x601 image shows the warning and is added.
        /// </summary>
        private bool AnadirImagen(string Ruta)
        {
            Error HayError = ImagenesGeneral.EsCorrupta(Ruta);

            // Returns false for a corrupt file, so the caller skips it.
            if (HayError.HayError) { return !HayError.HayError; }

            MagickImageInfo infor = new MagickImageInfo(Ruta);
            PuntoXY Tamano = new PuntoXY() { X = Convert.ToInt32(infor.Width), Y = Convert.ToInt32(infor.Height) };

            if (ListBox_Imagenes.Items.Count == 0)
            {
                MuestraImagen(Ruta, true);
                CanvaImagen.Refresca();

                tamano_imagen_inicial.X = Tamano.X;
                tamano_imagen_inicial.Y = Tamano.Y;
            }

            if (((tamano_imagen_inicial.X != Tamano.X) || (tamano_imagen_inicial.Y != Tamano.Y)))
            {
                Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Imagen_no_mismo_tamano") + Environment.NewLine + "Frist:" + tamano_imagen_inicial.X.ToString() + "x" + tamano_imagen_inicial.Y.ToString() + " - This:" + Tamano.X.ToString() + "x" + Tamano.Y.ToString());
            }

            return !HayError.HayError;
        }

        private void Form_CortarImagenes_Boton_AnadirImagen_Click(object sender, RoutedEventArgs e)
        {
            // The dialog replaces this one-slot array with the chosen files.
            string[] ListadoFicheros = new string[1];

            if (!Dialogos.DialogoSeleccionarFicherosImagenes(ref ListadoFicheros, true)) { return; }

            for (int i = 0; i < ListadoFicheros.Length; i++)
            {
                if (AnadirImagen(ListadoFicheros[i])) { ListBox_Imagenes.Items.Add(ListadoFicheros[i]); }
            }
        }

        /// <summary>
        /// The destination folder is asked for first, and an empty result counts as a cancel.
        /// Listed paths that no longer exist are dropped: with three entries and the middle file
        /// deleted, the array ends with two. The cut then runs on the canvas's model, so the
        /// borders, guides, format and small-file flag set there are the ones used.
        /// </summary>
        private void Boton_Cortar_Click(object sender, EventArgs e)
        {
            Error HayError = new Error();
            string Directorio = string.Empty;

            Dialogos.DialogoSeleccionarCarpeta(ref Directorio);
            if (Directorio == string.Empty) { return; }

            if (ListBox_Imagenes.Items.Count <= 0)
            {
                HayError.HayError = true;
                HayError.Message += FuncionesGenerales.DevuelveCadenaRecurso("no_hay_imagenes");
                Dialogos.DialogoError(HayError.Message);

                return;
            }

            string[] ImagenesACortar = new string[0];
            // Always one more than the current array length, so each resize adds exactly one slot
            // for the next file.
            int contadorimagenes = 1;

            for (int i = 0; i < ListBox_Imagenes.Items.Count; i++)
            {
                string Fichero = ListBox_Imagenes.Items[i]?.ToString() ?? string.Empty;
                if (File.Exists(Fichero))
                {
                    Array.Resize(ref ImagenesACortar, contadorimagenes);
                    contadorimagenes++;
                    ImagenesACortar[ImagenesACortar.Length - 1] = Fichero;
                }
            }

            this.ModeloVista = CanvaImagen.ModeloVista;
            ModeloVista.Ruta = Directorio;
            ModeloVista.CargaImagenes(ImagenesACortar);
            ModeloVista.CortarImagenes();

            // Shown after CortarImagenes returns; any errors are reported earlier through
            // ActualizaProgreso.
            Dialogos.DialogoProcesoCompletado(string.Empty);
            return;
        }

        private void Boton_SeleccionarCarpeta_Click(object sender, RoutedEventArgs e)
        {
            string Carpeta = string.Empty;
            if (!Dialogos.DialogoSeleccionarCarpeta(ref Carpeta)) { return; }

            // Each file found goes through the same checks as the add button, so the first one
            // accepted into an empty list becomes the preview and size reference.
            string[] ListadoImagenes = FuncionesGenerales.DevuelveListadoImagenesEnDirectorio(Carpeta);

            for (int i = 0; i < ListadoImagenes.Length; i++)
            {
                if (AnadirImagen(ListadoImagenes[i])) { ListBox_Imagenes.Items.Add(ListadoImagenes[i]); }
            }
        }

        void Form_CortarImagenes_CheckBox_BorrarImagenesXTamaño_CheckedChange(object sender, RoutedEventArgs eventArgs)
        {
            // Written to the canvas's model, which is the one Boton_Cortar_Click uses.
            CanvaImagen.ModeloVista.BorrarImagenesPequenas = FuncionesGenerales.TransformaboolIsChecked(Form_CortarImagenes_CheckBox_BorrarImagenesXTamaño.IsChecked);
        }

        #endregion

        #region "localizar/relocalizar"
        void LocalizaControles()
        {
            this.Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes");

            Form_CortarImagenes_Boton_AnadirImagen.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_AnadirImagen");
            Form_CortarImagenes_Boton_Cortar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_Cortar");
            Form_CortarImagenes_Boton_Reset.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_Reset");
            Form_CortarImagenes_Boton_SeleccionarCarpeta.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_CortarImagenes_Boton_SeleccionarCarpeta");

            // With a configured threshold of 50 the check box reads "<50Kb", and the tooltip
            // appends "(<50Kb)".
            string TamañoFicherosPequeños = "<" + ConfiguracionPrograma.TamanoFicherosPequenos.ToString() + "Kb";
            Form_CortarImagenes_CheckBox_BorrarImagenesXTamaño.Content = "<" + ConfiguracionPrograma.TamanoFicherosPequenos.ToString() + "Kb";
            Form_CortarImagenes_CheckBox_BorrarImagenesXTamaño.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_Extraer_CheckBox_BorrarImagenesXTamano") + "(" + TamañoFicherosPequeños + ")";
        }

        #endregion

        #region "Eventos"

        private void Control_Numerico_Grosor_LineaCorte_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanvaImagen.ModificaGrosor(Control_Numerico_Grosor_LineaCorte.Valor);

            return;
        }

        /// <summary>
        /// Unhooks itself so that rewriting its own text with the clamped value does not re-enter.
        /// Every exit path hooks it back. The top margin is clamped against the bottom margin so
        /// that the two together never exceed the image height.
        /// </summary>
        private void NumericUpDown_BordeSup_TextChanged(object sender, TextChangedEventArgs e)
        {
            NumericUpDown_BordeSup.ControlNumerico.TextChanged -= NumericUpDown_BordeSup_TextChanged;
            if (TamanoPanel.Y == 0)
            {
                Dialogos.DialogoAviso("Please place a image to cut first");
                NumericUpDown_BordeSup.ControlNumerico.Text = "0";
                NumericUpDown_BordeSup.ControlNumerico.TextChanged += NumericUpDown_BordeSup_TextChanged;
                return;
            }

            int NuevoValor = CompruebaValor(NumericUpDown_BordeSup.Valor, NumericUpDown_BordeInf.Valor, TamanoPanel.Y);

            ModeloVista.Corte_Y_sup = NumericUpDown_BordeSup.Valor;
            CanvaImagen.ModificaBordeSup(NuevoValor);

            NumericUpDown_BordeSup.ControlNumerico.Text = NuevoValor.ToString();

            NumericUpDown_BordeSup.ControlNumerico.TextChanged += NumericUpDown_BordeSup_TextChanged;
        }

        private void Boton_Vaciar_Click(object sender, RoutedEventArgs e)
        {
            ListBox_Imagenes.Items.Clear();
            MuestraImagen(string.Empty, false);

            return;
        }

        /// <summary>
        /// Mirrors the top-border handler, clamping the bottom margin against the top margin and
        /// the image height.
        /// </summary>
        private void NumericUpDown_BordeInf_TextChanged(object sender, TextChangedEventArgs e)
        {
            NumericUpDown_BordeInf.ControlNumerico.TextChanged -= NumericUpDown_BordeInf_TextChanged;
            if (TamanoPanel.Y == 0)
            {
                Dialogos.DialogoAviso("Please place a image to cut first");
                NumericUpDown_BordeInf.ControlNumerico.Text = "0";
                NumericUpDown_BordeInf.ControlNumerico.TextChanged += NumericUpDown_BordeInf_TextChanged;
                return;
            }

            int NuevoValor = CompruebaValor(NumericUpDown_BordeInf.Valor, NumericUpDown_BordeSup.Valor, TamanoPanel.Y);

            NumericUpDown_BordeInf.ControlNumerico.Text = NuevoValor.ToString();
            ModeloVista.Corte_Y_inf = NumericUpDown_BordeInf.Valor;
            CanvaImagen.ModificaBordeInf(NuevoValor);

            NumericUpDown_BordeInf.ControlNumerico.TextChanged += NumericUpDown_BordeInf_TextChanged;
        }

        /// <summary>
        /// Same pattern on the X axis: the right margin plus the left margin is clamped to the
        /// image width.
        /// </summary>
        private void NumericUpDown_BordeDrch_TextChanged(object sender, TextChangedEventArgs e)
        {
            NumericUpDown_BordeDrch.ControlNumerico.TextChanged -= NumericUpDown_BordeDrch_TextChanged;
            if (TamanoPanel.X == 0)
            {
                Dialogos.DialogoAviso("Please place a image to cut first");
                NumericUpDown_BordeDrch.ControlNumerico.Text = "0";
                NumericUpDown_BordeDrch.ControlNumerico.TextChanged += NumericUpDown_BordeDrch_TextChanged;
                return;
            }

            int NuevoValor = CompruebaValor(NumericUpDown_BordeDrch.Valor, NumericUpDown_BordeIzq.Valor, TamanoPanel.X);

            NumericUpDown_BordeDrch.ControlNumerico.Text = NuevoValor.ToString();
            CanvaImagen.ModificaBordeDrch(NuevoValor);
            ModeloVista.Corte_X_drch = NumericUpDown_BordeDrch.Valor;

            NumericUpDown_BordeDrch.ControlNumerico.TextChanged += NumericUpDown_BordeDrch_TextChanged;
        }

        /// <summary>
        /// Same pattern as the right border, clamping the left margin against the right margin and
        /// the image width.
        /// </summary>
        private void NumericUpDown_BordeIzq_TextChanged(object sender, TextChangedEventArgs e)
        {
            NumericUpDown_BordeIzq.ControlNumerico.TextChanged -= NumericUpDown_BordeIzq_TextChanged;
            if (TamanoPanel.X == 0)
            {
                Dialogos.DialogoAviso("Please place a image to cut first");
                NumericUpDown_BordeIzq.ControlNumerico.Text = "0";
                NumericUpDown_BordeIzq.ControlNumerico.TextChanged += NumericUpDown_BordeIzq_TextChanged;
                return;
            }

            int NuevoValor = CompruebaValor(NumericUpDown_BordeIzq.Valor, NumericUpDown_BordeDrch.Valor, TamanoPanel.X);

            ModeloVista.Corte_X_izq = NumericUpDown_BordeIzq.Valor;
            CanvaImagen.ModificaBordeIzq(NuevoValor);
            NumericUpDown_BordeIzq.ControlNumerico.Text = NuevoValor.ToString();

            NumericUpDown_BordeIzq.ControlNumerico.TextChanged += NumericUpDown_BordeIzq_TextChanged;
        }

        /// <summary>
        /// Returns ValorA unless the two margins together exceed the size, and otherwise returns
        /// whatever room ValorB leaves. With a size of 600, B 100 and A 550, the total is 650, so
        /// it returns 500. TamanoRealImagen caps each field's Maximum at the image size.
        /// </summary>
        static int CompruebaValor(int ValorA, int ValorB, int TamanoPanel)
        {
            if (ValorA + ValorB <= TamanoPanel) { return ValorA; }
            return TamanoPanel - ValorB;
        }

        /// <summary>
        /// Count minus one is passed, so one row means no horizontal guide.
        /// </summary>
        private void NumericUpDownFilas_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanvaImagen.ModificaFilas(Control_Numerico_NumeroFilas.Valor - 1);
        }

        private void NumericUpDownColumnas_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanvaImagen.ModificaColumnas(Control_Numerico_NumeroColumnas.Valor - 1);
        }

        private void SeparacionX_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanvaImagen.ModificaSeparacionX(Control_SeparacionCarta_Local.Medidas.X);
        }

        private void SeparacionY_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanvaImagen.ModificaSeparacionY(Control_SeparacionCarta_Local.Medidas.Y);
        }

        /// <summary>
        /// Ruta is empty when nothing is selected, for example after the list is emptied, and
        /// MuestraImagen then clears the preview. Otherwise the newly added item comes first.
        /// Showing without defaults updates TamanoPanel but leaves the labels and border maximums
        /// from the first image.
        /// </summary>
        private void ListBox_Imagenes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string? Ruta = (ListBox_Imagenes.SelectedItem == null) ? string.Empty : (string?)(e.AddedItems.Count > 0 ? e.AddedItems[0] : ((System.Windows.Controls.ListBox)sender).SelectedItem);

            if (Ruta != null)
            {
                MuestraImagen(Ruta, false);
                CanvaImagen.CambiaImagen();
            }

            return;
        }

        /// <summary>
        /// Dropped files pass only the image-type check, not the corruption and size comparison of
        /// AnadirImagen. Only a file that lands in an empty list is previewed with default limits,
        /// and its folder is remembered.
        /// </summary>
        private void ListBox_Imagenes_Drop(object sender, DragEventArgs e)
        {
            if (e.Data == null) { return; }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] Ficheros = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                foreach (string Fichero in Ficheros)
                {
                    if (ImagenesGeneral.EsImagen(Fichero))
                    {
                        ListBox_Imagenes.Items.Add(Fichero);

                        if (ListBox_Imagenes.Items.Count == 1)
                        {
                            MuestraImagen(Fichero, true);
                            ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(Fichero) ?? string.Empty;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Fires only when focus is on a list item, so Delete typed into a numeric box is not taken
        /// as a removal.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Delete) && (Keyboard.FocusedElement.GetType() == typeof(ListBoxItem)))
            {
                QuitarFicheros();
            }
        }

        /// <summary>
        /// Selection moves to the item before the first selected one, or to the first item: a
        /// SelectedIndex of 3 leads to 2, and 0 or 1 lead to 0. Items are removed from the end of
        /// the selection backwards. An emptied list hides the canvas.
        /// </summary>
        private void QuitarFicheros()
        {
            if (ListBox_Imagenes.SelectedItems.Count <= 0) { return; }

            //Devolvemos el anterior seleccionado
            int AnteriorSeleccionado = ((ListBox_Imagenes.SelectedIndex - 1) <= 0) ? 0 : ListBox_Imagenes.SelectedIndex - 1;

            //Borramos los elementos de la ListBox, parece que tiene que ser hacia atras.
            System.Collections.IList SelectedItems = ListBox_Imagenes.SelectedItems;
            for (int t = ListBox_Imagenes.SelectedItems.Count - 1; t >= 0; t--)
            {
                ListBox_Imagenes.Items.Remove(SelectedItems[t]);
            }

            //Reestable el anterior seleccionado
            if (ListBox_Imagenes.Items.Count > 0) { ListBox_Imagenes.SelectedIndex = AnteriorSeleccionado; }
            else { CanvaImagen.Visibility = Visibility.Hidden; }
        }

        /// <summary>
        /// Reads the picker's output colour after the click; when the pick is cancelled, the output
        /// still holds the value loaded in CargaValoresIniciales.
        /// </summary>
        private void Boton_SelectorColor_LineaCorte_Click(object sender, RoutedEventArgs e)
        {
            CanvaImagen.ModificaColor(new SolidColorBrush(Boton_SelectorColor_LineaCorte.ColorSalida));
        }

        private void ComboBox_extensiones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = ComboBox_extensiones.SelectedIndex;
            string Extension = ComboBox_extensiones.Items[index]?.ToString() ?? string.Empty;

            // Converts the chosen extension text to the output format kept by the canvas.
            CanvaImagen.ModificaFormato(ImagenesGeneral.DevuelveImageFormat(Extension));
        }
        #endregion

        #region "Tratamiento de imagenes"
        /// <summary>
        /// Reads only the file header through MagickImageInfo to get the pixel size, and stores it
        /// in the shared TamanoPanel. With defaults requested, it also shows the limits and caps
        /// the four border fields at the width or height, so a 1200x800 image allows 0 to 1200 on
        /// left and right.
        /// </summary>
        PuntoXY TamanoRealImagen(string Ruta, bool CargaValoresDefecto)
        {
            MagickImageInfo Info = new MagickImageInfo(Ruta);
            TamanoPanel.X = Convert.ToInt32(Info.Width);
            TamanoPanel.Y = Convert.ToInt32(Info.Height);

            if (!CargaValoresDefecto) { return TamanoPanel; }

            Form_CortarImagenes_Label_MaxX.Content = "Max X:" + TamanoPanel.X.ToString() + "px";
            Form_CortarImagenes_Label_MaxY.Content = "Max Y:" + TamanoPanel.Y.ToString() + "px";

            NumericUpDown_BordeIzq.Maximum = TamanoPanel.X;
            NumericUpDown_BordeDrch.Maximum = TamanoPanel.X;
            NumericUpDown_BordeInf.Maximum = TamanoPanel.Y;
            NumericUpDown_BordeSup.Maximum = TamanoPanel.Y;

            return TamanoPanel;
        }

        /// <summary>
        /// An empty path clears the preview. Otherwise the canvas and picture are sized to the
        /// image's pixel size, so guide coordinates match image pixels before zoom, and the canvas
        /// is made visible.
        /// </summary>
        private void MuestraImagen(string Ruta, bool CargaValoresDefecto)
        {
            if (Ruta == string.Empty)
            {
                PictureBox_ImagenesACortar.Source = null;
                PictureBox_ImagenesACortar.UpdateLayout();

                return;
            }

            PuntoXY Tamaño = TamanoRealImagen(Ruta, CargaValoresDefecto);

            CanvaImagen.Height = Tamaño.Y;
            CanvaImagen.Width = Tamaño.X;

            PictureBox_ImagenesACortar.Height = Tamaño.Y;
            PictureBox_ImagenesACortar.Width = Tamaño.X;
            PictureBox_ImagenesACortar.Source = ImagenesWPF.BitmapDesdeFichero(Ruta, true).Item1;

            PictureBox_ImagenesACortar.UpdateLayout();

            CanvaImagen.Visibility = Visibility.Visible;

            // Collected after loading a bitmap, since previews are replaced often.
            ClasesGlobalesPNPTool.FuncionesGenerales.LimpiarGC();

            return;
        }

        private void Slider_Zoom_ValueChanged(double Valor)
        {
            if (PictureBox_ImagenesACortar == null) { return; }

            // A slider value of 150 gives 1.5. The same factor scales the picture on both axes and
            // is stored in the canvas, which redraws its guides to match. The cast needs the
            // picture's RenderTransform to be a ScaleTransform.
            double Zoom = Valor / 100;
            ScaleTransform scaleTransform = (ScaleTransform)PictureBox_ImagenesACortar.RenderTransform;
            scaleTransform.ScaleY = scaleTransform.ScaleX = CanvaImagen.ValorZoom = Zoom;

            CanvaImagen.Refresca();

            return;
        }
        #endregion
        private void Ventana_Cerrar(object sender, CancelEventArgs e)
        {
            // Releases the preview bitmap when the window closes.
            MuestraImagen(string.Empty, false);
        }
    }
}
