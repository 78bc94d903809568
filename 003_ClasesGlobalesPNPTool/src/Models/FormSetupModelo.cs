/*
 * Computes how many cards fit on a printed sheet and checks a project configuration before layout,
 * all as static functions with no shared state. CalculaFilasColumnas and EstableceTamanoTotal turn
 * card size, spacing, paper size and printer margins into grid counts and overall dimensions.
 * CompruebaConfiguracion runs a fixed sequence of private checks that append localized text to one
 * Error report, and it marks the report as failed only when that text is non-empty.
 * CambiaConfiguracionFinalRelleno maps two background-fill flags onto a face selector.
 */
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Maquetacion;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.Models;

public static class FormSetupModelo
{
    /// <summary>
    /// Returns the largest grid of cards that fits the paper, and the size in millimetres that such
    /// a grid needs including printer margins. Columns and rows start as floor(paper / card) along
    /// each axis, which ignores spacing and margins. Each count is then reduced by at most one if
    /// the spaced grid plus margins overflows the paper.
    /// </summary>
    public static (PuntoXY CartasMaximasPagina, PuntoXYDoble AreaImprimibleSizeMM) CalculaFilasColumnas(
        Cuadricula CuadriculaProyecto,
        DisposicionImpresion DisposicionImpresionProyecto,
        GruposConfiguracion IndiceComboGrupo)
    {
        PuntoXY CartasMaximasPagina = new();
        PuntoXYDoble AreaImprimibleSizeMM = new();

        // A zero card width or height would divide by zero in the floor step below, so the method
        // returns 1000 by 1000 cards and a zero area instead of computing.
        if (CuadriculaProyecto.TamanoCarta.X.IsEqualMM(XUnit.Zero) || CuadriculaProyecto.TamanoCarta.Y.IsEqualMM(XUnit.Zero))
            return new(new(1000, 1000), new(0, 0));

        // Coger medidas de la hoja en la que se va a imprimir
        // angulo recto derecho tal como sale en pantalla
        // en el eje X Ancho
        // En el eje Y ALto

        PuntoXUnit TamanoPapel = new(DisposicionImpresionProyecto.Papel.Tamano);

        if (DisposicionImpresionProyecto.Papel.Horizontal)
        {
            PuntoXUnit P = TamanoPapel;
            (P.X, P.Y) = (TamanoPapel.Y, TamanoPapel.X);
        }

        // Calcular numero de columnas y filas
        // Cantidad suelo / uno a uno * filas

        int Columnas = Convert.ToInt32(Math.Floor(TamanoPapel.X.Millimeter / CuadriculaProyecto.TamanoCarta.X.Millimeter));
        // Spacing is counted only between cards, so n cards have n - 1 gaps, and a single column
        // adds no gap.
        AreaImprimibleSizeMM.X = Columnas * CuadriculaProyecto.TamanoCarta.X.Millimeter + (Columnas - 1) * CuadriculaProyecto.Separacion.X.Millimeter;

        // Rows follow the same rule on the Y axis, using card height and vertical spacing.
        int Filas = Convert.ToInt32(Math.Floor(TamanoPapel.Y.Millimeter / CuadriculaProyecto.TamanoCarta.Y.Millimeter));
        AreaImprimibleSizeMM.Y = Filas * CuadriculaProyecto.TamanoCarta.Y.Millimeter + (Filas - 1) * CuadriculaProyecto.Separacion.Y.Millimeter;

        // Fenlarix passes one doubled margin value for both axes through CambiarValorAmbosEjes.
        // The other groups add twice the X margin to the width and twice the Y margin to the
        // height.
        if (IndiceComboGrupo == GruposConfiguracion.Fenlarix)
        {
            AreaImprimibleSizeMM.CambiarValorAmbosEjes(2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresoraFenlarix.Millimeter);//Pasado a milimetros
        }
        else
        {
            // Continuing the example, a 5 mm X margin makes the width 193 + 10 = 203 mm, which
            // fits on 210 mm and keeps 3 columns; a 10 mm margin gives 213 mm and drops the count
            // to 2 columns.
            AreaImprimibleSizeMM.X += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresora.X.Millimeter;//Pasado a milimetros
            AreaImprimibleSizeMM.Y += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresora.Y.Millimeter;//Pasado a milimetros
        }
        // Only one column is removed, and the area is not recomputed afterwards, so the returned
        // area still describes the grid before this reduction.
        if (TamanoPapel.X.Millimeter < AreaImprimibleSizeMM.X)
            Columnas--;

        CartasMaximasPagina.X = Columnas;

        // This is the same one-step reduction as for columns. It runs before the gutter rule, so
        // both can lower the row count.
        if (TamanoPapel.Y.Millimeter < AreaImprimibleSizeMM.Y)
            Filas--;

        //Caso glutter
        if (FuncionesGenerales.SetupEsGlutter(DisposicionImpresionProyecto.DobleCara, DisposicionImpresionProyecto.ImagenTrasera))
        {
            // Gutter layouts need an even row count, so an odd count drops by one (5 rows become
            // 4). A margin reduction from 4 to 3 is followed here by a further drop to 2.
            if (Filas % 2 != 0)
            {
                Filas--;
            }
        }


        CartasMaximasPagina.Y = Filas;
        //  Con Dados Filas Columnas son los dados
        //  Si casilla es demasiado pequeña multiplica por x o por y el alto o ancho
        //  ante ese alto o ancho puede haber mas casillas de dados por celda
        //  y por tanto no entran en una carta
        //  cometido: Responder a cuantas casillas de dados caben en una carta

        if (IndiceComboGrupo == GruposConfiguracion.Dados)
        {
            PuntoXY PuntosDadoEnCarta = FicheroPdfMaquetadoNoDependienteLibreria.EstableceFilasColumnasEnObjeto(IndiceComboGrupo);
            // Both counts are divided after the margin and gutter reductions, while the returned
            // area stays the one computed for the plain card grid.
            CartasMaximasPagina.X /= PuntosDadoEnCarta.X;
            CartasMaximasPagina.Y /= PuntosDadoEnCarta.Y;
        }

        return (CartasMaximasPagina, AreaImprimibleSizeMM);
    }

