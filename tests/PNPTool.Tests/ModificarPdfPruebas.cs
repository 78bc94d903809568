using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Herramienta "Modificar PDF": tamaño de hoja y alineación de páginas, como las llaman sus ventanas.
/// </summary>
public class ModificarPdfPruebas : PruebaConCarpeta
{
    [Fact]
    public void CambiaTamanoHoja_A4aA3()
    {
        string Origen = CreaPdf("mazo.pdf", 595, 595);
        // La ventana lee el tamaño de la primera página y toma el nuevo de sus cajas en mm.
        WindowModificarTamanoHojaPdfModelo Modelo = new()
        {
            NombreArchivo = Origen,
            TamanoAnterior = new PuntoXYFloat(595, 842)
        };

        Modelo.ModificaTamano(new PuntoXUnit(XUnit.FromMillimeter(297), XUnit.FromMillimeter(420)));

        // 297 x 420 mm son 841,89 x 1190,55 pt (a 2 decimales).
        var Cajas = LeeCajas(Path.Combine(Carpeta, "mazo_NewSize.pdf"));
        Assert.Equal(2, Cajas.Length);
        Assert.All(Cajas, Caja =>
        {
            Assert.Equal(841.89, Caja.Width, 6);
            Assert.Equal(1190.55, Caja.Height, 6);
        });
        Assert.Equal(595, LeeCajas(Origen)[0].Width);
    }

    /// <summary>
    /// Índice del combo: 0 todas, 1 pares, 2 impares, 3 la lista del cuadro de texto.
    /// </summary>
    [Theory]
    [InlineData(0, "", "1,2,3,4")]
    [InlineData(1, "", "2,4")]
    [InlineData(2, "", "1,3")]
    [InlineData(3, "1;3-", "1,3,4")]
    [InlineData(3, "-2", "1,2")]
    public void AlineaPaginas_SoloLasElegidas(int IndiceCombo, string Paginas, string Esperadas)
    {
        string Origen = CreaPdf("origen.pdf", 595, 595, 595, 595);
        string Destino = Path.Combine(Carpeta, "modified.pdf");

        WindowModificarAlineacionPdfModelo.ModificaAlineacion(Origen, Destino, Paginas, IndiceCombo, new PuntoXUnit(10, 20), 0);

        var Cajas = LeeCajas(Destino);
        int[] Movidas = Enumerable.Range(1, Cajas.Length).Where(Pagina => Cajas[Pagina - 1].Left == 10 && Cajas[Pagina - 1].Bottom == 20).ToArray();
        Assert.Equal(Esperadas, string.Join(",", Movidas));
        // Las demás quedan como estaban y ninguna cambia de tamaño.
        Assert.Equal(4 - Movidas.Length, Cajas.Count(Caja => Caja.Left == 0 && Caja.Bottom == 0));
        Assert.All(Cajas, Caja => Assert.Equal(595, Caja.Width));
    }
}
