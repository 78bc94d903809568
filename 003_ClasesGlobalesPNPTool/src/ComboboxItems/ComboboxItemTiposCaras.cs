using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemTiposCaras
{
    /// <summary>
    /// Obtiene o establece el texto de lo que mostrará un combox item.
    /// </summary>
    /// <value>
    /// El texto.
    /// </value>
    public string Text { get; set; }

    /// <summary>
    /// Obtiene o establece el valor asociado.
    /// </summary>
    /// <value>
    /// El valor.
    /// </value>
    public CaraDeCarta.EnumTipoCara Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposCaras"/>.
    /// </summary>
    public ComboboxItemTiposCaras()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // Both sides is the default until a value is chosen.
        Value = CaraDeCarta.EnumTipoCara.Ambas;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposCaras"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemTiposCaras(string Texto, CaraDeCarta.EnumTipoCara Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos caras.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemTiposCaras[] CargarTiposCara()
    {
        // Order is both sides, front, back; code that picks an entry by position depends on it.
        return new ComboboxItemTiposCaras[3]
        {
            new ComboboxItemTiposCaras(FuncionesGenerales.DevuelveCadenaRecurso("Ambas"), CaraDeCarta.EnumTipoCara.Ambas),
            new ComboboxItemTiposCaras(FuncionesGenerales.DevuelveCadenaRecurso("Form_PreguntarCambioCara_RadioButton_Frontales"), CaraDeCarta.EnumTipoCara.Frontal),
            new ComboboxItemTiposCaras(FuncionesGenerales.DevuelveCadenaRecurso("Form_PreguntarCambioCara_RadioButton_Trasera"), CaraDeCarta.EnumTipoCara.Trasera)
        };
    }

    #endregion
}
