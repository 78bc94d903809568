/*
 * Builds the entries shown in a configuration sub-group combobox, each pairing display text with a
 * template file name and a project type. DevuelveListadoSubGrupos picks a private builder by
 * configuration group. Most builders return fixed arrays whose texts partly come from resource
 * strings. The advanced and custom-style builders read a directory each time they are called.
 * DevuelveIndiceSeleccion maps a stored value back to a row, and DevuelveFicheroConfiguracion maps
 * an index to one of the four shared template names declared below.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.ComboboxItems;

/// <summary>
/// Clase para generar objetos seleccionables de un ComboBox.
/// </summary>
public class ComboboxItemSubGrupoConfiguracion
{
    /// <summary>
    /// These four names are shared by the list builders and DevuelveFicheroConfiguracion, so
    /// renaming one changes both the combobox entry and the fallback file name returned for its
    /// index.
    /// </summary>
    private static readonly string PlantillaCartaStandar = "Cartas_Standar.pnps";
    private static readonly string PlantillaFenlarix = "FenlarixA4.pnps";
    private static readonly string PlantillaLibro = "Papel_A4280.pnps";
    private static readonly string PlantillaTokens = "Tokens_15.pnps";


    /// <summary>
    /// Obtiene o establece el texto de lo que mostrará un combox item.
    /// </summary>
    /// <value>The texto.</value>
    public string Text { get; set; }

    /// <summary>
    /// Obtiene o establece el valor asociado.
    /// </summary>
    /// <value>El valor.</value>
    public string Value { get; set; }

    /// <summary>
    /// Obtiene o establece el Tipo de Proyecto asociado.
    /// </summary>
    /// <value>Tipo de Proyecto.</value>
    public TiposGenerales.TiposProyectos Proyecto { get; set; }

    /// <summary>
    /// Devuelve un <see cref="T:System.String"></see> que representa el SGC actual.
    /// </summary>
    /// <returns>Una cadena que es la representación de este <see cref="T:System.Object"></see>.</returns>
    public override string ToString()
    { return Text; }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemSubGrupoConfiguracion"/>.
    /// </summary>
    public ComboboxItemSubGrupoConfiguracion()
    {
        // Default item: empty text and value, with the card project type.
        Text = string.Empty;
        Value = string.Empty;
        Proyecto = TiposGenerales.TiposProyectos.Carta;
    }

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ComboboxItemSubGrupoConfiguracion"/>.
    /// </summary>
    /// <param name="Texto">El texto.</param>
    /// <param name="Valor">El valor asociado.</param>
    /// <param name="ProyectoEntrada">The proyecto entrada.</param>
    public ComboboxItemSubGrupoConfiguracion(string Texto, string Valor, TiposGenerales.TiposProyectos ProyectoEntrada)
    {
        Text = Texto;
        Value = Valor;

        // Proyecto lets entries of the same group lead to different project kinds. For example,
        // the Libros list mixes Libro, Libreto, Pocketmod and Pocketfold.
        Proyecto = ProyectoEntrada;
    }

    #region Metodos

    /// <summary>
    /// Devuelve el listado de sub grupos de configuracion para cargar en un combobox.
    /// </summary>
    /// <param name="ConfiguracionEntrada"></param>
    /// <returns></returns>
    public static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoSubGrupos(TiposGenerales.GruposConfiguracion ConfiguracionEntrada)
    {
        // Fallback for a group the switch does not handle: an array of length one whose single
        // slot is left null, not an empty array.
        var Listado = new ComboboxItemSubGrupoConfiguracion[1];

        // Each call runs a builder again, so resource texts and directory contents are read fresh
        // every time rather than cached.
        return ConfiguracionEntrada switch
        {
            TiposGenerales.GruposConfiguracion.Cartas => DevuelveListadoCartas(),
            TiposGenerales.GruposConfiguracion.Libros => DevuelveListadoLibros(),
            TiposGenerales.GruposConfiguracion.Tokens => DevuelveListadoTokens(),
            TiposGenerales.GruposConfiguracion.Tabletop => DevuelveListadoTabletop(),
            TiposGenerales.GruposConfiguracion.Fenlarix => DevuelveListadoFenlarix(),
            TiposGenerales.GruposConfiguracion.EstilosPersonalizados => DevuelveListadoPersonalizados(),
            TiposGenerales.GruposConfiguracion.Dados => DevuelveListadoDados(),
            TiposGenerales.GruposConfiguracion.Dice7Pixel => DevuelveListadoDice7Pixel(),
            TiposGenerales.GruposConfiguracion.EstilosAvanzados => DevuelveListadoAvanzados(),
            TiposGenerales.GruposConfiguracion.BarajaEspanola => DevuelveListadoBarajaEspanola(),
            _ => Listado,
        };
    }

    /// <summary>
    /// Devuelve el listado de proyectos avanzados disponibles para rellenar el combobox.
    /// </summary>
    /// <returns>Combobox Item.</returns>
    public static ComboboxItem_StringString[] DevuelveListadoAvanzados_SS()
    {
        // Only files ending in .pnpa directly inside the advanced-styles folder are listed,
        // because GetFiles searches the top directory only by default. Entries follow the order
        // GetFiles returns. A missing folder makes the call throw.
        var Ficheros = Directory.GetFiles(ConfiguracionPrograma.RutaArchivosEstilosAvanzados, "*.pnpa");

        var Listado = new ComboboxItem_StringString[Ficheros.Length];

        for (var i = 0; i < Ficheros.Length; i++)
        {
            // A new template object is created for each file and filled through the ref parameter.
            // The result of AbrirPlantillaAvanzada is discarded, so an entry is added for every
            // file whatever that call returns.
            var Plantilla = new PlantillaAvanzada();
            _ = FicherosXML.AbrirPlantillaAvanzada(Ficheros[i], ref Plantilla);

            // The shown text is the template's Nombre and the stored value is its Ruta, so the
            // value here is a path rather than a bare file name.
            Listado[i] = new ComboboxItem_StringString(Plantilla.Nombre, Plantilla.Ruta);
        }

        return Listado;
    }

    /// <summary>
    /// Devuelve el listado de proyectos avanzados disponibles para rellenar el combobox.
    /// </summary>
    /// <returns>Combobox Item.</returns>
    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoAvanzados()
    {
        // Reuses the advanced string/string list and only reshapes it, so both lists always have
        // the same length and order.
        var Temporal = DevuelveListadoAvanzados_SS();
        var Listado = new ComboboxItemSubGrupoConfiguracion[Temporal.Length];

        for (var i = 0; i < Temporal.Length; i++)
        {
            // Every advanced entry is given the card project type.
            Listado[i] = new ComboboxItemSubGrupoConfiguracion(Temporal[i].Text, Temporal[i].Value, TiposGenerales.TiposProyectos.Carta);
        }

        return Listado;
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoCartas()
    {
        // Ten fixed entries. The first uses the shared standard template. The last points to the
        // same file as the first Spanish-deck entry, but here it carries the card project type
        // instead of BarajaEspanola.
        return new ComboboxItemSubGrupoConfiguracion[10]
        {
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_estandar"),PlantillaCartaStandar,TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion("Euro 59x92","Cartas_Euro.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Mini_USA"),"Cartas_MiniUsa.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Mini_Euro"),"Cartas_MiniEuro.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Tarot_120"),"Cartas_Tarot.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Cuadrada_70"),"Cartas_70.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Cuadrada_80"),"Cartas_80.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Gutterfold"),"Cartas_Gutterfold.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("standard_usa"),"Cartas_StandarUsa.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Baraja_Española"), "Cartas_Espanola.pnps",TiposGenerales.TiposProyectos.Carta)
        };
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoBarajaEspanola()
    {
        // Three entries, all typed BarajaEspanola, including the poker masked one. The first
        // shares its file with the last entry of the card list.
        return new ComboboxItemSubGrupoConfiguracion[3]
        {
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Baraja_Española"), "Cartas_Espanola.pnps",TiposGenerales.TiposProyectos.BarajaEspanola),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Baraja_Española_Mascara"),"Cartas_Espanola_Personalizado.pnps",TiposGenerales.TiposProyectos.BarajaEspanola),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Carta_Baraja_poker_Mascara"), "Cartas_Poker_Personalizado.pnps",TiposGenerales.TiposProyectos.BarajaEspanola)
        };
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoLibros()
    {
        // Six entries. The two plain paper sizes use literal, untranslated labels and the Libro
        // type. The rest take Libreto, Pocketmod or Pocketfold.
        return new ComboboxItemSubGrupoConfiguracion[6]
        {
            new ComboboxItemSubGrupoConfiguracion("A4 280x200 1x1",PlantillaLibro,TiposGenerales.TiposProyectos.Libro),
            new ComboboxItemSubGrupoConfiguracion("A5 200x140 1x1","Papel_A5200.pnps",TiposGenerales.TiposProyectos.Libro),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Acabado_Libreto_A5_en_A4"),"Papel_LibretoA5.pnps",TiposGenerales.TiposProyectos.Libreto),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Acabado_Libreto_A4_en_A3"),"Papel_LibretoA4.pnps",TiposGenerales.TiposProyectos.Libreto),
            new ComboboxItemSubGrupoConfiguracion("Pocketmod","Papel_Pocketmod.pnps",TiposGenerales.TiposProyectos.Pocketmod),
            new ComboboxItemSubGrupoConfiguracion("Pocketfold","Papel_Pocketfold.pnps",TiposGenerales.TiposProyectos.Pocketfold)
        };
    }

    /// <summary>
    /// Token sizes use the card project type. The first entry uses the shared tokens template that
    /// DevuelveFicheroConfiguracion returns for index 3.
    /// </summary>
    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoTokens()
    {
        return new ComboboxItemSubGrupoConfiguracion[3]
        {
            new ComboboxItemSubGrupoConfiguracion("A4 15x15 12x18",PlantillaTokens,TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion("A4 20x20 10x14","Tokens_20.pnps",TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion("A4 25x25 8x11","Tokens_25.pnps",TiposGenerales.TiposProyectos.Carta)
        };
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoTabletop()
    {
        // A single entry with an empty value, so this group has no template file name to look up.
        return new ComboboxItemSubGrupoConfiguracion[1]
        { new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Imagen"),string.Empty , TiposGenerales.TiposProyectos.Tabletop) };
    }

    /// <summary>
    /// The first entry uses the shared Fenlarix template, the one returned for index 1.
    /// </summary>
    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoFenlarix()
    {
        return new ComboboxItemSubGrupoConfiguracion[2]
        {
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Fenlarix_Carta_Estandard"),PlantillaFenlarix,TiposGenerales.TiposProyectos.Carta),
            new ComboboxItemSubGrupoConfiguracion(FuncionesGenerales.DevuelveCadenaRecurso("Fenlarix_Carta_Glasofonada"),"FenlarixGlasofonado.pnps",TiposGenerales.TiposProyectos.Carta)
        };
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoPersonalizados()
    {
        // No search pattern is given, so every file in the custom-styles folder becomes an entry
        // whatever its extension.
        var Ficheros = Directory.GetFiles(ConfiguracionPrograma.RutaArchivosEstilosPersonalizados);

        var I = 0;
        // The array is sized to the file count, so an empty folder yields an empty array rather
        // than the fallback with a null slot.
        var Listado = new ComboboxItemSubGrupoConfiguracion[Ficheros.Length];

        foreach (string Currentfile in Ficheros)
        {
            // Text drops the extension while the value keeps it. For example, a file at a path
            // ending in Mi_Estilo.pnps becomes text Mi_Estilo and value Mi_Estilo.pnps, and its
            // type is card.
            Listado[I] = new ComboboxItemSubGrupoConfiguracion(Path.GetFileNameWithoutExtension(Currentfile), Path.GetFileName(Currentfile), TiposGenerales.TiposProyectos.Carta);
            I++;
        }

        return Listado;
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoDados()
    {
        // The only die entry here has a template file and the card type. It is separate from the
        // D6 in the Dice7Pixel list, which has no file.
        return new ComboboxItemSubGrupoConfiguracion[1]
        { new ComboboxItemSubGrupoConfiguracion("D6","D6.pnps",TiposGenerales.TiposProyectos.Carta) };
    }

    private static ComboboxItemSubGrupoConfiguracion[] DevuelveListadoDice7Pixel()
    {
        // All twelve entries have an empty value, so values are not distinct here. Looking up an
        // empty string with DevuelveIndiceSeleccion on this list returns 11, the last row.
        return new ComboboxItemSubGrupoConfiguracion[] {
            new ComboboxItemSubGrupoConfiguracion("D2",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D2 Flat",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D3",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D4",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D6",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D8",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D10",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D12",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D16",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D20",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D24",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel),
            new ComboboxItemSubGrupoConfiguracion("D30",string.Empty,TiposGenerales.TiposProyectos.Dice7Pixel)
        };
    }

    /// <summary>
    /// Devuelve el número de fila en el que está seleccionado el valor para subgrupo
    /// </summary>
    /// <param name="ComboEntrada"></param>
    /// <param name="Valor"></param>
    /// <returns></returns>
    public static int DevuelveIndiceSeleccion(System.Windows.Controls.ItemCollection ComboEntrada, string Valor)
    {
        // Both counters start at -1, so an empty collection, or one with no matching value,
        // returns -1.
        var Contador = -1;
        var Resultado = -1;

        // Each item is cast to this class, so a collection holding items of another type throws
        // during the loop.
        foreach (ComboboxItemSubGrupoConfiguracion item in ComboEntrada)
        {
            Contador++;

            // The comparison is exact and case-sensitive. The loop has no break, so with duplicate
            // values the last match wins.
            if (item.Value == Valor)
            {
                Resultado = Contador;
            }
        }

        return Resultado;
    }

    /// <summary>
    /// Nombre del fichero que se utilizará cuando el usuario carga una nueva configuracion que por ejemplo estilo no tenga
    /// </summary>
    /// <param name="IndicePlantillaNuevo">Indice Plantilla Nuevo.</param>
    /// <returns>ficheroplantilla.</returns>
    public static string DevuelveFicheroConfiguracion(int IndicePlantillaNuevo)
    {
        // Index 0 and 4 both give the standard card template, 1 Fenlarix, 2 book, 3 tokens; any
        // other index gives an empty name.
        return IndicePlantillaNuevo switch
        {
            0 or 4 => PlantillaCartaStandar,
            1 => PlantillaFenlarix,
            2 => PlantillaLibro,
            3 => PlantillaTokens,
            _ => string.Empty,
        };
    }
    #endregion
}
