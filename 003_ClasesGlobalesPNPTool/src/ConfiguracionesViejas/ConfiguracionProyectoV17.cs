/*
 * Reads a version-17 project configuration from XML and upgrades it. Abrir turns an XmlNode whose
 * element is named ConfiguracionProyectoVActual, the name set by XmlRoot, into this type, then
 * returns the current format through ConvertirAV18. CopiardeV16 goes the other way: it fills this
 * instance from a version-16 node or object. On that path the other-parameters section passes
 * through V1, V2 and the current type. The constructor sets defaults that XmlSerializer keeps for
 * any element absent from the file.
 */
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using iText.Kernel.Geom;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas {
    /// <summary>
    /// Clase que almacena toda la configuración necesaria del proyecto para ser guardada en un archivo XML
    /// </summary>
    [XmlRoot("ConfiguracionProyectoVActual")]
    public class ConfiguracionProyectoV17 {
        /// <summary>
        /// Parámetros de entrada del proyecto
        /// </summary>
        public ParametrosDeEntrada ParametrosDeEntradaProyecto {
            get; set;
        }  

        public GrupoProyecto GrupoProyectoGeneral {
            get; set;
        }

        public Cuadricula CuadriculaProyecto {
            get; set;
        }

        /// <summary>
        /// Print layout is kept in the V0 type; ConvertirAV18 upgrades it through CopiarV0.
        /// </summary>
        public DisposicionImpresionV0 DisposicionImpresionProyecto {
            get; set;
        }  

        public ConfiguracionCara ConfiguracionCaraFrontal {
            get; set;
        }

        public ConfiguracionCara ConfiguracionCaraTrasera {
            get; set;
        }

        public PuntoXUnit DesplazamientoTrasera {
            get; set;
        }

        public double RotacionTrasera {
            get; set;
        }

        public EncabezadoPie EncabezadoPieProyecto {
            get; set;
        }

        public MarcaDeAgua MarcaDeAguaProyecto {
            get; set;
        }

        /// <summary>
        /// Already in the current type, so ConvertirAV18 copies it with Copiar, while V16 data must
        /// first be upgraded from V1.
        /// </summary>
        public ConfiguracionOtrosParametrosVActual OtrosParametrosProyecto {
            get; set;
        }

        public ConfiguracionLibro Configuracionlibro {
            get; set;
        }

        public CaraDeCarta CaraBlanca {
            get; set;
        }

        public bool PanelDoble {
            get; set;
        }

        public CaraDeCarta.EnumTipoCara CarasRelleno {
            get; set;
        }

        /// <summary>
        /// A color string for empty images, copied unchanged by both conversions.
        /// </summary>
        public string ToolStripTextBox_Color_imagen_vacia {
            get; set;
        }

        public CaraDeCarta CaraTraseraIgual {
            get; set;
        }

        public FuentePersonalizada Fuente {
            get; set;
        }
        /// <summary>
        /// Parámetro que indica si se puede modificar, o no, el tamaño de la carta o de la espalda
        /// </summary>
        public bool Bloquear_TamanoCarta {
            get; set;
        }    

        /// <summary>
        /// XmlSerializer calls this constructor before filling properties from the XML, so each
        /// value set here survives for every element the file lacks.
        /// </summary>
        public ConfiguracionProyectoV17() {
            //Inicializaciones que necesitan más inicializaciones
            CaraBlanca = new CaraDeCarta {
                Ruta = ConfiguracionPrograma.Color_Blanco,
                Tamano = new PuntoXUnit(),
                TipoImagen = ImagenesGeneral.TiposImagenes.blanca                
            };

            // The blank face starts unrotated and unflipped.
            CaraBlanca.PropiedadesRotacion.Angulo_Rotacion = 0;
            CaraBlanca.PropiedadesRotacion.Voltear_Vertical = false;
            CaraBlanca.PropiedadesRotacion.Voltear_Horizontal = false;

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
            OtrosParametrosProyecto = new ConfiguracionOtrosParametrosVActual();
            ParametrosDeEntradaProyecto = new ParametrosDeEntrada();
            Configuracionlibro = new ConfiguracionLibro();

            // Card size starts locked; CopiardeV16 also forces it to true whatever the input
            // holds.
            Bloquear_TamanoCarta = true;
        }

        /// <summary>
        /// Método que se encarga de abrir un archivo XML que tiene guardad la configuración y lo carga en dicha clase
        /// </summary>
        /// <param name="ElementoAux">Archivo XML en el que está guardada la configuración</param>
        public ConfiguracionProyectoVActual Abrir(XmlNode ElementoAux) {
            // A null node returns null, not an empty configuration.
            if(ElementoAux == null) {
                return null;
            }

            // This default configuration is returned when deserialization gives null.
            ConfiguracionProyectoVActual nuevaconfiguracion = new ConfiguracionProyectoVActual();

            //Esta parte del algoritmo (XmlReadMento6.ReadMenuFromXml) está sacado de aquí https://stackoverflow.com/questions/25045854/deserialize-an-xml-file-from-an-xmlnode
            //pero con pequeñas modificaciones...
            MemoryStream MemStreamAux = new MemoryStream();
            // The node's OuterXml is written into a memory stream, flushed so the buffered text
            // reaches the stream, and rewound to position 0 so the serializer reads from the
            // start.
            StreamWriter Writerstream2 = new StreamWriter(MemStreamAux);

            Writerstream2.Write(ElementoAux.OuterXml);
            Writerstream2.Flush();
            MemStreamAux.Position = 0;

            // The serializer targets V17, so the node's element name must match this class's
            // XmlRoot.
            XmlSerializer serializeAux = new XmlSerializer(typeof(ConfiguracionProyectoV17));
            object resultingMessages = serializeAux.Deserialize(MemStreamAux);

            if(resultingMessages != null) {
                ConfiguracionProyectoV17 ConfiguracionProyectoV17Aux = (ConfiguracionProyectoV17)resultingMessages;
                nuevaconfiguracion = ConvertirAV18(ConfiguracionProyectoV17Aux);
            }            

            // The writer is closed only after deserialization has finished with the stream.
            Writerstream2.Close();
            Writerstream2.Dispose();

            return nuevaconfiguracion;
        }

        /// <summary>
        /// Convierte la configuración antigua en la configuración actual
        /// </summary>
        /// <param name="ConfiguracionEntrada"></param>
        /// <returns></returns>
        public static ConfiguracionProyectoVActual ConvertirAV18(ConfiguracionProyectoV17 ConfiguracionEntrada) {
            // Builds a new current configuration and fills each section by calling Copiar on the
            // new object's sections. The back offset is copied with the PuntoXUnit copy
            // constructor and the header and footer with Clone. Plain values such as rotation,
            // double panel and fill faces are assigned directly.
            ConfiguracionProyectoVActual ConfiguracionActualAux = new ConfiguracionProyectoVActual();

            ConfiguracionActualAux.ParametrosDeEntradaProyecto.Copiar(ConfiguracionEntrada.ParametrosDeEntradaProyecto);
            ConfiguracionActualAux.GrupoProyectoGeneral.Copiar(ConfiguracionEntrada.GrupoProyectoGeneral);
            ConfiguracionActualAux.CuadriculaProyecto.Copiar(ConfiguracionEntrada.CuadriculaProyecto);
            ConfiguracionActualAux.ConfiguracionCaraFrontal.Copiar(ConfiguracionEntrada.ConfiguracionCaraFrontal);
            ConfiguracionActualAux.ConfiguracionCaraTrasera.Copiar(ConfiguracionEntrada.ConfiguracionCaraTrasera);

            ConfiguracionActualAux.DesplazamientoTrasera = new PuntoXUnit(ConfiguracionEntrada.DesplazamientoTrasera);
            ConfiguracionActualAux.RotacionTrasera = ConfiguracionEntrada.RotacionTrasera;

            ConfiguracionActualAux.EncabezadoPieProyecto = ConfiguracionEntrada.EncabezadoPieProyecto.Clone();
            ConfiguracionActualAux.MarcaDeAguaProyecto.Copiar(ConfiguracionEntrada.MarcaDeAguaProyecto);
            ConfiguracionActualAux.OtrosParametrosProyecto.Copiar(ConfiguracionEntrada.OtrosParametrosProyecto);
            ConfiguracionActualAux.Configuracionlibro.Copiar(ConfiguracionEntrada.Configuracionlibro);

            ConfiguracionActualAux.CaraTraseraIgual.Copiar(ConfiguracionEntrada.CaraTraseraIgual);
            ConfiguracionActualAux.CaraBlanca.Copiar(ConfiguracionEntrada.CaraBlanca);
            ConfiguracionActualAux.PanelDoble = ConfiguracionEntrada.PanelDoble;
            ConfiguracionActualAux.CarasRelleno = ConfiguracionEntrada.CarasRelleno;
            ConfiguracionActualAux.ToolStripTextBox_Color_imagen_vacia = ConfiguracionEntrada.ToolStripTextBox_Color_imagen_vacia;
            ConfiguracionActualAux.Fuente.Copiar(ConfiguracionEntrada.Fuente);
            ConfiguracionActualAux.Bloquear_TamanoCarta = ConfiguracionEntrada.Bloquear_TamanoCarta;

            // Print layout goes last, through CopiarV0, because the source still holds the
            // DisposicionImpresionV0 type.
            ConfiguracionActualAux.DisposicionImpresionProyecto.CopiarV0(ConfiguracionEntrada.DisposicionImpresionProyecto);

            return ConfiguracionActualAux;
        }

        /// <summary>
        /// Uses the same memory-stream approach as Abrir but deserializes V16 and writes into this
        /// instance. ElementoAux must not be null, since OuterXml is read without a check.
        /// </summary>
        public void CopiardeV16(XmlNode ElementoAux) {            
            MemoryStream MemStreamAux = new MemoryStream();
            StreamWriter Writerstream2 = new StreamWriter(MemStreamAux);

            Writerstream2.Write(ElementoAux.OuterXml);
            Writerstream2.Flush();
            MemStreamAux.Position = 0;

            XmlSerializer serializeAux = new XmlSerializer(typeof(ConfiguracionProyectoV16));
            object resultingMessages = serializeAux.Deserialize(MemStreamAux);

            if(resultingMessages != null) {
                ConfiguracionProyectoV16 ConfiguracionAux = (ConfiguracionProyectoV16)resultingMessages;
                // If deserialization gives null, this instance keeps its current values.
                CopiardeV16(ConfiguracionAux);
            }

            Writerstream2.Close();
            Writerstream2.Dispose();
        }

        /// <summary>
        /// Sections are assigned straight from the input rather than passed through Copiar, as
        /// ConvertirAV18 does.
        /// </summary>
        public void CopiardeV16(ConfiguracionProyectoV16 ConfiguracionEntrada) {
            ParametrosDeEntradaProyecto = ConfiguracionEntrada.ParametrosDeEntradaProyecto;
            GrupoProyectoGeneral = ConfiguracionEntrada.GrupoProyectoGeneral;
            CuadriculaProyecto = ConfiguracionEntrada.CuadriculaProyecto;
            DisposicionImpresionProyecto = ConfiguracionEntrada.DisposicionImpresionProyecto;
            ConfiguracionCaraFrontal = ConfiguracionEntrada.ConfiguracionCaraFrontal;
            ConfiguracionCaraTrasera = ConfiguracionEntrada.ConfiguracionCaraTrasera;

            DesplazamientoTrasera = ConfiguracionEntrada.DesplazamientoTrasera;
            EncabezadoPieProyecto = ConfiguracionEntrada.EncabezadoPieProyecto;
            MarcaDeAguaProyecto = ConfiguracionEntrada.MarcaDeAguaProyecto;

            // V16 stores other parameters in V1 form. They go V1 to V2 through CopiardeV1, which
            // adds RGB and the default profile, then into the existing current object through
            // CopiardeV2.
            ConfiguracionOtrosParametrosV2 OtrosParametrosAux = new ConfiguracionOtrosParametrosV2();
            OtrosParametrosAux.CopiardeV1(ConfiguracionEntrada.OtrosParametrosProyecto);
            OtrosParametrosProyecto.CopiardeV2(OtrosParametrosAux);

            Configuracionlibro = ConfiguracionEntrada.Configuracionlibro;

            CaraBlanca = ConfiguracionEntrada.CaraBlanca;
            PanelDoble = ConfiguracionEntrada.PanelDoble;
            CarasRelleno = ConfiguracionEntrada.CarasRelleno;
            ToolStripTextBox_Color_imagen_vacia = ConfiguracionEntrada.ToolStripTextBox_Color_imagen_vacia;
            CaraTraseraIgual = ConfiguracionEntrada.CaraTraseraIgual;
            Fuente = ConfiguracionEntrada.Fuente;

            // Colorspace is forced to RGB and card size is locked after the copy, whatever the V16
            // data held.
            OtrosParametrosProyecto.Colorspace = ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB;
            Bloquear_TamanoCarta = true;
        }
    }
}
