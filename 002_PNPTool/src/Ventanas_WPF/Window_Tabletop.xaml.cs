using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using PNPTool.Controls;
using PNPTool.Models;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_Tabletop.xaml
    /// </summary>
    public partial class Window_Tabletop : Window
    {
        /// <summary>
        /// Median card width in pixels at the target DPI; the size label and the limit check
        /// multiply it by the column count. For example, a median of 2.5 in at 300 DPI gives 750.
        /// </summary>
        private readonly double HorizontalImg;//asumiendo que todas las cartas son iguales me sirve para el calculo de tamaño recomendado.
        private readonly double VerticalImg;//asumiendo que todas las cartas son iguales me sirve para el calculo de tamaño recomendado.
        private readonly PuntoXUnit TamanoCarta;
        private FormTabletopModelo ModeloVista;
        //-------------Worker
        private BackgroundWorker Trabajador;
        /// <summary>
        /// Builds the model, suggests a grid for the given images and prepares the background
        /// worker. The window closes itself when the worker finishes.
        /// </summary>
        public Window_Tabletop(string DirectorioEntrada, Cuadricula configuracion, ListadoImagenes[] ListadoImagenesEntrada, PuntoXUnit DatosEstadisticos_Mediana, bool DobleCaraEntrada)
        {
            InitializeComponent();
            // The TextChanged handlers are attached before the model exists. They only fire from
            // the Text assignments further down, which run after ModeloVista is created.
            GeneraEventos();//los eventos se añaden en el el constructor. en WPF esta separado.
            ModeloVista = new FormTabletopModelo(ListadoImagenesEntrada, configuracion, DobleCaraEntrada);
            // Las restricciones siguen a la casilla desde el principio, no solo al aceptar.
            ModeloVista.AplicarRestricciones = FuncionesGenerales.TransformaboolIsChecked(Form_Tabletop_CheckBox_Tabletop.IsChecked);
            // The name box got its text before its handler was attached, so it is handed on here.
            ModeloVista.Ruta = TextBox_Fichero_Salida.Text;
            TamanoCarta = configuracion.TamanoCarta;
            ProgressBar_Trabajo.Maximum = ListadoImagenesEntrada.Length;

            Control_BuscarCarpeta.IsEnabled = true;
            Control_BuscarCarpeta.Boton_Buscar.IsEnabled = true;

            Control_BuscarCarpeta.EstableceParametros(BuscarCarpeta.TiposdeBuscar.Carpeta, null, DirectorioEntrada);

            // An empty input directory leaves the model's default Ruta in place.
            if (DirectorioEntrada != string.Empty) ModeloVista.Ruta = DirectorioEntrada;

            // One card in pixels at the target DPI, the unit of the sheet and of its limits
            HorizontalImg = DatosEstadisticos_Mediana.X.Inch * ConfiguracionPrograma.DPIObjetivo;
            VerticalImg = DatosEstadisticos_Mediana.Y.Inch * ConfiguracionPrograma.DPIObjetivo;

            int imagenes = ListadoImagenesEntrada.Length;
            // On double-sided decks only the fronts count towards the grid, since each back is
            // placed alongside its front. For example, 9 images gives 4, because integer division
            // truncates before Convert runs.
            if (DobleCaraEntrada) imagenes = Convert.ToInt32(imagenes / 2); //Si la imagen es a doble cara solo tengo en cuenta
            //el frente para el calculo inicial ya que el dorso tambien voy a colocarlo de broche.
            PuntoXY matriz = FormTabletopModelo.Calcula_matriz_v2(imagenes, true);
            // Setting Text raises TextChanged, which validates the value into
            // ModeloVista.FilasColumnas and refreshes the size label.
            TextBox_Columnas.Text = matriz.X.ToString();
            TextBox_Filas.Text = matriz.Y.ToString();
            TextBox_Fichero_Salida.Focus();

            // Must run before any click on Ok, because Boton_Aceptar_Click uses Trabajador.
            EventosTrabajador();//pongo los eventos del trabajador .()
        }
        private void EventosTrabajador()
        {
            Trabajador = new BackgroundWorker();
            Trabajador.WorkerReportsProgress = true;
            Trabajador.DoWork += Trabajador_Trabaja;
            Trabajador.ProgressChanged += Trabajador_Actualiza;
            Trabajador.RunWorkerCompleted += Trabajador_Fin;
        }

        private void GeneraEventos()
        {
            TextBox_Columnas.TextChanged += TextBox_Columnas_TextChanged;
            TextBox_Filas.TextChanged += TextBox_Filas_TextChanged;
            Form_Tabletop_CheckBox_Tabletop.Checked += CheckBoxTabletop_Checked;
            Form_Tabletop_CheckBox_Tabletop.Unchecked += CheckBoxTabletop_Checked;
        }

        private void LocalizaControles()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_Tabletop");
            Form_Tabletop_Label_Filas.Content = FuncionesGenerales.DevuelveCadenaRecurso("Filas");
            Form_Tabletop_Label_Columnas.Content = FuncionesGenerales.DevuelveCadenaRecurso("Columnas");
            Form_Tabletop_Boton_Ok.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_SubirImagenes_BotonOk");
            Form_Tabletop_Label_Destino.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Dice7Pixels_LabelDestino");
            Form_Tabletop_LabelNombreFichero.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Dice7Pixels_LabelSalida");
            Form_Tabletop_CheckBox_Tabletop.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Tabletop_CheckBox_Tabletop.Name);
            Form_Tabletop_Boton_Ok.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Form_Tabletop_Boton_Ok.Name);
            CambiarEtiqueta();
        }

        private void CambiarEtiqueta()
        {
            // Shows the card size and the resulting sheet width and height, rounded to 2 decimals,
            // for the current rows and columns.
            Form_Tabletop_Label_configuracion.Content = TamanoCarta.X.DevuelveValorXUnitAString() + " x " + TamanoCarta.Y.DevuelveValorXUnitAString() + " " +
            FuncionesGenerales.DevuelveCadenaRecurso("Imagen") + "   " + FuncionesGenerales.DevuelveCadenaRecurso("Ancho") + " : " + Math.Round(HorizontalImg * ModeloVista.FilasColumnas.X, 2) + " <-> " + FuncionesGenerales.DevuelveCadenaRecurso("Alto") + ": " + Math.Round(VerticalImg * ModeloVista.FilasColumnas.Y, 2);
        }

        private void Boton_Aceptar_Click(object sender, EventArgs e)
        {
            // Without a destination folder nothing is generated and the worker never starts.
            if (Control_BuscarCarpeta.FicheroSeleccionado == string.Empty)
            {
                Dialogos.DialogoError_FaltanDatos(this);
                return;
            }
            // The output path is the chosen folder, a separator, then the file name typed in
            // TextBox_Fichero_Salida.
            ModeloVista.Ruta = Control_BuscarCarpeta.FicheroSeleccionado + Path.DirectorySeparatorChar + ModeloVista.Ruta;
            ModeloVista.AplicarRestricciones = FuncionesGenerales.TransformaboolIsChecked(Form_Tabletop_CheckBox_Tabletop.IsChecked);

            ProgressBar_Trabajo.Maximum = ModeloVista.Listado_Imagenes.Length;
            // Disabled so the worker cannot be started twice. BackgroundWorker throws if
            // RunWorkerAsync is called while it is busy.
            Form_Tabletop_Boton_Ok.IsEnabled = false;
            // The model reports through the worker, so progress reaches the UI thread via
            // ProgressChanged.
            ModeloVista.ReportProgressDelegate = Trabajador.ReportProgress;
            Trabajador.RunWorkerAsync();
        }

        private void Trabajador_Actualiza(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage is used as a raw count against a Maximum equal to the image
            // count, not as 0 to 100.
            ProgressBar_Trabajo.Value = e.ProgressPercentage;
        }

        private void Trabajador_Fin(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted also fires when DoWork throws; the error is shown and the window
            // closes whether or not generation succeeded.
            if (e.Error != null)
                Dialogos.DialogoError(e.Error.Message, this);
            Close();
        }

        private void Trabajador_Trabaja(object sender, DoWorkEventArgs e)
        {
            ModeloVista.CrearTabletop(false);
        }
        private void TextBox_Filas_TextChanged(object sender, RoutedEventArgs e)
        {
            // Unsubscribed while validating so that any change the validation makes to the text
            // cannot re-enter this handler.
            TextBox_Filas.TextChanged -= TextBox_Filas_TextChanged;
            ModeloVista.FilasColumnas.Y = ModeloVista.ValidaRestriccion_Y(TextBox_Filas.Text);
            CambiarEtiqueta();
            TextBox_Filas.TextChanged += TextBox_Filas_TextChanged;

        }

        private void TextBox_Columnas_TextChanged(object sender, RoutedEventArgs e)
        {
            TextBox_Columnas.TextChanged -= TextBox_Columnas_TextChanged;
            ModeloVista.FilasColumnas.X = ModeloVista.ValidaRestriccion_X(TextBox_Columnas.Text);
            CambiarEtiqueta();
            TextBox_Columnas.TextChanged += TextBox_Columnas_TextChanged;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            LocalizaControles();
        }
        private void TextBox_fichero_salida_TextChanged(object sender, TextChangedEventArgs e)
        {
            ModeloVista.Ruta = TextBox_Fichero_Salida!.Text;
        }
        private void CheckBoxTabletop_Checked(object sender, RoutedEventArgs e)
        {
            // Revalidates both values with the restrictions as the box now says.
            ModeloVista.AplicarRestricciones = FuncionesGenerales.TransformaboolIsChecked(Form_Tabletop_CheckBox_Tabletop.IsChecked);
            TextBox_Filas_TextChanged(sender, e);
            TextBox_Columnas_TextChanged(sender, e);

            // These are the tabletop limits named in the warning: 8980 wide and 6286 high. Going
            // over only shows a warning; the output size is adjusted later.
            if (ModeloVista.AplicarRestricciones && (Convert.ToInt32(TextBox_Columnas.Text) * HorizontalImg > 8980 || Convert.ToInt32(TextBox_Filas.Text) * VerticalImg > 6286))
            {
                Dialogos.DialogoAviso("Warning", "Tabletop max size 8980 width,6286 height. Se ajustara el tamaño de salida", this);
            }
        }
    }
}
