using System.Windows;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Models {
    public static class Herramientas_Modelo_Local {
        /// <summary>
        /// Convierte los archivos html de los decks en txt
        /// </summary>
        public static void Herramientas_ConvertirHtmlATxt() {
            // The dialog resizes this to every selected path; each one is converted below.
            var RutaSeleccionada = new string[1];
            if (Dialogos.DialogoSeleccionarFicherosGenerales(FuncionesGenerales.DevuelveCadenaRecurso("selecciona_html"), "htm", "HTML Files|*.htm;*.html", ref RutaSeleccionada, true)) {
                // The completion dialog shows only when every conversion reports success; a
                // cancelled selection or a failed conversion ends silently.
                if (RutaSeleccionada.All(ConvertirHtmlATxt.HtmlATxt)) {
                    Dialogos.DialogoProcesoCompletado(string.Empty);
                }
            }
        }
    }
}
