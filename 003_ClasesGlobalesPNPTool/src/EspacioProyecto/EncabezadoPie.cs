/*
 * Holds header and footer options for printed pages: a calibration image and its size, a
 * calibration mark with its size and position, a signature text, and page numbering with a start
 * number and position. EsIgual compares two instances field by field and stops at the first
 * difference. Clone returns a copy, and ConfiguracionProyectoVActual.Copiar uses it to take over
 * another project's header, since this class has no in-place Copiar.
 */
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class EncabezadoPie
    {
        public enum PosicionNumeroPagina
        {
            Izquierda,
            Centro,
            Derecha
        }
        public bool MostrarCalibracionImagen { get; set; }
        public PuntoXUnit TamanoImagenCalibracion { get; set; }

        public bool MostrarCalibracion { get; set; }
        public XUnit TamanoMarcaCalibracion { get; set; }
        public PuntoXUnit PosicionMarcaCalibracion { get; set; }
        public string TextoFirma { get; set; }
        public bool MostrarNumeroPagina { get; set; }
        public int NumeroPaginaInicial { get; set; }
        public PosicionNumeroPagina PosicionNumeroPaginaProyecto { get; set; }

        /// <summary>
        /// Starts with every display flag off, zero sizes and start number, an empty signature, and
        /// page numbers centred.
        /// </summary>
        public EncabezadoPie()
        {
            MostrarCalibracionImagen = false;
            TamanoImagenCalibracion = new PuntoXUnit();
            MostrarCalibracion = false;
            TamanoMarcaCalibracion = XUnit.Zero;
            PosicionMarcaCalibracion = new PuntoXUnit();
            TextoFirma = string.Empty;
            MostrarNumeroPagina = false;
            NumeroPaginaInicial = 0;
            PosicionNumeroPaginaProyecto = PosicionNumeroPagina.Centro;
        }
        /// <summary>
        /// Returns true only when every field matches, and false at the first difference.
        /// </summary>
        public bool EsIgual(EncabezadoPie EncabezadoEntrada)
        {
            bool eigual = true;
            if (MostrarCalibracionImagen != EncabezadoEntrada.MostrarCalibracionImagen) return false;
            // The two PuntoXUnit fields are compared by value, at millimetre precision.
            if (!TamanoImagenCalibracion.IsEqualMM(EncabezadoEntrada.TamanoImagenCalibracion)) return false;
            if (MostrarCalibracion != EncabezadoEntrada.MostrarCalibracion) return false;
            // The mark size is an XUnit compared with the != operator, not with IsEqualMM like the
            // points around it.
            if (TamanoMarcaCalibracion != EncabezadoEntrada.TamanoMarcaCalibracion) return false;
            if (!PosicionMarcaCalibracion.IsEqualMM(EncabezadoEntrada.PosicionMarcaCalibracion)) return false;
            // Signature text is compared as an ordinal, case-sensitive string.
            if (TextoFirma != EncabezadoEntrada.TextoFirma) return false;
            if (MostrarNumeroPagina != EncabezadoEntrada.MostrarNumeroPagina) return false;
            if (NumeroPaginaInicial != EncabezadoEntrada.NumeroPaginaInicial) return false;
            if (PosicionNumeroPaginaProyecto != EncabezadoEntrada.PosicionNumeroPaginaProyecto) return false;
            return eigual;
        }
        /// <summary>
        /// Copy: the two PuntoXUnit fields are new objects, so editing the clone leaves this
        /// instance untouched.
        /// </summary>
        public EncabezadoPie Clone() => new EncabezadoPie
        {
            MostrarCalibracionImagen=MostrarCalibracionImagen,
            TamanoImagenCalibracion =new PuntoXUnit(TamanoImagenCalibracion),
            MostrarCalibracion=MostrarCalibracion,
            PosicionMarcaCalibracion =new PuntoXUnit(PosicionMarcaCalibracion),
            TamanoMarcaCalibracion = TamanoMarcaCalibracion,
            TextoFirma= TextoFirma,
            MostrarNumeroPagina= MostrarNumeroPagina,
            NumeroPaginaInicial = NumeroPaginaInicial,
            PosicionNumeroPaginaProyecto = PosicionNumeroPaginaProyecto
        };
    }

}
