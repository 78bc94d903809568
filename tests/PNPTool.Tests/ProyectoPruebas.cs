using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using Xunit;

namespace PNPTool.Tests;

/// <summary>
/// Modelo del proyecto: qué cuenta como cambio de la cuadrícula y las rutas que se devuelven tras guardar.
/// </summary>
public class ProyectoPruebas
{
    [Fact]
    public void Cuadricula_CambiarSoloLaSeparacionVerticalEsUnCambio()
    {
        Cuadricula Guardada = new();
        Cuadricula Editada = new();
        Editada.Copiar(Guardada);
        Editada.Separacion.Y = XUnit.FromMillimeter(3);

        Assert.False(Guardada.EsIgual(Editada));
    }

    /// <summary>
    /// Al guardar con rutas relativas sólo se convierten las caras "normal"; al deshacerlo cada una
    /// recupera la suya y las blancas o de color conservan su valor.
    /// </summary>
    [Fact]
    public void DeshacerRelativas_DevuelveCadaCaraNormal()
    {
        Mazo ElMazo = new();
        ElMazo.AnadirCartaAMazo(new Carta
        {
            CaraFrontal = new CaraDeCarta { TipoImagen = ImagenesGeneral.TiposImagenes.blanca, Ruta = "#FF0000" },
            CaraTrasera = new CaraDeCarta { TipoImagen = ImagenesGeneral.TiposImagenes.normal, Ruta = "images/trasera.png", RutaOriginal = "images/trasera.png" }
        });
        string[,] Originales = new string[1, 2], Rutas = new string[1, 2];
        Originales[0, 1] = Rutas[0, 1] = "/mazo/images/trasera.png";

        ElMazo.DeshacerRelativasTodasLasRutas(Originales, Rutas);

        Assert.Equal("#FF0000", ElMazo.Cartas[0].CaraFrontal.Ruta);
        Assert.Equal("/mazo/images/trasera.png", ElMazo.Cartas[0].CaraTrasera.Ruta);
        Assert.Equal("/mazo/images/trasera.png", ElMazo.Cartas[0].CaraTrasera.RutaOriginal);
    }

    /// <summary>
    /// Un cuarto de vuelta, también el de 270 grados que da el EXIF al abrir el mazo, cambia el ancho por el alto.
    /// </summary>
    [Theory]
    [InlineData(270, 88, 63)]
    [InlineData(180, 63, 88)]
    public void GirarCara_UnCuartoDeVueltaCambiaAnchoPorAlto(int Angulo, double Ancho, double Alto)
    {
        CaraDeCarta Cara = new() { TipoImagen = ImagenesGeneral.TiposImagenes.normal, Tamano = new PuntoXUnit(XUnit.FromMillimeter(63), XUnit.FromMillimeter(88)) };

        Cara.CambiaDatosRotacion(new ImagenesGeneral.PropiedadesRotacion(Angulo, false, false));

        Assert.Equal(Ancho, Cara.Tamano.X.Millimeter, 6);
        Assert.Equal(Alto, Cara.Tamano.Y.Millimeter, 6);
    }
}
