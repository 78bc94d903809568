/*
 * Static helpers for drawing Spanish-deck and poker-deck cards: rank labels, per-suit image paths,
 * suit colour, suit cycling and suit image size. Palo holds both decks in one enum, with the first
 * four values Spanish and the last four poker, and the helpers branch on that split. Image paths
 * are built from the configured images folder plus a barajas subfolder.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.Tipos.Personalizados {

    public class BarajaPersonalizada
    {
        public enum Palo
        {
            Oros, Copas, Espadas, Bastos, Picas, Diamantes, Treboles, Corazones
        }

        public enum TipoBaraja { 

            Espanola, 
            Poker
        }

        /// <summary>
        /// 11, 12 and 13 become J, Q and K; every other number, including 1 and values out of
        /// range, is printed as is.
        /// </summary>
        private static string ActualizaTextoCartaPoquer(int Contador)
        {
            string Salida = string.Empty;

            switch (Contador)
            {
                case 11:
                    Salida = "J";
                    break;
                case 12:
                    Salida = "Q";
                    break;
                case 13:
                    Salida = "K";
                    break;
                default:
                    Salida = Contador.ToString();
                    break;
            }

            return Salida;
        }

        /// <summary>
        /// Any deck other than Espanola, including Poker, uses the poker labels.
        /// </summary>
        public static string ActualizaTextoCarta(int Contador, TipoBaraja Baraja)
        {
            if (Baraja == TipoBaraja.Espanola)
            {
                return ActualizaTextoCartaBarajaEspanola(Contador);
            }
            else
            {
                return ActualizaTextoCartaPoquer(Contador);
            }
        }

        /// <summary>
        /// Counters 8, 9 and 10 are shown as 10, 11 and 12, so counting 1 to 10 produces the labels
        /// 1–7 followed by 10–12.
        /// </summary>
        private static string ActualizaTextoCartaBarajaEspanola(int Contador)
        {
            string Salida = string.Empty;

            switch (Contador)
            {
                case 8:
                    Salida = "10";
                    break;
                case 9:
                    Salida = "11";
                    break;
                case 10:
                    Salida = "12";
                    break;
                default:
                    Salida = Contador.ToString();
                    break;
            }
            return Salida;

        }

        /// <summary>
        /// Only Spanish suits get a mask path; poker suits get an empty mask string. Example: Copas
        /// gives (&lt;images&gt;barajas&lt;sep&gt;mascara_Copas.png,
        /// &lt;images&gt;barajas&lt;sep&gt;Copas.png).
        /// </summary>
        public static (string RutaImagenMascara, string RutaImagenFrente) DevuelveRutaImagenPalo(Palo PaloEntrada)
        {

            string RutaCarpeta = ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "barajas" + Path.DirectorySeparatorChar;
            string NombreFichero = PaloEntrada.ToString() + ".png";
            string Salida;
            switch (PaloEntrada)
            {
                case Palo.Picas:
                case Palo.Diamantes:
                case Palo.Treboles:
                case Palo.Corazones:
                    Salida = string.Empty;
                    break;
                default:
                    Salida = RutaCarpeta + "mascara_" + NombreFichero;
                    break;
            }

            return (Salida, RutaCarpeta + NombreFichero);

        }


        /// <summary>
        /// Diamantes and Corazones return a red colour string in the same underscore-separated form
        /// as the configured black; every other suit, the Spanish ones included, returns black.
        /// </summary>
        public static string DevuelveColorPalo(Palo PaloEntrada)
        {

            if (PaloEntrada == Palo.Diamantes || PaloEntrada == Palo.Corazones)
            {
                return ("255_255_0_0");
            }

            return (ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro);

        }

        /// <summary>
        /// Método que cambia un palo por el siguiente de su misma baraja
        /// </summary>
        /// <returns>Salida contiene el nuevo palo, por defecto colocara Oros</returns>
        public static Palo CambiaPalo(Palo PaloEntrada)
        {
            // Cycles within the same deck: Picas→Diamantes→Treboles→Corazones→Picas and
            // Oros→Copas→Espadas→Bastos→Oros. A suit therefore never moves to the other deck.
            switch (PaloEntrada)
            {
                case Palo.Picas:
                    return Palo.Diamantes;
                case Palo.Diamantes:
                    return Palo.Treboles;
                case Palo.Treboles:
                    return Palo.Corazones;

                case Palo.Corazones:
                    return Palo.Picas;

                case Palo.Oros:
                    return Palo.Copas;

                case Palo.Copas:
                    return Palo.Espadas;

                case Palo.Espadas:
                    return Palo.Bastos;

                default: //por descarte si es Bastos luego es Oros
                    return Palo.Oros;
            }


        }


        /// <summary>
        /// Bastos and Espadas get a 5×7 mm image; every other suit gets 5×5 mm.
        /// </summary>
        public static PuntoXUnit TamanoImagen(Palo PaloEntrada)
        {
            switch (PaloEntrada)
            {
                case Palo.Bastos:
                case Palo.Espadas:
                    return new PuntoXUnit(XUnit.FromMillimeter(5), XUnit.FromMillimeter(7));

                default:
                    return new PuntoXUnit(XUnit.FromMillimeter(5), XUnit.FromMillimeter(5));
            }

        }

    }
}
