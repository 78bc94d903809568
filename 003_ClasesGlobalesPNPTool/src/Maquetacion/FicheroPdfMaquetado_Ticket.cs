using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.IO.Image;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using TextAlignment = iText.Layout.Properties.TextAlignment;
using ImageMagick;
using System;
using System.IO;

namespace ClasesGlobalesPNPTool.Maquetacion
{
    public partial class FicheroPdfMaquetado_Ticket
    {
        private Document DocumentoPDF;
        private PdfWriter writer;
        private PdfDocument PDFDocumentPDF;
        private PdfCanvas gfx;
        private int CuantosTickets;
        private int CuentasPaginas;
        private PuntoXUnit[,] ArrayPosiciones;
        private PuntoXUnit PuntoInicial;
        private PdfFormXObject PaginaTickets;
        private PageSize TamanoPagina;

        public readonly PdfFont FuenteDefectoPDF;
        private readonly ConfiguracionProyectoTicket Configuracion;
        private readonly string RutaFicheroPDF;
        private string[,,] CadenasTextosMatriz;
        /// <summary>
        /// Se ejecuta cuando se debe de mostrar por pantalla el resultado del proceso en el segundo plano
        /// </summary>
        public Action<int, string> ReportProgressDelegate { get; set; }
        public bool Cancelar;

        private void OnProgressChanged(int percent, string Mensaje)
        {
            ReportProgressDelegate?.Invoke(percent, Mensaje);
        }

        public FicheroPdfMaquetado_Ticket(ConfiguracionProyectoTicket ConfiguracionEntrada, string RutaEntrada)
        {
            Configuracion = ConfiguracionEntrada;
            RutaFicheroPDF = RutaEntrada;
            PuntoInicial = new PuntoXUnit();
            CuentasPaginas = 0;
            CuantosTickets = 0;
            Cancelar = false;
            // The font is embedded so the numbers print the same on machines without it; this
            // fails if the file is missing from the Windows fonts folder.
            FuenteDefectoPDF = PdfFontFactory.CreateFont(System.IO.Path.Combine("C:\\Windows\\Fonts", "ariali.ttf"), "Windows-1252", PdfFontFactory.EmbeddingStrategy.FORCE_EMBEDDED);
        }

        /* -----------------------------------------------------------------------------
        * 
        *                      FUNCIONALIDADES PDF  
        * 
        *  ----------------------------------------------------------------------------*/

        #region FuncionesPDF

        private void GenerarFicheroPDF()
        {
            writer = new PdfWriter(RutaFicheroPDF);
            PDFDocumentPDF = new PdfDocument(writer);
            DocumentoPDF = new Document(PDFDocumentPDF);
            PdfDocumentInfo info = PDFDocumentPDF.GetDocumentInfo();
            info.SetAuthor("PNP Tool");
            info.SetTitle(System.IO.Path.GetFileName(RutaFicheroPDF));
            TamanoPagina = new PageSize((float) Configuracion.TamanoPapel.X.Point, (float) Configuracion.TamanoPapel.Y.Point);
            PdfPage pagina = PDFDocumentPDF.AddNewPage(TamanoPagina);
            gfx = new PdfCanvas(pagina);
        }

        private void TerminaFicheroPDF()
        {
            // The document is closed before the writer so the file is complete before the stream
            // goes.
            DocumentoPDF?.Close();
            PDFDocumentPDF?.Close();
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
            }
            FuncionesGenerales.LimpiarGC();
        }

        /// <summary>
        /// Carga una iamgen nueva y comprueba que sea de tipo CMYK sino lo convierte para que imprima corréctamente
        /// </summary>
        /// <param name="Ruta"></param>
        /// <returns></returns>
        private static ImageData CargarImagenNueva(string Ruta)
        {
            CaraDeCarta Cara = ImagenesGeneral.ObtenerPropiedadesImagen(Ruta);
            MagickImage Original = new MagickImage(Ruta);
            // Clears any stored page offset so the image is placed from its own origin.
            Original.ResetPage();

            // Non-CMYK artwork is converted with the default profile so the printed colours match
            // the press.
            if (!Cara.Es_CMYK)
            {
                ColorProfile perfil = new ColorProfile(ConfiguracionPrograma.RutaIcc + ConfiguracionPrograma.PerfilCMYKDefecto);
                Cara.PerfilCMYK = perfil;
                ImagenesGeneral.ConvertirRGBaCMYK(ref Original, Cara.PerfilCMYK);
            }
            return ImageDataFactory.Create(ImagenesGeneral.ConvertirMagickImageAItextImage(Original));
        }

