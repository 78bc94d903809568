using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Define el estilo de las plantillas
    /// </summary>
    [XmlRoot("PlantillaAvanzada")]
    public class PlantillaAvanzadaV1
    {
        /// <summary>
        /// Listado de cartas
        /// </summary>
        public PlantillaAvanzadaCarta[] ListadoCartas { get; set; }
        /// <summary>
        /// Nombre de la plantilla
        /// </summary>
        public string Nombre { get; set; }
        /// <summary>
        ///  8. Horizontal -> Indicará si el papel está en horizontal
        /// </summary>
        public bool Horizontal { get; set; }
        /// <summary>
        /// 7. TamanoPapel -> Indica el tamaño en caso de que en tipo de papel sea personalizado
        /// </summary>
        public PuntoXUnit TamanoPapel { get; set; }
        /// <summary>
        ///  6. IndiceComboPapel indica el tipo de papel
        /// </summary>
        public EspacioPapel.Papel.TiposPapel IndiceComboPapel { get; set; }
        /// <summary>
        /// 11. TamanoIgualListadoCartas -> Indica si el tamaño ha de ser igual al listado de cartas
        /// </summary>
        public bool TamanoIgualListadoCartas { get; set; }
        /// <summary>
        /// 13. Ruta -> Ruta fichero
        /// </summary>
        public string Ruta { get; set; }
        /// <summary>
        /// 10. Sangrado -> Indica el numero de milímetros que se eliminarán del borde de las imágenes 
        /// </summary>
        public XUnit Sangrado { get; set; }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public PlantillaAvanzadaV1()
        {
            // Defaults give an empty template on A4 portrait with zero bleed, so a file that omits
            // elements still deserializes to usable values.
            ListadoCartas = []; Nombre = string.Empty; Horizontal = false;
            IndiceComboPapel = EspacioPapel.Papel.TiposPapel.A4;
            TamanoPapel = new PuntoXUnit(); Ruta = string.Empty;TamanoIgualListadoCartas = false;
            Sangrado = new XUnit(XUnit.Zero); 
        }
        /// <summary>
        /// Devolverá una nueva plantilla avanzada con los parámetrso de esta
        /// </summary>
        /// <returns>Plantilla avanzada a partir de estos datos.</returns>
        public PlantillaAvanzada Actualizar()
        {
            // Builds a new current-format template; the card list is copied into a resized array
            // so the two objects do not share one array instance.
            PlantillaAvanzada resultado = new();
            //
            Array.Resize(ref resultado.ListadoCartas, ListadoCartas.Length);
            ListadoCartas.CopyTo(resultado.ListadoCartas, 0);
            //
            resultado.Nombre = Nombre;
            resultado.TamanoIgualListadoCartas = TamanoIgualListadoCartas;
            resultado.Ruta = Ruta;
            resultado.Sangrado = Sangrado;
            //
            resultado.Papel = new Papel();
            resultado.Papel.Horizontal = Horizontal;
            resultado.Papel.NombrePapel = IndiceComboPapel;
            // The paper size object is assigned, not copied, so the result and this instance refer
            // to the same PuntoXUnit.
            resultado.Papel.Tamano = TamanoPapel;
            return resultado;
        }
    }
}
