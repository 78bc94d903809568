using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ImageMagick;
using iText.IO.Font.Constants;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;
using iText.Layout;
using iText.Layout.Element;
using System;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Windows;
using System.Windows.Media;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ClasesGlobalesPNPTool.Tipos.Personalizados;


namespace ClasesGlobalesPNPTool.Maquetacion
{
    ///<summary>
    ///Clase del fichero PDF que va a generar para la baraja personalizada
    ///</summary>
    public class FicheroPdfMaquetadoBarajaPersonalizada
    {
        ///<summary>
        ///Objeto que guarda una imagen de iText
        ///</summary>
        private ImageData? ImageDataGlobal;

        ///<summary>
        ///Objeto que guarda una imagen de iText
        ///</summary>
        private ImageData? ImageDataGlobal2;

        ///<summary>
        ///Objeto que guarda un XObject de iText
        ///</summary>
        private PdfXObject? ImageDataGlobalXObject;

        ///<summary>
        ///Objeto que guarda documento PDF de iText
        ///</summary>
        private Document? DocumentoPDF;

        ///<summary>
        ///Objeto que guarda un XObject de iText
        ///</summary>
        private PdfXObject? ImageDataGlobalXObject2;

        ///<summary>
        ///Objeto que guarda el canvas del PDF de iText (que es el lienzo del documento)
        ///</summary>
        private PdfCanvas? gfx;

        ///<summary>
        ///Evento para actualizar el progreso de la barra de progreso
        ///</summary>
        public Action<int, string>? ReportProgressDelegate { get; set; }

        ///<summary>
        ///Lanza el evento de actualizar la barra de progreso
        ///</summary>
        ///<param name="percent"> Valor del porcentaje a actualizar en la barra de progreso</param>
        ///<param name="Mensaje"> Mensaje de salida para lanzar</param>
        private void OnProgressChanged(int percent, string Mensaje)
        {
            ReportProgressDelegate?.Invoke(percent, Mensaje);
        }

        ///<summary>
        ///Objeto que actualiza los diferentes datos generales de la maquetación usado en la clase
        ///</summary>
        private FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneralPDF
        {
            get; set;
        }

        ///<summary>
        ///Número del proyecto que se va a generar
        ///</summary>
        private int ProyectoSeleccionado
        {
            get; set;
        }

        ///<summary>
        ///Ruta de salida de la bararaja personalizada
        ///</summary>
        private string RutaSalida
        {
            get; set;
        }

        ///<summary>
        ///Constructor vacío que utiliza por defecto el constructor de la clase
        ///</summary>
        public FicheroPdfMaquetadoBarajaPersonalizada()
        {

        }

        ///<summary>
        ///Constructor utilizado para crear la baraja personalizada
        ///</summary>
        ///<param name="ProyectoEntrada"> Número del proyecto que se va a generar</param>
        ///<param name="RutaSalidaEntrada"> Ruta de salida de la baraja personalizada</param>
        ///<param name="ClaseGeneralEntrada"> Objeto que actualiza los diferentes datos generales de la maquetación a usar en la clase</param>
        public FicheroPdfMaquetadoBarajaPersonalizada(int ProyectoEntrada, string RutaSalidaEntrada, FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneralEntrada)
        {
            ClaseGeneralPDF = ClaseGeneralEntrada;
            ProyectoSeleccionado = ProyectoEntrada;
            RutaSalida = RutaSalidaEntrada;
        }

        ///<summary>
        /// Crea la baraja personalizada
        ///</summary>
        public void CreaBarajaPersonalizada()
        {
            // Project 1 is laid out as a Spanish deck starting at Oros. Every other project is a
            // poker deck starting at Corazones.
            if (ProyectoSeleccionado == 1)
            {
                PonMascarasBarajaPersonalizada(BarajaPersonalizada.Palo.Oros, RutaSalida);
            }
            else
            {
                PonMascarasBarajaPersonalizada(BarajaPersonalizada.Palo.Corazones, RutaSalida);
            }
        }

        ///<summary>
        ///Carga una imagen de tipo ImageData de iText
        ///</summary>
        ///<param name="Ruta"> Ruta de la imagen a cargar</param>
        ///<returns> Retorna un valor del objeto ImageData</returns>
        private ImageData CargarImagenNueva(string Ruta)
        {
            MagickImage imagenCargar = ClaseGeneralPDF.CargarImagenNuevaAPDF(Ruta);
            // Clears the page geometry, such as the virtual canvas and offset, so the conversion
            // works on the bare pixels.
            imagenCargar.ResetPage();
            ImageData imagenGenerada = ImageDataFactory.Create(ImagenesGeneral.ConvertirMagickImageAItextImage(imagenCargar));
            imagenCargar.Dispose();
            return imagenGenerada;
        }

