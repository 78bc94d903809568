using System.Globalization;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Medida guardada en puntos (72 pt = 1 pulgada = 25,4 mm). Las conversiones a double son en puntos
    /// en ambos sentidos; en el XML sólo se guarda Point.
    /// </summary>
    public struct XUnit
    {
        #region Propiedades
        public static readonly XUnit Zero = new XUnit(0);

        /// <summary>
        /// Valor en puntos; es lo que se guarda en el XML.
        /// </summary>
        public double Point { get; set; }
        public double Inch => Point / PuntosPorUnidad(XGraphicsUnit.Inch);
        public double Millimeter => Point / PuntosPorUnidad(XGraphicsUnit.Millimeter);
        public double Centimeter => Point / PuntosPorUnidad(XGraphicsUnit.Centimeter);
        #endregion

        #region Constructores
        public XUnit(double point)
        {
            Point = point;
        }

        public static XUnit FromPoint(double Valor) { return new XUnit(Valor); }
        public static XUnit FromInch(double Valor) { return new XUnit(Valor * PuntosPorUnidad(XGraphicsUnit.Inch)); }
        public static XUnit FromMillimeter(double Valor) { return new XUnit(Valor * PuntosPorUnidad(XGraphicsUnit.Millimeter)); }

        public static implicit operator XUnit(double Puntos) { return new XUnit(Puntos); }
        public static implicit operator double(XUnit Valor) { return Valor.Point; }
        #endregion

        #region Metodos
        /// <summary>
        /// Puntos que tiene una unidad de cada medida; Presentation no tiene factor.
        /// </summary>
        private static double PuntosPorUnidad(XGraphicsUnit Unidad)
        {
            return Unidad switch
            {
                XGraphicsUnit.Point => 1,
                XGraphicsUnit.Inch => 72,
                XGraphicsUnit.Millimeter => 72 / 25.4,
                XGraphicsUnit.Centimeter => 72 / 2.54,
                _ => throw new ArgumentException(Unidad.ToString()),
            };
        }

        private static XGraphicsUnit UnidadGrafica(TiposGenerales.TiposUnidades Unidad)
        {
            return Unidad switch
            {
                TiposGenerales.TiposUnidades.mm => XGraphicsUnit.Millimeter,
                TiposGenerales.TiposUnidades.inch => XGraphicsUnit.Inch,
                _ => XGraphicsUnit.Point,
            };
        }

        /// <summary>
        /// Compara en milímetros con 2 decimales.
        /// </summary>
        public bool IsEqualMM(XUnit Valor) { return RedondeaMM() == Valor.RedondeaMM(); }
        public bool IsGreaterMM(XUnit Valor) { return RedondeaMM() > Valor.RedondeaMM(); }

        public double RedondeaMM() { return Math.Round(Millimeter, 2); }
        public double RedondeaPt() { return Math.Round(Point, 2); }
        public double RedondeaInch() { return Math.Round(Inch, 2); }

        /// <summary>
        /// Texto para una caja de texto, en el sistema métrico del programa.
        /// </summary>
        public string DevuelveValorXUnitAString()
        {
            return DevuelveValorXUnitAString(ConfiguracionPrograma.SistemaMetrico, false, false);
        }

        public string DevuelveValorXUnitAString(bool MostrarUnidad, bool SaltoLinea)
        {
            return DevuelveValorXUnitAString(ConfiguracionPrograma.SistemaMetrico, MostrarUnidad, SaltoLinea);
        }

        /// <summary>
        /// Valor en la unidad con 2 decimales y '.' como separador, sin espacios (las plantillas
        /// avanzadas parten el texto por los espacios); la unidad y el salto de línea son opcionales.
        /// </summary>
        public string DevuelveValorXUnitAString(TiposGenerales.TiposUnidades Unidad, bool MostrarUnidad, bool SaltoLinea)
        {
            return FuncionesGenerales.DevuelveValorDobleAString(Math.Round(Point / PuntosPorUnidad(UnidadGrafica(Unidad)), 2))
                + (MostrarUnidad ? Unidad.ToString() : string.Empty)
                + (SaltoLinea ? Environment.NewLine : string.Empty);
        }

        public static XUnit DevuelveValorStringAXUnit(string Texto)
        {
            return DevuelveValorStringAXUnit(Texto, ConfiguracionPrograma.SistemaMetrico);
        }

        /// <summary>
        /// Inverso de DevuelveValorXUnitAString. Se llama en cada TextChanged, así que un texto vacío o a
        /// medio escribir da cero en vez de fallar.
        /// </summary>
        public static XUnit DevuelveValorStringAXUnit(string Texto, TiposGenerales.TiposUnidades Unidad)
        {
            double.TryParse(Texto.Replace('.', CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]), out double Valor);
            return new XUnit(Valor * PuntosPorUnidad(UnidadGrafica(Unidad)));
        }
        #endregion
    }
}
