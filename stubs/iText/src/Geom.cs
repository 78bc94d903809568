// Sustituto de iText (iText.Kernel.Geom, iText.Kernel.Colors, iText.Kernel.Exceptions): rectángulos,
// tamaños de página, transformaciones afines, colores RGB y excepciones, escritos a mano.

namespace iText.Kernel.Geom
{
    /// <summary>
    /// Only the top-level class under iText.Kernel.Geom that the code below uses.
    /// </summary>
    public class Rectangle(float x, float y, float width, float height)
    {
        public float GetX() => x;
        public float GetY() => y;
        public float GetWidth() => width;
        public float GetHeight() => height;
        public float GetLeft() => x;
        public float GetRight() => x + width;
        public float GetBottom() => y;
        public float GetTop() => y + height;
    }

    public class PageSize(float width, float height) : Rectangle(0, 0, width, height)
    {
        internal static readonly PageSize A4 = new(595, 842);
    }

    /// <summary>Matriz [m00 m10 m01 m11 m02 m12], la misma que "a b c d e f" de PDF.</summary>
    public class AffineTransform
    {
        private double m00 = 1, m10, m01, m11 = 1, m02, m12;

        public static AffineTransform GetTranslateInstance(double tx, double ty) => new() { m02 = tx, m12 = ty };

        public static AffineTransform GetScaleInstance(double sx, double sy) => new() { m00 = sx, m11 = sy };

        public static AffineTransform GetRotateInstance(double angulo)
        {
            // Sine and cosine are cut to float precision before they are stored, while iText works
            // out the rotation in double.
            float cos = (float)Math.Cos(angulo), sin = (float)Math.Sin(angulo);
            if (Math.Abs(cos) < 1e-10) cos = 0;
            if (Math.Abs(sin) < 1e-10) sin = 0;
            return new() { m00 = cos, m10 = sin, m01 = -sin, m11 = cos };
        }

        public static AffineTransform GetRotateInstance(double angulo, double x, double y)
        {
            AffineTransform t = GetTranslateInstance(x, y);
            t.Concatenate(GetRotateInstance(angulo));
            t.Concatenate(GetTranslateInstance(-x, -y));
            return t;
        }

        /// <summary>this = this × t: t se aplica primero.</summary>
        public void Concatenate(AffineTransform t)
        {
            (m00, m10, m01, m11, m02, m12) = (m00 * t.m00 + m01 * t.m10, m10 * t.m00 + m11 * t.m10,
                m00 * t.m01 + m01 * t.m11, m10 * t.m01 + m11 * t.m11,
                m00 * t.m02 + m01 * t.m12 + m02, m10 * t.m02 + m11 * t.m12 + m12);
        }

        public void GetMatrix(float[] m)
        {
            m[0] = (float)m00; m[1] = (float)m10; m[2] = (float)m01; m[3] = (float)m11; m[4] = (float)m02; m[5] = (float)m12;
        }
    }
}

namespace iText.Kernel.Colors
{
    public class Color
    {
        internal float[] Componentes;
    }

    public class DeviceRgb : Color
    {
        public DeviceRgb(int r, int g, int b)
        {
            Componentes = [Math.Clamp(r, 0, 255) / 255f, Math.Clamp(g, 0, 255) / 255f, Math.Clamp(b, 0, 255) / 255f];
        }
    }
}

namespace iText.Kernel.Exceptions
{
    public class PdfException(string mensaje, Exception causa = null) : Exception(mensaje, causa);

    public class BadPasswordException(string mensaje, Exception causa = null) : PdfException(mensaje, causa);
}
