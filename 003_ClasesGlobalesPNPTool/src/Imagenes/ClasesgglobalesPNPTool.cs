/*
 * Pulls images out of PDF content as iText's parser reports render events, keeping one record per
 * distinct image keyed by a hash of its bytes. A new image fills the blank record at the end of a
 * growing array, is written once to the destination folder as hash plus extension, and is then
 * passed to the DPI step; a repeat only raises that record's copy count. Devuelvelistado hands
 * back the array, whose last slot is the blank record waiting to be filled. Also declared here are
 * a two-argument callback type, numeric format strings and a listener interface in iText's
 * namespace that adds the list accessor.
 */
using System.IO;

namespace ClasesGlobalesPNPTool.Imagenes
{
    public class ImageRenderListener(string Ruta) : iText.Kernel.Pdf.Canvas.Parser.Listener.IEventListener2
    {
        /// <summary>
        /// Folder for extracted files; the file path is built by joining it with
        /// Path.DirectorySeparatorChar.
        /// </summary>
        private readonly string RutaDestino = Ruta;
        /// <summary>
        /// Index of the blank slot to fill next, which equals the number of distinct images
        /// recorded so far.
        /// </summary>
        private int IndiceImagen = 0;
        /// <summary>
        /// Starts with one blank record so the slot at IndiceImagen always exists before it is
        /// filled.
        /// </summary>
        private ListaImagenesExtraccion[] Listado_Imagenes = [new(),];

        public void EventOccurred(iText.Kernel.Pdf.Canvas.Parser.Data.IEventData data, iText.Kernel.Pdf.Canvas.Parser.EventType type)
        {
            // Because GetSupportedEvents returns null, iText delivers every event type, so this
            // type test is what limits the work to images.
            if (data is iText.Kernel.Pdf.Canvas.Parser.Data.ImageRenderInfo ImageRenderInfo)
            {
                // Any exception is swallowed, so a failing image is skipped and parsing of the
                // page continues.
                try
                {
                    iText.Kernel.Pdf.Xobject.PdfImageXObject Imagen = ImageRenderInfo.GetImage();
                    if (Imagen != null)
                    {
                        // Identical image bytes give the same id, so an image reused across pages
                        // maps to one record and one file.
                        string id = FuncionesGenerales.CreaHash(Imagen.GetImageBytes());
                        string extensionImagen = Imagen.IdentifyImageFileExtension().ToString();

                        // -1 means the hash is not yet in the listing.
                        int Indice = FuncionesGenerales.CompruebaHash(Listado_Imagenes, id);

                        if (Indice == -1)
                        {
                            // Fill the blank slot, then grow the array by one and put a fresh
                            // blank record at the end; after the first image IndiceImagen is 1 and
                            // the array length is 2.
                            Listado_Imagenes[IndiceImagen].Hash = id;
                            Listado_Imagenes[IndiceImagen].copias = 1;
                            Listado_Imagenes[IndiceImagen].extension = extensionImagen;

                            IndiceImagen++;

                            Array.Resize(ref Listado_Imagenes, IndiceImagen + 1);
                            Listado_Imagenes[IndiceImagen] = new ListaImagenesExtraccion();

                            // Filled by SubirDPI through the ref parameter.
                            string RutaImagenMatriz = string.Empty;

                            string RutaImagenExtraida = RutaDestino + Path.DirectorySeparatorChar + id + "." + extensionImagen;

                            // A file already on disk under this name is neither rewritten nor sent
                            // to SubirDPI, though the image still gets a new record above.
                            if (!File.Exists(RutaImagenExtraida))
                            {
                                File.WriteAllBytes(RutaImagenExtraida, Imagen.GetImageBytes());

                                // When the result reports HayError, the file at RutaImagenMatriz
                                // is copied over the extracted file.
                                if (ImagenesGeneral.SubirDPI(RutaImagenExtraida, ref RutaImagenMatriz, true, ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo).HayError)
                                {
                                    FuncionesGenerales.CopiaFichero(RutaImagenMatriz, RutaImagenExtraida, true);
                                }
                            }
                        }
                        else
                        {
                            // Seen before: only the copy count grows, and no file is written.
                            Listado_Imagenes[Indice].copias += 1;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the array itself, including the trailing blank record.
        /// </summary>
        public ListaImagenesExtraccion[] Devuelvelistado()
        {
            return Listado_Imagenes;
        }

        public ICollection<iText.Kernel.Pdf.Canvas.Parser.EventType>? GetSupportedEvents()
        {
            return null;
        }
    }
}

namespace ClasesGlobalesPNPTool.Maquetacion
{
    public delegate void ExceutionHandler(int value, string Mensaje);
}

namespace ClasesGlobalesPNPTool.Tipos
{
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay}")]
    internal static class Config
    {
        /// <summary>
        /// Custom .NET format strings; "0.##" keeps up to two decimals and drops trailing zeros, so
        /// 3.10 prints as "3.1".
        /// </summary>
        public const string SignificantFigures2 = "0.##";
        public const string SignificantFigures3 = "0.###";
        public const string SignificantFigures4 = "0.####";
        public const string SignificantFigures7 = "0.#######";
        public const string SignificantFigures10 = "0.##########";
        /// <summary>
        /// The "0" after the point forces at least one decimal, so 2 prints as "2.0" and 2.125 as
        /// "2.125".
        /// </summary>
        public const string SignificantFigures1Plus9 = "0.0#########";
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser.Listener
{
    /// <summary>
    /// Event listener that also gives access to the list of extracted images.
    /// </summary>
    public interface IEventListener2 : IEventListener
    {
        /// <summary>
        /// Returns the list of extracted images.
        /// </summary>
        /// <returns>Returns an array with the extracted images.</returns>
        ClasesGlobalesPNPTool.ListaImagenesExtraccion[] Devuelvelistado();
    }
}
