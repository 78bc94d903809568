/*
 * Pairs localized page-number position labels with PosicionNumeroPagina values for a combo box.
 * CargarPosicionesHoja returns three fixed items in display order.
 */
using static ClasesGlobalesPNPTool.EspacioProyecto.EncabezadoPie;
using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemPosicionNumeroHoja
{
    public string Text { get; set; }
    public PosicionNumeroPagina Value { get; set; }
    public override string ToString()
    {
        // The combo box shows Text; Value is what gets stored.
        return Text;
    }
    public ComboboxItemPosicionNumeroHoja()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = PosicionNumeroPagina.Centro;
    }
    public ComboboxItemPosicionNumeroHoja(string Texto, PosicionNumeroPagina Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    /// <summary>
    /// The label keys and the values use different words. The "Interior" label stores Izquierda,
    /// "Centrado" stores Centro and "Exterior" stores Derecha, so changing one side means keeping
    /// this mapping.
    /// </summary>
    public static ComboboxItemPosicionNumeroHoja[] CargarPosicionesHoja()
    {
        return new ComboboxItemPosicionNumeroHoja[]{
                new ComboboxItemPosicionNumeroHoja(DevuelveCadenaRecurso("PosicionNumeroPaginaProyecto_Interior"), PosicionNumeroPagina.Izquierda),
                new ComboboxItemPosicionNumeroHoja(DevuelveCadenaRecurso("PosicionNumeroPaginaProyecto_Centrado"), PosicionNumeroPagina.Centro),
                new ComboboxItemPosicionNumeroHoja(DevuelveCadenaRecurso("PosicionNumeroPaginaProyecto_Exterior"), PosicionNumeroPagina.Derecha)
            };
    }
}
}
