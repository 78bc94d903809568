/*
 * Computes endpoint coordinates, in points, for the short cross-shaped cut marks drawn at card
 * corners. DevuelvePosiciones_LineasCorte_Cruz walks each leading and trailing card edge of a
 * uniform grid read from ClaseGeneral.configuracion. At each crossing it asks DevuelvePosicion for
 * the span of a horizontal and a vertical arm, and with a full cross the arms on the outer lines
 * can reach the paper edge. DevuelvePosiciones_LineasCorte_Cruz_EstiloAvanzado instead places four
 * crosses per card from a template's card list and a caller-supplied position array. Both fill
 * four-dimensional arrays through InsertaEnArray, whose last index is a segment's start or end
 * point.
 */
using ClasesGlobalesPNPTool.Maquetacion;
using ClasesGlobalesPNPTool.Tipos;
using PuntosXY = ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.LineasCorte;

public static class LineasCorteCruz
{
    /// <summary>
    /// Returns a one-axis span packed into a PuntoXYDoble: X holds the start and Y the end, both in
    /// points, not a coordinate pair. The span runs 2 mm either side of PosicionCentral, so a
    /// centre of 50 mm gives 48 mm to 52 mm.
    /// </summary>
    public static PuntosXY.PuntoXYDoble DevuelvePosicion(XUnit PosicionCentral, bool PintarCruzCompleta, int IndiceEje,
        int TotalEjeje, XUnit TamanoEje)
    {
        var Pos_Menor = XUnit.FromMillimeter(PosicionCentral.Millimeter - 2);
        var Pos_Mayor = XUnit.FromMillimeter(PosicionCentral.Millimeter + 2);

        if (!PintarCruzCompleta)
            return new PuntosXY.PuntoXYDoble
                (Pos_Menor.Point, Pos_Mayor.Point);

        // For a full cross the first line on the axis starts at 0 and the last ends at TamanoEje,
        // so outer arms run to the paper edge; a 50 mm centre at index 0 gives 0 to 52 mm, while
        // interior indices keep the 4 mm span.
        if (PintarCruzCompleta)
        {
            if (IndiceEje == 0)
                Pos_Menor = (XUnit)0;

            if (IndiceEje == TotalEjeje - 1) Pos_Mayor = TamanoEje;

            return new PuntosXY.PuntoXYDoble
                (Pos_Menor.Point, Pos_Mayor.Point);
        }

        return new PuntosXY.PuntoXYDoble();
    }