        /// <summary>
        /// Inserta la imagen seleccionada en el PDF tantas veces como tickets haya
        /// </summary>
        /// <param name="Ruta">Ruta de la imagen</param>
        private void InsertaImagenEnPDF(string Ruta)
        {
            if (gfx == null)
            {
                return;
            }

            //Volvemos a cargar las imagenes
            ImageData Imagen = CargarImagenNueva(Ruta);
            // One XObject is reused for every cell, so the image data is stored once in the file.
            PdfXObject imagen = new iText.Layout.Element.Image(Imagen).GetXObject();

            for (int x = 0; x < Configuracion.NumeroColumnasFilas.X; x++)
            {
                for (int y = 0; y < Configuracion.NumeroColumnasFilas.Y; y++)
                {
                    // The rectangle is the whole ticket, bleed included, and the image is
                    // stretched to fit it.
                    Rectangle rect = new Rectangle((float) ArrayPosiciones[x, y].X.Point, (float) ArrayPosiciones[x, y].Y.Point, (float) Configuracion.TamanoTicket.X.Point, (float) Configuracion.TamanoTicket.Y.Point);
                    gfx.AddXObjectFittedIntoRectangle(imagen, rect);
                }
            }
        }

        private void PintaLineaEnPDF(PuntoXYDoble De, PuntoXYDoble Hasta)
        {
            if (gfx == null)
            {
                return;
            }
            gfx.MoveTo(De.X, De.Y);
            gfx.LineTo(Hasta.X, Hasta.Y);
            // Close, fill and stroke on a two-point path draws just the line, using the line width
            // set in PintaLineasCorte.
            gfx.ClosePathFillStroke();
        }

        private void PintaLineasCorte()
        {
            if (gfx == null)
            {
                return;
            }

            // Line width and colour are kept inside this save/restore so later drawing is
            // unaffected.
            gfx.SaveState();
            gfx.SetLineWidth(0.4f);
            gfx.SetFillColor(GestionDelColor.DevuelveItextColor(ConfiguracionPrograma.Color_Negro));

            double PosX;
            double PosXFin;
            double PosY;
            double PosYFin;

            //Pinta las lineas de las esquinas del ticket
            for (int YPag = 0; YPag < Configuracion.NumeroColumnasFilas.Y; YPag++) //Repite el numero de filas a pintar
            {
                // Horizontal marks run only in the margins, from the paper edge to the trimmed
                // (bleed-inset) edge of the outer columns, so they never cross the artwork.
                PosX = ArrayPosiciones[0, 0].X.Point + Configuracion.Sangrado.Point;
                PosXFin = ArrayPosiciones[Configuracion.NumeroColumnasFilas.X - 1, 0].X.Point + Configuracion.TamanoTicket.X.Point - Configuracion.Sangrado.Point;
                PosY = ArrayPosiciones[0, YPag].Y.Point + Configuracion.Sangrado.Point;

                //Pinta la izquierda
                PintaLineaEnPDF(new PuntoXYDoble(0, PosY), new PuntoXYDoble(PosX, PosY));
                //Pinta la derecha
                PintaLineaEnPDF(new PuntoXYDoble(PosXFin, PosY), new PuntoXYDoble(Configuracion.TamanoPapel.X.Point, PosY));

                //Pinta la fila inferior
                PosY = PosY + Configuracion.TamanoTicket.Y.Point - 2 * Configuracion.Sangrado.Point;
                //Pinta la izquierda
                PintaLineaEnPDF(new PuntoXYDoble(0, PosY), new PuntoXYDoble(PosX, PosY));
                //Pinta la derecha
                PintaLineaEnPDF(new PuntoXYDoble(PosXFin, PosY), new PuntoXYDoble(Configuracion.TamanoPapel.X.Point, PosY));
            }

            for (int XPag = 0; XPag < Configuracion.NumeroColumnasFilas.X; XPag++) //Repite el numero de columnas a pintar
            {
                PosX = ArrayPosiciones[XPag, 0].X.Point + Configuracion.Sangrado.Point;
                double PosXPopUpInicio = PosX;
                // Top of the grid after the bleed inset; vertical marks run from the paper top
                // down to here.
                PosY = PuntoInicial.Y.Point - Configuracion.Sangrado.Point + Configuracion.TamanoTicket.Y.Point;

                //Pinta la parte de arriba
                PintaLineaEnPDF(new PuntoXYDoble(PosX, Configuracion.TamanoPapel.Y.Point), new PuntoXYDoble(PosX, PosY));

                PosYFin = PosY;
                // Bottom of the lowest row plus bleed; the lower marks run from here down to the
                // paper edge.
                PosY = ArrayPosiciones[XPag, Configuracion.NumeroColumnasFilas.Y - 1].Y.Point + Configuracion.Sangrado.Point;

                //Pinta la parte de abajo
                PintaLineaEnPDF(new PuntoXYDoble(PosX, PosY), new PuntoXYDoble(PosX, 0));

                //Pinta la línea derecha
                PosX = PosX + Configuracion.TamanoMatriz.Point;
                PintaLineaEnPDF(new PuntoXYDoble(PosX, Configuracion.TamanoPapel.Y.Point), new PuntoXYDoble(PosX, PosYFin));
                PintaLineaEnPDF(new PuntoXYDoble(PosX, PosY), new PuntoXYDoble(PosX, 0));

                //Bucle para pintar las líneas entre los tickets de arriba a abajo
                for (int i = 0; i < Configuracion.CuponesPorTicket - 1; i++)
                {
                    // Perforation offsets are relative to the trimmed left edge of the column; one
                    // fewer line than there are coupons.
                    PosX = PosXPopUpInicio + Configuracion.LineasPerforacion_PosicionMetricaX[i].PosicionMetrico.X.Point;
                    PintaLineaEnPDF(new PuntoXYDoble(PosX, Configuracion.TamanoPapel.Y.Point), new PuntoXYDoble(PosX, PosYFin));
                    PintaLineaEnPDF(new PuntoXYDoble(PosX, PosY), new PuntoXYDoble(PosX, 0));
                }

                //Volvemos a pintar la línea derecha
                PosX = PosXPopUpInicio + Configuracion.TamanoTicket.X.Point - Configuracion.Sangrado.Point * 2;
                PintaLineaEnPDF(new PuntoXYDoble(PosX, Configuracion.TamanoPapel.Y.Point), new PuntoXYDoble(PosX, PosYFin));
                PintaLineaEnPDF(new PuntoXYDoble(PosX, PosY), new PuntoXYDoble(PosX, 0));
            }

            gfx.RestoreState();
        }

