/*
 * Turns a version 4 PdfCartas XML file into a saved .pnp project. LeeFichero first runs
 * DetectaErrores, which checks that the file exists, deserializes it into Bsk and rejects any
 * version other than 4. It then builds a Proyecto from the default style file and deserializes the
 * XML a second time. The Lee* helpers map the numeric Bsk fields onto print layout, grid, cut-line
 * style and deck. The project is written next to the source file under a unique name, and that
 * path comes back in Error.Message with HayError left false.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.LineasCorte;
using System.Xml;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase utilizada para cargar los datos de los ficheros PdfCartas.
    /// </summary>
    public class FicheroPdfCartas
    {
        /// <summary>
        /// Clase contenedora de cada imágen del ficheros PdfCartas
        /// </summary>
        public class Imagen
        {
            /// <summary>
            /// An empty Url becomes a blank card; a Url starting with a backslash is resolved
            /// against the XML file's folder.
            /// </summary>
            public string Url { get; set; }
            /// <summary>
            /// Written over the added card's NumerodeCopias once the card is in the deck.
            /// </summary>
            public int Copias { get; set; }
            public Imagen()
            {
            }
        }
        /// <summary>
        /// Clase contenedora del fichero pdfcartas
        /// </summary>
        public class Bsk
        {
            /// <summary>
            /// Any value other than 4 stops the load in DetectaErrores.
            /// </summary>
            public int Version { get; set; }
            /// <summary>
            /// 1 means a fixed 2 rows by 4 columns landscape layout and 2 means the Man* fields are
            /// used; any other value keeps the default DisposicionImpresion.
            /// </summary>
            public int Modo { get; set; }
            /// <summary>
            /// 0 means A4, 1 means A3 and 2 means a custom size from ManPagAncho and ManPagAlto in
            /// millimetres; other values keep the default paper.
            /// </summary>
            public int ManTamaño { get; set; }
            public int ManHorizontal { get; set; }
            public int ManColumnas { get; set; }
            public int ManFilas { get; set; }
            public int ManPagAncho { get; set; }
            public int ManPagAlto { get; set; }
            public int Colocar { get; set; }
            /// <summary>
            /// Applied as both X and Y separation, in millimetres, only when Colocar is 0.
            /// </summary>
            public int SepMargen { get; set; }
            /// <summary>
            /// ForAncho and ForAlto are millimetres; 0 keeps the default card size on that axis.
            /// </summary>
            public int ForAncho { get; set; }
            public int ForAlto { get; set; }
            /// <summary>
            /// 0 keeps the default cut lines, 1 selects Normal and any other value selects
            /// Completa.
            /// </summary>
            public int Corte { get; set; }
            public int CorLineas { get; set; }
            /// <summary>
            /// Line thickness in points, read only when Corte is not 0.
            /// </summary>
            public int CorLinAncho { get; set; }
            public Imagen[] Imagenes { get; set; }
            public Bsk()
            {
            }
        }
        /// <summary>
        /// Método que se encarga de detectar los posibles errores al cargar el fichero
        /// </summary>
        /// <param name="Ruta">Ruta del fichero</param>
        /// <returns>Clase con los datos del error</returns>
        private static Error DetectaErrores(string Ruta)
        {
            Error LosErrores = new();
            // A missing file returns at once, so the XML reader is never opened on a bad path.
            if (!File.Exists(Ruta))
            {
                LosErrores.HayError = true;
                LosErrores.Message = Ruta + " not found";
                return LosErrores;
            }
            else
            {
                //
                var deserializer = new XmlSerializer(typeof(Bsk));
                Bsk? bsk;
                // The reader is disposed before the result is checked, so the file is not held
                // open on the error returns.
                using (var reader = XmlReader.Create(Ruta))
                {
                    bsk = (Bsk?)deserializer.Deserialize(reader);
                }

                // A null deserialization result is reported as a read error and is not passed on.
                if (bsk == null)
                {
                    LosErrores.HayError = true;
                    LosErrores.Message = "Error al leer el fichero";
                    return LosErrores;
                }
                //Comprobamos que la version sea la 4 de Pdfcartas... En caso contrario no continuamos
                if (bsk.Version != 4)
                {
                    LosErrores.Message = "Solo se soporta la V4 de PdfCartas";
                    LosErrores.HayError = true;
                    return LosErrores;
                }
            }
            return LosErrores;
        }
        /// <summary>
        /// Método que se encarga de detectar la Disposición de la impresion
        /// </summary>
        /// <param name="LoLeido">Objeto leido</param>
        /// <returns>Objeto DisposicionImpresion</returns>
        private static DisposicionImpresion LeeEstiloDisposicionImpresionProyecto(Bsk LoLeido)
        {
            DisposicionImpresion ParametrosDisposicion = new();
            //
            switch (LoLeido.Modo)
            {
                // Modo 1 ignores every Man* field.
                case 1:
                    ParametrosDisposicion.Filas = 2;
                    ParametrosDisposicion.Columnas = 4;
                    ParametrosDisposicion.Papel.Horizontal = true;
                    break;
                case 2:
                    switch (LoLeido.ManTamaño)
                    {
                        case 0:
                            ParametrosDisposicion.Papel.NombrePapel = EspacioPapel.Papel.TiposPapel.A4;
                            break;
                        case 1:
                            ParametrosDisposicion.Papel.NombrePapel = EspacioPapel.Papel.TiposPapel.A3;
                            break;
                        case 2:
                            ParametrosDisposicion.Papel.NombrePapel = EspacioPapel.Papel.TiposPapel.Personalizado;
                            ParametrosDisposicion.Papel.Tamano = new Tipos.PuntosXY.PuntoXUnit() { X = XUnit.FromMillimeter(LoLeido.ManPagAncho), Y = XUnit.FromMillimeter(LoLeido.ManPagAlto) };
                            break;
                    }
                    // Only the value 1 sets landscape; any other value leaves the paper's default
                    // orientation.
                    if (LoLeido.ManHorizontal == 1)
                    {
                        ParametrosDisposicion.Papel.Horizontal = true;
                    }

                    ParametrosDisposicion.Filas = LoLeido.ManFilas;
                    ParametrosDisposicion.Columnas = LoLeido.ManColumnas;
                    break;
            }
            return ParametrosDisposicion;
        }
        /// <summary>
        /// Método que se encarga de detectar el estilo de las cuadricula
        /// </summary>
        /// <param name="LoLeido">Objeto leido</param>
        /// <returns>Objeto Cuadricula</returns>
        private static Cuadricula LeeEstiloCuadriculaProyecto(Bsk LoLeido)
        {
            Cuadricula Estilo_Cuadricula = new();
            // Colocar values other than 0 keep the grid's default separation.
            if (LoLeido.Colocar == 0)
            {
                Estilo_Cuadricula.Separacion.X = XUnit.FromMillimeter(LoLeido.SepMargen);
                Estilo_Cuadricula.Separacion.Y = XUnit.FromMillimeter(LoLeido.SepMargen);
            }
            if (LoLeido.ForAlto != 0)
            {
                Estilo_Cuadricula.TamanoCarta.Y = XUnit.FromMillimeter(LoLeido.ForAlto);
            }
            if (LoLeido.ForAncho != 0)
            {
                Estilo_Cuadricula.TamanoCarta.X = XUnit.FromMillimeter(LoLeido.ForAncho);
            }
            return Estilo_Cuadricula;
        }
        /// <summary>
        /// Método que se encarga de detectar el estilo de las líneas de corte
        /// </summary>
        /// <param name="LoLeido">Objeto leido</param>
        /// <returns>Objeto EstiloLineasCorte</returns>
        private static ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte.ConfiguracionLineasDeCorte LeeEstiloLineasCorte(Bsk LoLeido)
        {
            ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte.ConfiguracionLineasDeCorte Estilo = new();
            // With Corte 0 the default ConfiguracionLineasDeCorte is returned unchanged, including
            // its thickness.
            if (LoLeido.Corte != 0)
            {
                switch (LoLeido.Corte)
                {
                    case 1:
                        Estilo.Tipolinea = ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte.TiposLineaCorte.Normal;
                        break;
                    default:
                        Estilo.Tipolinea = ClasesGlobalesPNPTool.LineasCorte.LineasDeCorte.TiposLineaCorte.Completa;
                        break;
                }
                Estilo.Grosor = XUnit.FromPoint(LoLeido.CorLinAncho);
            }
            return Estilo;
        }
        /// <summary>
        /// Método que se encarga de cargar el mazo
        /// </summary>
        /// <param name="ImagenesLeidas">Listado de imagenes leidas</param>
        /// <param name="Ruta">Ruta donde se ubica el fichero</param>
        /// <returns>Objeto mazo</returns>
        private static Mazo LeeElMazo(Imagen[] ImagenesLeidas, string Ruta)
        {
            Mazo EL_mazo = new();
            // An empty image list returns a new deck without touching NumeroDeCartas.
            if (ImagenesLeidas.Length == 0)
            {
                return EL_mazo;
            }
            else
            {
                // Keeps the trailing separator so a relative name can be appended directly: for
                // Ruta "C:\x\a.xml" this gives "C:\x\".
                string CarpetaActual = Path.GetDirectoryName(Ruta) + Path.DirectorySeparatorChar;
                ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes Tipo;
                //
                EL_mazo.NumeroDeCartas = 0;
                for (int i = 0; i < ImagenesLeidas.Length; i++)
                {
                    Imagen ElemMazo = ImagenesLeidas[i];
                    string Fichero = ElemMazo.Url;
                    // Handling the empty Url here also keeps the [..1] slice below from running on
                    // an empty string.
                    if (Fichero == string.Empty)
                    {
                        Tipo = ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.blanca;
                    }
                    else
                    {
                        Tipo = ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.normal;
                        // A leading backslash marks a relative path: "\img\1.png" with the folder
                        // above becomes "C:\x\img\1.png".
                        if (ElemMazo.Url[..1] == "\\")
                        {
                            Fichero = CarpetaActual + Fichero[1..];
                        }
                    }
                    // Indexing Cartas by i below assumes each call appends exactly one card, in
                    // order.
                    EL_mazo.AnadirCartaAMazo(Fichero, Tipo);
                    EL_mazo.Cartas[i].NumerodeCopias = ElemMazo.Copias;
                }

            }
            return EL_mazo;
        }
        /// <summary>
        /// Método que lee el fichero de carga
        /// </summary>
        /// <param name="Ruta">Ruta</param>
        /// <returns>Devuelve el error o, si no lo hay, la ruta del proyecto creado en el mensaje</returns>
        public static Error LeeFichero(string Ruta)
        {
            // Validation runs before any project is created, so a failed check writes nothing.
            Error LosErrores = DetectaErrores(Ruta);
            if (LosErrores.HayError)
            {
                return LosErrores;
            }

            Proyecto EL_proyecto = new();

            // The default style file sets every setting that the PdfCartas fields do not override.
            FicherosXML.AbrirXMLEstilo(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + "Cartas_Standar.pnps", ref EL_proyecto.Configuracion);
            ConfiguracionProyectoVActual Configuracion = EL_proyecto.Configuracion;
            //
            XmlSerializer deserializer = new(typeof(Bsk));
            Bsk bsk;
            using (XmlReader reader = XmlReader.Create(Ruta))
            {
                // The file is read again here; a null result falls back to an empty Bsk.
                bsk = (Bsk?)deserializer.Deserialize(reader) ?? new ();
            }
            Configuracion.DisposicionImpresionProyecto = LeeEstiloDisposicionImpresionProyecto(bsk);
            Configuracion.CuadriculaProyecto = LeeEstiloCuadriculaProyecto(bsk);
            Configuracion.ConfiguracionCaraFrontal.LineaDeCorte = LeeEstiloLineasCorte(bsk);
            //
            Configuracion.OtrosParametrosProyecto.TipoRutaImagenes = ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Absolutas;
            //
            EL_proyecto.ElMazo = LeeElMazo(bsk.Imagenes, Ruta);
            // Same folder and base name with a .pnp extension, so "C:\x\a.xml" gives "C:\x\a.pnp"
            // before DevuelveNombreUnico is applied.
            string Path2 = Path.GetDirectoryName(Ruta) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(Ruta) + ".pnp";
            Path2 = FuncionesGenerales.DevuelveNombreUnico(Path2);
            FicherosXML.GuardarXML_V2(Path2, EL_proyecto);
            // On success Message holds the new project path and not an error text.
            LosErrores.Message = Path2;
            return LosErrores;
        }
    }
}
