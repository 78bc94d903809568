/*
 * Offers the ImagenesEnLibro choices in a combo box. CargarPosicionesImagenesLibro returns two
 * fixed items, Centradas then AlCentro, each labelled from a resource key that ends in the value's
 * name.
 */
using static ClasesGlobalesPNPTool.EspacioProyecto.ConfiguracionLibro;
using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemPosicionesImagenesLibro
{
    public string Text { get; set; }
    public ImagenesEnLibro Value { get; set; }
    public override string ToString()
    {
        // The combo box displays Text, and Value holds the picked placement.
        return Text;
    }
    public ComboboxItemPosicionesImagenesLibro()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = ImagenesEnLibro.Centradas;
    }
    public ComboboxItemPosicionesImagenesLibro(string Texto, ImagenesEnLibro Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    /// <summary>
    /// This list is fixed, so a new ImagenesEnLibro value only appears here if a line is added.
    /// </summary>
    public static ComboboxItemPosicionesImagenesLibro[] CargarPosicionesImagenesLibro()
    {
        return new ComboboxItemPosicionesImagenesLibro[]{
				new ComboboxItemPosicionesImagenesLibro(DevuelveCadenaRecurso("ComboBox_PosicionesImagenesLibro_Centradas"), ImagenesEnLibro.Centradas),
                new ComboboxItemPosicionesImagenesLibro(DevuelveCadenaRecurso("ComboBox_PosicionesImagenesLibro_AlCentro"), ImagenesEnLibro.AlCentro)
            };
    }
}
}
