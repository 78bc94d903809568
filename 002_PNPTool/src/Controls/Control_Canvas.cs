/*
 * Canvas that overlays cutting guides on an image, which must be the first child. The cutting
 * parameters live in ModeloVista. Each Modifica* method changes one value and calls Refresca,
 * which invalidates the canvas, forces layout and arms the Rendered flag. OnRender draws only
 * while that flag is set: it removes every child after the image, then draws evenly spaced column
 * and row lines inside the trimmed area. Each line is doubled when a separation is set. Finally it
 * covers the four trimmed borders with half-transparent red rectangles. Trims are in image pixels
 * and are multiplied by ValorZoom, the same factor applied to the image size.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;


namespace PNPTool.Controls
{
    public class Control_Canvas : Canvas
    {
        public FormCortarImagenesModelo ModeloVista { get; private set; }
        public double ValorZoom { get; set; }

        /// <summary>
        /// One-shot flag: OnRender draws only when it is true and clears it after drawing.
        /// </summary>
        private bool Rendered;
        /// <summary>
        /// Z-index counter, so each shape lands above the shapes drawn before it; it is reset to 1
        /// at the start of each render.
        /// </summary>
        private int NumeroRayasPintadas;

        public Control_Canvas() : base ()
        {
            ModeloVista = new FormCortarImagenesModelo();
            ModeloVista.CargarValores(1, 0, 1);
            Rendered = false;
            NumeroRayasPintadas = 0;
            ValorZoom = 1d;
        }

        /// <summary>
        /// Invalidates measure and visual, forces a layout pass and then arms Rendered, so the next
        /// OnRender rebuilds the guides.
        /// </summary>
        public void Refresca()
        {
            InvalidateMeasure();
            InvalidateVisual();
            UpdateLayout();
            Rendered = true;
        }

        public void CambiaImagen()
        {
            // repinta los datos y ya
            Refresca();
        }
        public void ModificaFormato(ImageFormat FormatoEntrada)
        {
            ModeloVista.SalidaFormato = FormatoEntrada;
        }

        public void ModificaGrosor(System.Int32 GrosorEntrada)
        {
            // Stroke thickness is a double, so the integer width is converted.
            ModeloVista.Grosor = System.Convert.ToDouble(GrosorEntrada);
            Refresca();
        }

        public void ModificaSeparacionX(XUnit XEntrada)
        {
            ModeloVista.Separacion.X = XEntrada;
            Refresca();
        }

        public void ModificaSeparacionY(XUnit YEntrada)
        {
            ModeloVista.Separacion.Y = YEntrada;
            Refresca();
        }
        public void ModificaColumnas(System.Int32 ColumnasEntrada)
        {
            ModeloVista.Columnas = ColumnasEntrada;
            Refresca();
        }
        public void ModificaFilas(System.Int32 FilasEntrada)
        {
            ModeloVista.Filas = FilasEntrada;
            Refresca();
        }

        public void ModificaBordeSup(System.Int32 BordeSup)
        {
            ModeloVista.Corte_Y_sup = BordeSup;
            Refresca();
        }
        public void ModificaBordeInf(System.Int32 BordeInf)
        {
            ModeloVista.Corte_Y_inf = BordeInf;
            Refresca();
        }
        public void ModificaBordeDrch(System.Int32 BordeDrch)
        {
            ModeloVista.Corte_X_drch = BordeDrch;
            Refresca();
        }
        public void ModificaBordeIzq(System.Int32 BordeIzq)
        {
            ModeloVista.Corte_X_izq = BordeIzq;
            Refresca();
        }

        public void ModificaColor(Brush ColorEntrada)
        {
            ModeloVista.Color = ColorEntrada;
            Refresca();
        }
        /// <summary>
        /// Arms or disarms drawing without invalidating the canvas.
        /// </summary>
        public void SetRendered(bool RenderedEntrada)
        {
            Rendered = RenderedEntrada;
        }


        /// ********
        /// Rutina de dibujo de las líneas
        /// *********


        private void PintaLinea(double X1E, double Y1E, double X2E, double Y2E)
        { 
            Thickness Grosor = new Thickness(0.0d, 0.0d, 0.0d, 0.0d);
                Line Linea = new Line()
                {
                    Margin = Grosor,
                    Visibility = Visibility.Visible,
                    StrokeThickness = ModeloVista.Grosor,
                    Stroke = ModeloVista.Color,
                    X1 = X1E,
					Y1 = Y1E,
					X2 = X2E,
					Y2 = Y2E

				};

            // el Z Indez es necesario para que el orden de aparición sea el correcto
            Panel.SetZIndex(Linea, NumeroRayasPintadas);
            // The Z index is set before the counter advances, so successive lines get 1, 2, 3 and
            // so on.
            Children.Add(Linea);
            NumeroRayasPintadas ++;
        }
        private void PintaRectangulo(double Ancho, double Alto, double top, double left)
        {
            // Alpha 128 of 255 gives roughly half opacity, so the trimmed image stays visible
            // under the red.
            SolidColorBrush Brocha = new SolidColorBrush(System.Windows.Media.Color.FromArgb(128, 255, 0, 0));
			Rectangle Recta = new Rectangle()
            {
                Width = Ancho,
                Height = Alto,
                Fill = Brocha
            };

			Panel.SetZIndex(Recta, NumeroRayasPintadas);

            Canvas.SetTop(Recta, top);
            Canvas.SetLeft(Recta, left);

            NumeroRayasPintadas ++;

            this.Children.Add(Recta);

		}

		/// ***************
		/// Rutina de dibujo de las columnas
		/// ****************
		private void VaciaHijos()
        {
            // The count is taken before removing, and index 1 is removed n-1 times; this leaves
            // only the image at index 0, so 5 children means 4 removals.
            int n = this.Children.Count;

            for (int i =1; i < n; i++)
            {
                this.Children.RemoveAt(1);
            }
        }

        private (PuntoXY,PuntoXY) InicializaRender()
        {
            // Requires the first child to be an Image, and the cast fails otherwise.
            Image ImageSeleccionada = (Image)this.Children[0];

            PuntoXY TamanoPanel = new PuntoXY();
            // Panel size is the rendered image size times the zoom, rounded; an 800 px wide image
            // at zoom 1.5 gives 1200.
            TamanoPanel.X = System.Convert.ToInt32(ImageSeleccionada.ActualWidth * ValorZoom);
            TamanoPanel.Y = System.Convert.ToInt32(ImageSeleccionada.ActualHeight * ValorZoom);

            NumeroRayasPintadas = 1;

            PuntoXY SeparacionEnPx = new PuntoXY(0, 0);

            // calcula la XImagenSeparacion en Pixeles
            if (ConfiguracionesActuales.ConfiguracionPrograma.SistemaMetrico == TiposUnidades.mm)
            {
                SeparacionEnPx.X = System.Convert.ToInt32(ModeloVista.Separacion.X.Millimeter);
                SeparacionEnPx.Y = System.Convert.ToInt32(ModeloVista.Separacion.Y.Millimeter);
            }
            else
            {
                SeparacionEnPx.X = System.Convert.ToInt32(ModeloVista.Separacion.X.Inch);
                SeparacionEnPx.Y = System.Convert.ToInt32(ModeloVista.Separacion.Y.Inch);
            }

            return (TamanoPanel, SeparacionEnPx);
        }

        private void OnRender_PintaFilas(PuntoXY TamanoPanel, PuntoXY SeparacionEnPx, int num_filas)
        {
            if (num_filas <= 0) 
                return;

            // The usable height is split into num_filas+1 equal bands; height 1000, trims 50 and
            // 50, zoom 1 and 3 rows give a pitch of 225 and lines at 275, 500 and 725.
            float Pitch_filas = (float)(TamanoPanel.Y - (ModeloVista.Corte_Y_inf + ModeloVista.Corte_Y_sup) * ValorZoom) / (num_filas + 1);
            int MitadSeparacion = System.Convert.ToInt32(SeparacionEnPx.Y / 2);

            double left = ModeloVista.Corte_X_izq * ValorZoom;
            double top;

            // This is the x end coordinate of each line, the right edge minus the right trim, not
            // a width.
            double ancho = TamanoPanel.X - ModeloVista.Corte_X_drch * ValorZoom;

            for (int Fila = 0; Fila< num_filas; Fila ++)
            {
                top = ModeloVista.Corte_Y_sup * ValorZoom + Pitch_filas * (Fila + 1);

                // ratios generales, dibujar lineas

                if (SeparacionEnPx.Y > 0)
                {
                    PintaLinea(left,top - MitadSeparacion, ancho, top - MitadSeparacion);
                    PintaLinea(left, top + MitadSeparacion, ancho, top + MitadSeparacion);
                }
                else
                {
                    PintaLinea(left, top, ancho, top);
                }
            }
        }
        private void OnRender_PintaColumas(PuntoXY TamanoPanel, PuntoXY SeparacionEnPx, int num_columnas)
        {
            if (num_columnas <= 0)
                return;


            // Same banding as rows: width 1000, trims 100 and 50, zoom 1 and 2 columns give a
            // pitch of 283.33 and lines at about 383 and 667.
            float Pitch_columnas = (float)(TamanoPanel.X - (ModeloVista.Corte_X_izq + ModeloVista.Corte_X_drch) * ValorZoom) / (num_columnas + 1);
            int MitadSeparacion = System.Convert.ToInt32(SeparacionEnPx.X / 2);
            // The y end coordinate of each line, the bottom edge minus the bottom trim.
            double Altura = TamanoPanel.Y - ModeloVista.Corte_Y_inf * ValorZoom;

            double top = ModeloVista.Corte_Y_sup * ValorZoom;
            double left;

            for (int Columna = 0; Columna < num_columnas; Columna ++)
            {
                left = ModeloVista.Corte_X_izq * ValorZoom + Pitch_columnas * (Columna + 1);

                if (SeparacionEnPx.X > 0)
                {
                    PintaLinea(left - MitadSeparacion, top, left - MitadSeparacion, Altura);
                    PintaLinea(left + MitadSeparacion, top , left + MitadSeparacion, Altura);
                }
                else
                {
                    PintaLinea(left, top, left, Altura);
                }
            }
        }

        // este es el metodo que realmente pinta.
        protected override void OnRender(DrawingContext dc)
        {
            if (!Rendered)
                return;

            VaciaHijos();

            // Cleared so that later render passes, for example on resize, leave the drawn shapes
            // alone until Refresca or SetRendered arms the flag again.
            Rendered = false;

            (PuntoXY TamanoPanel, PuntoXY SeparacionEnPx) = InicializaRender();
            // Grid lines and the bands below both multiply the trims by ValorZoom.
            OnRender_PintaColumas(TamanoPanel, SeparacionEnPx, ModeloVista.Columnas);
            OnRender_PintaFilas(TamanoPanel, SeparacionEnPx, ModeloVista.Filas);

            // borrado;
            double Borde_x_drch = ModeloVista.Corte_X_drch * ValorZoom;
            double Borde_x_izq = ModeloVista.Corte_X_izq * ValorZoom;
            double Borde_y_inf = ModeloVista.Corte_Y_inf * ValorZoom;
            double Borde_y_sup = ModeloVista.Corte_Y_sup * ValorZoom;

            // The top and bottom bands span only the width between the side trims so they do not
            // overlap the side bands; width 1000 with trims 100 and 50 gives 850 starting at x
            // 100.
            double ancho_h = (double)(TamanoPanel.X - Borde_x_izq - Borde_x_drch);

            // izquierda
            PintaRectangulo(Borde_x_izq, TamanoPanel.Y, 0, 0);
            
            // Drch
            PintaRectangulo(Borde_x_drch, TamanoPanel.Y,0, (TamanoPanel.X - Borde_x_drch));

            // Sup
            PintaRectangulo(ancho_h, Borde_y_sup , 0, Borde_x_izq);

            // inferior
            PintaRectangulo(ancho_h, Borde_y_inf, (TamanoPanel.Y - Borde_y_inf), Borde_x_izq);
        }
    }
}