        ///<summary>
        ///Actualiza la baraja personalizada
        ///</summary>
        ///<param name="PaloActual"> Palo actual a actualizar</param>
        private void ActualizaBarajaPersonalizada(BarajaPersonalizada.Palo PaloActual)
        {
            FuncionesGenerales.LogEnter(PaloActual.ToString());
            (string RutaMarcoTraseroCarta, string RutaCartaPersonalizada) Imagenes = BarajaPersonalizada.DevuelveRutaImagenPalo(PaloActual);
            string RutaMarcoTraseroCarta = Imagenes.RutaMarcoTraseroCarta;
            string RutaCartaPersonalizada = Imagenes.RutaCartaPersonalizada;
            this.ImageDataGlobal = CargarImagenNueva(RutaCartaPersonalizada);
            Image imagenActualizar = new Image(ImageDataGlobal);
            ImageDataGlobalXObject = imagenActualizar.GetXObject();
            // An empty path means this suit has no frame. Clearing the frame XObject makes the
            // drawing loop skip the frame.
            if (RutaMarcoTraseroCarta != string.Empty)
            {
                ImageDataGlobal2 = CargarImagenNueva(RutaMarcoTraseroCarta);
                Image imagenActualizar2 = new Image(ImageDataGlobal2);
                ImageDataGlobalXObject2 = imagenActualizar2.GetXObject();
            }
            else
            {
                ImageDataGlobalXObject2 = null;
            }
            // The artwork size depends on the suit. It must be set before MargenY and
            // PosicionMarco are computed from it.
            ClaseGeneralPDF.TamanoDestino = BarajaPersonalizada.TamanoImagen(PaloActual);
            FuncionesGenerales.LogExit();
        }

        ///<summary>
        ///Utilidad para dibujar un texto en una carta de la baraja personalizada
        ///</summary>
        ///<param name="texto"> Texto a dibujar</param>
        ///<param name="Posicion"> Posición donde ubicar el texto</param>
        ///<param name="Pagina"> Página a la que se va a insertar el texto</param>
        ///<param name="rotar"> Indica si se rota el texto o no</param>
        ///<param name="PaloEntrada"> Color que se va a usar del palo</param>
        private void DibujaTextoCarta(string texto, PuntoXYFloat Posicion, int Pagina, bool rotar, BarajaPersonalizada.Palo PaloEntrada)
        {
            Paragraph marcaSelecion = new Paragraph();
            float Fuente = 14;
            marcaSelecion.SetFontSize(Fuente);
            marcaSelecion.Add(texto);
            marcaSelecion.SetFixedPosition(Pagina, Posicion.X, Posicion.Y, Fuente * 2);
            if (rotar)
            {
                // A rotation of π draws the label upside down, for the opposite corner of the
                // card.
                marcaSelecion.SetRotationAngle(Math.PI);

            }
            gfx!.SaveState();
            marcaSelecion.SetFontColor(GestionDelColor.DevuelveItextColor(BarajaPersonalizada.DevuelveColorPalo(PaloEntrada)));
            DocumentoPDF!.Add(marcaSelecion);
            gfx.RestoreState();
        }

        ///<summary>
        ///Utilidad para copiar the PDF anterior (copia todas las páginas del anterior en el PDF a modificar)
        ///</summary>
        ///<param name="RutaPDF"> Ruta del PDF a copiar el anterior</param>
        ///<param name="PDFDocumentPDF"> PDF a modificar</param>
        ///<returns> Retorna el número de páginas del PDF, o 0 si tiene una página o menos</returns>
        static private int CopiaPDFAnterior(string RutaPDF, PdfDocument PDFDocumentPDF)
        {
            PdfReader pdf1 = new PdfReader(RutaPDF);
            PdfDocument pdfDocument = new PdfDocument(pdf1);
            int numeroPaginas = pdfDocument.GetNumberOfPages();
            if (numeroPaginas <= 1)
            {
                pdfDocument.Close();
                return 0;
            }
            pdfDocument.CopyPagesTo(1, numeroPaginas, PDFDocumentPDF);
            pdfDocument.Close();
            pdf1.Close();
            return numeroPaginas;
        }

        ///<summary>
        ///Utilidad para cargar y crear las variables iniciales
        ///</summary>
        ///<param name="PaloInicial"> Palo inicial de la baraja</param>
        ///<returns> Retorna una tupla con los datos requeridos</returns>
        static private (int ProyectoVueltas, int ProyectoVueltasTotal, BarajaPersonalizada.TipoBaraja CopiaDelProyecto) EstableceValoresInciales(BarajaPersonalizada.Palo PaloInicial)
        {
            if (PaloInicial == BarajaPersonalizada.Palo.Corazones)
            {
                // 13 ranks per suit and 4 suits give 52 cards for poker. The Spanish deck uses 10
                // × 4 = 40.
                return (13, 13 * 4, BarajaPersonalizada.TipoBaraja.Poker);
            }
            return (10, 10 * 4, BarajaPersonalizada.TipoBaraja.Espanola);
        }

