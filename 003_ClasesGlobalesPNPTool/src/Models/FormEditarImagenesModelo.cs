/*
 * Resizes a batch of image files by a percentage on each axis, applies one selected effect with a
 * background color, and saves each result either over the original or as a new file.
 * EditarImagenes walks the list and calls EditaImagen for each path. EditaImagen loads and scales
 * the image through ImagenAMemoria, fills zero card sizes in the project configuration, and
 * applies AplicaEfecto to the front face. It then chooses between ReemplazaImagen and a "_new"
 * copy. Set the public properties before calling EditarImagenes, because every image reads them.
 */
using System.Drawing;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ImageMagick;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormEditarImagenesModelo {
        /// <summary>
        /// Raised with (progress, maximum). The first call carries the total count; later calls
        /// send the running count with 0 as the maximum.
        /// </summary>
        public event Action<int, int> ProgressChanged;

        public Tipos.PuntosXY.PuntoXYDoble Escala { get; set; }
        public bool Reemplazar { get; set; }
        public string Ruta { get; set; }
        public int ValorEfecto { get; set; }
        public MagickFormat FormatoSalida { get; set; }
        public TiposEfectos EfectoSeleccionado { get; set; }
        public string ColorFondo { get; set; }

        public FormEditarImagenesModelo() {
            Escala = new Tipos.PuntosXY.PuntoXYDoble();
            Reemplazar = false;
            Ruta = string.Empty;
            ValorEfecto = 0;
            FormatoSalida = MagickFormat.Jpeg;
            EfectoSeleccionado = TiposEfectos.Sin_Efecto;
            ColorFondo = ConfiguracionPrograma.Color_Blanco;
        }

        private void OnProgressChanged(int progress, int Maximo) {
            ProgressChanged?.Invoke(progress, Maximo);
        }

        /// <summary>
        /// Reads the whole file into a memory stream, decodes it, and clears the page offset with
        /// ResetPage. It then scales to Escala percent on each axis: a 1000x500 image with Escala
        /// (50, 200) gets a target of 500x1000. That size is returned together with the image.
        /// </summary>
        private (MagickImage Imagen, Tipos.PuntosXY.PuntoXY TamanoFinal) ImagenAMemoria(string RutaImagen) {
            MemoryStream Memoria = new MemoryStream() { Position = 0 };
            using (FileStream FStream = new FileStream(RutaImagen, FileMode.Open, FileAccess.Read)) {
                byte[] bytesInStream = new byte[FStream.Length];
                FStream.Read(bytesInStream, 0, (int)FStream.Length);
                Memoria.Write(bytesInStream, 0, (int)FStream.Length);
            }
            Memoria.Position = 0;
            MagickImage ImagenMemoria = new MagickImage(Memoria);
            ImagenMemoria.ResetPage();
            Tipos.PuntosXY.PuntoXY PuntoCambio = new Tipos.PuntosXY.PuntoXY() {
                X = Convert.ToInt32(ImagenMemoria.Width * (Escala.X / 100)),
                Y = Convert.ToInt32(ImagenMemoria.Height * (Escala.Y / 100))
            };
            // Each axis takes its own percentage, so the aspect ratio is not kept
            ImagenMemoria.Scale(new MagickGeometry(Convert.ToUInt32(PuntoCambio.X), Convert.ToUInt32(PuntoCambio.Y)) { IgnoreAspectRatio = true });
            ImagenMemoria.Write(Memoria, FormatoSalida);
            return (ImagenMemoria, PuntoCambio);
        }

        /// <summary>
        /// Writes the image to the temporary folder under the same file name, in the format
        /// inferred from the original extension. It then deletes the original and copies the
        /// temporary file into its place.
        /// </summary>
        private static void ReemplazaImagen(MagickImage Imagen, string ruta_imagen) {
            MagickFormat extension = DevuelveMagickFormatImagen(Path.GetExtension(ruta_imagen));
            string Destino = ConfiguracionPrograma.RutaFicherosTemporales + Path.GetFileName(ruta_imagen);
            if (File.Exists(Destino)) {
                FuncionesGenerales.BorrarFichero(Destino);
            }
            Imagen.Write(Destino, extension);
            if (File.Exists(ruta_imagen)) {
                FuncionesGenerales.BorrarFichero(ruta_imagen);
            }
            FuncionesGenerales.CopiaFichero(Destino, ruta_imagen, true);
        }

        private void EditaImagen(string RutaImagen, EspacioProyecto.ConfiguracionProyectoVActual Configuracion) {
            (MagickImage ImagenCache, Tipos.PuntosXY.PuntoXY TamanoImagenResultado) = ImagenAMemoria(RutaImagen);
            // An axis is filled only while it is still zero, using the scaled pixel count as
            // points.
            if (Configuracion.CuadriculaProyecto.TamanoCarta.X.Equals(Tipos.XUnit.Zero)) {
                Configuracion.CuadriculaProyecto.TamanoCarta.X = Tipos.XUnit.FromPoint(TamanoImagenResultado.X);
            }
            if (Configuracion.CuadriculaProyecto.TamanoCarta.Y.Equals(Tipos.XUnit.Zero)) {
                Configuracion.CuadriculaProyecto.TamanoCarta.Y = Tipos.XUnit.FromPoint(TamanoImagenResultado.Y);
            }

            Color color = GestionDelColor.DevuelveColor_WinForm(ColorFondo);
            ImagenCache = AplicaEfecto(ImagenCache, EfectoSeleccionado, ValorEfecto, color, Configuracion, EspacioCarta.CaraDeCarta.EnumTipoCara.Frontal);
            // The output extension comes from the format name. Jpeg gives ".jpeg", which is
            // shortened to ".jpg" so it can match the usual file extension.
            string extensiones = "." + FormatoSalida.ToString().ToLowerInvariant();
            if (extensiones == ".jpeg") {
                extensiones = ".jpg";
            }
            // Replacing happens only when the output format matches the source extension, ignoring
            // case, e.g. Png output over "card.PNG". Any other case writes a new file.
            if (Reemplazar && extensiones == Path.GetExtension(RutaImagen).ToLowerInvariant()) {
                ReemplazaImagen(ImagenCache, RutaImagen);
            } else {
                // The new name uses the format name exactly as ToString writes it, so Jpeg output
                // becomes "card_new.Jpeg" inside the Ruta folder.
                ImagenCache.Write(Ruta + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(RutaImagen) + "_new." + FormatoSalida.ToString(), FormatoSalida);
            }
            ImagenCache.Dispose();
        }

        public void EditarImagenes(string[] ListadoImagenes, EspacioProyecto.ConfiguracionProyectoVActual Configuracion) {
            int progress = 0;
            OnProgressChanged(progress, ListadoImagenes.Length);
            for (int i = 0; i < ListadoImagenes.Length; i++) {
                EditaImagen(ListadoImagenes[i], Configuracion);
                progress++;
                OnProgressChanged(progress, 0);
            }
            FuncionesGenerales.LimpiarGC();
        }
    }

}
