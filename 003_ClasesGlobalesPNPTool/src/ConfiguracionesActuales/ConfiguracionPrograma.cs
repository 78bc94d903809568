/*
 * Holds the program's settings. A static class keeps the live values, fixed links and file
 * extensions read across the program, with defaults from its static constructor, while an instance
 * class mirrors most of those values: CopiarDeConfiguracionPrograma fills it from the static side
 * and CopiarAConfiguracionPrograma writes it back. A third class holds the layout of a ticket
 * project, with fixed arrays of ten positions. Folder paths stay unset until RutaPrograma is
 * assigned and EstableceRuta_ConfiguracionProgramaGlobal runs, and a language change made through
 * CambiaIdioma also moves the thread cultures.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.LineasCorte;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Idiomas;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.ConfiguracionesActuales
{
    /// <summary>
    /// Settings shared by the whole program for the life of the process; any code may use the
    /// public setters, while the path properties below are set only inside this class.
    /// </summary>
    public static class ConfiguracionPrograma
    {
        public static readonly string VersionPrograma = "20.9.10 - Hindi Carols" ;
        public static readonly string RutaPaypal = "https://www.paypal.com/donate/?hosted_button_id=YOUR_BUTTON_ID&source=url";
        public static readonly string RutaCopisteriaFenlarix = "https://printshop.example/imprimir/18790-cartas-pnp-tool.html";
        public static readonly string RutaAPatreon = "https://www.patreon.com/YOUR_PATREON_PAGE?fan_landing=true";
        public static readonly string RutaCopisteriaFenlarixVersion = "https://printshop.example/descargas/ultimaversion.txt";
        public static readonly string RutaCopisteriaFenlarixVersionBlackList = "https://printshop.example/descargas/blacklist.txt";
        public static readonly string RutaCopisteriaFenlarixDescarga = "https://printshop.example/descargas/PNP_Tool.rar";
        public static readonly string RutaCopisteriaFenlarixNews = "https://printshop.example/descargas/news.html";
        public static readonly string RutaYoutube = "https://www.youtube.com/channel/YOUR_CHANNEL_ID";

        public static readonly string Ruta_Sleeves = "https://www.sleeveyourgames.com/";
        public static readonly string Ruta_BGGuia = "https://boardgamegeek.com/geeklist/164572/card-sleeve-sizes-games";
        public static readonly string Ruta_ProgramaPlantillas = "https://www.templatemaker.nl/en/";
        public static readonly string Ruta_ProgramaPlantillasTableros = "https://incompetech.com/graphpaper/";

        /// <summary>
        /// The Ruta* properties with private setters stay null until
        /// EstableceRuta_ConfiguracionProgramaGlobal builds them from RutaPrograma.
        /// </summary>
        public static string RutaCreaLogs { get; private set; }
        /// <summary>
        /// Public so startup code can set it; it must end in a directory separator because the path
        /// builder appends folder names to it directly.
        /// </summary>
        public static string RutaPrograma { get; set; }
        public static string RutaAconfiguracion { get; private set; }
        public static string RutaArchivosEstilos { get; private set; }
        public static string RutaArchivosEstilosPersonalizados { get; private set; }
        public static string RutaArchivosEstilosAvanzados { get; private set; }
        public static string RutaArchivosImagenes { get; private set; }
        public static string RutaMazosPersonalizados { get; private set; }
        public static string RutaTemporalenApp { get; private set; }
        public static string RutaBanderas { get; private set; }
        public static string RutaIcc { get; private set; }
        public static string RutaATerminosYCondiciones { get; private set; }
        public static string RutaUltimosFicheros { get; private set; }
        public static string RutaColoresPersonalizados { get; private set; }

        /// <summary>
        /// Defaults to the system temporary folder, unlike RutaTemporalenApp, which lies under the
        /// program folder.
        /// </summary>
        public static string RutaFicherosTemporales { get; set; }

        public static Error UltimaVersionPrograma { get; set; }

        public static string Argumentos { get; set; }

        public static string NombreFicheroConfiguracionAPP { get; private set; }

        /// <summary>
        /// Starts as a new IdiomaSoportado; assigning this property directly leaves the thread
        /// cultures as they are, whereas CambiaIdioma changes them too.
        /// </summary>
        public static IdiomaSoportado IdiomaActual { get; set; }

        public static TiposGenerales.TiposResolucionImagen ResolucionPaneles { get; set; }

        /// <summary>
        /// Fixed 1.5 mm margin kept apart from the user-editable MargenImpresora, whose default is
        /// 1 mm on each axis.
        /// </summary>
        public static readonly XUnit MargenImpresoraFenlarix = new((double)XUnit.FromMillimeter(1.5d));

        public static string Pais { get; set; }

        public static TiposGenerales.TiposUnidades SistemaMetrico { get; set; }

        public static TiposGenerales.TiposActualizaciones AvisarActualizaciones { get; set; }

        public static PuntoXUnit MargenImpresora { get; set; }

        /// <summary>
        /// DPIMinimo, DPIMaximo and DPIObjetivo start at 100, 1000 and 300, so the target sits
        /// inside the range; the setters themselves accept any int.
        /// </summary>
        public static int DPIMinimo { get; set; }

        public static int DPIMaximo { get; set; }

        public static int DPIObjetivo { get; set; }

        public static int NumeroImagenesAlarmaRendimiento { get; set; }

        public static TiposGenerales.TiposSalidasAnadirImagenes OpcionDefectoAnadirImagenes { get; set; }

        public static bool MostrarRutaAlPasarRaton { get; set; }

        public static bool AbrirPDFAlTerminar { get; set; }

        public static bool MostrarAvisoCMYK { get; set; }

        /// <summary>
        /// Starts true; the instance class has no field for it, so neither copy method reads or
        /// writes it, unlike MostrarAvisoCMYK.
        /// </summary>
        public static bool MostrarAvisoCMYK_1Vez { get; set; }

        public static bool IniciarVentanaMaximizada { get; set; }

        public static bool AbrirVentanasConfiguracionFlotante { get; set; }

        public static bool CreaLogs { get; set; }

        public static bool EnvioAnalitica { get; set; }

        /// <summary>
        /// Taken once in the static constructor from the culture current at that moment;
        /// CambiaIdioma changes the culture later without updating this value.
        /// </summary>
        public static char SeparadorDecimal { get; set; }

        public static string TerminoSistemaMetrico { get; set; }

        public static string FicheroPNPAbierto { get; set; }

        public static string UltimaCarpeta { get; set; }

        public static int TamanoFicherosPequenos { get; set; }
       
        public static System.Windows.Media.Color UltimoColorSeleccionado { get; set; }

        public static System.Windows.Media.Color ColorBlancoSeleccionado { get; set; }

        public static int Formato_Panel_Setup { get; set; }

        public static PuntoXY TamanoFisicoMonitor { get; set; }

        public static PuntoXYDoble TamanoZoomMonitor { get; set; }
        
        public static string V_Photoshop { get; set; }

        /// <summary>
        /// Colour strings in the form the project settings use; ConfiguracionProyectoTicket takes
        /// Color_Negro as the default for its cut lines and numbering font.
        /// </summary>
        public static readonly string Color_Blanco = "255_255_255_255";
        public static readonly string Color_Negro = "0_0_0_0";
        
        public static readonly string PerfilCMYKDefecto = "Fenlarix_CoatedFOGRA39.icc";
        public static readonly string NombrePerfilCMYKFenlarix = "Coated FOGRA39 (ISO 12647-2:2004)";

        public const string CadenaFinProceso = "End"; // no es la configuración de la cadena, sino del proceso impresión/embebido.
        /// <summary>
        /// Extensions include the leading dot, so they can be appended to a file name or compared
        /// with Path.GetExtension results as they are.
        /// </summary>
        public const string ExtensionProyecto = ".pnp";
        public const string ExtensionEstilos = ".pnps";
        public const string ExtensionMazoPersonalizado = ".pnpm";
        public const string ExtensionEstilosAvanzados = ".pnpa";

        /// <summary>
        /// Builds every folder and file path from RutaPrograma by plain concatenation; for
        /// RutaPrograma /app/ the configuration folder becomes /app/config/ and the styles folder
        /// /app/config/estilos/. Call it after RutaPrograma is set and before any Ruta* property is
        /// read; it also points UltimaCarpeta at the program folder, replacing the empty default.
        /// </summary>
        public static void EstableceRuta_ConfiguracionProgramaGlobal()
        {
            UltimaCarpeta = RutaPrograma;
            RutaAconfiguracion = RutaPrograma + "config" + Path.DirectorySeparatorChar;
            RutaCreaLogs = RutaPrograma + "logs.txt";
            // Order matters: each nested folder is built from a parent assigned on an earlier
            // line, so moving a parent below its subfolders would build them from null or a stale
            // value, giving paths without the right parent part.
            RutaArchivosEstilos = RutaAconfiguracion + "estilos" + Path.DirectorySeparatorChar;
            RutaArchivosEstilosAvanzados = RutaArchivosEstilos + "avanzados" + Path.DirectorySeparatorChar;
            RutaArchivosEstilosPersonalizados = RutaArchivosEstilos + "personalizados" + Path.DirectorySeparatorChar;
            RutaMazosPersonalizados = RutaAconfiguracion + "MazosPersonalizados" + Path.DirectorySeparatorChar;
            RutaArchivosImagenes = RutaAconfiguracion + "Imagenes" + Path.DirectorySeparatorChar;
            RutaBanderas = RutaArchivosImagenes + "flags" + Path.DirectorySeparatorChar;
            RutaATerminosYCondiciones = RutaAconfiguracion + "Web_menu.html";
            RutaUltimosFicheros = RutaAconfiguracion + "LastPNPFiles.txt";
            RutaColoresPersonalizados = RutaAconfiguracion + "CustomColors.txt";
            NombreFicheroConfiguracionAPP = RutaAconfiguracion + "default_appsettings.xml";
            // Sits directly under the program folder rather than under config, like RutaCreaLogs.
            RutaTemporalenApp = RutaPrograma + "temp" + Path.DirectorySeparatorChar;
            RutaIcc = RutaAconfiguracion + "icc" + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Runs once before the first access to any member, so these defaults hold until startup
        /// code or CopiarAConfiguracionPrograma overwrites them; no paths are set here.
        /// </summary>
        static ConfiguracionPrograma()
        {
            AvisarActualizaciones = TiposGenerales.TiposActualizaciones.Menor;
            MargenImpresora = new PuntoXUnit
            {
                X = XUnit.FromMillimeter(1),
                Y = XUnit.FromMillimeter(1)
            };
            
            DPIMinimo = 100;
            DPIMaximo = 1000;
            DPIObjetivo = 300;
            RutaFicherosTemporales = Path.GetTempPath();
            NumeroImagenesAlarmaRendimiento = 300;
            MostrarRutaAlPasarRaton = false;
            AbrirPDFAlTerminar = true;
            MostrarAvisoCMYK = false;
            IniciarVentanaMaximizada = true;
            SistemaMetrico = TiposGenerales.TiposUnidades.mm;
            // Only the first character of the culture's separator string is kept, e.g. ',' for a
            // culture that writes 1,5.
            SeparadorDecimal = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            Formato_Panel_Setup = 100;
            TamanoFisicoMonitor = new PuntoXY();
            V_Photoshop = String.Empty;
            UltimoColorSeleccionado = System.Windows.Media.Colors.Black;
            TerminoSistemaMetrico = "mm";
            FicheroPNPAbierto = String.Empty;
            MostrarAvisoCMYK_1Vez = true;
            UltimaCarpeta = String.Empty;
            TamanoFicherosPequenos = 5;
            AbrirVentanasConfiguracionFlotante = true;
            EnvioAnalitica = true;
            // Reference-typed settings get fresh objects here, so readers find them non-null
            // before any configuration is loaded.
            UltimaVersionPrograma = new();
            TamanoZoomMonitor = new();
            ResolucionPaneles = TiposGenerales.TiposResolucionImagen.MediumBitmap;
            CreaLogs = false;
            OpcionDefectoAnadirImagenes = TiposGenerales.TiposSalidasAnadirImagenes.Ask;
            IdiomaActual = new IdiomaSoportado();
        }

        /// <summary>
        /// Switches the program language: CurrentUICulture picks which localized resources load,
        /// and CurrentCulture drives number and date formatting; passing false ignores the user's
        /// own regional overrides. ValorIdioma must be a culture name the system knows, or the
        /// CultureInfo constructor throws after IdiomaActual is already replaced but before either
        /// culture changes.
        /// </summary>
        public static void CambiaIdioma(IdiomaSoportado IdiomaEntrada)
        {
            IdiomaActual = IdiomaEntrada;
            System.Globalization.CultureInfo.CurrentUICulture = new(IdiomaEntrada.ValorIdioma, false);
            System.Globalization.CultureInfo.CurrentCulture = new(IdiomaEntrada.ValorIdioma, false);
        }
    }

    /// <summary>
    /// Instance copy of most static settings, with the language kept as its code string instead of
    /// an IdiomaSoportado object; MostrarTooltips, SeLanzaProgramaDesdeWindows,
    /// MostrarPantallaNuevoAbrir and VersionPrograma are not touched by either copy method.
    /// </summary>
    public class ConfiguracionProgramaNoEstatica
    {
        public string IdiomaActual { get; set; } 
        public TiposGenerales.TiposUnidades SistemaMetrico { get; set; }
        public TiposGenerales.TiposActualizaciones AvisarActualizaciones { get; set; }
        public PuntoXUnit MargenImpresora { get; set; }
        public int DPIMinimo { get; set; }
        public int DPIMaximo { get; set; }
        public int DPIObjetivo { get; set; }
        public int NumeroImagenesAlarmaRendimiento { get; set; }
        public string RutaFicherosTemporales { get; set; }
        public bool MostrarRutaAlPasarRaton { get; set; }
        public bool AbrirPDFAlTerminar { get; set; }
        public bool MostrarTooltips { get; set; }
        public bool MostrarAvisoCMYK { get; set; }
        public bool IniciarVentanaMaximizada { get; set; }
        public char SeparadorDecimal { get; set; }
        public string TerminoSistemaMetrico { get; set; }
        public string FicheroPNPAbierto { get; set; }
        public string UltimaCarpeta { get; set; }
        public bool AbrirVentanasConfiguracionFlotante { get; set; }
        public string VersionPrograma { get; set; }
        public bool SeLanzaProgramaDesdeWindows { get; set; }
        public bool MostrarPantallaNuevoAbrir { get; set; }
        public int Formato_Panel_Setup { get; set; }

        public PuntoXY TamanoFisicoMonitor { get; set; }

        public string V_Photoshop { get; set; }

        public bool CreaLogs { get; set; }
        public bool EnvioAnalitica { get; set; }
        public int TamanoFicherosPequenos { get; set; }
        public TiposGenerales.TiposSalidasAnadirImagenes OpcionDefectoAnadirImagenes { get; set; }

        public TiposGenerales.TiposResolucionImagen ResolucionPaneles { get; set; }

        /// <summary>
        /// Defaults differ from the static ones: language es, small panel bitmaps, floating
        /// configuration windows off and TamanoFicherosPequenos 0, and fields not set here stay at
        /// their type defaults. Calling CopiarAConfiguracionPrograma on a fresh instance therefore
        /// replaces the static defaults with these; for example, DPIObjetivo 300 becomes 0.
        /// </summary>
        public ConfiguracionProgramaNoEstatica()
        {
            IdiomaActual = "es";
            RutaFicherosTemporales = string.Empty;
            TerminoSistemaMetrico = "mm";
            FicheroPNPAbierto = string.Empty;
            UltimaCarpeta = string.Empty;
            VersionPrograma = string.Empty;
            MargenImpresora = new();
            V_Photoshop = string.Empty;
            TamanoFisicoMonitor = new();
            CreaLogs = false;
            AbrirVentanasConfiguracionFlotante = false;
            TamanoFicherosPequenos = 0;
            EnvioAnalitica = true;
            ResolucionPaneles = TiposGenerales.TiposResolucionImagen.SmallBitmap;
            OpcionDefectoAnadirImagenes = TiposGenerales.TiposSalidasAnadirImagenes.Ask;
        }

        /// <summary>
        /// Writes every mirrored field into the static class; the language code is turned into an
        /// IdiomaSoportado through IdiomasSoportados.DevuelveIdiomaCodigo, but unlike CambiaIdioma
        /// this leaves the thread cultures unchanged.
        /// </summary>
        public void CopiarAConfiguracionPrograma()
        {
            IdiomasSoportados Idiomas = new();

            ConfiguracionPrograma.IdiomaActual = Idiomas.DevuelveIdiomaCodigo(IdiomaActual);
            ConfiguracionPrograma.SistemaMetrico = this.SistemaMetrico;
            ConfiguracionPrograma.AvisarActualizaciones = this.AvisarActualizaciones;
            // The margin and the monitor size are assigned as they are, whereas
            // CopiarDeConfiguracionPrograma builds a new PuntoXUnit from the static margin.
            ConfiguracionPrograma.MargenImpresora = this.MargenImpresora;
            ConfiguracionPrograma.DPIMinimo = this.DPIMinimo;
            ConfiguracionPrograma.DPIMaximo= this.DPIMaximo;
            ConfiguracionPrograma.DPIObjetivo = this.DPIObjetivo;
            ConfiguracionPrograma.NumeroImagenesAlarmaRendimiento = this.NumeroImagenesAlarmaRendimiento;
            ConfiguracionPrograma.RutaFicherosTemporales = this.RutaFicherosTemporales;
            ConfiguracionPrograma.MostrarRutaAlPasarRaton = this.MostrarRutaAlPasarRaton;
            ConfiguracionPrograma.AbrirPDFAlTerminar = this.AbrirPDFAlTerminar;
            ConfiguracionPrograma.MostrarAvisoCMYK = this.MostrarAvisoCMYK;
            ConfiguracionPrograma.IniciarVentanaMaximizada = this.IniciarVentanaMaximizada;
            ConfiguracionPrograma.SeparadorDecimal = this.SeparadorDecimal;
            ConfiguracionPrograma.TerminoSistemaMetrico = this.TerminoSistemaMetrico;
            ConfiguracionPrograma.FicheroPNPAbierto = this.FicheroPNPAbierto;
            ConfiguracionPrograma.UltimaCarpeta = this.UltimaCarpeta;
            ConfiguracionPrograma.Formato_Panel_Setup = this.Formato_Panel_Setup;
            ConfiguracionPrograma.TamanoFisicoMonitor = this.TamanoFisicoMonitor;
            ConfiguracionPrograma.V_Photoshop = this.V_Photoshop;
            ConfiguracionPrograma.CreaLogs = this.CreaLogs;
            ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante = this.AbrirVentanasConfiguracionFlotante;
            ConfiguracionPrograma.TamanoFicherosPequenos = this.TamanoFicherosPequenos;
            ConfiguracionPrograma.EnvioAnalitica = this.EnvioAnalitica;
            ConfiguracionPrograma.ResolucionPaneles = this.ResolucionPaneles;
            ConfiguracionPrograma.OpcionDefectoAnadirImagenes = this.OpcionDefectoAnadirImagenes;
        }

        /// <summary>
        /// Reads the static settings into this object; the language is stored as its ValorIdioma
        /// code, the reverse of the lookup in CopiarAConfiguracionPrograma, so a round trip keeps
        /// the same language when that lookup finds the code.
        /// </summary>
        public void CopiarDeConfiguracionPrograma()
        {
            this.IdiomaActual = ConfiguracionPrograma.IdiomaActual.ValorIdioma;
            this.SistemaMetrico = ConfiguracionPrograma.SistemaMetrico;
            this.AvisarActualizaciones = ConfiguracionPrograma.AvisarActualizaciones;
            this.MargenImpresora = new PuntoXUnit( ConfiguracionPrograma.MargenImpresora );
            this.DPIMinimo = ConfiguracionPrograma.DPIMinimo;
            this.DPIMaximo = ConfiguracionPrograma.DPIMaximo;
            this.DPIObjetivo = ConfiguracionPrograma.DPIObjetivo;
            this.NumeroImagenesAlarmaRendimiento = ConfiguracionPrograma.NumeroImagenesAlarmaRendimiento;
            this.RutaFicherosTemporales = ConfiguracionPrograma.RutaFicherosTemporales;
            this.MostrarRutaAlPasarRaton = ConfiguracionPrograma.MostrarRutaAlPasarRaton;
            this.AbrirPDFAlTerminar = ConfiguracionPrograma.AbrirPDFAlTerminar;
            this.MostrarAvisoCMYK = ConfiguracionPrograma.MostrarAvisoCMYK;
            this.IniciarVentanaMaximizada = ConfiguracionPrograma.IniciarVentanaMaximizada;
            this.SeparadorDecimal = ConfiguracionPrograma.SeparadorDecimal;
            this.TerminoSistemaMetrico = ConfiguracionPrograma.TerminoSistemaMetrico;
            this.FicheroPNPAbierto = ConfiguracionPrograma.FicheroPNPAbierto;
            this.UltimaCarpeta = ConfiguracionPrograma.UltimaCarpeta;
            this.Formato_Panel_Setup = ConfiguracionPrograma.Formato_Panel_Setup;
            this.TamanoFisicoMonitor = ConfiguracionPrograma.TamanoFisicoMonitor;
            this.V_Photoshop = ConfiguracionPrograma.V_Photoshop;
            this.CreaLogs = ConfiguracionPrograma.CreaLogs;
            this.AbrirVentanasConfiguracionFlotante = ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante;
            this.TamanoFicherosPequenos = ConfiguracionPrograma.TamanoFicherosPequenos;
            this.EnvioAnalitica = ConfiguracionPrograma.EnvioAnalitica;
            this.ResolucionPaneles = ConfiguracionPrograma.ResolucionPaneles;
            this.OpcionDefectoAnadirImagenes = ConfiguracionPrograma.OpcionDefectoAnadirImagenes;
        }
    }

    /// <summary>
    /// Settings of a ticket project: sheet and ticket size, cut lines, background image, numbering
    /// range and font, coupons per ticket, and up to ten perforation line and numerator positions.
    /// </summary>
    public class ConfiguracionProyectoTicket
    {
        /// <summary>
        /// Holds a pixel position and a metric position side by side; the constructor creates both,
        /// so neither starts null.
        /// </summary>
        public class Coordenadas
        {
            public PuntoXY PosicionPixeles { get; set; }

            public PuntoXUnit PosicionMetrico { get; set; }

            public Coordenadas()
            {
                PosicionPixeles = new();
                PosicionMetrico = new();
            }
        }

        public PuntoXUnit TamanoTicket { get; set; }
        public PuntoXY NumeroColumnasFilas { get; set; }
        public int IndiceComboPapel { get; set; }
        public PuntoXUnit TamanoPapel { get; set; }
        public LineasDeCorte.TiposLineaCorte LineasCorteFrontal { get; set; }
        public XUnit GrosorCorteFrontal { get; set; }
        public string ColorCorteFrontal { get; set; }

        public ConfiguracionOtrosParametrosVActual.TiposRutasImagenes TipoRutaImagenes { get; set; }
        public int FactorEscala { get; set; }
        public string RutaImagen { get; set; }
        public ImagenesGeneral.PropiedadesRotacion TicketPropiedadesRotacion { get; set; }  // cuando vienen de CONFIGPROYECTOTICKET

        public string IDFichero_Semilla { get; set; }
        public FuentePersonalizada Fuente { get; set; }
        public string FuenteColor { get; set; }
        /// <summary>
        /// NumeradorDe and NumeradorHasta both start at 1, so a fresh ticket numbers a single
        /// value; the setters accept any pair of ints.
        /// </summary>
        public int NumeradorDe { get; set; }
        public int NumeradorHasta { get; set; }
        public Coordenadas NumeradorMatrizPos { get; set; }
        public int CuponesPorTicket { get; set; }
        public XUnit TamanoCuponX { get; set; }
        public bool NumerosDiferentesEnCupones { get; set; }
        public bool MostrarNumeroEnMatriz { get; set; }
        public XUnit TamanoMatriz { get; set; }
        public bool NumeroEnMatrizVertical { get; set; }
        public XUnit Sangrado { get; set; }

        /// <summary>
        /// Public fields with a fixed length of ten; the constructor fills every slot, so indices 0
        /// to 9 are non-null after construction and any other index throws.
        /// </summary>
        public Coordenadas[] LineasPerforacion_PosicionMetricaX = new Coordenadas[10];

        public Coordenadas[] NumeradoresPos = new Coordenadas[10];

        public ConfiguracionProyectoTicket()
        {
            IDFichero_Semilla = "SO";
            LineasCorteFrontal = LineasDeCorte.TiposLineaCorte.Normal;
            GrosorCorteFrontal = 0;
            ColorCorteFrontal = ConfiguracionPrograma.Color_Negro;
            FuenteColor = ConfiguracionPrograma.Color_Negro;
            NumeroEnMatrizVertical = true;
            RutaImagen = string.Empty;
            NumeradorDe = 1;
            NumeradorHasta = 1;
            CuponesPorTicket = 1;
            TamanoTicket = new();
            NumeroColumnasFilas = new();
            TamanoPapel = new();
            FactorEscala = 100;
            Sangrado = XUnit.FromMillimeter(2d);
            Fuente = new FuentePersonalizada( new System.Drawing.Font("Arial", 8) );
            NumeradorMatrizPos = new();
            // The bound must match the ten slots of both arrays above; changing a size without
            // changing this bound leaves null slots or throws IndexOutOfRangeException.
            for ( int i = 0; i < 10; i++)
            {
                LineasPerforacion_PosicionMetricaX[i] = new();
                NumeradoresPos[i] = new();
            }
            TicketPropiedadesRotacion = new();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value fields are duplicated, but the copy shares
        /// the same Coordenadas arrays and Coordenadas objects with the original, so editing a
        /// position in one shows up in the other.
        /// </summary>
        public ConfiguracionProyectoTicket Copiar()
        {
            return (ConfiguracionProyectoTicket)this.MemberwiseClone();
        }
    }
}