    /// <summary>
    /// Result is indexed [column edge, row edge, arm, endpoint], with arm 0 horizontal and arm 1
    /// vertical. Each card contributes two edges per axis, so a 3x2 grid yields 6x4 crossings.
    /// </summary>
    public static PuntosXY.PuntoXYDoble[,,,]
        DevuelvePosiciones_LineasCorte_Cruz(bool PintarCruzCompleta,
            FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneral)
    {
        var LineaCorte = ClaseGeneral.configuracion;

        var NumeroColumnas = LineaCorte.DisposicionImpresionProyecto.Columnas * 2;
        var NumeroFilas = LineaCorte.DisposicionImpresionProyecto.Filas * 2;

        var IndiceColumna = 0;
        var indiceFila = 0;

        var Separacion = LineaCorte.CuadriculaProyecto.Separacion;
        var Sangrado = LineaCorte.CuadriculaProyecto.Sangrado;

        var ResultadoArray = new PuntosXY.PuntoXYDoble[NumeroColumnas, NumeroFilas, 2, 2];
        //------------------------------

        XUnit Pos_menor;
        XUnit Pos_mayor;


        // This loop walks column lines. Even indices are a card's leading edge
        // and advance IndiceColumna; odd indices reuse the already advanced index, so they mark
        // the trailing edge of the same card.
        for (var ind_columna = 0; ind_columna < NumeroColumnas; ind_columna++)
        {
            // The row counter restarts for every column, so each column line recomputes the same
            // row edges with the frame height and Y gap.
            indiceFila = 0;

            // BaseX uses IndiceColumna before the branch changes it. With start S, frame width M,
            // gap G and bleed B the X values are S+B, S+M-B, S+M+G+B, S+2M+G-B, so card k spans
            // S+k(M+G)+B to S+(k+1)M+kG-B, the trim lines inside each frame's bleed.
            var BaseX = ClaseGeneral.PosicionEnHojaPDFInicial.X + IndiceColumna * ClaseGeneral.Tamano_Marco.X;

            if (ind_columna % 2 == 1)
            {
                Pos_mayor = (XUnit)(BaseX + Separacion.X * (IndiceColumna - 1) - Sangrado);
            }
            else
            {
                Pos_mayor = (XUnit)(BaseX + Separacion.X * IndiceColumna + Sangrado);
                IndiceColumna++;
            }

            for (var ind_fila = 0; ind_fila < NumeroFilas; ind_fila++)
            {
                var BaseYY = ClaseGeneral.PosicionEnHojaPDFInicial.Y + indiceFila * ClaseGeneral.Tamano_Marco.Y;

                if (ind_fila % 2 == 1)
                    Pos_menor = (XUnit)(BaseYY + Separacion.Y * (indiceFila - 1) - Sangrado);
                else
                {
                    Pos_menor = (XUnit)(BaseYY + Separacion.Y * indiceFila + Sangrado);

                    indiceFila++;
                }
                // ---------------------------------------

                var PValores = DevuelvePosicion(Pos_mayor, PintarCruzCompleta,
                    ind_columna,
                    NumeroColumnas,
                    LineaCorte.DisposicionImpresionProyecto.Papel.Tamano.X);


                InsertaEnArray(ref ResultadoArray, ind_columna, ind_fila, 0,
                    new PuntosXY.PuntoXYDoble(PValores.X, Pos_menor.Point),
                    new PuntosXY.PuntoXYDoble(PValores.Y, Pos_menor.Point));

                //----------------------
                PValores = DevuelvePosicion(Pos_menor, PintarCruzCompleta, ind_fila, NumeroFilas,
                    LineaCorte.DisposicionImpresionProyecto.Papel.Tamano.Y);

                // Vertical arm at the column's X, spanning the row Y range just computed from the
                // row index and paper height.
                InsertaEnArray(ref ResultadoArray, ind_columna, ind_fila, 1,
                    new PuntosXY.PuntoXYDoble(Pos_mayor.Point, PValores.X),
                    new PuntosXY.PuntoXYDoble(Pos_mayor.Point, PValores.Y));
            }
        }

        return ResultadoArray;
    }


    /// <summary>
    /// Stores P1 and P2 as endpoints 0 and 1 of the segment at [Columna, Fila, Posicion]. Both
    /// methods use it, so the first two indices mean either crossing edges or card and corner.
    /// </summary>
    private static void InsertaEnArray(
        ref PuntosXY.PuntoXYDoble[,,,] ArrayEntrada,
        int Columna,
        int Fila,
        int Posicion,
        PuntosXY.PuntoXYDoble P1,
        PuntosXY.PuntoXYDoble P2)
    {
        ArrayEntrada[Columna, Fila, Posicion, 0] = P1;
        ArrayEntrada[Columna, Fila, Posicion, 1] = P2;
    }

    //-------------------------------------------

