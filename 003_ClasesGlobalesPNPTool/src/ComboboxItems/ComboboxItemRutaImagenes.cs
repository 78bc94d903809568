using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemRutaImagenes
{
    /// <summary>
    /// Obtiene o establece el texto de lo que mostrará un combox item.
    /// </summary>
    /// <value>
    /// El texto.
    /// </value>
    public string Text { get; set; }

    /// <summary>
    /// Obtiene o establece la Ruta de las imágenes (Absoluta o relativa).
    /// </summary>
    /// <value>
    /// El valor asociado.
    /// </value>
    public ConfiguracionOtrosParametrosVActual.TiposRutasImagenes Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemRutaImagenes"/>.
    /// </summary>
    public ComboboxItemRutaImagenes()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // Relative paths are the default until a value is chosen.
        Value = ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemRutaImagenes"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemRutaImagenes(string Texto, ConfiguracionOtrosParametrosVActual.TiposRutasImagenes Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos rutas imagenes.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemRutaImagenes[] CargarTiposRutasImagenes()
    {
        // Relative comes first, then absolute; code that picks an entry by position depends on
        // this order.
        return new ComboboxItemRutaImagenes[2]
        {
            new ComboboxItemRutaImagenes(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_TiposRutasImagenes_Relativas"), ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas),
            new ComboboxItemRutaImagenes(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_TiposRutasImagenes_Absolutas"), ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Absolutas)
        };
    }
    #endregion
}
