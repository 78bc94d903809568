using ClasesGlobalesPNPTool.Imagenes;
using ImageMagick;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Imágenes que se pasan al PDF: un formato que el PDF no admite se lleva a JPEG, y los efectos
/// de cara.
/// </summary>
public class ImagenesPruebas
{
    [Fact]
    public void PngCmyk_PasaAlPdfComoJpegCmyk()
    {
        MagickImage Imagen = new(MagickColors.Teal, 4, 4) { Format = MagickFormat.Png };
        Imagen.ColorSpace = ColorSpace.CMYK;

        // PNG no guarda CMYK: escrito como PNG volvería a RGB.
        using MagickImage Leida = new(ImagenesGeneral.ConvertirMagickImageAItextImage(Imagen));

        Assert.Equal(MagickFormat.Jpeg, Leida.Format);
        Assert.Equal(ColorSpace.CMYK, Leida.ColorSpace);
    }

    [Fact]
    public void BlurSinTamano_Difumina()
    {
        // Blur no tiene cuadro de tamaño en la ventana, así que llega con 0.
        MagickImage Imagen = new(MagickColors.White, 20, 20);
        Imagen.Composite(new MagickImage(MagickColors.Black, 10, 20), 0, 0);
        using MagickImage Original = (MagickImage)Imagen.Clone();

        ImagenesGeneral.EfectoSencilloImageMagick_V2(ref Imagen, 0, 0, ImagenesGeneral.TiposEfectos.Blur);

        Assert.NotEqual(0, Imagen.Compare(Original, ErrorMetric.Absolute));
    }
}