    #region Funciones de Comprebaciones

    /// <summary>
    /// When the double-sided and back-image setup counts as gutter, this sets TipoProyecto to
    /// Gutterfold on the configuration passed by reference. It then requires an even configured row
    /// count and some back image. It also checks that each face with a cut line has a positive
    /// thickness. Findings collect in a local Error and reach the report only through
    /// CompruebaConfigurarcion_AnadeError.
    /// </summary>
    private static void CompruebaConfiguracion_Glutter(ref ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {
        Error NuevoError = new();

        if (FuncionesGenerales.SetupEsGlutter(ConfiguracionEntrada.DisposicionImpresionProyecto.DobleCara, ConfiguracionEntrada.DisposicionImpresionProyecto.ImagenTrasera))
        {
            // The later checks in CompruebaConfiguracion see this write, because this check runs
            // first. For example, a project switched to Gutterfold here no longer matches the
            // BarajaEspanola test there.
            ConfiguracionEntrada.GrupoProyectoGeneral.TipoProyecto = TiposGenerales.TiposProyectos.Gutterfold;

            // Checks the stored Filas value from the configuration, not a count computed by
            // CalculaFilasColumnas.
            if (ConfiguracionEntrada.DisposicionImpresionProyecto.Filas % 2 != 0)
            {
                // This message comes first in NuevoError and has no leading line break, unlike the
                // messages appended after it.
                NuevoError.Message = FuncionesGenerales.DevuelveCadenaRecurso("Gutter_paginas_par");
                NuevoError.HayError = true;
            }


            if (ConfiguracionEntrada.DisposicionImpresionProyecto.ImagenTrasera == TiposGenerales.ImagenesTraseras.SinTrasera)
            {
                NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("falta_imagen_trasera");
                NuevoError.HayError = true;
            }




        }


        // A cut line of any type except Sin_linea needs a thickness above zero; zero and negative
        // thicknesses are both reported.
        if (ConfiguracionEntrada.ConfiguracionCaraFrontal.LineaDeCorte.Tipolinea != LineasCorte.LineasDeCorte.TiposLineaCorte.Sin_linea
            && ConfiguracionEntrada.ConfiguracionCaraFrontal.LineaDeCorte.Grosor <= 0
            )
        {
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Frontal") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_LabelLineaCorteFrontal") + " " + FuncionesGenerales.DevuelveCadenaRecurso("grosor") + "<=0";
            NuevoError.HayError = true;
        }

        if (ConfiguracionEntrada.ConfiguracionCaraTrasera.LineaDeCorte.Tipolinea != LineasCorte.LineasDeCorte.TiposLineaCorte.Sin_linea
            && ConfiguracionEntrada.ConfiguracionCaraTrasera.LineaDeCorte.Grosor <= 0
            )
        {
            // The back-face message reuses the front cut-line label resource and differs only by
            // the Trasera prefix.
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Trasera") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_LabelLineaCorteFrontal") + " " + FuncionesGenerales.DevuelveCadenaRecurso("grosor") + "<=0";
            NuevoError.HayError = true;
        }

