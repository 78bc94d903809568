using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Windows.Media;

namespace ClasesGlobalesPNPTool.Models;

/// <summary>
/// Lógica de crop y corte de imágenes para la ventana de Cortar Imágenes.
/// La pieza mayor de negocio está en <see cref="CortarImagenes"/>.
/// </summary>
public class FormCortarImagenesModelo
{
    public string[] ListadoImagenes;

    public int Columnas { get; set; }
    public int Filas { get; set; }
    public int Corte_X_izq { get; set; }
    public int Corte_X_drch { get; set; }
    public int Corte_Y_sup { get; set; }
    public int Corte_Y_inf { get; set; }
    public double Grosor { get; set; }
    public Brush Color { get; set; }

    /// <summary>
    /// Callback invocado durante el corte con el avance acumulado y el error.
    /// </summary>
    public static Action<double, Error>? ProgressChanged { get; set; }

    public PuntoXUnit Separacion { get; set; }
    public bool BorrarImagenesPequenas { get; set; }
    public string Ruta { get; set; }
    public ImageFormat SalidaFormato { get; set; }

    public FormCortarImagenesModelo()
    {
        CargarValores(0, 0, 1);
        Color = Brushes.Black;
        ListadoImagenes = new string[1];
        Separacion = new PuntoXUnit();
        BorrarImagenesPequenas = false;
        Ruta = string.Empty;
        SalidaFormato = ImageFormat.Jpeg;
    }

    /// <summary>
    /// La separación en la unidad del programa, tomada como píxeles igual que en la vista previa.
    /// </summary>
    private static double SeparacionEnUnidad(XUnit Valor) => ConfiguracionesActuales.ConfiguracionPrograma.SistemaMetrico == TiposGenerales.TiposUnidades.mm ? Valor.Millimeter : Valor.Inch;

    private static void ActualizaProgreso(double Valor, Error ErrorE)
    {
        ProgressChanged?.Invoke(Valor, ErrorE);
    }

    public void CargaImagenes(string[] ListadoImagenesEntrada)
    {
        Array.Resize(ref ListadoImagenes, ListadoImagenesEntrada.Length);
        for (int i = 0; i < ListadoImagenesEntrada.Length; i++)
        {
            ListadoImagenes[i] = ListadoImagenesEntrada[i];
        }
    }

    public void CargarValores(int Filas, int Columnas, int Grosor)
    {
        this.Columnas = Columnas;
        this.Filas = Filas;

        this.Grosor = Convert.ToDouble(Grosor);
        Corte_X_izq = 0;
        Corte_X_drch = 0;
        Corte_Y_sup = 0;
        Corte_Y_inf = 0;
    }

    /// <summary>
    /// Crops one tile from a clone of the image and writes it to Ruta, named with its row and
    /// column index.
    /// </summary>
    private void CreaCorte(uint GeometriaAncho, uint GeometriaAlto, ref PuntoXY Geometria_Avance, int indice_x, int indice_y, int CortarX, MagickImage Imagen_a_cortar, string nombre_imagen, string ExtensionLocal)
    {
        MagickGeometry LocalMagic = new()
        {
            Width = GeometriaAncho,
            Height = GeometriaAlto,
            X = Geometria_Avance.X + Corte_X_izq + (indice_x * Convert.ToInt32(SeparacionEnUnidad(Separacion.X))),
            Y = Geometria_Avance.Y + Corte_Y_sup + (indice_y * Convert.ToInt32(SeparacionEnUnidad(Separacion.Y))),
            IgnoreAspectRatio = true
        };
        // This sets the X start of the next tile in the row: with the separation added above, the
        // tile starts half a separation after its cell line, where the preview draws the gap.
        Geometria_Avance.X = ((indice_x + 1) * CortarX) - ((indice_x + 1) * Convert.ToInt32(SeparacionEnUnidad(Separacion.X))) + Convert.ToInt32(SeparacionEnUnidad(Separacion.X) / 2d);

        // Cropping is done on a clone, so the source image stays whole for the remaining tiles;
        // the clone is released when the tile is written.
        using MagickImage? imagen_crop = (MagickImage?)Imagen_a_cortar.Clone();
        // The page offset is cleared so the crop geometry is taken from the image's top-left
        // corner.
        imagen_crop.ResetPage();
        imagen_crop.Crop(LocalMagic);

        string RutaLocal = Ruta + Path.DirectorySeparatorChar + nombre_imagen + "_Y_" + indice_y + "_X_" + indice_x + ExtensionLocal;
        imagen_crop.Write(RutaLocal);
        // Integer division: a file under TamanoFicherosPequenos KB is deleted when the flag is set.
        if (BorrarImagenesPequenas && (new FileInfo(RutaLocal).Length / 1024) < ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.TamanoFicherosPequenos)
        {
            FuncionesGenerales.BorrarFichero(RutaLocal);
        }
    }

