/*
 * Builds, once in the static constructor, the table of supported image extensions and a
 * file-dialog filter string made from it. The first CuantasExtensiones rows each get their own
 * filter entry. The two extra rows, .jpeg and .tiff, appear only in the combined "All Graphics
 * Types" entry.
 */
using System.Text;
namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase que define los tipos de imágenes soportadas
    /// </summary>
    public static class ImagenesSoportadas
    {
        /// <summary>
        /// Each row holds a display name at [r,0] and a dotted extension at [r,1]; rows 6 and 7
        /// reuse the names JPG and TIF for their alternative spellings.
        /// </summary>
        public static readonly string[,] ListadoExtensionesImagenes;
        /// <summary>
        /// Cadena que incluye todos los tipos.
        /// </summary>
        public static readonly string Todos_tipos_imagenes;
        /// <summary>
        /// Cuantos Tipos de normales tipos soportamos
        /// </summary>
        public static readonly int CuantasExtensiones;
        /// <summary>
        /// Cuantos Tipos de normales tipos soportamos incluyendo el All file
        /// </summary>
        public static readonly int CuantasExtensiones_Extendidas;
        static ImagenesSoportadas()
        {
            //Soporto 6 extensiones
            CuantasExtensiones = 6;
            // The +2 covers the .jpeg and .tiff rows that have no filter entry of their own.
            CuantasExtensiones_Extendidas = CuantasExtensiones + 2;
            //La cadena que definirá todas las extensines
            var Todos_tipos_generales = new StringBuilder("All Graphics Types|");
            ListadoExtensionesImagenes = new string[CuantasExtensiones_Extendidas, 2];
            ListadoExtensionesImagenes[0, 0] = "BMP";
            ListadoExtensionesImagenes[0, 1] = ".bmp";
            ListadoExtensionesImagenes[1, 0] = "JPG";
            ListadoExtensionesImagenes[1, 1] = ".jpg";
            ListadoExtensionesImagenes[2, 0] = "PNG";
            ListadoExtensionesImagenes[2, 1] = ".png";
            ListadoExtensionesImagenes[3, 0] = "TIF";
            ListadoExtensionesImagenes[3, 1] = ".tif";
            ListadoExtensionesImagenes[4, 0] = "WEBP";
            ListadoExtensionesImagenes[4, 1] = ".webp";
            ListadoExtensionesImagenes[5, 0] = "AVIF";
            ListadoExtensionesImagenes[5, 1] = ".avif";
            ListadoExtensionesImagenes[6, 0] = "JPG";
            ListadoExtensionesImagenes[6, 1] = ".jpeg";
            ListadoExtensionesImagenes[7, 0] = "TIF";
            ListadoExtensionesImagenes[7, 1] = ".tiff";
            //
            Todos_tipos_imagenes = string.Empty;
            // Every row adds to the combined pattern, but only rows below CuantasExtensiones get a
            // separate "NAME|*.ext" pair.
            for (int j = 0; j < CuantasExtensiones_Extendidas; j++)
            {
                if (j < CuantasExtensiones)
                {
                    if (j > 0)
                    {
                        Todos_tipos_imagenes += "|";
                    }
                    Todos_tipos_imagenes = Todos_tipos_imagenes + ListadoExtensionesImagenes[j, 0] + "|*" + ListadoExtensionesImagenes[j, 1];
                }
                _ = Todos_tipos_generales.Append("*" + ListadoExtensionesImagenes[j, 1] + ";");
            }
            // [..^1] drops the last ';'. The result is "BMP|*.bmp|…|AVIF|*.avif|All Graphics
            // Types|*.bmp;…;*.tiff|All files(*.*)|*.*".
            Todos_tipos_imagenes = Todos_tipos_imagenes + "|" + Todos_tipos_generales.ToString()[..^1] + "|All files(*.*)|*.*";
        }
    }
}
