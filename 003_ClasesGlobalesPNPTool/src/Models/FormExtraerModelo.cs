/*
 * Extracts pictures from PDF files into RutaDestino in one of two ways: rendering each page as a
 * PNG through ImageMagick at the program's target DPI, or collecting the images embedded in page
 * content through the iText canvas parser. Callers set the options, pass the file list with
 * CargaNombresArchivos, and then call Extraer. Extraer checks edit permissions, runs one of the
 * two paths per PDF, and finally drops files below the small-size threshold. Every produced path
 * is appended to ListadoImagenesLocal, which grows across all PDFs of one run. Problems are
 * gathered into one Error, and progress is reported as a percentage that restarts at 0 for each
 * file.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ImageMagick;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas.Parser;
using System.Text;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormExtraerModelo {
        /// <summary>
        /// Receives a 0 to 100 percentage for the file currently being processed.
        /// </summary>
        public Action<int> ReportProgressDelegate { get; set; }

        /// <summary>
        /// A public field rather than a property, so it can be passed by ref to Array.Resize.
        /// </summary>
        public string[] ListadoImagenesLocal;
        public string RutaDestino { get; set; }
        private string[] NombresArchivos { get; set; }
        public bool Importar { get; set; }

        public bool BorrarCarpetaDestino { get; set; }

        public bool ExtraerPaginaCompleta { get; set; }
        public bool InvertirColores { get; set; }
        public bool BorrarPequenas { get; set; }
        public bool UsarPDFSharp { get; set; }
        public int ContadorErrores { get; set; }


        public FormExtraerModelo() {
            ListadoImagenesLocal = [];
            Importar = true;
            BorrarPequenas = true;
            RutaDestino = string.Empty;
            NombresArchivos = new string[1];
            BorrarCarpetaDestino = false;
            ExtraerPaginaCompleta = false;
            InvertirColores = false;
            UsarPDFSharp = false;
        }

        private void OnProgressChanged(int progress) {
            ReportProgressDelegate?.Invoke(progress);
        }


        /// <summary>
        /// Opens the PDF with iText only to count its pages. It then rasterizes one page at a time
        /// by reading a single frame at index p, inverts colors if asked, and saves the page as
        /// "&lt;name&gt;_&lt;page&gt;.png" under a unique name.
        /// </summary>
        private Error GeneraPaginasCompletas(string NombreArchivo) {
            Error error = new Error();
            OnProgressChanged(0);
            try {
                PdfReader reader = new PdfReader(NombreArchivo);
                PdfDocument document = new PdfDocument(reader);
                int numberOfPages = document.GetNumberOfPages();
                document.Close();
                reader.Close();
                string NombreSinExtension = Path.GetFileNameWithoutExtension(NombreArchivo);
                for (int p = 0; p < numberOfPages; p++) {
                    MagickReadSettings Settings = new MagickReadSettings {
                        Density = new ImageMagick.Density(ConfiguracionPrograma.DPIObjetivo, ConfiguracionPrograma.DPIObjetivo),
                        FrameCount = 1,
                        FrameIndex = Convert.ToUInt32(p)
                    };
                    MagickImageCollection images = new MagickImageCollection();
                    images.Read(NombreArchivo, Settings);
                    foreach (MagickImage image in images.Cast<MagickImage>()) {
                        // A failure on one page records its message, and the loop goes on with the
                        // next page.
                        try {
                            string nombre = NombreSinExtension + "_" + (p + 1).ToString() + ".png";
                            string NombreArchivoTemp = RutaDestino + Path.DirectorySeparatorChar + nombre;
                            image.Format = MagickFormat.Png;
                            NombreArchivoTemp = FuncionesGenerales.DevuelveNombreUnico(NombreArchivoTemp);
                            if (InvertirColores) {
                                image.Negate();
                            }
                            // Each page is appended, so several PDFs add up in the list.
                            Array.Resize(ref ListadoImagenesLocal, ListadoImagenesLocal.Length + 1);
                            ListadoImagenesLocal[^1] = NombreArchivoTemp;
                            image.Write(NombreArchivoTemp);
                        } catch (Exception ex) {
                            error.Message = ex.Message;
                            error.HayError = true;
                        }
                        // Progress is computed before the page counts as done, so 4 pages report
                        // 0, 25, 50 and 75.
                        OnProgressChanged(Convert.ToInt32(Math.Round((p * 100) / (double)numberOfPages)));
                    }
                    images.Dispose();
                }
            } catch (MagickDelegateErrorException ex) {
                error.Message = ex.Message;
                error.Message = "Ghostscript must be installed. Download at: http://ghostscript.com/download/gsdnld.html";
                error.HayError = true;
            } catch (Exception ex) {
                error.Message = ex.Message;
                error.Message = "Ghostscript must be installed. Download at: http://ghostscript.com/download/gsdnld.html";
                error.HayError = true;
            }
            return error;
        }
        public void CargaNombresArchivos(string[] NombresEntrada) {
            NombresArchivos = NombresEntrada;
        }

        /// <summary>
        /// Runs the extraction for every name given to CargaNombresArchivos. The returned Error
        /// joins every problem, each on its own line.
        /// </summary>
        public Error Extraer() {

            Error error = new Error();
            StringBuilder errores = new StringBuilder();

            // The destination is remembered as the last folder used and is created before any file
            // is written. Clearing it, when asked, happens before extraction, so new files are not
            // removed.
            ConfiguracionPrograma.UltimaCarpeta = RutaDestino;
            FuncionesGenerales.CreaDirectorio(RutaDestino);
            if (BorrarCarpetaDestino) {
                FuncionesGenerales.BorrarDirectorio(RutaDestino, false);
            }
            for (int count = 0; count < NombresArchivos.Length; count++) {
                bool PermiteModificar = true;
                using (PdfReader Leer = new PdfReader(NombresArchivos[count])) {
                    using (PdfDocument pdfDoc = new PdfDocument(Leer)) {
                        // Unencrypted files always pass; encrypted ones pass only if their
                        // permissions allow modifying contents.
                        PermiteModificar = !Leer.IsEncrypted() || PdfEncryptor.IsModifyContentsAllowed((int)Leer.GetPermissions());
                        pdfDoc.Close();
                    }
                }
                // A refused file is reported, but the loop still goes on to extract from it.
                if (!PermiteModificar) {
                    error.HayError = true;
                    errores.AppendLine(NombresArchivos[count] + " " + FuncionesGenerales.DevuelveCadenaRecurso("pdf_no_extraer"));
                }
                if (ExtraerPaginaCompleta) {
                    Error paginasError = GeneraPaginasCompletas(NombresArchivos[count]);
                    if (paginasError.HayError) {
                        error.HayError = true;
                        errores.AppendLine(paginasError.Message);
                    }
                } else {
                    ExtraeImagenesSueltasItext(NombresArchivos[count]);
                }
            }
            // Las imágenes por debajo de TamanoFicherosPequenos KB se borran y no se importan.
            if (BorrarPequenas) {
                List<string> ImagenesValidas = [];
                foreach (string Imagen in ListadoImagenesLocal) {
                    // Size is compared in whole KB after integer division, so a 2047-byte file
                    // counts as 1 KB. Entries whose file no longer exists are kept in the list.
                    if (File.Exists(Imagen) && new FileInfo(Imagen).Length / 1024 < ConfiguracionPrograma.TamanoFicherosPequenos) {
                        FuncionesGenerales.BorrarFichero(Imagen);
                    } else {
                        ImagenesValidas.Add(Imagen);
                    }
                }
                ListadoImagenesLocal = [.. ImagenesValidas];
            }
            if (error.HayError) { error.Message = errores.ToString(); }
            return error;
        }

        /// <summary>
        /// Collects embedded images with ImageRenderListener into a scratch folder under the
        /// program path. The folder is wiped before and deleted after each PDF.
        /// </summary>
        private void ExtraeImagenesSueltasItext(string NombreArchivo) {
            using (PdfReader reader = new PdfReader(NombreArchivo)) {
                using (PdfDocument pdfDoc = new PdfDocument(reader)) {
                    string DirectorioTemporal = ConfiguracionPrograma.RutaPrograma + "temp" + Path.DirectorySeparatorChar + "Extract";
                    if (Directory.Exists(DirectorioTemporal)) {
                        Directory.Delete(DirectorioTemporal, true);
                    }
                    FuncionesGenerales.CreaDirectorio(DirectorioTemporal);
                    ImageRenderListener listener = new ImageRenderListener(DirectorioTemporal);
                    PdfCanvasProcessor processor = new PdfCanvasProcessor(listener);
                    int totalPages = pdfDoc.GetNumberOfPages();
                    OnProgressChanged(0);
                    for (int i = 1; i <= totalPages; i++) {
                        PdfPage page = pdfDoc.GetPage(i);
                        processor.ProcessPageContent(page);
                        // iText numbers pages from 1, so the last page reports exactly 100.
                        OnProgressChanged(Convert.ToInt32((i / (float)totalPages) * 100f));
                    }
                    // Each entry names a scratch file by its hash and extension and counts how
                    // many times the same image appeared.
                    ListaImagenesExtraccion[] listado = listener.Devuelvelistado();
                    int sumaCopias = 0;
                    // New paths are stored after the ones already present from earlier PDFs,
                    // starting at Inicio.
                    int Inicio = ListadoImagenesLocal.Length;
                    Array.Resize(ref ListadoImagenesLocal, Inicio + listado.Length - 1);
                    for (int i = 0; i < listado.Length - 1; i++) {
                        ListaImagenesExtraccion imagen = listado[i];
                        string ofile = DirectorioTemporal + Path.DirectorySeparatorChar.ToString() + imagen.Hash + "." + imagen.extension;
                        sumaCopias += imagen.copias;
                        // Files are named Img_<i>, plus "_X<copies>" for repeated images; an image
                        // seen four times becomes, for example, Img_3_X4.png. DevuelveNombreUnico
                        // then resolves any name clash.
                        string nfile = RutaDestino + Path.DirectorySeparatorChar + "Img_" + i;
                        if (imagen.copias > 1) {
                            nfile = nfile + "_X" + imagen.copias;
                        }
                        nfile = nfile + "." + imagen.extension;
                        nfile = FuncionesGenerales.DevuelveNombreUnico(nfile);
                        FuncionesGenerales.MueveFichero(ofile, nfile, false);
                        // Inversion reloads the moved file and overwrites it in place.
                        if (InvertirColores) {
                            MagickImage invertir = new MagickImage(nfile);
                            invertir.Negate();
                            invertir.Write(nfile);
                            invertir.Dispose();
                        }
                        ListadoImagenesLocal[Inicio + i] = nfile;
                    }
                    Directory.Delete(DirectorioTemporal, true);
                }
            }
        }
    }
}
