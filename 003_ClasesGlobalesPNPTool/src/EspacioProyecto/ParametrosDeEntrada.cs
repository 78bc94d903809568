/*
 * Holds the project's basic input values: a Hay flag, project name, output PDF and image folder,
 * all empty or false by default. Copiar assigns each field from another instance.
 */
namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class ParametrosDeEntrada
    {
        public bool Hay { get; set; }
        public string NombreProyecto { get; set; }
        public string PDFSalida { get; set; }
        public string CarpetaImagenes { get; set; }

        public ParametrosDeEntrada()
        {
            Hay = false;
            NombreProyecto = string.Empty;
            PDFSalida = string.Empty;
            CarpetaImagenes = string.Empty;
        }
        public void Copiar(ParametrosDeEntrada Entrada)
        {
            Hay = Entrada.Hay;
            NombreProyecto = Entrada.NombreProyecto;
            PDFSalida = Entrada.PDFSalida;
            CarpetaImagenes = Entrada.CarpetaImagenes;
        }

    }
}
