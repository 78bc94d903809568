/*
 * Pairs a localized label with a TipoSalidaPdf value for a combo box. CargarTiposFinalizacionPDF
 * builds one item per enum value, in Enum.GetValues order, reading each label from the resource
 * key "ComboBox_FicheroPDFSalida_" plus the value's name.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using System;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemFicheroPdfSalida
{
    public string Text { get; set; }
    public ConfiguracionOtrosParametrosVActual.TipoSalidaPdf Value { get; set; }
    /// <summary>
    /// The combo box shows this text, while Value carries the selection.
    /// </summary>
    public override string ToString()
    {
        return Text;
    }
    public ComboboxItemFicheroPdfSalida()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.Solo1;
    }
    public ComboboxItemFicheroPdfSalida(string Texto, ConfiguracionOtrosParametrosVActual.TipoSalidaPdf Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    public static ComboboxItemFicheroPdfSalida[] CargarTiposFinalizacionPDF()
    {
        // The array is sized by the count of enum names, so each value the loop visits gets one
        // slot.
        int elementos = Enum.GetNames(typeof(ConfiguracionOtrosParametrosVActual.TipoSalidaPdf)).Length;
        ComboboxItemFicheroPdfSalida[] itemsSource = new ComboboxItemFicheroPdfSalida[elementos];
        int cont = 0;
        foreach (ConfiguracionOtrosParametrosVActual.TipoSalidaPdf val in Enum.GetValues(typeof(ConfiguracionOtrosParametrosVActual.TipoSalidaPdf)))
        {
            // For example, Solo1 reads resource "ComboBox_FicheroPDFSalida_Solo1".
            itemsSource[cont] = new ComboboxItemFicheroPdfSalida(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_FicheroPDFSalida_" + val.ToString()), val) ;
            cont++;
        }
        return itemsSource;
    }
}
}
