using ClasesGlobalesPNPTool.Tipos.Fuente;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase contenedora de los datos de texto que van a aparecer en la representación gráfica de las cartas
    /// </summary>
    public class DatosTexto
    {
        /// <summary>
        /// El texto propiamente dicho
        /// </summary>
        public string Texto { get; set; }
        /// <summary>
        /// Color cadena HTML
        /// </summary>
        public string Color { get; set; }
        /// <summary>
        /// Fuente del texto
        /// </summary>
        [XmlIgnore]
        public Font Fuente { get; set; }
        /// <summary>
        ///  Posición en la que se colocará el texto.
        /// </summary>
        public PuntoXYDoble Posicion { get; set; }

        /// <summary>
        /// Permite serializar la fuente a texto y viceversa
        /// </summary>
        [Browsable(false)]
        public string FontSerialize
        {
            // The font is stored as text because the Font property itself is excluded from XML
            // serialization.
            get => ClasesGlobalesPNPTool.Tipos.Fuente.FontHelper.ToStringSerialize(Fuente);
            set => Fuente = ClasesGlobalesPNPTool.Tipos.Fuente.FontHelper.FromStringSerialize(value);
        }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public DatosTexto()
        {
            Texto = string.Empty;
            // New text defaults to the program's configured black colour, empty text and a default
            // font.
            Color = ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro;
            Posicion = new PuntoXYDoble();
            Fuente = new Font();
        }
    }
}
