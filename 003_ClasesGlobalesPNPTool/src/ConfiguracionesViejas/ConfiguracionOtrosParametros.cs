/*
 * Older XML settings for image path style, PDF output splitting, file ID generation and
 * compression; the constructor sets the values that any element missing from a loaded file keeps.
 */
using ClasesGlobalesPNPTool.Tipos;
using ImageMagick;
using System.Xml.Serialization;
using static ClasesGlobalesPNPTool.EspacioProyecto.ConfiguracionOtrosParametrosVActual;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas {

    /// <summary>
    /// XmlSerializer expects this element name when reading and writes it when saving, so renaming
    /// it changes which stored files this type accepts.
    /// </summary>
    [XmlRoot("Configuracion_OtrosParametros")]
    public class ConfiguracionOtrosParametros {
        public TiposRutasImagenes TipoRutaImagenes { get; set; }
        public TipoSalidaPdf PdfPorSeparados { get; set; }
        public int PdfPorSeparadosTamano { get; set; }
        public bool GenerarIDFichero { get; set; }
        public string IDFichero_Semilla { get; set; }
        public TiposCompresion ComprimirArchivo { get; set; }
        public ConfiguracionOtrosParametros() {
            TipoRutaImagenes = TiposRutasImagenes.Relativas;
            PdfPorSeparados = TipoSalidaPdf.Solo1;
            PdfPorSeparadosTamano = 0;
            GenerarIDFichero = false;
            IDFichero_Semilla = string.Empty;
            ComprimirArchivo = TiposCompresion.SinComprimir;
        }
    }
}
