using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemTiposLomoLibro
{
    /// <summary>
    /// Obtiene o establece el texto de lo que mostrará un combox item.
    /// </summary>
    /// <value>
    /// The texto.
    /// </value>
    public string Text { get; set; }

    /// <summary>
    /// Obtiene o establece el valor asociado.
    /// </summary>
    /// <value>
    /// El valor.
    /// </value>
    public ConfiguracionPortadaLibro.TiposLomoLibro Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposLomoLibro"/>.
    /// </summary>
    public ComboboxItemTiposLomoLibro()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // Left spine is the default until a value is chosen.
        Value = ConfiguracionPortadaLibro.TiposLomoLibro.Izquierda;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposLomoLibro"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemTiposLomoLibro(string Texto, ConfiguracionPortadaLibro.TiposLomoLibro Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos lomo libro.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemTiposLomoLibro[] CargarTiposLomoLibro()
    {
        // Left comes first, then right; code that picks an entry by position depends on this
        // order.
        return new ComboboxItemTiposLomoLibro[2]
        {
            new ComboboxItemTiposLomoLibro(FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_libro_Combobox_Lomo_Izquierda"), ConfiguracionPortadaLibro.TiposLomoLibro.Izquierda),
            new ComboboxItemTiposLomoLibro(FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_libro_Combobox_Lomo_Derecha"), ConfiguracionPortadaLibro.TiposLomoLibro.Derecha)
        };
    }
    #endregion
}
