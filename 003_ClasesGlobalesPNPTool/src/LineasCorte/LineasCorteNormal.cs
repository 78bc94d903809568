/*
 * Computes long straight cut lines for a uniform card grid, drawn only in the margins so they stop
 * short of the cards. The public entry chooses vertical lines, one per column edge, or horizontal
 * lines, one per row edge. Both builders use the same helpers: EstableceBools detects gap and
 * bleed, FijaColumnasOFilas sets the line count, ModificaPosInicial advances a running position,
 * and ModificaPosPintar nudges each drawn line onto the trim edge. Every line yields two segments,
 * from the paper edge to the grid and from the grid to the opposite edge.
 */
using ClasesGlobalesPNPTool.Maquetacion;
using ClasesGlobalesPNPTool.Tipos;
using PuntosXY = ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace ClasesGlobalesPNPTool.LineasCorte;

public static class LineasCorteNormal
{
    public static PuntosXY.PuntoXYDoble[,] DevuelvePosiciones_LineasCorte_Normal(bool Columnas, int SeparacionCarta,
        FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneralEntrada)
    {
        return !Columnas
            ? DevuelvePosiciones_LineasCorte_Normal_Filas(SeparacionCarta, ClaseGeneralEntrada)
            : DevuelvePosiciones_LineasCorte_Normal_Columnas(SeparacionCarta, ClaseGeneralEntrada);
    }

    /// <summary>
    /// Returns the last loop index, not the count. With a gap or bleed each card has its own two
    /// edges (3 columns give 5, so 6 lines); without them neighbours share edges (3 columns give 3,
    /// so 4 lines).
    /// </summary>
    private static int FijaColumnasOFilas(bool TieneSeparacion, int ColumnasOFilas)
    {
        if (TieneSeparacion)
            return 2 * ColumnasOFilas - 1;

        return ColumnasOFilas;
    }

    /// <summary>
    /// Offset from the grid start to where the second segment begins: past every frame and gap,
    /// back by the bleed to the trim line, plus SeparacionCarta points of clearance. Bleed 9,
    /// clearance 5, three 180 frames and gap 10 give -9+5+540+20 = 556.
    /// </summary>
    private static double EstablecePosicionFinal(XUnit Sangrado, int SeparacionCarta, XUnit TamanoMarco,
        int NoColumnasOFilas, XUnit Separacion)
    {
        return -Sangrado.Point + SeparacionCarta + TamanoMarco.Point * NoColumnasOFilas +
               Separacion.Point * (NoColumnasOFilas - 1);
    }

    /// <summary>
    /// Step added to the running position before each line. Without gap or bleed every step is one
    /// frame. Otherwise odd indices add a frame (leading to trailing edge of one card) and even
    /// indices past 1 add the gap, or nothing when only bleed exists. Frame 180 and gap 10 give
    /// positions 0, 180, 190, 370.
    /// </summary>
    private static XUnit ModificaPosInicial(int IndiceFilaColumna, bool TieneSeparacionoSangrado, XUnit TamanoMarco,
        bool EsPar, XUnit Separacion, bool TieneSeparacion)
    {
        if (IndiceFilaColumna <= 0)
            return XUnit.Zero;

        if (!TieneSeparacionoSangrado)
            return TamanoMarco;
        if (TieneSeparacionoSangrado && !EsPar)
            return TamanoMarco;
        if (TieneSeparacion && IndiceFilaColumna > 1 && EsPar)
            return Separacion;
        return XUnit.Zero;
    }

    /// <summary>
    /// Applied only to the drawn copy, so it never accumulates: even (leading) edges move in by the
    /// bleed, odd (trailing) edges move back by it.
    /// </summary>
    private static XUnit ModificaPosPintar(bool TieneSangrado, bool EsPar, XUnit Sangrado)
    {
        if (!TieneSangrado)
            return XUnit.Zero;
        if (!EsPar)
            return (XUnit)(-Sangrado);
        return Sangrado;
    }

    private static (bool TieneSeparacion, bool TieneSangrado, bool TieneSeparacionoSangrado) EstableceBools(
        XUnit Separacion, XUnit Sangrado)
    {
        // Only strictly positive values count, so a zero or negative gap or bleed is treated as
        // absent.
        var TieneSeparacion = Separacion.Point > 0;
        var TieneSangrado = Sangrado.Point > 0;
        var TieneSeparacionoSangrado = TieneSeparacion || TieneSangrado;

        return (TieneSeparacion, TieneSangrado, TieneSeparacionoSangrado);
    }

