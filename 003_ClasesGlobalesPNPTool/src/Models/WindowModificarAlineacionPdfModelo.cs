/*
 * Moves and rotates chosen pages of an existing PDF and writes the result to another file.
 * ObtenerPaginasSeleccionadas turns the typed page list into sorted zero-based indexes.
 * DebeModificarseLaPagina combines that list with the combo choice (all, even, odd or listed) to
 * pick pages. For each picked page, both public methods shift the media and crop boxes by
 * Desplazamiento. ModificaAlineacion then only adds a translation to the page, while
 * ModificaAlineacion_c redraws the page as a form XObject on a new page with a translation and a
 * rotation about its centre, and then removes the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;

namespace ClasesGlobalesPNPTool.Models
{
    public class WindowModificarAlineacionPdfModelo
    {
        /// <summary>
        /// Entries are separated by ';', and each is either a 1-based page or a range 'a-b' where
        /// either end may be left out; for example, with 10 pages '3-5;2;4' gives [1,2,3,4], '-2'
        /// gives [0,1] and '8-' gives [7,8,9].
        /// </summary>
        public static List<int> ObtenerPaginasSeleccionadas(int totalPaginas, string paginasStr)
        {
            // Returns null, not an empty list, for null or empty text.
            if (paginasStr == null || paginasStr == string.Empty)
            {
                return null;
            }
            HashSet<int> paginasSeleccionadas = new HashSet<int>();
            string[] partes = paginasStr.Split(';');
            foreach (string parte in partes)
            {
                if (parte.Contains("-"))
                {
                    // Rango de páginas
                    string[] rango = parte.Split('-');
                    // Only the first two pieces of a split are read, so '2-4-9' acts as 2-4; a
                    // piece that is not a number makes int.Parse throw, and indexes outside the
                    // document are kept but never match a page.
                    int inicio = string.IsNullOrEmpty(rango[0]) ? 0 : int.Parse(rango[0]) - 1;
                    int fin = string.IsNullOrEmpty(rango[1]) ? totalPaginas - 1 : int.Parse(rango[1]) - 1;
                    for (int i = inicio; i <= fin; i++)
                    {
                        paginasSeleccionadas.Add(i);
                    }
                }
                else
                {
                    // Página individual
                    int pagina = int.Parse(parte) - 1;
                    paginasSeleccionadas.Add(pagina);
                }
            }
            return paginasSeleccionadas.OrderBy(x => x).ToList();
        }
        /// <summary>
        /// The index is zero-based, index 0 being page 1, so the window's option 1 (even pages) takes
        /// the odd indexes and option 2 (odd pages) the even ones.
        /// </summary>
        private static bool DebeModificarseLaPagina(int Combo_Paginas_SelectedIndex, int IndicePaginasOriginal, List<int> PaginasModificadas)
        {
            // Any combo index other than 0 to 3 chooses no page.
            bool modificarPagina = false;
            // Determinar qué páginas aplicar el movimiento                    
            switch (Combo_Paginas_SelectedIndex)
            {
                case 0: // Todas
                        modificarPagina = true;
                        break;
                case 1:
                    if (IndicePaginasOriginal % 2 == 1)
                    { // Pares
                        modificarPagina = true;
                    }
                    break;
                case 2:
                    if (IndicePaginasOriginal % 2 == 0)
                    { // Nones
                        modificarPagina = true;
                    }
                    break;
                case 3:
                    // An empty page field gives no list, and then no page is chosen.
                    if (PaginasModificadas?.Contains(IndicePaginasOriginal) == true)
                    {// Rangos o lista
                        modificarPagina = true;
                    }
                    break;
            }
            return modificarPagina;
        }
        /// <summary>
        /// Calcula el tamaño total de un rectángulo después de rotarlo.
        /// </summary>
        /// <param name="width">Ancho original del rectángulo.</param>
        /// <param name="height">Alto original del rectángulo.</param>
        /// <param name="angleDegrees">Ángulo de rotación en grados.</param>
        /// <returns>Tamaño del rectángulo rotado como una tupla (ancho, alto).</returns>
        private static (double, double) GetRotatedSize(double width, double height, double angleDegrees)
        {
            // Convertir el ángulo a radianes
            double angleRadians = angleDegrees * Math.PI / 180.0;

            // Fórmulas para encontrar el nuevo tamaño del rectángulo
            double cos = Math.Abs(Math.Cos(angleRadians));
            double sin = Math.Abs(Math.Sin(angleRadians));

            // For example, 100 × 50 rotated by 90° gives 50 × 100, and rotated by 45° gives about
            // 106.1 × 106.1.
            double newWidth = width * cos + height * sin;
            double newHeight = width * sin + height * cos;

            return (newWidth, newHeight);
        }

        public static void ModificaAlineacion(string FicheroOrigen, string FicheroDestino, string TextBox_PaginasModificadas, int Combo_Paginas_SelectedIndex, PuntoXUnit Desplazamiento, double angulo)
        {
            // Reader and writer together open the file for modification, reading FicheroOrigen and
            // writing FicheroDestino; nothing is saved until pdfDoc.Close().
            PdfReader reader = new PdfReader(FicheroOrigen);
            PdfWriter writer = new PdfWriter(FicheroDestino);
            PdfDocument pdfDoc = new PdfDocument(reader, writer);

            int numeroPaginas = pdfDoc.GetNumberOfPages();
            // Built once for the whole document, and may be null.
            List<int> paginasModificadas = ObtenerPaginasSeleccionadas(numeroPaginas, TextBox_PaginasModificadas);

            for (int i = 0; i < numeroPaginas; i++)
            {
                if (DebeModificarseLaPagina(Combo_Paginas_SelectedIndex, i, paginasModificadas))
                {                    
                    // iText page numbers are 1-based, while i is zero-based.
                    PdfPage page = pdfDoc.GetPage(i + 1);
                    Rectangle cropBox = page.GetMediaBox();                   

                    // Crear un nuevo rectángulo con los nuevos valores                                
                    Rectangle nuevoCropBox = new Rectangle(cropBox.GetX() + (float)(double)Desplazamiento.X, cropBox.GetY() + (float)(double)Desplazamiento.Y, cropBox.GetWidth(), cropBox.GetHeight());
                

                    // Media and crop boxes get the same rectangle, moved by Desplazamiento with
                    // its size unchanged, so the visible window shifts and the content appears
                    // moved the opposite way.
                    page.SetMediaBox(nuevoCropBox);
                    page.SetCropBox(nuevoCropBox);                    

                    // Aplicar la transformación al contenido de la página
                    var pageSize = page.GetPageSize();
                    
                    var canvas = new PdfCanvas(page);
                    (double, double) infTemp = GetRotatedSize(pageSize.GetWidth(), pageSize.GetHeight(), angulo);

                    double anchoRotado = infTemp.Item1;
                    double altoRotado = infTemp.Item2;
                    // The offset is half the difference between the page size and the rotated
                    // size, with its sign set by the angle: a 100 × 50 page at 90° gives (25,
                    // −25), at −90° gives (−25, 25), and at 0° gives 0.
                    if (angulo > 0)
                    {
                        anchoRotado = (pageSize.GetWidth() - anchoRotado) / 2;
                        altoRotado = (pageSize.GetHeight() - altoRotado) / 2;
                    }
                    else
                    {
                        anchoRotado = (anchoRotado - pageSize.GetWidth()) / 2;
                        altoRotado = (altoRotado - pageSize.GetHeight()) / 2;
                    }

                    // Calcular el centro del nuevo espacio rotado
                    AffineTransform translate = AffineTransform.GetTranslateInstance(anchoRotado, altoRotado);
                    // Only the translation is concatenated here; this method applies no rotation.
                    canvas.ConcatMatrix(translate);
                    

                }
            }

            pdfDoc.Close();
        }
        public static void ModificaAlineacion_c(string FicheroOrigen, string FicheroDestino, string TextBox_PaginasModificadas, int Combo_Paginas_SelectedIndex, PuntoXUnit Desplazamiento,double angulo)
        {
            PdfReader reader = new PdfReader(FicheroOrigen);
            PdfWriter writer = new PdfWriter(FicheroDestino);
            PdfDocument pdfDoc = new PdfDocument(reader, writer);

            int numeroPaginas = pdfDoc.GetNumberOfPages();
            List<int> paginasModificadas = ObtenerPaginasSeleccionadas(numeroPaginas, TextBox_PaginasModificadas);
            
            for (int i = 0; i < numeroPaginas; i++)
            {
                if (DebeModificarseLaPagina(Combo_Paginas_SelectedIndex, i, paginasModificadas))
                {
                    PdfPage originalPage = pdfDoc.GetPage(i + 1);

                    // Still holds the unmoved box, since SetMediaBox receives a new rectangle; the
                    // new page uses these original values.
                    Rectangle cropBox = originalPage.GetMediaBox();

                    // Crear un nuevo rectángulo con los nuevos valores                                
                    Rectangle nuevoCropBox = new Rectangle(cropBox.GetX() + (float)(double)Desplazamiento.X, cropBox.GetY() + (float)(double)Desplazamiento.Y, cropBox.GetWidth(), cropBox.GetHeight());

                    originalPage.SetMediaBox(nuevoCropBox);
                    originalPage.SetCropBox(nuevoCropBox);

                    int paginaComoFormXObject = i + 2;
                    // Inserted right after the original, so that once the original is removed the
                    // new page keeps the same number and the page count seen by the loop stays the
                    // same.
                    PdfPage newPage = pdfDoc.AddNewPage(paginaComoFormXObject);
                    // The new page keeps the original size instead of the document's default one.
                    newPage.SetMediaBox(cropBox);

                    // Aplicar la transformación al contenido de la página                        
                    Rectangle pageSize= originalPage.GetPageSize();
                    PdfCanvas canvas = new PdfCanvas(newPage);

                    // The original page, with its moved boxes, is copied into a form XObject that
                    // is drawn onto the new page.
                    PdfFormXObject formXObject = originalPage.CopyAsFormXObject(pdfDoc);

                    (double, double) infTemp = GetRotatedSize(pageSize.GetWidth(), pageSize.GetHeight(), angulo);

                    double anchoRotado = infTemp.Item1;
                    double altoRotado = infTemp.Item2;
                    if (angulo > 0)
                    {
                        anchoRotado = (pageSize.GetWidth() - anchoRotado)/2;
                        altoRotado = (pageSize.GetHeight() - altoRotado)/2;
                    }
                    else
                    {
                        anchoRotado = (anchoRotado - pageSize.GetWidth()) /2;
                        altoRotado = (altoRotado - pageSize.GetHeight()) /2;
                    }
                    // Calcular el centro del nuevo espacio rotado
                    AffineTransform translate = AffineTransform.GetTranslateInstance(anchoRotado, altoRotado);
                    
                    // Concatenating this way applies the rotation first and the translation
                    // second: the content turns by angulo about the centre of pageSize and is then
                    // shifted by the offsets above.
                    translate.Concatenate(AffineTransform.GetRotateInstance(
            angulo * Math.PI / 180, // Convertir a radianes
            (pageSize.GetLeft() + pageSize.GetRight()) / 2.0f, // Centro horizontal
            (pageSize.GetBottom() + pageSize.GetTop()) / 2.0f // Centro vertical
        ));

                    canvas.ConcatMatrix(translate);

                    // Drawn at the origin, so all placement comes from the matrix.
                    canvas.AddXObjectAt(formXObject, 0, 0);
                    // Removing the original at i + 1 lets the new page take its slot.
                    pdfDoc.RemovePage(i + 1);
                }
            }

            // Writes FicheroDestino; pages that were not chosen are copied unchanged.
            pdfDoc.Close();
        }
    }
}
