// Sustituto de iText (iText.IO.Image): datos de imagen. Los JPEG se incrustan tal cual (DCTDecode,
// con su perfil ICC y CMYK de Adobe); PNG y BMP pasan por PDFsharp; TIFF, GIF y demás se
// convierten antes a PNG con Magick.NET.

using PS = PdfSharp.Pdf;

namespace iText.IO.Image
{
    public class ImageData
    {
        internal readonly byte[] Bytes;

        internal ImageData(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal PS.PdfDictionary Incrusta(PS.PdfDocument documento)
        {
            throw new NotImplementedException();
        }
    }

    public sealed class ImageDataFactory
    {
        public static ImageData Create(byte[] bytes) => new(bytes);

        public static ImageData Create(string filename) => new(File.ReadAllBytes(filename));
    }
}
