/*
 * Builds the fixed list of interface languages and looks entries up by code or by display name.
 * The constructor appends fourteen IdiomaSoportado entries in a set order, and each one loads its
 * flag image from disk. Because the positions are stable, the constant index 4 points at English
 * GB, which serves as the fallback. Each entry also stores the translation version it was last
 * updated for, and EstaActualizadoIdioma compares that with the current constant.
 */
namespace ClasesGlobalesPNPTool.Tipos.Idiomas;

public class IdiomasSoportados
{
    #region Constantes

    /// <summary>
    /// Position of English GB in the constructor's order; reordering the list, or inserting before
    /// it, changes which language is the fallback.
    /// </summary>
    private const int indiceingles = 4;
    /// <summary>
    /// Current translation version. Only entries built with this value count as up to date, which
    /// today means Español and English GB.
    /// </summary>
    private const int UltimaActualizacionIdiomas = 200900;

    #endregion Constantes

    #region Variables publicas

    public IdiomaSoportado[] ListadoIdiomas = Array.Empty<IdiomaSoportado>();

    #endregion Variables publicas

    public IdiomasSoportados()
    {
        IdiomaSoportado NuevoIdioma1 = new IdiomaSoportado("Catala", "cat.png", "cat", "Nuria Vidal", 190000);
        AnadirIdioma(NuevoIdioma1);

        IdiomaSoportado NuevoIdioma2 = new IdiomaSoportado("Deutsch", "de.png", "de", "Hans Weber", 190000);
        AnadirIdioma(NuevoIdioma2);

        IdiomaSoportado NuevoIdioma3 = new IdiomaSoportado("Dutch", "nl.png", "nl", "Pieter Jansen", 190000);
        AnadirIdioma(NuevoIdioma3);

        IdiomaSoportado NuevoIdioma4 = new IdiomaSoportado("Español", "es.png", "es", "Quaravel", UltimaActualizacionIdiomas);
        AnadirIdioma(NuevoIdioma4);

        IdiomaSoportado NuevoIdioma5 = new IdiomaSoportado("English GB", "en.png", "en-GB", "Oliver Grant", UltimaActualizacionIdiomas);
        AnadirIdioma(NuevoIdioma5);

        IdiomaSoportado NuevoIdioma6 = new IdiomaSoportado("English USA", "en_usa.png", "en-US", "Tom Harper / Sam Reed / Leo Cruz / Oliver Grant", 190000);
        AnadirIdioma(NuevoIdioma6);

        IdiomaSoportado NuevoIdioma7 = new IdiomaSoportado("Francais", "fr.png", "fr", "Julien Martin / Claire Dubois / Luc Bernard", 190000);
        AnadirIdioma(NuevoIdioma7);

        IdiomaSoportado NuevoIdioma8 = new IdiomaSoportado("Italiano", "it.png", "it", "Marco Bianchi", 190000);
        AnadirIdioma(NuevoIdioma8);

        IdiomaSoportado NuevoIdioma9 = new IdiomaSoportado("русский", "ru.png", "ru", "Ivan Petrov / Oleg Sokolov", 190000);
        AnadirIdioma(NuevoIdioma9);

        IdiomaSoportado NuevoIdioma10 = new IdiomaSoportado("Português", "pt.png", "pt", "João Costa / Pedro Lima", 200600);
        AnadirIdioma(NuevoIdioma10);

        IdiomaSoportado NuevoIdioma11 = new IdiomaSoportado("Polski", "pl.png", "pl", "Jan Kowal(jank01)", 190000);
        AnadirIdioma(NuevoIdioma11);

        IdiomaSoportado NuevoIdioma12 = new IdiomaSoportado("Tiếng Việt", "vi.png", "vi", "Tran Minh", 190000);
        AnadirIdioma(NuevoIdioma12);

        IdiomaSoportado NuevoIdioma13 = new IdiomaSoportado("Türkçe", "tr.png", "tr", "Emre Kaya / Ali Demir", 190000);
        AnadirIdioma(NuevoIdioma13);

        IdiomaSoportado NuevoIdioma14_ = new IdiomaSoportado("中文", "zh.png", "zh", "李明", 200300);
        AnadirIdioma(NuevoIdioma14_);

    }

    /// <summary>
    /// Each call grows the array by one, copying its contents, and appends the new entry at the
    /// end; duplicates are not checked.
    /// </summary>
    public void AnadirIdioma(IdiomaSoportado Idioma)
    {
        IdiomaSoportado[] TempIdioma = ListadoIdiomas;
        Array.Resize<IdiomaSoportado>(ref TempIdioma, ListadoIdiomas.Length + 1);
        TempIdioma[ListadoIdiomas.Length] = Idioma;
        ListadoIdiomas = TempIdioma;
    }

    /// <summary>
    /// Linear search by ValorIdioma with no bound check. A code not in the list runs past the end
    /// and throws IndexOutOfRangeException, and an empty list throws on the first step.
    /// </summary>
    public int DevuelveIndiceIdioma(IdiomaSoportado Idioma)
    {
        int Contador = -1;

        do
        {
            Contador++;

        } while (ListadoIdiomas[Contador].ValorIdioma != Idioma.ValorIdioma);

        return Contador;

    }

    /// <summary>
    /// Función que nos facilita poder retornar directamente un idioma con la entrada de un texto predefinido
    /// </summary>
    /// <param name="TextoIdioma">variable de tipo texto con los datos del idioma ejemplo es para el castellano, cat para el catalan</param>
    /// <returns>retorna un tipo de Idioma con todos los datos inicializados</returns>
    public IdiomaSoportado DevuelveIdiomaCodigo(string TextoIdioma)
    {
        // Returns the first entry whose code matches exactly (case-sensitive) and otherwise falls
        // back to index 4. For example, "pt" returns Português at index 9, while "PT" returns
        // English GB. An empty list throws.
        int Contador = -1;
        do
        {
            Contador++;

            IdiomaSoportado Temp = ListadoIdiomas[Contador];

            if (Temp.ValorIdioma == TextoIdioma)
            {
                return Temp;
            }

        } while (Contador < (ListadoIdiomas.Length - 1));

        return ListadoIdiomas[indiceingles];

    }

    /// <summary>
    /// Función que nos facilita poder retornar directamente un idioma con la entrada de su nombre
    /// </summary>
    /// <param name="TextoIdioma">variable de tipo texto con el nombre del idioma ejemplo Español o Catala</param>
    /// <returns>retorna un tipo de Idioma con todos los datos inicializados</returns>
    public IdiomaSoportado DevuelveIdiomaNombre(string TextoIdioma)
    {
        // The loop stops on a name match or at the last element, and returns the last element it
        // read either way, so an unknown name yields the final entry (中文) rather than a fallback.
        int Contador = -1;
        IdiomaSoportado IdiomaDevolver;

        do
        {
            Contador++;
            IdiomaDevolver = ListadoIdiomas[Contador];

        } while ((Contador < (ListadoIdiomas.Length - 1)) && (ListadoIdiomas[Contador].NombreIdioma != TextoIdioma));

        return IdiomaDevolver;
    }

    /// <summary>
    /// A language is current when its version is at least the constant; for example, 200600 is
    /// below 200900, so that entry gives false.
    /// </summary>
    public static bool EstaActualizadoIdioma(IdiomaSoportado Idioma)
    {

        if (Idioma.UltimaVActualizada < UltimaActualizacionIdiomas)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

}
