// Sustituto de iText (iText.Kernel.Pdf.Canvas.PdfCanvas): escribe operadores PDF en el flujo abierto
// de la página (el mismo que usa Document), en orden de llamada. Sin XGraphics de PDFsharp, que
// abre su propio flujo entre q…Q y no deja pasar el color de relleno al texto.

using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Xobject;

namespace iText.Kernel.Pdf.Canvas
{
    public class PdfCanvas(PdfPage page)
    {
        private readonly PdfPage Pagina = page;

        private PdfCanvas Escribe(FormattableString operadores)
        {
            Pagina.Escribe(operadores);
            return this;
        }

        public PdfCanvas SaveState() => Escribe($"q");

        public PdfCanvas RestoreState() => Escribe($"Q");

        public PdfCanvas ConcatMatrix(AffineTransform transform)
        {
            float[] m = new float[6];
            transform.GetMatrix(m);
            return Escribe($"{m[0]} {m[1]} {m[2]} {m[3]} {m[4]} {m[5]} cm");
        }

        public PdfCanvas SetFillColor(Color color) => Escribe($"{color.Componentes[0]} {color.Componentes[1]} {color.Componentes[2]} rg");

        public PdfCanvas SetStrokeColor(Color color) => Escribe($"{color.Componentes[0]} {color.Componentes[1]} {color.Componentes[2]} RG");

        public PdfCanvas SetLineWidth(float lineWidth) => Escribe($"{lineWidth} w");

        public PdfCanvas MoveTo(double x, double y) => Escribe($"{x} {y} m");

        public PdfCanvas LineTo(double x, double y) => Escribe($"{x} {y} l");

        public PdfCanvas ClosePathFillStroke() => Escribe($"b");

        public PdfCanvas FillStroke() => Escribe($"B");

        public PdfCanvas Fill() => Escribe($"f");

        public PdfCanvas Circle(double x, double y, double r)
        {
            double k = r * 0.5523;
            return Escribe($"{x + r} {y} m {x + r} {y + k} {x + k} {y + r} {x} {y + r} c {x - k} {y + r} {x - r} {y + k} {x - r} {y} c {x - r} {y - k} {x - k} {y - r} {x} {y - r} c {x + k} {y - r} {x + r} {y - k} {x + r} {y} c");
        }

        public PdfCanvas Rectangle(Rectangle rectangle) => Escribe($"{rectangle.GetX()} {rectangle.GetY()} {rectangle.GetWidth()} {rectangle.GetHeight()} re");

        /// <summary>Imagen: estirada al rectángulo. Formulario: su BBox llevada al rectángulo.</summary>
        public PdfCanvas AddXObjectFittedIntoRectangle(PdfXObject xObject, Rectangle rect)
        {
            Rectangle caja = xObject.Caja;
            float sx = rect.GetWidth() / caja.GetWidth(), sy = rect.GetHeight() / caja.GetHeight();
            return Dibuja(xObject, sx, 0, 0, sy, rect.GetX() - caja.GetX() * sx, rect.GetY() - caja.GetY() * sy);
        }

        public PdfCanvas AddXObjectAt(PdfXObject xObject, float x, float y)
        {
            Rectangle caja = xObject.Caja;
            return Dibuja(xObject, 1, 0, 0, 1, x - caja.GetX(), y - caja.GetY());
        }

        public PdfCanvas AddXObject(PdfXObject xObject) => Dibuja(xObject, 1, 0, 0, 1, 0, 0);

        public PdfXObject AddImageWithTransformationMatrix(ImageData image, float a, float b, float c, float d, float e, float f)
        {
            PdfImageXObject imagen = new(image);
            Dibuja(imagen, a, b, c, d, e, f);
            return imagen;
        }

        /// <summary>q a b c d e f cm /Nombre Do Q; la matriz identidad no se escribe.</summary>
        private PdfCanvas Dibuja(PdfXObject xObject, double a, double b, double c, double d, double e, double f)
        {
            string nombre = Pagina.Recurso("/XObject", xObject.Objeto(Pagina.Documento));
            if (a == 1 && b == 0 && c == 0 && d == 1 && e == 0 && f == 0) return Escribe($"q {nombre} Do Q");
            return Escribe($"q {a} {b} {c} {d} {e} {f} cm {nombre} Do Q");
        }
    }
}
