/*
 * Turns a card deck into printable dice sheets. The deck is first expanded to one entry per copy,
 * then spread into a flat array of slots, one block of slots per die, following a layout for each
 * die type. Those slots are drawn one by one onto 1024x1024 PNG sheets. ListadoImagenes_Dice7Pixel
 * builds the shared blank image and the slot array, and CrearDado then draws Listado_Imagenes at
 * positions from CoordenadasImagen and EstableceParametrosDado, raising ProgressChanged as it
 * goes. A separate static class builds page addresses from the configured folder and launches
 * external addresses.
 */
using System;
using System.Drawing;
using System.IO;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormDice7PixelsModelo
    {
        /// <summary>
        /// Devuelve o establece Ruta.
        /// </summary>
        public string Ruta { get; set; }
        /// <summary>
        /// Devuelve o establece NombreFichero.
        /// </summary>
        public string NombreFichero { get; set; }
        /// <summary>
        /// Chooses the slot layout, the sheet geometry and the per-type position corrections;
        /// ListadoImagenes_Dice7Pixel overwrites it from the project configuration.
        /// </summary>
        public TiposDadosD7Pixels TipoDado { get; set; }

        public bool ProyectoCMYK { get; set; }

        /// <summary>
        /// The member order matches the combo indices that DevuelveTipo maps, 0 to 11, so inserting
        /// or reordering members changes which die an index selects.
        /// </summary>
        public enum TiposDadosD7Pixels
        {
            D2,
            D2Flat,
            D3,
            D4,
            D6,
            D8,
            D10, 
            D12, 
            D16,
            D20,
            D24, 
            D30
        }

        /// <summary>
        /// Describes one sheet's grid: Filas and Columnas give the cells per sheet, TamanoColumna
        /// and TamanoFila the pixel pitch between cells, TamanoImagen the square size that normal
        /// images are scaled to, and Desplazamiento the pixel offset of the first cell.
        /// </summary>
        public class CaracteristicasDado
        {
            /// <summary>
            /// Devuelve o establece Filas.
            /// </summary>
            public int Filas { get; set; }
            /// <summary>
            /// Devuelve o establece Columnas.
            /// </summary>
            public int Columnas { get; set; }
            /// <summary>
            /// Devuelve o establece TamanoColumna.
            /// </summary>
            public int TamanoColumna { get; set; }
            /// <summary>
            /// Devuelve o establece TamanoFila.
            /// </summary>
            public int TamanoFila { get; set; }
            /// <summary>
            /// Devuelve o establece TamanoImagen.
            /// </summary>
            public int TamanoImagen { get; set; }
            /// <summary>
            /// Devuelve o establece Desplazamiento.
            /// </summary>
            public PuntoXY Desplazamiento { get; set; }

            /// <summary>
            /// Starts every measure at zero with a fresh offset point, so an instance that is never
            /// filled places every cell at the origin.
            /// </summary>
            public CaracteristicasDado()
            {
                Filas = 0;
                Columnas = 0;
                TamanoColumna = 0;
                TamanoFila = 0;
                TamanoImagen = 0;
                Desplazamiento = new PuntoXY();
            }
        }

        /// <summary>
        /// Raised with (current, maximum); CrearDado passes the real maximum only in its first call
        /// and 0 in every later one.
        /// </summary>
        public event Action<int, int>? ProgressChanged;

        /// <summary>
        /// Blank filler image built from the front-face background colour; the same instance is
        /// placed in every empty slot, so it is shared across many slots.
        /// </summary>
        private ListadoImagenes ListadoBlanca;

        /// <summary>
        /// Devuelve o establece ColorRelleno.
        /// </summary>
        private string ColorRelleno { get; set; }

        /// <summary>
        /// Devuelve o establece Listado_Imagenes.
        /// </summary>
        public ListadoImagenes[] Listado_Imagenes;
        /// <summary>
        /// Leaves TipoDado at its default D2 and the slot array empty; ColorRelleno is assigned
        /// only by the two-argument constructor.
        /// </summary>
        public FormDice7PixelsModelo()
        {
            Ruta = string.Empty;
            NombreFichero = string.Empty;
            Listado_Imagenes = Array.Empty<ListadoImagenes>();
        }

        /// <summary>
        /// Takes the sheet background colour used by CrearDado when it clears a finished sheet, and
        /// a combo index turned into a die type by DevuelveTipo.
        /// </summary>
        public FormDice7PixelsModelo(string colorRelleno, int IndiceComboSubgrupo) : this()
        {
            ColorRelleno = colorRelleno;
            TipoDado = DevuelveTipo(IndiceComboSubgrupo);
        }

        /// <summary>
        /// The null-conditional invoke makes progress reporting a no-op when nothing is subscribed.
        /// </summary>
        private void OnProgressChanged(int progress, int Maximo)
        {
            ProgressChanged?.Invoke(progress, Maximo);
        }

        /// <summary>
        /// Any index outside 0 to 11, negative values included, falls back to D2.
        /// </summary>
        public static TiposDadosD7Pixels DevuelveTipo(int IntEnum)
        {
            return IntEnum switch
            {
                0 => TiposDadosD7Pixels.D2,
                1 => TiposDadosD7Pixels.D2Flat,
                2 => TiposDadosD7Pixels.D3,
                3 => TiposDadosD7Pixels.D4,
                4 => TiposDadosD7Pixels.D6,
                5 => TiposDadosD7Pixels.D8,
                6 => TiposDadosD7Pixels.D10,
                7 => TiposDadosD7Pixels.D12,
                8 => TiposDadosD7Pixels.D16,
                9 => TiposDadosD7Pixels.D20,
                10 => TiposDadosD7Pixels.D24,
                11 => TiposDadosD7Pixels.D30,
                _ => TiposDadosD7Pixels.D2,
            };
        }

        /// <summary>
        /// Expands the deck so each copy becomes its own entry with one copy, letting the layout
        /// methods index cards by position. For example, cards with 3 and 2 copies give 5 entries,
        /// and a card with 0 copies is dropped. Setting the copy count at index CartasTotales
        /// relies on AnadirCartaAMazo appending at the end.
        /// </summary>
        private static Mazo SeparaMazo(Mazo ElMazo)
        {
            Mazo MazoResultante = new Mazo();
            int CartasTotales = 0;
            for (int i = 0; i < ElMazo.Cartas.Length; i++)
            {
                for (int j = 0; j < ElMazo.Cartas[i].NumerodeCopias; j++)
                {
                    MazoResultante.AnadirCartaAMazo(ElMazo.Cartas[i]);
                    MazoResultante.Cartas[CartasTotales].NumerodeCopias = 1;
                    CartasTotales++;
                }
            }
            // The count is set explicitly because every layout method computes die counts and
            // bounds from NumeroDeCartas, not from the array length.
            MazoResultante.NumeroDeCartas = CartasTotales;
            return MazoResultante;
        }

        /// <summary>
        /// Bundles the six measures into a CaracteristicasDado; it exists so the table in
        /// EstableceParametrosDado stays on one line per die type.
        /// </summary>
        public static CaracteristicasDado FijaParametrosDado(int TamanoColumnaE, int TamanoFilaE, int FilasE, int ColumnasE, int TamanoImagenE, PuntoXY DesplazamientoE)
        {
            return new CaracteristicasDado()
            {
                TamanoColumna = TamanoColumnaE,
                TamanoFila = TamanoFilaE,
                Filas = FilasE,
                Columnas = ColumnasE,
                TamanoImagen = TamanoImagenE,
                Desplazamiento = DesplazamientoE,
            };
        }

        /// <summary>
        /// Per-type sheet geometry in pixels. For every type except D24, Filas times Columnas
        /// equals the slot count of one die, for example D16 3x6=18 or D20 5x4=20, so each sheet
        /// carries exactly one die. An unknown type gets the D30 values.
        /// </summary>
        public static CaracteristicasDado EstableceParametrosDado(TiposDadosD7Pixels TipoDado)
        {
            return TipoDado switch
            {
                TiposDadosD7Pixels.D2 => FijaParametrosDado(341, 341, 3, 3, 250, new PuntoXY(41, 51)),
                TiposDadosD7Pixels.D3 => FijaParametrosDado(341, 341, 3, 3, 346, new PuntoXY(0, 0)),
                TiposDadosD7Pixels.D6 => FijaParametrosDado(341, 341, 3, 3, 341, new PuntoXY(0, 0)),
                TiposDadosD7Pixels.D2Flat => FijaParametrosDado(413, 413, 1, 2, 346, new PuntoXY(0, 0)),
                TiposDadosD7Pixels.D4 => FijaParametrosDado(512, 460, 2, 2, 230, new PuntoXY(142, 230)),
                TiposDadosD7Pixels.D8 => FijaParametrosDado(337, 295, 3, 3, 155, new PuntoXY(94, 140)),
                TiposDadosD7Pixels.D10 => FijaParametrosDado(246, 336, 3, 4, 135, new PuntoXY(57, 160)),
                TiposDadosD7Pixels.D12 => FijaParametrosDado(242, 233, 3, 4, 140, new PuntoXY(58, 166)),
                TiposDadosD7Pixels.D16 => FijaParametrosDado(161, 330, 3, 6, 105, new PuntoXY(29, 192)),
                TiposDadosD7Pixels.D20 => FijaParametrosDado(215, 187, 5, 4, 95, new PuntoXY(60, 83)),
                TiposDadosD7Pixels.D24 => FijaParametrosDado(228, 205, 7, 4, 95, new PuntoXY(70, 47)),
                TiposDadosD7Pixels.D30 => FijaParametrosDado(282, 175, 10, 3, 90, new PuntoXY(114, 43)),
                _ => FijaParametrosDado(282, 175, 10, 3, 90, new PuntoXY(114, 43)),
            };
        }

        /// <summary>
        /// D2 layout on a 3x3 block: slots 0-3 and 6 are blank, the first card fills slots 4 and 7,
        /// and the second card fills slots 5 and 8. With 5 cards there are ceil(5/2)=3 dice and 27
        /// slots; for die 2 the first card is index 4, and 4+2=6 is greater than 5, so slots 5 and
        /// 8 stay blank.
        /// </summary>
        private void ListadoImagenes_Dice7PixelD2(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo)
        {
            int ElementosDado = 9, CartasPorDado = 2;
            int NumeroDadosTotales = Convert.ToInt32(Math.Ceiling((double)ElMazo.NumeroDeCartas / CartasPorDado));
            Array.Resize(ref L_Imagenes, ElementosDado * NumeroDadosTotales);
            for (int i = 0; i < NumeroDadosTotales; i++)
            {
                int ObjetivoInicial = i * ElementosDado, ReferenciaCarta = i * CartasPorDado;
                L_Imagenes[0 + ObjetivoInicial] = ListadoBlanca;
                L_Imagenes[1 + ObjetivoInicial] = ListadoBlanca;
                L_Imagenes[2 + ObjetivoInicial] = ListadoBlanca;
                L_Imagenes[3 + ObjetivoInicial] = ListadoBlanca;
                L_Imagenes[6 + ObjetivoInicial] = ListadoBlanca;
                // A single object fills both slots of the same face, so one entry appears twice in
                // the array.
                ListadoImagenes L1 = new(ElMazo.Cartas[ReferenciaCarta].CaraFrontal);
                L_Imagenes[4 + ObjetivoInicial] = L1;
                L_Imagenes[7 + ObjetivoInicial] = L1;
                if ((i * CartasPorDado) + 2 <= ElMazo.NumeroDeCartas)
                {
                    ListadoImagenes L2 = new(ElMazo.Cartas[ReferenciaCarta + 1].CaraFrontal);
                    L_Imagenes[5 + ObjetivoInicial] = L2;
                    L_Imagenes[8 + ObjetivoInicial] = L2;
                }
                else
                {
                    L_Imagenes[5 + ObjetivoInicial] = ListadoBlanca;
                    L_Imagenes[8 + ObjetivoInicial] = ListadoBlanca;
                }
            }
        }

        /// <summary>
        /// D3 layout on a 3x3 block: the top row is blank, and cards 1, 2 and 3 of the die fill the
        /// columns of the two lower rows, each card repeated vertically (3 and 6, 4 and 7, 5 and
        /// 8). Cards past the end of the deck become blanks.
        /// </summary>
        private void ListadoImagenes_Dice7PixelD3(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo)
        {
            int ElementosDado = 9, CartasPorDado = 3;
            int NumeroDadosTotales = Convert.ToInt32(Math.Ceiling((double)ElMazo.NumeroDeCartas / CartasPorDado));
            Array.Resize(ref L_Imagenes, ElementosDado * NumeroDadosTotales);
            for (int i = 0; i < NumeroDadosTotales; i++)
            {
                int Objetivo = i * ElementosDado, ReferenciaCarta = i * CartasPorDado;
                L_Imagenes[0 + Objetivo] = ListadoBlanca;
                L_Imagenes[1 + Objetivo] = ListadoBlanca;
                L_Imagenes[2 + Objetivo] = ListadoBlanca;
                L_Imagenes[3 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta].CaraFrontal);
                L_Imagenes[6 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta].CaraFrontal);
                if (ReferenciaCarta + 2 <= ElMazo.NumeroDeCartas)
                {
                    L_Imagenes[4 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta + 1].CaraFrontal);
                    L_Imagenes[7 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta + 1].CaraFrontal);
                }
                else
                {
                    L_Imagenes[4 + Objetivo] = ListadoBlanca;
                    L_Imagenes[7 + Objetivo] = ListadoBlanca;
                }

                if (ReferenciaCarta + 3 <= ElMazo.NumeroDeCartas)
                {
                    L_Imagenes[5 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta + 2].CaraFrontal);
                    L_Imagenes[8 + Objetivo] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta + 2].CaraFrontal);
                }
                else
                {
                    L_Imagenes[5 + Objetivo] = ListadoBlanca;
                    L_Imagenes[8 + Objetivo] = ListadoBlanca;
                }
            }
        }

        /// <summary>
        /// Puts the die's card number ValorDestino (counted from 1 within the die) into slot
        /// ValorOrigen of the block starting at Offset, or a blank when that card lies past the
        /// deck's end. For example, with 8 cards, die 1 (CartaActual 6) and ValorDestino 2, 6+2=8
        /// is within 8, so Cartas[7] is used.
        /// </summary>
        private void IntercambiaPosiciones(ref ListadoImagenes[] L_Imagenes, int NumeroCartasTotal, int Offset, int CartaActual, int ValorDestino, int ValorOrigen, Carta[] CartasEntrada)
        {
            if (CartaActual + ValorDestino <= NumeroCartasTotal)
            {
                L_Imagenes[ValorOrigen + Offset] = new ListadoImagenes(CartasEntrada[CartaActual + ValorDestino - 1].CaraFrontal);
            }
            else
            {
                L_Imagenes[ValorOrigen + Offset] = ListadoBlanca;
            }
        }

        /// <summary>
        /// D6 cross layout on a 3x3 block. Slot 6 holds card 1, slot 7 card 2, slot 8 card 3, slot
        /// 3 card 4, slot 4 card 5 and slot 0 card 6, while slots 1, 2 and 5 are blank. Card 1 is
        /// placed without a bounds check because each die starts at an index below NumeroDeCartas.
        /// </summary>
        private void ListadoImagenes_Dice7PixelD6(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo)
        {
            int ElementosDado = 9, CartasPorDado = 6;
            int NumeroCartasTotal = ElMazo.NumeroDeCartas;
            int NumeroDadosTotales = Convert.ToInt32(Math.Ceiling((double)ElMazo.NumeroDeCartas / CartasPorDado));
            Array.Resize(ref L_Imagenes, ElementosDado * NumeroDadosTotales);
            for (int i = 0; i < NumeroDadosTotales; i++)
            {
                int Offset = i * ElementosDado, Carta_Actual = i * 6;
                IntercambiaPosiciones(ref L_Imagenes, NumeroCartasTotal, Offset, Carta_Actual, 6, 0, ElMazo.Cartas);
                L_Imagenes[1 + Offset] = ListadoBlanca;
                L_Imagenes[2 + Offset] = ListadoBlanca;
                IntercambiaPosiciones(ref L_Imagenes, NumeroCartasTotal, Offset, Carta_Actual, 4, 3, ElMazo.Cartas);
                IntercambiaPosiciones(ref L_Imagenes, NumeroCartasTotal, Offset, Carta_Actual, 5, 4, ElMazo.Cartas);
                L_Imagenes[5 + Offset] = ListadoBlanca;
                L_Imagenes[6 + Offset] = new ListadoImagenes(ElMazo.Cartas[Carta_Actual].CaraFrontal);
                IntercambiaPosiciones(ref L_Imagenes, NumeroCartasTotal, Offset, Carta_Actual, 2, 7, ElMazo.Cartas);
                IntercambiaPosiciones(ref L_Imagenes, NumeroCartasTotal, Offset, Carta_Actual, 3, 8, ElMazo.Cartas);
            }
        }

        /// <summary>
        /// Returns the slots in one die's block and how many cards one die consumes; where the
        /// first is larger, the extra slots receive blanks or moved faces in
        /// ListadoImagenes_Dice7PixelDefecto. D2, D3 and D6 fall into the default, but the
        /// dispatcher never sends them here.
        /// </summary>
        public static (int ElementosDado, int CartasPorDado) DevuelveTamanosBloque(TiposDadosD7Pixels TipoDado)
        {
            return TipoDado switch
            {
                TiposDadosD7Pixels.D2Flat => (2, 2),
                TiposDadosD7Pixels.D4 => (4, 4),
                TiposDadosD7Pixels.D8 => (9, 8),
                TiposDadosD7Pixels.D10 => (12, 10),
                TiposDadosD7Pixels.D12 => (12, 12),
                TiposDadosD7Pixels.D16 => (18, 16),
                TiposDadosD7Pixels.D20 => (20, 20),
                TiposDadosD7Pixels.D24 => (24, 24),
                TiposDadosD7Pixels.D30 => (30, 30),
                _ => (2, 2),
            };
        }

        /// <summary>
        /// Generic layout: slot j of die i takes card i*CartasPorDado+j, or a blank once that index
        /// reaches the deck size, with per-type overrides applied afterwards. For D8 with 10 cards
        /// there are 2 dice and 18 slots; die 1 takes cards 8 and 9 in slots 0 and 1 and blanks in
        /// slots 2 to 8.
        /// </summary>
        private void ListadoImagenes_Dice7PixelDefecto(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo, TiposDadosD7Pixels TipoDado)
        {
            (int ElementosDado, int CartasPorDado) = DevuelveTamanosBloque(TipoDado);

            int ObjetivoInicial;
            int ReferenciaCarta;
            // Reads the first card before any die is built, so the expanded deck needs at least
            // one card here; the value is only a placeholder, since the D16 branch replaces it at
            // slot 11 before it is used.
            ListadoImagenes BaseD16 = new(ElMazo.Cartas[0].CaraFrontal);
            int NumeroDadosTotales = Convert.ToInt32(Math.Ceiling((double)ElMazo.NumeroDeCartas / CartasPorDado));
            Array.Resize(ref L_Imagenes, ElementosDado * NumeroDadosTotales);

            for (int i = 0; i < NumeroDadosTotales; i++)
            {
                ObjetivoInicial = i * ElementosDado;
                ReferenciaCarta = i * CartasPorDado;
                // Slot 0 is filled without a bounds check because each die's first card index is
                // below NumeroDeCartas.
                L_Imagenes[0 + ObjetivoInicial] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta].CaraFrontal);
                for (int j = 1; j < ElementosDado; j++)
                {
                    // ReferenciaCarta+j+1 greater than the count means index ReferenciaCarta+j is
                    // out of range; for example, with 10 cards and ReferenciaCarta 8, j=2 gives
                    // 11>10, so a blank is used.
                    if (ReferenciaCarta + (1 + j) > ElMazo.NumeroDeCartas)
                    {
                        L_Imagenes[j + ObjetivoInicial] = ListadoBlanca;
                    }
                    else
                    {
                        L_Imagenes[j + ObjetivoInicial] = new ListadoImagenes(ElMazo.Cartas[ReferenciaCarta + j].CaraFrontal);
                    }
                    // D8 has 9 slots but 8 faces, so slot 8, which would show the next die's first
                    // card, is blanked.
                    if (TipoDado == TiposDadosD7Pixels.D8 && j == 8)
                    {
                        L_Imagenes[j + ObjetivoInicial] = ListadoBlanca;
                    }
                    // D10 has 12 slots for 10 faces; slots 10 and 11 are blanked.
                    if (TipoDado == TiposDadosD7Pixels.D10 && j >= 10)
                    {
                        L_Imagenes[j + ObjetivoInicial] = ListadoBlanca;
                    }
                    // D16 has 18 slots for 16 faces: the card at slot 11 is saved, slots 11 and 17
                    // are blanked, and after the loop the saved card moves to slot 16, replacing
                    // the next die's card that the generic fill put there.
                    if (TipoDado == TiposDadosD7Pixels.D16 && (j == 11 || j == 17))
                    {
                        if (j == 11)
                        {
                            BaseD16 = L_Imagenes[11 + ObjetivoInicial];
                        }
                        L_Imagenes[j + ObjetivoInicial] = ListadoBlanca;
                    }
                }
                if (TipoDado == TiposDadosD7Pixels.D16)
                {
                    L_Imagenes[16 + ObjetivoInicial] = BaseD16;
                }
            }
        }

        /// <summary>
        /// Entry point for the layout. It first expands the deck, then takes the die type from the
        /// configuration, overriding any constructor value, and builds the blank image before
        /// dispatching, because every layout method reads ListadoBlanca. L_Imagenes is resized and
        /// filled in place.
        /// </summary>
        public void ListadoImagenes_Dice7Pixel(ref ListadoImagenes[] L_Imagenes, ConfiguracionProyectoVActual configuracion, Mazo ElMazo)
        {
            ElMazo = SeparaMazo(ElMazo);
            TipoDado = DevuelveTipo(configuracion.GrupoProyectoGeneral.IndiceComboSubgrupo);
            ListadoBlanca = new ListadoImagenes(ImagenesGeneral.TiposImagenes.blanca, configuracion.ConfiguracionCaraFrontal.ColorRellenoFondo, 0, false, false, false);
            switch (TipoDado)
            {
                case TiposDadosD7Pixels.D2:
                    ListadoImagenes_Dice7PixelD2(ref L_Imagenes, ElMazo);
                    break;
                case TiposDadosD7Pixels.D3:
                    ListadoImagenes_Dice7PixelD3(ref L_Imagenes, ElMazo);
                    break;
                case TiposDadosD7Pixels.D6:
                    ListadoImagenes_Dice7PixelD6(ref L_Imagenes, ElMazo);
                    break;
                default:
                    ListadoImagenes_Dice7PixelDefecto(ref L_Imagenes, ElMazo, TipoDado);
                    break;
            }
        }

        /// <summary>
        /// Probes memory by allocating and releasing a 1024x1024 bitmap, the sheet size CrearDado
        /// uses. If that throws, it returns an Error flagged with the localised out-of-memory
        /// message; otherwise it returns a fresh Error.
        /// </summary>
        public static Error PreGenerarDado()
        {
            Error Resultado = new Error();
            int TamanoTemporal = 1024;
            try
            {
                Bitmap ImagenTemporal = new Bitmap(TamanoTemporal, TamanoTemporal);
                ImagenTemporal.Dispose();
            }
            catch
            {
                Resultado.HayError = true;
                Resultado.Message = FuncionesGenerales.DevuelveCadenaRecurso("memoria_agotada");
            }
            return Resultado;
        }

        /// <summary>
        /// Base position is column times TamanoColumna plus offset X, and row times TamanoFila plus
        /// offset Y, adjusted per type. For D8 at column 2, row 1: x = 2*337+94 = 768, y =
        /// 1*295+140+40 = 475.
        /// </summary>
        public static Point CoordenadasImagen(TiposDadosD7Pixels TipoDado, int numero_columna, int numero_fila, int indice, CaracteristicasDado CaracteristicasEntrada)
        {
            int x1 = numero_columna * CaracteristicasEntrada.TamanoColumna + CaracteristicasEntrada.Desplazamiento.X;
            int y1 = numero_fila * CaracteristicasEntrada.TamanoFila + CaracteristicasEntrada.Desplazamiento.Y;
            switch (TipoDado)
            {
                case TiposDadosD7Pixels.D2:
                case TiposDadosD7Pixels.D3:
                    return new Point(x1, y1);
                case TiposDadosD7Pixels.D2Flat:
                    // D2Flat ignores the grid and alternates by slot index: even slots go to
                    // (124,124) and odd slots to (553,532).
                    return indice % 2 == 0 ? new Point(124, 124) : new Point(553, 532);
                case TiposDadosD7Pixels.D4:
                    return new Point(x1, y1 + numero_fila * 40);
                case TiposDadosD7Pixels.D6:
                    // D6 uses only the cell pitch; its offset is (0,0) in EstableceParametrosDado
                    // anyway.
                    return new Point(numero_columna * CaracteristicasEntrada.TamanoColumna, numero_fila * CaracteristicasEntrada.TamanoFila);
                case TiposDadosD7Pixels.D8:
                    return new Point(x1, y1 + 40);
                case TiposDadosD7Pixels.D10:
                    return new Point(x1 + 13, y1 + 19);
                case TiposDadosD7Pixels.D12:
                    return new Point(x1 + 10 * numero_columna, y1 + 20 * numero_fila);
                case TiposDadosD7Pixels.D16:
                    return new Point(x1 + 14, y1 + 36);
                case TiposDadosD7Pixels.D20:
                    return new Point(x1, y1 + 58);
                case TiposDadosD7Pixels.D24:
                    // D24 alternates horizontal shifts by row parity and pulls each row up by 74
                    // pixels per row index. At row 1, column 0: x = 70+175 = 245, y = 205+47+11-74
                    // = 189.
                    return numero_fila % 2 == 0 ? new Point(x1 + 57, y1 + 11 - 74 * numero_fila) : new Point(x1 + 175, y1 + 11 - 74 * numero_fila);
                case TiposDadosD7Pixels.D30:
                    // D30 likewise shifts odd rows right by 140 and pulls each row up by 87 per
                    // row index. At row 2, column 0: y = 350+43+35-174 = 254.
                    return numero_fila % 2 == 0 ? new Point(x1, y1 + 35 - 87 * numero_fila) : new Point(x1 + 140, y1 + 35 - 87 * numero_fila);
                default:
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// Draws a file image at Donde, scaled to TamanoImagen. An image whose horizontal or
        /// vertical DPI is below the program target is first rewritten to a new file at that DPI,
        /// and that file is loaded instead.
        /// </summary>
        private static void InsertaImagenNormal(Graphics gEntrada, Point Donde, PuntoXY TamanoImagen, string RutaImagen)
        {
            System.Drawing.Image ImagenAux = System.Drawing.Image.FromFile(RutaImagen);
            string NombreFicheroConDPICorrectos = string.Empty;
            if (ImagenAux.HorizontalResolution < ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo || ImagenAux.VerticalResolution < ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo)
            {
                ImagenAux.Dispose();
                ImagenesGeneral.CambiarDPI(RutaImagen, ref NombreFicheroConDPICorrectos, ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo);
                ImagenAux = System.Drawing.Image.FromFile(NombreFicheroConDPICorrectos);
            }
            // Both source images must be released before the converted file is deleted at the end,
            // which is why the Dispose calls come first.
            System.Drawing.Image ImagenAux2 = ImagenesGeneral.EscalaImagen(ImagenAux, new System.Drawing.Size(TamanoImagen.X, TamanoImagen.Y), true);

            MemoryStream ms = new MemoryStream();
            // The scaled image is re-encoded into memory in the format implied by the source
            // file's extension before it is drawn.
            System.Drawing.Imaging.ImageFormat imageFormat = ImagenesGeneral.DevuelveImageFormat(Path.GetExtension(RutaImagen));

            ImagenAux2.Save(ms, imageFormat);
            gEntrada.DrawImage(System.Drawing.Image.FromStream(ms), Donde);
            ms.Dispose();
            ms.Close();
            ImagenAux2.Dispose();
            ImagenAux.Dispose();
            FuncionesGenerales.BorrarFichero(NombreFicheroConDPICorrectos);
        }

        /// <summary>
        /// May repoint ImagenAux.Ruta, first to an RGB conversion of a CMYK file, then to a JPG
        /// written under a unique name for a .webp file, and returns the path held before either
        /// change. The caller restores that path after drawing.
        /// </summary>
        private static string ModificaRuta(ListadoImagenes ImagenAux)
        {
            string RutaImagenCMYK = ImagenAux.Ruta;
            if (ImagenAux.Es_CMYK)
            {
                ImagenAux.Ruta = ImagenesGeneral.ConvertirCMYKaRGB(ImagenAux.Ruta);
            }

            // The extension check runs on the possibly converted path, so a CMYK file whose
            // conversion ends in .webp is converted again.
            if (Path.GetExtension(ImagenAux.Ruta).ToLower() == ".webp")
            {
                ImageMagick.MagickImage Fichero = new(ImagenAux.Ruta);
                Fichero.ResetPage();
                ImageMagick.MagickImage File_Jpg = ImagenesGeneral.ConvertirWebp_Jpg(Fichero);

                string Ruta_Fichero = FuncionesGenerales.DevuelveNombreUnico(ImagenAux.Ruta);
                File_Jpg.Write(Ruta_Fichero);
                ImagenAux.Ruta = Ruta_Fichero;
            }
            return RutaImagenCMYK;
        }

        /// <summary>
        /// Crea el dado
        /// </summary>
        public bool CrearDado()
        {
            // Joins folder and file name with the platform separator; sheets are saved as this
            // path plus "_N.png", with N the sheet number starting at 0.
            Ruta = Ruta + Path.DirectorySeparatorChar + NombreFichero;
            CaracteristicasDado CaracteristicasD7P = EstableceParametrosDado(TipoDado);

            // Refuses to draw when the probe allocation fails, returning false with no sheet
            // written.
            if (PreGenerarDado().HayError)
            {
                return false;
            }

            int NumeroFila = 0, NumeroColumna = 0, Hoja = 0;
            bool Problema = false;
            int Progreso = 0;
            // Progress runs over Length+1 steps; each slot then adds one step.
            OnProgressChanged(0, Listado_Imagenes.Length + 1);
            // A single sheet bitmap and Graphics are reused for every sheet and cleared after each
            // save.
            System.Drawing.Image ImagenDado = ImagenesGeneral.CreaMapadeBitsAImagen(new System.Drawing.Size(1024, 1024), ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo);
            Graphics g = Graphics.FromImage(ImagenDado);
            // True while the current row is odd; for D24 it makes odd rows skip their last column.
            bool BarajaBaja = false;
            for (int i = 0; i < Listado_Imagenes.Length; i++)
            {
                Problema = false;
                ListadoImagenes ImagenAux = Listado_Imagenes[i];
                Point TamanoRepetido = CoordenadasImagen(TipoDado, NumeroColumna, NumeroFila, i, CaracteristicasD7P);
                // Checked after the position is taken, so the current image still lands in column
                // Columnas-2, and the two increments then reach Columnas and wrap the row. With
                // D24's 4 columns, odd rows hold 3 images.
                if (TipoDado == TiposDadosD7Pixels.D24 && BarajaBaja && NumeroColumna == CaracteristicasD7P.Columnas - 2)
                {
                    NumeroColumna++;
                }
                // Restoring the path at the end of this iteration matters because one
                // ListadoImagenes object, such as the shared blank, can occupy several slots and
                // would otherwise keep a converted path.
                string RutaAux = ModificaRuta(ImagenAux);

                // Normal images are scaled to the square TamanoImagen; other kinds are painted
                // from the entry's Ruta at the full cell size through PintaBitmapColor.
                if (ImagenAux.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                {
                    InsertaImagenNormal(g, TamanoRepetido, new PuntoXY(CaracteristicasD7P.TamanoImagen, CaracteristicasD7P.TamanoImagen), ImagenAux.Ruta);
                }
                else
                {
                    g.DrawImage(ImagenesGeneral.PintaBitmapColor(ImagenAux.Ruta, new Size(CaracteristicasD7P.TamanoColumna, CaracteristicasD7P.TamanoFila), ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo), TamanoRepetido);
                }
                ImagenAux.Ruta = RutaAux;

                NumeroColumna++;
                if (NumeroColumna == CaracteristicasD7P.Columnas)
                {
                    NumeroColumna = 0;
                    NumeroFila++;
                    BarajaBaja = NumeroFila % 2 == 1;
                    // A full grid closes the sheet: it is saved, the next sheet number is
                    // prepared, and the canvas is painted over and then cleared to ColorRelleno
                    // for the next die.
                    if (NumeroFila == CaracteristicasD7P.Filas)
                    {
                        NumeroFila = 0;
                        ImagenDado.Save(Ruta + "_" + Hoja + ".png", System.Drawing.Imaging.ImageFormat.Png);
                        Hoja++;
                        using (SolidBrush br = new SolidBrush(Color.FromArgb(0, 0, 0)))
                        {
                            g.FillRectangle(br, 0, 0, CaracteristicasD7P.TamanoColumna * CaracteristicasD7P.Columnas, CaracteristicasD7P.TamanoFila * CaracteristicasD7P.Filas);
                        }
                        // Marks that the last sheet is already saved; the next slot resets the
                        // flag, so it survives only when the final slot completes a sheet.
                        Problema = true;
                        g.Clear(GestionDelColor.DevuelveColor_WinForm(ColorRelleno));
                    }
                }
                Progreso++;
                OnProgressChanged(Progreso, 0);
            }
            // Saves a partly filled last sheet. For D2 (9 cells per sheet) with 20 slots, sheets
            // _0 and _1 are saved in the loop and slots 18 and 19 go to _2 here. With no slots at
            // all, a blank _0 sheet is saved.
            if (!Problema)
            {
                ImagenDado.Save(Ruta + "_" + Hoja + ".png", System.Drawing.Imaging.ImageFormat.Png);
            }
            ImagenDado.Dispose();
            return true;
        }
    }

    /// <summary>
    /// Static helpers for informational pages and external addresses; the local pages are built
    /// from the program's configured folder.
    /// </summary>
    public static class DonarModelo
    {
        /// <summary>
        /// Hands a fixed external address to FuncionesGenerales.EjecutaArchivo.
        /// </summary>
        public static void AbrirTelegram()
        {
            FuncionesGenerales.EjecutaArchivo("https://t.me/example_channel");
        }

        public static Uri URLTerminosCondiciones()
        {
            // The relative part is appended with no separator, so RutaAconfiguracion must end with
            // one. The Uri constructor throws UriFormatException when the result is not an
            // absolute address.
            return new Uri(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\Terminos.html");
        }
        public static Uri URLNews()
        {
            // Unlike the other page getters, this one returns a fixed remote address, not a file
            // under the configuration folder.
            return new Uri("https://news.example/descargas/news.html");
        }
        public static Uri URLChangelog() 
        {
            return new Uri(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\Web_menu.html");
        }
        public static Uri URLEquipo()
        {
            return new Uri(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\Equipo.html");
        }
        public static Uri URLMecenas()
        {
            return new Uri(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\Mecenas.html");
        
        }
        public static Uri URLTraductores()
        {
            return new Uri(ConfiguracionesActuales.ConfiguracionPrograma.RutaAconfiguracion + "webs\\Traductores.html");
        }

        /// <summary>
        /// Opens the address stored in the RutaPaypal configuration setting through EjecutaArchivo.
        /// </summary>
        public static void Boton_Donar_Click()
        {
            FuncionesGenerales.EjecutaArchivo(ConfiguracionesActuales.ConfiguracionPrograma.RutaPaypal);
        }
    }
}
