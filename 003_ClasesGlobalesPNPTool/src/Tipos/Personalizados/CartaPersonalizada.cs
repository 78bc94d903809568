/*
 * One user-defined card, holding its names, copy count, front image path, background path and the
 * path of the composed result. FusionarImagenes loads the front and background with Magick.NET and
 * substitutes a blank image for any missing file. It then rescales the background to the front's
 * size, composites the background and then the original front, and writes a PNG named after
 * NombreCartaEsp. AnadirTextosImagenesDeportivas stamps rendered text onto that PNG, so it needs a
 * fusion to have set RutaImagenFusion first.
 */
using ClasesGlobalesPNPTool.BloqueImagenes;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using System.Windows;
using System.Windows.Controls;

namespace ClasesGlobalesPNPTool.Tipos.Personalizados;

public class CartaPersonalizada
{
    #region Propiedades

    public string NombreCartaEsp { get; set; }

    public string NombreCartaIng { get; set; }

    public int NumeroDeCopias { get; set; }

    public string RutaImagen { get; set; }

    public string RutaImagenFondo { get; set; }

    public string RutaImagenFusion { get; set; }

    #endregion Propiedades

    #region Constructor


    public CartaPersonalizada()
    {
        NombreCartaEsp = string.Empty;
        NombreCartaIng = string.Empty;
        NumeroDeCopias = 1;
        RutaImagen = string.Empty;
        RutaImagenFondo = string.Empty;
        RutaImagenFusion = string.Empty;
    }

    #endregion Constructor

    #region Funciones de Publicas

    /// <summary>
    /// Copies every property except RutaImagenFusion, so a copy needs its own fusion before text
    /// can be added to it.
    /// </summary>
    public void Copiar(CartaPersonalizada CartaEntrada)
    {
        NombreCartaEsp = CartaEntrada.NombreCartaEsp;
        NombreCartaIng = CartaEntrada.NombreCartaIng;
        NumeroDeCopias = CartaEntrada.NumeroDeCopias;
        RutaImagen = CartaEntrada.RutaImagen;
        RutaImagenFondo = CartaEntrada.RutaImagenFondo;
    }

    /// <summary>
    /// Método que fusiona un imagen frente con un fondo
    /// </summary>
    /// <param name="Ruta">Parametro que contiene la ruta de salida del fichero</param>
    public void FusionarImagenesDeportivas(string Ruta, string RutaImagenFondo)
    {
        // The parameter shadows the property, so the passed path becomes the front image, while
        // the RutaImagenFondo property still supplies the background.
        RutaImagen = RutaImagenFondo;

        FusionarImagenes(Ruta, null);
    }

    public void FusionarImagenesMazos(string Ruta, string RutaMazos)
    {
        FusionarImagenes(Ruta, RutaMazos);
    }

    public void FusionarImagenes(string Ruta, string? RutaMazos)
    {
        string RutaImagenFrente;

        if (RutaMazos != null)
        {

            // Plain concatenation, so RutaMazos must already end with a directory separator.
            RutaImagenFrente = RutaMazos + RutaImagen;


        }
        else
        {
            RutaImagenFrente = RutaImagen;
        }

        if (!File.Exists(RutaImagenFrente))
        {
            RutaImagenFrente = ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "blanco.jpg";
        }

        MagickImage ImagenFinal = new MagickImage(RutaImagenFrente);

        // Clears the page (virtual canvas) geometry so that later compositing positions by the
        // image itself.
        ImagenFinal.ResetPage();

        string RutaImagenFondoLocal = RutaImagenFondo;

        if (!File.Exists(RutaImagenFondoLocal))
        {
            RutaImagenFondoLocal = ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "blanco.jpg";
        }

        MagickImage ImagenFondo = new MagickImage(RutaImagenFondoLocal);

        ImagenFondo.ResetPage();

        // A box the size of the front. LiquidRescale fits the background into it by content-aware
        // seam carving, keeping its aspect ratio because IgnoreAspectRatio is false.
        MagickGeometry Geometria = new MagickGeometry
        {
            Width = ImagenFinal.Width,
            Height = ImagenFinal.Height,
            IgnoreAspectRatio = false
        };

        // An untouched copy of the front, laid back on top after the background has been
        // composited over ImagenFinal.
        MagickImage ImagenTemp = (MagickImage)ImagenFinal.Clone();

        ImagenesGeneral.SubirDPI(ref ImagenFondo, Convert.ToInt32(ImagenFinal.Density.X));

        ImagenFondo.LiquidRescale(Geometria);

        RutaImagenFusion = Ruta + System.IO.Path.DirectorySeparatorChar + NombreCartaEsp + ".png";

        // Two passes: the background over the front, then the saved front over that result. The
        // front ends up on top, and its transparent parts show the background. The file is written
        // after each pass, and the second write replaces the first.
        ImagenFinal.Composite(ImagenFondo, Gravity.Center, 0, 0, CompositeOperator.SrcOver);

        ImagenFinal.Write(RutaImagenFusion);

        ImagenFinal.Composite(ImagenTemp, Gravity.Center, 0, 0, CompositeOperator.SrcOver);

        ImagenFinal.Write(RutaImagenFusion);

        ImagenTemp.Dispose();
        ImagenFinal.Dispose();
        ImagenFondo.Dispose();

        FuncionesGenerales.LimpiarGC();

    }

    /// <summary>
    /// Método que añade un texto sobre una imagen ya fusionada con un texto 
    /// </summary>
    /// <returns>No retorna nada tiene como salida tan solo la imagen modificada</returns>
    public void AnadirTextosImagenesDeportivas(Control ControlEntrada, PuntoXYDoble Posicion)
    {
        // The cast requires ControlEntrada to be a TextBox, or it throws.
        MagickImage ImagenTexto = ImagenesGeneral.FromBitmapSource(TextToBitmap.RenderTextBoxToBitmap((TextBox)ControlEntrada, 300, 0));

        MagickImage ImagenFinal = new MagickImage(RutaImagenFusion);

        // Posicion is a fraction of the image size; for example, (0.1, 0.5) on a 1000×1400 image
        // puts the text's top-left corner at (100, 700).
        PuntoXY Punto = new PuntoXY
        {
            X = Convert.ToInt32(Posicion.X * ImagenFinal.Width),
            Y = Convert.ToInt32(Posicion.Y * ImagenFinal.Height)
        };

        ImagenFinal.Composite(ImagenTexto, Gravity.Northwest, Punto.X, Punto.Y, CompositeOperator.SrcOver);

        ImagenFinal.Write(RutaImagenFusion);

        ImagenFinal.Dispose();
        ImagenTexto.Dispose();

    }

    #endregion Funciones de Publicas

}
