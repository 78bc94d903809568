using ClasesGlobalesPNPTool.Models;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Herramienta "Unir PDF" en el orden de la ventana: CopiarCadenas, TodoOk y la fusión.
/// </summary>
public class UnirPdfPruebas : PruebaConCarpeta
{
    [Fact]
    public void FusionaIntercalando_FrontalYTrasera()
    {
        FormUnirPdfModeloIText Modelo = new() { Intercalar = true, FicheroDestino = Path.Combine(Carpeta, "unido.pdf") };
        Modelo.CopiarCadenas([CreaPdf("frontales.pdf", 100, 101, 102), CreaPdf("traseras.pdf", 200, 201, 202)]);

        Assert.False(Modelo.TodoOk().HayError);
        Modelo.FusionarIntercalar();

        Assert.Equal([100, 200, 101, 201, 102, 202], LeeCajas(Modelo.FicheroDestino).Select(Caja => Caja.Width));
    }

    /// <summary>
    /// Casos que la ventana rechaza antes de fusionar.
    /// </summary>
    [Theory]
    [InlineData(false, "unido.pdf", "100")]              // un solo fichero
    [InlineData(false, "", "100", "200")]                // sin destino
    [InlineData(true, "unido.pdf", "100", "200", "300")] // intercalar pide dos ficheros
    [InlineData(true, "unido.pdf", "100,101", "200")]    // e intercalar pide igual número de páginas
    public void CompruebaDatos_DaError(bool Intercalar, string Destino, params string[] Ficheros)
    {
        FormUnirPdfModeloIText Modelo = new() { Intercalar = Intercalar, FicheroDestino = Destino };
        Modelo.CopiarCadenas(Ficheros.Select((Anchos, Indice) => CreaPdf(Indice + ".pdf", Anchos.Split(',').Select(double.Parse).ToArray())).ToArray());

        Assert.True(Modelo.TodoOk().HayError);
    }
}
