using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase contenedora de las coordenadas del ratón para el cálculo de la zona a visualizar
    /// </summary>
    public class CoordenadasRaton
    {
        /// <summary>
        /// Coordenada del ratón inicial
        /// </summary>
        public PuntoXY Posicion_inicial { get; set; }
        /// <summary>
        /// Coordenada del ratón final
        /// </summary>
        public PuntoXY Posicion_final { get; set; }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CoordenadasRaton()
        {
            // Both points start as new objects so callers can set their fields without a null
            // check.
            Posicion_inicial = new PuntoXY();
            Posicion_final = new PuntoXY();
        }
    }
}
