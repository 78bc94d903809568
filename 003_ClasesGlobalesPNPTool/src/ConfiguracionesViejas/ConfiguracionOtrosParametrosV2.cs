/*
 * Second-generation XML settings: the V1 fields plus a colorspace and a color profile. The profile
 * is not serialized; the constructor rebuilds it, and CopiardeV1 rebuilds it when upgrading from
 * V1.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;
using ImageMagick;
using System.Xml.Serialization;
using static ClasesGlobalesPNPTool.EspacioProyecto.ConfiguracionOtrosParametrosVActual;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas {
    [XmlRoot("Configuracion_OtrosParametrosV2")]
    public class ConfiguracionOtrosParametrosV2 {
        public TiposRutasImagenes TipoRutaImagenes { get; set; }
        public TipoSalidaPdf PdfPorSeparados { get; set; }
        public int PdfPorSeparadosTamano { get; set; }
        public bool GenerarIDFichero { get; set; }
        public string IDFichero_Semilla { get; set; }
        public TiposCompresion ComprimirArchivo { get; set; }

        public ColorspaceProyecto Colorspace { get; set; }
        /// <summary>
        /// XmlIgnore keeps the profile out of the XML, so after loading it holds whatever the
        /// parameterless constructor built.
        /// </summary>
        [XmlIgnore()]
        public ColorProfile PefilDeColor { get; set; }

        public ConfiguracionOtrosParametrosV2() {
            TipoRutaImagenes = TiposRutasImagenes.Relativas;
            PdfPorSeparados = TipoSalidaPdf.Solo1;
            PdfPorSeparadosTamano = 0;
            GenerarIDFichero = false;
            IDFichero_Semilla = string.Empty;
            ComprimirArchivo = TiposCompresion.SinComprimir;
            Colorspace = ColorspaceProyecto.RGB;
            // The profile comes from the file at RutaIcc joined to PerfilCMYKDefecto, so building
            // this object depends on that file being readable.
            PefilDeColor = new ColorProfile(ConfiguracionPrograma.RutaIcc + ConfiguracionPrograma.PerfilCMYKDefecto);
        }

        /// <summary>
        /// Copies the six fields V1 shares with V2, then sets the two fields V1 lacks to the same
        /// defaults the constructor uses. Example: a V1 with Relativas paths and no compression
        /// becomes a V2 with those values, RGB colorspace and the default profile.
        /// </summary>
        public void CopiardeV1(ConfiguracionOtrosParametros ConfiguracionEntrada) {
            TipoRutaImagenes = ConfiguracionEntrada.TipoRutaImagenes;
            PdfPorSeparados = ConfiguracionEntrada.PdfPorSeparados;
            PdfPorSeparadosTamano = ConfiguracionEntrada.PdfPorSeparadosTamano;
            GenerarIDFichero = ConfiguracionEntrada.GenerarIDFichero;
            IDFichero_Semilla = ConfiguracionEntrada.IDFichero_Semilla;
            ComprimirArchivo = ConfiguracionEntrada.ComprimirArchivo;

            Colorspace = ColorspaceProyecto.RGB;
            PefilDeColor = new ColorProfile(ConfiguracionPrograma.RutaIcc + ConfiguracionPrograma.PerfilCMYKDefecto);
        }
    }
}
