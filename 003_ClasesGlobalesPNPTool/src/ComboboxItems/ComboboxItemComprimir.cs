using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemComprimir
{
    /// <summary>
    /// Obtiene o establece el texto de lo que mostrará un combox item.
    /// </summary>
    /// <value>
    /// El texto.
    /// </value>
    public string Text { get; set; }

    /// <summary>
    /// Obtiene o establece Tipo de compresion se usa en la exportación de proyectos.
    /// </summary>
    /// <value>
    /// El valor asociado.
    /// </value>
    public ConfiguracionOtrosParametrosVActual.TiposCompresion Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemComprimir"/>.
    /// </summary>
    public ComboboxItemComprimir()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // SinComprimir is the default until a value is chosen.
        Value = ConfiguracionOtrosParametrosVActual.TiposCompresion.SinComprimir;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemComprimir"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemComprimir(string Texto, ConfiguracionOtrosParametrosVActual.TiposCompresion Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos compresion.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemComprimir[] CargarTiposCompresion()
    {
        var Contador = 0;
        // The array is sized from the enum's names so that each enum member gets exactly one slot;
        // adding a member grows the list with no other change.
        var ArrayEntrada = new ComboboxItemComprimir[Enum.GetNames(typeof(ConfiguracionOtrosParametrosVActual.TiposCompresion)).Length];

        // Items follow the enum's declared value order, so reordering the enum reorders the
        // drop-down.
        foreach (ConfiguracionOtrosParametrosVActual.TiposCompresion tc in Enum.GetValues(typeof(ConfiguracionOtrosParametrosVActual.TiposCompresion)))
        {
            // Each enum member needs a resource key "ComboBox_Comprimir_" plus its name; renaming
            // a member changes the key it looks up.
            ArrayEntrada[Contador] = new ComboboxItemComprimir(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_Comprimir_" + tc.ToString()), tc);
            Contador++;
        }

        return ArrayEntrada;
    }
    #endregion
}
