/*
 * Pairs a display text with a string value for combo boxes; ToString returns the text and the
 * default constructor sets both empty.
 */
namespace ClasesGlobalesPNPTool.ComboboxItems
{
  public class ComboboxItem_StringString
  {
    public string Text { get; set; }
    public string Value { get; set; }

    public override string ToString()
    {
      return Text;
    }
    public ComboboxItem_StringString()
    {
      Text = string.Empty;
      Value = string.Empty;
    }
    public ComboboxItem_StringString(string Texto, string Valor)
    {
      Text = Texto;
      Value = Valor;
    }

  }
}
