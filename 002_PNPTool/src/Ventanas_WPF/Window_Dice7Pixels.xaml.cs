/*
 * Lets the user pick an output folder and file name, then runs the model's CrearDado on a
 * BackgroundWorker while a progress bar tracks it. The constructor gives the model the fill color,
 * subgroup index, images and CMYK flag and forwards its progress through the worker. The OK button
 * checks the inputs and starts the job, and the text box keeps the model's file name in step. On
 * success a completion dialog is shown and the window closes, while an error leaves it open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using PNPTool.Models;

namespace PNPTool.Ventanas_WPF
{
    public partial class Window_Dice7Pixels : System.Windows.Window
    {
        /// <summary>
        /// Shared between the UI and the worker: NombreFichero is written by the text box, and Ruta
        /// is copied in when the job begins.
        /// </summary>
        FormDice7PixelsModelo ModeloVista; 
        readonly BackgroundWorker Trabajador;

        public Window_Dice7Pixels(string Directorio, int IndiceComboSubgrupo, string ColorRelleno, ListadoImagenes[] ListadoImagenesEntrada, bool proyectocmyk)
        {
            InitializeComponent();

            ModeloVista = new FormDice7PixelsModelo(ColorRelleno, IndiceComboSubgrupo);

            //Backgroundworker que controla la actualizacón de las barras de progreso.
            Trabajador = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            Trabajador.DoWork += Trabajador_Trabaja;
            Trabajador.ProgressChanged += ActualizaProgreso;
            Trabajador.RunWorkerCompleted += Trabajador_Fin;
            // The model reports from the worker thread, so its progress reaches the bar through
            // the worker; the count runs up to one more than the number of images.
            ModeloVista.ProgressChanged += (Progreso, Maximo) => Trabajador.ReportProgress(Progreso);
            ProgressBar_Trabajo.Maximum = ListadoImagenesEntrada.Length + 1;

            ModeloVista.Listado_Imagenes = ListadoImagenesEntrada;
            // A default name lets OK pass its check before anything is typed.
            ModeloVista.NombreFichero = "Output";
            ModeloVista.ProyectoCMYK = proyectocmyk;

            // Sets the picker to folder mode, starting at Directorio.
            Control_BuscarCarpeta.EstableceParametros(PNPTool.Controls.BuscarCarpeta.TiposdeBuscar.Carpeta, null, Directorio);
        }

        #region Metodos_Trabajador

        private void Trabajador_Trabaja(object sender, DoWorkEventArgs e)
        {
            // The folder is read when the job starts, so a change made while it runs has no effect
            // on it.
            ModeloVista.Ruta = Control_BuscarCarpeta.FicheroSeleccionado;
            ModeloVista.CrearDado();
        }
        //Fin el backgroundworker
        private void Trabajador_Fin(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error the window stays open after the message, so the user can change the inputs
            // and press OK again.
            if (e.Error != null)
            {
                Dialogos.DialogoError(e.Error.Message, this);
                return;
            }
            Dialogos.DialogoProcesoCompletado();
            Close();
        }
        //Actualiza el progreso
        void ActualizaProgreso(object sender, ProgressChangedEventArgs e)
        {
            ProgressBar_Trabajo.Value = e.ProgressPercentage;
        }
        #endregion


        //Eventos del Form
        private void Boton_Aceptar_Click(object sender, RoutedEventArgs e)
        {
            // A second click while the job runs is ignored, since RunWorkerAsync would throw on a
            // busy worker.
            if (Trabajador.IsBusy)
            {
                return;
            }

            // Either a missing file name or an empty folder selection stops the job with a
            // missing-data message.
            if (ModeloVista.NombreFichero == null || Control_BuscarCarpeta.FicheroSeleccionado == string.Empty || ModeloVista.NombreFichero == string.Empty)
            {
                Dialogos.DialogoError_FaltanDatos(this);
                return;
            }

            Trabajador.RunWorkerAsync();
        }
        private void OnLoad(object sender, EventArgs e)
        {
            LocalizarControles();
        }
        /// <summary>
        /// Each control's text is looked up using its own Name as the resource key, so renaming a
        /// control in XAML changes which string it gets.
        /// </summary>
        private void LocalizarControles()
        {
            Form_Dice7Pixels_Boton_Ok.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Form_Dice7Pixels_Boton_Ok.Name);

            Form_Dice7Pixels_LabelDestino.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Dice7Pixels_LabelDestino.Name);
            Form_Dice7Pixels_LabelSalida.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Dice7Pixels_LabelSalida.Name);

            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);//Cambia el título de la ventana
        }

        private void TextBox_FicheroSalida_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            ModeloVista.NombreFichero = Form_Dice7Pixels_TextBox_fichero_salida.Text;
        }
    }
}
