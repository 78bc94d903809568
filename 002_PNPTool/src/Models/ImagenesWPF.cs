using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using ClasesGlobalesPNPTool.Imagenes;
using ImageMagick;
using System;
using System.Drawing;
using System.Windows.Interop;
using System.Drawing.Imaging;
using Microsoft.WindowsAPICodePack.Shell;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using Environment = System.Environment;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using EspacioCarta = ClasesGlobalesPNPTool.EspacioCarta;


namespace PNPTool.Models {
    /// <summary>
    /// Con esta clase se pinta en el Wpf
    /// </summary>
    public static class ImagenesWPF {
        /// <summary>
        /// Crea una imagen con el color de entrada
        /// </summary>
        /// <param name="ColorEntrada"></param>
        /// <returns></returns>
        public static BitmapImage CreaImagenBlanca(System.Windows.Media.Color ColorEntrada) {
            // The 1x1 bitmap is never disposed here; only the PNG copy made from it is returned.
            var bitmap = new Bitmap(1, 1);
            using (var g = Graphics.FromImage(bitmap)) {
                // Only R, G and B are copied, so any alpha in the input colour is dropped and the
                // pixel is opaque.
                using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(Convert.ToInt32(ColorEntrada.R), Convert.ToInt32(ColorEntrada.G), Convert.ToInt32(ColorEntrada.B)))) {
                    g.FillRectangle(brush, 0, 0, 1, 1);
                }
            }
            return Bitmap2BitmapImage(bitmap);
        }

        /// <summary>
        /// Devuelve el source BitmapImage con la imagen dentro que es un 1X1 píxel
        /// </summary>
        /// <returns></returns>
        public static BitmapImage CargaImagenBlancaEnSource() {
            return CargaImagenDesdeFichero(ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "blanco.jpg");
        }

        /// <summary>
        /// Devuelve el source BitmapImage con la imagen dentro que es un 1X1 píxel transparente
        /// </summary>
        /// <returns></returns>
        public static BitmapImage CargaImagenVacia() {
            return CargaImagenDesdeFichero(ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "vacia.png");
        }

        /// <summary>
        /// Trae un BitmapImage con la imagen que se le indica
        /// </summary>
        /// <param name="Ruta"></param>
        /// <returns></returns>
        public static BitmapImage CargaImagenDesdeFichero(string Ruta) {
            var salida = new BitmapImage();

            salida.BeginInit();
            // Uri needs an absolute path here, so RutaArchivosImagenes must hold a rooted folder
            // ending in a separator, because the file name is appended directly.
            salida.UriSource = new System.Uri(Ruta);
            salida.EndInit();

            return salida;
        }

        /// <summary>
        /// Carga un fichero y lo tranforma en un TransformedBitmap
        /// </summary>
        /// <param name="Ruta"></param>
        /// <param name="SaltarSheell">Salta el calculo de sheell, empieza por el chequeo de Icon</param>
        /// <returns></returns>
        public static (TransformedBitmap, Error, PuntoXUnit) BitmapDesdeFichero(string Ruta, bool SaltarSheell) {
            return BitmapDesdeCara(ImagenesGeneral.ObtenerPropiedadesImagen(Ruta), SaltarSheell);
        }

        /// <summary>
        /// Convierte un Bitmap a BitmapImage
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static BitmapImage Bitmap2BitmapImage(System.Drawing.Image bitmap) {
            var memory = new MemoryStream();
            // Saved as PNG so the round trip through the stream keeps the pixels without lossy
            // recompression.
            bitmap.Save(memory, ImageFormat.Png);
            memory.Position = 0;
            BitmapImage bitmapImage = new();
            bitmapImage.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the image keeps no hold on the
            // stream afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = memory;
            bitmapImage.EndInit();
            // Frozen so the image can be used from threads other than the one that built it.
            bitmapImage.Freeze();
            return bitmapImage;
        }

        /// <summary>
        /// Copiar control de imagen como bitmapimage
        /// </summary>
        /// <param name="ImagenEntrada"></param>
        /// <returns></returns>
        public static TransformedBitmap BitmapDesdeControlImagen(ImageSource ImagenEntrada, ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada) {
            // The source is cloned so the transform does not wrap the control's own image.
            return TransformaBitmap((BitmapSource)ImagenEntrada.Clone(), PropiedadesEntrada);
        }

        /// <summary>
        /// Carga una carta de el proyecto y lo tranforma en un TransformedBitmap
        /// </summary>
        /// <param name="CaradeEntrada"></param>
        /// <param name="SaltarSheell">Salta el calculo de sheell, empieza por el chequeo de Icon</param>
        /// <returns></returns>
        public static (TransformedBitmap, Error, PuntoXUnit) BitmapDesdeCara(EspacioCarta.CaraDeCarta CaradeEntrada, bool SaltarSheell = false) {
            // The path may be replaced when the file is missing; the error from that swap is
            // returned to the caller rather than thrown.
            var (RutaCambiada, Error) = ImagenesGeneral.CambiaRutaSiNoExiste(CaradeEntrada.Ruta);
            var ImageObject = DevuelveImagenDesdeArchivo(RutaCambiada, SaltarSheell);
            // Cloned and the original disposed so no handle stays open on the loaded image.
            var BitmapCarta = (Bitmap)ImageObject.Clone();
            ImageObject.Dispose();
            var outputImage = Bitmap2BitmapImage(BitmapCarta);
            // Width and height in pixels are taken as points, so a 600x900 pixel image gives a
            // size of 600x900 pt.
            var PuntoXY = new PuntoXUnit {
                X = ClasesGlobalesPNPTool.Tipos.XUnit.FromPoint(BitmapCarta.Width),
                Y = ClasesGlobalesPNPTool.Tipos.XUnit.FromPoint(BitmapCarta.Height)
            };
            BitmapCarta.Dispose();
            // Forces collection after releasing the GDI bitmaps, which can be large for full card
            // scans.
            FuncionesGenerales.LimpiarGC();
            return (TransformaBitmap(outputImage, CaradeEntrada.PropiedadesRotacion), Error, PuntoXY);
        }

        


        /// <summary>
        /// Aplica la rotación al bitmap
        /// </summary>
        /// <param name="transformedBitmap"></param>
        private static void TransformaBitmapCambiaRotacion(ref TransformedBitmap transformedBitmap, ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada) {
            // Each transform that applies is added to a group, so rotation and flips combine.
            var grupo = new TransformGroup();
            if (PropiedadesEntrada.Angulo_Rotacion != 0) {
                // TransformedBitmap accepts only right-angle rotations, so the angle must be a
                // multiple of 90.
                grupo.Children.Add(new RotateTransform(Convert.ToDouble(PropiedadesEntrada.Angulo_Rotacion)));
            }
            if (PropiedadesEntrada.Voltear_Vertical) {
                grupo.Children.Add(new ScaleTransform(1, -1, 0, 0));
            }
            if (PropiedadesEntrada.Voltear_Horizontal) {
                grupo.Children.Add(new ScaleTransform(-1, 1, 0, 0));
            }
            if (grupo.Children.Count > 0) {
                transformedBitmap.Transform = grupo;
            }
        }

        /// <summary>
        /// Devuelve un TransformedBitmap en función de lo que se le manda
        /// </summary>
        /// <param name="ImagenEntrada"></param>
        /// <returns></returns>
        private static TransformedBitmap TransformaBitmap(BitmapSource ImagenEntrada, ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada) {
            var transformedBitmap = new TransformedBitmap();
            transformedBitmap.BeginInit();
            transformedBitmap.Source = ImagenEntrada;
            // The transform must be set between BeginInit and EndInit; after EndInit the bitmap no
            // longer accepts changes.
            TransformaBitmapCambiaRotacion(ref transformedBitmap, PropiedadesEntrada);
            transformedBitmap.EndInit();
            return transformedBitmap;
        }

        /// <summary>
        /// Devuelve la imagen del archivo según su formato
        /// </summary>
        /// <param name="RutaImagen"></param>
        /// <param name="SaltarSheell"></param>
        /// <returns></returns>
        private static Image DevuelveImagenDesdeArchivo(string RutaImagen, bool SaltarSheell) {
            Image imagensalida;
            var ExtensionVeni = System.IO.Path.GetExtension(RutaImagen);
            var Formato = ImagenesGeneral.DevuelveMagickFormatImagen(ExtensionVeni);
            // WebP and AVIF go through Magick.NET and are converted before becoming a GDI image,
            // instead of taking the shell or stream path.
            if (Formato == MagickFormat.WebP || Formato == MagickFormat.Avif) {
                imagensalida = ImagenesGeneral.ConvertirMagickImageAImagen(ImagenesGeneral.ConvertirWebp_Jpg(new MagickImage(RutaImagen)));
            } else {
                imagensalida = DevuelveIconoSistema(RutaImagen, SaltarSheell);
            }
            return imagensalida;
        }

        /// <summary>
        /// Obtiene la imagen desde el icono de la imagen
        /// </summary>
        private static Image DevuelveIconoSistema(string RutaImagen, bool SaltarSheell) {
            if (!SaltarSheell) {
                // At the smallest panel resolution the shell thumbnail is skipped and the full
                // file is decoded.
                if (ConfiguracionesActuales.ConfiguracionPrograma.ResolucionPaneles != TiposGenerales.TiposResolucionImagen.Original) {
                    var shellFile = ShellFile.FromFilePath(RutaImagen);
                    var shellObjectThumbnail = shellFile.Thumbnail;
                    // True when the thumbnail failed or was null, which sends execution to the
                    // stream fallback.
                    var MiniaturaFallida = false;
                    try {
                        if (shellObjectThumbnail.Bitmap == null) {
                            MiniaturaFallida = true;
                        }
                    } catch {
                        MiniaturaFallida = true;
                    }
                    if (!MiniaturaFallida) {
                        // Any resolution not matched, including the small setting, takes the small
                        // thumbnail.
                        Bitmap salida = ConfiguracionesActuales.ConfiguracionPrograma.ResolucionPaneles switch {
                            TiposGenerales.TiposResolucionImagen.MediumBitmap => shellObjectThumbnail.MediumBitmap,
                            TiposGenerales.TiposResolucionImagen.LargeBitmap => shellObjectThumbnail.LargeBitmap,
                            TiposGenerales.TiposResolucionImagen.ExtraLargeBitmap => shellObjectThumbnail.ExtraLargeBitmap,
                            _ => shellObjectThumbnail.SmallBitmap
                        };
                        return salida;
                    }
                }
            }
            return ImagefromStream(RutaImagen);
        }

        /// <summary>
        /// Transforma un stream en imagen
        /// </summary>
        /// <param name="RutaImagen"></param>
        /// <returns></returns>
        private static Image ImagefromStream(string RutaImagen) {
            var buffer = File.ReadAllBytes(RutaImagen);
            // The stream is left open because GDI+ needs it for the whole life of an image created
            // from a stream.
            var mstream = new MemoryStream(buffer); ;
            return Image.FromStream(mstream);
        }

    }
}
