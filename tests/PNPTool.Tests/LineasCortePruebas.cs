using ClasesGlobalesPNPTool.LineasCorte;
using ClasesGlobalesPNPTool.Tipos;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Brazos de las cruces de corte: 2 mm a cada lado; con cruz completa la primera y la última línea
/// llegan al borde de la hoja.
/// </summary>
public class LineasCortePruebas
{
    [Theory]
    [InlineData(false, 0, 48, 52)]
    [InlineData(true, 0, 0, 52)]
    [InlineData(true, 1, 48, 52)]
    [InlineData(true, 3, 48, 210)]
    public void BrazoCruz_EnMilimetros(bool CruzCompleta, int IndiceLinea, double InicioMM, double FinMM)
    {
        var Brazo = LineasCorteCruz.DevuelvePosicion(XUnit.FromMillimeter(50), CruzCompleta, IndiceLinea, 4, XUnit.FromMillimeter(210));

        Assert.Equal(InicioMM * 72 / 25.4, Brazo.X, 6);
        Assert.Equal(FinMM * 72 / 25.4, Brazo.Y, 6);
    }
}
