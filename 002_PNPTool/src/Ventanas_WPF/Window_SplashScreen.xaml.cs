/*
 * Splash window that animates a progress bar during startup and then runs the startup checks
 * before closing. Once the content is rendered, a DispatcherTimer ticks every 5 ms. Each tick
 * advances the bar, and after more than 1300 ms it hands over to CierraSplash. That method stops
 * the timer, opens the settings file, checks the blacklist and downloads updates. It shuts the
 * application down on a blacklist error and shows the news window when updates were pending.
 */
using ClasesGlobalesPNPTool;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PNPTool.Properties;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using ClasesGlobalesPNPTool.Models;
using System.Threading.Tasks;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_SplashScreen.xaml
    /// </summary>
    public partial class Window_SplashScreen
    {
        private readonly DispatcherTimer dispatcherTimer;
        private readonly DateTime Inicio;
        public Window_SplashScreen()
        {
            ClasesGlobalesPNPTool.FuncionesGenerales.LogEnter(null, true);
            InitializeComponent();
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(5);
            Inicio = System.DateTime.Now;
            ClasesGlobalesPNPTool.FuncionesGenerales.LogExit(null, true);
        }

        /// <summary>
        /// Se activa el Dispatcher para que salte el código periódicamente en porciones de milisegundos
        /// </summary>
        private void Window_OnContentRendered(object sender, EventArgs e)
        {
            dispatcherTimer.Start();
        }

        /// <summary>
        /// On a blacklist error, returns that error with the pending flag false. Otherwise it keeps
        /// only the pending flag of the download result and pairs it with a new Error.
        /// </summary>
        private static async Task<(Error e, bool ActulizPendientes)> CompruebaActualizaciones()
        {
            FicherosXML.AbrirXMLAPPSettings_V2();
            Error e = await FuncionesGenerales.CompruebaListaNegra();
            if (e.HayError)
            {
                Dialogos.DialogoAviso(e.Message);
                return (e, false);
            }
            (Error, bool ActulizPendientes) ActulizPendientes = await Actualizaciones.DescargaActualizacion();
            return (new Error(), ActulizPendientes.Item2);
        }

        private void ActualizaBarraProgreso(int valor)
        {
            // The bar only signals activity: once it reaches one below Maximum it restarts from 0,
            // so it loops rather than tracking real progress.
            BarraProgreso.Value += valor;
            if (BarraProgreso.Value >= (BarraProgreso.Maximum - 1))
            {
                BarraProgreso.Value = 0;
            }
        }
        /// <summary>
        /// Transcurridos 1300MSegs se cierra el SplashScreen
        /// </summary>
        private async System.Threading.Tasks.Task CierraSplash()
        {
            ClasesGlobalesPNPTool.FuncionesGenerales.LogEnter(null, true);
            // Stopping the timer before the first await keeps later ticks from entering
            // CierraSplash again while the update check runs.
            dispatcherTimer.Stop();

            var Final = await CompruebaActualizaciones();

            if (Final.Item1.HayError)
            {
                FuncionesGenerales.LogExit("Application.Current.Shutdown", true);
                Application.Current.Shutdown();
            }

            if (Final.ActulizPendientes)
            {
                // The news window is skipped while a debugger is attached; when shown it is modal,
                // so the splash stays open until it is dismissed.
                if (!System.Diagnostics.Debugger.IsAttached)
                {
                    Window layoutWindow = new Window_News
                    {
                        Owner = this
                    };
                    layoutWindow.ShowDialog();
                }

            }
            ClasesGlobalesPNPTool.FuncionesGenerales.LogExit("Ok", true);
            Close();
        }
        /// <summary>
        /// Avanza la barra de progreso y cierra el splash pasados 1300 milisegundos
        /// </summary>
        private async void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Elapsed time is measured from Inicio, so closing depends on clock time rather than
            // on how many ticks have run.
            int milisecondsTimerWasHit = (int)(DateTime.Now - Inicio).TotalMilliseconds;

            ActualizaBarraProgreso(5);
            if (milisecondsTimerWasHit > 1300)
            {
                await CierraSplash();
            }
        }
    }
}
