using PdfSharp.Pdf;

namespace PNPTool.Tests;

/// <summary>
/// Base de las pruebas que escriben ficheros: una carpeta temporal propia que se borra al acabar.
/// </summary>
public abstract class PruebaConCarpeta : IDisposable
{
    protected readonly string Carpeta = Directory.CreateTempSubdirectory("pnptool_").FullName;

    public void Dispose()
    {
        Directory.Delete(Carpeta, true);
    }

    /// <summary>
    /// PDF con una página en blanco por ancho, todas de 842 pt de alto; el ancho distingue las páginas.
    /// </summary>
    protected string CreaPdf(string Nombre, params double[] Anchos)
    {
        PdfDocument Documento = new();
        foreach (double Ancho in Anchos)
        {
            PdfPage Pagina = Documento.AddPage();
            Pagina.Width = PdfSharp.Drawing.XUnit.FromPoint(Ancho);
            Pagina.Height = PdfSharp.Drawing.XUnit.FromPoint(842);
        }
        string Ruta = Path.Combine(Carpeta, Nombre);
        Documento.Save(Ruta);
        return Ruta;
    }

    /// <summary>
    /// Cajas de página (MediaBox) leídas con PdfPig.
    /// </summary>
    protected static UglyToad.PdfPig.Core.PdfRectangle[] LeeCajas(string Ruta)
    {
        using UglyToad.PdfPig.PdfDocument Documento = UglyToad.PdfPig.PdfDocument.Open(Ruta);
        return Documento.GetPages().Select(Pagina => Pagina.MediaBox.Bounds).ToArray();
    }
}
