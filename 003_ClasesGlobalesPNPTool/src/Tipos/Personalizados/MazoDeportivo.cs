/*
 * A custom deck with team and player text blocks and a template image path. The constructor sets
 * these to empty values and shows the team data by default, after the base constructor has set up
 * the card list.
 */
using ClasesGlobalesPNPTool.BloqueImagenes;

namespace ClasesGlobalesPNPTool.Tipos.Personalizados;

public class MazoDeportivo : MazoPersonalizado
{

    #region Constructor

    public MazoDeportivo()
    {

        DatosEquipo = new DatosTexto();
        DatosJugador = new DatosTexto();
        RutaImagenPlantilla = string.Empty;
        VisibleDatosEquipo = true;

    }

    public DatosTexto DatosEquipo { get; set; }
    public DatosTexto DatosJugador { get; set; }
    public string RutaImagenPlantilla { get; set; }

    public bool VisibleDatosEquipo { get; set; }

    #endregion Constructor

}
