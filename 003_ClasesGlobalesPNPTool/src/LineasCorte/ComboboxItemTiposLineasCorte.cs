/*
 * Pairs a display label with a cut-line type value, so a list control can show text while the code
 * reads the enum. Two static factories build the full or reduced option arrays, taking most labels
 * from resource strings.
 */
namespace ClasesGlobalesPNPTool.LineasCorte
{

    public class ComboboxItemTiposLineasCorte
    {
        public string Text { get; set; }
        public LineasDeCorte.TiposLineaCorte Value { get; set; }
        /// <summary>
        /// Returning Text makes list controls that call ToString show the label instead of the type
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Default item has an empty label and the Sin_linea value.
        /// </summary>
        public ComboboxItemTiposLineasCorte()
        {
            Text = string.Empty;
            Value = LineasDeCorte.TiposLineaCorte.Sin_linea;
        }

        public ComboboxItemTiposLineasCorte(string Texto, LineasDeCorte.TiposLineaCorte Valor)
        {
            Text = Texto;
            Value = Valor;
        }

        /// <summary>
        /// Builds five options in display order, from Sin_linea to Mezcla. The Mezcla label is the
        /// literal "Mix" rather than a resource lookup.
        /// </summary>
        public static ComboboxItemTiposLineasCorte[] CargarTiposLineasCorte()
        {
            return new ComboboxItemTiposLineasCorte[] {
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_SinLinea"), LineasDeCorte.TiposLineaCorte.Sin_linea),
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_Normal"), LineasDeCorte.TiposLineaCorte.Normal),
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_Cruces"), LineasDeCorte.TiposLineaCorte.Cruz),
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_Completa"), LineasDeCorte.TiposLineaCorte.Completa),
            new ComboboxItemTiposLineasCorte("Mix", LineasDeCorte.TiposLineaCorte.Mezcla)};
        }

        /// <summary>
        /// Reduced set with only Sin_linea and Cruz, both labelled from resources.
        /// </summary>
        public static ComboboxItemTiposLineasCorte[] CargarTiposLineasCorte_Simple()
        {
            return new ComboboxItemTiposLineasCorte[] {
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_SinLinea"), LineasDeCorte.TiposLineaCorte.Sin_linea),
            new ComboboxItemTiposLineasCorte(FuncionesGenerales.DevuelveCadenaRecurso("LineasDeCorte_Cruces"), LineasDeCorte.TiposLineaCorte.Cruz),
            };
        }
    }
}
