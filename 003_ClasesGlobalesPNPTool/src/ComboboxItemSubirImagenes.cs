/*
 * Pairs localized labels with TiposSalidasAnadirImagenes values for the image-upload combo box.
 * CargarTipos_SubirImagenes returns five fixed items with Ask first, which matches the default
 * constructor's value.
 */
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemSubirImagenes
{
    public string Text { get; set; }
    public TiposSalidasAnadirImagenes Value { get; set; }
    public override string ToString()
    {
        // The combo box shows Text; Value carries the chosen mode.
        return Text;
    }
    public ComboboxItemSubirImagenes()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = TiposSalidasAnadirImagenes.Ask;
    }
    public ComboboxItemSubirImagenes(string Texto, TiposSalidasAnadirImagenes Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    /// <summary>
    /// Resource keys reuse the upload form's option texts. The key suffixes 11, N1, 1N and NN map
    /// to F1T1, FNT1, F1TN and FNTN, and the array order is the display order.
    /// </summary>
    public static ComboboxItemSubirImagenes[] CargarTipos_SubirImagenes()
    {
        return new ComboboxItemSubirImagenes[]{
                new ComboboxItemSubirImagenes(DevuelveCadenaRecurso("Form_SubirImagenes_OpcionPreguntar"), TiposSalidasAnadirImagenes.Ask),
                new ComboboxItemSubirImagenes(DevuelveCadenaRecurso("Form_SubirImagenes_RadioButton_11"), TiposSalidasAnadirImagenes.F1T1),
                new ComboboxItemSubirImagenes(DevuelveCadenaRecurso("Form_SubirImagenes_RadioButton_N1"), TiposSalidasAnadirImagenes.FNT1),
                new ComboboxItemSubirImagenes(DevuelveCadenaRecurso("Form_SubirImagenes_RadioButton_1N"), TiposSalidasAnadirImagenes.F1TN),
                new ComboboxItemSubirImagenes(DevuelveCadenaRecurso("Form_SubirImagenes_RadioButton_NN"), TiposSalidasAnadirImagenes.FNTN)
            };
    }
}
}
