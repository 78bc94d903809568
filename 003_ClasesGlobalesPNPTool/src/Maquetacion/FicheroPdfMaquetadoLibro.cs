/*
 * Builds a one-page PDF at the path held in IDDocumento that lays out a book cover: the left
 * image, the spine and the right image side by side, centred as a frame on the paper, with a
 * calibration strip and crop marks. It then hands that path to FuncionesGenerales.EjecutaArchivo.
 * CrearPDF is the entry point and fixes the order of the steps. InicializarPDF creates the writer,
 * document, layout and canvas and may swap the paper sides, and every later step reads those
 * fields and the swapped sizes. Images are added through the layout Document at fixed positions,
 * while crop marks are stroked straight onto the page canvas.
 */
using System;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Element;

namespace ClasesGlobalesPNPTool.Maquetacion
{
    public class FicheroPdfMaquetadoLibro
    {
        /// <summary>
        /// Supplies every size used (paper, frame, cover, spine width and bleed) plus the image
        /// paths and the effect; InicializarPDF writes the landscape swap back into it.
        /// </summary>
        private readonly ConfiguracionPortadaLibro configuracion;
        /// <summary>
        /// Path of the output file, given to PdfWriter and later to EjecutaArchivo.
        /// </summary>
        private readonly string IDDocumento;
        /// <summary>
        /// Canvas on the single page, used only for the crop marks.
        /// </summary>
        private PdfCanvas CanvasPDF;
        private Document Layout_DocumentoPDF;
        private PdfDocument DocumentoPDF;
        private PdfWriter writer;
        /// <summary>
        /// Lower-left corner of the frame on the page, in points, set by
        /// EstablecePosicionInicialPintarPDF and read by both the image and crop-mark steps.
        /// </summary>
        private PuntoXYFloat PosicionInicial;
        public bool Cancelar { get; set; }
        /// <summary>
        /// Receives (percent, message); CrearPDF sends 0, 33, 66, 90 and 100 in that order.
        /// </summary>
        public Action<int, string> ReportProgressDelegate { get; set; }

        public FicheroPdfMaquetadoLibro()
        {

        }
        public FicheroPdfMaquetadoLibro(string IDDocumentoEntrada, ConfiguracionPortadaLibro ConfiguracionEntrada) : this()
        {
            IDDocumento = IDDocumentoEntrada;
            configuracion = ConfiguracionEntrada;
            PosicionInicial = new PuntoXYFloat();
        }
        private void OnProgressChanged(int percent, string Mensaje)
        {
            // Does nothing when no delegate has been set.
            ReportProgressDelegate?.Invoke(percent, Mensaje);
        }
        public void CrearPDF()
        {
            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_Preparando_PDF"));
            InicializarPDF();
            // Must follow InicializarPDF, since the centring reads the paper size after its
            // possible swap.
            EstablecePosicionInicialPintarPDF();
            InsertaMarcaCalibracion();
            InsertarImagenes();
            InsertarMarcasDeCorte();
            OnProgressChanged(100, "End");
            // The document, layout and writer are all closed before EjecutaArchivo receives the
            // path.
            DocumentoPDF.Close();
            Layout_DocumentoPDF.Close();
            writer.Close();
            writer.Dispose();
            FuncionesGenerales.EjecutaArchivo(IDDocumento);
            FuncionesGenerales.LimpiarGC();
        }
        private void InicializarPDF()
        {
            writer = new PdfWriter(IDDocumento);
            DocumentoPDF = new PdfDocument(writer);
            Layout_DocumentoPDF = new Document(DocumentoPDF);

            DocumentoPDF.GetDocumentInfo().SetAuthor("PNP Tool");

            PuntoXYFloat AnchoyAltoPapel;
            // Landscape is made by swapping width and height inside configuracion itself, so the
            // calibration mark, centring and crop marks all get the swapped values; the swap
            // happens again each time InicializarPDF runs.
            if (configuracion.PapelHorizontal)
            {
                (configuracion.TamanoPapel.X, configuracion.TamanoPapel.Y) = (configuracion.TamanoPapel.Y, configuracion.TamanoPapel.X);
            }
            // Sizes become points, the PDF unit; for example, a 210 mm side is about 595 pt.
            AnchoyAltoPapel = new PuntoXYFloat((float)configuracion.TamanoPapel.X.Point, (float)configuracion.TamanoPapel.Y.Point);
            PageSize pageSize = new PageSize(AnchoyAltoPapel.X, AnchoyAltoPapel.Y);

            PdfPage page = DocumentoPDF.AddNewPage(pageSize);
            CanvasPDF = new PdfCanvas(page);
        }

