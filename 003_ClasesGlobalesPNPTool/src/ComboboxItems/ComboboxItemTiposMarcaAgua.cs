using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemTiposMarcaAgua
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
    public MarcaDeAgua.TiposMarcaAgua Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposMarcaAgua"/>.
    /// </summary>
    public ComboboxItemTiposMarcaAgua()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // No watermark is the default until a value is chosen.
        Value = MarcaDeAgua.TiposMarcaAgua.SinMarcaAgua;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposMarcaAgua"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemTiposMarcaAgua(string Texto, MarcaDeAgua.TiposMarcaAgua Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos marca agua.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemTiposMarcaAgua[] CargarTiposMarcaAgua()
    {
        // Order is none, per image, per page; code that picks an entry by position depends on it.
        return [
        new (FuncionesGenerales.DevuelveCadenaRecurso("MarcaDeAgua_Sinmarca"), MarcaDeAgua.TiposMarcaAgua.SinMarcaAgua),
                new (FuncionesGenerales.DevuelveCadenaRecurso("MarcaDeAgua_EnCadaImagen"), MarcaDeAgua.TiposMarcaAgua.AImagen),
                new (FuncionesGenerales.DevuelveCadenaRecurso("MarcaDeAgua_EnCadaPagina"), MarcaDeAgua.TiposMarcaAgua.APagina)];
    }

    #endregion
}