        #endregion FuncionesPDF

        /* -----------------------------------------------------------------------------
        * 
        *            FUNCIONES PARA QUE PINTE EN LA MISMA PÁGINA  
        * 
        *  ----------------------------------------------------------------------------*/

        #region PintarFilasDeTickets

        private PuntoXUnit EstablecePosicionInicialPintarPDF()
        {
            //Establece la posición X para que pinte en la posición correcta
            //Establece la posición de la Y para que pinte en la posición correcta
            XUnit YCalculado = (XUnit) (Configuracion.TamanoPapel.Y - Configuracion.TamanoTicket.Y - (Configuracion.TamanoPapel.Y - Configuracion.TamanoTicket.Y * Configuracion.NumeroColumnasFilas.Y) / 2);
            // Centres the grid horizontally; if the tickets are wider than the paper the offset
            // goes negative.
            return new PuntoXUnit((XUnit) ((Configuracion.TamanoPapel.X - Configuracion.TamanoTicket.X * Configuracion.NumeroColumnasFilas.X) / 2), YCalculado);
        }

        private void EstablecePosicionesPintar()
        {
            ArrayPosiciones = new PuntoXUnit[Configuracion.NumeroColumnasFilas.X, Configuracion.NumeroColumnasFilas.Y];
            //Calcula la posición inicial
            PuntoInicial = EstablecePosicionInicialPintarPDF();

            //Rellena el array que establece la posición inicial para cada columna y fila
            PuntoXUnit Pos = new PuntoXUnit(PuntoInicial);
            for (int x = 0; x < Configuracion.NumeroColumnasFilas.X; x++)
            {
                for (int y = 0; y < Configuracion.NumeroColumnasFilas.Y; y++)
                {
                    ArrayPosiciones[x, y] = new PuntoXUnit(Pos);
                    // Rows go downward from the top row, so each one sits one ticket height lower.
                    Pos.Y = (XUnit) (Pos.Y - Configuracion.TamanoTicket.Y);
                }
                Pos.X = (XUnit) (Pos.X + Configuracion.TamanoTicket.X);
                // Each new column starts again at the top row.
                Pos.Y = PuntoInicial.Y;
            }
        }

