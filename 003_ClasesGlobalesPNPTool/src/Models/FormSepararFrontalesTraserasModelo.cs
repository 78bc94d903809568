/*
 * Sorts the files directly inside Destino into "front" and "back" subfolders: a name containing
 * Criterio goes to front, any other name to back. An empty Criterio matches every name. A file
 * already at the target is deleted first. Only files at the top of Destino are listed, so the
 * subfolders' contents are never moved.
 */
namespace ClasesGlobalesPNPTool.Models
{
    public class FormSepararFrontalesTraserasModelo
    {
        public string Destino { get; set; }
        public string Criterio { get; set; }
        public FormSepararFrontalesTraserasModelo() {
            Destino = string.Empty;
            Criterio = string.Empty;
        }

        public void separar()
        {
            string[] Ficheros = Directory.GetFiles(Destino);
            string dir_front = Destino + Path.DirectorySeparatorChar + "front";
            string dir_back = Destino + Path.DirectorySeparatorChar + "back";
            FuncionesGenerales.CreaDirectorio(dir_front);
            FuncionesGenerales.CreaDirectorio(dir_back);
            dir_front += Path.DirectorySeparatorChar;
            dir_back += Path.DirectorySeparatorChar;
            foreach (string file in Ficheros) {
                string Nombre = Path.GetFileName(file);
                string Destino1 = dir_front;
                if (Nombre.Contains(Criterio) == false)
                {
                    Destino1 = dir_back;
                }
                if (File.Exists(Destino1 + Nombre))
                {
                    FuncionesGenerales.BorrarFichero(Destino1 + Nombre);
                }
                FuncionesGenerales.MueveFichero(file, Destino1 + Nombre, false);
            }
        }
    }
}
