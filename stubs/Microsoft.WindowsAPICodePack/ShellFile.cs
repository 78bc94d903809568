// Sustituto de Microsoft.WindowsAPICodePack (no servido): solo ShellFile.FromFilePath(...).Thumbnail, con los miembros que llama el proyecto.
// La miniatura se hace de verdad desde el fichero: System.Drawing lo carga y lo reduce al lado pedido, sin deformarlo.
// Un formato que System.Drawing no lee lanza excepción, y el llamador pasa entonces a su otra forma de cargar la imagen.
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Shell;

public class ShellFile
{
    public ShellThumbnail Thumbnail { get; private init; }

    public static ShellFile FromFilePath(string Ruta)
    {
        return new ShellFile { Thumbnail = new ShellThumbnail(Ruta) };
    }
}

public class ShellThumbnail
{
    readonly string Ruta;

    internal ShellThumbnail(string RutaFichero)
    {
        Ruta = RutaFichero;
    }

    // Lados de las miniaturas del shell de Windows.
    public Bitmap Bitmap => Miniatura(256);
    public Bitmap SmallBitmap => Miniatura(32);
    public Bitmap MediumBitmap => Miniatura(96);
    public Bitmap LargeBitmap => Miniatura(256);
    public Bitmap ExtraLargeBitmap => Miniatura(1024);

    /// <summary>
    /// Reduce la imagen para que quepa en un cuadrado del lado dado; nunca la amplía.
    /// </summary>
    Bitmap Miniatura(int Lado)
    {
        using Image Original = Image.FromFile(Ruta);
        double Escala = Math.Min(1, (double)Lado / Math.Max(Original.Width, Original.Height));
        return new Bitmap(Original, Math.Max(1, (int)(Original.Width * Escala)), Math.Max(1, (int)(Original.Height * Escala)));
    }
}
