/*
 * Holds the settings for laying out a book cover: paper and cover sizes, page count and paper
 * volume, spine width and side, the image paths for the left, spine and right parts, bleed, image
 * effect, orientation and frame size. The constructor gives every property a starting value, so a
 * fresh object never carries null strings.
 */
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.Kernel.Geom;


namespace ClasesGlobalesPNPTool.ConfiguracionesActuales {
    public class ConfiguracionPortadaLibro {
        public string NombreArchivo { get; set; }
        public PuntoXUnit TamanoPapel { get; set; }
        public int NumeroPaginas { get; set; }
        public double VolumenPapel { get; set; }
        public PuntoXUnit TamanoPortada { get; set; }
        public XUnit Ancholomo { get; set; }
        public TiposLomoLibro LomoLibro { get; set; }
        public string RutaIzquierda { get; set; }
        public string RutaLomo { get; set; }
        public string RutaDerecha { get; set; }
        public XUnit Sangrado { get; set; }
        public ImagenesGeneral.TiposEfectos Efecto { get; set; }
        public bool PapelHorizontal { get; set; }
        public PuntoXUnit TamanoMarco { get; set; }
        public enum TiposLomoLibro {
            Derecha,
            Izquierda
        }

        public ConfiguracionPortadaLibro() {
            NombreArchivo = string.Empty;
            TamanoPapel = new PuntoXUnit();
            NumeroPaginas = 0;
            VolumenPapel = 0;
            TamanoPortada = new PuntoXUnit();
            Ancholomo = new XUnit();

            // The spine defaults to the left side; Derecha is the only other choice.
            LomoLibro = TiposLomoLibro.Izquierda;

            RutaIzquierda = string.Empty;
            RutaLomo = string.Empty;
            RutaDerecha = string.Empty;

            // Bleed is the only size given an explicit starting value: 3 millimetres, converted
            // through XUnit.FromMillimeter.
            Sangrado = new XUnit(XUnit.FromMillimeter(3));

            // Mirror is the default effect, and landscape paper is the default orientation.
            Efecto = ImagenesGeneral.TiposEfectos.Espejo;

            PapelHorizontal = true;
            TamanoMarco = new PuntoXUnit();
        }
    }
}
