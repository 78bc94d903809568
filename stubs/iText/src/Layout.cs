// Sustituto de iText (iText.Layout y sus espacios Element, Properties y Layout; iText.Commons.Utils):
// imágenes y párrafos de una línea en posición fija, dibujados al momento en el flujo abierto de la
// página, como hace PdfCanvas. Métricas de Helvetica de PdfPig.

using iText.IO.Image;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace iText.Layout
{
    public class Document(PdfDocument pdfDoc)
    {
        /// <summary>Página del elemento; sin número, la 1 (creada en A4 si el documento no tiene páginas).</summary>
        private PdfPage Pagina(int numero)
        {
            if (pdfDoc.GetNumberOfPages() == 0) pdfDoc.AddNewPage(PageSize.A4);
            return pdfDoc.GetPage(numero);
        }

        public Document Add(Image image)
        {
            new PdfCanvas(Pagina(image.NumeroPagina)).AddXObjectFittedIntoRectangle(image.GetXObject(), new Rectangle(image.Izquierda, image.Abajo, image.Ancho, image.Alto));
            return this;
        }

        public Document Add(IBlockElement element)
        {
            ((Paragraph)element).Dibuja(Pagina(((Paragraph)element).NumeroPagina));
            return this;
        }

        public void Close() => pdfDoc.Close();
    }
}

namespace iText.Layout.Element
{
    public interface IBlockElement { }

    public interface ILeafElement { }

    public class Image(ImageData img) : ILeafElement
    {
        internal int NumeroPagina = 1;
        internal float Izquierda, Abajo, Ancho, Alto;

        public Image ScaleAbsolute(float width, float height)
        {
            (Ancho, Alto) = (width, height);
            return this;
        }

        public Image SetFixedPosition(float left, float bottom) => SetFixedPosition(1, left, bottom);

        public Image SetFixedPosition(int pageNumber, float left, float bottom)
        {
            (NumeroPagina, Izquierda, Abajo) = (pageNumber, left, bottom);
            return this;
        }

        public PdfXObject GetXObject() => new PdfImageXObject(img);
    }

    public class Paragraph : IBlockElement
    {
        internal int NumeroPagina = 1;
        private float Izquierda, Abajo, Ancho, Tamano = 12;
        private double Angulo;
        private TextAlignment? Alineacion;
        private string Texto = "";

        public Paragraph Add(string text)
        {
            Texto += text;
            return this;
        }

        public Paragraph SetFontSize(float fontSize)
        {
            Tamano = fontSize;
            return this;
        }

        public Paragraph SetTextAlignment(TextAlignment? alignment)
        {
            Alineacion = alignment;
            return this;
        }

        public Paragraph SetFixedPosition(float left, float bottom, float width) => SetFixedPosition(1, left, bottom, width);

        public Paragraph SetFixedPosition(int pageNumber, float left, float bottom, float width)
        {
            (NumeroPagina, Izquierda, Abajo, Ancho) = (pageNumber, left, bottom, width);
            return this;
        }

        public Paragraph SetRotationAngle(double radAngle)
        {
            Angulo = radAngle;
            return this;
        }

        /// <summary>Una línea en Helvetica, sin color propio (toma el de relleno vigente).</summary>
        internal void Dibuja(PdfPage pagina)
        {
            throw new NotImplementedException();
        }
    }
}

namespace iText.Layout.Properties
{
    public enum TextAlignment
    {
        LEFT,
        CENTER,
        RIGHT,
        JUSTIFIED,
        JUSTIFIED_ALL
    }
}

namespace iText.Layout.Layout
{
    public class LayoutResult { }
}

namespace iText.Commons.Utils
{
    public static class JavaUtil { }
}
