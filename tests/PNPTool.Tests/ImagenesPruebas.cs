using ClasesGlobalesPNPTool.Imagenes;
using ImageMagick;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Imágenes que se pasan al PDF: un formato que el PDF no admite se lleva a JPEG.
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
}
