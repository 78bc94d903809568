/*
 * Holds the project type and the group and subgroup chosen for it, defaulting to a card project in
 * the card group with subgroup 0. Copiar assigns each field from another instance, and there is no
 * comparison method.
 */
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{

    public class GrupoProyecto
    {
        public TiposProyectos TipoProyecto { get; set; }
        public GruposConfiguracion IndiceComboGrupo { get; set; }
        public int IndiceComboSubgrupo { get; set; }

        public GrupoProyecto()
        {
            TipoProyecto = TiposProyectos.Carta;
            IndiceComboGrupo = GruposConfiguracion.Cartas;
            IndiceComboSubgrupo = 0;
        }
        public void Copiar(GrupoProyecto GrupoEntrada)
        {
            TipoProyecto = GrupoEntrada.TipoProyecto;
            IndiceComboGrupo = GrupoEntrada.IndiceComboGrupo;
            IndiceComboSubgrupo = GrupoEntrada.IndiceComboSubgrupo;
        }

    }
}
