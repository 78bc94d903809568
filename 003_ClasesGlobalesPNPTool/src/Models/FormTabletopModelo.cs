using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormTabletopModelo
    {
        private readonly bool DobleCara;
        // Entradas del listado por celda: en doble cara cada celda lleva frontal y trasera.
        private int PasoListado => DobleCara ? 2 : 1;
        public readonly ListadoImagenes[] Listado_Imagenes;
        public readonly Cuadricula CuadriculaProyecto;
        public PuntoXY FilasColumnas { get; set; }
        public string Ruta { get; set; }
        public bool AplicarRestricciones { get; set; }
        public bool OverrideOpen { get; set; }
        public Action<int, string>? ReportProgressDelegate { get; set; }

        /// <summary>
        /// The readonly list and grid remain null here. CrearTabletop needs the other constructor.
        /// </summary>
        public FormTabletopModelo()
        {
        }

        public FormTabletopModelo(ListadoImagenes[] Listado_ImagenesEntrada, Cuadricula CuadriculaEntrada, bool DobleCaraEntrada)
        {
            FilasColumnas = new PuntoXY();
            Ruta = string.Empty;
            // Size limits are on by default. Callers turn them off to get a full-resolution sheet
            // and unclamped row and column values.
            AplicarRestricciones = true;
            //Guardo datos en el objeto
            Listado_Imagenes = Listado_ImagenesEntrada;
            DobleCara = DobleCaraEntrada;
            CuadriculaProyecto = CuadriculaEntrada;
            OverrideOpen = false;
        }

        private void OnProgressChanged(int percent, string Mensaje)
        {
            if (ReportProgressDelegate != null)
            {
                //Informo del avance de la generación del directorio
                ReportProgressDelegate(percent, Mensaje);
            }
        }

        /// <summary>
        /// Calcula la matriz 1x2 hasta 7x10. El tamaño máximo son 10x7 pero si la imagen está vacía
        /// </summary>
        /// <param name="cuantas_imagenes"></param>
        /// <param name="RTable"></param>
        /// <returns></returns>
        public static PuntoXY Calcula_matriz_v2(int cuantas_imagenes, bool RTable)
        {
            // Si estamos generando para Roll and Table
            if (RTable)
                return new PuntoXY(10, 7);
            // The loop runs at least once, so the first candidate is 2x2, and X never stays at 1.
            // X grows from 2 to 10 and then wraps back to 2 with one more row, so the first grid
            // with enough cells wins. For 12 images this gives 6x2. For 25 images, 10x2=20 is too
            // small, so it gives 9x3=27. For 0 or 1 image it gives 2x2.
            PuntoXY minimorectangulo = new PuntoXY(1, 2);
            do
            {
                minimorectangulo.X += 1;
                if (minimorectangulo.X > 10)
                {
                    minimorectangulo.X = 2;
                    minimorectangulo.Y++;
                }
            }
            while (cuantas_imagenes > (minimorectangulo.X * minimorectangulo.Y));

            return minimorectangulo;
        }

        /// <summary>
        /// Returns per-axis scale factors in (0,1] that keep the sheet within 8980x6286 px. When
        /// restrictions are off, both factors are 1. Both factors take the smaller of the two, so a
        /// card keeps its shape. For a 10000x5000 sheet, both become 0.898.
        /// </summary>
        private PuntoXYDoble AplicaReduccion(PuntoXY Maximos)
        {
            PuntoXYDoble reduccion = new PuntoXYDoble(1, 1);
            if (!AplicarRestricciones)
            {
                return reduccion;
            }
            /*
                        The maximum image size you should use is 8,980x6,286 pixels.
                        It should be only three inches by two inches drawn at 300dpi if you want to play it on either a tabletop simulator or in actual TTRPG's that use this system.
                        If you want to make a tabletop simulator specific print and you want to reduce lag time, I suggest using 22inch by 31inch image drawn at 2000dpi instead.
            */
            int MaximoAceptableX = 8980;
            int MaximoAceptableY = 6286;

            if (Maximos.X > MaximoAceptableX)
            {
                reduccion.X = (double)MaximoAceptableX / Maximos.X;
            }

            if (Maximos.Y > MaximoAceptableY)
            {
                reduccion.Y = (double)MaximoAceptableY / Maximos.Y;
            }

            // El menor de los dos factores vale para ambos ejes: la carta conserva su proporción.
            if (reduccion.Y < reduccion.X)
                reduccion.X = reduccion.Y;
            else
                reduccion.Y = reduccion.X;
            return reduccion;
        }

        /// <summary>
        /// Allocates and frees a bitmap of the full sheet size as a trial. An out-of-memory failure
        /// then surfaces here, before any card is drawn, instead of partway through a page.
        /// </summary>
        private Error ComprobarMemoria(PuntoXY Maximos)
        {
            Error mensaje = new Error();
            try
            {
                Bitmap? bit = new Bitmap(Maximos.X, Maximos.Y);
                bit.Dispose();
                FuncionesGenerales.LimpiarGC();
            }
            catch
            {
                mensaje.HayError = true;
                mensaje.Message = FuncionesGenerales.DevuelveCadenaRecurso("memoria_agotada");
                OnProgressChanged(0, mensaje.Message);
            }
            return mensaje;
        }

        /// <summary>
        /// Both sheets start at full size, tagged with the target DPI and filled white. A cell that
        /// never receives a card therefore stays white.
        /// </summary>
        private static Image GeneraImagenSalida(PuntoXY Maximos)
        {
            Bitmap ImagenSalida = new Bitmap(Maximos.X, Maximos.Y);

            ImagenSalida.SetResolution(ConfiguracionPrograma.DPIObjetivo, ConfiguracionPrograma.DPIObjetivo);
            Graphics gaux = Graphics.FromImage(ImagenSalida);
            var rect = new Rectangle(0, 0, Maximos.X, Maximos.Y);
            gaux.FillRectangle(Brushes.White, rect);
            return ImagenSalida;
        }

        /// <summary>
        /// Single-sided lists draw every entry on the front. Double-sided lists alternate front and
        /// back: even indexes go to the front and odd indexes to the back of the same cell.
        /// </summary>
        private static bool PintarFrontal(bool DobleCara, int indice)
        {
            //Si estamos generando doblecara y es impar, no pinto en la parte frontal
            if (DobleCara)
                if ((indice % 2 == 1))
                    return false;
            return true;
        }

        /// <summary>
        /// In double-sided mode the front entry does not advance. Its back, which follows it, lands
        /// on the same cell, and only then does the column move on. Reaching the column count wraps
        /// to column 0 of the next row. Y is left equal to the row count so the caller can detect a
        /// full page.
        /// </summary>
        private void CrearTabletopSwitchModPosicion(ref PuntoXY PosicionVamos, bool DobleCara, bool pintarfrontal)
        {
            if (!DobleCara || (DobleCara && !pintarfrontal))
                PosicionVamos.X++;

            if (PosicionVamos.X == FilasColumnas.X)
            {
                PosicionVamos.X = 0;
                PosicionVamos.Y++;
            }
        }


        /// <summary>
        /// Normal cards are loaded and scaled from the file at the card size, or, with the limits
        /// applied, at the reduced size of their cell. Back and custom
        /// entries are drawn as a solid rectangle of the cell size, and their Ruta is read as a
        /// colour, not a path. Any other type, such as an empty one, draws nothing.
        /// </summary>
        private void CrearTabletopSwitch(ImagenesGeneral.TiposImagenes TipoImagen, ref Graphics gaux, Point Donde, ListadoImagenes ImagenActual, PuntoXY TamanoImagen)
        {
            //Realizo la operación apropiada en función del tipo de imagen
            switch (TipoImagen)
            {
                //Grafico imagen normal
                case ImagenesGeneral.TiposImagenes.normal:
                    InsertaImagenNormal(gaux, Donde, AplicarRestricciones
                        ? new PuntoXUnit(XUnit.FromInch((double)TamanoImagen.X / ConfiguracionPrograma.DPIObjetivo), XUnit.FromInch((double)TamanoImagen.Y / ConfiguracionPrograma.DPIObjetivo))
                        : CuadriculaProyecto.TamanoCarta, ImagenActual);
                    break;
                case ImagenesGeneral.TiposImagenes.blanca:
                    InsertaImagenBlanca(gaux, Donde, TamanoImagen, ImagenActual.Ruta);
                    break;

            }
        }

        /// <summary>
        /// Creo la hoja del tabletop
        /// </summary>
        /// <param name="RellenaImagenVacia"></param>
        /// <param name="TamanoMarcoExterior"></param>
        public void CrearTabletop(bool RellenaImagenVacia,
            XUnit? TamanoMarcoExterior = null)
        {
            // abrimos el log y ponemos al día la cola
            FuncionesGenerales.LogEnter();
            //======Comprobaciones previas====

            //1.- Calculo el tamaño real de la imagen simple con el DPI objetivo
            //Convierto pulgadas a pixels en el DPI objetivo
            double tamanocartasalidaaux_x = ConfiguracionPrograma.DPIObjetivo * CuadriculaProyecto.TamanoCarta.X.Inch;
            // Pixel size of one card at the target DPI. At 300 DPI, a 2.5 in card is 750 px. With
            // 10 columns the sheet is ceil(10*750) = 7500 px wide.
            double tamanocartasalidaaux_y = ConfiguracionPrograma.DPIObjetivo * CuadriculaProyecto.TamanoCarta.Y.Inch;
            // Paso a entero para que se pueda usar en la clase bitmap, pero debo redondear lo máximo posible para no perder resolución.
            PuntoXY Maximos = new PuntoXY((int)Math.Ceiling(FilasColumnas.X * tamanocartasalidaaux_x),
            (int)Math.Ceiling(FilasColumnas.Y * tamanocartasalidaaux_y));
            // Size is checked before any sheet is allocated. On failure the method returns without
            // saving, opening the folder, or changing Ruta.
            Error err = ComprobarMemoria(Maximos);
            if (err.HayError) {
                FuncionesGenerales.LogExit(err.Message);
                return;
            }
            //Defino si hay error o no, consume bastantes recursos.
            Error mensaje = new Error();
            OnProgressChanged(0, mensaje.Message);
            //No tiene restricción en el tamaño de la imagen de salida.
            PuntoXYDoble reduccion = AplicaReduccion(Maximos);
            // La hoja se reduce con los mismos factores que las celdas, para que la cuadrícula la llene.
            // El redondeo a 3 decimales quita el error de coma flotante (6286/8252*8252 da 6286,000000000001).
            Maximos = new PuntoXY((int)Math.Ceiling(Math.Round(Maximos.X * reduccion.X, 3)), (int)Math.Ceiling(Math.Round(Maximos.Y * reduccion.Y, 3)));
            // Cells are floored while the sheet is ceiled, so the grid fits inside the sheet. A
            // few pixels may be left at the right and bottom. For example, 3 columns of 749.7 px
            // give a 2250 px sheet with 749 px cells, leaving 3 px for RellenarBordes to fill.
            PuntoXY TamanoImagen = new PuntoXY(Convert.ToInt32(Math.Floor(tamanocartasalidaaux_x * reduccion.X)),
                Convert.ToInt32(Math.Floor(tamanocartasalidaaux_y * reduccion.Y)));

            PuntoXY Posicion = new PuntoXY();

            // One front and one back bitmap are reused for every page. After each page is saved
            // they are cleared rather than reallocated.
            Image ImagenSalidaFrontal = GeneraImagenSalida(Maximos);
            Image ImagenSalidaTrasera = GeneraImagenSalida(Maximos);

            Graphics gFrontal = Graphics.FromImage(ImagenSalidaFrontal);
            Graphics gTrasera = Graphics.FromImage(ImagenSalidaTrasera);
            Graphics gaux; //Graphics auxiliar
            int numero_fichero = 0;
            bool haentrado = false;
            for (int indice = 0; indice < Listado_Imagenes.Length; indice++)
            {
                // Reset on every entry, so after the loop it reports only whether the last entry
                // finished a page. If the list ends exactly on a page boundary, no extra save is
                // done.
                haentrado = false;
                //Cuando estoy generando DobleCara y el indice es impar, pinto el reverso y cambio de posición en la x
                bool pintarfrontal = PintarFrontal(DobleCara, indice);

                // This picks the front or back canvas for this entry. In double-sided mode,
                // Posicion is shared between the two.
                gaux = pintarfrontal ? gFrontal : gTrasera;

                ListadoImagenes ImagenActual = Listado_Imagenes[indice];
                Point Donde = new Point(Posicion.X * TamanoImagen.X, Posicion.Y * TamanoImagen.Y);
                // Null entries draw nothing but still advance the position, so they leave a white
                // cell.
                if (ImagenActual != null)
                {
                    CrearTabletopSwitch(ImagenActual.TipoImagen, ref gaux, Donde, ImagenActual, TamanoImagen);

                }

                //Cambio de posición si hace falta
                CrearTabletopSwitchModPosicion(ref Posicion, DobleCara, pintarfrontal);

                //Media o página completa, borro gráfico y reinicio posicion
                if (Posicion.X == 0 & Posicion.Y == FilasColumnas.Y)
                {
                    // The page is full: finish its borders and frames, save it numbered, then
                    // clear the canvases. The loop index is passed so that framing can find the
                    // first list entry of this page.
                    FinalizaImagen(ref gaux,
                        ref gFrontal, ref gTrasera,
                        ref Maximos, ref TamanoImagen,
                        ref ImagenSalidaFrontal,
                        ref RellenaImagenVacia, ref TamanoMarcoExterior,
                        ref indice,
                        ref ImagenSalidaTrasera,
                        ref numero_fichero);
                    haentrado = true;
                    numero_fichero++;
                    // X is already 0 after the wrap, so resetting Y restarts the next page at the
                    // top-left corner.
                    Posicion.Y = 0;
                }

                // The raw list index is reported as the progress value, not a percentage.
                OnProgressChanged(indice, mensaje.Message);
            }
            if (!haentrado)
            {
                // Saves the last, partly filled page. Borders and empty-slot framing are not
                // applied to this page.
                SalvarImagenes(ImagenSalidaFrontal, ImagenSalidaTrasera, numero_fichero, DobleCara);
            }
            OnProgressChanged(0, mensaje.Message);

            gFrontal.Dispose();
            gTrasera.Dispose();
            ImagenSalidaFrontal.Dispose();
            ImagenSalidaTrasera.Dispose();
            FuncionesGenerales.LimpiarGC();
            // Cerramos el log
            FuncionesGenerales.LogExit();
            // Ruta is replaced by its directory after saving. A second call would use that
            // directory as the file prefix.
            Ruta = Path.GetDirectoryName(Ruta) ?? string.Empty;
            if (!OverrideOpen)
            {
                FuncionesGenerales.EjecutaArchivo(Ruta);
            }

        }

        /// <summary>
        /// The order matters. The stray edge pixels are filled first, so the framing that follows
        /// can mirror from complete edges. Framing may replace ImagenSalidaFrontal with a new
        /// bitmap. The front Graphics is therefore recreated after saving, so that clearing acts on
        /// the current image.
        /// </summary>
        private void FinalizaImagen(ref Graphics gaux,
            ref Graphics gFrontal, ref Graphics gTrasera,
            ref PuntoXY Maximos, ref PuntoXY TamanoImagen,
            ref Image ImagenSalidaFrontal,
            ref bool RellenaImagenVacia,
            ref XUnit? TamanoMarcoExterior,
            ref int indice,
            ref Image ImagenSalidaTrasera,
            ref int numero_fichero)
        {
            FuncionesGenerales.LogEnter();
            // Only the canvas passed in, the last one drawn on, gets its edges filled. The copy
            // source is always the front image.
            RellenarBordes(gaux, Maximos, TamanoImagen, ImagenSalidaFrontal);
            ProcesarImagenVacia(RellenaImagenVacia, ref ImagenSalidaFrontal, TamanoImagen, TamanoMarcoExterior, indice);
            SalvarImagenes(ImagenSalidaFrontal, ImagenSalidaTrasera, numero_fichero, DobleCara);
            gFrontal = Graphics.FromImage(ImagenSalidaFrontal);
            LimpiaGraficos(ref gFrontal, ref gTrasera, TamanoImagen);
            FuncionesGenerales.LogExit();
            FuncionesGenerales.LimpiarGC();
        }

        private void RellenarBordes(Graphics g, PuntoXY maximos, PuntoXY tamanoImagen, Image ImagenSalidaFrontal)
        {
            FuncionesGenerales.LogEnter();

            // Leftover pixels are the sheet size minus the floored grid. Zero means the grid
            // already fills the axis.
            int resto = maximos.X - (tamanoImagen.X * FilasColumnas.X);
            if (resto > 0)
            {
                RellenaPixelSueltoColumnas(g, resto, maximos, ImagenSalidaFrontal);
            }

            resto = maximos.Y - (tamanoImagen.Y * FilasColumnas.Y);
            if (resto > 0)
            {
                RellenaPixelSueltoFilas(g, resto, maximos, ImagenSalidaFrontal);
            }
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Framing happens only when requested and a frame size is given. With framing, the inner
        /// part of every normal card is then painted white, leaving only a band of frame width
        /// around each card.
        /// </summary>
        private void ProcesarImagenVacia(bool RellenaImagenVacia, ref Image ImagenSalida, PuntoXY TamanoImagen, XUnit? TamanoMarcoExterior, int indice)
        {
            if (!RellenaImagenVacia) return;

            FuncionesGenerales.LogEnter();
            InsertaImagenesVacias(ref ImagenSalida, TamanoImagen, TamanoMarcoExterior, indice);

            if (ImagenSalida == null)
            {
                FuncionesGenerales.LogExit();
                return;
            }
            //borrar las imagenes colocadas.
            BorraImagenesNormales(ImagenSalida, TamanoImagen, TamanoMarcoExterior, indice - (PasoListado * FilasColumnas.X * FilasColumnas.Y) + 1);

            FuncionesGenerales.LogExit();
        }

        private void LimpiaGraficos(ref Graphics gFrontal, ref Graphics gTrasera, PuntoXY TamanoImagen)
        {
            FuncionesGenerales.LogEnter();

            // Paints white over the grid area only, as GeneraImagenSalida starts the first sheet.
            // The leftover edge strips outside w by h keep their previous pixels.
            SolidBrush PincelBlanco = new SolidBrush(Color.White);
            int w = TamanoImagen.X * FilasColumnas.X;
            int h = TamanoImagen.Y * FilasColumnas.Y;

            gFrontal.FillRectangle(PincelBlanco, 0, 0, w, h);
            gTrasera.FillRectangle(PincelBlanco, 0, 0, w, h);
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Añade la imagen normal a un posición de un dibujo
        /// </summary>
        /// <param name="gEntrada">Graphic fs</param>
        /// <param name="Donde">Donde se va a insertar la imagen completa</param>
        /// <param name="TamanoCarta">Tamaño de carta en pixeles</param>
        /// <param name="ImagenEntrada">Imagen a insertar</param>

        private static void InsertaImagenNormal(Graphics gEntrada, Point Donde, PuntoXUnit TamanoCarta, ListadoImagenes ImagenEntrada)
        {
            // The card is drawn at its decoded size from the top-left corner of the cell, without
            // stretching to the cell.
            FuncionesGenerales.LogEnter(ImagenEntrada.Ruta);
            // Cargo archivo en memoria
            MemoryStream ms = ImagenesGeneral.CargarImagenAMemoryStream(ImagenEntrada, TamanoCarta, ConfiguracionPrograma.DPIObjetivo);

            // Dibujar la imagen correspondiente
            using (Image ImagenCargada = Image.FromStream(ms))
            {
                gEntrada.DrawImage(ImagenCargada, Donde);
            }

            // Liberar los recursos de la imagen
            ms.Dispose();
            ms.Close();
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Inserta un rectangulo de color segun enviado
        /// </summary>
        /// <param name="gEntrada"></param>
        /// <param name="Donde"></param>
        /// <param name="TamanoImagen"></param>
        /// <param name="ColorAPintar"></param>
        private static void InsertaImagenBlanca(Graphics gEntrada, Point Donde, PuntoXY TamanoImagen, string ColorAPintar)
        {
            FuncionesGenerales.LogEnter();
            // The temporary bitmap gets the target DPI so DrawImage places it at 1:1 on sheets
            // with the same resolution.
            Bitmap ImagenAux = new Bitmap(TamanoImagen.X, TamanoImagen.Y);
            ImagenAux.SetResolution(ConfiguracionPrograma.DPIObjetivo, ConfiguracionPrograma.DPIObjetivo);
            Graphics gaux = Graphics.FromImage(ImagenAux);
            SolidBrush PincelBlanco = new SolidBrush(GestionDelColor.DevuelveColor_WinForm(ColorAPintar));
            gaux.FillRectangle(PincelBlanco, 0, 0, TamanoImagen.X, TamanoImagen.Y);
            gEntrada.DrawImage(ImagenAux, Donde);
            ImagenAux.Dispose();
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Frame pixels come from the sheet's own DPI. For example, 0.125 in at 300 DPI is 38 px,
        /// and a 750 px cell leaves a 674 px white centre. Entries are looked up from the sheet's
        /// first entry of the list as IndiceInicial + step*(x + y*columns), step 2 when double-sided.
        /// </summary>
        private void BorraImagenesNormales(Image ImagenEntrada, PuntoXY TamanoImagen, XUnit? TamanoMarcoExterior, int IndiceInicial)
        {
            Graphics gaux = Graphics.FromImage(ImagenEntrada);
            XUnit TamarcoaAux = TamanoMarcoExterior ?? XUnit.Zero;
            PuntoXY TamanoMarcoPx = new PuntoXY()
            {
                X = Convert.ToInt32(TamarcoaAux.Inch * ImagenEntrada.HorizontalResolution),
                Y = Convert.ToInt32(TamarcoaAux.Inch * ImagenEntrada.VerticalResolution)
            };
            PuntoXY TamanoRectanguloBorrar = new PuntoXY()
            {
                X = TamanoImagen.X - (2 * TamanoMarcoPx.X),
                Y = TamanoImagen.Y - (2 * TamanoMarcoPx.Y)
            };
            // A frame larger than half a cell makes the size negative.
            for (int x = 0; x < FilasColumnas.X; x++)
            {
                for (int y = 0; y < FilasColumnas.Y; y++)
                {
                    int indice = PasoListado * (x + (y * FilasColumnas.X)) + IndiceInicial;
                    if (Listado_Imagenes[indice] != null)
                    {
                        if (Listado_Imagenes[indice].TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                        {
                            Point StartReplacePoint = new Point(x * TamanoImagen.X + TamanoMarcoPx.X, y * TamanoImagen.Y + TamanoMarcoPx.Y);
                            InsertaImagenBlanca(gaux, StartReplacePoint, TamanoRectanguloBorrar, ConfiguracionPrograma.Color_Blanco);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rellena los pixel que sobran al final de la matriz. Sirve para no perder información de la imagen original.
        /// Rellena tanto filas como columnas.
        /// </summary>
        /// <param name="RectanguloACortar">Parte de la imagen de entrada que voy a cortar y repetir en el pintar del Graphic</param>
        /// <param name="RectanguloAPegar">Rectángulo donde voy a pegar la recorte de la imagen</param>
        /// <param name="gaux">Graphic de la imagen de salida</param>
        /// <param name="Maximo">Máximo tamaño de la imagen de salida</param>
        /// <param name="ImagenEntrada">Imagen origen donde obtengo los pixel para rellenar</param>
        private static void RellenaPixel(Rectangle RectanguloACortar, Rectangle RectanguloAPegar, Graphics gaux, PuntoXY Maximo, Image ImagenEntrada)
        {
            // Works from a copy of the whole sheet. This lets the strip be read from the same
            // image it is drawn onto without reading back pixels that are already being
            // overwritten.
            Bitmap ImagenAux = (Bitmap)ImagenEntrada.Clone();
            Bitmap ImagenMerge = ImagenAux.Clone(RectanguloACortar, ImagenAux.PixelFormat);
            Rectangle srcRect = new Rectangle(0, 0, Maximo.X, Maximo.Y);
            gaux.DrawImage(ImagenMerge, RectanguloAPegar, srcRect, GraphicsUnit.Pixel);
            ImagenAux.Dispose();
            ImagenMerge.Dispose();
        }

        /// <summary>
        /// Rellena con la datos de los pixel de la imagen original que quedan sueltos "fuera" de la matriz
        /// </summary>
        /// <param name="gaux">Contenedor de la imagen de salida</param>
        /// <param name="resto">tamaño sobrante de imagen</param>
        /// <param name="maximo">máximo tamaño de la imagen de salida</param>
        /// <param name="ImagenEntrada">Imagen origen donde obtengo los pixel para rellenar</param>
        private static void RellenaPixelSueltoFilas(Graphics gaux, int resto, PuntoXY maximo, Image ImagenEntrada)
        {
            FuncionesGenerales.LogEnter();
            // PARTE 1,1 DIMENSIONES DE LA IMAGEN ORIGEN A COGER
            Rectangle RectanguloACortar = new Rectangle(0, maximo.Y - (2 * resto), maximo.X, resto);
            // PARTE 1.2 COORDENADAS PARA PEGAR LA IMAGEN (SALE DE MIS MANOS)
            Rectangle RectanguloAPegar = new Rectangle(0, maximo.Y - resto, maximo.X, resto);
            // Source size for DrawImage, equal to the strip, so the copy is 1:1.
            PuntoXY Maximo = new PuntoXY(maximo.X, resto);

            RellenaPixel(RectanguloACortar, RectanguloAPegar, gaux, Maximo, ImagenEntrada);
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Rellena con la datos de los pixel de la imagen original que quedan sueltos "fuera" de la matriz
        /// </summary>
        /// <param name="gaux">Contenedor de la imagen de salida</param>
        /// <param name="resto">tamaño sobrante de imagen</param>
        /// <param name="maximo">máximo tamaño de la imagen de salida</param>
        /// <param name="ImagenEntrada">Imagen origen donde obtengo los pixel para rellenar</param>
        private static void RellenaPixelSueltoColumnas(Graphics gaux, int resto, PuntoXY maximo, Image ImagenEntrada)
        {
            FuncionesGenerales.LogEnter();

            // PARTE 1,1 DIMENSIONES DE LA IMAGEN ORIGEN A COGER
            Rectangle RectanguloACortar = new Rectangle(maximo.X - (2 * resto), 0, resto, maximo.Y);
            // PARTE 1.2 COORDENADAS PARA PEGAR LA IMAGEN (SALE DE MIS MANOS)
            Rectangle RectanguloAPegar = new Rectangle(maximo.X - resto, 0, resto, maximo.Y);
            PuntoXY Maximo = new PuntoXY(resto, maximo.Y);

            RellenaPixel(RectanguloACortar, RectanguloAPegar, gaux, Maximo, ImagenEntrada);
            FuncionesGenerales.LogExit();
        }

        /// <summary>
        /// Where the mirrored strip is drawn, relative to where it was cut. 0 moves it right by its
        /// width, 1 moves it left, 2 moves it down, and anything else moves it up. Each case lands
        /// the strip just inside the empty cell next to the source.
        /// </summary>
        private static Point InsertaImagenesVacias_MarcosBorde_Ubicacion(int IntEntrada, PuntoXY InicioCorte, PuntoXY TamanoRectanguloCorte)
        {
            switch (IntEntrada)
            {
                case 0:
                    return new Point(InicioCorte.X + TamanoRectanguloCorte.X, InicioCorte.Y); ;
                case 1:
                    return new Point(InicioCorte.X - TamanoRectanguloCorte.X, InicioCorte.Y); ;
                case 2:
                    return new Point(InicioCorte.X, InicioCorte.Y + TamanoRectanguloCorte.Y); ;
                default:
                    return new Point(InicioCorte.X, InicioCorte.Y - TamanoRectanguloCorte.Y);
            }
        }

        /// <summary>
        /// Cuts a strip from a neighbouring card and mirrors it, horizontally for sides 0 and 1 and
        /// vertically for 2 and 3. The edge pixels then meet the neighbour seamlessly when drawn
        /// into the empty cell.
        /// </summary>
        private static void InsertaImagenesVacias_MarcosBorde(PuntoXY TamanoRectanguloCorte, PuntoXY InicioCorte, Graphics GEntrada, Bitmap ImagenEntradaBitmap, int IntEntrada)
        {

            Bitmap ImagenBordeAux;
            // Rectangulo de la imagen que voy a cortar
            Rectangle Rectangulo_a_cortar = new Rectangle(InicioCorte.X, InicioCorte.Y, TamanoRectanguloCorte.X, TamanoRectanguloCorte.Y);
            //Recortelo
            ImagenBordeAux = ImagenEntradaBitmap.Clone(Rectangulo_a_cortar, ImagenEntradaBitmap.PixelFormat);
            // En función del indice girad
            if (IntEntrada < 2)
                ImagenBordeAux.RotateFlip(RotateFlipType.RotateNoneFlipX);
            else
                ImagenBordeAux.RotateFlip(RotateFlipType.RotateNoneFlipY);
            //Coordenadas de salida
            Point Destino = InsertaImagenesVacias_MarcosBorde_Ubicacion(IntEntrada, InicioCorte, TamanoRectanguloCorte);
            Size sizeAux = new Size(TamanoRectanguloCorte.X, TamanoRectanguloCorte.Y);
            Point pointAux = new Point(0, 0);
            Rectangle destRect = new Rectangle(pointAux, sizeAux);
            Rectangle destAux = new Rectangle(Destino, sizeAux);
            GEntrada.DrawImage(ImagenBordeAux, destAux, destRect, GraphicsUnit.Pixel);

        }

        /// <summary>
        /// Se encarga de pintar los datos de la imagen a la izda o derecha de una imagen vacia
        /// </summary>
        /// <param name="TamanoImagen">Tamaño en pixeles del tamaño del Marco</param>
        /// <param name="TamanoMarcoPx">Tamaño del marco para exterior en pixeles</param>
        /// <param name="IndiceX">Indice de la imagen en el eje X actual</param>
        /// <param name="IndiceY">Indice de la imagen en el eje Y actual</param>
        /// <param name="GEntrada">Contenedor de la imagen de salida</param>
        /// <param name="ImagenEntrada">Imagen de salida, para saber el máximo del origen para rellenar</param>
        /// <param name="IndiceAComprobar">Indice en el listado de la imagen vacia</param>
        private void InsertaImagenesVacias_Laterales(PuntoXY TamanoImagen, PuntoXY TamanoMarcoPx, int IndiceX, int IndiceY, Graphics GEntrada, Bitmap ImagenEntrada, int IndiceAComprobar)
        {
            // The side strips are one frame wide and one cell tall.
            PuntoXY TamanoRectanguloCorte = new PuntoXY()
            {
                X = TamanoMarcoPx.X,
                Y = TamanoImagen.Y
            };
            // The left strip ends at the empty cell's left edge, so it is taken from the right
            // side of the left neighbour.
            PuntoXY InicioCorte = new PuntoXY()
            {
                X = (IndiceX * TamanoImagen.X) - TamanoRectanguloCorte.X,
                Y = (IndiceY * TamanoImagen.Y)
            };
            bool ImagenUsada = false;
            //Evito error de referencia fuera de matriz
            if (IndiceX > 0)
            {
                // The left neighbour is the front entry one cell before the empty cell.
                if (Listado_Imagenes[IndiceAComprobar - PasoListado] != null)
                {
                    //Me aseguro que haya imagen en la parte más izda
                    if (Listado_Imagenes[IndiceAComprobar - PasoListado].TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
                    {
                        ImagenUsada = true;
                    }
                }
            }
            //Inserto imagen en la parte izda siempre y cuando no sea vacia
            if(TamanoRectanguloCorte.X > ImagenEntrada.Width)
                TamanoRectanguloCorte.X = ImagenEntrada.Width;
            if(TamanoRectanguloCorte.Y > ImagenEntrada.Height)
                TamanoRectanguloCorte.Y = ImagenEntrada.Height;

            if (IndiceX != 0 & ImagenUsada)
            {
                InsertaImagenesVacias_MarcosBorde(TamanoRectanguloCorte, InicioCorte, GEntrada, ImagenEntrada, 0);
            }
            //********************************
            //Inserto imagen en la parte derecha, si la de la derecha (la celda siguiente) no es vacia.
            if (IndiceX < FilasColumnas.X - 1 && Listado_Imagenes[IndiceAComprobar + PasoListado] != null && Listado_Imagenes[IndiceAComprobar + PasoListado].TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
            {
                // The right strip starts at the left edge of the right neighbour. Side 1 draws it
                // back into the empty cell's right edge.
                InicioCorte.X = (IndiceX + 1) * TamanoImagen.X;
                InsertaImagenesVacias_MarcosBorde(TamanoRectanguloCorte, InicioCorte, GEntrada, ImagenEntrada, 1);
            }
        }

        /// <summary>
        /// Comprueba si la imagen actual es una imagen vacia
        /// </summary>
        /// <param name="TamanoImagen">Tamaño en pixeles del tamaño del Marco</param>
        /// <param name="TamanoMarcoPx">Tamaño del marco para exterior en pixeles</param>
        /// <param name="IndiceX">Indice de la imagen en el eje X actual</param>
        /// <param name="IndiceY">Indice de la imagen en el eje Y actual</param>
        /// <param name="GEntrada">Contenedor de la imagen de salida</param>
        /// <param name="ImagenEntrada">Imagen de salida, para saber el máximo del origen para rellenar</param>
        /// <param name="IEntrada"></param>
        private void InsertaImagenesVacias_Horizontales(PuntoXY TamanoImagen, PuntoXY TamanoMarcoPx, int IndiceX, int IndiceY, Graphics GEntrada, Bitmap ImagenEntrada, int IEntrada)
        {

            // The top and bottom strips span the cell plus one frame. Interior columns add a
            // second frame width, so the corners on both sides are covered.
            PuntoXY TamanoRectanguloCorte = new PuntoXY()
            {
                X = TamanoImagen.X + TamanoMarcoPx.X,
                Y = TamanoMarcoPx.Y
            };
            // En las posiciones centrales, aumento el tamaño al ser imágenes con esquinas 
            if (IndiceX != 0 & IndiceX != FilasColumnas.X - 1)
            {
                TamanoRectanguloCorte.X = TamanoRectanguloCorte.X + TamanoMarcoPx.X;
            }
            // The strip's top is one frame above the empty cell, taken from the upper neighbour.
            // Side 2 moves it down into the cell. The left shift is clamped to 0 for the first
            // column.
            PuntoXY PuntoOrigen = new PuntoXY()
            {
                X = (IndiceX * TamanoImagen.X) - TamanoMarcoPx.X,
                Y = (IndiceY * TamanoImagen.Y) - TamanoRectanguloCorte.Y
            };

            if (PuntoOrigen.X < 0)
                PuntoOrigen.X = 0;

            // indice 3 it's a fix for the bottom borders, they are kinda weird otherwise.
            if (IEntrada == 3)
            {
                // For the bottom side, the strip is read from the top of the lower neighbour, one
                // cell wide. Side 3 draws it upward into the empty cell.
                PuntoOrigen.Y = (IndiceY + 1) * TamanoImagen.Y;
                TamanoRectanguloCorte.X = TamanoImagen.X;
            }
            if(TamanoRectanguloCorte.X > ImagenEntrada.Width)
                TamanoRectanguloCorte.X = ImagenEntrada.Width;
            if(TamanoRectanguloCorte.Y > ImagenEntrada.Height)
                TamanoRectanguloCorte.Y = ImagenEntrada.Height;

            InsertaImagenesVacias_MarcosBorde(TamanoRectanguloCorte, PuntoOrigen, GEntrada, ImagenEntrada, IEntrada);
        }

        /// <summary>
        /// Comprueba si la imagen actual es una imagen vacia
        /// </summary>
        /// <param name="TamanoImagen">Tamaño en pixeles del tamaño del Marco</param>
        /// <param name="TamanoMarcoPx">Tamaño del marco para exterior en pixeles</param>
        /// <param name="IndiceX">Indice de la imagen en el eje X actual</param>
        /// <param name="IndiceY">Indice de la imagen en el eje Y actual</param>
        /// <param name="GEntrada">Contenedor de la imagen de salida</param>
        /// <param name="ImagenEntradaBitmap">Imagen de salida, para saber el máximo del origen para rellenar</param>
        /// <param name="IndiceAComprobar">Indice actual de la imagen a proesar</param>
        private void InsertaImagenVacia(PuntoXY TamanoImagen, PuntoXY TamanoMarcoPx, int IndiceX, int IndiceY, Graphics GEntrada, Bitmap ImagenEntradaBitmap, int IndiceAComprobar)
        {
            // Procesado de las imágenes izda y derecha
            InsertaImagenesVacias_Laterales(TamanoImagen, TamanoMarcoPx, IndiceX, IndiceY, GEntrada, ImagenEntradaBitmap, IndiceAComprobar);

            // Procesado de las imágenes superior e inferior
            if (IndiceY != 0)
            {
                ListadoImagenes CheckImage_Superior = Listado_Imagenes[IndiceAComprobar - (PasoListado * FilasColumnas.X)];
                //Si no es vacia inserto en la parte superior la cuenta atrás
                if (CheckImage_Superior != null)
                {
                    if (CheckImage_Superior.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
                    {
                        InsertaImagenesVacias_Horizontales(TamanoImagen, TamanoMarcoPx, IndiceX, IndiceY, GEntrada, ImagenEntradaBitmap, 2);
                    }
                }
            }
            //Si no es vacia inserto en la parte inferior la cuenta atrás.
            if (IndiceY < FilasColumnas.Y - 1)
            {
                ListadoImagenes CheckImage_Inferior = Listado_Imagenes[IndiceAComprobar + (PasoListado * FilasColumnas.X)];
                if (CheckImage_Inferior != null)
                {
                    if (CheckImage_Inferior.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
                    {
                        InsertaImagenesVacias_Horizontales(TamanoImagen, TamanoMarcoPx, IndiceX, IndiceY, GEntrada, ImagenEntradaBitmap, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Recorro la imagen final comprobando aquellas que sean vacias para añadir la cuenta atrás de las imágenes aledañas.
        /// Empieza a comprobar
        /// </summary>
        /// <param name="ImagenEntrada"></param>
        /// <param name="TamanoImagen"></param>
        /// <param name="TamanoMarcoExterior"></param>
        /// <param name="IndiceFinal">Indice inicial desde donde comienza a leer la imagen. Pausando en la mitad para doble cara</param>
        private void InsertaImagenesVacias(
            ref Image ImagenEntrada,
            PuntoXY TamanoImagen,
            XUnit? TamanoMarcoExterior,
            int IndiceFinal)
        {
            //gracias a nullable compruebo si el tamaño del marco es null
            if (!TamanoMarcoExterior.HasValue)
            {
                return;
            }

            // First list index of the page just completed. For a 3x2 page ending at index 5, this
            // is 0 (double-sided, a page ends at index 11).
            int IndiceInicial = IndiceFinal - (PasoListado * FilasColumnas.X * FilasColumnas.Y) + 1;
            //****************************
            Graphics GEntrada;
            //Comprobar inserción de última fila si es para insertar imágenes vacias
            Bitmap ImagenEntradaBitmap = (Bitmap)ImagenEntrada.Clone();
            GEntrada = Graphics.FromImage(ImagenEntradaBitmap);

            PuntoXY TamanoMarcoPx = new PuntoXY
            {
                X = Convert.ToInt32(TamanoMarcoExterior.Value.Inch * ImagenEntrada.HorizontalResolution),
                Y = Convert.ToInt32(TamanoMarcoExterior.Value.Inch * ImagenEntrada.VerticalResolution)
            };
            //Gestiono imágenes vacias que están laterales a la completa
            for (int x = 0; x < FilasColumnas.X; x++)
            {
                for (int y = 0; y < FilasColumnas.Y; y++)
                {
                    int IndiceAComprobar = PasoListado * (x + (y * FilasColumnas.X)) + IndiceInicial;
                    ListadoImagenes? ImagenProcesarActual = Listado_Imagenes[IndiceAComprobar];
                    // Null entries are treated as empty slots, so they also get framed.
                    if (ImagenProcesarActual == null || ImagenProcesarActual.TipoImagen == ImagenesGeneral.TiposImagenes.Vacia) // Premisa de usar este método
                    {
                        InsertaImagenVacia(TamanoImagen, TamanoMarcoPx, x, y, GEntrada, ImagenEntradaBitmap, IndiceAComprobar);
                    }
                }
            }
            ImagenEntrada = ImagenEntradaBitmap;
        }

        /// <summary>
        /// Obtiene el encoder con el formato de salida indicado
        /// </summary>
        /// <param name="format">Formato de salida</param>
        /// <returns>Salida con el codec correspondiente</returns>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Matched against the installed decoders by format GUID. If none matches, the first
            // codec is returned instead.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return codecs[0];
        }

        private void SalvarImagenes(
            Image ImagenSalidaFrontal,
            Image ImagenSalidaTrasera,
            int numero_fichero,
            bool DobleCara)
        {
            // Quality 100 is the highest JPEG quality setting.
            EncoderParameters myEncoderParameters = new EncoderParameters(1);

            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
            // Añado número al fichero
            string sRuta = Ruta + "_" + numero_fichero.ToString();
            // Si es doble cara, guardo la carta de detrás
            if (DobleCara)
            {
                ImagenSalidaTrasera.Save(sRuta + "_back.jpg", GetEncoder(ImageFormat.Jpeg), myEncoderParameters);
                sRuta = sRuta + "_front";
            }
            // Si es doble cara guardo la carta de delante
            ImagenSalidaFrontal.Save(sRuta + ".jpg", GetEncoder(ImageFormat.Jpeg), myEncoderParameters);
        }

        /// <summary>
        /// Devuelve el valor corregido para que no supere el tamaño máximo del PNP y además que sea >=2
        /// </summary>
        /// <param name="ValorY">Valor de Y</param>
        /// <returns>Valor Y protegido</returns>
        public int ValidaRestriccion_Y(string ValorY)
        {
            // Empty input returns 0 even when restrictions apply, skipping the lower bound of 2.
            // Non-numeric text makes Convert.ToInt32 throw.
            if (ValorY == string.Empty)
            {
                return 0;
            }
            int resultado = Convert.ToInt32(ValorY);
            if (!AplicarRestricciones)
            {
                return resultado;
            }
            // Rows are clamped to 2..7, matching the 10x7 maximum used for Roll and Table.
            if (resultado <= 2)
            {
                return 2;
            }
            else if (resultado >= 7)
            {
                return 7;
            }
            else
            {
                return resultado;
            }

        }

        /// <summary>
        /// Devuelve el valor corregido para que no supere el tamaño máximo del PNP y además que sea >=2
        /// </summary>
        /// <param name="ValorX">Valor de X</param>
        /// <returns>Valor X protegido</returns>
        public int ValidaRestriccion_X(string ValorX)
        {
            // Empty input returns 0 before clamping. Non-numeric text throws.
            if (ValorX == string.Empty)
            {
                return 0;
            }

            int resultado = Convert.ToInt32(ValorX);
            if (!AplicarRestricciones)
            {
                return resultado;
            }
            // Columns are clamped to 2..10, the same range that Calcula_matriz_v2 produces.
            if (resultado <= 2)
            {
                return 2;
            }
            else if (resultado >= 10)
            {
                return 10;
            }
            else
            {
                return resultado;
            }

        }
    }
}
