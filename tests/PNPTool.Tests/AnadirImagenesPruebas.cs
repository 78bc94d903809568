/*
 * Checks two helpers through their outputs: GeneraRutasFinales, which rewrites the front and back
 * path arrays in place and reports how many cards it produced, and DevuelveNumeroCopias, which
 * reads a copy count from a file name.
 */
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using Xunit;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace PNPTool.Tests;

/// <summary>
/// Añadir imágenes: emparejar frontales y traseras (ventana de subir imágenes) y copias por nombre.
/// </summary>
public class AnadirImagenesPruebas
{
    /// <summary>
    /// In FNTN each back is paired with every front, so "a,b" and "x10,x9" give four cards ordered
    /// by back: x9 twice, then x10 twice.
    /// </summary>
    [Theory]
    [InlineData(TiposSalidasAnadirImagenes.F1T1, "a,b,c", "", "a,c", "b,")]               // alternas; impar: trasera vacía
    [InlineData(TiposSalidasAnadirImagenes.FNT1, "c10,c2,c1", "t", "c1,c2,c10", "t,t,t")] // orden natural
    [InlineData(TiposSalidasAnadirImagenes.F1TN, "f", "t10,t9", "f,f", "t9,t10")]
    [InlineData(TiposSalidasAnadirImagenes.FNTN, "a,b", "x10,x9", "a,b,a,b", "x9,x9,x10,x10")]
    public void EmparejaRutas_SegunOpcion(TiposSalidasAnadirImagenes Opcion, string Frontales, string Traseras, string FrontalesEsperadas, string TraserasEsperadas)
    {
        string[] RutasFrontales = Frontales.Split(',');
        // Splitting "" gives one empty entry, not an empty array.
        string[] RutasTraseras = Traseras.Split(',');
        int Anadidas = 0;

        FormSubirImagenesModelo.GeneraRutasFinales(ref RutasFrontales, ref RutasTraseras, ref Anadidas, Opcion);

        Assert.Equal(FrontalesEsperadas, string.Join(",", RutasFrontales));
        Assert.Equal(TraserasEsperadas, string.Join(",", RutasTraseras));
        // The count of added cards must match the final number of fronts.
        Assert.Equal(RutasFrontales.Length, Anadidas);
    }

    [Theory]
    [InlineData(@"cartas/Orco_x12.png", 12)]
    [InlineData("Orco_X3.jpg", 3)]
    [InlineData("ESCO5.jpg", 1)]
    [InlineData("", 0)]
    public void NumeroCopias_SegunNombre(string Ruta, int Copias)
    {
        // The cases show "_x12" and "_X3" setting the count, "ESCO5" giving 1 and an empty path
        // giving 0.
        Assert.Equal(Copias, ImagenesGeneral.DevuelveNumeroCopias(Ruta));
    }
}
