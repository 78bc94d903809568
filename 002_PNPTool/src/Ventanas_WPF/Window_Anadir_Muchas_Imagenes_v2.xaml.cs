/*
 * Dialog that asks for one image file and a target set of cards, either a 1-based range or the
 * current selection, then hands the choice back through public fields. The constructor sets
 * defaults, and OnLoad fills texts and subscribes the text, click and drag handlers. The image
 * comes from a file dialog or a single-file drop, is checked, and is previewed in the picture
 * control. On OK, DatosValidos gates closing, Desde is rewritten for the caller, and BienCerrada
 * becomes true; Cancel and Esc close with it false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ClasesGlobalesPNPTool.Imagenes;
using PNPTool.Controls;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Interaction logic for Window_Anadir_Muchas_Imagenes_v2.xaml
    /// </summary>
    public partial class Window_Anadir_Muchas_Imagenes_v2 : Window
    {
        /// <summary>
        /// Start of the range: 1-based while the dialog is open; after OK it is zero-based, or -1
        /// for selected cards.
        /// </summary>
        public int Desde;
        /// <summary>
        /// End of the range, 1-based and inclusive; the OK handler never changes it.
        /// </summary>
        public int Hasta;
        /// <summary>
        /// Path of the previewed image; it stays empty until a readable image is shown, and
        /// DatosValidos rejects an empty value.
        /// </summary>
        public string NombreImagen;
        /// <summary>
        /// True only after the OK handler passes validation, so callers can tell accepting from
        /// Cancel, Esc or closing the window.
        /// </summary>
        public bool BienCerrada;
        /// <summary>
        /// Upper bound that DatosValidos checks Hasta against.
        /// </summary>
        public int NumeroMaximoCartas;
        public CaraDeCarta.EnumTipoCara CaraSeleccionada { get; private set; }

        public Window_Anadir_Muchas_Imagenes_v2(
            int NumCartas, CaraDeCarta.EnumTipoCara CaraEntrada, int ContadorSeleccionadas,
            System.Windows.Window VentanaEntrada)
        {
            InitializeComponent();
            Owner = VentanaEntrada;

            //Desde y hasta van de 1 al maximo
            Desde = 1;
            Hasta = NumCartas;
            NumeroMaximoCartas = NumCartas;

            NombreImagen = string.Empty;
            BienCerrada = false;
            Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.AllowDrop = true;

            CaraSeleccionada = CaraEntrada;

            // With no selected cards, the selection option is disabled and range mode is forced.
            if (ContadorSeleccionadas == 0) //no hay cartas seleccionadas así que ocultos los botones de iteración
            {
                RadioButton_Rango.IsChecked = true;
                RadioButton_Seleccionadas.IsEnabled = false;
            }
            else
            {
                RadioButton_Rango.IsChecked = false;
                RadioButton_Seleccionadas.IsChecked = true;
            }
            // Esc closes like Cancel, leaving BienCerrada false.
            PreviewKeyDown += HandleEsc;
            Boton_OkCancelar.Boton_Cancelar.Click += Cerrar_Click;
            Boton_OkCancelar.Boton_Ok.Click += Boton_insertar_Click;

        }

        /// <summary>
        /// Subscribed only at the end of OnLoad, after the text boxes get their first values, so
        /// filling them does not run the parse handlers.
        /// </summary>
        private void GeneraEventos()
        {
            TextBox_DesdeCarta.TextChanged += TextBox_DesdeCarta_TextChanged;
            TextBox_HastaCarta.TextChanged += TextBox_HastaCarta_TextChanged;
            Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.MouseDown += Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_Click;
            Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.Drop += Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_DragDrop;
            Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.DragEnter += Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_DragEnter;
        }

        private void Cerrar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        /// <summary>
        /// Range controls are shown only in range mode; Hidden keeps their layout space, so the
        /// window does not reflow on each switch.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            Visibility EstadoDeControles = Visibility.Visible;

            if (!FuncionesGenerales.TransformaboolIsChecked(RadioButton_Rango.IsChecked))
            {
                EstadoDeControles = Visibility.Hidden;
            }

            TextBox_DesdeCarta.Visibility = EstadoDeControles;
            TextBox_HastaCarta.Visibility = EstadoDeControles;
            Form_AnadirMuchasImagenes_Label_Desde.Visibility = EstadoDeControles;
            Form_AnadirMuchasImagenes_Label_Hasta.Visibility = EstadoDeControles;
        }

        /// <summary>
        /// Desde follows every edit, so DatosValidos checks what is currently typed.
        /// </summary>
        private void TextBox_DesdeCarta_TextChanged(object sender, TextChangedEventArgs e)
        {
            Desde = FuncionesGenerales.Convertir_StringAInt(TextBox_DesdeCarta.Text, 0);
        }
        private void TextBox_HastaCarta_TextChanged(object sender, TextChangedEventArgs e)
        {
            Hasta = FuncionesGenerales.Convertir_StringAInt(TextBox_HastaCarta.Text, 0);
        }
        private void OnLoad(object sender, RoutedEventArgs args)
        {
            //Establece los mensajes de ayuda del los controles
            Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.Name);
            //Textos de los labels
            Form_AnadirMuchasImagenes_Label_Desde.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_AnadirMuchasImagenes_Label_Desde.Name);
            Form_AnadirMuchasImagenes_Label_Hasta.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_AnadirMuchasImagenes_Label_Hasta.Name);
            //Título de la ventana 
            if (CaraSeleccionada == CaraDeCarta.EnumTipoCara.Frontal)
            {
                Title = FuncionesGenerales.DevuelveCadenaRecurso("Boton_Configurar_Cara_Frontal");
            }
            else
            {
                Title = FuncionesGenerales.DevuelveCadenaRecurso("Boton_Configurar_Cara_Trasera");
            }
            // These values come from the constructor: 1 and the card count.
            TextBox_HastaCarta.Text = Hasta.ToString();
            TextBox_DesdeCarta.Text = Desde.ToString();
            GeneraEventos();
        }

        /// <summary>
        /// If validation fails, the error is shown and the window stays open with its fields
        /// unchanged.
        /// </summary>
        private void Boton_insertar_Click(object sender, RoutedEventArgs e)
        {
            ClasesGlobalesPNPTool.Tipos.Error Comprobar = DatosValidos();
            if (Comprobar.HayError)
            {
                PNPTool.Models.Dialogos.DialogoError(Comprobar.Message);
                return;
            }
            // -1 tells the caller to use the selected cards instead of a range.
            if (FuncionesGenerales.TransformaboolIsChecked(RadioButton_Seleccionadas.IsChecked))
            {
                Desde = -1; //Indica las seleccionadas
            }
            else
            {
                // Makes the start zero-based while Hasta stays 1-based; for cards 3 to 5 the
                // caller gets Desde 2 and Hasta 5.
                Desde -= 1;
            }
            BienCerrada = true;
            Close();
        }

        /// <summary>
        /// The path array is passed by ref so the dialog can fill it; only its first entry is used.
        /// </summary>
        private void Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_Click(object sender, EventArgs e)
        {
            string[] ListaDeRutas = new string[1];
            if (PNPTool.Models.Dialogos.DialogoSeleccionarFicherosImagenes(ref ListaDeRutas, false))
            {
                // A corrupt image is ignored, so NombreImagen keeps its earlier value.
                CaraDeCarta CaraTemporal = ImagenesGeneral.ObtenerPropiedadesImagen(ListaDeRutas[0]);
                if (!CaraTemporal.EsCorrupta)
                {
                    MuestraImagenenPictureBox(CaraTemporal, ListaDeRutas[0]);
                }
            }

        }
        private void MuestraImagenenPictureBox(CaraDeCarta CaraEntrada, string Ruta)
        {

            // These counters are required by the loader's ref parameters and are not used
            // afterwards.
            int NumImagenes = 0, Rotada = 0;
            NombreImagen = Ruta;


            // Target size for the loader is the control's rendered size, rounded to whole points,
            // minus a 5-point margin on each axis: a 200 by 300 control gives 195 by 295.
            PuntoXUnit Punto = new(
                XUnit.FromPoint(Convert.ToInt32(Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.RenderSize.Width)),
                XUnit.FromPoint(Convert.ToInt32(Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.RenderSize.Height)));

            Punto.X -= XUnit.FromPoint(5);
            Punto.Y -= XUnit.FromPoint(5);

            this.Form_AnadirMuchasImagenes_PictureBox_ImagenACargar.Source =
                Models.ImagenesWPF.Bitmap2BitmapImage(ImagenesGeneral.CargarImagenAImage(CaraEntrada, ref NumImagenes, ref Rotada, true, Punto));
        }

        private void Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data == null)
            {
                return;
            }
            // A drop with no file list becomes an empty array, which falls into the one-file
            // warning below.
            string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop) ?? Array.Empty<string>();

            // Only an exact single file is accepted; two or more also show the warning.
            if (filePaths.Length == 1)
            {
                CaraDeCarta CaraTemporal = ImagenesGeneral.ObtenerPropiedadesImagen(filePaths[0]);
                if (!CaraTemporal.EsCorrupta)
                {
                    MuestraImagenenPictureBox(CaraTemporal, filePaths[0]);
                }
            }
            else
            {
                PNPTool.Models.Dialogos.DialogoAviso("only one file");
            }
        }

        private void Form_AnadirMuchasImagenes_PictureBox_ImagenACargar_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data == null)
            {
                return;
            }
            // Copy is set only when the data offers text; otherwise the effects WPF proposed are
            // left as they are.
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Collects every failed check instead of stopping at the first. For example, in range mode
        /// with Desde 0, Hasta 10 and a maximum of 8, both the lower-bound and upper-bound texts
        /// end up in Message.
        /// </summary>
        public Error DatosValidos()
        {
            Error DatosDevueltos = new();

            // Range limits are checked only in range mode; selected-card mode checks just the
            // image.
            if (FuncionesGenerales.TransformaboolIsChecked(RadioButton_Rango.IsChecked))
            {
                if (Desde < 1)
                {
                    DatosDevueltos.HayError = true;
                    DatosDevueltos.Message = FuncionesGenerales.DevuelveCadenaRecurso("Form_AnadirMuchasImagenes_Label_Desde") + ">0";
                }
                // Appends with a leading space so it can follow the first message.
                if (Hasta < Desde)
                {
                    DatosDevueltos.HayError = true;
                    DatosDevueltos.Message += " " + FuncionesGenerales.DevuelveCadenaRecurso("Form_AnadirMuchasImagenes_Label_Hasta")
                        + "<" + FuncionesGenerales.DevuelveCadenaRecurso("Form_AnadirMuchasImagenes_Label_Desde");
                }
                if (Hasta > NumeroMaximoCartas)
                {
                    DatosDevueltos.HayError = true;
                    DatosDevueltos.Message += " " + FuncionesGenerales.DevuelveCadenaRecurso("Form_AnadirMuchasImagenes_Label_Desde")
                        + ">" + FuncionesGenerales.DevuelveCadenaRecurso("Form_AnadirMuchasImagenes_Label_Hasta");
                }
            }
            // The image is required in both modes.
            if (NombreImagen == string.Empty)
            {
                DatosDevueltos.Message += " " + FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos");
                DatosDevueltos.HayError = true;
            }
            return DatosDevueltos;
        }
    }
}
