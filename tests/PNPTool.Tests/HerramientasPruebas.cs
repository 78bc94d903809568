using ClasesGlobalesPNPTool.Models;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Herramientas de ficheros: separar frontales y traseras, y HTML a TXT.
/// </summary>
public class HerramientasPruebas : PruebaConCarpeta
{
    [Fact]
    public void SeparaFrontalesTraseras_PorCriterio()
    {
        foreach (string Nombre in new[] { "carta1_front.png", "carta1_back.png", "carta2_front.png" })
        {
            File.WriteAllText(Path.Combine(Carpeta, Nombre), Nombre);
        }
        // Una trasera anterior con el mismo nombre se reemplaza.
        Directory.CreateDirectory(Path.Combine(Carpeta, "back"));
        File.WriteAllText(Path.Combine(Carpeta, "back", "carta1_back.png"), "vieja");

        new FormSepararFrontalesTraserasModelo { Destino = Carpeta, Criterio = "front" }.separar();

        Assert.Empty(Directory.GetFiles(Carpeta));
        Assert.Equal(["carta1_front.png", "carta2_front.png"], Directory.GetFiles(Path.Combine(Carpeta, "front")).Select(Path.GetFileName).Order());
        Assert.Equal("carta1_back.png", File.ReadAllText(Path.Combine(Carpeta, "back", "carta1_back.png")));
    }

    [Fact]
    public void ConvierteHtmlATxt_QuitaEtiquetas()
    {
        string Html = Path.Combine(Carpeta, "mazo.html");
        File.WriteAllText(Html, "<html><body>\n<p>4 Bosque</p><br/>\n\t<b>1 Sol &amp; Luna</b>\n</body></html>\n");

        try
        {
            ConvertirHtmlATxt.HtmlATxt(Html);
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // Al final abre el .txt con el programa del sistema; aquí no hay ninguno.
        }

        string Esperado = "4 Bosque" + Environment.NewLine + Environment.NewLine + "1 Sol & Luna" + Environment.NewLine;
        Assert.Equal(Esperado, File.ReadAllText(Path.Combine(Carpeta, "mazo_new.txt")));
    }
}