        /// <summary>
        /// Crea una copia de la página con los tickets y los rellena en todas las posiciones del pdf
        /// 
        /// Se encarga de pintar todas las páginas
        /// </summary>
        private void CreaRestoDePaginas()
        {
            if (PDFDocumentPDF == null)
            {
                return;
            }
            //Se copia la página con los tickets
            PaginaTickets = new PdfFormXObject(PDFDocumentPDF.GetPage(1));

            // Starts at 1 because page 1 already exists from GenerarFicheroPDF.
            for (int i = 1; i < CuentasPaginas; i++)
            {
                //Se añade al documento la página copiada
                PdfPage pag = PDFDocumentPDF.AddNewPage(TamanoPagina);
                PdfCanvas gfx2 = new PdfCanvas(pag);
                gfx2.AddXObject(PaginaTickets);
            }
        }

        /// <summary>
        /// Pone los textos de la matriz
        /// </summary>
        private void PonTextoMatriz()
        {
            if (DocumentoPDF == null)
            {
                return;
            }

            for (int pagina = 0; pagina < CuentasPaginas; pagina++)
            {
                //Establece la posición inicial del PDF antes de colocar los textos
                for (int i = 0; i < Configuracion.NumeroColumnasFilas.Y; i++)
                {
                    for (int j = 0; j < Configuracion.NumeroColumnasFilas.X; j++)
                    {
                        //Inserta el texto en el PDF
                        Paragraph TextoEnPDF = new Paragraph();
                        // About pi/2 radians, so the number reads vertically.
                        TextoEnPDF.SetRotationAngle(1.5708);
                        TextoEnPDF.SetFontSize(Configuracion.Fuente.Size);
                        TextoEnPDF.SetTextAlignment(TextAlignment.LEFT);

                        // The matrix is indexed [page, column, row], while the loops go row first.
                        string Texto = CadenasTextosMatriz[pagina, j, i];
                        TextoEnPDF.Add(Texto);
                        PuntoXYFloat PosicionInicio = new PuntoXYFloat();
                        PosicionInicio.X = (float) ArrayPosiciones[j, i].X.Point + (float) Configuracion.NumeradorMatrizPos.PosicionMetrico.X.Point;
                        // The text is rotated 90 degrees, so its length runs along Y. The start is
                        // moved down by the text length times the font size, which keeps the end
                        // of the text at the offset measured from the top of the ticket.
                        PosicionInicio.Y = (float) ArrayPosiciones[j, i].Y.Point + (float) Configuracion.TamanoTicket.Y.Point - (float) Configuracion.NumeradorMatrizPos.PosicionMetrico.Y.Point - Texto.Length * Configuracion.Fuente.Size;
                        // Page numbers are 1-based in iText, hence pagina + 1; the width uses the
                        // same length-times-size estimate.
                        TextoEnPDF.SetFixedPosition(pagina + 1, PosicionInicio.X, PosicionInicio.Y, Texto.Length * Configuracion.Fuente.Size);
                        DocumentoPDF.Add(TextoEnPDF);
                    }
                }
            }
        }

        #endregion PintarFilasDeTickets

        public void CreaPDF()
        {
            //Calcula el numero de tickets que se necesitan
            CuantosTickets = Configuracion.NumeradorHasta - Configuracion.NumeradorDe + 1;
            //Calcula la cantidad de páginas que va a tener
            CuentasPaginas = Convert.ToInt32(Math.Ceiling(CuantosTickets / (double) (Configuracion.NumeroColumnasFilas.X * Configuracion.NumeroColumnasFilas.Y)));

            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_Preparando_PDF"));

            // Positions must exist before the image and the cut lines are drawn, since both read
            // ArrayPosiciones and PuntoInicial.
            EstablecePosicionesPintar();
            //Genera el fichero con la primera página de tickets
            GenerarFicheroPDF();

            InsertaImagenEnPDF(Configuracion.RutaImagen);
            PintaLineasCorte();

            //Ahora copia la página para que le pinte el resto de tickets que hay en el proyecto
            CreaRestoDePaginas();
            PonTextoMatriz();

            TerminaFicheroPDF();

            //Abre el fichero
            FuncionesGenerales.EjecutaArchivo(RutaFicheroPDF);

            // The final report passes the ticket count, not a percentage, with the marker "End".
            OnProgressChanged(CuantosTickets, "End");
        }
    }
}
