/*
 * Ties a project together: the deck, the configuration, the advanced template and a change flag,
 * all created by the constructor.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.ConfiguracionesViejas;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class Proyecto
    {
        public Mazo ElMazo;
        public ConfiguracionProyectoVActual Configuracion;
        public PlantillaAvanzada PlantillAvanzada;
        public bool ProyectoHaCambiado;


        public Proyecto()
        {
            ElMazo = new Mazo();
            Configuracion = new ConfiguracionProyectoVActual();
            PlantillAvanzada = new PlantillaAvanzada();
            ProyectoHaCambiado = false;
        }

        /// <summary>
        /// Only the configuration and the template are taken from ProyectoEntrada, while ElMazo and
        /// ProyectoHaCambiado keep their current values. The template becomes the object returned
        /// by calling Copiar on the input's PlantillAvanzada.
        /// </summary>
        public void Copiar(Proyecto ProyectoEntrada)
        {
            Configuracion.Copiar(ProyectoEntrada.Configuracion);
            PlantillAvanzada = ProyectoEntrada.PlantillAvanzada.Copiar();
        }

    }
}
