/*
 * Defines small two-axis point types: one over XUnit and others over int, double, float and uint.
 * Each has a zero constructor, a constructor from two values and a copy constructor. The XUnit and
 * double points can add one value to both axes, and the XUnit and int points can test two points
 * for equality.
 */
namespace ClasesGlobalesPNPTool.Tipos.PuntosXY
{
    public class PuntoXUnit
    {
        public XUnit X { get; set; }

        public XUnit Y { get; set; }

        public PuntoXUnit()
        {
            X = new XUnit(0);
            Y = new XUnit(0);
        }

        public PuntoXUnit(XUnit XEntrada, XUnit YEntrada)
        {
            X = new XUnit(XEntrada);
            Y = new XUnit(YEntrada);
        }

        public PuntoXUnit(PuntoXUnit XUnitEntrada)
        {
            X = new XUnit(XUnitEntrada.X);
            Y = new XUnit(XUnitEntrada.Y);
        }

        /// <summary>
        /// Compara ambos valores y los devuelve con una precisión de 2 decimales
        /// </summary>
        public bool IsEqualMM(PuntoXUnit ValorEntrada)
        {
            // Returns true only when both axes match under XUnit.IsEqualMM; Y is never compared
            // once X already differs.
            if (X.IsEqualMM(ValorEntrada.X))
            {
                if (Y.IsEqualMM(ValorEntrada.Y))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Suma a ambos ejes el valor de entrada.
        /// </summary>
        /// <param name="ValorEntrada">Punto X e Y a sumar.</param>
        public void CambiarValorAmbosEjes(XUnit ValorEntrada)
        {
            // Adds the same amount to each axis, so a point at 10 and 20 plus 3 becomes 13 and 23.
            X += ValorEntrada;
            Y += ValorEntrada;
        }
    }
    public class PuntoXY
    {
        public int X { get; set; }

        public int Y { get; set; }

        public PuntoXY()
        {
            X = 0;
            Y = 0;
        }

        public PuntoXY(int XEntrada, int YEntrada)
        {
            X = XEntrada;
            Y = YEntrada;
        }

        /// <summary>
        /// Copies the two integers, so changing either point later leaves the other as it was.
        /// </summary>
        public PuntoXY(PuntoXY XUnitEntrada)
        {
            X = XUnitEntrada.X;
            Y = XUnitEntrada.Y;
        }

        public bool EsIgual(PuntoXY XUnitEntrada)
        {
            // Compares exact integers and stops at the first differing axis: (3, 4) against (3, 5)
            // fails on Y.
            if (XUnitEntrada.X != X) { return false; }
            if (XUnitEntrada.Y != Y) { return false; }
            return true;
        }
    }

    public class PuntoXYDoble
    {
        public double X { get; set; }

        public double Y { get; set; }

        public PuntoXYDoble()
        {
            X = 0;
            Y = 0;
        }

        public PuntoXYDoble(double XEntrada, double YEntrada)
        {
            X = XEntrada;
            Y = YEntrada;
        }

        /// <summary>
        /// Copies the two doubles, so the new point does not change when the source does.
        /// </summary>
        public PuntoXYDoble(PuntoXYDoble ValorEntrada)
        {
            X = ValorEntrada.X;
            Y = ValorEntrada.Y;
        }

        /// <summary>
        /// Suma a ambos ejes el valor de entrada.
        /// </summary>
        /// <param name="ValorEntrada">Punto X e Y a sumar.</param>
        public void CambiarValorAmbosEjes(double ValorEntrada)
        {
            // A negative value shrinks both axes: (1.5, 2.0) plus -0.5 gives (1.0, 1.5).
            X += ValorEntrada;
            Y += ValorEntrada;
        }
    }


    public class PuntoXYFloat
    {
        public float X { get; set; }

        public float Y { get; set; }

        public PuntoXYFloat()
        {
            X = 0;
            Y = 0;
        }

        public PuntoXYFloat(float XEntrada, float YEntrada)
        {
            X = XEntrada;
            Y = YEntrada;
        }

        public PuntoXYFloat(PuntoXYFloat XUnitEntrada)
        {
            X = XUnitEntrada.X;
            Y = XUnitEntrada.Y;
        }
    }
    /// <summary>
    /// Uses unsigned integers, so neither axis can hold a negative value.
    /// </summary>
    public class PuntoXYUint
    {
        public uint X { get; set; }

        public uint Y { get; set; }

        public PuntoXYUint()
        {
            X = 0;
            Y = 0;
        }

        public PuntoXYUint(uint XEntrada, uint YEntrada)
        {
            X = XEntrada;
            Y = YEntrada;
        }

        public PuntoXYUint(PuntoXYUint XUnitEntrada)
        {
            X = XUnitEntrada.X;
            Y = XUnitEntrada.Y;
        }
    }
}
