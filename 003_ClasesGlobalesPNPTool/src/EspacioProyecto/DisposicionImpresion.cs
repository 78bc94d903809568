/*
 * Holds how cards are laid out for printing: rows, columns, an automatic-calculation flag, the
 * paper, double-sided printing, the back image mode and a fold flag. Copiar copies from a current
 * instance, CopiarV0 converts from the older DisposicionImpresionV0, and EsIgual compares two
 * instances.
 */
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class DisposicionImpresion
    {
        public int Filas { get; set; }
        public int Columnas { get; set; }
        public bool CalcularAutomaticamente { get; set; }
        public Papel Papel { get; set; }
        public bool DobleCara { get; set; }
        public ImagenesTraseras ImagenTrasera { get; set; }
        public bool FoldBottom { get; set; }
        /// <summary>
        /// Starts at zero rows and columns, with automatic calculation off, single-sided printing,
        /// no back image and FoldBottom on.
        /// </summary>
        public DisposicionImpresion()
        {

            Filas = 0;
            Columnas = 0;

            CalcularAutomaticamente = false;

            Papel = new Papel();
            DobleCara = false;
            ImagenTrasera = ImagenesTraseras.SinTrasera;
            FoldBottom = true;

        }
        public void Copiar(DisposicionImpresion DisposicionEntrada)
        {
            Filas = DisposicionEntrada.Filas;
            Columnas = DisposicionEntrada.Columnas;

            CalcularAutomaticamente = DisposicionEntrada.CalcularAutomaticamente;

            // Paper is copied into the existing Papel object rather than replaced.
            Papel.Copiar(DisposicionEntrada.Papel);

            DobleCara = DisposicionEntrada.DobleCara;
            ImagenTrasera = DisposicionEntrada.ImagenTrasera;

            FoldBottom = DisposicionEntrada.FoldBottom;
        }
        public void CopiarV0(DisposicionImpresionV0 DisposicionEntrada)
        {
            Filas = DisposicionEntrada.Filas;
            Columnas = DisposicionEntrada.Columnas;

            CalcularAutomaticamente = DisposicionEntrada.CalcularAutomaticamente;
            // Unlike Copiar, this builds a new Papel to replace the current one, then takes its
            // orientation, name and size from the V0 fields. IndiceComboPapel is assigned to
            // NombrePapel unchanged.
            Papel = new Papel();
            Papel.Horizontal = DisposicionEntrada.Horizontal;
            Papel.NombrePapel = DisposicionEntrada.IndiceComboPapel;
            Papel.Tamano = DisposicionEntrada.TamanoPapel;

            DobleCara = DisposicionEntrada.DobleCara;
            ImagenTrasera = DisposicionEntrada.ImagenTrasera;

            FoldBottom = DisposicionEntrada.FoldBottom;
        }

        /// <summary>
        /// DobleCara and ImagenTrasera are not compared, so two layouts that differ only in those
        /// fields count as equal.
        /// </summary>
        public bool EsIgual(DisposicionImpresion DisposicionEntrada)
        {
            bool eigual = true;

            if (Filas != DisposicionEntrada.Filas) return false;
            if (Columnas != DisposicionEntrada.Columnas) return false;
            if (CalcularAutomaticamente != DisposicionEntrada.CalcularAutomaticamente) return false;
            if (!Papel.EsIgual(DisposicionEntrada.Papel)) return false;
            if (FoldBottom != DisposicionEntrada.FoldBottom) return false;


            return eigual;
        }

    }

}
