/*
 * Shows a progress bar while one of four background jobs runs: image validation, a PDF built from
 * an image list, a ticket PDF or a book cover PDF. The caller constructs the window with the job
 * kind, then calls the matching PostInicializa method, which stores that job's inputs and starts a
 * one-second timer; the first tick stops the timer and launches the BackgroundWorker.
 * Trabajador_Trabaja builds the model for the chosen kind and hands it ReportProgress, so the
 * model's progress reaches the bar on the UI thread. Cancelling sets the model's Cancelar flag,
 * completion closes the window, and validation results are left in FilasDeDatos.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Maquetacion;
using ClasesGlobalesPNPTool.Tipos;
using System.Data;
using ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Ventanas_WPF
{
    public partial class Window_BarraProgreso : System.Windows.Window
    {
        /// <summary>
        /// Selects which job Trabajador_Trabaja runs, which resource string labels the window and
        /// which model the Cancel button reaches.
        /// </summary>
        public enum Pantallas_Llaman
        {
            Form_ValidarImagenes,
            Form_CrearPDF,
            Form_CrearPDFTicket,
            Form_PortadaLibro
        }

        /// <summary>
        /// Filled only by the image validation job and stays null for the other kinds; read it
        /// after the window has closed, since it is written on the worker thread.
        /// </summary>
        public DataRow[] FilasDeDatos;

        /// <summary>
        /// Delays the job start by one second after a PostInicializa call; it stops itself on its
        /// first tick, so the worker is launched once.
        /// </summary>
        readonly System.Windows.Threading.DispatcherTimer dispatcherTimer;
        readonly BackgroundWorker Trabajador;
        readonly Pantallas_Llaman Pantalla_Que_Llama;

        /// <summary>
        /// Inputs and model for the validation job; the model is created inside the worker, so it
        /// is null until the job has begun.
        /// </summary>
        FormValidarImagenesModelo ModeloLocal_ValidarImagenes;
        string[] DirectoriosEntrada;

        /// <summary>
        /// Inputs and model for the ticket job; RutaFicheroAGuardar is shared with the other PDF
        /// jobs.
        /// </summary>
        FicheroPdfMaquetado_Ticket ModeloLocal_Ticket;
        string RutaFicheroAGuardar;
        ConfiguracionProyectoTicket ConfiguracionEntradaTicket;

        /// <summary>
        /// Inputs and model for the image-list PDF job.
        /// </summary>
        FicheroPdfMaquetadoItext ModeloLocal_CreaPDF;
        ConfiguracionProyectoVActual ConfiguracionPDF;
        PlantillaAvanzada PlantillaAvanzadaPDF;
        ListadoImagenes[] ListadoImagenes;

        /// <summary>
        /// Inputs and model for the book cover job.
        /// </summary>
        ConfiguracionPortadaLibro ConfiguracionPortadaLibro;
        FicheroPdfMaquetadoLibro ModeloLocal_Libro;



        /// <summary>
        /// Only wires the timer and the worker; nothing runs until a PostInicializa method starts
        /// the timer. Owner makes this window belong to the calling window.
        /// </summary>
        public Window_BarraProgreso(Pantallas_Llaman Pantalla_Que_Llama_Local, System.Windows.Window Propietario)
        {
            InitializeComponent();
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            dispatcherTimer.Tick += DispatcherTimer_Tick;

            Pantalla_Que_Llama = Pantalla_Que_Llama_Local;

            Trabajador = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            Trabajador.DoWork += Trabajador_Trabaja;
            Trabajador.ProgressChanged += Trabajador_Actualiza;
            Trabajador.RunWorkerCompleted += Trabajador_Fin;

            Owner = Propietario;
        }
        #region Metodos_PostInicializa, todos empiezan con esa cadena

        /// <summary>
        /// Each PostInicializa method only stores its job's inputs and starts the timer, so it must
        /// match the kind given to the constructor; fields of other kinds stay null.
        /// </summary>
        public void PostInicializa_ValidarImagenes(string[] DirectoriosEntradaLocal)
        {
            DirectoriosEntrada = DirectoriosEntradaLocal;
            dispatcherTimer.Start();
        }
        public void PostInicializa_CreaPDFLibro(string RutaFicheroAGuardarLocal, ConfiguracionPortadaLibro ConfiguracionEntradaLibroLocal)
        {
            RutaFicheroAGuardar = RutaFicheroAGuardarLocal;
            ConfiguracionPortadaLibro = ConfiguracionEntradaLibroLocal;
            dispatcherTimer.Start();
        }
        public void PostInicializa_CreaPDFTicket(string RutaFicheroAGuardarLocal, ConfiguracionProyectoTicket ConfiguracionEntradaTicketLocal)
        {
            RutaFicheroAGuardar = RutaFicheroAGuardarLocal;
            ConfiguracionEntradaTicket = ConfiguracionEntradaTicketLocal;
            dispatcherTimer.Start();
        }
        /// <summary>
        /// Fills the fields read by the Form_CrearPDF case, leaving PlantillaAvanzadaPDF unset.
        /// </summary>
        public void PostInicializa_Tabletop(ListadoImagenes[] ListadoImagenesEntrada, string RutaDocumento, ConfiguracionProyectoVActual ConfiguracionEntrada)
        {
            ConfiguracionPDF = ConfiguracionEntrada;
            ListadoImagenes = ListadoImagenesEntrada;
            RutaFicheroAGuardar = RutaDocumento;
            dispatcherTimer.Start();
        }
        public void PostInicializa_CreaPDF(
          ListadoImagenes[] ListadoImagenesEntrada,
          string IDDocumentoEntrada,
          ConfiguracionProyectoVActual ConfiguracionEntrada,
          PlantillaAvanzada ConfiguracionPlantillaAvanzadaEntrada)
        {
            ConfiguracionPDF = ConfiguracionEntrada;
            PlantillaAvanzadaPDF = ConfiguracionPlantillaAvanzadaEntrada;
            ListadoImagenes = ListadoImagenesEntrada;
            RutaFicheroAGuardar = IDDocumentoEntrada;
            dispatcherTimer.Start();
        }
        #endregion
        /// <summary>
        /// Runs on the UI thread because the worker marshals ReportProgress calls; the reported
        /// number goes straight into the bar's value.
        /// </summary>
        private void Trabajador_Actualiza(object sender, ProgressChangedEventArgs e)
        {
            ProgressBar_NumeroImagenes.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Closes whether the job finished, was cancelled or threw; an exception in e.Error is
        /// shown to the user before closing.
        /// </summary>
        private void Trabajador_Fin(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                PNPTool.Models.Dialogos.DialogoError(e.Error.Message, this);
            Close();
        }

        /// <summary>
        /// Runs on the worker thread. Each case builds its model from the stored inputs and blocks
        /// on its create or validate call; an exception thrown here arrives in Trabajador_Fin as
        /// e.Error.
        /// </summary>
        private void Trabajador_Trabaja(object sender, DoWorkEventArgs e)
        {
            switch (Pantalla_Que_Llama)
            {
                case Pantallas_Llaman.Form_ValidarImagenes:
                    // Passing ReportProgress lets the model push progress from this thread into
                    // Trabajador_Actualiza.
                    ModeloLocal_ValidarImagenes = new FormValidarImagenesModelo(DirectoriosEntrada)
                    {
                        ReportProgressDelegate = Trabajador.ReportProgress
                    };
                    FilasDeDatos = ModeloLocal_ValidarImagenes.Validar();

                    break;
                case Pantallas_Llaman.Form_CrearPDFTicket:
                    ModeloLocal_Ticket = new FicheroPdfMaquetado_Ticket(ConfiguracionEntradaTicket, RutaFicheroAGuardar);
                    ModeloLocal_Ticket.CreaPDF();

                    break;
                case Pantallas_Llaman.Form_CrearPDF:
                    // The temporary folder path is the application's base directory with "temp"
                    // appended directly to it.
                    ModeloLocal_CreaPDF = new FicheroPdfMaquetadoItext(ListadoImagenes, RutaFicheroAGuardar, ConfiguracionPDF, AppDomain.CurrentDomain.BaseDirectory + "temp", PlantillaAvanzadaPDF)
                    {
                        ReportProgressDelegate = Trabajador.ReportProgress
                    };

                    ModeloLocal_CreaPDF.CrearPDF();

                    break;
                case Pantallas_Llaman.Form_PortadaLibro:
                    ModeloLocal_Libro = new FicheroPdfMaquetadoLibro(RutaFicheroAGuardar, ConfiguracionPortadaLibro)
                    {
                        ReportProgressDelegate = Trabajador.ReportProgress
                    };

                    ModeloLocal_Libro.CrearPDF();

                    break;
            }
        }

        /// <summary>
        /// Stopping first keeps a later tick from calling RunWorkerAsync while the worker is busy,
        /// which would throw.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();

            Trabajador.RunWorkerAsync();
        }

        /// <summary>
        /// Maps the job kind to the resource key used for the window label; an unknown kind gives
        /// an empty key.
        /// </summary>
        private string DevuelveNombrePantalla()
        {
            switch (Pantalla_Que_Llama)
            {
                case Pantallas_Llaman.Form_CrearPDF:
                    return "ShellMenuItem_File_Crear";
                case Pantallas_Llaman.Form_ValidarImagenes:
                    return "Form_ValidarImagenes";
                case Pantallas_Llaman.Form_CrearPDFTicket:
                    return "ShellMenuBarItem_Herramientas_CrearTickets";
                case Pantallas_Llaman.Form_PortadaLibro:
                    return "ShellMenuBarItem_Herramientas_HacerPortadas";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Cancellation is cooperative: it only sets the model's Cancelar flag, and the window
        /// closes once the job returns. Before the worker has created the model, the null checks
        /// make the click do nothing.
        /// </summary>
        private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
        {
            switch (Pantalla_Que_Llama)
            {
                case Pantallas_Llaman.Form_ValidarImagenes:
                    if (ModeloLocal_ValidarImagenes != null)
                        ModeloLocal_ValidarImagenes.Cancelar = true;
                    break;
                case Pantallas_Llaman.Form_CrearPDFTicket:
                    if (ModeloLocal_Ticket != null)
                        ModeloLocal_Ticket.Cancelar = true;
                    break;
                case Pantallas_Llaman.Form_CrearPDF:
                    if (ModeloLocal_CreaPDF != null)
                        ModeloLocal_CreaPDF.Cancelar = true;
                    break;
                case Pantallas_Llaman.Form_PortadaLibro:
                    if (ModeloLocal_Libro != null)
                        ModeloLocal_Libro.Cancelar = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Labels the window with the localized text for the job kind.
        /// </summary>
        private void Window_BarraProgreso_Load(object sender, EventArgs e)
        {
            Form_Label.Content = FuncionesGenerales.DevuelveCadenaRecurso(DevuelveNombrePantalla());

        }
    }
}
