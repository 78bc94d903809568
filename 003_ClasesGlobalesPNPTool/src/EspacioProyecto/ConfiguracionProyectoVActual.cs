/*
 * Gathers every setting of a project into one object: input paths, project group, card grid, print
 * layout, front and back face settings, back offset and rotation, header and footer, watermark,
 * output options, book options, placeholder faces, font and a card-size lock. The constructor
 * creates each reference-typed property, so none of them starts null. Copiar overwrites this
 * configuration from another one. It mostly copies into the sub-objects this instance already
 * owns, but it replaces the back offset and the header and footer with new objects.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class ConfiguracionProyectoVActual
    {

        public ParametrosDeEntrada ParametrosDeEntradaProyecto { get; set; }
        public GrupoProyecto GrupoProyectoGeneral { get; set; }
        public Cuadricula CuadriculaProyecto { get; set; }
        public DisposicionImpresion DisposicionImpresionProyecto { get; set; }

        public ConfiguracionCara ConfiguracionCaraFrontal { get; set; }
        public ConfiguracionCara ConfiguracionCaraTrasera { get; set; }
        public PuntoXUnit DesplazamientoTrasera { get; set; }
        public double RotacionTrasera { get; set; }
        public EncabezadoPie EncabezadoPieProyecto { get; set; }
        public MarcaDeAgua MarcaDeAguaProyecto { get; set; }
        public ConfiguracionOtrosParametrosVActual OtrosParametrosProyecto { get; set; }

       
        public ConfiguracionLibro Configuracionlibro { get; set; }
        public CaraDeCarta CaraBlanca { get; set; }


        public bool PanelDoble { get; set; }
        public CaraDeCarta.EnumTipoCara CarasRelleno { get; set; }
        public string ToolStripTextBox_Color_imagen_vacia { get; set; }
        public CaraDeCarta CaraTraseraIgual { get; set; }
       
        public Tipos.FuentePersonalizada Fuente { get; set; }
        public bool Bloquear_TamanoCarta { get; set; }


        public ConfiguracionProyectoVActual()
        {
            // CaraBlanca is set up as a white face: its Ruta is
            // ConfiguracionPrograma.Color_Blanco, its type is blanca, and its rotation and both
            // flips are cleared.
            CaraBlanca = new CaraDeCarta() { Ruta = ConfiguracionPrograma.Color_Blanco, Tamano = new PuntoXUnit(), TipoImagen = ImagenesGeneral.TiposImagenes.blanca };
            CaraBlanca.PropiedadesRotacion.Angulo_Rotacion = 0;
            CaraBlanca.PropiedadesRotacion.Voltear_Vertical = false;
            CaraBlanca.PropiedadesRotacion.Voltear_Horizontal = false;
            Fuente = new Tipos.FuentePersonalizada();
            ToolStripTextBox_Color_imagen_vacia = string.Empty;
            CaraTraseraIgual = new CaraDeCarta();
            GrupoProyectoGeneral = new GrupoProyecto();
            CuadriculaProyecto = new Cuadricula();
            DisposicionImpresionProyecto = new DisposicionImpresion();
            ConfiguracionCaraFrontal = new ConfiguracionCara();
            ConfiguracionCaraTrasera = new ConfiguracionCara();
            DesplazamientoTrasera = new PuntoXUnit();
            EncabezadoPieProyecto = new EncabezadoPie();
            MarcaDeAguaProyecto = new MarcaDeAgua();
            OtrosParametrosProyecto = new ConfiguracionOtrosParametrosVActual();
            ParametrosDeEntradaProyecto = new ParametrosDeEntrada();
            Configuracionlibro = new ConfiguracionLibro();
            // The card-size lock starts on, while the other flags keep their false default.
            Bloquear_TamanoCarta = true;

        }

        /// <summary>
        /// Entrada and each of its sub-objects must be non-null, since every sub-object is read or
        /// copied without checks.
        /// </summary>
        public void Copiar(ConfiguracionProyectoVActual Entrada)
        {
            ParametrosDeEntradaProyecto.Copiar(Entrada.ParametrosDeEntradaProyecto);
            GrupoProyectoGeneral.Copiar(Entrada.GrupoProyectoGeneral);
            CuadriculaProyecto.Copiar(Entrada.CuadriculaProyecto);
            DisposicionImpresionProyecto.Copiar(Entrada.DisposicionImpresionProyecto);
            ConfiguracionCaraFrontal.Copiar(Entrada.ConfiguracionCaraFrontal);
            ConfiguracionCaraTrasera.Copiar(Entrada.ConfiguracionCaraTrasera);
            // A new PuntoXUnit is built here, so the two configurations never share the offset
            // object.
            DesplazamientoTrasera = new PuntoXUnit(Entrada.DesplazamientoTrasera);
            RotacionTrasera = Entrada.RotacionTrasera;
            // Replaced by a clone instead of copied in place, so code still holding the previous
            // header object no longer sees this project's header.
            EncabezadoPieProyecto = Entrada.EncabezadoPieProyecto.Clone();
            MarcaDeAguaProyecto.Copiar(Entrada.MarcaDeAguaProyecto);
            OtrosParametrosProyecto.Copiar(Entrada.OtrosParametrosProyecto);
            Configuracionlibro.Copiar(Entrada.Configuracionlibro);
            CaraBlanca.Copiar(Entrada.CaraBlanca);
            PanelDoble = Entrada.PanelDoble;
            CarasRelleno = Entrada.CarasRelleno;
            ToolStripTextBox_Color_imagen_vacia = Entrada.ToolStripTextBox_Color_imagen_vacia;
            // Copied into the existing object, so references to CaraTraseraIgual held elsewhere
            // stay valid and see the new values.
            CaraTraseraIgual.Copiar(Entrada.CaraTraseraIgual);
            Fuente.Copiar(Entrada.Fuente);
            Bloquear_TamanoCarta = Entrada.Bloquear_TamanoCarta;
        }
    }
}