        CompruebaConfigurarcion_AnadeError(ref ErrorOrigen, NuevoError);


    }

    /// <summary>
    /// Checks one axis of a face against the card: the card must equal the face plus bleed on both
    /// sides, compared with IsEqualMM. For a 63 mm card and 3 mm bleed the face must be 57 mm. A 60
    /// mm face sets HayError and appends the face size, then "=&gt;", then the expected 57 mm.
    /// </summary>
    private static void ErrorEnConfiguracionSangrado_Texto(ref Error ErrorOrigen, XUnit TamanoCarta, XUnit TamanoCara, XUnit Sangrado, string Cadena1, string Cadena2)
    {
        // El sangrado elimina por ambos lados y controla entre 0 que es la imagen sin sangrado y tamañocarta
        if (!TamanoCarta.IsEqualMM(TamanoCara + (2 * Sangrado)))
        {
            XUnit CalculoError = TamanoCarta - 2 * Sangrado;
            ErrorOrigen.HayError = true;
            ErrorOrigen.Message += Environment.NewLine + "Error " + FuncionesGenerales.DevuelveCadenaRecurso(Cadena1) + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " " + FuncionesGenerales.DevuelveCadenaRecurso(Cadena2) + " ";
            ErrorOrigen.Message += TamanoCara.DevuelveValorXUnitAString() + "=>" + CalculoError.DevuelveValorXUnitAString();
        }
    }


    /// <summary>
    /// Runs the axis check on width and height for each face whose effect is Espejo. The whole
    /// check is skipped when the bleed is zero, a case that CompruebaConfiguracion_EfectoEspejo
    /// reports instead. Findings from all four axis checks gather in one local Error before
    /// merging.
    /// </summary>
    private static void ErrorEnConfiguracionSangrado(Imagenes.ImagenesGeneral.TiposEfectos EfectoFrontal, Imagenes.ImagenesGeneral.TiposEfectos EfectoTrasera, PuntoXUnit TamanoCarta, PuntoXUnit TamanoFrontal, PuntoXUnit TamanoTrasera, XUnit Sangrado, ref Error ErrorOrigen)
    {
        if (Sangrado == 0)
            return;
        Error NuevoError = new();

        if (EfectoFrontal == Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
        {
            string Cadena1 = "Frontal";
            ErrorEnConfiguracionSangrado_Texto(ref NuevoError, TamanoCarta.X, TamanoFrontal.X, Sangrado, Cadena1, "Ancho");
            ErrorEnConfiguracionSangrado_Texto(ref NuevoError, TamanoCarta.Y, TamanoFrontal.Y, Sangrado, Cadena1, "Alto");
        }


        if (EfectoTrasera == Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
        {
            string Cadena1 = "Trasera";
            ErrorEnConfiguracionSangrado_Texto(ref NuevoError, TamanoCarta.X, TamanoTrasera.X, Sangrado, Cadena1, "Ancho");
            ErrorEnConfiguracionSangrado_Texto(ref NuevoError, TamanoCarta.Y, TamanoTrasera.Y, Sangrado, Cadena1, "Alto");
        }

        CompruebaConfigurarcion_AnadeError(ref ErrorOrigen, NuevoError);
    }

    /// <summary>
    /// Copies only the message text, and only when HayError is set on the new error.
    /// ErrorOrigen.HayError is left untouched; CompruebaConfiguracion sets it at the end from a
    /// non-empty message.
    /// </summary>
    private static void CompruebaConfigurarcion_AnadeError(ref Error ErrorOrigen, Error NuevoError)
    {
        if (NuevoError.HayError)
        {
            ErrorOrigen.Message += NuevoError.Message;

        }
    }

    /// <summary>
    /// Checks card size, the configured grid against the paper, and bleed against card size, and
    /// skips all of it for the EstilosAvanzados group. The grid here uses the stored Columnas and
    /// Filas and no printer margins, unlike CalculaFilasColumnas.
    /// </summary>
    private static void CompruebaConfiguracion_Dimensiones(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {


        Error NuevoError = new();

        Papel PapelActual = ConfiguracionEntrada.DisposicionImpresionProyecto.Papel;

        if (ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboGrupo == GruposConfiguracion.EstilosAvanzados)
            return;

        if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X.Millimeter <= 0)
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_GroupBox_Imagenes") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " X <=0";

        if (ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y.Millimeter <= 0)
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_GroupBox_Imagenes") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " Y <=0";

        // Paso starts as failed and clears only when both axes fit, so a grid that overflows
        // either the width or the height is reported.
        bool Paso = true;

        // Example: 3 columns of 63 mm with 2 mm spacing give 193 mm, which is compared directly
        // with the paper width.
        XUnit ImprimibleX = XUnit.FromMillimeter(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X.Millimeter * ConfiguracionEntrada.DisposicionImpresionProyecto.Columnas + ConfiguracionEntrada.CuadriculaProyecto.Separacion.X.Millimeter * (ConfiguracionEntrada.DisposicionImpresionProyecto.Columnas - 1));
        XUnit ImprimibleY = XUnit.FromMillimeter(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y.Millimeter * ConfiguracionEntrada.DisposicionImpresionProyecto.Filas + ConfiguracionEntrada.CuadriculaProyecto.Separacion.Y.Millimeter * (ConfiguracionEntrada.DisposicionImpresionProyecto.Filas - 1));

        // Paper X and Y are used as stored in Papel.Tamano, with no check of Horizontal.
        if (ImprimibleX <= PapelActual.Tamano.X && ImprimibleY <= PapelActual.Tamano.Y)
            Paso = false;

        if (Paso)
        {
            string Saux = ImprimibleX.DevuelveValorXUnitAString() + ">=" + PapelActual.Tamano.X.DevuelveValorXUnitAString();
            Saux += " OR " + ImprimibleY.DevuelveValorXUnitAString() + ">=" + PapelActual.Tamano.Y.DevuelveValorXUnitAString();
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Cartas_no_entran_ancho") + " " + Saux;
        }

        // Bleed is compared separately with the card width and then with the card height, and each
        // comparison adds its own message.
        if (ConfiguracionEntrada.CuadriculaProyecto.Sangrado > ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X)
        {
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_LabelSangrado") + ">" + FuncionesGenerales.DevuelveCadenaRecurso("Ancho");

        }
        if (ConfiguracionEntrada.CuadriculaProyecto.Sangrado > ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y)
        {
            NuevoError.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_LabelSangrado") + ">" + FuncionesGenerales.DevuelveCadenaRecurso("Alto");
        }


        CompruebaConfigurarcion_AnadeError(ref ErrorOrigen, NuevoError);

    }



    /// <summary>
    /// Appends straight to the report without a local Error; only a count of exactly zero columns
    /// or rows is reported.
    /// </summary>
    private static void CompruebaConfiguracion_FilasColumnas(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {
        if (ConfiguracionEntrada.DisposicionImpresionProyecto.Columnas == 0)
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Columnas") + "=0";
        }
        if (ConfiguracionEntrada.DisposicionImpresionProyecto.Filas == 0)
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Filas") + "=0";
        }
    }

    /// <summary>
    /// A face larger than the card on either axis is reported with its size and the card maximum,
    /// and the back face is checked only for double-sided printing. Saux and Saux2 hold the card
    /// width and height text shared by the front and back messages.
    /// </summary>
    private static void CompruebaConfiguracion_Tamanos(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {


        string Saux = " MAX X:" + ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X.DevuelveValorXUnitAString();
        string Saux2 = " MAX Y:" + ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y.DevuelveValorXUnitAString();

        if (ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.X.IsGreaterMM(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X))
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Carta_Escala_Ancho_Frontal_Error") + " Es: " + ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.X.DevuelveValorXUnitAString() + Saux;

        if (ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.Y.IsGreaterMM(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y))
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Carta_Escala_Alto_Frontal_Error") + " Es: " + ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano.Y.DevuelveValorXUnitAString() + Saux2;

        if (ConfiguracionEntrada.DisposicionImpresionProyecto.DobleCara)
        {
            if (ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.X.IsGreaterMM(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X))
                ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Carta_Escala_Ancho_Trasera_Error") + " Es: " + ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.X.DevuelveValorXUnitAString() + Saux;

            if (ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.Y.IsGreaterMM(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y))
                ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Carta_Escala_Alto_Trasera_Error") + " Es: " + ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano.Y.DevuelveValorXUnitAString() + Saux2;
        }
    }

    /// <summary>
    /// Reports a frame size of zero or below, prefixed with the localized face name looked up from
    /// resource key Saux.
    /// </summary>
    private static void CompruebaConfiguracion_MarcoExterior_EnTamano(XUnit UnidadEntrada, ref Error ErrorOrigen, string Saux)
    {
        if (UnidadEntrada <= 0)
        {
            string Salida2 = " " + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_CheckboxMarcoExterior") + "<=0";
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso(Saux) + Salida2;
        }
    }

    /// <summary>
    /// Always checks the frame size. For a mirrored frame it also requires the face to match the
    /// card size on both axes via IsEqualMM.
    /// </summary>
    private static void CompruebaConfiguracion_MarcoExterior_Cara(string scaraaux, ref Error ErrorOrigen, ConfiguracionCara CaraEntrada, PuntoXUnit TamanoCarta)
    {
        CompruebaConfiguracion_MarcoExterior_EnTamano(CaraEntrada.TamanoMarcoExterior, ref ErrorOrigen, scaraaux);
        if (CaraEntrada.Efecto_MarcoExterior == TiposGenerales.EfectosMarcoExterior.Espejo)
        {
            if (!TamanoCarta.IsEqualMM(CaraEntrada.Tamano))
            {
                ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso(scaraaux) + " " + FuncionesGenerales.DevuelveCadenaRecurso("Efecto_Espejo_MismoTamano");
            }

        }
    }

    /// <summary>
    /// Each face is checked only when it shows the outer frame, and the back face is checked even
    /// when printing is single-sided.
    /// </summary>
    private static void CompruebaConfiguracion_MarcoExterior(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {


        if (ConfiguracionEntrada.ConfiguracionCaraFrontal.MostrarMarcoExterior)
        {
            CompruebaConfiguracion_MarcoExterior_Cara("Frontal", ref ErrorOrigen, ConfiguracionEntrada.ConfiguracionCaraFrontal, ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta);
        }
        if (ConfiguracionEntrada.ConfiguracionCaraTrasera.MostrarMarcoExterior)
        {
            CompruebaConfiguracion_MarcoExterior_Cara("Trasera", ref ErrorOrigen, ConfiguracionEntrada.ConfiguracionCaraTrasera, ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta);
        }
    }

    /// <summary>
    /// Nothing is required when no watermark is chosen. Otherwise a null path and an empty path
    /// give the same message, and the early return after null ends the check.
    /// </summary>
    private static void CompruebaConfiguracion_MarcaDeAgua(MarcaDeAgua MarcaDeAguaProyecto, ref Error ErrorOrigen)
    {
        if (MarcaDeAguaProyecto.Tipo == MarcaDeAgua.TiposMarcaAgua.SinMarcaAgua)
            return;


        if (MarcaDeAguaProyecto.Ruta == null)
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("imagen_marca_agua_vacia") + " ";
            return;
        }



        if (MarcaDeAguaProyecto.Ruta == string.Empty)
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("imagen_marca_agua_vacia") + " ";
        }
    }

    /// <summary>
    /// Only double-sided printing needs a back image. The path is required when the back mode is
    /// TraseraIgual, SoloUna or Patron; other modes pass without it.
    /// </summary>
    private static void CompruebaConfiguracion_FaltaTrasera(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {
        if (!ConfiguracionEntrada.DisposicionImpresionProyecto.DobleCara)
            return;


        if (ConfiguracionEntrada.CaraTraseraIgual.Ruta == string.Empty
            && FuncionesGenerales.In(ConfiguracionEntrada.DisposicionImpresionProyecto.ImagenTrasera, TiposGenerales.ImagenesTraseras.TraseraIgual, TiposGenerales.ImagenesTraseras.SoloUna, TiposGenerales.ImagenesTraseras.Patron))
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("falta_imagen_trasera");
        }



    }

    /// <summary>
    /// A positive bleed passes here and is checked by ErrorEnConfiguracionSangrado instead. With
    /// zero or negative bleed, any face using Espejo is reported.
    /// </summary>
    private static void CompruebaConfiguracion_EfectoEspejo(ConfiguracionProyectoVActual ConfiguracionEntrada, ref Error ErrorOrigen)
    {

        if (ConfiguracionEntrada.CuadriculaProyecto.Sangrado.Point > 0) return;
        if (ConfiguracionEntrada.ConfiguracionCaraFrontal.Efecto == Imagenes.ImagenesGeneral.TiposEfectos.Espejo ||
            ConfiguracionEntrada.ConfiguracionCaraTrasera.Efecto == Imagenes.ImagenesGeneral.TiposEfectos.Espejo)
        {
            ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Sangrado_no_puede_ser_0");


        }
    }

    /// <summary>
    /// Subgroup 1 requires exactly 40 cards and subgroup 2 exactly 52; any other subgroup value
    /// adds nothing.
    /// </summary>
    private static void CompruebaConfiguracion_BarajaEspanola(int NumerodeCartas, ref Error ErrorOrigen, int Baraja)
    {
        if (Baraja == 1)
            if (NumerodeCartas != 40)
            {
                ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Baraja_Espanola_No40");
            }
        if (Baraja == 2)
            if (NumerodeCartas != 52)
            {
                ErrorOrigen.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Baraja_Poker_No52");
            }
    }

    /// <summary>
    /// Runs every check in a fixed order against one shared report. Order matters where a check
    /// writes the configuration: the gutter check runs first, so its TipoProyecto change steers the
    /// BarajaEspanola test. Returns an Error whose HayError is true exactly when some check
    /// appended text.
    /// </summary>
    public static Error CompruebaConfiguracion(ConfiguracionProyectoVActual ConfiguracionEntrada, int NumerodeCartas)
    {
        Error ErrorReport = new();


        // Passing ConfiguracionEntrada by ref lets the gutter check change TipoProyecto for the
        // checks that follow.
        CompruebaConfiguracion_Glutter(ref ConfiguracionEntrada, ref ErrorReport);
        CompruebaConfiguracion_FilasColumnas(ConfiguracionEntrada, ref ErrorReport);
        CompruebaConfiguracion_Dimensiones(ConfiguracionEntrada, ref ErrorReport);
        CompruebaConfiguracion_Tamanos(ConfiguracionEntrada, ref ErrorReport);
        CompruebaConfiguracion_FaltaTrasera(ConfiguracionEntrada, ref ErrorReport);
        CompruebaConfiguracion_MarcaDeAgua(ConfiguracionEntrada.MarcaDeAguaProyecto, ref ErrorReport);
        // NumerodeCartas is used only here, to check the deck size for Spanish-deck projects.
        if (ConfiguracionEntrada.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.BarajaEspanola)
            CompruebaConfiguracion_BarajaEspanola(NumerodeCartas, ref ErrorReport, ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboSubgrupo);
        CompruebaConfiguracion_EfectoEspejo(ConfiguracionEntrada, ref ErrorReport);
        ErrorEnConfiguracionSangrado(ConfiguracionEntrada.ConfiguracionCaraFrontal.Efecto, ConfiguracionEntrada.ConfiguracionCaraTrasera.Efecto, ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta, ConfiguracionEntrada.ConfiguracionCaraFrontal.Tamano, ConfiguracionEntrada.ConfiguracionCaraTrasera.Tamano, ConfiguracionEntrada.CuadriculaProyecto.Sangrado, ref ErrorReport);

        CompruebaConfiguracion_MarcoExterior(ConfiguracionEntrada, ref ErrorReport);


        // Several checks append to the message without setting HayError, so the flag is derived
        // here from the message; an empty message leaves it false.
        if (ErrorReport.Message != string.Empty)
            ErrorReport.HayError = true;


        return ErrorReport;
    }

    #endregion Funciones de Comprebaciones

    /// <summary>
    /// Both flags give Ambas, one flag gives that face, and neither flag gives Ninguna.
    /// </summary>
    public static EspacioCarta.CaraDeCarta.EnumTipoCara CambiaConfiguracionFinalRelleno(bool PintarFondoFrontal, bool PintarFondoTrasera)
    {
        if (PintarFondoFrontal && PintarFondoTrasera)
            return EspacioCarta.CaraDeCarta.EnumTipoCara.Ambas;
        else if (PintarFondoFrontal)
            return EspacioCarta.CaraDeCarta.EnumTipoCara.Frontal;
        else if (PintarFondoTrasera)
            return EspacioCarta.CaraDeCarta.EnumTipoCara.Trasera;

        return EspacioCarta.CaraDeCarta.EnumTipoCara.Ninguna;
    }
    /// <summary>
    /// Computes the overall width and height of the configured grid in XUnit, using the stored
    /// Columnas and Filas rather than fitting them to the paper. Example: 63 by 88 mm cards, 3
    /// columns and 3 rows, 2 mm spacing and 5 mm margins give 3*63 + 2*2 + 10 = 203 mm wide and
    /// 3*88 + 2*2 + 10 = 278 mm high.
    /// </summary>
    public static PuntoXUnit EstableceTamanoTotal(Cuadricula CuadriculaProyecto, DisposicionImpresion DisposicionImpresionProyecto, GruposConfiguracion TipoProyecto)
    {
        XUnit ScartaTamanoAncho = CuadriculaProyecto.TamanoCarta.X;
        XUnit ScartaTamanoAlto = CuadriculaProyecto.TamanoCarta.Y;

        // For Dados each grid cell spans three card widths and four card heights, so 63 by 88 mm
        // cards make a 189 by 352 mm cell before spacing.
        if (TipoProyecto == GruposConfiguracion.Dados)
        {
            ScartaTamanoAncho *= 3;
            ScartaTamanoAlto *= 4;
        }

        // Spacing counts only between cells, giving n - 1 gaps for n cells.
        XUnit TamanoTotalAncho = ScartaTamanoAncho * DisposicionImpresionProyecto.Columnas + CuadriculaProyecto.Separacion.X * (DisposicionImpresionProyecto.Columnas - 1);
        XUnit TamanoTotalAlto = ScartaTamanoAlto * DisposicionImpresionProyecto.Filas + CuadriculaProyecto.Separacion.Y * (DisposicionImpresionProyecto.Filas - 1);


        // The Fenlarix group uses one margin for both axes, while other groups use separate X and Y
        // margins.
        if (TipoProyecto != GruposConfiguracion.Fenlarix)
        {
            TamanoTotalAncho += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresora.X;
            TamanoTotalAlto += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresora.Y;
        }
        else
        {
            TamanoTotalAncho += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresoraFenlarix;
            TamanoTotalAlto += 2 * ConfiguracionesActuales.ConfiguracionPrograma.MargenImpresoraFenlarix;
        }

        return new(TamanoTotalAncho, TamanoTotalAlto);
    }


}
