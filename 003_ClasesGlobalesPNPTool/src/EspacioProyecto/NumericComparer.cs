namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    /// <summary>
    /// Orden natural de nombres de fichero: los grupos de cifras se comparan por su valor ("2" antes que
    /// "10") y el resto sin distinguir mayúsculas; si empatan, decide el orden ordinal.
    /// </summary>
    public class NumericComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int i = 0, j = 0, Resultado;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int InicioX = i, InicioY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    // Sin ceros a la izquierda, el número con más cifras es el mayor.
                    string NumeroX = x[InicioX..i].TrimStart('0'), NumeroY = y[InicioY..j].TrimStart('0');
                    Resultado = NumeroX.Length != NumeroY.Length ? NumeroX.Length.CompareTo(NumeroY.Length) : string.CompareOrdinal(NumeroX, NumeroY);
                }
                else
                {
                    Resultado = char.ToUpperInvariant(x[i++]).CompareTo(char.ToUpperInvariant(y[j++]));
                }
                if (Resultado != 0) return Resultado;
            }
            Resultado = (x.Length - i).CompareTo(y.Length - j);
            return Resultado != 0 ? Resultado : string.CompareOrdinal(x, y);
        }
    }
}
