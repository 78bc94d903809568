/*
 * Holds perforation mark settings: a kind (none, inside or outside), a margin, a count and a size.
 * They start as none with zeros, and Copiar and EsIgual work field by field.
 */
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool
{
    public class MarcasDePerforacion
    {
        public enum TiposMarcasperforacion { Ninguna, Interior, Exterior }

        public TiposMarcasperforacion Tipo { get; set; }
        public XUnit Margen { get; set; }
        public int Numero { get; set; }
        public XUnit Tamano { get; set; }

        public MarcasDePerforacion()
        {
            Tipo = TiposMarcasperforacion.Ninguna;
            Margen = XUnit.Zero;
            Numero = 0;
            Tamano = XUnit.Zero;
        }

        public void Copiar(MarcasDePerforacion MarcasEntrada)
        {
            Tipo = MarcasEntrada.Tipo;
            Margen = MarcasEntrada.Margen;
            Numero = MarcasEntrada.Numero;
            Tamano = MarcasEntrada.Tamano;
        }

        /// <summary>
        /// Returns true only when kind, margin, count and size all match. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public bool EsIgual(MarcasDePerforacion MarcasEntrada)
        {
            bool Es_Verdadero = true;
            if (Tipo != MarcasEntrada.Tipo) return false;
            if (Margen != MarcasEntrada.Margen) return false;
            if (Numero != MarcasEntrada.Numero) return false;
            if (Tamano != MarcasEntrada.Tamano) return false;
            return Es_Verdadero;
        }
    }
}
