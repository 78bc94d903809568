using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemTiposResolucionImagen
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
    public TiposGenerales.TiposResolucionImagen Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposResolucionImagen"/>.
    /// </summary>
    public ComboboxItemTiposResolucionImagen()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // Small bitmap is the default until a value is chosen.
        Value = TiposGenerales.TiposResolucionImagen.SmallBitmap;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemTiposResolucionImagen"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemTiposResolucionImagen(string Texto, TiposGenerales.TiposResolucionImagen Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los tipos resolucion.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemTiposResolucionImagen[] CargarTiposResolucion()
    {
        // Listed from smallest to original size; code that picks an entry by position depends on
        // this order.
        return [
        new (FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_SmallBitmap"), TiposGenerales.TiposResolucionImagen.SmallBitmap),
                new (FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_MediumBitmap"), TiposGenerales.TiposResolucionImagen.MediumBitmap),
                new (FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_LargeBitmap"), TiposGenerales.TiposResolucionImagen.LargeBitmap),
                new (FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_ExtraLargeBitmap"), TiposGenerales.TiposResolucionImagen.ExtraLargeBitmap),
                new (FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_Original"), TiposGenerales.TiposResolucionImagen.Original)
        ];
    }
    #endregion
}
