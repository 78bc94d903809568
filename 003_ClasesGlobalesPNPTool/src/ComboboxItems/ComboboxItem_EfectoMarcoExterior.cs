/*
 * Pairs a display string with a frame effect value for combo box binding and builds one item per
 * effect value. ToString returns the label, and the default instance is ColorSolido.
 */
using System;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
  using static Tipos.TiposGenerales;

  public class ComboboxItem_EfectoMarcoExterior
  {
    public string Text { get; set; }
    public EfectosMarcoExterior Value { get; set; }

    public override string ToString()
    {
      return Text;
    }
    public ComboboxItem_EfectoMarcoExterior()
    {
      Text = string.Empty;
      Value = EfectosMarcoExterior.ColorSolido;
    }
    public ComboboxItem_EfectoMarcoExterior(string Texto, EfectosMarcoExterior Valor)
    {
      Text = Texto;
      Value = Valor;
    }

    public static ComboboxItem_EfectoMarcoExterior[] CargarTiposEfectos()
    {
      // The array length comes from the enum's name count and items follow GetValues order, so a
      // new effect adds an item without changes here. Each label is looked up by
      // ComboBox_EfectosMarcoExterior_ followed by the value's name, for example
      // ComboBox_EfectosMarcoExterior_ColorSolido.
      ComboboxItem_EfectoMarcoExterior[] listaTiposEfectos = new ComboboxItem_EfectoMarcoExterior[Enum.GetNames(typeof(EfectosMarcoExterior)).Length];
      int i = 0;
      foreach (EfectosMarcoExterior item in Enum.GetValues(typeof(EfectosMarcoExterior)))
      {
        listaTiposEfectos[i] = new ComboboxItem_EfectoMarcoExterior(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_EfectosMarcoExterior_" + item.ToString()), item);
        i++;
      }
      return listaTiposEfectos;
    }

  }

}