    public static PuntosXY.PuntoXYDoble[,] DevuelvePosiciones_LineasCorte_Normal_Columnas(int SeparacionCarta,
        FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneral)
    {
        var Posicion_Inicial = new PuntosXY.PuntoXUnit(ClaseGeneral.PosicionEnHojaPDFInicial);


        var Cuadricula = ClaseGeneral.configuracion.CuadriculaProyecto;
        var Sangrado = Cuadricula.Sangrado;
        var Separacion = Cuadricula.Separacion;

        var Proyecto = ClaseGeneral.configuracion.DisposicionImpresionProyecto;

        var TamanoMarco = ClaseGeneral.Tamano_Marco;

        // Vertical lines need the grid's height, so the extent uses the row count, frame height
        // and Y gap, while the line count below uses the X gap.
        var PosicionFinal = EstablecePosicionFinal(Sangrado, SeparacionCarta, ClaseGeneral.Tamano_Marco.Y,
            Proyecto.Filas, Separacion.Y);

        var SizePapel = Proyecto.Papel.Tamano.Y;


        var (TieneSeparacion, TieneSangrado, TieneSeparacionoSangrado) =
            EstableceBools(Separacion.X, Sangrado);


        var VeceseRepite = FijaColumnasOFilas(TieneSeparacionoSangrado, Proyecto.Columnas);
        
        var Resultado = new PuntosXY.PuntoXYDoble[VeceseRepite + 1, 4];

        for (var IndVeces = 0; IndVeces < VeceseRepite + 1; IndVeces++)
        {
            var EsPar = IndVeces % 2 == 0;

            // Posicion_Inicial carries the cumulative X of the current edge across iterations;
            // PInicial2 takes the bleed offset for drawing only.
            Posicion_Inicial.X += ModificaPosInicial(IndVeces, TieneSeparacionoSangrado, TamanoMarco.X,
                EsPar, Separacion.X, TieneSeparacion);


            var PInicial2 = new PuntosXY.PuntoXUnit(Posicion_Inicial);
            PInicial2.X += ModificaPosPintar(TieneSangrado, EsPar, Sangrado);


            //(0) - Bloque 1
            Resultado[IndVeces, 0] = new()
            {
                X = PInicial2.X.Point,
                Y = 0
            };

            // The first segment runs from the paper top to SeparacionCarta points above the first
            // row's trim line (start Y plus bleed).
            Resultado[IndVeces, 1] = new()
            {
                X = PInicial2.X.Point,
                Y = Posicion_Inicial.Y.Point + Sangrado.Point - SeparacionCarta
            };

            //(1) - Bloque 2
            Resultado[IndVeces, 2] = new()
            {
                X = PInicial2.X.Point,
                Y = Posicion_Inicial.Y.Point + PosicionFinal
            };

            // The second segment starts SeparacionCarta points below the last row's trim line and
            // ends at the paper height, so no line crosses the cards.
            Resultado[IndVeces, 3] = new()
            {
                X = PInicial2.X.Point,
                Y = SizePapel
            };

            //----------------------
        }
        
        return Resultado;
    }


    public static PuntosXY.PuntoXYDoble[,] DevuelvePosiciones_LineasCorte_Normal_Filas(int SeparacionCarta,
        FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneral)
    {
        var Posicion_Inicial = new PuntosXY.PuntoXUnit(ClaseGeneral.PosicionEnHojaPDFInicial);

        var Cuadricula = ClaseGeneral.configuracion.CuadriculaProyecto;
        var Sangrado = Cuadricula.Sangrado;
        var Separacion = Cuadricula.Separacion;

        var Proyecto = ClaseGeneral.configuracion.DisposicionImpresionProyecto;
        var Columnas = Proyecto.Columnas;

        //---------------------------------------

        var SizePapel = Proyecto.Papel.Tamano.X;

        var TamanoMarco = ClaseGeneral.Tamano_Marco;

        // Horizontal lines mirror the column case: their extent uses the column count, frame width
        // and X gap, while the line count uses the Y gap.
        var PosicionFinal = EstablecePosicionFinal(Sangrado, SeparacionCarta, TamanoMarco.X, Columnas, Separacion.X);
        //---------------------------------------


        var (TieneSeparacion, TieneSangrado, TieneSeparacionoSangrado) =
            EstableceBools(Separacion.Y, Sangrado);

        var VeceseRepite = FijaColumnasOFilas(TieneSeparacionoSangrado, Proyecto.Filas);


        //---------------------------------------


        var Resultado = new PuntosXY.PuntoXYDoble[VeceseRepite + 1, 4];

        for (var IndVeces = 0; IndVeces < VeceseRepite + 1; IndVeces++)
        {
            var EsPar = IndVeces % 2 == 0;

            Posicion_Inicial.Y += ModificaPosInicial(IndVeces, TieneSeparacionoSangrado, TamanoMarco.Y,
                EsPar, Separacion.Y, TieneSeparacion);

            var PInicial2 = new PuntosXY.PuntoXUnit(Posicion_Inicial);

            PInicial2.Y += ModificaPosPintar(TieneSangrado, EsPar, Sangrado);
            //------------------

            //(0)---------------------------------------
            Resultado[IndVeces, 0] = new()
            {
                X = 0,
                Y = PInicial2.Y.Point
            };

            // The left segment stops SeparacionCarta points before the first column's trim line;
            // the right segment resumes the same distance past the last column's trim line and
            // runs to the paper width.
            Resultado[IndVeces, 1] = new()
            {
                X = Posicion_Inicial.X.Point + Sangrado.Point - SeparacionCarta,
                Y = PInicial2.Y.Point
            };

            //(1)---------------------------------------
            Resultado[IndVeces, 2] = new()
            {
                X = Posicion_Inicial.X.Point + PosicionFinal,
                Y = PInicial2.Y.Point
            };

            Resultado[IndVeces, 3] = new()
            {
                X = SizePapel,
                Y = PInicial2.Y.Point
            };

            //---------------------------------------
        }

        return Resultado;
    }
}
