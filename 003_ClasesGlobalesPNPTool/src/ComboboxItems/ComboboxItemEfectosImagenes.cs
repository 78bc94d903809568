using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemEfectosImagenes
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
    public ImagenesGeneral.TiposEfectos Value { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemEfectosImagenes"/>.
    /// </summary>
    public ComboboxItemEfectosImagenes()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        // Sin_Efecto is the default effect until a value is chosen.
        Value = ImagenesGeneral.TiposEfectos.Sin_Efecto;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemEfectosImagenes"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemEfectosImagenes(string Texto, ImagenesGeneral.TiposEfectos Valor)
    {
        Text = Texto;
        Value = Valor;
    }

    #region Metodos
    /// <summary>
    /// Carga los efectos.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemEfectosImagenes[] CargarEfectos()
    {
        var Contador = 0;
        // The array is sized from the enum's names, giving one item per effect in declared value
        // order.
        var ArrayEntrada = new ComboboxItemEfectosImagenes[Enum.GetNames(typeof(ImagenesGeneral.TiposEfectos)).Length];

        foreach (ImagenesGeneral.TiposEfectos te in Enum.GetValues(typeof(ImagenesGeneral.TiposEfectos)))
        {
            // The resource key is "ComboBox_EfectosImagenes_" plus the member name, so renaming a
            // member changes the text it looks up.
            ArrayEntrada[Contador] = new ComboboxItemEfectosImagenes(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_EfectosImagenes_" + te.ToString()), te);
            Contador++;
        }

        return ArrayEntrada;
    }

    /// <summary>
    /// Cargars the efectos seleccionados.
    /// </summary>
    /// <param name="Seleccionados">The seleccionados.</param>
    /// <returns></returns>
    public static ComboboxItemEfectosImagenes[] CargarEfectosSeleccionados(ImagenesGeneral.TiposEfectos[] Seleccionados)
    {
        // Builds the list only from the given effects, keeping their order and any duplicates; an
        // empty array gives an empty list.
        var ArrayEntrada = new ComboboxItemEfectosImagenes[Seleccionados.Length];

        for (var i = 0; i < Seleccionados.Length; i++)
        {
            // Uses the same resource key pattern as CargarEfectos, so a chosen effect shows the
            // same text in both lists.
            ArrayEntrada[i] = new ComboboxItemEfectosImagenes(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_EfectosImagenes_" + Seleccionados[i].ToString()), Seleccionados[i]);
        }

        return ArrayEntrada;
    }

    /// <summary>
    /// Efectoes the tiene tamano.
    /// </summary>
    /// <returns></returns>
    public static bool EfectoTieneTamano(ImagenesGeneral.TiposEfectos Efecto)
    {
        // True only for rounded corners and the hexagon, circle and pentagon tokens, the effects
        // that take a size; any new sized effect must be added here.
        return FuncionesGenerales.In(
        Efecto,
            ImagenesGeneral.TiposEfectos.Esquinas_Redondeadas,
            ImagenesGeneral.TiposEfectos.TokenHexagono,
            ImagenesGeneral.TiposEfectos.TokenCircular,
            ImagenesGeneral.TiposEfectos.TokenPentagono);
    }
    #endregion
}
