/*
 * Holds book-layout settings: the perforation marks, how images sit in the book and which side the
 * spine goes on. It provides defaults, a copy and a comparison.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class ConfiguracionLibro
    {
        public enum ImagenesEnLibro
        {
            Centradas,
            AlCentro
        }
        public MarcasDePerforacion MarcasPerforacion { get; set; }
        public ImagenesEnLibro ImagenEnLibro { get; set; }
        public ConfiguracionPortadaLibro.TiposLomoLibro LomoLibro { get; set; }

        /// <summary>
        /// Defaults are centred images and a spine on the left.
        /// </summary>
        public ConfiguracionLibro()
        {

            MarcasPerforacion = new MarcasDePerforacion();
            ImagenEnLibro = ImagenesEnLibro.Centradas;
            LomoLibro = ConfiguracionPortadaLibro.TiposLomoLibro.Izquierda;
        }
        /// <summary>
        /// Perforation marks are copied into the existing MarcasPerforacion object, while the two
        /// enum values are assigned directly.
        /// </summary>
        public void Copiar(ConfiguracionLibro ConfiguracionEntrada)
        {

            MarcasPerforacion.Copiar(ConfiguracionEntrada.MarcasPerforacion);
            ImagenEnLibro = ConfiguracionEntrada.ImagenEnLibro;
            LomoLibro = ConfiguracionEntrada.LomoLibro;


        }
        /// <summary>
        /// Returns false at the first field that differs, and true only when all three match.
        /// </summary>
        public bool EsIgual(ConfiguracionLibro ConfiguracionEntrada)
        {
            bool eigual = true;

            if (!MarcasPerforacion.EsIgual(ConfiguracionEntrada.MarcasPerforacion)) return false;
            MarcasPerforacion.Copiar(ConfiguracionEntrada.MarcasPerforacion);
            if (ImagenEnLibro != ConfiguracionEntrada.ImagenEnLibro) return false;
            if (LomoLibro != ConfiguracionEntrada.LomoLibro) return false;
            return eigual;
        }

    }
}
