namespace ClasesGlobalesPNPTool.EspacioCarta
{
    /// <summary>
    /// Clase con la información necesaria para representar una carta
    /// </summary>
    public class Carta
    {
        /// <summary>
        /// Cara trasera. Contiene todas las propiedades para describir la cara de la carta
        /// </summary>
        public CaraDeCarta CaraTrasera { get; set; }
        /// <summary>
        /// Cara frontal. Contiene todas las propiedades para describir la cara de la carta
        /// </summary>
        public CaraDeCarta CaraFrontal { get; set; }
        /// <summary>
        /// Número de copias a imprimir de esta carta.
        /// </summary>
        public int NumerodeCopias { get; set; }
        /// <summary>
        /// Marca de Selección
        /// </summary>
        public bool Seleccionada { get; set; }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Carta()
        {
            NumerodeCopias = default;

            CaraFrontal = new CaraDeCarta();
            CaraTrasera = new CaraDeCarta();

            Seleccionada = false;
        }
        /// <summary>
        /// Método que copia una carta a la actual
        /// </summary>
        /// <param name="Cartaorigen">Carta a copiar</param>
        public void Copiar(Carta Cartaorigen)
        {
            // Copies into the existing faces instead of sharing the source objects, so later edits
            // to the source do not alter this card.
            CaraFrontal.Copiar(Cartaorigen.CaraFrontal);

            CaraTrasera.Copiar(Cartaorigen.CaraTrasera);

            NumerodeCopias = Cartaorigen.NumerodeCopias;

            Seleccionada = Cartaorigen.Seleccionada;
        }
        /// <summary>
        /// Crea una carta dadas las características de las imágenes
        /// </summary>
        /// <param name="RutaFrontal">Ruta a la imágen frontal</param>
        /// <param name="TipoFrontal">Tipo de imágen frontal</param>
        /// <param name="RutaTrasera">Ruta a la imágen trasera</param>
        /// <param name="TipoTrasera">Tipo de imágen trasera</param>
        public void CartaDesdeArchivos(string RutaFrontal, ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes TipoFrontal, string RutaTrasera, ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes TipoTrasera)
        {
            // Only a normal image reads its properties from the file; any other type keeps the
            // existing face and only has its type and kind overwritten below.
            if (TipoFrontal == ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.normal)
            {
                CaraFrontal = Imagenes.ImagenesGeneral.ObtenerPropiedadesImagen(RutaFrontal);
            }
            // The face kind is set after the possible replacement so the face built from the file
            // is also tagged.
            CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
            CaraFrontal.TipoImagen = TipoFrontal;
            
            if (TipoTrasera == ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.normal)
            {
                CaraTrasera = Imagenes.ImagenesGeneral.ObtenerPropiedadesImagen(RutaTrasera);
            }
            CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
            CaraTrasera.TipoImagen = TipoTrasera;

            // Tested after the front face is assigned, so the copy count is read from the front
            // file only when it is a normal image; any other front type gets exactly one copy.
            if (CaraFrontal.TipoImagen == ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.normal)
            {
                NumerodeCopias = Imagenes.ImagenesGeneral.DevuelveNumeroCopias(RutaFrontal);
            }
            else
            {
                NumerodeCopias = 1;
            }
        }
    }
}
