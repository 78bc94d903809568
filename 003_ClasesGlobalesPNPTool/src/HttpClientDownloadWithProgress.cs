using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace ClasesGlobalesPNPTool
{
    /// <summary>
    /// Descarga un fichero con HttpClient y avisa del avance con ProgressChanged.
    /// </summary>
    public class HttpClientDownloadWithProgress : IDisposable
    {
        private readonly string UrlDescarga;
        private readonly string RutaDestino;
        private readonly HttpClient Cliente;

        /// <summary>
        /// (tamaño total, bytes descargados, porcentaje). El total y el porcentaje son null si el
        /// servidor no da el tamaño.
        /// </summary>
        public event Action<long?, long, double?> ProgressChanged;

        /// <summary>
        /// Vacía si la descarga terminó bien; si no, el mensaje del error.
        /// </summary>
        public string StringSalida { get; private set; }

        #region constructores

        public HttpClientDownloadWithProgress(string UrlEntrada, string RutaDestinoEntrada)
        {
            UrlDescarga = UrlEntrada;
            RutaDestino = RutaDestinoEntrada;
            Cliente = new HttpClient();
            StringSalida = string.Empty;
        }

        #endregion constructores

        #region descarga

        /// <summary>
        /// No lanza excepciones: un error queda en StringSalida.
        /// </summary>
        public async Task StartDownload()
        {
            try
            {
                using HttpResponseMessage Respuesta = await Cliente.GetAsync(UrlDescarga, HttpCompletionOption.ResponseHeadersRead);
                Respuesta.EnsureSuccessStatusCode();
                long? Total = Respuesta.Content.Headers.ContentLength;

                using Stream Origen = await Respuesta.Content.ReadAsStreamAsync();
                using FileStream Destino = new(RutaDestino, FileMode.Create, FileAccess.Write);
                byte[] Bufer = new byte[81920];
                long Descargados = 0;
                int Leidos;
                while ((Leidos = await Origen.ReadAsync(Bufer)) > 0)
                {
                    await Destino.WriteAsync(Bufer.AsMemory(0, Leidos));
                    Descargados += Leidos;
                    ProgressChanged?.Invoke(Total, Descargados, Total > 0 ? Math.Round(100.0 * Descargados / Total.Value, 2) : null);
                }
            }
            catch (Exception ex)
            {
                StringSalida = ex.Message;
            }
        }

        public void Dispose()
        {
            Cliente.Dispose();
        }

        #endregion descarga
    }
}
