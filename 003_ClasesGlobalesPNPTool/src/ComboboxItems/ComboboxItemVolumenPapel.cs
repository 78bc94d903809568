/*
 * Pairs a display string with a paper type for combo box binding, lists six fixed paper choices
 * and maps each paper type to a numeric constant. ToString returns the label so the control shows
 * it, and the default instance uses A4_80, the same type the mapping falls back to.
 */
using ClasesGlobalesPNPTool.EspacioPapel;
using static ClasesGlobalesPNPTool.EspacioPapel.Papel;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
  public class ComboboxItemVolumenPapel
  {
    public string Text { get; set; }
    public TiposVolumenPapel Value { get; set; }

    public override string ToString()
    {
      return Text;
    }

    public ComboboxItemVolumenPapel()
    {
      Text = string.Empty;
      Value = TiposVolumenPapel.A4_80;
    }

    public ComboboxItemVolumenPapel(string Texto, TiposVolumenPapel Valor)
    {
      Text = Texto;
      Value = Valor;
    }

    public static double DevuelveVolumenPapel(TiposVolumenPapel TipoEntrada)
    {
      // Each listed type returns its own fixed constant, and any other value, such as an unlisted
      // enum number, falls back to the A4_80 constant.
      return TipoEntrada switch
      {
        TiposVolumenPapel.A4_80 => 0.010695187,
        TiposVolumenPapel.crema_120 => 0.01417,
        TiposVolumenPapel.blanco_100 => 0.01206,
        TiposVolumenPapel.estucado_130 => 0.01006,
        TiposVolumenPapel.estucado_150 => 0.01205,
        TiposVolumenPapel.estucado_170 => 0.01398,
        _ => 0.010695187,
      };
    }

    public static ComboboxItemVolumenPapel[] CargarVolumenesPapel()
    {
      ComboboxItemVolumenPapel[] lista;
      // Labels here are literal strings rather than resource lookups, and the array order is the
      // order the list shows.
      lista =
      [
        new ComboboxItemVolumenPapel("A4 Standar", TiposVolumenPapel.A4_80),
        new ComboboxItemVolumenPapel("Fenlarix 120gr Crema", TiposVolumenPapel.crema_120),
        new ComboboxItemVolumenPapel("Fenlarix 100gr Blanco", TiposVolumenPapel.blanco_100),
        new ComboboxItemVolumenPapel("Fenlarix estucado 130gr", TiposVolumenPapel.estucado_130),
        new ComboboxItemVolumenPapel("Fenlarix estucado 150gr", TiposVolumenPapel.estucado_150),
        new ComboboxItemVolumenPapel("Fenlarix estucado 170gr", TiposVolumenPapel.estucado_170),
      ];
      return lista;
    }

  }
}
