/*
 * Holds a project's settings in the V14 layout and can copy itself by writing to XML in memory and
 * reading the result back. The constructor creates default objects for the nested settings, so a
 * copy, or XML that lacks some elements, still comes back with those members filled.
 * ConfiguracionProyectoV15.CopiardeV14_V2 deserializes stored XML into this type and then maps its
 * properties, including the nested OtrosParametros values, onto the V15 layout.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.IO;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas
{
    /// <summary>
    /// Settings are public get/set properties and there is a parameterless constructor, which
    /// XmlSerializer needs to write and rebuild the object; only such members survive Copiar and
    /// the upgrade.
    /// </summary>
    public class ConfiguracionProyectoV14
    {
        public ParametrosDeEntrada ParametrosDeEntradaProyecto { get; set; }
        public GrupoProyecto GrupoProyectoGeneral { get; set; }
        public Cuadricula CuadriculaProyecto { get; set; }
        public DisposicionImpresionV0 DisposicionImpresionProyecto { get; set; }
        public ConfiguracionCara ConfiguracionCaraFrontal { get; set; }
        public ConfiguracionCara ConfiguracionCaraTrasera { get; set; }
        public PuntoXUnit DesplazamientoTrasera { get; set; }
        public EncabezadoPie EncabezadoPieProyecto { get; set; }
        public MarcaDeAgua MarcaDeAguaProyecto { get; set; }
        public OtrosParametros OtrosParametrosProyecto { get; set; }
        public MarcasDePerforacion MarcasPerforacion { get; set; }
        public ConfiguracionLibro.ImagenesEnLibro ImagenEnLibro { get; set; }
        public CaraDeCarta CaraBlanca { get; set; }
        public bool PanelDoble { get; set; }
        public CaraDeCarta.EnumTipoCara CarasRelleno { get; set; }
        /// <summary>
        /// The V15 upgrade copies this as is; the V16 upgrade drops it but, when it is true, sets
        /// DisposicionImpresionProyecto.ImagenTrasera to SoloUna.
        /// </summary>
        public bool CheckBox_Trasera_100 { get; set; }
        public string ToolStripTextBox_Color_imagen_vacia { get; set; }
        public CaraDeCarta CaraTraseraIgual { get; set; }
        public FuentePersonalizada Fuente { get; set; }
        /// <summary>
        /// XmlSerializer runs this constructor before it sets properties, so these defaults remain
        /// for any element missing from the XML being read.
        /// </summary>
        public ConfiguracionProyectoV14()
        {
            // The white face starts with Ruta set to ConfiguracionPrograma.Color_Blanco, an empty
            // PuntoXUnit size and image type blanca.
            CaraBlanca = new CaraDeCarta() { Ruta = ConfiguracionPrograma.Color_Blanco, Tamano = new PuntoXUnit(), TipoImagen = ImagenesGeneral.TiposImagenes.blanca };
            // PropiedadesRotacion must already exist after new CaraDeCarta() for these three
            // assignments to work.
            CaraBlanca.PropiedadesRotacion.Angulo_Rotacion = 0; CaraBlanca.PropiedadesRotacion.Voltear_Vertical = false; CaraBlanca.PropiedadesRotacion.Voltear_Horizontal = false;
            Fuente = new FuentePersonalizada();
            ToolStripTextBox_Color_imagen_vacia = string.Empty;
            CaraTraseraIgual = new CaraDeCarta();

            GrupoProyectoGeneral = new GrupoProyecto();
            CuadriculaProyecto = new Cuadricula();
            DisposicionImpresionProyecto = new DisposicionImpresionV0();
            ConfiguracionCaraFrontal = new ConfiguracionCara();
            ConfiguracionCaraTrasera = new ConfiguracionCara();
            DesplazamientoTrasera = new PuntoXUnit();
            EncabezadoPieProyecto = new EncabezadoPie();
            MarcaDeAguaProyecto = new MarcaDeAgua();
            OtrosParametrosProyecto = new OtrosParametros();
            ParametrosDeEntradaProyecto = new ParametrosDeEntrada();
            MarcasPerforacion = new MarcasDePerforacion();
        }
        /// <summary>
        /// Round-trips through XML, so the serialized members of the copy are newly built objects
        /// shared with nothing in this instance; members XmlSerializer skips come back with
        /// constructor defaults.
        /// </summary>
        public ConfiguracionProyectoV14 Copiar()
        {
            MemoryStream ContenidoLlegadaAuxTemporal1 = new MemoryStream();
            XmlSerializer ArchivoXmlOrigianl1 = new XmlSerializer(typeof(ConfiguracionProyectoV14));
            // Serializing leaves the stream position at the end of the bytes written.
            ArchivoXmlOrigianl1.Serialize(ContenidoLlegadaAuxTemporal1, this);

            XmlSerializer ArchivoXmlOrigianl = new XmlSerializer(typeof(ConfiguracionProyectoV14));
            // Rewinding is required; Deserialize would otherwise start reading at the end and find
            // no document.
            ContenidoLlegadaAuxTemporal1.Position = 0;
            object? InformacionEntradaObjectoAux = ArchivoXmlOrigianl.Deserialize(ContenidoLlegadaAuxTemporal1);
            if (InformacionEntradaObjectoAux != null)
            {
                return (ConfiguracionProyectoV14)InformacionEntradaObjectoAux;
            }
            // Fallback when deserialization yields null: an object with constructor defaults, not
            // a copy of this one.
            return new ConfiguracionProyectoV14();
        }
        /// <summary>
        /// V14's own form of the other parameters; later versions use ConfiguracionOtrosParametros,
        /// so the upgrade copies these six values one by one.
        /// </summary>
        public class OtrosParametros
        {
            public ConfiguracionOtrosParametrosVActual.TiposRutasImagenes TipoRutaImagenes { get; set; }
            public ConfiguracionOtrosParametrosVActual.TipoSalidaPdf PdfPorSeparados { get; set; }
            public int PdfPorSeparadosTamano { get; set; }
            public bool GenerarIDFichero { get; set; }
            public string IDFichero_Semilla { get; set; }
            public ConfiguracionOtrosParametrosVActual.TiposCompresion ComprimirArchivo { get; set; }
            /// <summary>
            /// Defaults: relative image paths, a single PDF (Solo1) with size 0, no file ID, an
            /// empty seed and no compression.
            /// </summary>
            public OtrosParametros()
            {
                this.TipoRutaImagenes = ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas;
                this.PdfPorSeparados = ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.Solo1;
                this.PdfPorSeparadosTamano = 0;
                this.GenerarIDFichero = false;
                this.IDFichero_Semilla = string.Empty;
                this.ComprimirArchivo = ConfiguracionOtrosParametrosVActual.TiposCompresion.SinComprimir;
            }
        }
    }
}
