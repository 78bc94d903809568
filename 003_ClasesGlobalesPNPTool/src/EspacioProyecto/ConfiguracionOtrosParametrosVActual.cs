/*
 * Holds the project's output options, which are saved as XML under the root element
 * Configuracion_OtrosParametrosVActual: image path style, how the PDF is split, file ID
 * generation, compression, colour space and colour profile. The profile itself is kept in
 * PefilDeColor, which XML serialization skips, while sPefilDeColor is a string that is serialized.
 * Copiar copies from a current instance, CopiardeV2 converts from the older V2 type, and Equals
 * compares field by field.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.ConfiguracionesViejas;
using ImageMagick;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{

    [XmlRoot("Configuracion_OtrosParametrosVActual")]
    public sealed class ConfiguracionOtrosParametrosVActual
    {
        public enum TiposRutasImagenes
        {
            Relativas, Absolutas
        }
        public enum TipoSalidaPdf
        {
            Separados, TamanoMaximo, Solo1
        }
        public enum TiposCompresion
        {
            SinComprimir, Rapida
            , [XmlEnum("ImagenAtamano")] ImagenATamano
        }
        public enum ColorspaceProyecto
        {
            RGB, CMYK
        }
        public TiposRutasImagenes TipoRutaImagenes { get; set; }
        public TipoSalidaPdf PdfPorSeparados { get; set; }
        public int PdfPorSeparadosTamano { get; set; }
        public bool GenerarIDFichero { get; set; }
        public string IDFichero_Semilla { get; set; }
        public TiposCompresion ComprimirArchivo { get; set; }
        public ColorspaceProyecto Colorspace { get; set; }

        /// <summary>
        /// Not serialized, so after reading XML this property keeps whatever profile the
        /// constructor loaded.
        /// </summary>
        [XmlIgnore]
        public ColorProfile PefilDeColor { get; set; }
        public string sPefilDeColor { get; set; }


        public ConfiguracionOtrosParametrosVActual()
        {
            TipoRutaImagenes = TiposRutasImagenes.Relativas;
            PdfPorSeparados = TipoSalidaPdf.Solo1;
            PdfPorSeparadosTamano = 0;
            GenerarIDFichero = false;
            IDFichero_Semilla = string.Empty;
            ComprimirArchivo = TiposCompresion.SinComprimir;
            Colorspace = ColorspaceProyecto.RGB;
            // Builds a Magick.NET ColorProfile from the file at RutaIcc followed by
            // PerfilCMYKDefecto, joined with no separator added. This runs on every construction,
            // including each XML deserialization.
            PefilDeColor = new ColorProfile(ConfiguracionPrograma.RutaIcc + ConfiguracionPrograma.PerfilCMYKDefecto);
            sPefilDeColor = string.Empty;
        }
        public void Copiar(ConfiguracionOtrosParametrosVActual ConfiguracionEntrada)
        {
            TipoRutaImagenes = ConfiguracionEntrada.TipoRutaImagenes;
            PdfPorSeparados = ConfiguracionEntrada.PdfPorSeparados;
            PdfPorSeparadosTamano = ConfiguracionEntrada.PdfPorSeparadosTamano;
            GenerarIDFichero = ConfiguracionEntrada.GenerarIDFichero;
            IDFichero_Semilla = ConfiguracionEntrada.IDFichero_Semilla;
            ComprimirArchivo = ConfiguracionEntrada.ComprimirArchivo;
            Colorspace = ConfiguracionEntrada.Colorspace;
            // The profile reference is assigned, so both instances share one ColorProfile object.
            PefilDeColor = ConfiguracionEntrada.PefilDeColor;
            sPefilDeColor = ConfiguracionEntrada.sPefilDeColor;
        }
        public void CopiardeV2(ConfiguracionOtrosParametrosV2 ConfiguracionEntrada)
        {
            TipoRutaImagenes = ConfiguracionEntrada.TipoRutaImagenes;
            PdfPorSeparados = ConfiguracionEntrada.PdfPorSeparados;
            PdfPorSeparadosTamano = ConfiguracionEntrada.PdfPorSeparadosTamano;
            GenerarIDFichero = ConfiguracionEntrada.GenerarIDFichero;
            IDFichero_Semilla = ConfiguracionEntrada.IDFichero_Semilla;
            ComprimirArchivo = ConfiguracionEntrada.ComprimirArchivo;
            Colorspace = ConfiguracionEntrada.Colorspace;
            PefilDeColor = ConfiguracionEntrada.PefilDeColor;
            // The string profile name is reset to empty instead of being taken from the V2 input.
            sPefilDeColor = string.Empty;
        }
        /// <summary>
        /// An overload taking this type, not an override of object.Equals, so collections and
        /// object.Equals calls do not use it.
        /// </summary>
        public bool Equals(ConfiguracionOtrosParametrosVActual ConfiguracionEntrada)
        {
            bool eigual = true;

            if (TipoRutaImagenes != ConfiguracionEntrada.TipoRutaImagenes) return false;
            if (PdfPorSeparados != ConfiguracionEntrada.PdfPorSeparados) return false;
            if (PdfPorSeparadosTamano != ConfiguracionEntrada.PdfPorSeparadosTamano) return false;
            if (GenerarIDFichero != ConfiguracionEntrada.GenerarIDFichero) return false;
            if (IDFichero_Semilla != ConfiguracionEntrada.IDFichero_Semilla) return false;
            if (ComprimirArchivo != ConfiguracionEntrada.ComprimirArchivo) return false;
            if (Colorspace != ConfiguracionEntrada.Colorspace) return false;
            // Profiles match only when both hold the very same object; two profiles loaded
            // separately from the same file count as different.
            if (!ReferenceEquals(PefilDeColor, ConfiguracionEntrada.PefilDeColor)) return false;
            if (sPefilDeColor != ConfiguracionEntrada.sPefilDeColor) return false;

            return eigual;
        }

    }

}
