/*
 * Resizes every page of a PDF by the difference between a new sheet size and TamanoAnterior, and
 * saves the result beside the original with '_NewSize' added to the name. NombreArchivo and
 * TamanoAnterior must be set before ModificaTamano is called.
 */
using System;
using System.IO;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.Kernel.Pdf;


namespace ClasesGlobalesPNPTool.Models
{
    public class WindowModificarTamanoHojaPdfModelo
    {
        public string NombreArchivo { get; set; }
        public PuntoXYFloat TamanoAnterior { get; set; }

        public WindowModificarTamanoHojaPdfModelo()
        {
            NombreArchivo = string.Empty;
            TamanoAnterior = new PuntoXYFloat();
        }

        public void ModificaTamano(PuntoXUnit NuevoTamano)
        {
            // For example, cards.pdf becomes cards_NewSize.pdf in the same folder.
            string Fichero_salida = Path.GetDirectoryName(NombreArchivo) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(NombreArchivo) + "_NewSize.pdf";
            PdfDocument pdf = new PdfDocument(new PdfReader(NombreArchivo), new PdfWriter(Fichero_salida));

            // El desplazamiento probablemente tenga decimales, por eso lo redondeamos
            double DesplazamientoX = Math.Round(NuevoTamano.X.RedondeaPt() - TamanoAnterior.X, 2);
            double DesplazamientoY = Math.Round(NuevoTamano.Y.RedondeaPt() - TamanoAnterior.Y, 2);

            for (int i = 1; i <= pdf.GetNumberOfPages(); i++)
            {
                // Obtener página actual y sus dimensiones
                PdfArray boxSizes = pdf.GetPage(i).GetPdfObject().GetAsArray(PdfName.MediaBox);
                if (boxSizes == null)
                {
                    // La caja heredada del árbol de páginas se escribe en la propia página.
                    pdf.GetPage(i).SetMediaBox(pdf.GetPage(i).GetMediaBox());
                    boxSizes = pdf.GetPage(i).GetPdfObject().GetAsArray(PdfName.MediaBox);
                }
                // Entries 0 and 1 of a MediaBox array are the lower-left x and y of the box.
                float width = boxSizes.GetAsNumber(0).FloatValue();
                float height = boxSizes.GetAsNumber(1).FloatValue();
                // Aplicar desplazamiento
                boxSizes.Set(0, new PdfNumber(width - DesplazamientoX));
                // Only the lower-left corner moves, so the upper-right corner stays put and the
                // box grows down and to the left; for example, growing from 595 to 612 pt wide
                // gives a shift of 17, moving x from 0 to −17.
                boxSizes.Set(1, new PdfNumber(height - DesplazamientoY));
            }

            pdf.Close();
        }
    }
}
