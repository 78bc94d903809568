/*
 * Builds the flat list of print slots for a project from its deck. Generar_Listado picks a layout
 * by project type; each layout sizes L_Imagenes and places fronts, backs, blanks and fold
 * rotations in slot order. RellenaNull then turns each empty slot into an empty entry and applies
 * EXIF rotation to each normal one. Several layouts start from Listado_Normal and then reorder or
 * rotate its result, after which the same-as-previous marks are set again, because those marks
 * compare each slot with the one before it. The Tabletop path also writes into the project's deck
 * and configuration.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.GenerarListadoImagenes
{
    public static class GenerarListadoImagenes
    {
        /// <summary>
        /// The layouts here replace L_Imagenes. A project type with no case leaves the caller's
        /// array as it was, and RellenaNull still runs over it.
        /// </summary>
        public static void Generar_Listado(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            switch (ProyectoEntrada.Configuracion.GrupoProyectoGeneral.TipoProyecto)
            {
                case TiposProyectos.Carta:
                case TiposProyectos.Libro:
                case TiposProyectos.BarajaEspanola:
                    Listado_Normal(ref L_Imagenes, ProyectoEntrada);
                    break;
                case TiposProyectos.Libreto:
                    Listado_Libreto(ref L_Imagenes, ProyectoEntrada);
                    break;
                case TiposProyectos.EstilosAvanzados:
                    Listado_Normal(ref L_Imagenes, ProyectoEntrada);
                    ModificaRotacion_EstiloAvanzado(ref L_Imagenes, ProyectoEntrada);
                    ValidaIgualdad_EstiloAvanzado(ref L_Imagenes, ProyectoEntrada);
                    break;
                case TiposProyectos.Tabletop:
                    // With one shared back, every card's back face in the deck is overwritten with
                    // that back and PanelDoble is switched on in the project's configuration. Both
                    // changes outlast this call, and the list gets a back after each front.
                    if (ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual)
                    {
                        InsertaImagenTraseraIgual(ref ProyectoEntrada.ElMazo, ProyectoEntrada.Configuracion.CaraTraseraIgual.Ruta);
                        ProyectoEntrada.Configuracion.PanelDoble = true;
                    }
                    Listado_Tabletop(ref L_Imagenes, ProyectoEntrada.Configuracion.PanelDoble, ProyectoEntrada.ElMazo);
                    break;
                case TiposProyectos.Dice7Pixel:
                    FormDice7PixelsModelo f = new();
                    f.ListadoImagenes_Dice7Pixel(ref L_Imagenes, ProyectoEntrada.Configuracion, ProyectoEntrada.ElMazo);
                    break;
                case TiposProyectos.Gutterfold:
                    Listado_Gutterfold(ref L_Imagenes, ProyectoEntrada.Configuracion, ProyectoEntrada.ElMazo);
                    break;
                case TiposProyectos.Pocketmod:
                    Listado_Pocketmod(ref L_Imagenes, ProyectoEntrada.ElMazo);
                    break;
                case TiposProyectos.Pocketfold:
                    Listado_Pocketfold(ref L_Imagenes, ProyectoEntrada.ElMazo);
                    break;
            }
            // Runs after every layout, so later code can read any slot without a null check.
            RellenaNull(ref L_Imagenes);
        }
        private static void RellenaNull(ref ListadoImagenes[] L_Imagenes)
        {
            for (int i = 0; i < L_Imagenes.Length; i++)
            {
                ListadoImagenes I = L_Imagenes[i];
                if (I == null)
                {
                    // An empty slot becomes a Vacia entry with no path, angle 0 and all three
                    // flags false.
                    L_Imagenes[i] = new ListadoImagenes(ImagenesGeneral.TiposImagenes.Vacia, string.Empty, 0, false, false, false);
                }
                else
                {
                    if (I.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                    {
                        // The EXIF orientation is looked up from the entry's path and applied
                        // after any rotation the layout already gave the entry.
                        ImagenesGeneral.PropiedadesRotacion g = ImagenesGeneral.ComprobarRotacionExif_V3(L_Imagenes[i].Ruta);
                        I.ListadoImagenes_PropiedadesRotacion.CambiaDatosRotacionSoloAngulo(g.Angulo_Rotacion);
                        I.ListadoImagenes_PropiedadesRotacion.CambiaDatosRotacionVVVH(g.Voltear_Vertical, g.Voltear_Horizontal);
                    }
                }
            }
        }

        /// <summary>
        /// Writes through the deck's own card objects, so the project's cards keep the shared back
        /// after the list is built; RutaOriginal is left unchanged.
        /// </summary>
        private static void InsertaImagenTraseraIgual(ref Mazo ElMazo, string Ruta)
        {
            for (int i = 0; i < ElMazo.Cartas.Length; i++)
            {
                ElMazo.Cartas[i].CaraTrasera.Ruta = Ruta;
                ElMazo.Cartas[i].CaraTrasera.TipoImagen = ImagenesGeneral.TiposImagenes.normal;
            }
        }
        /// <summary>
        /// Sizes the list from NumeroDeCartas with no rounding to a sheet, and places each copy's
        /// front, then its back when PanelDoble is set. With NumeroDeCartas 4, two cards of 3 and 1
        /// copies and PanelDoble, the order is F1 B1 F1 B1 F1 B1 F2 B2. No same-as-previous marks
        /// are set here.
        /// </summary>
        private static void Listado_Tabletop(ref ListadoImagenes[] L_Imagenes, bool PanelDoble, Mazo ElMazo)
        {
            int Tamano = ElMazo.NumeroDeCartas;
            if (PanelDoble)
                Tamano *= 2;
            L_Imagenes = new ListadoImagenes[Tamano];
            int IndiceImagenes = 0;
            for (int i = 0; i < ElMazo.Cartas.Length; i++)
            {
                CaraDeCarta CaraFrontalActual = ElMazo.Cartas[i].CaraFrontal;
                CaraDeCarta CaraTraseraActual = ElMazo.Cartas[i].CaraTrasera;
                for (int q = 0; q < ElMazo.Cartas[i].NumerodeCopias; q++)
                {
                    L_Imagenes[IndiceImagenes] = new ListadoImagenes(CaraFrontalActual);
                    IndiceImagenes++;
                    if (PanelDoble)
                    {
                        L_Imagenes[IndiceImagenes] = new ListadoImagenes(CaraTraseraActual);
                        IndiceImagenes++;
                    }
                }
            }
        }

        /// <summary>
        /// Reorders the normal list into booklet sheet order by pairing the last remaining page
        /// with the first; with 8 pages the result is 7,0 | 6,1 | 5,2 | 4,3, every second pair
        /// turned 180 degrees.
        /// </summary>
        private static void Listado_Libreto(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            Listado_Normal(ref L_Imagenes, ProyectoEntrada);
            // A folded sheet holds 4 pages, so the list is padded with empty pages at the end of
            // the reading order: at the start of the list when it was reversed for a right spine.
            int Relleno = (4 - L_Imagenes.Length % 4) % 4;
            // For example, 6 entries give Relleno 2 and 8 give 0. Listado_Normal already rounds to
            // whole grid pages, so slots are added only when that page size leaves a remainder by
            // 4.
            Array.Resize(ref L_Imagenes, L_Imagenes.Length + Relleno);
            if (ProyectoEntrada.Configuracion.Configuracionlibro.LomoLibro == ConfiguracionesActuales.ConfiguracionPortadaLibro.TiposLomoLibro.Derecha)
            {
                // Array.Copy treats overlapping source and destination ranges as if it went
                // through a temporary buffer, so shifting right inside the same array keeps every
                // page.
                Array.Copy(L_Imagenes, 0, L_Imagenes, Relleno, L_Imagenes.Length - Relleno);
                Array.Clear(L_Imagenes, 0, Relleno);
            }
            // A second array is needed because pages are read from both ends while pairs are
            // written from the start; writing in place would overwrite pages not yet read.
            ListadoImagenes[] L_ImagenesFixed = new ListadoImagenes[L_Imagenes.Length];
            // Half the length gives the number of pairs.
            int LugarActualMayor = L_Imagenes.Length / 2;
            int LugarActualMenor = L_Imagenes.Length - 1;
            int IndiceFixed = 0;
            bool VueltaPar = true;
            for (int i = 0; i < LugarActualMayor; i++)
            {
                L_ImagenesFixed[IndiceFixed] = L_Imagenes[LugarActualMenor];
                L_ImagenesFixed[IndiceFixed + 1] = L_Imagenes[i];
                if (!VueltaPar)
                {
                    // Every second pair is turned 180 degrees, so the facing sheet side reads the
                    // right way after folding; turning a side as a whole also swaps its halves, so
                    // the pair keeps the order of the first. Empty pages are not turned.
                    L_ImagenesFixed[IndiceFixed]?.ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion += 180;
                    L_ImagenesFixed[IndiceFixed + 1]?.ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion += 180;
                }
                LugarActualMenor--;
                IndiceFixed += 2;
                VueltaPar = !VueltaPar;
            }
            L_Imagenes = L_ImagenesFixed;
            RecalculaMismaQueAnterior(L_Imagenes);
        }

        /// <summary>
        /// Recalcula la marca "igual que la anterior" tras reordenar el listado, porque la de cada
        /// copia se puso en el orden de las cartas.
        /// </summary>
        private static void RecalculaMismaQueAnterior(ListadoImagenes[] L_Imagenes)
        {
            for (int i = 0; i < L_Imagenes.Length; i++)
            {
                if (L_Imagenes[i] != null)
                {
                    // The first slot, any slot after an empty one, and any slot that EsIgual
                    // rejects get false.
                    L_Imagenes[i].Es_Misma_Que_Anterior = i > 0 && L_Imagenes[i - 1] != null && L_Imagenes[i].EsIgual(L_Imagenes[i - 1]);
                }
            }
        }

        /// <summary>
        /// Runs after ModificaRotacion_EstiloAvanzado. A slot marked as the same as the previous
        /// one is unmarked when its template slot's rotation differs from the previous template
        /// slot's, since the two entries are then placed differently. Example: with template
        /// rotations 0, 90, 0, 90, slot 5 uses template 1 (90) and slot 4 uses template 0 (0), so
        /// slot 5 loses its mark.
        /// </summary>
        private static void ValidaIgualdad_EstiloAvanzado(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            // Slot 0 has no previous slot, so the loop starts at 1, and an empty list returns at
            // once.
            if (L_Imagenes.Length < 1)
            {
                return;
            }
            else
            {
                int LugarActualCiclico;
                for (int i = 1; i < L_Imagenes.Length; i++)
                {
                    if (L_Imagenes[i] != null && L_Imagenes[i].Es_Misma_Que_Anterior)
                    {
                        // The template repeats every ListadoCartas.Length slots, so the slot
                        // before a cycle's first one is the template's last.
                        LugarActualCiclico = i % ProyectoEntrada.PlantillAvanzada.ListadoCartas.Length;
                        if (ProyectoEntrada.PlantillAvanzada.ListadoCartas[LugarActualCiclico].Rotacion != ProyectoEntrada.PlantillAvanzada.ListadoCartas[(i - 1) % ProyectoEntrada.PlantillAvanzada.ListadoCartas.Length].Rotacion)
                        {
                            L_Imagenes[i].Es_Misma_Que_Anterior = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the template rotation to each slot in turn, cycling through ListadoCartas, so slot
        /// i gets template entry i modulo its length. Empty slots still move the cycle on, which
        /// keeps that pairing.
        /// </summary>
        private static void ModificaRotacion_EstiloAvanzado(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            if (L_Imagenes.Length == 0)
            {
                return;
            }
            int IndiceActualL_Imagenes = 0, IndiceActualListado = 0;
            do
            {
                if (L_Imagenes[IndiceActualL_Imagenes] != null)
                {
                    L_Imagenes[IndiceActualL_Imagenes].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion += ProyectoEntrada.PlantillAvanzada.ListadoCartas[IndiceActualListado].Rotacion;
                    // A single subtraction takes one turn off a sum from 361 to 720: 270 plus 180
                    // gives 450, which becomes 90, while exactly 360 stays 360.
                    if (L_Imagenes[IndiceActualL_Imagenes].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion > 360)
                    {
                        L_Imagenes[IndiceActualL_Imagenes].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion -= 360;
                    }
                }
                IndiceActualListado++;
                if (IndiceActualListado == ProyectoEntrada.PlantillAvanzada.ListadoCartas.Length)
                {
                    IndiceActualListado = 0;
                }
                IndiceActualL_Imagenes++;
            } while (IndiceActualL_Imagenes < L_Imagenes.Length);
        }
        #region Listado_Normal
        /// <summary>
        /// Picks the grid layout by back mode and configuration group. The right-spine reversal is
        /// applied only to the single-sided grid, and it moves the trailing empty slots to the
        /// front.
        /// </summary>
        private static void Listado_Normal(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            if (ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.ImagenTrasera != ImagenesTraseras.TraseraDiferente)
            {
                if (ProyectoEntrada.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo != GruposConfiguracion.Dados)
                {
                    Listado_Normal_SinTrasera(ref L_Imagenes, ProyectoEntrada);
                    if (ProyectoEntrada.Configuracion.Configuracionlibro.LomoLibro == ConfiguracionesActuales.ConfiguracionPortadaLibro.TiposLomoLibro.Derecha)
                    {
                        Array.Reverse(L_Imagenes);
                        RecalculaMismaQueAnterior(L_Imagenes);
                    }
                }
                else
                {
                    Listado_Normal_SinTrasera_Dados(ref L_Imagenes, ProyectoEntrada);
                }
            }
            else
            {
                Listado_Normal_ConTrasera(ref L_Imagenes, ProyectoEntrada);
            }
            // The two-sided and dice layouts size from the card count, so an empty deck can leave
            // no slots here; one blank white front is added so later steps have a slot.
            if (L_Imagenes.Length == 0)
            {
                Array.Resize(ref L_Imagenes, 1);
                CaraDeCarta nulo = new(ConfiguracionPrograma.Color_Blanco, CaraDeCarta.EnumTipoCara.Frontal, ImagenesGeneral.TiposImagenes.blanca);
                L_Imagenes[0] = new ListadoImagenes(nulo);
            }
        }
        /// <summary>
        /// A page is NumeroC slots, and the page count rounds up and is at least 1. Example: with a
        /// 3 by 3 grid and 20 cards, 20 / 9 = 2 with remainder 2, giving 3 pages and 27 slots, the
        /// last 7 left null.
        /// </summary>
        private static void Listado_Normal_SinTrasera(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            FuncionesGenerales.LogEnter(null);
            int NumeroC = ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.Columnas * ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.Filas;
            int Calculo = ProyectoEntrada.ElMazo.NumeroDeCartas / NumeroC;
            if (ProyectoEntrada.ElMazo.NumeroDeCartas % NumeroC != 0 || Calculo == 0)
            {
                Calculo++;
            }
            L_Imagenes = new ListadoImagenes[NumeroC * Calculo];
            int IndiceActual = 0;
            for (int i = 0; i < ProyectoEntrada.ElMazo.Cartas.Length; i++)
            {
                FuncionesGenerales.InsertaLog(i.ToString());
                for (int j = 0; j < ProyectoEntrada.ElMazo.Cartas[i].NumerodeCopias; j++)
                {
                    L_Imagenes[IndiceActual] = new ListadoImagenes(ProyectoEntrada.ElMazo.Cartas[i].CaraFrontal);
                    // Copies after the first of the same card are marked directly, without
                    // EsIgual, since each one holds the same front.
                    if (j > 0)
                    {
                        L_Imagenes[IndiceActual].Es_Misma_Que_Anterior = true;
                    }
                    IndiceActual++;
                }
            }
            FuncionesGenerales.LogExit(null);
        }
        /// <summary>
        /// Each sheet takes 2 × NumeroC slots: a front page followed by a back page. Base jumps to
        /// the next sheet when a front page is full. Unlike the single-sided layout, the sheet
        /// count is not raised to 1 for an empty deck.
        /// </summary>
        private static void Listado_Normal_ConTrasera(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            FuncionesGenerales.LogEnter(null);
            int Base = 0;
            int Columnas = ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.Columnas;
            int NumeroC = Columnas * ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.Filas;
            int Calculo = ProyectoEntrada.ElMazo.NumeroDeCartas / NumeroC;
            if (ProyectoEntrada.ElMazo.NumeroDeCartas % NumeroC != 0)
            {
                Calculo++;
            }
            L_Imagenes = new ListadoImagenes[Calculo * NumeroC * 2];
            int IndiceEliminaHuecos = 0;
            int IndiceActual = 0;
            int ColumnaActual, FilaActual;
            // Columns are counted from the right, so each back lands in the mirrored column of the
            // same row, matching a sheet turned about its vertical axis.
            ColumnaActual = Columnas - 1;
            FilaActual = 0;
            int IndiceTrasera, IndiceFrontal;
            for (int i = 0; i < ProyectoEntrada.ElMazo.Cartas.Length; i++)
            {
                CaraDeCarta NuevaCaraFrontal = ProyectoEntrada.ElMazo.Cartas[i].CaraFrontal;
                CaraDeCarta NuevaCaraTrasera = ProyectoEntrada.ElMazo.Cartas[i].CaraTrasera;
                FuncionesGenerales.InsertaLog(i.ToString());
                for (int j = 0; j < ProyectoEntrada.ElMazo.Cartas[i].NumerodeCopias; j++)
                {
                    IndiceFrontal = Base + IndiceActual;
                    IndiceTrasera = Listado_Normal_ConTrasera_indice_trasera(Base, NumeroC, ColumnaActual, FilaActual, Columnas, IndiceFrontal, ProyectoEntrada.Configuracion.GrupoProyectoGeneral.TipoProyecto);
                    L_Imagenes[IndiceFrontal] = new ListadoImagenes(NuevaCaraFrontal);
                    L_Imagenes[IndiceTrasera] = new ListadoImagenes(NuevaCaraTrasera);
                    if (ProyectoEntrada.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposProyectos.EstilosAvanzados)
                    {
                        // The template slot is picked by the front's position on its page, since
                        // IndiceTrasera here is the front index plus NumeroC.
                        if (ProyectoEntrada.PlantillAvanzada.ListadoCartas[IndiceTrasera % NumeroC].Rotacion == 90)
                        {
                            // The 180 is added to this copy's entry only, not to the card's own back.
                            L_Imagenes[IndiceTrasera].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion += 180;
                        }
                    }
                    // After the last slot of a page the counters reset, and the next sheet starts
                    // at NumeroC × 2 × sheet number.
                    if (IndiceActual < NumeroC - 1)
                    {
                        IndiceActual++;
                        ColumnaActual--;
                        if (ColumnaActual < 0)
                        {
                            ColumnaActual = Columnas - 1;
                            FilaActual++;
                        }
                    }
                    else
                    {
                        IndiceActual = 0;
                        FilaActual = 0;
                        ColumnaActual = Columnas - 1;
                        IndiceEliminaHuecos++;
                        Base = NumeroC * 2 * IndiceEliminaHuecos;
                    }
                }
            }
            Listado_Normal_ConTrasera_Fin(ref L_Imagenes);
            FuncionesGenerales.LogExit(null);
        }

        /// <summary>
        /// For advanced styles the back sits straight behind the front at front + block. Otherwise
        /// the column is mirrored. Example: with 3 columns, fronts at row slots 0, 1, 2 get backs
        /// at base + NumeroC + 2, + 1 and + 0.
        /// </summary>
        private static int Listado_Normal_ConTrasera_indice_trasera(int indice_base, int tamano_bloque, int columna_actual, int fila_actual, int NumeroColumnas, int indice_frontal, TiposProyectos TEntrada)
        {
            if (TEntrada == TiposProyectos.EstilosAvanzados)
            {
                return indice_frontal + tamano_bloque;
            }
            return indice_base + tamano_bloque + columna_actual + fila_actual * NumeroColumnas;
        }
        /// <summary>
        /// Marks are set from EsIgual once all slots are placed, because backs are mirrored and
        /// interleaved by page, so slot order differs from copy order. Slot 0 is never marked.
        /// </summary>
        private static void Listado_Normal_ConTrasera_Fin(ref ListadoImagenes[] L_Imagenes)
        {
            for (int i = 1; i < L_Imagenes.Length; i++)
            {
                if (L_Imagenes[i] != null)
                {
                    L_Imagenes[i].Es_Misma_Que_Anterior = L_Imagenes[i].EsIgual(L_Imagenes[i - 1]);
                }
            }
        }

        /// <summary>
        /// Returns the current card's front while cards remain and the project's blank face
        /// afterwards, so face slots past the end of the deck are blank.
        /// </summary>
        private static ListadoImagenes Listado_Normal_SinTrasera_Dados_Switch_Default(int IndiceCartaActual, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            if (IndiceCartaActual < ProyectoEntrada.ElMazo.Cartas.Length)
            {
                return new ListadoImagenes(ProyectoEntrada.ElMazo.Cartas[IndiceCartaActual].CaraFrontal);
            }
            return new ListadoImagenes(ProyectoEntrada.Configuracion.CaraBlanca);
        }
        /// <summary>
        /// Each die is a group of 15 slots. Slots 12 and 14 are white blanks, 13 is the hexagon
        /// turned 270, 0, 6 and 9 are the hexagon unturned, and 2, 8 and 11 are the hexagon with
        /// its first flag set. The other six slots (1, 3, 4, 5, 7, 10) take card faces, and only
        /// they return true so the caller moves to the next copy. The hexagon name comes from
        /// CreaHexagonoDado on every call.
        /// </summary>
        private static (ListadoImagenes, bool) Listado_Normal_SinTrasera_Dados_Switch(int IndiceCaraActual, int IndiceCartaActual, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            string NombreHexagono = ImagenesGeneral.CreaHexagonoDado();
            FuncionesGenerales.InsertaLog(IndiceCaraActual.ToString());
            switch (IndiceCaraActual)
            {
                case 12:
                case 14:
                    return (new ListadoImagenes(ImagenesGeneral.TiposImagenes.blanca, ConfiguracionPrograma.Color_Blanco, 0, false, false, false), false);
                case 13:
                    return (new ListadoImagenes(ImagenesGeneral.TiposImagenes.normal, NombreHexagono, 270, false, false, false), false);
                case 0:
                case 6:
                case 9:
                    return (new ListadoImagenes(ImagenesGeneral.TiposImagenes.normal, NombreHexagono, 0, false, false, false), false);
                case 2:
                case 8:
                case 11:
                    return (new ListadoImagenes(ImagenesGeneral.TiposImagenes.normal, NombreHexagono, 0, true, false, false), false);
                default:
                    return (Listado_Normal_SinTrasera_Dados_Switch_Default(IndiceCartaActual, ProyectoEntrada), true);
            }
        }

        /// <summary>
        /// One die per 6 copies, rounded up, with 15 slots each. Example: a deck with
        /// NumeroDeCartas 8 whose copies total 8 gives 2 dice and 30 slots, the second die showing
        /// 2 cards and 4 blank faces.
        /// </summary>
        private static void Listado_Normal_SinTrasera_Dados(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.Proyecto ProyectoEntrada)
        {
            FuncionesGenerales.LogEnter(null);
            int Base = ProyectoEntrada.ElMazo.NumeroDeCartas / 6;
            if (ProyectoEntrada.ElMazo.NumeroDeCartas % 6 != 0)
            {
                Base++;
            }
            L_Imagenes = new ListadoImagenes[Base * 15];
            int IndiceCaraActual = 0;
            int IndiceCartaActual = 0;
            int IndiceFila = 0;
            int IndiceCopiaActual = 0;
            int IndiceActual, IndiceFilaBase;
            IndiceFilaBase = IndiceFila * 15;
            IndiceActual = IndiceFilaBase + IndiceCaraActual;
            // An empty deck gives no die, and the caller's empty-deck fallback fills the list.
            while (IndiceFila < Base)
            {
                (L_Imagenes[IndiceActual], bool AumentarCarta) = Listado_Normal_SinTrasera_Dados_Switch(IndiceCaraActual, IndiceCartaActual, ProyectoEntrada);
                if (AumentarCarta)
                {
                    // Past the last card the counters stop, and the default case keeps returning
                    // the blank face.
                    if (IndiceCartaActual < ProyectoEntrada.ElMazo.Cartas.Length)
                    {
                        IndiceCopiaActual++;
                        if (IndiceCopiaActual == ProyectoEntrada.ElMazo.Cartas[IndiceCartaActual].NumerodeCopias)
                        {
                            IndiceCartaActual++;
                            IndiceCopiaActual = 0;
                        }
                    }
                }
                IndiceCaraActual++;
                // IndiceActual is computed before the wrap, so at face 15 it already equals the
                // next die's base, which is the index of that die's face 0.
                IndiceActual = IndiceFilaBase + IndiceCaraActual;
                if (IndiceCaraActual == 15)
                {
                    IndiceCaraActual = 0;
                    IndiceFila++;
                    IndiceFilaBase = IndiceFila * 15;
                }
            }
            FuncionesGenerales.LogExit(null);
        }
        #endregion
        /// <summary>
        /// A copy repeats the slot before it only when it is not the first copy and not at column
        /// 0; the slot before column 0 is the last back of the previous row.
        /// </summary>
        private static bool Listado_Gutterfold_DevuelveCartaIgual(int indice_copias, int columna_actual)
        {
            bool Igual_Que_Anterior = false;
            if (indice_copias > 0)
            {
                if (columna_actual != 0)
                {
                    Igual_Que_Anterior = true;
                }
            }
            return Igual_Que_Anterior;
        }
        /// <summary>
        /// Each row of ValorColumnas fronts is followed by a row with their backs in the same
        /// columns, so a row pair is 2 × columns slots and Base moves by that much. Example: with 4
        /// columns and 10 cards, 3 row pairs give 24 slots.
        /// </summary>
        private static void Listado_Gutterfold(ref ListadoImagenes[] L_Imagenes, EspacioProyecto.ConfiguracionProyectoVActual configuracion, Mazo ElMazo)
        {
            FuncionesGenerales.LogEnter(null);
            int ColumnaActual = 0;
            int Base = 0;
            int ValorColumnas = configuracion.DisposicionImpresionProyecto.Columnas;
            int CalculoBase = ElMazo.NumeroDeCartas / ValorColumnas;
            // With a shared back, u marks every back after the first one in its row as the same as
            // the previous slot; it resets when a row fills.
            bool u = false;
            if (ElMazo.NumeroDeCartas % ValorColumnas != 0)
            {
                CalculoBase++;
            }
            L_Imagenes = new ListadoImagenes[CalculoBase * ValorColumnas * 2];
            int IndiceFrontal, IndiceTrasero;
            for (int IndiceActual = 0; IndiceActual < ElMazo.Cartas.Length; IndiceActual++)
            {
                FuncionesGenerales.InsertaLog(IndiceActual.ToString());
                for (int IndiceCopiasActual = 0; IndiceCopiasActual < ElMazo.Cartas[IndiceActual].NumerodeCopias; IndiceCopiasActual++)
                {
                    IndiceFrontal = Base + ColumnaActual;
                    IndiceTrasero = IndiceFrontal + ValorColumnas;
                    bool igual_que_anterior = Listado_Gutterfold_DevuelveCartaIgual(IndiceCopiasActual, ColumnaActual);
                    L_Imagenes[IndiceFrontal] = new ListadoImagenes(ElMazo.Cartas[IndiceActual].CaraFrontal)
                    {
                        Es_Misma_Que_Anterior = igual_que_anterior
                    };
                    if (configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual)
                    {
                        L_Imagenes[IndiceTrasero] = new ListadoImagenes(configuracion.CaraTraseraIgual)
                        {
                            Es_Misma_Que_Anterior = u
                        };
                        u = true;
                    }
                    else
                    {
                        L_Imagenes[IndiceTrasero] = new ListadoImagenes(ElMazo.Cartas[IndiceActual].CaraTrasera)
                        {
                            Es_Misma_Que_Anterior = igual_que_anterior
                        };
                    }
                    // One face of each pair is turned 180, the front unless FoldBottom is set,
                    // since folding over the gutter turns one side upside down relative to the
                    // other.
                    if (!configuracion.DisposicionImpresionProyecto.FoldBottom)
                    {
                        L_Imagenes[IndiceFrontal].ListadoImagenes_PropiedadesRotacion.CambiaDatosRotacionSoloAngulo(180);
                    }
                    else
                    {
                        L_Imagenes[IndiceTrasero].ListadoImagenes_PropiedadesRotacion.CambiaDatosRotacionSoloAngulo(180);
                    }
                    ColumnaActual++;
                    if (ColumnaActual == ValorColumnas)
                    {
                        u = false;
                        ColumnaActual = 0;
                        Base += ValorColumnas * 2;
                    }
                }
            }
            FuncionesGenerales.LogExit(null);
        }
        /// <summary>
        /// Lays out blocks of 8 fronts, one card per source position, without expanding copies. In
        /// each block, positions 0 to 3 are written in reverse and turned 180 on top of the face's
        /// own angle, and 4 to 7 are copied as they are. Example: with 10 cards, the second block
        /// puts card 8 at slot 11 and card 9 at slot 10 and leaves its other slots null.
        /// </summary>
        private static void Listado_Pocketfold(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo)
        {
            FuncionesGenerales.LogEnter(null);
            int total_cards = ElMazo.NumeroDeCartas;
            int calc_ciclos = (total_cards + 8 - 1) / 8;
            L_Imagenes = new ListadoImagenes[calc_ciclos * 8];
            (int indice_destino, int indice_actual, int angulo_actual)[] indices = new (int indice_destino, int indice_actual, int angulo_actual)[]{
            (0, 3, 180), // la 0 de la hoja se queda con la 3 y se le da la vuelta
            (1, 2, 180), // la 1 de la hoja se queda con la 2 y se le da la vuelta
            (2, 1, 180), // la 2 de la hoja se queda con la 1 y se le da la vuelta
            (3, 0, 180), // la 3 de la hoja se queda con la 0 y se le da la vuelta
            (4, 4, 0), // la cuatro se queda como está
            (5, 5, 0), // la cinco se queda como está
            (6, 6, 0), // la seis se queda como está
            (7, 7, 0), // la siete se queda como está
            };
            for (int ciclo_actual = 0; ciclo_actual < calc_ciclos; ciclo_actual++)
            {
                int mazo_base = ciclo_actual * 8;
                foreach (var mapping in indices)
                {
                    int indice_imagen = mazo_base + mapping.indice_actual;
                    if (indice_imagen < total_cards)
                    {
                        CaraDeCarta cara_frontal_actual = ElMazo.Cartas[indice_imagen].CaraFrontal;
                        ListadoImagenes nuevo_listado_imagenes = new(cara_frontal_actual);
                        // Sets the entry's angle from the face's angle plus the block offset; the
                        // face in the deck is not changed.
                        nuevo_listado_imagenes.ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion = cara_frontal_actual.PropiedadesRotacion.Angulo_Rotacion + mapping.angulo_actual;
                        L_Imagenes[mazo_base + mapping.indice_destino] = nuevo_listado_imagenes;
                    }
                }
                FuncionesGenerales.InsertaLog($"Block {ciclo_actual} processed");
            }
            FuncionesGenerales.LogExit(null);
        }
        /// <summary>
        /// Maps a slot in an 8-slot block to the card shown there: slots 0 to 7 show cards 0, 1, 7,
        /// 2, 6, 3, 5, 4.
        /// </summary>
        private static int DevuelvePocketMod_IndiceCarta(int Indice)
        {
            int IndiceCarta;
            switch (Indice)
            {
                case 0:
                    IndiceCarta = 0;
                    break;
                case 1:
                    IndiceCarta = 1;
                    break;
                case 2:
                    IndiceCarta = 7;
                    break;
                case 3:
                    IndiceCarta = 2;
                    break;
                case 4:
                    IndiceCarta = 6;
                    break;
                case 5:
                    IndiceCarta = 3;
                    break;
                case 6:
                    IndiceCarta = 5;
                    break;
                case 7:
                    IndiceCarta = 4;
                    break;
                default:
                    IndiceCarta = 0;
                    break;
            }
            return IndiceCarta;
        }
        /// <summary>
        /// Returns null and 0 when the mapped card is past the deck. Otherwise datos is the face's
        /// own rotation object, so the angle is applied to the card in the deck before the entry is
        /// built from it, and the returned angle is read back from that object.
        /// </summary>
        private static (ListadoImagenes, int) DevuelvePocketMod(int Indice, int CalculoBase, int Angulo, Mazo ElMazo)
        {
            int IndiceCarta = DevuelvePocketMod_IndiceCarta(Indice);
            if (IndiceCarta + CalculoBase >= ElMazo.Cartas.Length)
            {
                return (null, 0);
            }
            IndiceCarta += CalculoBase;
            ImagenesGeneral.PropiedadesRotacion datos = ElMazo.Cartas[IndiceCarta].CaraFrontal.PropiedadesRotacion;
            datos.CambiaDatosRotacionSoloAngulo(Angulo);
            return (new ListadoImagenes(ElMazo.Cartas[IndiceCarta].CaraFrontal), datos.Angulo_Rotacion);
        }
        /// <summary>
        /// Blocks of 8 slots, rounded up; even slots are turned 270 and odd ones 90, and slots
        /// whose card is past the deck stay null. Example: with 10 cards, 2 blocks give 16 slots,
        /// and block 1 fills only slots 8 and 9 (cards 8 and 9), since its other slots map past
        /// card 9.
        /// </summary>
        private static void Listado_Pocketmod(ref ListadoImagenes[] L_Imagenes, Mazo ElMazo)
        {
            FuncionesGenerales.LogEnter(null);
            int CalculoBase = ElMazo.NumeroDeCartas / 8;
            if (ElMazo.NumeroDeCartas % 8 != 0)
            {
                CalculoBase++;
            }
            L_Imagenes = new ListadoImagenes[CalculoBase * 8];
            for (int Ciclos = 0; Ciclos < CalculoBase; Ciclos++)
            {
                FuncionesGenerales.InsertaLog(Ciclos.ToString());
                int MazoBase = Ciclos * 8;
                for (int Secuencia = 0; Secuencia < 8; Secuencia++)
                {
                    int Rotacion = Secuencia % 2 == 0 ? 270 : 90;
                    int IndiceAPasar = Secuencia + MazoBase;
                    (ListadoImagenes imagenActual, int AnguloReal) = DevuelvePocketMod(Secuencia, MazoBase, Rotacion, ElMazo);
                    if (imagenActual != null)
                    {
                        L_Imagenes[IndiceAPasar] = imagenActual;
                        // The angle returned by DevuelvePocketMod overwrites whatever the new
                        // entry took from the face.
                        L_Imagenes[IndiceAPasar].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion = AnguloReal;
                    }
                }
            }
            FuncionesGenerales.LogExit(null);
        }
    }
}
