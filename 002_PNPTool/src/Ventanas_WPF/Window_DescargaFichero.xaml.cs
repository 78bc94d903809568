/*
 * Downloads a file while showing progress, then closes itself. A one-millisecond timer defers the
 * start until after construction; its tick stops the timer and calls the async Descarga, which
 * streams progress into ActualizaProgreso and sets descargada for the caller to read once the
 * window has closed.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ClasesGlobalesPNPTool;

namespace PNPTool.Ventanas_WPF
{
    public partial class Window_DescargaFichero : System.Windows.Window
    {
        readonly string NombreFicheroSalvar;

        /// <summary>
        /// True only after a download finished with no error text.
        /// </summary>
        public bool descargada;
        readonly System.Windows.Threading.DispatcherTimer dispatcherTimer;

        public Window_DescargaFichero(string NuevaVersion, string NombreFicheroSalvarE)
        {
            InitializeComponent();

            NombreFicheroSalvar = NombreFicheroSalvarE;

            Label_Avance.Content = NuevaVersion;
            descargada = false;

            dispatcherTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(1)
            };
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Start();
        }

        //Actualiza el label de avance
        void ActualizaProgreso(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage)
        {
            double avance = Convert.ToDouble(totalFileSize) / 100;
            // Sizes show in thousands of bytes with integer division, so 500,999 shows as 500.
            Label_AvanceDetallado.Content = $"{progressPercentage}% ({totalBytesDownloaded / 1000}/{totalFileSize / 1000})";
            if (avance > 0)
                ProgressBar_Avance.Value = Convert.ToInt32(totalBytesDownloaded / avance);
        }

        //PROCESO DE DESCARGAR
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
            Descarga();
        }

        /// <summary>
        /// async void, so the tick handler returns at once; the window closes only after the await
        /// completes.
        /// </summary>
        private async void Descarga()
        {
            FuncionesGenerales.LogEnter();
            HttpClientDownloadWithProgress Cliente = new HttpClientDownloadWithProgress(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.RutaCopisteriaFenlarixDescarga, NombreFicheroSalvar);
            Cliente.ProgressChanged += ActualizaProgreso;
            await Cliente.StartDownload();


            // A non-empty StringSalida after the await marks a failed download.
            if (Cliente.StringSalida != string.Empty)
            {
                FuncionesGenerales.LogExit("Fail" + Cliente.StringSalida);
                Models.Dialogos.DialogoError(Cliente.StringSalida);

                // On failure it also opens the target named by the CanalOficial resource string.
                FuncionesGenerales.EjecutaArchivo(FuncionesGenerales.DevuelveCadenaRecurso("CanalOficial"));
                descargada = false;
            }
            else
            {
                FuncionesGenerales.LogExit("exito");
                descargada = true;
            }
            Cliente.Dispose();
            Close();
        }
    }
}
