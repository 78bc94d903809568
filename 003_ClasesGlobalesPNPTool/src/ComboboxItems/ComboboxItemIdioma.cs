using System.Drawing;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Idiomas;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemIdioma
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
    public string Value { get; set; }

    /// <summary>
    /// Obtiene o establece la imagen de la bandera
    /// </summary>
    /// <value>
    /// El valor.
    /// </value>
    public System.Drawing.Image FlagImage { get; set; }

    /// <summary>
    /// Devuelve un System.String que es una representación de este System.Object.
    /// </summary>
    /// <returns>
    /// Una cadena que es la representación de este <see cref="T:System.Object" />.
    /// </returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemIdioma"/>.
    /// </summary>
    public ComboboxItemIdioma()
    {
        // An empty Text means the item shows blank in the list, since ToString returns Text.
        Text = string.Empty;
        Value = string.Empty;
        // A 1x1 bitmap keeps FlagImage from being null when no flag is given.
        FlagImage = new Bitmap(1, 1);
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemIdioma"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    public ComboboxItemIdioma(string Texto, string Valor, System.Drawing.Image Flag)
    {
        Text = Texto;
        Value = Valor;
        FlagImage = Flag;
    }

    #region Metodos

    /// <summary>
    /// Carga los idiomas.
    /// </summary>
    /// <returns></returns>
    public static ComboboxItemIdioma[] CargarIdiomas()
    {
        FuncionesGenerales.LogEnter(null);
        // The supported-language list is rebuilt on every call.
        var TemporalListadoidiomas = new IdiomasSoportados();

        var TotalSoportados = TemporalListadoidiomas.ListadoIdiomas.Length;

        var resultado = new ComboboxItemIdioma[TotalSoportados];

        // One item per supported language, in the order IdiomasSoportados lists them.
        for (var i = 0; i < TotalSoportados; i++)
        {
            FuncionesGenerales.InsertaLog("<Idioma>" + TemporalListadoidiomas.ListadoIdiomas[i].NombreIdioma + "</Idioma>");
            // Text shows the language name while Value holds the language value used to pick it,
            // and the flag image object is passed in as is.
            resultado[i] = new ComboboxItemIdioma(TemporalListadoidiomas.ListadoIdiomas[i].NombreIdioma, TemporalListadoidiomas.ListadoIdiomas[i].ValorIdioma, TemporalListadoidiomas.ListadoIdiomas[i].ImagenIdioma);
        }

        // Pairs with LogEnter above, so the log shows entry and exit.
        FuncionesGenerales.LogExit(null);
        return resultado;
    }

    #endregion
}
