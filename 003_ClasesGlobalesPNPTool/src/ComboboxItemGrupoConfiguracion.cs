/*
 * Pairs a localized label with a GruposConfiguracion value for a combo box.
 * CargarTiposConfiguracion returns a fixed list of 11 items whose array order is the order shown.
 */
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemGrupoConfiguracion
{
    public string Text { get; set; }
    public GruposConfiguracion Value { get; set; }
    /// <summary>
    /// The combo box displays Text; Value holds the group that was picked.
    /// </summary>
    public override string ToString()
    {
        return Text;
    }
    public ComboboxItemGrupoConfiguracion()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = GruposConfiguracion.Cartas;
    }
    public ComboboxItemGrupoConfiguracion(string Texto, GruposConfiguracion Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    /// <summary>
    /// The first six labels come from "ComboBox_Grupo_" plus the enum name, such as
    /// "ComboBox_Grupo_Cartas", so renaming those members changes the resource key read. The next
    /// two use fixed keys that do not follow the enum names. Dice7Pixel gets a literal label with
    /// no resource lookup. EstilosAvanzados reuses a menu resource key. Adding a group means adding
    /// a line here, because the list is not built from the enum.
    /// </summary>
    public static ComboboxItemGrupoConfiguracion[] CargarTiposConfiguracion()
    {
        return new ComboboxItemGrupoConfiguracion[]{
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Cartas.ToString()), GruposConfiguracion.Cartas),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Libros.ToString()), GruposConfiguracion.Libros),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Tokens.ToString()), GruposConfiguracion.Tokens),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Personalizado.ToString()), GruposConfiguracion.Personalizado),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Tabletop.ToString()), GruposConfiguracion.Tabletop),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_"+GruposConfiguracion.Fenlarix.ToString()), GruposConfiguracion.Fenlarix),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_Estilos_Personalizados"), GruposConfiguracion.EstilosPersonalizados),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_Dados"), GruposConfiguracion.Dados),
                new ComboboxItemGrupoConfiguracion("Dice - Seven Pixels", GruposConfiguracion.Dice7Pixel),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ComboBox_Grupo_BarajaEspanola"), GruposConfiguracion.BarajaEspanola),
                new ComboboxItemGrupoConfiguracion(DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_PlantillasAvanzadas_Small"), GruposConfiguracion.EstilosAvanzados)
            };
    }
}
}