        ///<summary>
        ///Modifica el tamaño del anverso de la carta
        ///</summary>
        private void ModifaTamanoSegunBaraja()
        {
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto != TiposGenerales.TiposProyectos.BarajaEspanola)
            {
                return;
            }
            // Spanish-deck fronts grow by 10 mm in each dimension, which is about 28.35 pt. Each
            // run adds this again to the same configuration object.
            ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.X = (XUnit)((double)ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.X + (double)XUnit.FromMillimeter(10));
            ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.Y = (XUnit)((double)ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.Y + (double)XUnit.FromMillimeter(10));

        }

        ///<summary>
        ///Estable la nueva posición a pintar de la carta
        ///</summary>
        ///<param name="MargenY"> Margen a aplicar en la parte inferior de la posición</param>
        ///<returns> Retorna la nueva posición</returns>
        private PuntoXYFloat EstableceNuevaPosicionPintar(float MargenY)
        {
            ClaseGeneralPDF.EstablecePosicionPintarPDF();
            PuntoXYFloat PosicionPintar = new PuntoXYFloat();
            PosicionPintar.X = (float)ClaseGeneralPDF.PosicionEnHojaPDF.X.Point;
            // The label base is lowered by 3 mm (≈ 8.5 pt) below the cell position plus the
            // margin.
            PosicionPintar.Y = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point + MargenY - (float)XUnit.FromMillimeter(3).Point);
            return PosicionPintar;
        }

        ///<summary>
        ///Monta las mascaras del anverso y el reverso de la carta
        ///</summary>
        ///<param name="PaloInicial"> Palo inicial</param>
        ///<param name="RutaSalida"> Ruta de salida</param>
        private void PonMascarasBarajaPersonalizada(BarajaPersonalizada.Palo PaloInicial, string RutaSalida)
        {
            FuncionesGenerales.LogEnter();
            OnProgressChanged(0, "Baraja");

            string salida = RutaSalida;
            // Draws into a sibling file with "_" appended, because the original is still being
            // read as the source of the copied pages. It is copied over the original only at the
            // end.
            string Salida2 = salida + "_";
            bool FicheroCompleto = false;

            PdfWriter writer = new PdfWriter(Salida2);
            PdfDocument pdfDoc = new PdfDocument(writer);
            DocumentoPDF = new Document(pdfDoc);
            // Zero means the source had one page or fewer. In that case nothing is drawn and the
            // original file is left as it is.
            int numeroPaginas = CopiaPDFAnterior(salida, pdfDoc);
            if (numeroPaginas == 0)
            {
                return;
            }
            (int ProyectoVueltas, int ProyectoVueltasTotal, BarajaPersonalizada.TipoBaraja CopiaDelProyecto) = EstableceValoresInciales(PaloInicial);
            BarajaPersonalizada.Palo PaloActual = PaloInicial;
            ActualizaBarajaPersonalizada(PaloActual);
            // i is the 1-based page number. r is the 0-based rank within the current suit.
            int i = 1, r = 0;
            string ContenidoTextoCarta;
            int NumeroVeces = 0;
            // This must run before MargenY and the frame rectangle read the front size. It changes
            // the shared configuration in place.
            ModifaTamanoSegunBaraja();
            // This is the vertical room left on a front once the suit artwork is placed, minus 5
            // mm. Example: a 100 pt front with a 60 pt image gives 40 − 14.17 ≈ 25.8 pt.
            float MargenY = (float)(ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.Y.Point - ClaseGeneralPDF.TamanoDestino.Y.Point - XUnit.FromMillimeter(5).Point);
            PuntoXYFloat PosicionMarco = new PuntoXYFloat() { X = (float)ClaseGeneralPDF.TamanoDestino.X.Point, Y = (float)ClaseGeneralPDF.TamanoDestino.Y.Point };
            do
            {
                PdfPage page = pdfDoc.GetPage(i);
                gfx = new PdfCanvas(page);
                do
                {
                    // Progress is measured by page, not by card. For example, page 3 of 10 reports
                    // 30.
                    OnProgressChanged(i * 100 / numeroPaginas, string.Empty);
                    ContenidoTextoCarta = BarajaPersonalizada.ActualizaTextoCarta(r + 1, CopiaDelProyecto);
                    PuntoXYFloat PosicionPintar = EstableceNuevaPosicionPintar(MargenY);
                    // PosicionMarco holds the artwork size, so this rectangle is the artwork box
                    // at the lower part of the card.
                    Rectangle rectangulo = new Rectangle(PosicionPintar.X, PosicionPintar.Y, PosicionMarco.X, PosicionMarco.Y);
                    gfx.AddXObjectFittedIntoRectangle(ImageDataGlobalXObject!, rectangulo);
                    // Moves the upright label to just above the top edge of the artwork.
                    PosicionPintar.Y += PosicionMarco.Y;
                    // The last three ranks of a suit get a 2 pt inset, and the others get 4 pt.
                    // For poker that is r = 10, 11 and 12.
                    PosicionPintar.X += r > (ProyectoVueltas - 4) ? 2 : 4;
                    DibujaTextoCarta(ContenidoTextoCarta, PosicionPintar, i, false, PaloActual);
                    if (ImageDataGlobalXObject2 != null)
                    {
                        // The frame covers the whole front from the cell origin. Each side is
                        // widened by 1 pt, and it is shifted 1 pt left, so it overlaps the cell
                        // edges.
                        PosicionPintar.X = (float)ClaseGeneralPDF.PosicionEnHojaPDF.X.Point;
                        PosicionPintar.Y = (float)ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point;
                        rectangulo = new Rectangle(PosicionPintar.X - 1, PosicionPintar.Y, (float)ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.X.Point + 1, (float)ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.Y.Point + 1);
                        gfx.AddXObjectFittedIntoRectangle(ImageDataGlobalXObject2, rectangulo);
                    }
                    // These are the anchor coordinates for the rotated copy: 1 mm in from the
                    // right edge of the card and 14 mm up from its bottom.
                    PosicionPintar.X += (float)(ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.X.Point - XUnit.FromMillimeter(1).Point);
                    PosicionPintar.Y = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point + XUnit.FromMillimeter(14).Point);
                    // Translate, then scale, then rotate by π. The image's unit square ends up at
                    // [X−W, X] × [Y−H, Y], so the anchor becomes its top-right corner and the
                    // artwork appears upside down.
                    AffineTransform transform2 = AffineTransform.GetTranslateInstance(PosicionPintar.X, PosicionPintar.Y);
                    transform2.Concatenate(AffineTransform.GetScaleInstance(PosicionMarco.X, PosicionMarco.Y));
                    transform2.Concatenate(AffineTransform.GetRotateInstance(Math.PI));
                    float[] matrix2 = new float[6];
                    transform2.GetMatrix(matrix2);
                    gfx.AddImageWithTransformationMatrix(ImageDataGlobal!, matrix2[0], matrix2[1], matrix2[2], matrix2[3], matrix2[4], matrix2[5]);
                    // The upside-down label uses a 1 pt inset for the last three ranks and 3 pt
                    // for the others, mirroring the upright label.
                    PosicionPintar.X -= r > (ProyectoVueltas - 4) ? 1 : 3;
                    PosicionPintar.Y -= (float)XUnit.FromMillimeter(3).Point;
                    DibujaTextoCarta(ContenidoTextoCarta, PosicionPintar, i, true, PaloActual);
                    // Moves to the next cell. FicheroCompleto reports that the current sheet has
                    // no cells left.
                    FicheroCompleto = ClaseGeneralPDF.ActualizaFilaColumna_V2().FicheroCompleto;
                    r++;
                    // After the last rank, the next suit is taken and its artwork and frame are
                    // reloaded before the next card is drawn.
                    if (r == ProyectoVueltas)
                    {
                        r = 0;
                        PaloActual = BarajaPersonalizada.CambiaPalo(PaloActual);
                        ActualizaBarajaPersonalizada(PaloActual);
                        MargenY = (float)(ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal.Tamano.Y.Point - ClaseGeneralPDF.TamanoDestino.Y.Point - XUnit.FromMillimeter(5).Point);
                        PosicionMarco = new PuntoXYFloat() { X = (float)ClaseGeneralPDF.TamanoDestino.X.Point, Y = (float)ClaseGeneralPDF.TamanoDestino.Y.Point };
                    }
                    NumeroVeces++;
                } while (NumeroVeces <= ProyectoVueltasTotal - 1 && !FicheroCompleto);
                // Only pages 1, 3, 5 and so on are drawn. The pages in between are skipped.
                i += 2;
            } while (i < numeroPaginas);
            DocumentoPDF!.Close();
            pdfDoc!.Close();
            writer!.Close();
            writer.Dispose();
            // The finished file replaces the original, and then the temporary "_" file is removed.
            FuncionesGenerales.CopiaFichero(Salida2, salida, true);
            FuncionesGenerales.BorrarFichero(Salida2);
            FuncionesGenerales.LogExit();
        }
    }
}
