/*
 * Canvas on which callers place colored rectangles with PintaRectangulo, each named "R_" plus its
 * index, and remove one by index with QuitaRectangulo. Every added rectangle gets the next Z
 * index, so later ones cover earlier ones. Refresca arms the Rendered flag. The next OnRender then
 * removes every child after index 0 and resets the Z counter to 1. It draws nothing itself, so
 * callers repaint rectangles after a refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PNPTool.Controls
{
    public class Control_Canvas_PlantillaAvanzada : Canvas
    {
        private bool Rendered;
        /// <summary>
        /// Z-index counter for added rectangles; it starts at 0 and is reset to 1 by each armed
        /// render.
        /// </summary>
        private int NumeroCartasPintadas{ get; set; }

        public Control_Canvas_PlantillaAvanzada() : base ()
        {
            this.Rendered = false;
            this.NumeroCartasPintadas = 0;
        }

        public void Refresca()
        {
            InvalidateMeasure();
            InvalidateVisual();
            UpdateLayout();
            this.Rendered = true;
        }

        public void SetRendered(bool RenderedEntrada)
        {
            this.Rendered = RenderedEntrada;
        }


        /// ********
        /// Rutina de dibujo de los rectángulos
        /// *********

        public void PintaRectangulo(double Ancho, double Alto, double top, double left, SolidColorBrush Brocha, int Indice)
        {
            Rectangle Recta = new Rectangle()
            {
                Width = Ancho,
                Height = Alto,
                Fill = Brocha,
                Name = "R_" + Indice.ToString()
            };

            Panel.SetZIndex(Recta, NumeroCartasPintadas);

            Canvas.SetTop(Recta, top);
            Canvas.SetLeft(Recta, left);

            NumeroCartasPintadas++;

            this.Children.Add(Recta);

        }

        /// <summary>
        /// Linear search returning the first child whose Name matches, or null; every child must be
        /// a FrameworkElement, or the cast fails.
        /// </summary>
        private UIElement EncuentraNombre(string Nombre)
        {
            if (this.Children.Count <= 0)
                return null;

            int i = 0;
            do
            {
                FrameworkElement Elemento;

                Elemento = (FrameworkElement)this.Children[i];
                if (Elemento.Name == Nombre)
                    return this.Children[i];

                i++;
            }
            while (i < this.Children.Count);

            return null;
        }
        public void QuitaRectangulo(int NumeroOrden)
        {
            UIElement UltimoRectangulo = EncuentraNombre("R_" + NumeroOrden.ToString());
            Children.Remove(UltimoRectangulo);
        }


        protected override void OnRender(DrawingContext dc)
        {
            if (!Rendered)
                return;

            // borra los hijos de este canvas

            int n = this.Children.Count;

            // The count is taken first and index 1 is removed n-1 times, leaving only the child at
            // index 0.
            for (int i = 1; i < n; i++)
            {
                this.Children.RemoveAt(1);
            }

            Rendered = false;

            // Set to 1 so that rectangles added after the clear are numbered above the remaining
            // first child's slot.
            NumeroCartasPintadas = 1;

        }
    }
}
