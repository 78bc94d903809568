// Sustituto de iText (iText.IO.Image): datos de imagen. Los JPEG se incrustan tal cual (DCTDecode,
// con su perfil ICC y CMYK de Adobe); PNG y BMP pasan por PDFsharp; lo que PDFsharp no admite
// (TIFF, GIF, PNG de 16 bits o de 1 bit…) se convierte antes a PNG con Magick.NET.

using System.Text;
using ImageMagick;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Advanced;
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
            if (Bytes[0] == 0xFF && Bytes[1] == 0xD8) return Jpeg(documento);
            try
            {
                return new PdfImage(documento, XImage.FromStream(new MemoryStream(Bytes)));
            }
            catch (InvalidOperationException)
            {
                using MagickImage magick = new(Bytes);
                magick.ColorSpace = ColorSpace.sRGB;
                return new PdfImage(documento, XImage.FromStream(new MemoryStream(magick.ToByteArray(magick.HasAlpha ? MagickFormat.Png32 : MagickFormat.Png24))));
            }
        }

        /// <summary>El JPEG sin tocar: tamaño y componentes del SOF, perfil ICC de los APP2 y CMYK invertido de Adobe (APP14).</summary>
        private PS.PdfDictionary Jpeg(PS.PdfDocument documento)
        {
            int ancho = 0, alto = 0, componentes = 0;
            bool adobe = false;
            MemoryStream icc = new();
            for (int i = 2; i + 9 < Bytes.Length && Bytes[i] == 0xFF; i += 2 + (Bytes[i + 2] << 8 | Bytes[i + 3]))
            {
                int marca = Bytes[i + 1], largo = Bytes[i + 2] << 8 | Bytes[i + 3];
                if (marca >= 0xC0 && marca <= 0xCF && marca != 0xC4 && marca != 0xC8 && marca != 0xCC)
                {
                    (alto, ancho, componentes) = (Bytes[i + 5] << 8 | Bytes[i + 6], Bytes[i + 7] << 8 | Bytes[i + 8], Bytes[i + 9]);
                    break;
                }
                if (marca == 0xEE && Encoding.ASCII.GetString(Bytes, i + 4, 5) == "Adobe") adobe = true;
                if (marca == 0xE2 && Encoding.ASCII.GetString(Bytes, i + 4, 11) == "ICC_PROFILE") icc.Write(Bytes, i + 18, largo - 16);
            }
            string espacio = componentes == 1 ? "/DeviceGray" : componentes == 3 ? "/DeviceRGB" : "/DeviceCMYK";
            PS.PdfDictionary imagen = new(documento);
            imagen.Elements.SetName("/Type", "/XObject");
            imagen.Elements.SetName("/Subtype", "/Image");
            imagen.Elements.SetInteger("/Width", ancho);
            imagen.Elements.SetInteger("/Height", alto);
            imagen.Elements.SetInteger("/BitsPerComponent", 8);
            imagen.Elements.SetName("/Filter", "/DCTDecode");
            imagen.Elements.SetName("/ColorSpace", espacio);
            if (icc.Length > 0)
            {
                PS.PdfDictionary perfil = new(documento);
                perfil.Elements.SetInteger("/N", componentes);
                perfil.Elements.SetName("/Alternate", espacio);
                perfil.CreateStream(icc.ToArray());
                perfil.Stream.Zip();
                documento.Internals.AddObject(perfil);
                imagen.Elements["/ColorSpace"] = new PS.PdfArray(documento, new PS.PdfName("/ICCBased"), perfil.Reference);
            }
            if (adobe && componentes == 4) imagen.Elements["/Decode"] = new PS.PdfArray(documento, [.. Enumerable.Repeat<PS.PdfItem[]>([new PS.PdfInteger(1), new PS.PdfInteger(0)], 4).SelectMany(p => p)]);
            imagen.CreateStream(Bytes);
            return imagen;
        }
    }

    public sealed class ImageDataFactory
    {
        /// <summary>
        /// Unlike iText, which detects the format here and throws for an unknown one, this only
        /// keeps the bytes; a failure shows up only when the image is embedded.
        /// </summary>
        public static ImageData Create(byte[] bytes) => new(bytes);

        public static ImageData Create(string filename) => new(File.ReadAllBytes(filename));
    }
}
