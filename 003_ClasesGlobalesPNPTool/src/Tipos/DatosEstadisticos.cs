using ClasesGlobalesPNPTool.EspacioCarta;
using System.Text;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase contenedora de los datos estadísticos de los tamaños de las cartas. Esta clase se encargará de calcular una serie de valores útiles
    /// </summary>
    public class DatosEstadisticos
    {
        /// <summary>
        /// Tamaño medio de las cartas
        /// </summary>
        public PuntosXY.PuntoXUnit Media { get; set; }
        /// <summary>
        /// Mediana de los datos de las cartas
        /// </summary>
        public PuntosXY.PuntoXUnit Mediana { get; set; }
        /// <summary>
        /// Valor máximo del tamaño. Puede que sea un valor que no exista
        /// </summary>
        public PuntosXY.PuntoXUnit Est_Max { get; set; }
        /// <summary>
        /// Valor mínimo del tamaño. Puede que sea un valor que no exista
        /// </summary>
        public PuntosXY.PuntoXUnit Est_Min { get; set; }
        /// <summary>
        /// Valor que indica si estos datos ya están inicializados
        /// </summary>
        private bool Inicializada;
        /// <summary>
        /// Número de datos que simater para la media. Se usará para agregar, no para devolver
        /// </summary>
        private int NumeroDatosMedia;
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public DatosEstadisticos()
        {
            Media = new PuntosXY.PuntoXUnit();
            Mediana = new PuntosXY.PuntoXUnit();
            Est_Max = new PuntosXY.PuntoXUnit();
            Est_Min = new PuntosXY.PuntoXUnit();
            Inicializada = false;
            NumeroDatosMedia = default;
        }
        /// <summary>
        /// Hasta que no se haya llamado a este método las variables Media y Mediana no serán fiable
        /// </summary>
        /// <param name="Valor">Tamaño de la carta</param>
        private void ModificaMedia(PuntosXY.PuntoXUnit Valor)
        {
            // Running mean: for a second value of 10 mm after a mean of 6 mm, the mean becomes
            // (6*1+10)/2 = 8 mm, with no stored sum.
            NumeroDatosMedia++;
            //La fórmula sería Media=(Media*(Número-1)+valor)/Número.
            Media.X = XUnit.FromMillimeter((Media.X.Millimeter * (NumeroDatosMedia - 1) + Valor.X.Millimeter) / NumeroDatosMedia);
            Media.Y = XUnit.FromMillimeter((Media.Y.Millimeter * (NumeroDatosMedia - 1) + Valor.Y.Millimeter) / NumeroDatosMedia);
        }
        /// <summary>
        /// Determina el MAx y el Min desde una media no inicializada
        /// </summary>
        /// <param name="Tamano">Tamaño de la carta</param>
        private void DeterminaMaxMinNoInicializada(PuntosXY.PuntoXUnit Tamano)
        {
            Est_Max.X = Tamano.X;
            Est_Max.Y = Tamano.Y;
            Est_Min.X = Tamano.X;
            Est_Min.Y = Tamano.Y;
            Inicializada = true;
        }
        /// <summary>
        /// Determina el MAx y el Min desde una media inicializada en X
        /// </summary>
        /// <param name="Tamano">Tamaño de la carta</param>
        private void DeterminaMaxMinInicializadaX(PuntosXY.PuntoXUnit Tamano)
        {
            // Zero or negative sizes are ignored for max and min once initialized, but the very
            // first size is taken as is, even if zero.
            if (Tamano.X > 0)
            {
                if (Tamano.X > Est_Max.X)
                {
                    Est_Max.X = Tamano.X;
                }
                if (Tamano.X < Est_Min.X)
                {
                    Est_Min.X = Tamano.X;
                }
            }
        }
        /// <summary>
        /// Determina el MAx y el Min desde una media inicializada en Y
        /// </summary>
        /// <param name="Tamano">Tamaño de la carta</param>
        private void DeterminaMaxMinInicializadaY(PuntosXY.PuntoXUnit Tamano)
        {
            if (Tamano.Y > 0)
            {
                if (Tamano.Y > Est_Max.Y)
                {
                    Est_Max.Y = Tamano.Y;
                }
                if (Tamano.Y < Est_Min.Y)
                {
                    Est_Min.Y = Tamano.Y;
                }
            }
        }
        /// <summary>
        /// Determina la Máx y la Min misma de la carta a partir de su tamaño. No fiable antes de llamar al método
        /// </summary>
        /// <param name="Tamano">Tamaño de la carta</param>
        private void DeterminaMaxMin(PuntosXY.PuntoXUnit Tamano)
        {
            // The first size seeds both maximum and minimum so later comparisons have a starting
            // value.
            if (!Inicializada)
            {
                DeterminaMaxMinNoInicializada(Tamano);
            }
            else
            {
                DeterminaMaxMinInicializadaX(Tamano);
                DeterminaMaxMinInicializadaY(Tamano);
            }
        }
        /// <summary>
        /// Recalcula los datos estadísticos dada una baraja y una serie de parámetros
        /// </summary>
        /// <param name="ElMazo">Mazo de entrada en forma de baraja y modificable</param>
        /// <param name="ImagenTraseraDiferente">Parámetro que determina si se incluye la trasera para el cálculo. Es decir, el imágen a imágen diferente o a misma imágen</param>
        public void ActualizaDatosEstadisticos(Mazo ElMazo, ImagenesTraseras ImagenTraseraDiferente)
        {
            // With different backs, each back also counts towards mean, max, min and median,
            // doubling the sample.
            bool ImagenTraserasDiferentes = false;
            if (ImagenTraseraDiferente == ImagenesTraseras.TraseraDiferente)
            {
                ImagenTraserasDiferentes = true;
            }
            //
            int observaciones = ElMazo.Cartas.Length;
            // An empty deck leaves every statistic unchanged, including values from an earlier
            // call.
            if (observaciones > 0)
            {
                NumeroDatosMedia = 0;
                Inicializada = false;
                double[] ListadoAnchoCarta = new double[observaciones];
                double[] ListadoAltoCarta = new double[observaciones];
                if (ImagenTraserasDiferentes)
                {
                    // Backs are stored in the second half of the arrays, at index observaciones +
                    // i.
                    Array.Resize(ref ListadoAnchoCarta, observaciones * 2);
                    Array.Resize(ref ListadoAltoCarta, observaciones * 2);
                }
                //Calculamos la media
                for (int i = 0; i < observaciones; i++)
                {
                    Carta LaCarta = ElMazo.Cartas[i];
                    //Calculo la media
                    ModificaMedia(LaCarta.CaraFrontal.Tamano);
                    //Max y min
                    DeterminaMaxMin(LaCarta.CaraFrontal.Tamano);

                    // The mean, extremes and median are all rebuilt from this deck only.
                    ListadoAnchoCarta[i] = LaCarta.CaraFrontal.Tamano.X.Millimeter;
                    ListadoAltoCarta[i] = LaCarta.CaraFrontal.Tamano.Y.Millimeter;
                    if (ImagenTraserasDiferentes)
                    {
                        //De todas maneras no calculamos la media sumando los datos de media y de las traseras... Sino nos cargaríamos la media.La añdimos a parte.
                        DeterminaMaxMin(LaCarta.CaraTrasera.Tamano);
                        ModificaMedia(LaCarta.CaraTrasera.Tamano);
                        ListadoAnchoCarta[observaciones + i] = LaCarta.CaraTrasera.Tamano.X.Millimeter;
                        ListadoAltoCarta[observaciones + i] = LaCarta.CaraTrasera.Tamano.Y.Millimeter;
                    }
                }
                //Calculamos la mediana
                Array.Sort(ListadoAnchoCarta);
                // The median takes the upper middle element; for 4 sorted widths 60, 63, 63, 88 it
                // picks index 2, 63.
                Mediana.X = XUnit.FromMillimeter(ListadoAnchoCarta[ListadoAnchoCarta.Length / 2]);
                Array.Sort(ListadoAltoCarta);
                Mediana.Y = XUnit.FromMillimeter(ListadoAltoCarta[ListadoAltoCarta.Length / 2]);
            }
        }
        /// <summary>
        /// Método que devuelve una cadena de texto que incluirá todos las estadísticas obtenidas.
        /// </summary>
        /// <returns>Cadena con los datos estadísticos</returns>
        public string MuestraDatosEstadisticos()
        {
            //Se use el sistema de medida elegido
            var sb = new StringBuilder("Max X:" + Est_Max.X.DevuelveValorXUnitAString(false, true));
            // Entries are appended with no separator between them.
            _ = sb.Append("Max Y:" + Est_Max.Y.DevuelveValorXUnitAString(false, true));
            _ = sb.Append("Min X:" + Est_Min.X.DevuelveValorXUnitAString(false, true));
            _ = sb.Append("Min Y:" + Est_Min.Y.DevuelveValorXUnitAString(false, true));
            _ = sb.Append(FuncionesGenerales.DevuelveCadenaRecurso("Media") + " X:" + Media.X.DevuelveValorXUnitAString(false, true));
            _ = sb.Append(FuncionesGenerales.DevuelveCadenaRecurso("Media") + " Y:" + Media.Y.DevuelveValorXUnitAString(false, true));
            _ = sb.Append(FuncionesGenerales.DevuelveCadenaRecurso("Mediana") + " X:" + Mediana.X.DevuelveValorXUnitAString(false, true));
            _ = sb.Append(FuncionesGenerales.DevuelveCadenaRecurso("Mediana") + " Y:" + Mediana.Y.DevuelveValorXUnitAString(false, true));
            //
            return sb.ToString();
        }
    }
}