    public static PuntosXY.PuntoXYDoble[,,,] DevuelvePosiciones_LineasCorte_Cruz_EstiloAvanzado(
        FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneral,
        PuntosXY.PuntoXUnit[,] ArrayPosicionesEntrada)
    {
        // Result is [card, corner, arm, endpoint]; each card gets four crosses with 2 mm arms (4
        // mm overall). The template's card count sets the first dimension, so
        // ArrayPosicionesEntrada needs at least that many rows.
        var Plantilla = ClaseGeneral.configuracionPlantillaAvanzada;

        var ArrayResultado = new PuntosXY.PuntoXYDoble[Plantilla.ListadoCartas.Length, 4, 2, 2];

        var TamanoLineasCorte = XUnit.FromMillimeter(2);

        var TamanoTotalLineasCorte = (XUnit)(TamanoLineasCorte * 2);
        var Sangrado = Plantilla.Sangrado;

        PuntosXY.PuntoXUnit PI;
        PuntosXY.PuntoXUnit PF;

        for (var Indice = 0; Indice < Plantilla.ListadoCartas.Length; Indice++)
        {
            // Copia: la posición de la maquetación no se toca, así no se desplaza en cada hoja.
            var PosArray = new PuntosXY.PuntoXUnit(ArrayPosicionesEntrada[Indice, 0]);

            // Adding the bleed moves from the frame corner to the trim corner; a position of (10,
            // 20) mm with 3 mm bleed becomes (13, 23).
            PosArray.X += Sangrado;
            PosArray.Y += Sangrado;

            // Corner 0: horizontal arm, then vertical. Each later corner is derived from the
            // previous PI and PF, so these statements must keep their order.
            PI = new PuntosXY.PuntoXUnit((XUnit)(PosArray.X - TamanoLineasCorte), PosArray.Y);
            PF = new PuntosXY.PuntoXUnit((XUnit)(PI.X + TamanoTotalLineasCorte), PI.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                0, 0,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));

            PI = new PuntosXY.PuntoXUnit((XUnit)(PI.X + TamanoLineasCorte), (XUnit)(PosArray.Y - TamanoLineasCorte));
            PF = new PuntosXY.PuntoXUnit(PI.X, (XUnit)(PI.Y + TamanoTotalLineasCorte));

            InsertaEnArray(ref ArrayResultado,
                Indice,
                0, 1,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));

            //----------------------

            PI = new PuntosXY.PuntoXUnit((XUnit)(PI.X + Plantilla.ListadoCartas[Indice].Tamano.X - 2 * Sangrado),
                PI.Y);

            // Corner 1 lies at X + width - 2*bleed, the right trim edge (13 + 63 - 6 = 70 mm for a
            // 63 mm card). PI.Y and PF.Y still hold corner 0's vertical span, so this corner
            // stores its vertical arm first.
            PF = new PuntosXY.PuntoXUnit(PI.X, PF.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                1, 0,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));


            // PI.Y was Y - 2 mm, so adding 2 mm puts corner 1's horizontal arm back on the trim
            // row.
            PI = new PuntosXY.PuntoXUnit((XUnit)(PI.X - TamanoLineasCorte), (XUnit)(PI.Y + TamanoLineasCorte));
            PF = new PuntosXY.PuntoXUnit((XUnit)(PI.X + TamanoTotalLineasCorte),
                PI.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                1, 1,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));


            //----------------------

            PI = new PuntosXY.PuntoXUnit(PI.X, (XUnit)(PI.Y + Plantilla.ListadoCartas[Indice].Tamano.Y - 2 * Sangrado));

            // Corner 2 is at the bottom trim, Y + height - 2*bleed (23 + 88 - 6 = 105 mm). PF.X
            // still holds right X + 2 mm, so the horizontal arm comes first here.
            PF = new PuntosXY.PuntoXUnit(PF.X, PI.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                2, 0,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));

            PI = new PuntosXY.PuntoXUnit((XUnit)(PI.X + TamanoLineasCorte), (XUnit)(PI.Y - TamanoLineasCorte));
            PF = new PuntosXY.PuntoXUnit(PI.X, (XUnit)(PI.Y + TamanoTotalLineasCorte));

            InsertaEnArray(ref ArrayResultado,
                Indice,
                2, 1,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));


            //----------------------
            PI = new PuntosXY.PuntoXUnit(PosArray.X, PI.Y);

            // Corner 3 returns to the shifted left X. PF.Y still holds bottom + 2 mm from the
            // previous arm, so the vertical arm is written first.
            PF = new PuntosXY.PuntoXUnit(PI.X, PF.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                3, 0,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));

            PI = new PuntosXY.PuntoXUnit((XUnit)(PosArray.X - TamanoLineasCorte), (XUnit)(PI.Y + TamanoLineasCorte));
            PF = new PuntosXY.PuntoXUnit((XUnit)(PosArray.X + TamanoLineasCorte), PI.Y);

            InsertaEnArray(ref ArrayResultado,
                Indice,
                3, 1,
                new PuntosXY.PuntoXYDoble(PI.X.Point, PI.Y.Point),
                new PuntosXY.PuntoXYDoble(PF.X.Point, PF.Y.Point));
        }

        return ArrayResultado;
    }
}
