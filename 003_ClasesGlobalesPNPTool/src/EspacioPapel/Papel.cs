using System.Drawing;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.EspacioPapel
{
    /// <summary>
    /// Papel de la hoja de impresión. El tamaño se guarda en vertical (X ancho, Y alto); la orientación
    /// es Horizontal y quien lo usa cambia X por Y.
    /// </summary>
    public class Papel
    {
        #region Tipos
        /// <summary>
        /// Tamaños de menor a mayor superficie y Personalizado al final. El orden es el de la lista del
        /// combo: el índice de Personalizado ha de ser su valor y el índice 9 (A3) es el de las portadas.
        /// </summary>
        public enum TiposPapel
        {
            A6, B6, A5, B5, Letter, A4, Legal, B4, Tabloid, A3, B3, A2, Personalizado
        }

        /// <summary>
        /// Papeles para calcular el grosor del lomo (ComboboxItemVolumenPapel.DevuelveVolumenPapel).
        /// </summary>
        public enum TiposVolumenPapel
        {
            A4_80, crema_120, blanco_100, estucado_130, estucado_150, estucado_170
        }
        #endregion

        #region Propiedades
        private TiposPapel nombrePapel;

        /// <summary>
        /// Un tamaño predefinido rellena Tamano; Personalizado deja el que hubiera. Va antes que Tamano
        /// para que al leer el XML quede el tamaño guardado.
        /// </summary>
        public TiposPapel NombrePapel
        {
            get { return nombrePapel; }
            set
            {
                nombrePapel = value;
                if (value != TiposPapel.Personalizado)
                {
                    Size TamanoMM = DevuelveTamanoPapel(value);
                    Tamano = new PuntoXUnit(XUnit.FromMillimeter(TamanoMM.Width), XUnit.FromMillimeter(TamanoMM.Height));
                }
            }
        }
        public PuntoXUnit Tamano { get; set; }
        public bool Horizontal { get; set; }
        #endregion

        #region Constructor
        public Papel()
        {
            NombrePapel = TiposPapel.A4;
            Horizontal = false;
        }
        #endregion

        #region Metodos
        public void Copiar(Papel PapelEntrada)
        {
            NombrePapel = PapelEntrada.NombrePapel;
            Tamano = new PuntoXUnit(PapelEntrada.Tamano);
            Horizontal = PapelEntrada.Horizontal;
        }

        public bool EsIgual(Papel PapelEntrada)
        {
            return NombrePapel == PapelEntrada.NombrePapel && Horizontal == PapelEntrada.Horizontal && Tamano.IsEqualMM(PapelEntrada.Tamano);
        }

        /// <summary>
        /// Tamaño en milímetros, en vertical; Personalizado no tiene y devuelve 0x0.
        /// </summary>
        public static Size DevuelveTamanoPapel(TiposPapel Tipo)
        {
            return Tipo switch
            {
                TiposPapel.A6 => new Size(105, 148),
                TiposPapel.B6 => new Size(125, 176),
                TiposPapel.A5 => new Size(148, 210),
                TiposPapel.B5 => new Size(176, 250),
                TiposPapel.Letter => new Size(216, 279),
                TiposPapel.A4 => new Size(210, 297),
                TiposPapel.Legal => new Size(216, 356),
                TiposPapel.B4 => new Size(250, 353),
                TiposPapel.Tabloid => new Size(279, 432),
                TiposPapel.A3 => new Size(297, 420),
                TiposPapel.B3 => new Size(353, 500),
                TiposPapel.A2 => new Size(420, 594),
                _ => Size.Empty,
            };
        }

        /// <summary>
        /// Nombre del papel con el tamaño de una página en puntos, en cualquier orientación y con 1 mm de
        /// margen; si no es ninguno devuelve el tamaño (ancho x alto) en el sistema métrico del programa.
        /// </summary>
        public static string DevuelvePapelSegunTamano(float Ancho, float Alto)
        {
            XUnit AnchoPagina = XUnit.FromPoint(Ancho), AltoPagina = XUnit.FromPoint(Alto);
            foreach (TiposPapel Tipo in Enum.GetValues<TiposPapel>())
            {
                Size TamanoMM = DevuelveTamanoPapel(Tipo);
                if ((Math.Abs(TamanoMM.Width - AnchoPagina.Millimeter) <= 1 && Math.Abs(TamanoMM.Height - AltoPagina.Millimeter) <= 1)
                    || (Math.Abs(TamanoMM.Width - AltoPagina.Millimeter) <= 1 && Math.Abs(TamanoMM.Height - AnchoPagina.Millimeter) <= 1))
                {
                    return Tipo.ToString();
                }
            }
            return AnchoPagina.DevuelveValorXUnitAString() + "x" + AltoPagina.DevuelveValorXUnitAString(true, false);
        }
        #endregion
    }
}
