/*
 * Holds the card grid: card size, spacing between cards, bleed and an image ratio lock. Defaults
 * are zero size and an unlocked ratio, and the class provides a copy and a comparison.
 */
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{

    public class Cuadricula
    {

        public PuntoXUnit TamanoCarta { get; set; }
        public PuntoXUnit Separacion { get; set; }
        public XUnit Sangrado { get; set; }
        public bool CandadoRatioImagen { get; set; }
        public Cuadricula()
        {
            TamanoCarta = new PuntoXUnit();
            Separacion = new PuntoXUnit();
            Sangrado = XUnit.Zero;
            CandadoRatioImagen = false;
        }
        /// <summary>
        /// Builds new objects for size, spacing and bleed, so the source and this grid share none
        /// of them.
        /// </summary>
        public void Copiar(Cuadricula CuadriculaEntrada)
        {
            TamanoCarta = new PuntoXUnit(CuadriculaEntrada.TamanoCarta);
            Separacion = new PuntoXUnit(CuadriculaEntrada.Separacion);
            Sangrado = new XUnit(CuadriculaEntrada.Sangrado);
            CandadoRatioImagen = CuadriculaEntrada.CandadoRatioImagen;
        }
        public bool EsIgual(Cuadricula CuadriculaEntrada)
        {
            bool eigual = true;
            // Sizes are compared with IsEqualMM rather than exact equality, and the first mismatch
            // returns false.
            if (!TamanoCarta.IsEqualMM(CuadriculaEntrada.TamanoCarta)) return false;
            // Both spacing axes are compared here; CandadoRatioImagen is not compared.
            if (!Separacion.IsEqualMM(CuadriculaEntrada.Separacion)) return false;
            if (!Sangrado.IsEqualMM(CuadriculaEntrada.Sangrado)) return false;




            return eigual;
        }
    }
}
