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
    /// Índice del combo: 0 todas, 1 pares, 2 impares, 3 la lista del cuadro de texto. La ventana
    /// desplaza el contenido de las páginas elegidas y las deja de su tamaño.
    /// </summary>
    [Theory]
    [InlineData(0, "", "1,2,3,4")]
    [InlineData(1, "", "2,4")]
    [InlineData(2, "", "1,3")]
    [InlineData(3, "1;3-", "1,3,4")]
    [InlineData(3, "-2", "1,2")]
    [InlineData(3, "", "")]
    public void AlineaPaginas_SoloLasElegidas(int IndiceCombo, string Paginas, string Esperadas)
    {
        string Origen = CreaPdfConImagen("origen.pdf", 4);
        string Destino = Path.Combine(Carpeta, "modified.pdf");

        WindowModificarAlineacionPdfModelo.ModificaAlineacion_c(Origen, Destino, Paginas, IndiceCombo, new PuntoXUnit(10, 20), 0);

        var Imagenes = LeeImagenes(Destino);
        int[] Movidas = Enumerable.Range(1, Imagenes.Length).Where(Pagina => Imagenes[Pagina - 1].Left == 90 && Imagenes[Pagina - 1].Bottom == 80).ToArray();
        Assert.Equal(Esperadas, string.Join(",", Movidas));
        Assert.Equal(4 - Movidas.Length, Imagenes.Count(Caja => Caja.Left == 100 && Caja.Bottom == 100));
        Assert.All(LeeCajas(Destino), Caja => Assert.Equal(595, Caja.Width));
    }

    /// <summary>
    /// Girada media vuelta sobre el centro de la hoja, la imagen pasa a la esquina opuesta.
    /// </summary>
    [Fact]
    public void AlineaPaginas_GiraMediaVuelta()
    {
        string Origen = CreaPdfConImagen("origen.pdf", 1);
        string Destino = Path.Combine(Carpeta, "modified.pdf");

        WindowModificarAlineacionPdfModelo.ModificaAlineacion_c(Origen, Destino, "", 0, new PuntoXUnit(), 180);

        var Imagen = LeeImagenes(Destino)[0];
        Assert.Equal(595 - 120, Imagen.Left, 3);
        Assert.Equal(842 - 120, Imagen.Bottom, 3);
    }

    /// <summary>
    /// La ventana de alineación rechaza un PDF cifrado sólo si sus permisos no dejan modificar el contenido.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void CompruebaPermisos_CifradoSegunPermisoDeModificar(bool PermiteModificar, bool HayError)
    {
        PdfSharp.Pdf.PdfDocument Documento = new();
        Documento.AddPage();
        Documento.SecuritySettings.OwnerPassword = "propietario";
        Documento.SecuritySettings.PermitModifyDocument = PermiteModificar;
        string Ruta = Path.Combine(Carpeta, "cifrado.pdf");
        Documento.Save(Ruta);

        Assert.Equal(HayError, ClasesGlobalesPNPTool.FuncionesGenerales.CompruebaPermisosPDF(Ruta).HayError);
    }

    /// <summary>
    /// Páginas A4 con una imagen de 20 x 20 pt en (100, 100) desde la esquina inferior izquierda.
    /// </summary>
    private string CreaPdfConImagen(string Nombre, int Paginas)
    {
        using ImageMagick.MagickImage Imagen = new(ImageMagick.MagickColors.Red, 2, 2);
        byte[] Png = Imagen.ToByteArray(ImageMagick.MagickFormat.Png);
        PdfSharp.Pdf.PdfDocument Documento = new();
        for (int i = 0; i < Paginas; i++)
        {
            PdfSharp.Pdf.PdfPage Pagina = Documento.AddPage();
            Pagina.Width = PdfSharp.Drawing.XUnit.FromPoint(595);
            Pagina.Height = PdfSharp.Drawing.XUnit.FromPoint(842);
            using var Grafico = PdfSharp.Drawing.XGraphics.FromPdfPage(Pagina);
            Grafico.DrawImage(PdfSharp.Drawing.XImage.FromStream(new MemoryStream(Png)), 100, 842 - 120, 20, 20);
        }
        string Ruta = Path.Combine(Carpeta, Nombre);
        Documento.Save(Ruta);
        return Ruta;
    }

    private static UglyToad.PdfPig.Core.PdfRectangle[] LeeImagenes(string Ruta)
    {
        using UglyToad.PdfPig.PdfDocument Documento = UglyToad.PdfPig.PdfDocument.Open(Ruta);
        return Documento.GetPages().Select(Pagina => Pagina.GetImages().Single().Bounds).ToArray();
    }
}
