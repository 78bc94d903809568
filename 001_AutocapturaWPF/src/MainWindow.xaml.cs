/*
 * Takes timed JPEG screenshots of a region of one display and saves them as numbered files in a
 * chosen folder. The screen combo box sets the full screen size, which becomes both the default
 * capture size and the upper limit for offset plus size. The offset and size text boxes feed
 * shared fields that Capturar reads on every shot. Start checks the folder and offsets, then runs
 * a one-second DispatcherTimer whose ticks turn a light red halfway through each interval and
 * capture at its end. Stop halts the timer and shows the elapsed time and count, and edits made
 * after loading refresh a preview through a temporary file.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Autocaptura_WPF
{
    public partial class MainWindow : Window
    {
        #region Variables
        /// <summary>
        /// Ticks since the last capture; reset to 0 when a run starts and after each shot.
        /// </summary>
        private int ContadorTimer;
        /// <summary>
        /// Number used in the next file name, Capture_&lt;n&gt;.jpg; goes back to 0 when the
        /// capture is stopped.
        /// </summary>
        private int NumeroCaptura;
        private readonly DispatcherTimer Timer1;
        private DateTime Inicio;
        private System.Windows.Forms.Screen screen;
        private string FicheroTemporal;
        /// <summary>
        /// Set in OnLoad; until then, text edits do not trigger a preview capture.
        /// </summary>
        private bool Cargada;
        /// <summary>
        /// Pixel offset from the selected screen's top-left corner where the captured region
        /// begins.
        /// </summary>
        private int valordespx;
        private int valordespy;
        /// <summary>
        /// Width and height of the captured region, in pixels.
        /// </summary>
        private int valortamanx;
        private int valortamany;
        /// <summary>
        /// Full size of the selected screen; the text handler clamps the size so that offset plus
        /// size never exceeds these.
        /// </summary>
        private int valortamanx_Absoluto;
        private int valortamany_Absoluto;
        /// <summary>
        /// The timer ticks every second, and a shot is taken every Intervalos ticks; with the
        /// default 2, that is one shot every 2 seconds.
        /// </summary>
        private int Intervalos = 20;
        #endregion
        #region Constructor
        public MainWindow()
        {
            InitializeComponent();

            NumericUpDown_Intervalo.Valor = 2;
            // One entry per display, labelled "#0", "#1" and so on, so the combo index is also the
            // Screen.AllScreens index that Capturar uses.
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
            {
                ComboBox_Pantalla.Items.Add("#" + i.ToString());
            }
            ComboBox_Pantalla.SelectedIndex = 0;

            Intervalos = Convert.ToInt32(NumericUpDown_Intervalo.Valor);
            Inicio = DateTime.Now;
            Timer1 = new DispatcherTimer();
            Timer1.Tick += new EventHandler(Timer1_Tick);
            Timer1.Interval = new TimeSpan(0, 0, 1);

            Control_Ruta.FicheroSeleccionado = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory normally ends in a separator, so GetDirectoryName returns that same
            // folder, and the preview file sits directly inside the application folder as
            // temp.jpg.
            FicheroTemporal = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + Path.DirectorySeparatorChar + "temp.jpg";
        }
        #endregion
        #region Tratamiento de datos
        /// <summary>
        /// With preview true, the image goes only to the temporary file and the counter and label
        /// are untouched; with false, the next numbered file is written. Any exception, such as a
        /// region that does not fit the bitmap or a folder that cannot be written, is shown in a
        /// message box and that capture is skipped.
        /// </summary>
        public void Capturar(bool preview)
        {
            try
            {
                //Creates a new image
                System.Drawing.Bitmap printscreen = new System.Drawing.Bitmap(System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Size.Width, System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                //Adquire the entire Rectangle
                Rectangle All = new Rectangle(System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.X,
                            System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Y,
                            System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Width,
                            System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Height);

                //Creates Graph from all for copy image for the screen
                System.Drawing.Size s = new System.Drawing.Size(valortamanx, valortamany);
                // Screen coordinates span all displays, so the screen's Left and Top are added. On
                // a second screen at X=1920 with an offset of 100, copying starts at x=2020 and
                // the region lands at the bitmap's origin.
                System.Drawing.Graphics.FromImage(printscreen).CopyFromScreen(All.Left + valordespx, All.Top + valordespy, 0, 0, s);
                System.Drawing.Bitmap printscreen2 = new System.Drawing.Bitmap(s.Width, s.Height);




                System.Drawing.Imaging.PixelFormat format = printscreen.PixelFormat;
                Rectangle sizeRectangle = new Rectangle(0, 0, s.Width, s.Height);
                // Cropping to the top-left s rectangle keeps only the copied region; the rest of
                // the full-screen bitmap was never drawn on.
                printscreen2 = printscreen.Clone(sizeRectangle, format);
                // Built even for previews: the chosen folder, a separator, then Capture_<n>.jpg.
                string Fichero = Control_Ruta.FicheroSeleccionado + Path.DirectorySeparatorChar + "Capture_" + NumeroCaptura.ToString() + ".jpg";
                if (preview)
                {

                    printscreen2.Save(FicheroTemporal, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                else
                {
                    printscreen2.Save(Fichero, System.Drawing.Imaging.ImageFormat.Jpeg);
                    // Updated before the increment, so the label shows the number of the file just
                    // written; a preview uses no number.
                    Label_Captura.Content = "Capture:" + NumeroCaptura.ToString() + " T" + DateTime.Now.ToString();
                    NumeroCaptura++;
                }
                printscreen2.Dispose();
                printscreen.Dispose();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);

            }
        }
        #endregion
        #region Botones
        private void Boton_Comenzar_Click(object sender, EventArgs e)
        {
            // Error stays true while a destination path is present, and true here means the
            // capture may start.
            bool Error = true;
            string ErrorString = string.Empty;
            if ((Control_Ruta.FicheroSeleccionado==null)||(Control_Ruta.FicheroSeleccionado==string.Empty))
            {
                Error = false;
                ErrorString = "Falta Ruta destino";
            }
            
            if ((TextBox_DespX.Text==string.Empty))
                {
                valordespx = 0;
                }
            else
                {
                // If the text cannot be parsed, TryParse sets valordespx to 0.
                int.TryParse(TextBox_DespX.Text, out valordespx);
                }

            if (TextBox_DespY.Text == string.Empty)
            {
                valordespy = 0;
            }
            else
            {
                int.TryParse(TextBox_DespY.Text, out valordespy);

            }
            
            if (Error)
            {
                // Creates the destination folder and any missing parents; a folder that already
                // exists is left as it is.
                Directory.CreateDirectory(Control_Ruta.FicheroSeleccionado);
                // The interval is read when the capture starts, so the control's last value counts.
                Intervalos = Convert.ToInt32(NumericUpDown_Intervalo.Valor);
                // Each run counts its interval and its elapsed time from the start.
                ContadorTimer = 0;
                Inicio = DateTime.Now;
                Timer1.Start();
            }
            else
            {
                MessageBox.Show(ErrorString);
            }

        }

        private void Boton_Parar_Click(object sender, EventArgs e)
        {
            Timer1.Stop();
            TimeSpan Diferencia = DateTime.Now - Inicio;
            // The time parts are not padded, so five minutes three seconds shows as "0:5:3", and
            // Hours leaves out whole days. The count equals the files written in this run, because
            // numbering starts at 0.
            Label_Captura.Content = "Time elapsed: " + Diferencia.Hours.ToString() + ":" + Diferencia.Minutes.ToString() + ":" + Diferencia.Seconds.ToString() + " -- " + NumeroCaptura.ToString();
            // The next run numbers from Capture_0.jpg again, so it writes over files with the same
            // names in that folder.
            NumeroCaptura = 0;
        }
        #endregion
        #region Metodos
        private void Timer1_Tick(Object myObject, EventArgs myEventArgs)
        {
            ContadorTimer++;
            // Integer division: with Intervalos 2, tick 1 turns the light red and tick 2 captures;
            // with 5, red comes at tick 2. With 1, Intervalos/2 is 0, which the incremented
            // counter never equals, so the light never turns red.
            if (ContadorTimer == Intervalos / 2)
            {
                PictureBox_Semaforo.Background = new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            if (ContadorTimer == Intervalos)
            {
                Capturar(false);
                // Resetting after each shot repeats the cycle every Intervalos ticks.
                ContadorTimer = 0;
                PictureBox_Semaforo.Background = new SolidColorBrush(System.Windows.Media.Colors.LimeGreen);
             }
        }

        private void ComboBox_Pantalla_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Choosing a screen resets the size to that screen's full bounds and records them as
            // the clamp limits; the offsets are kept.
            TextBox_TamanoX.Text = (System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Width).ToString();
            TextBox_TamanoY.Text = (System.Windows.Forms.Screen.AllScreens[ComboBox_Pantalla.SelectedIndex].Bounds.Height).ToString();
            valortamanx = Convert.ToInt32(TextBox_TamanoX.Text);
            valortamany = Convert.ToInt32(TextBox_TamanoY.Text);

            valortamanx_Absoluto = valortamanx;
            valortamany_Absoluto = valortamany;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Finds the display holding this window through its native handle; this is separate
            // from the capture screen chosen in the combo box.
            screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            Label_Screen.Content = "Current Display: " + screen.DeviceName.ToString();

            Cargada = true;
            TextBox_DespX.Text = "0";
            TextBox_DespY.Text = "0";
            ActualizaPreview();

            // Attached only after the initial offsets and first preview, so those assignments do
            // not run through this handler. All four boxes share one handler, which tells them
            // apart by Name.
            TextBox_TamanoX.TextChanged += TextBox_TamanoX_TextChanged;
            TextBox_TamanoY.TextChanged += TextBox_TamanoX_TextChanged;
            TextBox_DespX.TextChanged += TextBox_TamanoX_TextChanged;
            TextBox_DespY.TextChanged += TextBox_TamanoX_TextChanged;
        }

        /// <summary>
        /// Loads the file, re-encodes it into a memory stream and builds the WPF image from that
        /// stream, so the disk file is not held and the next preview can overwrite it.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage BitmapDesdeRecurso(string Ruta)
        {
            MemoryStream stream = new MemoryStream();
            Bitmap imagen = new Bitmap(Ruta);
            imagen.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            // Disposing the GDI+ bitmap releases its hold on the file it was loaded from.
            imagen.Dispose();

            System.Windows.Media.Imaging.BitmapImage Imagen = new System.Windows.Media.Imaging.BitmapImage();
            Imagen.BeginInit();
            // After Save the stream position is at the end, and BitmapImage reads from the current
            // position, so the stream is rewound first.
            stream.Seek(0, SeekOrigin.Begin);
            Imagen.StreamSource = stream;
            Imagen.EndInit();
            return Imagen;
        }
        #endregion
        #region Manejadores eventos
        /// <summary>
        /// Parses the edited box into its field, treating empty or unparsable text as 0, then
        /// clamps the size on that axis so that offset plus size fits the screen. For example, with
        /// a width of 1920 and an X offset of 200, a typed size of 1920 becomes 1720.
        /// </summary>
        private void TextBox_TamanoX_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox Sender = (TextBox)sender;
            {
                if ((Sender.Name == TextBox_TamanoX.Name) || (Sender.Name == TextBox_DespX.Name))
                {

                    if (Sender.Name == TextBox_TamanoX.Name)
                    {
                        if ((Sender.Text == null) || (Sender.Text == string.Empty))
                        { valortamanx = 0; }
                        else
                        { int.TryParse(Sender.Text, out valortamanx); }

                    }
                    if (Sender.Name == TextBox_DespX.Name)
                    {
                        if ((Sender.Text == null) || (Sender.Text == string.Empty))
                        { valordespx = 0; }
                        else
                        { int.TryParse(Sender.Text, out valordespx); }

                    }
                    if (valortamanx + valordespx > valortamanx_Absoluto)
                    {
                        valortamanx = valortamanx_Absoluto - valordespx;
                        // Writing the text raises TextChanged again; the re-entered call parses
                        // the clamped value, which now fits, so it does not clamp a second time.
                        TextBox_TamanoX.Text = valortamanx.ToString();
                    }
                }
                else
                {
                    if (Sender.Name == TextBox_TamanoY.Name)
                    {

                        if ((Sender.Text == null) || (Sender.Text == string.Empty))
                        { valortamany = 0; }
                        else
                        { int.TryParse(Sender.Text, out valortamany); }

                    }
                    if (Sender.Name == TextBox_DespY.Name)
                    {
                        if ((Sender.Text == null) || (Sender.Text == string.Empty))
                        { valordespy = 0; }
                        else
                        { int.TryParse(Sender.Text, out valordespy); }

                    }

                    if (valortamany + valordespy > valortamany_Absoluto)
                    {
                        valortamany = valortamany_Absoluto - valordespy;
                        TextBox_TamanoY.Text = valortamany.ToString();
                    }
                }
            }
            // Before OnLoad has run, edits only update the fields and take no preview.
            if (Cargada)
            {
                ActualizaPreview();
            }

        }

        private void ActualizaPreview()
        {

            Capturar(true);
            // The source is cleared first; if this capture failed, a temp.jpg left from an earlier
            // preview is loaded and shown again.
            PictureBox_Preview.Source = null;
            if (File.Exists(FicheroTemporal))
            {
                PictureBox_Preview.Source = BitmapDesdeRecurso(FicheroTemporal);
            }
        }
        #endregion
    }
}
