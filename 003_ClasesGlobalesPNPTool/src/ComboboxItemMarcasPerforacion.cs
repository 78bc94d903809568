/*
 * Builds the combo box choices for TiposMarcasperforacion, one item per enum value in
 * Enum.GetValues order. Each label comes from "ComboBox_MarcasPerforacion_" plus the value's name.
 */
using System;
using static ClasesGlobalesPNPTool.FuncionesGenerales;
using static ClasesGlobalesPNPTool.MarcasDePerforacion;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemMarcasPerforacion
{
    public string Text { get; set; }
    public TiposMarcasperforacion Value { get; set; }
    /// <summary>
    /// The combo box displays Text; Value holds the selected mark type.
    /// </summary>
    public override string ToString()
    {
        return Text;
    }
    public ComboboxItemMarcasPerforacion()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = TiposMarcasperforacion.Ninguna;
    }
    public ComboboxItemMarcasPerforacion(string Texto, TiposMarcasperforacion Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    public static ComboboxItemMarcasPerforacion[] CargarMarcasPerforacion()
    {
        // The array is sized from the enum's name count, and cont fills it in step with the loop.
        int elementos = Enum.GetNames(typeof(TiposMarcasperforacion)).Length;
        ComboboxItemMarcasPerforacion[] itemsSource = new ComboboxItemMarcasPerforacion[elementos];
        int cont = 0;
        foreach (TiposMarcasperforacion val in Enum.GetValues(typeof(TiposMarcasperforacion)))
        {
            itemsSource[cont] = new ComboboxItemMarcasPerforacion(DevuelveCadenaRecurso("ComboBox_MarcasPerforacion_" + val.ToString()), val);
            cont++;
        }
        return itemsSource;
    }
}
}