    /// <summary>
    /// Splits one image into a grid after trimming the four margins. Progress is reported after
    /// each tile.
    /// </summary>
    private void CortaImagen(string RutaImagen, int ColumnasLocal, int FilasLocal, PuntoXY SeparacionLocal, string Extension_Local, ref double avance_acumulado, double avance)
    {
        string Nombre_imagen = Path.GetFileNameWithoutExtension(RutaImagen);
        PuntoXY GeometriaAvance = new();
        Error ErrorE = new();
        MagickImage OriginalImage = new(RutaImagen);
        OriginalImage.ResetPage();

        PuntoXY TamanoImagen = new(
             Convert.ToInt32(OriginalImage.Width - Corte_X_izq - Corte_X_drch),
             Convert.ToInt32(OriginalImage.Height - Corte_Y_sup - Corte_Y_inf)
             );

        // Cell size is the trimmed size divided by the grid. For example, 1000 px wide with no
        // margins and 4 columns gives 250 px cells.
        PuntoXY CortarXY = new()
        {
            X = Convert.ToInt32((double)TamanoImagen.X / ColumnasLocal),
            Y = Convert.ToInt32((double)TamanoImagen.Y / FilasLocal)
        };

        // Tile size is the cell size minus half the separation. With 250 px cells and a separation
        // of 10, tiles are 245 px wide. The separation's value in the program's unit is used
        // directly as a pixel count, as in the preview. A result below zero makes the uint conversion throw.
        // A tile with a neighbour on both sides loses the other half separation too (240 px).
        uint GeometriaAncho = Convert.ToUInt32(CortarXY.X - SeparacionLocal.X);
        uint GeometriaAlto = Convert.ToUInt32(CortarXY.Y - SeparacionLocal.Y);

        for (int indice_y = 0; indice_y < FilasLocal; indice_y++)
        {
            for (int indice_x = 0; indice_x < ColumnasLocal; indice_x++)
            {
                CreaCorte(GeometriaAncho - (indice_x > 0 && indice_x < ColumnasLocal - 1 ? (uint)SeparacionLocal.X : 0),
                    GeometriaAlto - (indice_y > 0 && indice_y < FilasLocal - 1 ? (uint)SeparacionLocal.Y : 0), ref GeometriaAvance, indice_x, indice_y, CortarXY.X, OriginalImage, Nombre_imagen, Extension_Local);
                // Each step is rounded before it is added, so the total can end slightly off 100.
                avance_acumulado += Math.Round(avance, 2);
                ActualizaProgreso(avance_acumulado, ErrorE);
            }
            // X returns to the first column and Y moves down one row; with the separation added in
            // CreaCorte, the next row starts half a separation after its cell line.
            GeometriaAvance.X = 0;
            GeometriaAvance.Y = ((indice_y + 1) * CortarXY.Y) - ((indice_y + 1) * Convert.ToInt32(SeparacionEnUnidad(Separacion.Y))) + SeparacionLocal.Y;
        }

        GeometriaAvance.X = 0;
        GeometriaAvance.Y = 0;
        OriginalImage.Dispose();
    }

    public void CortarImagenes()
    {
        // The stored Filas and Columnas are one less than the tile count, so Columnas = 2 yields 3
        // tiles per row.
        int Columnas_local = Columnas + 1;
        int Filas_local = Filas + 1;
        int CantidadImagenes = Columnas_local * Filas_local * this.ListadoImagenes.Length;
        // Progress is spread over every tile of every image. For example, 3×2 tiles across 2
        // images gives 12 tiles of 8.33 each. An empty image list divides by zero, which gives
        // Infinity.
        double avance = 100d / CantidadImagenes;
        double avance_acumulado = 0d;

        // Only half the separation is passed on, and it is taken away from both tile dimensions.
        PuntoXY Separacion_local = new()
        {
            X = Convert.ToInt32(SeparacionEnUnidad(Separacion.X) / 2),
            Y = Convert.ToInt32(SeparacionEnUnidad(Separacion.Y) / 2)
        };

        ActualizaProgreso(0, null);

        // JPEG maps to ".jpg". Any other format uses its ToString name as the extension.
        string Extension_Local = SalidaFormato == ImageFormat.Jpeg ? ".jpg" : "." + SalidaFormato.ToString();
        for (int i = 0; i < this.ListadoImagenes.Length; i++)
        {
            CortaImagen(this.ListadoImagenes[i].ToString(), Columnas_local, Filas_local, Separacion_local, Extension_Local, ref avance_acumulado, avance);
        }
    }
}
