/*
 * Holds the settings for a book cover made of left, spine and right images, and checks them before
 * use. ComprobarConfiguracion runs three stages in order and stops at the first one that fails:
 * positive measures, all three image paths set, then whether the full cover frame fits the paper.
 * The fit stage also stores the computed frame size in Configuracion.TamanoMarco.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormPortadaLibroModelo {
        public enum RutasImagenes {
            Izquierda,
            Lomo,
            Derecha
        }

        public ConfiguracionPortadaLibro Configuracion { get; set; }

        public FormPortadaLibroModelo() {
            Configuracion = new ConfiguracionPortadaLibro();
        }

        /// <summary>
        /// Any value other than the three listed leaves the configuration unchanged.
        /// </summary>
        public void AsignaRuta(RutasImagenes Nombre, string Ruta) {
            switch (Nombre) {
                case RutasImagenes.Izquierda:
                    Configuracion.RutaIzquierda = Ruta;
                    break;
                case RutasImagenes.Lomo:
                    Configuracion.RutaLomo = Ruta;
                    break;
                case RutasImagenes.Derecha:
                    Configuracion.RutaDerecha = Ruta;
                    break;
            }
        }

        /// <summary>
        /// Returns at the first measure that is not positive, so the message names only one
        /// problem.
        /// </summary>
        private Error CompruebaConfiguracionMedidasDirectas() {
            Error error = new Error();
            if (Configuracion.TamanoPortada.Y <= XUnit.Zero || Configuracion.TamanoPortada.X <= XUnit.Zero) {
                error.HayError = true;
                error.Message += "Cover Size " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + "<=0";
                return error;
            }
            if (Configuracion.Ancholomo.Millimeter <= 0) {
                error.HayError = true;
                error.Message += "Spine Size <=0";
                return error;
            }
            if (Configuracion.TamanoPapel.X <= XUnit.Zero || Configuracion.TamanoPapel.Y <= XUnit.Zero) {
                error.HayError = true;
                error.Message += "Paper Size " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + "<=0";
                return error;
            }
            if (Configuracion.VolumenPapel <= 0) {
                error.HayError = true;
                error.Message += FuncionesGenerales.DevuelveCadenaRecurso("Papel") + " " + FuncionesGenerales.DevuelveCadenaRecurso("grosor") + "<=0";
                return error;
            }
            return error;
        }

        /// <summary>
        /// The frame width is two covers, each with bleed on both sides, plus the spine; its height
        /// is the cover height plus bleed top and bottom. Covers of 150 by 230 with bleed 3 and
        /// spine 20 give 326 by 236. Landscape paper swaps its axes before the comparison, and both
        /// checks here can add to the same message.
        /// </summary>
        private Error CompruebaConfiguracionCabeEnHoja() {
            XUnit TActualPapelX = Configuracion.TamanoPapel.X;
            XUnit TActualPapelY = Configuracion.TamanoPapel.Y;
            Error error = new Error();
            Configuracion.TamanoMarco.X = (XUnit)(((Double)Configuracion.TamanoPortada.X + (Double)Configuracion.Sangrado) * 2 + (Double)Configuracion.Ancholomo);
            Configuracion.TamanoMarco.Y = (XUnit)((Double)Configuracion.TamanoPortada.Y + ((Double)Configuracion.Sangrado * 2));
            if (Configuracion.PapelHorizontal) {
                XUnit tt = TActualPapelY;
                TActualPapelY = TActualPapelX;
                TActualPapelX = tt;
            }
            if (Configuracion.TamanoMarco.X > TActualPapelX || Configuracion.TamanoMarco.Y > TActualPapelY) {
                error.HayError = true;
                error.Message += FuncionesGenerales.DevuelveCadenaRecurso("Form_PortadaLibro_No_Caben") + "X:" + Configuracion.TamanoMarco.X.RedondeaMM().ToString() + ">" + TActualPapelX.Millimeter.ToString() + "; Y:" + Configuracion.TamanoMarco.Y.RedondeaMM().ToString() + ">" + TActualPapelY.Millimeter.ToString();
            }
            // Any effect other than 0 requires a bleed above zero.
            if (Configuracion.Efecto != 0 && Configuracion.Sangrado <= 0) {
                error.HayError = true;
                error.Message += FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_LabelSangrado") + "<=0";
            }
            return error;
        }

        public Error ComprobarConfiguracion() {
            Error error = CompruebaConfiguracionMedidasDirectas();
            if (error.HayError) {
                return error;
            }
            // An empty path for any of the three images stops validation before the fit check.
            if (Configuracion.RutaIzquierda == string.Empty || Configuracion.RutaLomo == string.Empty || Configuracion.RutaDerecha == string.Empty) {
                error.HayError = true;
                error.Message += FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Imagenes_AnadirImagen");
                return error;
            }
            error = CompruebaConfiguracionCabeEnHoja();
            return error;
        }

        /// <summary>
        /// Pages times paper thickness, plus a fixed 0.015: 200 pages of 0.1 give 20.015.
        /// </summary>
        public double DevuelveTamanoLomo() {
            return Configuracion.NumeroPaginas * Configuracion.VolumenPapel + 0.015;
        }
    }
}
