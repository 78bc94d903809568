/*
 * Defines the cut-line styles and a settings class that describes how cut lines are drawn, with
 * copy and equality helpers over its five properties.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.LineasCorte;

public class LineasDeCorte   
{
    //------------------------------------------------------------------------------------------
    public enum TiposLineaCorte
    {
        Sin_linea,
        Normal,
        Cruz,
        Completa,
        Mezcla
    }

    //------------------------------------------------------------------------------------------


    public class ConfiguracionLineasDeCorte
    {
        public TiposLineaCorte Tipolinea { get; set; }
        public string Color { get; set; }
        public XUnit Grosor { get; set; }
        public int Separacion { get; set; }
        public bool LineaCorteCruzHastaBorde { get; set; }


        public ConfiguracionLineasDeCorte()
        {
            Tipolinea = TiposLineaCorte.Sin_linea;
            Color = ConfiguracionPrograma.Color_Negro;
            Grosor = XUnit.Zero;
            Separacion = 0;
            LineaCorteCruzHastaBorde = false;
        }

        /// <summary>
        /// Copies each of the five properties. Copiar and EsIgual must list the same properties, or
        /// a copied setting could compare unequal.
        /// </summary>
        public void Copiar(ConfiguracionLineasDeCorte Origen)
        {
            Tipolinea = Origen.Tipolinea;
            Color = Origen.Color;
            Grosor = Origen.Grosor;
            Separacion = Origen.Separacion;
            LineaCorteCruzHastaBorde = Origen.LineaCorteCruzHastaBorde;
        }

        /// <summary>
        /// Field-by-field comparison. Color uses string value equality, so a difference in letter
        /// case counts as a change. A null Origen throws when its first property is read.
        /// </summary>
        public bool EsIgual(ConfiguracionLineasDeCorte Origen)
        {
            if (Tipolinea != Origen.Tipolinea) return false;
            if (Color != Origen.Color) return false;
            if (Grosor != Origen.Grosor) return false;
            if (Separacion != Origen.Separacion) return false;
            if (LineaCorteCruzHastaBorde != Origen.LineaCorteCruzHastaBorde) return false;


            return true;
        }
    }
}
