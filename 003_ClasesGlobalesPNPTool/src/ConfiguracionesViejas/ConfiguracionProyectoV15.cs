/*
 * Holds a project's settings in the V15 layout and upgrades a stored V14 configuration into it.
 * CopiardeV14_V2 takes the XML node of a saved V14 configuration, rebuilds it as a
 * ConfiguracionProyectoV14 through XmlSerializer and passes it to CopiardeV14, which maps each V14
 * property onto this instance. Most properties are moved by reference, while the other-parameters
 * and book settings are written field by field into the objects the constructor created.
 * ConfiguracionProyectoV16.CopiardeV15_V2 later reads this type in the same way.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas
{
    /// <summary>
    /// Compared with V14, MarcasPerforacion and ImagenEnLibro no longer sit at the top level but
    /// inside Configuracionlibro, and OtrosParametrosProyecto has the type
    /// ConfiguracionOtrosParametros.
    /// </summary>
    public class ConfiguracionProyectoV15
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
        /// <summary>
        /// CopiardeV14 writes into this object instead of replacing it, so it must exist
        /// beforehand, as the constructor ensures; the same holds for Configuracionlibro.
        /// </summary>
        public ConfiguracionOtrosParametros OtrosParametrosProyecto { get; set; }
        public ConfiguracionLibro Configuracionlibro { get; set; }
        public CaraDeCarta CaraBlanca { get; set; }
        public bool PanelDoble { get; set; }
        public CaraDeCarta.EnumTipoCara CarasRelleno { get; set; }
        public bool CheckBox_Trasera_100 { get; set; }
        public string ToolStripTextBox_Color_imagen_vacia { get; set; }
        public CaraDeCarta CaraTraseraIgual { get; set; }
        public FuentePersonalizada Fuente { get; set; }
        /// <summary>
        /// Same defaults as V14 plus a new ConfiguracionLibro; when XmlSerializer rebuilds a V15
        /// these values stay for elements the XML lacks.
        /// </summary>
        public ConfiguracionProyectoV15()
        {
            CaraBlanca = new CaraDeCarta() { Ruta = ConfiguracionPrograma.Color_Blanco, Tamano = new PuntoXUnit(), TipoImagen = ImagenesGeneral.TiposImagenes.blanca };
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
            OtrosParametrosProyecto = new ConfiguracionOtrosParametros();
            ParametrosDeEntradaProyecto = new ParametrosDeEntrada();
            Configuracionlibro = new ConfiguracionLibro();
        }
        /// <summary>
        /// Upgrades from raw XML: the node's root element must be the one XmlSerializer expects for
        /// ConfiguracionProyectoV14, otherwise Deserialize throws. A null node leaves this instance
        /// untouched.
        /// </summary>
        public void CopiardeV14_V2(XmlNode ElementoAux)
        {
            if (ElementoAux == null) return;
            MemoryStream StreamAuxiliarRuta = new MemoryStream();
            // Deserialize reads from a Stream here, so the node's text is written through a
            // StreamWriter, which uses UTF-8 by default.
            StreamWriter TextoXMl = new StreamWriter(StreamAuxiliarRuta);
            TextoXMl.Write(ElementoAux.OuterXml);
            // Flush moves the buffered text into the MemoryStream; without it the stream could
            // still be empty when read.
            TextoXMl.Flush();
            // Rewind so Deserialize starts at the first byte just written.
            StreamAuxiliarRuta.Position = 0;

            XmlSerializer ArchivoXmlOrigianl1 = new XmlSerializer(typeof(ConfiguracionProyectoV14));
            object? InformacionEntradaObjectoAux = ArchivoXmlOrigianl1.Deserialize(StreamAuxiliarRuta);
            if (InformacionEntradaObjectoAux != null)
            {
                // The V14 object exists only for this call, so taking its members by reference in
                // CopiardeV14 leaves them with no other owner.
                this.CopiardeV14((ConfiguracionProyectoV14)InformacionEntradaObjectoAux);
            }
            // Closing the writer also closes the MemoryStream under it.
            TextoXMl.Close();
            TextoXMl.Dispose();
        }
        /// <summary>
        /// Maps a V14 configuration onto this instance. Properties of the same type are assigned by
        /// reference, so afterwards this object and the input share those members and a change made
        /// through one shows through the other. The input's OtrosParametrosProyecto must not be
        /// null, because its values are read one by one.
        /// </summary>
        public void CopiardeV14(ConfiguracionProyectoV14 ConfiguracionEntrada)
        {
            ParametrosDeEntradaProyecto = ConfiguracionEntrada.ParametrosDeEntradaProyecto;
            GrupoProyectoGeneral = ConfiguracionEntrada.GrupoProyectoGeneral;
            CuadriculaProyecto = ConfiguracionEntrada.CuadriculaProyecto;
            DisposicionImpresionProyecto = ConfiguracionEntrada.DisposicionImpresionProyecto;
            ConfiguracionCaraFrontal = ConfiguracionEntrada.ConfiguracionCaraFrontal;
            ConfiguracionCaraTrasera = ConfiguracionEntrada.ConfiguracionCaraTrasera;
            DesplazamientoTrasera = ConfiguracionEntrada.DesplazamientoTrasera;
            EncabezadoPieProyecto = ConfiguracionEntrada.EncabezadoPieProyecto;
            MarcaDeAguaProyecto = ConfiguracionEntrada.MarcaDeAguaProyecto;
            // The two other-parameter types differ, so each of the six values goes individually
            // into this instance's own object.
            OtrosParametrosProyecto.TipoRutaImagenes = ConfiguracionEntrada.OtrosParametrosProyecto.TipoRutaImagenes;
            OtrosParametrosProyecto.PdfPorSeparados = ConfiguracionEntrada.OtrosParametrosProyecto.PdfPorSeparados;
            OtrosParametrosProyecto.PdfPorSeparadosTamano = ConfiguracionEntrada.OtrosParametrosProyecto.PdfPorSeparadosTamano;
            OtrosParametrosProyecto.GenerarIDFichero = ConfiguracionEntrada.OtrosParametrosProyecto.GenerarIDFichero;
            OtrosParametrosProyecto.IDFichero_Semilla = ConfiguracionEntrada.OtrosParametrosProyecto.IDFichero_Semilla;
            OtrosParametrosProyecto.ComprimirArchivo = ConfiguracionEntrada.OtrosParametrosProyecto.ComprimirArchivo;
            // Values that sat at the top level in V14 move into Configuracionlibro; its other
            // fields keep the defaults of new ConfiguracionLibro().
            Configuracionlibro.MarcasPerforacion = ConfiguracionEntrada.MarcasPerforacion;
            Configuracionlibro.ImagenEnLibro = ConfiguracionEntrada.ImagenEnLibro;
            // V14 has no spine setting, so every upgraded project gets Izquierda.
            Configuracionlibro.LomoLibro= ConfiguracionPortadaLibro.TiposLomoLibro.Izquierda;
            CaraBlanca = ConfiguracionEntrada.CaraBlanca;
            PanelDoble = ConfiguracionEntrada.PanelDoble;
            CarasRelleno = ConfiguracionEntrada.CarasRelleno;
            // Kept unchanged here; it only takes effect when V16 upgrades this object.
            CheckBox_Trasera_100 = ConfiguracionEntrada.CheckBox_Trasera_100;
            ToolStripTextBox_Color_imagen_vacia = ConfiguracionEntrada.ToolStripTextBox_Color_imagen_vacia;
            CaraTraseraIgual = ConfiguracionEntrada.CaraTraseraIgual;
            Fuente = ConfiguracionEntrada.Fuente;
        }
    }
}