        private void InsertaMarcaCalibracion()
        {


            // A 200 × 15 pt strip whose left edge sits 100 pt left of the paper centre, so it is
            // centred horizontally, placed 3 mm above the bottom edge, since iText measures y
            // upwards from the bottom.
            Image MarcaCalibracion = new Image(ImageDataFactory.Create(ConfiguracionPrograma.RutaArchivosImagenes + "calibracion.png"))
     .ScaleAbsolute(200, 15)
     .SetFixedPosition((float)configuracion.TamanoPapel.X.Point / 2 - 100, (float)XUnit.FromMillimeter(3).Point);

            Layout_DocumentoPDF.Add(MarcaCalibracion);
        }
        private void EstablecePosicionInicialPintarPDF()
        {
            // Centres the frame on the paper: for example, a paper 842 pt wide with a frame 800 pt
            // wide gives a 21 pt left offset, and the height is worked out the same way.
            float DistanciaVertInicial = (float)((configuracion.TamanoPapel.Y.Point - configuracion.TamanoMarco.Y.Point) / 2);
            float DistanciaHorizInicial = (float)((configuracion.TamanoPapel.X.Point - configuracion.TamanoMarco.X.Point) / 2);            

            PosicionInicial = new PuntoXYFloat(DistanciaHorizInicial, DistanciaVertInicial);            
        }

        private void InsertarImagenes()
        {
            // Each cover image is one bleed wider, on its outer side only since the spine sits
            // flush against it, and two bleeds taller; for example, a cover of 400 × 600 pt with a
            // 9 pt bleed gives 409 × 618 pt.
            PuntoXYFloat TamImagen = new PuntoXYFloat
            {
                Y = (float)(configuracion.TamanoPortada.Y.Point + 2 * configuracion.Sangrado.Point),
                X = (float)(configuracion.TamanoPortada.X.Point + configuracion.Sangrado.Point)
            };

            // Copied so that advancing x does not move PosicionInicial, which the crop marks still
            // need.
            PuntoXYFloat Posicion = new PuntoXYFloat(PosicionInicial);
            OnProgressChanged(33, "1/3");

            MagickImage ImagenImageMagick = new MagickImage(configuracion.RutaIzquierda);            
            // ResetPage clears the image's page geometry; it is called only on the left image.
            ImagenImageMagick.ResetPage();
            // With the mirror effect, the helper gets the image by ref, together with which part
            // it is, and may replace it.
            if (configuracion.Efecto == ImagenesGeneral.TiposEfectos.Espejo)
            {
                ImagenesGeneral.EfectoEspejoImageMagick_Libro(ref ImagenImageMagick, configuracion, FormPortadaLibroModelo.RutasImagenes.Izquierda);
            }
           
            // Converted with ConvertirMagickImageAItextImage and stretched to TamImagen whatever
            // its pixel size, with its lower-left corner at Posicion.
            Image ImagenTemporal = new iText.Layout.Element.Image(ImageDataFactory.Create(ImagenesGeneral.ConvertirMagickImageAItextImage(ImagenImageMagick))).ScaleAbsolute(TamImagen.X, TamImagen.Y).SetFixedPosition(Posicion.X, Posicion.Y);
            Layout_DocumentoPDF.Add(ImagenTemporal);

            OnProgressChanged(66, "2/3");

            // The spine starts where the left image ends, at frame x plus cover width plus bleed.
            Posicion.X += TamImagen.X;

            ImagenImageMagick = new MagickImage(configuracion.RutaLomo);
            if (configuracion.Efecto == ImagenesGeneral.TiposEfectos.Espejo)
            {
                ImagenesGeneral.EfectoEspejoImageMagick_Libro(ref ImagenImageMagick, configuracion, FormPortadaLibroModelo.RutasImagenes.Lomo);
            }
            // The spine takes the full height including both bleeds, but is exactly Ancholomo
            // wide.
            ImagenTemporal = new iText.Layout.Element.Image(ImageDataFactory.Create(ImagenesGeneral.ConvertirMagickImageAItextImage(ImagenImageMagick))).ScaleAbsolute((float)configuracion.Ancholomo.Point, TamImagen.Y).SetFixedPosition(Posicion.X, Posicion.Y);
            Layout_DocumentoPDF.Add(ImagenTemporal);

            OnProgressChanged(90, "3/3");
            Posicion.X += (float)configuracion.Ancholomo.Point;

            ImagenImageMagick = new MagickImage(configuracion.RutaDerecha);
            if (configuracion.Efecto == ImagenesGeneral.TiposEfectos.Espejo)
            {
                ImagenesGeneral.EfectoEspejoImageMagick_Libro(ref ImagenImageMagick, configuracion, FormPortadaLibroModelo.RutasImagenes.Derecha);
            }
            ImagenTemporal = new iText.Layout.Element.Image(ImageDataFactory.Create(ImagenesGeneral.ConvertirMagickImageAItextImage(ImagenImageMagick))).ScaleAbsolute(TamImagen.X, TamImagen.Y).SetFixedPosition(Posicion.X, Posicion.Y);
            Layout_DocumentoPDF.Add(ImagenTemporal);

        }

