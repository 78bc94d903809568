using ClasesGlobalesPNPTool.EspacioPapel;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
    /// <summary>
    /// Elemento del combo de tamaños de papel; ToString devuelve Text y Value guarda el tipo.
    /// </summary>
    public class ComboboxItemTiposPapel
    {
        public string Text { get; set; }
        public Papel.TiposPapel Value { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public ComboboxItemTiposPapel(string Texto, Papel.TiposPapel Valor)
        {
            Text = Texto;
            Value = Valor;
        }

        #region Metodos
        /// <summary>
        /// Todos los tipos en el orden del enumerado, así el índice de cada uno es su valor. Portadas no
        /// cambia la lista: la portada se pone en horizontal con ConfiguracionPortadaLibro.PapelHorizontal.
        /// </summary>
        public static ComboboxItemTiposPapel[] CargarTiposPapel(bool Portadas)
        {
            return Enum.GetValues<Papel.TiposPapel>().Select(Tipo => new ComboboxItemTiposPapel(
                Tipo == Papel.TiposPapel.Personalizado ? FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_Grupo_Personalizado") : Tipo.ToString(), Tipo)).ToArray();
        }
        #endregion
    }
}
