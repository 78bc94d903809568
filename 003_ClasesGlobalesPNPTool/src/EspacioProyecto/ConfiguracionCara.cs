/*
 * Holds the drawing settings for one card face: size, image effect, corner rounding, background
 * fill, outer frame, cut lines and a lock flag. The constructor gives every field a default.
 * Copiar overwrites this instance from another one, field by field. EsIgual compares two instances
 * field by field and returns false at the first mismatch.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Imagenes;
using static ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class ConfiguracionCara
    {
        public PuntoXUnit Tamano { get; set; }
        public ImagenesGeneral.TiposEfectos Efecto { get; set; }
        public int EsquinasRedondeadasTamano { get; set; }
        public bool PintarFondo { get; set; }
        public TiposFondoCarta Efecto_FondoCarta { get; set; }
        public string ColorRellenoFondo { get; set; }
        public bool MostrarMarcoExterior { get; set; }
        public string ColorMostrarMarcoExterior { get; set; }
        public EfectosMarcoExterior Efecto_MarcoExterior { get; set; }
        public XUnit TamanoMarcoExterior { get; set; }

        public bool Candado { get; set; }

        public ConfiguracionLineasDeCorte LineaDeCorte { get; set; }


        /// <summary>
        /// Starts from a plain face: no effect, no rounding, and no background or frame drawn. Both
        /// colours are set to ConfiguracionPrograma.Color_Blanco, the frame width is zero, and the
        /// size and cut-line objects are fresh.
        /// </summary>
        public ConfiguracionCara()
        {
            Tamano = new PuntoXUnit();
            Efecto = ImagenesGeneral.TiposEfectos.Sin_Efecto;
            EsquinasRedondeadasTamano = 0;
            PintarFondo = false;
            ColorRellenoFondo = ConfiguracionPrograma.Color_Blanco;
            MostrarMarcoExterior = false;
            ColorMostrarMarcoExterior = ConfiguracionPrograma.Color_Blanco;
            TamanoMarcoExterior = XUnit.Zero;
            Efecto_MarcoExterior = EfectosMarcoExterior.ColorSolido;
            Efecto_FondoCarta = TiposFondoCarta.ColorSolido;
            LineaDeCorte = new ConfiguracionLineasDeCorte();
            Candado = false;
        }
        /// <summary>
        /// CaraEntrada must not be null, because its members are read without any check.
        /// </summary>
        public void Copiar(ConfiguracionCara CaraEntrada)
        {
            // A new PuntoXUnit is built from the source size, so this face never holds the same
            // size object as CaraEntrada.
            Tamano = new PuntoXUnit(CaraEntrada.Tamano);
            Efecto = CaraEntrada.Efecto;
            EsquinasRedondeadasTamano = CaraEntrada.EsquinasRedondeadasTamano;
            PintarFondo = CaraEntrada.PintarFondo;
            Efecto_FondoCarta = CaraEntrada.Efecto_FondoCarta;
            ColorRellenoFondo = CaraEntrada.ColorRellenoFondo;
            MostrarMarcoExterior = CaraEntrada.MostrarMarcoExterior;
            ColorMostrarMarcoExterior = CaraEntrada.ColorMostrarMarcoExterior;
            TamanoMarcoExterior = CaraEntrada.TamanoMarcoExterior;
            Efecto_MarcoExterior = CaraEntrada.Efecto_MarcoExterior;
            // Cut-line settings are copied into the object this face already owns instead of
            // replacing it, so any other holder of that reference sees the new values.
            LineaDeCorte.Copiar(CaraEntrada.LineaDeCorte);
            Candado = CaraEntrada.Candado;
        }
        public bool EsIgual(ConfiguracionCara CaraEntrada)
        {
            bool eigual = true;
            // Size is compared with exact != on each axis, not with the IsEqualMM comparison that
            // Cuadricula uses.
            if (Tamano.X != CaraEntrada.Tamano.X) return false;
            if (Tamano.Y != CaraEntrada.Tamano.Y) return false;


            if (Efecto != CaraEntrada.Efecto) return false;
            if (Efecto_FondoCarta != CaraEntrada.Efecto_FondoCarta) return false;
            if (EsquinasRedondeadasTamano != CaraEntrada.EsquinasRedondeadasTamano) return false;

            if (PintarFondo != CaraEntrada.PintarFondo) return false;

            // Colours are strings, so this is an ordinal, case-sensitive text comparison.
            if (ColorRellenoFondo != CaraEntrada.ColorRellenoFondo) return false;

            if (MostrarMarcoExterior != CaraEntrada.MostrarMarcoExterior) return false;

            if (ColorMostrarMarcoExterior != CaraEntrada.ColorMostrarMarcoExterior) return false;

            if (TamanoMarcoExterior != CaraEntrada.TamanoMarcoExterior) return false;

            if (Efecto_MarcoExterior != CaraEntrada.Efecto_MarcoExterior) return false;

            if (!LineaDeCorte.EsIgual(CaraEntrada.LineaDeCorte)) return false;


            if (Candado != CaraEntrada.Candado) return false;



            return eigual;
        }
    }
}