        private void PintaLineaEnPDF(PuntoXYDoble De, PuntoXYDoble Hasta)
        {
            // Each segment is its own path, closed and stroked with the width and colour set in
            // InsertarMarcasDeCorte.
            CanvasPDF.MoveTo(De.X, De.Y);
            CanvasPDF.LineTo(Hasta.X, Hasta.Y);
            this.CanvasPDF.ClosePathFillStroke();
        }
        private void InsertarMarcasDeCorte()
        {
            Color Color = GestionDelColor.DevuelveItextColor(ConfiguracionPrograma.Color_Negro);

            float AnchoLinea = 1 ;

            CanvasPDF.SaveState(); // Guardar estado antes de aplicar estilos
            CanvasPDF.SetLineWidth(AnchoLinea);
            CanvasPDF.SetStrokeColor(Color);

            // The horizontal marks sit one bleed inside the frame's lower and upper edges and run
            // across the full paper width.
            double LineaHorizontalArriba = PosicionInicial.Y + configuracion.Sangrado.Point;
            double LineaHorizontalAbajo = (double)configuracion.TamanoPapel.Y - PosicionInicial.Y - configuracion.Sangrado.Point;

            // The outer vertical marks sit one bleed inside the frame's left and right edges and
            // run the full paper height.
            double LineaVertical1 = PosicionInicial.X + configuracion.Sangrado.Point;
            double LineaVertical2 = PosicionInicial.X + configuracion.TamanoMarco.X.Point - configuracion.Sangrado.Point;

            PintaLineaEnPDF(new PuntoXYDoble(0, LineaHorizontalArriba), new PuntoXYDoble(configuracion.TamanoPapel.X.Point, LineaHorizontalArriba));
            PintaLineaEnPDF(new PuntoXYDoble(0, LineaHorizontalAbajo), new PuntoXYDoble(configuracion.TamanoPapel.X.Point, LineaHorizontalAbajo));
            PintaLineaEnPDF(new PuntoXYDoble(LineaVertical1, 0), new PuntoXYDoble(LineaVertical1, configuracion.TamanoPapel.Y.Point));
            PintaLineaEnPDF(new PuntoXYDoble(LineaVertical2, 0), new PuntoXYDoble(LineaVertical2, configuracion.TamanoPapel.Y.Point));

            // Moves to the left edge of the spine (frame x + bleed + cover width), matching where
            // InsertarImagenes places the spine.
            LineaVertical1 += configuracion.TamanoPortada.X.Point;                                    

            // The spine marks stop one bleed outside the frame so they never reach the artwork:
            // with a frame y of 50 pt and a 9 pt bleed, 59 − 18 = 41, so the lower mark runs from
            // 0 to 41.
            LineaHorizontalArriba -= 2*configuracion.Sangrado.Point;
            LineaHorizontalAbajo += 2*configuracion.Sangrado.Point;
            PintaLineaEnPDF(new PuntoXYDoble(LineaVertical1, 0), new PuntoXYDoble(LineaVertical1, LineaHorizontalArriba));
            PintaLineaEnPDF(new PuntoXYDoble(LineaVertical1, LineaHorizontalAbajo), new PuntoXYDoble(LineaVertical1, configuracion.TamanoPapel.Y.Point));

            // Right edge of the spine.
            LineaVertical1 += configuracion.Ancholomo.Point;

            PintaLineaEnPDF(new PuntoXYDoble(LineaVertical1, LineaHorizontalAbajo), new PuntoXYDoble(LineaVertical1, configuracion.TamanoPapel.Y.Point));
            PintaLineaEnPDF(new PuntoXYDoble( LineaVertical1, 0), new PuntoXYDoble( LineaVertical1, LineaHorizontalArriba));

            CanvasPDF.RestoreState(); // Restaurar estado después de las líneas
        }

    }
}
