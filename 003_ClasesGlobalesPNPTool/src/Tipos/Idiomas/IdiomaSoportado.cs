using ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace ClasesGlobalesPNPTool.Tipos.Idiomas;

/// <summary>
/// Clase que define un idioma dentro de la aplicación
/// </summary>
public class IdiomaSoportado
{
    /// <summary>
    /// Nombre del idioma para posibles usos en la aplicación
    /// </summary>
    public string NombreIdioma { get; set; }

    /// <summary>
    /// Imagen del idioma
    /// </summary>
    public System.Drawing.Image ImagenIdioma { get; set; }

    /// <summary>
    /// Variable con los datos reales del idioma
    /// </summary>
    public string ValorIdioma { get; set; }

    public string Traductor { get; set; }

    public int UltimaVActualizada { get; private set; }

    /// <summary>
    /// Loads the flag from RutaBanderas plus the given file name; Image.FromFile throws if the file
    /// is missing and keeps it locked while the image lives.
    /// </summary>
    public IdiomaSoportado(string nombreIdioma, string NombreImagenIdioma, string valorIdioma, string traductor, int UltimaVActualizadaEntrada)
    {
        NombreIdioma = nombreIdioma;
        ImagenIdioma = System.Drawing.Image.FromFile(ConfiguracionesActuales.ConfiguracionPrograma.RutaBanderas + NombreImagenIdioma);
        ValorIdioma = valorIdioma;
        Traductor = traductor;
        UltimaVActualizada = UltimaVActualizadaEntrada;
    }

    /// <summary>
    /// Placeholder with a 1x1 flag, so ImagenIdioma is never null. Version 1 is below the current
    /// one, so EstaActualizadoIdioma reports it as not updated.
    /// </summary>
    public IdiomaSoportado()
    {
        ValorIdioma = "es";
        NombreIdioma = "Español";
        ImagenIdioma = new System.Drawing.Bitmap(1, 1);
        Traductor = "Quaravel";
        UltimaVActualizada = 1;
    }

}
