using System.Diagnostics;
using System.Net.Http;
using System.Text;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase encargada de la comunicación analítica.
    /// </summary>
    public class AnaliticaFenlarix
    {
        /// <summary>
        /// Enumerado de las acciones que se darán.
        /// </summary>
        public enum TiposAcciones
        {
            AbrirPrograma,
            CrearPDFFenlarix,
            CrearPDFNoFenlarix,
            CreaMazoPersonalizado,
            CreaMazoPersonalizadoDeportes
        }
        /// <summary>
        /// Devuelve un string con el código de la acción
        /// </summary>
        /// <param name="AccionEntrada">Enumerado con la acción</param>
        /// <returns>Cadena con el código de la acción</returns>
        private static string MapeaAccion(TiposAcciones AccionEntrada)
        {
            // These codes are what the receiving service sees; their order differs from the enum
            // order, so reordering the enum does not change them but editing this map does.
            return AccionEntrada switch
            {
                TiposAcciones.AbrirPrograma => "0",
                TiposAcciones.CrearPDFNoFenlarix => "1",
                TiposAcciones.CrearPDFFenlarix => "2",
                TiposAcciones.CreaMazoPersonalizado => "3",
                TiposAcciones.CreaMazoPersonalizadoDeportes => "4",
                _ => "0",
            };
        }
        /// <summary>
        /// Método que se encarga de enviar una analítica, pero antes determina si se puede enviar la analítica
        /// </summary>
        /// <param name="accion">Tipo de acción de la analítica</param>
        /// <returns>Devuelve el resultado de la comunicación; si está en depuración o la opción de envío no está activada devuelve null</returns>
        public static async Task<HttpResponseMessage?> EnviaDatosAnaliticos(TiposAcciones accion)
        {
            // Nothing is sent while a debugger is attached or when the user has turned analytics
            // off; callers must accept a null result.
            if (Debugger.IsAttached || !ConfiguracionesActuales.ConfiguracionPrograma.EnvioAnalitica)
            {
                return null;
            }
            else
            {
                const string Token = "YOUR_ANALYTICS_TOKEN";
                const string URLBase = "https://pnp.analitica.example";
                // A new client per call; the caller owns the returned response.
                var client = new HttpClient
                {
                    BaseAddress = new Uri(URLBase)
                };
                var consulta = new StringBuilder("?token=")
                    .Append(Token);
                consulta.Append("&pais=").Append(Uri.EscapeDataString(ConfiguracionesActuales.ConfiguracionPrograma.Pais));
                consulta.Append("&idioma=").Append(Uri.EscapeDataString(ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma.ToString()));
                // Only the part of the version before the first hyphen is kept, and then its last
                // character is dropped; a version string of length zero there would throw.
                string Version = ConfiguracionesActuales.ConfiguracionPrograma.VersionPrograma.Split('-')[0];
                consulta.Append("&version=").Append(Uri.EscapeDataString(Version[..^1]));//Se elimina el último carácter de la versión
                consulta.Append("&accion=").Append(Uri.EscapeDataString(MapeaAccion(accion)));
                //Esperamos la respuesta y la devolvemos.
                return await client.GetAsync(consulta.ToString());
            }
        }
    }
}
