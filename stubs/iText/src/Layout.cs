// Sustituto de iText (iText.Layout y sus espacios Element, Properties y Layout; iText.Commons.Utils):
// imágenes y párrafos de una línea en posición fija, dibujados al momento en el flujo abierto de la
// página, como hace PdfCanvas. Métricas de Helvetica de PdfPig.

using System.Text;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;
using iText.Layout.Element;
using iText.Layout.Properties;
using UglyToad.PdfPig.Fonts.AdobeFontMetrics;
using WinAnsiEncoding = UglyToad.PdfPig.Fonts.Encodings.WinAnsiEncoding;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using PS = PdfSharp.Pdf;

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

        /// <summary>
        /// Only a Paragraph can be added here; any other block element fails the cast, whereas
        /// iText lays out any block element.
        /// </summary>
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
        /// <summary>
        /// Width and height stay 0 until ScaleAbsolute is called, so an image added without it is
        /// drawn with no size, while iText would use the image's own size; it is also always placed
        /// at its fixed position, by default on page 1.
        /// </summary>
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
        private Color ColorFuente;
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

        public Paragraph SetFontColor(Color fontColor)
        {
            ColorFuente = fontColor;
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

        /// <summary>Una línea en Helvetica, en su color o, sin él, en el de relleno vigente.</summary>
        internal void Dibuja(PdfPage pagina)
        {
            AdobeFontMetrics metricas = Standard14.GetAdobeFontMetrics(Standard14Font.Helvetica);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            byte[] codigos = Encoding.GetEncoding(1252).GetBytes(Texto);
            double anchoTexto = codigos.Sum(c => metricas.CharacterMetrics.TryGetValue(WinAnsiEncoding.Instance.GetName(c), out var m) ? m.Width.X : 0) * Tamano / 1000;
            // JUSTIFIED and JUSTIFIED_ALL fall into the left-aligned case, and the text is never
            // wrapped to the width, whereas iText justifies and breaks lines.
            double x = (Alineacion == TextAlignment.CENTER ? 0.5 : Alineacion == TextAlignment.RIGHT ? 1 : 0) * (Ancho - anchoTexto);
            double y = 4 + (-metricas.Descender + (metricas.Ascender - metricas.Descender) * 0.175) * Tamano / 1000;
            string texto = Encoding.Latin1.GetString(codigos).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            if (!pagina.Documento.Recursos.TryGetValue(typeof(Paragraph), out PS.PdfDictionary fuente))
            {
                pagina.Documento.Recursos[typeof(Paragraph)] = fuente = new PS.PdfDictionary(pagina.Documento.Doc);
                fuente.Elements.SetName("/Type", "/Font");
                fuente.Elements.SetName("/Subtype", "/Type1");
                fuente.Elements.SetName("/BaseFont", "/Helvetica");
                fuente.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            }
            string nombre = pagina.Recurso("/Font", fuente);
            double cos = Math.Cos(Angulo), sin = Math.Sin(Angulo);
            string color = ColorFuente == null ? "" : $"{ColorFuente.Componentes[0]} {ColorFuente.Componentes[1]} {ColorFuente.Componentes[2]} rg ";
            pagina.Escribe($"q {color}{cos} {sin} {-sin} {cos} {Izquierda} {Abajo} cm BT {nombre} {Tamano} Tf {x} {y} Td ({texto}) Tj ET Q");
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
