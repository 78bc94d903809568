// Sustituto del paquete Magick.NET.SystemDrawing (no servido): solo los miembros que llama el proyecto, ToBitmap() y MagickFactory.Image.Create(Bitmap).
// Convierte entre MagickImage y System.Drawing.Bitmap pasando por un PNG en memoria (sin pérdida, conserva el alfa);
// ToBitmap usa PNG32, así el Bitmap es siempre de 32 bits ARGB y nunca indexado (Graphics.FromImage lo admite).
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Versioning;
using ImageMagick.Factories;

namespace ImageMagick;

[SupportedOSPlatform("windows")]
public static class ExtensionesSystemDrawing
{
    /// <summary>
    /// Devuelve la imagen como Bitmap. El flujo no se cierra: GDI+ lo necesita mientras viva el Bitmap.
    /// </summary>
    public static Bitmap ToBitmap(this IMagickImage Imagen)
    {
        return new Bitmap(new MemoryStream(Imagen.ToByteArray(MagickFormat.Png32)));
    }

    /// <summary>
    /// Crea una imagen de ImageMagick a partir de un Bitmap.
    /// </summary>
    public static IMagickImage<byte> Create(this IMagickImageFactory<byte> Fabrica, Bitmap Imagen)
    {
        using MemoryStream Flujo = new();
        Imagen.Save(Flujo, ImageFormat.Png);
        Flujo.Position = 0;
        return Fabrica.Create(Flujo);
    }
}
