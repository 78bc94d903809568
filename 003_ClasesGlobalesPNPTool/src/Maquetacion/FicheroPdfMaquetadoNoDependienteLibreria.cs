/*
 * Works out where every card image sits on a printed sheet for a print-and-play PDF, prepares each
 * image before it is placed, and builds the footer text and page numbers. The constructor runs the
 * layout setup in a fixed order: cells per object, object frame size, front and back card sizes,
 * the centred start point, and the front position grid. Later steps read those results. Two shared
 * cursors, one over objects on the sheet and one over cells inside an object, are advanced by
 * ActualizaFilaColumna_V2. DevuelvePosicionPDF and the grid builders read them, and each full
 * sheet walk leaves both cursors back at zero. The per-side effect, colour and target size fields
 * are set by ActualizaEfectoLocal, CambiaFila or EstableceTamanoImagen, and CargarImagenNuevaAPDF
 * reads them when it transforms each image.
 */
using ImageMagick;
using iText.Kernel.Pdf;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ClasesGlobalesPNPTool.LineasCorte;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ClasesGlobalesPNPTool.ComboboxItems;

namespace ClasesGlobalesPNPTool.Maquetacion
{
    /// <summary>
    /// Holds the layout state for one output document: configuration, image list, position grids,
    /// cursors and per-side settings. Callers change this state between sheets.
    /// </summary>
    public class FicheroPdfMaquetadoNoDependienteLibreria
    {
        // EXCLUSIVO PARTE DOCUMENTO
        public readonly ConfiguracionProyectoVActual configuracion;
        /// <summary>
        /// Advanced-template settings. Only the EstilosAvanzados paths and the AImagen watermark
        /// for that project type read its ListadoCartas.
        /// </summary>
        public readonly PlantillaAvanzada configuracionPlantillaAvanzada;
        public readonly string RutaTemporal;
        /// <summary>
        /// One entry per card image, used by index in CargarImagenNuevaAPDF.
        /// GeneraListadoImagenesTraseraUnica replaces the whole array.
        /// </summary>
        public ListadoImagenes[] ListadoImagenes;
        public readonly string IDDocumento;   // se usa para todas las partes 
        /// <summary>
        /// Built from the temporary folder plus the output PDF's file name without its extension.
        /// </summary>
        public readonly string RutaDocumentos;
        // EXCLUSIVO MAQUETACION
        public PuntoXUnit[,] ArrayPosicionesFrontales;
        /// <summary>
        /// Back positions indexed [column, row]. It stays the 1x1 placeholder until
        /// DevuelvePosicionesPDF_V2 is called for the back side.
        /// </summary>
        public PuntoXUnit[,] ArrayPosicionesTraseras;
        /// <summary>
        /// Overall size of the card grid: every card plus the gaps between them, with no gap after
        /// the last column or row.
        /// </summary>
        public PuntoXUnit Tamano_MarcoExterior;
        public Color ColorHojaFrontal { get; set; }
        public Color ColorHojaTrasera { get; set; }
        /// <summary>
        /// Number of card cells inside one object, as columns (X) and rows (Y): 3x5 for the Dados
        /// group and 1x1 otherwise.
        /// </summary>
        public PuntoXY ColumnasFilasEnObjeto { get; set; }
        /// <summary>
        /// Object cursor on the sheet: X is the object column and Y is the object row.
        /// ActualizaFilaColumna_V2 advances it.
        /// </summary>
        public PuntoXY ColumnaFila_actual { get; set; }
        /// <summary>
        /// Cell cursor inside the current object. It moves before the object cursor and wraps back
        /// to 0 when the object is finished.
        /// </summary>
        private PuntoXY ColumnaFila_ActualDentroObjeto { get; set; }
        /// <summary>
        /// Zero-based sheet index. EstableceTamanoImagen treats odd values as back sheets when
        /// every back differs.
        /// </summary>
        public int hoja_actual { get; set; }
        /// <summary>
        /// Integer division of the image count by cells per sheet, so a partial last sheet is not
        /// counted. For example, 20 images on a 3x3 layout give 2.
        /// </summary>
        public int hojas_totales { get; set; }
        /// <summary>
        /// Size of one object: the grid card size times the cells per object on each axis.
        /// </summary>
        public PuntoXUnit Tamano_Marco { get; set; }
        private PuntoXUnit Tamano_Carta_En_PDF_Frontal { get; set; } // en este caso es su sobredimensionado si tiene efecto
        public PuntoXUnit Tamano_Carta_En_PDF_Trasera { get; set; } // es su sobredimensionado si tiene efecto
        /// <summary>
        /// Top-left point that centres the whole grid on the paper. It is computed once in the
        /// constructor.
        /// </summary>
        public PuntoXUnit PosicionEnHojaPDFInicial { get; set; }
        /// <summary>
        /// Background colour passed to the effect step. It starts as the front colour and changes
        /// only when ActualizaEfectoLocal finds an effect on a side.
        /// </summary>
        public Color ColorFondoHojaActual;
        /// <summary>
        /// Gate for the effect step in CargarImagenNuevaAPDF. While it is false, EfectoHojaActual
        /// and TamanoHojaActual are ignored.
        /// </summary>
        public bool HayEfectoHojaActual { get; set; }
        private Imagenes.ImagenesGeneral.TiposEfectos EfectoHojaActual;
        /// <summary>
        /// Effect size, such as the corner radius. It is only overwritten when the chosen effect
        /// has a size, so otherwise it keeps its last value.
        /// </summary>
        private int TamanoHojaActual;
        public CaraDeCarta.EnumTipoCara CaraHojaActual { get; set; }
        /// <summary>
        /// Result of EstablecePosicionPintarPDF for the cell the cursors currently point at.
        /// </summary>
        public PuntoXUnit PosicionEnHojaPDF { get; set; }
        /// <summary>
        /// Printer margin from the program settings. It is zero for the Fenlarix group, and the
        /// footer text width is measured against it.
        /// </summary>
        public PuntoXUnit Margen_Seguridad { get; set; }
        /// <summary>
        /// True when every back uses one shared image: TraseraIgual, SoloUna or Patron.
        /// TerminarCrearPDFTamanoMaximoUnirFrontalTrasera clears it after it has interleaved that
        /// back.
        /// </summary>
        public bool EsTraseraIgual { get; set; }
        /// <summary>
        /// Size at which the next image is drawn. It starts at the front size and is switched per
        /// row or per sheet.
        /// </summary>
        public PuntoXUnit TamanoDestino { get; set; }
        public readonly int TamanotextoPDF;
        /// <summary>
        /// Watermark image owned by this object and released by ImagenAguaDispose. The two-argument
        /// CargaMarcaAguaAimagen reassigns it for each advanced-template card.
        /// </summary>
        private MagickImage ImagenMarcaAgua;
        /// <summary>
        /// The setup calls are ordered because each one reads the one before. The object cell
        /// counts feed the frame size, the frame size feeds the start point, and the start point
        /// and cursors feed the front grid. The front card size must exist before TamanoDestino and
        /// the watermark are set.
        /// </summary>
        public FicheroPdfMaquetadoNoDependienteLibreria(ListadoImagenes[] ListadoImagenesEntrada, string IDDocumentoEntrada, ConfiguracionProyectoVActual ConfiguracionEntrada,
            string RutaTemporalEntrada, PlantillaAvanzada configuracionPlantillaAvanzadaEntrada)
        {
            FuncionesGenerales.LogEnter();
            configuracion = ConfiguracionEntrada;
            configuracionPlantillaAvanzada = configuracionPlantillaAvanzadaEntrada;
            ListadoImagenes = ListadoImagenesEntrada;
            RutaTemporal = RutaTemporalEntrada;
            RutaDocumentos = RutaTemporal + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(configuracion.ParametrosDeEntradaProyecto.PDFSalida);
            IDDocumento = IDDocumentoEntrada;
            HayEfectoHojaActual = false;
            EfectoHojaActual = Imagenes.ImagenesGeneral.TiposEfectos.Sin_Efecto;
            TamanoHojaActual = 0;
            ArrayPosicionesFrontales = new PuntoXUnit[1, 1];
            ArrayPosicionesTraseras = new PuntoXUnit[1, 1];
            CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;
            PosicionEnHojaPDF = new PuntoXUnit();
            Margen_Seguridad = new PuntoXUnit();
            Tamano_Marco = new PuntoXUnit();
            Tamano_MarcoExterior = new PuntoXUnit();
            ColumnaFila_actual = new PuntoXY();
            ColumnaFila_ActualDentroObjeto = new PuntoXY();
            // A zero Columnas or Filas makes this integer division throw DivideByZeroException.
            hojas_totales = ListadoImagenes.Length / (configuracion.DisposicionImpresionProyecto.Columnas * configuracion.DisposicionImpresionProyecto.Filas);
            ColumnasFilasEnObjeto = EstableceFilasColumnasEnObjeto(configuracion.GrupoProyectoGeneral.IndiceComboGrupo);
            DevuelveTamanoMarco();
            // Removes earlier PDF files from the temporary folder before this document writes new
            // ones there.
            FuncionesGenerales.BorrarDirectorio(RutaTemporal, false, "*.pdf");
            Tamano_Carta_En_PDF_Frontal = DevuelveTamanoImagen(configuracion.ConfiguracionCaraFrontal.Efecto, configuracion.ConfiguracionCaraFrontal.Tamano);
            Tamano_Carta_En_PDF_Trasera = DevuelveTamanoImagen(configuracion.ConfiguracionCaraTrasera.Efecto, configuracion.ConfiguracionCaraTrasera.Tamano);
            PosicionEnHojaPDFInicial = EstablecePosicionInicialPintarPDF();
            DevuelvePosicionesPDF_V2_Frontal();
            AsignaColoresFondo();
            CargaMargenesSeguridad();
            EstableceTamanoMarcoExterior();
            EsTraseraIgual = new[] {
                                      ImagenesTraseras.TraseraIgual,
                                      ImagenesTraseras.SoloUna,
                                      ImagenesTraseras.Patron }.Contains(configuracion.DisposicionImpresionProyecto.ImagenTrasera); // trasera igual, para luego cambiarla por SoloUna
            TamanotextoPDF = 8;
            // The first image is drawn at the front size until a row or sheet switch changes it.
            TamanoDestino = new PuntoXUnit((XUnit)Tamano_Carta_En_PDF_Frontal.X.Point, (XUnit)Tamano_Carta_En_PDF_Frontal.Y.Point);
            ImagenMarcaAgua = CargaMarcaAguaAimagen();
            FuncionesGenerales.LogExit();
        }
        /// <summary>
        /// Opens the file with iText, reads the width and height of page 1 only, in PDF points, and
        /// closes the document again.
        /// </summary>
        public static PuntoXYFloat TamanoPagina(string NombreArchivo)
        {
            PdfDocument pdfDoc = new PdfDocument(new PdfReader(NombreArchivo));
            PdfPage pagina = pdfDoc.GetPage(1);
            PuntoXYFloat devolver = new PuntoXYFloat(pagina.GetPageSize().GetWidth(), pagina.GetPageSize().GetHeight());
            pdfDoc.Close();
            return devolver;
        }
        /// <summary>
        /// Builds the lowercase hex SHA-256 of the sheet count, the image count and a fixed suffix,
        /// giving 64 characters. The numbers are joined with no separator, so 12 sheets and 3
        /// images give the same input as 1 sheet and 23 images.
        /// </summary>
        public string DevuelveHashFenlarix(int NumeroHojas)
        {
            string CadenaEntrada = NumeroHojas.ToString() + ListadoImagenes.Length.ToString() + "PNPFenlarix";
            byte[] inputBytes = Encoding.UTF8.GetBytes(CadenaEntrada);
            byte[] hashBytes = SHA256.HashData(inputBytes); // Calcular el hash SHA-256
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in hashBytes)
            {
                stringBuilder.Append(b.ToString("x2").ToLower());
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Loads the watermark at the given width and height and stores it in ImagenMarcaAgua. An
        /// empty path leaves an empty image. Convert.ToUInt32 rounds the sizes and throws on
        /// negative values.
        /// </summary>
        private void CargaMarcaAguaAimagen(double Ancho, double Alto)
        {
            MagickImage ImagenMarcaAgua1 = new MagickImage();
            if (configuracion.MarcaDeAguaProyecto.Ruta != string.Empty)
            {
                ImagenMarcaAgua1 = new MagickImage(configuracion.MarcaDeAguaProyecto.Ruta);
                ImagenMarcaAgua1.ResetPage();
                ImagenMarcaAgua1.Scale(Convert.ToUInt32(Ancho), Convert.ToUInt32(Alto));
            }
            ImagenMarcaAgua = ImagenMarcaAgua1;
        }
        /// <summary>
        /// Same load, but scaled to the front card size and returned to the constructor. An empty
        /// path gives an empty image.
        /// </summary>
        private MagickImage CargaMarcaAguaAimagen()
        {
            MagickImage ImagenMarcaAgua1 = new MagickImage();
            if (configuracion.MarcaDeAguaProyecto.Ruta != string.Empty)
            {
                ImagenMarcaAgua1 = new MagickImage(configuracion.MarcaDeAguaProyecto.Ruta);
                ImagenMarcaAgua1.ResetPage();
                ImagenMarcaAgua1.Scale(Convert.ToUInt32(Tamano_Carta_En_PDF_Frontal.X.Point), Convert.ToUInt32(Tamano_Carta_En_PDF_Frontal.Y.Point));
            }
            return ImagenMarcaAgua1;
        }

        /// <summary>
        /// Transforms one image in a fixed order: colour space, optional resize to the grid card
        /// size, rotation, the current side's effect, then the watermark. The effect and the
        /// watermark therefore act on the already rotated image.
        /// </summary>
        public MagickImage CargarImagenNuevaAPDF(MagickImage ImagenEntrada, bool Es_CMYK, Imagenes.ImagenesGeneral.PropiedadesRotacion Propiedades_Rotacion, IColorProfile Perfil, int? IndiceCarta)
        {
            MagickImage ImagenAcambiar = ImagenEntrada;
            // A CMYK image is converted to RGB only for RGB output. An RGB image is converted to
            // CMYK for CMYK output, using the default CMYK profile when none, or no CMYK one, is given. Otherwise
            // it is given the RGB profile only if it has none.
            if (Es_CMYK && configuracion.OtrosParametrosProyecto.Colorspace == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB)
            {
                Imagenes.ImagenesGeneral.ConvertirCMYKaRGB(ref ImagenAcambiar);
            }
            if (!Es_CMYK)
            {
                if (configuracion.OtrosParametrosProyecto.Colorspace == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
                {
                    if (Perfil == null || Perfil.ColorSpace != ColorSpace.CMYK)
                        Perfil = new ColorProfile(ConfiguracionPrograma.RutaIcc + ConfiguracionPrograma.PerfilCMYKDefecto);
                    Imagenes.ImagenesGeneral.ConvertirRGBaCMYK(ref ImagenAcambiar, Perfil);
                }
                else if (Perfil == null)
                {
                    Perfil = GestionDelColor.CargaPerfilColorRGB();
                    ImagenAcambiar.SetProfile(Perfil);
                }
            }
            // Only the ImagenATamano compression mode shrinks the image to the grid card size.
            // Other modes keep the source resolution.
            if (configuracion.OtrosParametrosProyecto.ComprimirArchivo == ConfiguracionOtrosParametrosVActual.TiposCompresion.ImagenATamano)
            {
                Imagenes.ImagenesGeneral.ResizeMagicImage(ref ImagenAcambiar, configuracion.CuadriculaProyecto.TamanoCarta);
            }
            ImagenAcambiar = Imagenes.ImagenesGeneral.RotarMagickImage(ImagenAcambiar, Propiedades_Rotacion);
            // Effect fields come from the last ActualizaEfectoLocal call, so the caller must set
            // the side before loading images for it.
            if (HayEfectoHojaActual)
            {
                ImagenAcambiar = Imagenes.ImagenesGeneral.AplicaEfecto(ImagenAcambiar, EfectoHojaActual, TamanoHojaActual, GestionDelColor.DevuelveColor_WinForm(ColorFondoHojaActual), configuracion, CaraHojaActual);
            }
            if (configuracion.MarcaDeAguaProyecto.Tipo == MarcaDeAgua.TiposMarcaAgua.AImagen)
            {
                if (configuracion.GrupoProyectoGeneral.TipoProyecto == TiposProyectos.EstilosAvanzados)
                {
                    // A null index is taken as 0, and the index wraps over the template cards.
                    // With 3 template cards, image 7 uses card 1. An empty ListadoCartas would
                    // make the modulo throw.
                    int Indice = Convert.ToInt32(IndiceCarta ??= 0) % configuracionPlantillaAvanzada.ListadoCartas.Length;
                    // Reloads the watermark at this template card's size, replacing the shared
                    // image before it is overlaid.
                    CargaMarcaAguaAimagen(configuracionPlantillaAvanzada.ListadoCartas[Indice].Tamano.X.Point, configuracionPlantillaAvanzada.ListadoCartas[Indice].Tamano.Y.Point);
                }
                ImagenAcambiar = Imagenes.ImagenesGeneral.SuperponMarcaAgua_v2(ImagenAcambiar, ImagenMarcaAgua);
            }
            return ImagenAcambiar;
        }
        public MagickImage CargarImagenNuevaAPDF(int indice)
        {
            // Resolves the stored path through CambiaRutaSiNoExiste. ResetPage clears any page
            // offset the file carries, so the image is handled at its own origin.
            MagickImage ImagenTemporal = new MagickImage(Imagenes.ImagenesGeneral.CambiaRutaSiNoExiste(ListadoImagenes[indice].Ruta).Item1);
            ImagenTemporal.ResetPage();
            // Passes the list index on so that advanced templates pick the matching card size for
            // the watermark.
            return CargarImagenNuevaAPDF(ImagenTemporal, ListadoImagenes[indice].Es_CMYK, ListadoImagenes[indice].ListadoImagenes_PropiedadesRotacion, ListadoImagenes[indice].PerfilCMYK, indice);
        }
        public MagickImage CargarImagenNuevaAPDF(string Ruta)
        {
            // Loads an image that is not in the list. Its rotation and profile are read from the
            // file itself.
            MagickImage ImagenTemporal = new MagickImage(Ruta);
            ImagenTemporal.ResetPage();
            CaraDeCarta ImagenCarta = Imagenes.ImagenesGeneral.ObtenerPropiedadesImagen(Ruta);
            // The HayError field of EsCMYK_ImageMagick is used as the CMYK flag. The index is
            // null, so advanced templates use card 0 for the watermark.
            return CargarImagenNuevaAPDF(ImagenTemporal, Imagenes.ImagenesGeneral.EsCMYK_ImageMagick(Ruta).HayError, ImagenCarta.PropiedadesRotacion, ImagenCarta.PerfilCMYK, null);
        }
        /// <summary>
        /// Example: 63 mm cards in 3 columns with a 2 mm gap give 3*63 + 2*2 = 193 mm. It uses the
        /// grid card size, not the object frame.
        /// </summary>
        private void EstableceTamanoMarcoExterior()
        {
            Tamano_MarcoExterior.X = configuracion.CuadriculaProyecto.TamanoCarta.X * configuracion.DisposicionImpresionProyecto.Columnas + (configuracion.DisposicionImpresionProyecto.Columnas - 1) * configuracion.CuadriculaProyecto.Separacion.X;
            Tamano_MarcoExterior.Y = configuracion.CuadriculaProyecto.TamanoCarta.Y * configuracion.DisposicionImpresionProyecto.Filas + (configuracion.DisposicionImpresionProyecto.Filas - 1) * configuracion.CuadriculaProyecto.Separacion.Y;
        }
        /// <summary>
        /// With the Espejo effect the image keeps the grid card size. Any other effect uses the
        /// side's own configured size, which may be oversized.
        /// </summary>
        private PuntoXUnit DevuelveTamanoImagen(Imagenes.ImagenesGeneral.TiposEfectos EfectoEntrada, PuntoXUnit Escala)
        {
            PuntoXUnit Devolver = new PuntoXUnit();
            if (EfectoEntrada == Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
            {
                Devolver.X = configuracion.CuadriculaProyecto.TamanoCarta.X;
                Devolver.Y = configuracion.CuadriculaProyecto.TamanoCarta.Y;
            }
            else
            {
                Devolver.X = Escala.X;
                Devolver.Y = Escala.Y;
            }
            return Devolver;
        }
        /// <summary>
        /// Only when every back differs do sheets alternate: zero-based sheet 0 is front, 1 is
        /// back, 2 is front. Otherwise every sheet counts as front.
        /// </summary>
        public void EstableceTamanoImagen()
        {
            if (configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraDiferente && (hoja_actual + 1) % 2 == 0)
            {
                CaraHojaActual = CaraDeCarta.EnumTipoCara.Trasera;
                TamanoDestino = new PuntoXUnit(XUnit.FromMillimeter(Tamano_Carta_En_PDF_Trasera.X.Millimeter), XUnit.FromMillimeter(Tamano_Carta_En_PDF_Trasera.Y.Millimeter));
            }
            else
            {
                CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;
                TamanoDestino = new PuntoXUnit(XUnit.FromMillimeter(Tamano_Carta_En_PDF_Frontal.X.Millimeter), XUnit.FromMillimeter(Tamano_Carta_En_PDF_Frontal.Y.Millimeter));
            }
        }
        private void CargaMargenesSeguridad()
        {
            Margen_Seguridad = new PuntoXUnit(ConfiguracionPrograma.MargenImpresora);
            if (configuracion.GrupoProyectoGeneral.IndiceComboGrupo == GruposConfiguracion.Fenlarix)
            {
                Margen_Seguridad.Y = 0;
                Margen_Seguridad.X = 0;
            }
        }
        /// <summary>
        /// Front cells, and every cell of a Gutterfold project, read the front grid at object index
        /// times cells per object plus the cell index. Backs read the back grid by the object
        /// cursor alone.
        /// </summary>
        public void EstablecePosicionPintarPDF()
        {
            if (CaraHojaActual == CaraDeCarta.EnumTipoCara.Frontal || configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.Gutterfold)
            {
                // Example: in Dados (3x5 cells), object column 1 and cell column 2 give grid
                // column 2 + 3*1 = 5.
                int X = ColumnaFila_ActualDentroObjeto.X + ColumnasFilasEnObjeto.X * ColumnaFila_actual.X;
                int Y = ColumnaFila_ActualDentroObjeto.Y + ColumnaFila_actual.Y * ColumnasFilasEnObjeto.Y;
                PosicionEnHojaPDF = new PuntoXUnit(ArrayPosicionesFrontales[X, Y]);
            }
            else
            {
                PosicionEnHojaPDF = new PuntoXUnit(ArrayPosicionesTraseras[ColumnaFila_actual.X, ColumnaFila_actual.Y]);
            }
        }
        /// <summary>
        /// A side that does not paint its background gets white. The current background is reset to
        /// the front colour.
        /// </summary>
        private void AsignaColoresFondo()
        {
            if (configuracion.ConfiguracionCaraFrontal.PintarFondo)
            {
                ColorHojaFrontal = GestionDelColor.DevuelveColor(configuracion.ConfiguracionCaraFrontal.ColorRellenoFondo);
            }
            else
            {
                ColorHojaFrontal = GestionDelColor.DevuelveColor(ConfiguracionPrograma.Color_Blanco);
            }
            if (configuracion.ConfiguracionCaraTrasera.PintarFondo)
            {
                ColorHojaTrasera = GestionDelColor.DevuelveColor(configuracion.ConfiguracionCaraTrasera.ColorRellenoFondo);
            }
            else
            {
                ColorHojaTrasera = GestionDelColor.DevuelveColor(ConfiguracionPrograma.Color_Blanco);
            }
            ColorFondoHojaActual = ColorHojaFrontal;
        }
        /// <summary>
        /// Clears the effect flag first, so a side without an effect turns effects off even if the
        /// other side had one.
        /// </summary>
        public void ActualizaEfectoLocal(CaraDeCarta.EnumTipoCara Cara)
        {
            HayEfectoHojaActual = false;
            if (Cara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                if (configuracion.ConfiguracionCaraFrontal.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Sin_Efecto)
                {
                    HayEfectoHojaActual = true;
                    EfectoHojaActual = configuracion.ConfiguracionCaraFrontal.Efecto;
                    ColorFondoHojaActual = ColorHojaFrontal;
                    if (ComboboxItemEfectosImagenes.EfectoTieneTamano(EfectoHojaActual))
                    {
                        TamanoHojaActual = configuracion.ConfiguracionCaraFrontal.EsquinasRedondeadasTamano;
                    }
                }
            }
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera)
            {
                if (configuracion.ConfiguracionCaraTrasera.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Sin_Efecto)
                {
                    HayEfectoHojaActual = true;
                    EfectoHojaActual = configuracion.ConfiguracionCaraTrasera.Efecto;
                    ColorFondoHojaActual = ColorHojaTrasera;
                    if (ComboboxItemEfectosImagenes.EfectoTieneTamano(EfectoHojaActual))
                    {
                        TamanoHojaActual = configuracion.ConfiguracionCaraTrasera.EsquinasRedondeadasTamano;
                    }
                }
            }
        }
        /// <summary>
        /// Centres the grid: (paper - frame*count - gap*(count-1)) / 2 on each axis. Example: 297
        /// mm paper, 3 rows of 88 mm and a 2 mm gap give (297 - 264 - 4)/2 = 14.5 mm. A grid larger
        /// than the paper gives a negative start.
        /// </summary>
        private PuntoXUnit EstablecePosicionInicialPintarPDF()
        {
            XUnit PosY = (XUnit)((configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y -
               (Tamano_Marco.Y) * configuracion.DisposicionImpresionProyecto.Filas - configuracion.CuadriculaProyecto.Separacion.Y * (configuracion.DisposicionImpresionProyecto.Filas - 1)) / 2);
            XUnit PosX = (XUnit)((configuracion.DisposicionImpresionProyecto.Papel.Tamano.X -
               (Tamano_Marco.X) * configuracion.DisposicionImpresionProyecto.Columnas - configuracion.CuadriculaProyecto.Separacion.X * (configuracion.DisposicionImpresionProyecto.Columnas - 1)) / 2);
            return new PuntoXUnit(PosX, PosY);
        }
        public static PuntoXY EstableceFilasColumnasEnObjeto(GruposConfiguracion ValorEntrada)
        {
            int X = 1;
            int Y = 1;
            if (ValorEntrada == GruposConfiguracion.Dados)
            {
                X = 3;
                Y = 5;
            }
            return new PuntoXY(X, Y);
        }
        /// <summary>
        /// Needs ColumnasFilasEnObjeto to be set first. With 1x1 objects the frame equals one card.
        /// </summary>
        private void DevuelveTamanoMarco()
        {
            Tamano_Marco.X = configuracion.CuadriculaProyecto.TamanoCarta.X * ColumnasFilasEnObjeto.X;
            Tamano_Marco.Y = configuracion.CuadriculaProyecto.TamanoCarta.Y * ColumnasFilasEnObjeto.Y;
        }
        /// <summary>
        /// Gutter setups get a grid whose rows alternate front and back. Every other setup gets the
        /// plain front grid.
        /// </summary>
        private void DevuelvePosicionesPDF_V2_Frontal()
        {
            if (FuncionesGenerales.SetupEsGlutter(configuracion.DisposicionImpresionProyecto.DobleCara, configuracion.DisposicionImpresionProyecto.ImagenTrasera))
            {
                DevuelvePosicionesPDF_V2_Glutter();
            }
            else
            {
                DevuelvePosicionesPDF_V2(CaraDeCarta.EnumTipoCara.Frontal);
            }
        }
        /// <summary>
        /// Row 0 is front, row 1 back, row 2 front, and so on. The row is read from the object
        /// cursor.
        /// </summary>
        public CaraDeCarta.EnumTipoCara DevuelveCaraActualSegunFila()     // si va por las filas va alternando entre frontal y trasera
        {
            if (ColumnaFila_actual.Y % 2 != 0) { return CaraDeCarta.EnumTipoCara.Trasera; } else { return CaraDeCarta.EnumTipoCara.Frontal; };
        }
        /// <summary>
        /// Builds one position per template card, stored as [card, 0]. Fronts use the card's own
        /// location. Backs are mirrored across the paper width and then shifted by the back offset.
        /// </summary>
        private void DevuelvePosicionesPDF_V2_EstiloAvanzado(CaraDeCarta.EnumTipoCara TipoCaraEntrada)
        {
            PuntoXUnit[,] ArrayDevuelto = new PuntoXUnit[configuracionPlantillaAvanzada.ListadoCartas.Length, 1];
            for (int i = 0; i < configuracionPlantillaAvanzada.ListadoCartas.Length; i++)
            {
                if (TipoCaraEntrada == CaraDeCarta.EnumTipoCara.Frontal)
                {
                    ArrayDevuelto[i, 0] = new PuntoXUnit(configuracionPlantillaAvanzada.ListadoCartas[i].Ubicacion);
                }
                else
                {
                    // Mirror example: 210 mm paper, a card at x = 10 with width 63 gives 210 - 10
                    // - 63 = 137.
                    ArrayDevuelto[i, 0] = new PuntoXUnit()
                    {
                        X = (XUnit)(configuracion.DisposicionImpresionProyecto.Papel.Tamano.X - configuracionPlantillaAvanzada.ListadoCartas[i].Ubicacion.X -
                        configuracionPlantillaAvanzada.ListadoCartas[i].Tamano.X),
                        Y = configuracionPlantillaAvanzada.ListadoCartas[i].Ubicacion.Y
                    };
                    if (TipoCaraEntrada == CaraDeCarta.EnumTipoCara.Trasera)
                    {
                        ArrayDevuelto[i, 0].X += configuracion.DesplazamientoTrasera.X;
                        ArrayDevuelto[i, 0].Y += configuracion.DesplazamientoTrasera.Y;
                    }
                }
            }
            if (TipoCaraEntrada == CaraDeCarta.EnumTipoCara.Frontal) { ArrayPosicionesFrontales = ArrayDevuelto; }
            else { ArrayPosicionesTraseras = ArrayDevuelto; }
        }
        /// <summary>
        /// Walks the cursors over the whole layout without the centring adjustment and switches
        /// side after each step, using the row the cursor has moved to. Odd rows therefore get the
        /// back offset.
        /// </summary>
        private void DevuelvePosicionesPDF_V2_Glutter()
        {
            int NumeroVeces = configuracion.DisposicionImpresionProyecto.Filas * ColumnasFilasEnObjeto.Y;
            int TamanoX = configuracion.DisposicionImpresionProyecto.Columnas * ColumnasFilasEnObjeto.X;
            int indice = 0;
            CaraDeCarta.EnumTipoCara CaraActual = CaraDeCarta.EnumTipoCara.Frontal;

            PuntoXUnit[,] ArrayDevuelto = new PuntoXUnit[TamanoX, NumeroVeces];
            // Counts completed object rows, not cells. The loop stops after Filas times cell rows
            // per object, which is a whole number of sheet passes, so the cursors end at zero.
            while (indice < NumeroVeces)
            {
                int X = ColumnaFila_ActualDentroObjeto.X + ColumnasFilasEnObjeto.X * ColumnaFila_actual.X;
                int Y = ColumnaFila_ActualDentroObjeto.Y + ColumnaFila_actual.Y * ColumnasFilasEnObjeto.Y;
                ArrayDevuelto[X, Y] = new PuntoXUnit();
                PuntoXUnit temp = DevuelvePosicionPDF(CaraActual, false);
                ArrayDevuelto[X, Y].X = temp.X;
                ArrayDevuelto[X, Y].Y = temp.Y;
                (bool, bool) DevuelveActualiza = ActualizaFilaColumna_V2();
                if (DevuelveActualiza.Item1) { indice++; }
                CaraActual = DevuelveCaraActualSegunFila();
            }
            ArrayPosicionesFrontales = ArrayDevuelto;
        }
        /// <summary>
        /// Advances like an odometer: cell column, then cell row, then object column, then object
        /// row. It returns whether an object row was completed and whether the whole sheet was
        /// completed.
        /// </summary>
        public (bool FilaCompleta, bool FicheroCompleto) ActualizaFilaColumna_V2()
        {
            if (ColumnaFila_ActualDentroObjeto.X < ColumnasFilasEnObjeto.X - 1)
            {
                ColumnaFila_ActualDentroObjeto.X++;
                return (false, false);
            }

            ColumnaFila_ActualDentroObjeto.X = 0;

            if (ColumnaFila_ActualDentroObjeto.Y < ColumnasFilasEnObjeto.Y - 1)
            {
                ColumnaFila_ActualDentroObjeto.Y++;
                return (false, false);
            }

            ColumnaFila_ActualDentroObjeto.Y = 0;

            // Example with 2 columns and 1x1 objects: from (0,0) it moves to (1,0) and returns
            // (false,false). From (1,0) it moves to (0,1) and returns (true,false).
            if (ColumnaFila_actual.X < configuracion.DisposicionImpresionProyecto.Columnas - 1)
            {
                ColumnaFila_actual.X += 1;
                return (false, false);
            }

            ColumnaFila_actual.X = 0;
            ColumnaFila_actual.Y += 1;

            // Passing the last object row wraps both cursors to zero and reports the sheet as
            // finished, so the next walk starts at the top-left again.
            if (ColumnaFila_actual.Y > configuracion.DisposicionImpresionProyecto.Filas - 1)
            {
                ColumnaFila_actual.Y = 0;
                ColumnaFila_actual.X = 0;
                return (true, true);
            }
            return (true, false);
        }
        /// <summary>
        /// Called with true when a new row starts. Odd object rows take the back size and effect,
        /// and even rows take the front ones, both in points.
        /// </summary>
        public void CambiaFila(bool Cambia)
        {
            if (Cambia)
            {
                if ((ColumnaFila_actual.Y) % 2 != 0)
                {
                    TamanoDestino = new PuntoXUnit((XUnit)Tamano_Carta_En_PDF_Trasera.X.Point, (XUnit)Tamano_Carta_En_PDF_Trasera.Y.Point);
                    ActualizaEfectoLocal(CaraDeCarta.EnumTipoCara.Trasera);
                }
                else
                {
                    TamanoDestino = new PuntoXUnit((XUnit)Tamano_Carta_En_PDF_Frontal.X.Point, (XUnit)Tamano_Carta_En_PDF_Frontal.Y.Point);
                    ActualizaEfectoLocal(CaraDeCarta.EnumTipoCara.Frontal);
                }
            }
        }
        /// <summary>
        /// X is the start plus whole frames and gaps for earlier objects, plus whole cards for
        /// earlier cells inside the object. Example: start 10, frame 63, gap 2, object column 2,
        /// cell 0 gives 10 + 65*2 = 140. Y is worked out the same way.
        /// </summary>
        public PuntoXUnit DevuelvePosicionPDF(CaraDeCarta.EnumTipoCara Cara, bool escala)
        {
            PuntoXUnit Devolver = new PuntoXUnit();
            // The zero case gives the same value as the general formula. It only skips the
            // arithmetic for the first column.
            if (ColumnaFila_actual.X == 0 && ColumnaFila_ActualDentroObjeto.X == 0)
            {
                Devolver.X = PosicionEnHojaPDFInicial.X;
            }
            else
            {
                Devolver.X = PosicionEnHojaPDFInicial.X + (Tamano_Marco.X + configuracion.CuadriculaProyecto.Separacion.X) * ColumnaFila_actual.X
                    + configuracion.CuadriculaProyecto.TamanoCarta.X * ColumnaFila_ActualDentroObjeto.X;
            }
            // The back offset is applied with its sign whenever it is not zero, as the back cut
            // lines apply it.
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera && configuracion.DesplazamientoTrasera.X.Point != 0)
            {
                Devolver.X += configuracion.DesplazamientoTrasera.X;
            }
            if (ColumnaFila_actual.Y == 0 && ColumnaFila_ActualDentroObjeto.Y == 0)
            {
                Devolver.Y = PosicionEnHojaPDFInicial.Y;
            }
            else
            {
                Devolver.Y = PosicionEnHojaPDFInicial.Y + (Tamano_Marco.Y + configuracion.CuadriculaProyecto.Separacion.Y) * ColumnaFila_actual.Y
                    + configuracion.CuadriculaProyecto.TamanoCarta.Y * ColumnaFila_ActualDentroObjeto.Y;
            }
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera && configuracion.DesplazamientoTrasera.Y.Point != 0)
            {
                Devolver.Y += configuracion.DesplazamientoTrasera.Y;
            }
            // Scaling centres a face whose size differs from the grid cell, using
            // Posicion_ModificacionPorEscala.
            if (escala)
            {
                Devolver = Posicion_ModificacionPorEscala(Cara, Devolver, configuracion);
            }
            return Devolver;
        }
        /// <summary>
        /// Returns the position and draw size for an advanced-template card, with the index wrapped
        /// over the template cards. When the cards do not all share one size, it returns the input
        /// position and the card's own size unchanged.
        /// </summary>
        public (PuntoXUnit, PuntoXUnit) Posicion_ModificacionPorEscala_EstiloAvanzado(int Indice, CaraDeCarta.EnumTipoCara Cara, PuntoXUnit PosicionEntrada)
        {
            int Grupo = Indice % configuracionPlantillaAvanzada.ListadoCartas.Length;
            if (!configuracionPlantillaAvanzada.TamanoIgualListadoCartas)
            {
                return (PosicionEntrada, configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano);
            }
            PuntoXUnit puntoSalida = new PuntoXUnit(PosicionEntrada);
            XUnit ConfPrevX = new XUnit(configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano.X);
            XUnit ConfPrevY = new XUnit(configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano.Y);
            // A card rotated by 90 degrees swaps its width and height, rounded to millimetres,
            // before they are compared with the face size.
            if (configuracionPlantillaAvanzada.ListadoCartas[Grupo].Rotacion == 90)
            {
                XUnit temp = configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano.Y;
                ConfPrevX = XUnit.FromMillimeter(temp.RedondeaMM());
                temp = configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano.X;
                ConfPrevY = XUnit.FromMillimeter(temp.RedondeaMM());
            }

            PuntoXUnit PosicionesMPX = new PuntoXUnit();
            PuntoXUnit tamanoCarta = new PuntoXUnit();
            if (Cara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                tamanoCarta.X = XUnit.FromMillimeter(configuracion.ConfiguracionCaraFrontal.Tamano.X.RedondeaMM());
                tamanoCarta.Y = XUnit.FromMillimeter(configuracion.ConfiguracionCaraFrontal.Tamano.Y.RedondeaMM());
            }
            else
            {
                tamanoCarta.X = XUnit.FromMillimeter(configuracion.ConfiguracionCaraTrasera.Tamano.X.RedondeaMM());
                tamanoCarta.Y = XUnit.FromMillimeter(configuracion.ConfiguracionCaraTrasera.Tamano.Y.RedondeaMM());
            }
            // Example without rotation: template 63x88 and face 66x91 shift the point by -1.5 mm
            // on each axis and return 66x91 as the size.
            if (!ConfPrevX.Equals(tamanoCarta.X) || !ConfPrevY.Equals(tamanoCarta.Y))
            {
                PosicionesMPX.X = XUnit.FromMillimeter((ConfPrevX.Millimeter - tamanoCarta.X.Millimeter) / 2);
                PosicionesMPX.Y = XUnit.FromMillimeter((ConfPrevY.Millimeter - tamanoCarta.Y.Millimeter) / 2);
                double Multi1X = PosicionesMPX.X.Millimeter;
                double Multi1Y = PosicionesMPX.Y.Millimeter;
                if (configuracionPlantillaAvanzada.ListadoCartas[Grupo].Rotacion == 90)
                {
                    (Multi1Y, Multi1X) = (Multi1X, Multi1Y);
                }
                puntoSalida.X += XUnit.FromMillimeter(Multi1X);
                puntoSalida.Y += XUnit.FromMillimeter(Multi1Y);

                if (configuracionPlantillaAvanzada.ListadoCartas[Grupo].Rotacion == 90)
                {
                    (tamanoCarta.Y, tamanoCarta.X) = (tamanoCarta.X, tamanoCarta.Y);
                }
            }
            else
            {
                // When the sizes match, the template card's size is returned and the position is
                // left as it came in.
                tamanoCarta = configuracionPlantillaAvanzada.ListadoCartas[Grupo].Tamano;
            }
            return (puntoSalida, tamanoCarta);
        }
        /// <summary>
        /// Centres a face image in its grid cell by moving it half the size difference on each axis
        /// where they differ. Example: a 63 mm cell and a 69 mm face move X by -3 mm. Espejo faces
        /// are left in place because they are drawn at the cell size.
        /// </summary>
        public static PuntoXUnit Posicion_ModificacionPorEscala(CaraDeCarta.EnumTipoCara Cara, PuntoXUnit PosicionEntrada, ConfiguracionProyectoVActual ConfiguracionEntrada)
        {
            PuntoXUnit Devolver = PosicionEntrada;
            if (Cara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X != ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.X)
                {
                    if (ConfiguracionEntrada.ConfiguracionCaraFrontal.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
                    {
                        Devolver.X += (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X - ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.X) / 2;
                    }
                }
                if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y != ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.Y)
                {
                    if (ConfiguracionEntrada.ConfiguracionCaraFrontal.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
                    {
                        Devolver.Y += (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y - ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.Y) / 2;
                    }
                }
            }
            else
            {
                if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X != ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.X)
                {
                    if (ConfiguracionEntrada.ConfiguracionCaraTrasera.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
                    {
                        Devolver.X += (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X - ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.X) / 2;
                    }
                }
                if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y != ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.Y)
                {
                    if (ConfiguracionEntrada.ConfiguracionCaraTrasera.Efecto != Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
                    {
                        Devolver.Y += (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y - ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.Y) / 2;
                    }
                }
            }
            return Devolver;
        }
        /// <summary>
        /// Joins the signature text, if it is neither null nor empty, with the page number,
        /// separated by one space. It returns an empty string when neither is enabled.
        /// </summary>
        public string Hay_TextoAbajo(CaraDeCarta.EnumTipoCara Cara, int num_pagina)
        {
            string texto_temporal = string.Empty;
            if (configuracion.EncabezadoPieProyecto.TextoFirma is not null and not "")
            {
                texto_temporal = configuracion.EncabezadoPieProyecto.TextoFirma;
            }
            if (configuracion.EncabezadoPieProyecto.MostrarNumeroPagina)
            {
                if (texto_temporal != string.Empty) { texto_temporal += " "; }
                texto_temporal += DibujaPiePaginaCalculaNumeroPagina(Cara, num_pagina);
            }
            return texto_temporal;
        }
        /// <summary>
        /// Estimates each character as font size / 120 inches and cuts the text to fit the paper
        /// width minus both margins. Example: size 12 gives 0.1 in per character, and 8.27 in paper
        /// with 0.2 in margins allows 7.87 in, so the text is cut to 79 characters. A zero font
        /// size never cuts.
        /// </summary>
        public string DibujaPiePaginaTextoAbajo_AjustaTexto(string texto, PuntoXUnit Tamano_Papel_Local)
        {
            //Ajustar por tamaño el texto para que le quepa en una linea;
            double EstimaTextSize = configuracion.Fuente.Size / 120d;// si el tamaño de le fuente es mas pequeño es mas largo
            double TamanoTextoPermitido = Tamano_Papel_Local.X.Inch - 2 * Margen_Seguridad.X.Inch;
            if (texto.Length * EstimaTextSize > TamanoTextoPermitido)
            {
                int TamanoParte = Convert.ToInt32(TamanoTextoPermitido / EstimaTextSize);
                // If the margins are wider than the paper, the length is negative and this range
                // throws.
                texto = texto[..TamanoParte];
            }
            return texto;
        }
        /// <summary>
        /// num_pagina is the zero-based sheet index. When fronts and backs alternate, halving it
        /// gives the same number to both sides of a sheet: sheet 3 with a start of 1 prints "2B",
        /// and sheet 2 prints "2".
        /// </summary>
        public string DibujaPiePaginaCalculaNumeroPagina(CaraDeCarta.EnumTipoCara Cara, int num_pagina)
        {
            int PaginaTemporal = num_pagina;
            string Devuelve = string.Empty;
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera)
            {
                if (configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraDiferente)
                {
                    PaginaTemporal = PaginaTemporal / 2 + configuracion.EncabezadoPieProyecto.NumeroPaginaInicial;
                    Devuelve += PaginaTemporal.ToString() + "B";
                }
                else
                {
                    // Shared backs carry a fixed label instead of a number.
                    Devuelve = "BACK";
                }
            }
            else
            {
                if (configuracion.DisposicionImpresionProyecto.DobleCara)      // es la numeración si hay doble cara
                {
                    if (configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraDiferente)  // HAY DOBLE PAGINACION EN CASO DE HABER LIBRO CON DOBLE CARA
                    {
                        PaginaTemporal = num_pagina / 2 + configuracion.EncabezadoPieProyecto.NumeroPaginaInicial;
                    }
                    else { PaginaTemporal += configuracion.EncabezadoPieProyecto.NumeroPaginaInicial; }
                }
                else
                {                            // es la numeración si no hay doble cara (hoja a hoja)
                    if (configuracion.GrupoProyectoGeneral.IndiceComboGrupo == GruposConfiguracion.Libros && configuracion.Configuracionlibro.LomoLibro == ConfiguracionPortadaLibro.TiposLomoLibro.Derecha)
                    {
                        // A book with the spine on the right, whose pages are reversed in the listado,
                        // numbers them in reverse too. With 10
                        // images, sheet 0 and a start of 1, the number is 10.
                        PaginaTemporal = ListadoImagenes.Length - num_pagina + (configuracion.EncabezadoPieProyecto.NumeroPaginaInicial-1);
                    }
                    else
                    {
                        PaginaTemporal = PaginaTemporal + configuracion.EncabezadoPieProyecto.NumeroPaginaInicial;
                    }
                }
                Devuelve += PaginaTemporal.ToString();
            }
            return Devuelve;
        }
        /// <summary>
        /// Picks the outer frame effect configured for the given side.
        /// </summary>
        public EfectosMarcoExterior PintaMarcoExteriorQueTipo(CaraDeCarta.EnumTipoCara Cara)
        {
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera)
            {
                return configuracion.ConfiguracionCaraTrasera.Efecto_MarcoExterior;
            }
            return configuracion.ConfiguracionCaraFrontal.Efecto_MarcoExterior;
        }
        /// <summary>
        /// True only when the given side has its outer frame turned on.
        /// </summary>
        public bool PintaMarcoExterior(CaraDeCarta.EnumTipoCara Cara)
        {
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera && configuracion.ConfiguracionCaraTrasera.MostrarMarcoExterior)
            {
                return true;
            }
            if (Cara == CaraDeCarta.EnumTipoCara.Frontal && configuracion.ConfiguracionCaraFrontal.MostrarMarcoExterior)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same check, but for a back with a frame it also moves the caller's start point, adding
        /// the back X offset and subtracting the back Y offset.
        /// </summary>
        public bool PintaMarcoExterior(CaraDeCarta.EnumTipoCara Cara, ref PuntoXUnit PosicionInicial)
        {
            if (Cara == CaraDeCarta.EnumTipoCara.Trasera && configuracion.ConfiguracionCaraTrasera.MostrarMarcoExterior)
            {
                PosicionInicial.X += configuracion.DesplazamientoTrasera.X;
                PosicionInicial.Y -= configuracion.DesplazamientoTrasera.Y;
                return true;
            }
            if (Cara == CaraDeCarta.EnumTipoCara.Frontal && configuracion.ConfiguracionCaraFrontal.MostrarMarcoExterior)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// EstilosAvanzados projects take their positions from the template, and every other
        /// project uses the cursor-driven grid.
        /// </summary>
        public void DevuelvePosicionesPDF_V2(CaraDeCarta.EnumTipoCara CaraEntrada)
        {
            if (configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                DevuelvePosicionesPDF_V2_EstiloAvanzado(CaraEntrada);
                return;
            }
            DevuelvePosicionesPDF_V2_Normal(CaraEntrada);
        }
        /// <summary>
        /// Fills every cell of one sheet by walking the cursors until ActualizaFilaColumna_V2
        /// reports the sheet complete. The positions are centred for the side, and the cursors end
        /// at zero.
        /// </summary>
        private void DevuelvePosicionesPDF_V2_Normal(CaraDeCarta.EnumTipoCara CaraEntrada)
        {
            int NumeroVeces = configuracion.DisposicionImpresionProyecto.Filas * ColumnasFilasEnObjeto.Y;
            int TamanoX = configuracion.DisposicionImpresionProyecto.Columnas * ColumnasFilasEnObjeto.X;
            PuntoXUnit[,] ArrayDevuelto = new PuntoXUnit[TamanoX, NumeroVeces];
            bool termina = false;
            while (termina == false)
            {
                int X = ColumnaFila_ActualDentroObjeto.X + ColumnasFilasEnObjeto.X * ColumnaFila_actual.X;
                int Y = ColumnaFila_ActualDentroObjeto.Y + ColumnaFila_actual.Y * ColumnasFilasEnObjeto.Y;
                ArrayDevuelto[X, Y] = new PuntoXUnit();
                PuntoXUnit temp = DevuelvePosicionPDF(CaraEntrada, true);
                ArrayDevuelto[X, Y].X = temp.X;
                ArrayDevuelto[X, Y].Y = temp.Y;
                (bool, bool) DevuelveActualiza = ActualizaFilaColumna_V2();
                termina = DevuelveActualiza.Item2;
            }
            if (CaraEntrada == CaraDeCarta.EnumTipoCara.Frontal) { ArrayPosicionesFrontales = ArrayDevuelto; }
            else { ArrayPosicionesTraseras = ArrayDevuelto; }
        }
        /// <summary>
        /// Converts the Y values of one grid in place from top-based to bottom-based coordinates,
        /// as iText draws from the bottom-left: paper height - y - card height. Example: 297 - 14.5
        /// - 88 = 194.5 mm. Running it twice on the same grid restores the original values.
        /// </summary>
        public void InvierteArrayPosiciones_Y_IText(QueArrayPosiciones ArrayEntrada)
        {
            PuntoXUnit[,] ArrayTemporal = ArrayPosicionesFrontales;
            XUnit TamanoY;
            if (ArrayEntrada == QueArrayPosiciones.Frontales)
            {
                TamanoY = configuracion.ConfiguracionCaraFrontal.Efecto == ImagenesGeneral.TiposEfectos.Espejo ?
                    configuracion.CuadriculaProyecto.TamanoCarta.Y : configuracion.ConfiguracionCaraFrontal.Tamano.Y;
            }
            else
            {
                ArrayTemporal = ArrayPosicionesTraseras;
                TamanoY = configuracion.ConfiguracionCaraTrasera.Efecto == ImagenesGeneral.TiposEfectos.Espejo ?
                    configuracion.CuadriculaProyecto.TamanoCarta.Y : configuracion.ConfiguracionCaraTrasera.Tamano.Y;
            }
            int NumeroVeces = configuracion.DisposicionImpresionProyecto.Filas * ColumnasFilasEnObjeto.Y;
            int TamanoX = configuracion.DisposicionImpresionProyecto.Columnas * ColumnasFilasEnObjeto.X;

            for (int y = 0; y < NumeroVeces; y++)
            {
                for (int x = 0; x < TamanoX; x++)
                {
                    // Template cards each have their own height, so the height is read per column.
                    if (configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.EstilosAvanzados)
                    {
                        TamanoY = configuracionPlantillaAvanzada.ListadoCartas[x].Tamano.Y;
                    }
                    XUnit DevuelveY = new XUnit((double)XUnit.FromMillimeter(configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Millimeter - ArrayTemporal[x, y].Y.Millimeter - TamanoY.Millimeter));
                    ArrayTemporal[x, y].Y = new XUnit((double)DevuelveY);
                }
            }
        }
        /// <summary>
        /// Chooses the front or back grid and passes it, together with this object, to the cut-line
        /// builder.
        /// </summary>
        public PuntoXYDoble[,,,] DevuelvePosiciones_LineasCorte_Cruz_EstiloAvanzado(CaraDeCarta.EnumTipoCara cara)
        {
            PuntoXUnit[,] TemporalDevuelve = ArrayPosicionesFrontales;
            if (cara == CaraDeCarta.EnumTipoCara.Trasera) { TemporalDevuelve = ArrayPosicionesTraseras; }
            return LineasCorteCruz.DevuelvePosiciones_LineasCorte_Cruz_EstiloAvanzado(this, TemporalDevuelve);
        }
        /// <summary>
        /// Static form of the hash with an explicit image count. It matches the instance version
        /// when the count equals ListadoImagenes.Length.
        /// </summary>
        public static string DevuelveHashFenlarix(int NumeroHojas, int NumeroImagenes)
        {
            string CadenaEntrada = NumeroHojas.ToString() + NumeroImagenes.ToString() + "PNPFenlarix";
            byte[] inputBytes = Encoding.UTF8.GetBytes(CadenaEntrada);
            byte[] hashBytes = SHA256.HashData(inputBytes); // Calcular el hash SHA-256
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in hashBytes)
            {
                stringBuilder.Append(b.ToString("x2").ToLower());
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// With a shared back, returns the files interleaved as front 0, back, front 1, back, and
        /// so on. It then marks the project as having no back and clears EsTraseraIgual, so a
        /// second call returns its input unchanged.
        /// </summary>
        public string[] TerminarCrearPDFTamanoMaximoUnirFrontalTrasera(string[] listado_ficheros, string RutaFicheroTraseraIgual)
        {
            if (EsTraseraIgual)
            {
                string[] EsSiDevuelve = new string[listado_ficheros.Length * 2];
                for (int i = 0; i < listado_ficheros.Length; i++)
                {
                    EsSiDevuelve[i * 2] = listado_ficheros[i];
                    EsSiDevuelve[i * 2 + 1] = RutaFicheroTraseraIgual;
                }
                Array.Resize(ref listado_ficheros, EsSiDevuelve.Length);
                listado_ficheros = EsSiDevuelve;
                // This changes the shared configuration, so later code sees the project as having
                // no back.
                configuracion.DisposicionImpresionProyecto.ImagenTrasera = ImagenesTraseras.SinTrasera;
                EsTraseraIgual = false;
            }
            return listado_ficheros;
        }
        /// <summary>
        /// Releases the watermark image. Loading images with the watermark afterwards would use a
        /// disposed image.
        /// </summary>
        public void ImagenAguaDispose()
        {
            ImagenMarcaAgua.Dispose();
        }
        /// <summary>
        /// Replaces the image list with Columnas*Filas copies of the shared back. Entries are
        /// stored column by column at x*Filas + y, so with 3 columns and 2 rows cell (2,1) is at
        /// index 5. Every entry after the first is flagged as the same as the one before.
        /// </summary>
        public void GeneraListadoImagenesTraseraUnica()
        {
            int FilasConfig = configuracion.DisposicionImpresionProyecto.Filas;
            int ColumnasConfig = configuracion.DisposicionImpresionProyecto.Columnas;
            ListadoImagenes = new ListadoImagenes[ColumnasConfig * FilasConfig];
            for (int x = 0; x < ColumnasConfig; x++)
            {
                for (int y = 0; y < FilasConfig; y++)
                {
                    ListadoImagenes[x * FilasConfig + y] = new(configuracion.CaraTraseraIgual);
                    if (x != 0 || y != 0)
                    {
                        ListadoImagenes[x * FilasConfig + y].Es_Misma_Que_Anterior = true;
                    }
                }
            }
        }
        /// <summary>
        /// Tells InvierteArrayPosiciones_Y_IText which grid to flip.
        /// </summary>
        public enum QueArrayPosiciones
        {
            Frontales,
            Traseras,
        }
    }
}
