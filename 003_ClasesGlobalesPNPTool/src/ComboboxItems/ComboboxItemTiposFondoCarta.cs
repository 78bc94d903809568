/*
 * Pairs a display string with a card background type for combo box binding, and ToString returns
 * the text so the control shows it. The default instance has empty text and ColorSolido, and
 * CargarTiposFondoCarta builds the two choices with labels read from resource strings.
 */
namespace ClasesGlobalesPNPTool.ComboboxItems
{
  using static Tipos.TiposGenerales;

  public class ComboboxItemTiposFondoCarta
  {
    public string Text { get; set; }
    public TiposFondoCarta Value { get; set; }

    public override string ToString()
    {
      return Text;
    }
    public ComboboxItemTiposFondoCarta()
    {
      Text = string.Empty;
      Value = TiposFondoCarta.ColorSolido;
    }
    public ComboboxItemTiposFondoCarta(string Texto, TiposFondoCarta Valor)
    {
      Text = Texto;
      Value = Valor;
    }

    public static ComboboxItemTiposFondoCarta[] CargarTiposFondoCarta()
    {
      ComboboxItemTiposFondoCarta[] lista;
      // Both labels use the ComboBox_EfectosMarcoExterior_ resource keys, so they share text with
      // the frame effect list.
      lista =
      [
        new ComboboxItemTiposFondoCarta(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_EfectosMarcoExterior_ColorSolido"), TiposFondoCarta.ColorSolido),
        new ComboboxItemTiposFondoCarta(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_EfectosMarcoExterior_ColorUnico"), TiposFondoCarta.ColorUnico),
      ];
      return lista;
    }

  }
}
