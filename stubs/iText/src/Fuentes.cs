// Sustituto de iText (iText.Kernel.Font, iText.IO.Font.Constants): fuentes. El proyecto guarda la
// fuente pero nunca dibuja con ella; el texto de Paragraph va en Helvetica (métricas de PdfPig).

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal readonly string Nombre;

        internal PdfFont(string nombre)
        {
            Nombre = nombre;
        }
    }

    public static class PdfFontFactory
    {
        public enum EmbeddingStrategy
        {
            FORCE_EMBEDDED,
            FORCE_NOT_EMBEDDED,
            PREFER_EMBEDDED,
            PREFER_NOT_EMBEDDED
        }

        public static PdfFont CreateFont(string fontProgram) => new(fontProgram);

        public static PdfFont CreateFont(string fontProgram, string encoding, EmbeddingStrategy embeddingStrategy) => new(fontProgram);
    }
}

namespace iText.IO.Font.Constants
{
    public static class StandardFonts
    {
        public const string HELVETICA = "Helvetica";
    }
}
