/*
 * Describes one image entry for output: its type, path, rotation and flips, CMYK flag and profile,
 * and background colour. It is built either from explicit values or from a CaraDeCarta face. Both
 * constructors turn a missing file into a blank image. A string indexer exposes public properties
 * by name, and EsIgual tells whether two entries show the same picture in the same way.
 */
using System.Reflection;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ImageMagick;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.PropiedadesRotacion;

namespace ClasesGlobalesPNPTool
{
    public class ListadoImagenes
    {
        public TiposImagenes TipoImagen { get; set; }
        public string Ruta { get; set; }
        public PropiedadesRotacion ListadoImagenes_PropiedadesRotacion { get; set; }
        public bool Es_CMYK { get; set; }
        public bool Es_Misma_Que_Anterior { get; set; }
        public IColorProfile PerfilCMYK { get; set; }
        public string ColorFondo { get; set; }

        /// <summary>
        /// Looks the name up by reflection, case-sensitively. An unknown name returns null rather
        /// than throwing.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                PropertyInfo Pi = typeof(ListadoImagenes).GetProperty(propertyName);
                if (Pi != null)
                    return Pi.GetValue(this, null);
                return null;
            }
        }

        public ListadoImagenes(TiposImagenes T_Imagen, string ruta_ex, int rotacion_ex, bool VH, bool VV, bool Es_CMYK_ex)
        {
            // Any type except Vacia whose file is absent becomes blanca, but Ruta still keeps the
            // missing path.
            if (!System.IO.File.Exists(ruta_ex) && T_Imagen != TiposImagenes.Vacia) TipoImagen = TiposImagenes.blanca;
            else TipoImagen = T_Imagen;
            Ruta = ruta_ex;
            ListadoImagenes_PropiedadesRotacion = new PropiedadesRotacion {
                Angulo_Rotacion = rotacion_ex,
                Voltear_Horizontal = VH,
                Voltear_Vertical = VV
            };
            Es_CMYK = Es_CMYK_ex;
            PerfilCMYK = null;
            Es_Misma_Que_Anterior = false;
            ColorFondo=string.Empty;
        }

        public ListadoImagenes(CaraDeCarta Cara)
        {
            TipoImagen = Cara.TipoImagen;
            Ruta = Cara.Ruta;
            // Here only normal faces are checked, and the path is replaced by the configured white
            // colour.
            if(Cara.TipoImagen==TiposImagenes.normal && !System.IO.File.Exists(Cara.Ruta))
            {
                TipoImagen=TiposImagenes.blanca;
                Ruta=ConfiguracionesActuales.ConfiguracionPrograma.Color_Blanco;
            }
            ListadoImagenes_PropiedadesRotacion = new PropiedadesRotacion();
            ListadoImagenes_PropiedadesRotacion.Copiar(Cara.PropiedadesRotacion);
            Es_CMYK = Cara.Es_CMYK;
            PerfilCMYK=Cara.PerfilCMYK;
            Es_Misma_Que_Anterior = false;
            ColorFondo=Cara.ColorFondo;
        }

        /// <summary>
        /// Only path and rotation are compared. Type, CMYK settings and background are ignored, and
        /// null gives false.
        /// </summary>
        public bool EsIgual(ListadoImagenes ImagenEntrada)
        {
            if (ImagenEntrada == null) return false;
            if (Ruta != ImagenEntrada.Ruta) return false;
            return ListadoImagenes_PropiedadesRotacion.EsIgual(ImagenEntrada.ListadoImagenes_PropiedadesRotacion);
        }
    }
}
