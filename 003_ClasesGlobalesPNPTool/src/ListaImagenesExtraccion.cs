/*
 * Plain record of an image hash, a copy count and a file extension, starting as empty strings and
 * zero copies.
 */
using ClasesGlobalesPNPTool;

namespace ClasesGlobalesPNPTool
{
    public class ListaImagenesExtraccion
    {
        public string Hash { get; set; }
        public int copias { get; set; }
        public string extension { get; set; }

        public ListaImagenesExtraccion()
        {
            Hash = string.Empty;
            copias = 0;
            extension = string.Empty;
        }
    }
}
