// Sustituto de iText (iText.Kernel.Pdf.Xobject): objetos externos de imagen y de formulario.
// Escritura: diccionarios de PDFsharp hechos a mano (formulario copiado de una página) o incrustados
// desde ImageData. Lectura: imágenes de una página tal como las da PdfPig.

using iText.IO.Image;
using iText.Kernel.Geom;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Tokens;
using PS = PdfSharp.Pdf;

namespace iText.Kernel.Pdf.Xobject
{
    public abstract class PdfXObject
    {
        /// <summary>Lo que se lleva al rectángulo de destino: el cuadrado unidad en las imágenes, la BBox en los formularios.</summary>
        internal virtual Rectangle Caja => new(0, 0, 1, 1);

        internal abstract PS.PdfDictionary Objeto(PdfDocument documento);
    }

    /// <summary>Copia del contenido de una página en el momento de crearla, con BBox = CropBox (o MediaBox).</summary>
    public class PdfFormXObject : PdfXObject
    {
        private readonly PS.PdfDictionary Formulario;
        private readonly Rectangle BBox;

        public PdfFormXObject(PdfPage page)
        {
            PS.PdfPage pagina = page.Pagina;
            PS.PdfRectangle caja = pagina.Elements.ContainsKey("/CropBox") ? pagina.CropBox : pagina.MediaBox;
            BBox = PdfPage.ARectangulo(caja);
            Formulario = new PS.PdfDictionary(page.Documento.Doc);
            Formulario.Elements.SetName("/Type", "/XObject");
            Formulario.Elements.SetName("/Subtype", "/Form");
            Formulario.Elements["/BBox"] = caja;
            Formulario.Elements["/Resources"] = pagina.Resources.Clone();
            Formulario.CreateStream(page.Contenido());
            Formulario.Stream.Zip();
        }

        internal override Rectangle Caja => BBox;

        internal override PS.PdfDictionary Objeto(PdfDocument documento) => Formulario;
    }

    public class PdfImageXObject : PdfXObject
    {
        private readonly ImageData Datos;
        private readonly IPdfImage Leida;

        internal PdfImageXObject(ImageData datos)
        {
            Datos = datos;
        }

        internal PdfImageXObject(IPdfImage leida)
        {
            Leida = leida;
        }

        /// <summary>Una sola copia de cada imagen por documento.</summary>
        internal override PS.PdfDictionary Objeto(PdfDocument documento)
        {
            if (!documento.Recursos.TryGetValue(Datos, out PS.PdfDictionary imagen))
                documento.Recursos[Datos] = imagen = Datos.Incrusta(documento.Doc);
            return imagen;
        }

        /// <summary>JPEG, JPEG 2000 y JBIG2 tal cual; el resto descodificado a PNG.</summary>
        public byte[] GetImageBytes()
        {
            if (IdentifyImageFileExtension() != "png") return [.. Leida.RawBytes];
            if (Leida.TryGetPng(out byte[] png)) return png;
            throw new NotSupportedException("Imagen no convertible a PNG");
        }

        public string IdentifyImageFileExtension()
        {
            string filtro = Leida.ImageDictionary.TryGet(NameToken.Filter, out IToken f) ? f.ToString() : "";
            return filtro.Contains("DCTDecode") ? "jpg" : filtro.Contains("JPXDecode") ? "jp2" : filtro.Contains("JBIG2Decode") ? "jbig2" : "png";
        }
    }
}
