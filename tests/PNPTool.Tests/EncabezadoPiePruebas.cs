using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Las ventanas de encabezado editan una copia (Clone): el proyecto no cambia hasta aceptar, y
/// EsIgual ve el cambio de tamaño o posición de la calibración.
/// </summary>
public class EncabezadoPiePruebas
{
    [Fact]
    public void Clone_EditarLaCopiaNoTocaElOriginalYEsIgualLoVe()
    {
        EncabezadoPie Original = new();
        Original.PosicionMarcaCalibracion.X = XUnit.FromMillimeter(5);

        EncabezadoPie Copia = Original.Clone();
        Assert.True(Original.EsIgual(Copia));

        Copia.TamanoImagenCalibracion.X = XUnit.FromMillimeter(20);
        Copia.PosicionMarcaCalibracion.Y = XUnit.FromMillimeter(7);

        Assert.Equal(0, Original.TamanoImagenCalibracion.X.Millimeter, 6);
        Assert.Equal(0, Original.PosicionMarcaCalibracion.Y.Millimeter, 6);
        Assert.False(Original.EsIgual(Copia));
    }
}
