/*
 * Holds a project's settings in the V16 layout and upgrades a stored V15 configuration into it.
 * CopiardeV15_V2 rebuilds the XML node as a ConfiguracionProyectoV15 with XmlSerializer and hands
 * it to CopiardeV15, which moves most properties by reference and fills the other-parameters and
 * book settings field by field. The one layout change from V15 is that CheckBox_Trasera_100 is
 * gone; when it was true, the copy turns it into a value in the print layout instead.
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
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.ConfiguracionesViejas
{
    /// <summary>
    /// Its members match ConfiguracionProyectoV15 apart from CheckBox_Trasera_100, so CopiardeV15
    /// can assign nearly every property one to one.
    /// </summary>
    public class ConfiguracionProyectoV16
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
        /// CopiardeV15 writes into this object and into Configuracionlibro rather than replacing
        /// them, so both must exist first; the constructor creates them.
        /// </summary>
        public ConfiguracionOtrosParametros OtrosParametrosProyecto { get; set; }
        public ConfiguracionLibro Configuracionlibro { get; set; }
        public CaraDeCarta CaraBlanca { get; set; }
        public bool PanelDoble { get; set; }
        public CaraDeCarta.EnumTipoCara CarasRelleno { get; set; }
        public string ToolStripTextBox_Color_imagen_vacia { get; set; }
        public CaraDeCarta CaraTraseraIgual { get; set; }
        public FuentePersonalizada Fuente { get; set; }
        /// <summary>
        /// Defaults match V15; they stay in place for elements missing from XML that XmlSerializer
        /// reads into a V16.
        /// </summary>
        public ConfiguracionProyectoV16()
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
        /// Upgrades from raw XML: the node's root must match what XmlSerializer expects for
        /// ConfiguracionProyectoV15, or Deserialize throws; a null node changes nothing. The steps
        /// mirror ConfiguracionProyectoV15.CopiardeV14_V2.
        /// </summary>
        public void CopiardeV15_V2(XmlNode ElementoAux)
        {
            if (ElementoAux == null) return;
            MemoryStream StreamAuxiliarRuta = new MemoryStream();
            StreamWriter TextoXMl = new StreamWriter(StreamAuxiliarRuta);
            // Flush before rewinding: buffered text reaches the MemoryStream only then, and
            // Deserialize must start at position 0.
            TextoXMl.Write(ElementoAux.OuterXml);
            TextoXMl.Flush();
            StreamAuxiliarRuta.Position = 0;

            XmlSerializer ArchivoXmlOrigianl1 = new XmlSerializer(typeof(ConfiguracionProyectoV15));
            object? InformacionEntradaObjectoAux = ArchivoXmlOrigianl1.Deserialize(StreamAuxiliarRuta);
            if (InformacionEntradaObjectoAux != null)
            {
                // The freshly deserialized V15 has no other owner, so CopiardeV15 can take its
                // members by reference.
                this.CopiardeV15((ConfiguracionProyectoV15)InformacionEntradaObjectoAux);
            }
            // Closing the writer closes the MemoryStream as well.
            TextoXMl.Close();
            TextoXMl.Dispose();
        }
        /// <summary>
        /// Maps a V15 configuration onto this instance. Properties of the same type are shared by
        /// reference with the input rather than cloned. The input's OtrosParametrosProyecto and
        /// Configuracionlibro must not be null, because their fields are read one by one.
        /// </summary>
        public void CopiardeV15(ConfiguracionProyectoV15 ConfiguracionEntrada)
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
            // Copied value by value into this instance's own ConfiguracionOtrosParametros, which
            // is kept rather than swapped for the input's object.
            OtrosParametrosProyecto.TipoRutaImagenes = ConfiguracionEntrada.OtrosParametrosProyecto.TipoRutaImagenes;
            OtrosParametrosProyecto.PdfPorSeparados = ConfiguracionEntrada.OtrosParametrosProyecto.PdfPorSeparados;
            OtrosParametrosProyecto.PdfPorSeparadosTamano = ConfiguracionEntrada.OtrosParametrosProyecto.PdfPorSeparadosTamano;
            OtrosParametrosProyecto.GenerarIDFichero = ConfiguracionEntrada.OtrosParametrosProyecto.GenerarIDFichero;
            OtrosParametrosProyecto.IDFichero_Semilla = ConfiguracionEntrada.OtrosParametrosProyecto.IDFichero_Semilla;
            OtrosParametrosProyecto.ComprimirArchivo = ConfiguracionEntrada.OtrosParametrosProyecto.ComprimirArchivo;
            // Only MarcasPerforacion and ImagenEnLibro come from the input's book settings;
            // LomoLibro is set to Izquierda whatever the input held, and any other fields keep the
            // defaults of new ConfiguracionLibro().
            Configuracionlibro.MarcasPerforacion = ConfiguracionEntrada.Configuracionlibro.MarcasPerforacion;
            Configuracionlibro.ImagenEnLibro = ConfiguracionEntrada.Configuracionlibro.ImagenEnLibro;
            Configuracionlibro.LomoLibro = ConfiguracionPortadaLibro.TiposLomoLibro.Izquierda;
            CaraBlanca = ConfiguracionEntrada.CaraBlanca;
            PanelDoble = ConfiguracionEntrada.PanelDoble;
            CarasRelleno = ConfiguracionEntrada.CarasRelleno;
            // Must run after DisposicionImpresionProyecto is taken from the input above, or the
            // change would land on the constructor's object, which that assignment discards. A V15
            // with CheckBox_Trasera_100 true yields ImagenTrasera = SoloUna; with false,
            // ImagenTrasera stays as the input's layout had it. Because the layout object is
            // shared, the input sees the change too.
            if (ConfiguracionEntrada.CheckBox_Trasera_100) DisposicionImpresionProyecto.ImagenTrasera = ImagenesTraseras.SoloUna;
            ToolStripTextBox_Color_imagen_vacia = ConfiguracionEntrada.ToolStripTextBox_Color_imagen_vacia;
            CaraTraseraIgual = ConfiguracionEntrada.CaraTraseraIgual;
            Fuente = ConfiguracionEntrada.Fuente;
        }
    }
}
