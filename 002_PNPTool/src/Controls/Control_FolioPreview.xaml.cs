/*
 * Draws a sheet preview with green cut lines marking a grid of rows and columns. Refresca stores
 * the grid and orientation, sizes the sheet image to 126×171 or its landscape swap, derives Tamano
 * and sets Rendered. The next OnRender pass then removes the previous lines and adds one line per
 * inner row and column boundary through PintaLinea. Lines are offset by Margen and by the 20-pixel
 * folded-edge margin on the side where Refresca places it.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_FolioPreview.xaml
    /// </summary>
    public partial class Control_FolioPreview : UserControl
    {
        #region Parametros

        /// <summary>
        /// Set by Refresca and cleared by OnRender, so the cut lines are rebuilt once per Refresca
        /// and other render passes leave the canvas as it is.
        /// </summary>
        private bool Rendered;
        private int num_columnas, num_filas;
        private bool horizontal;

        private const int Margen = 10;

        /// <summary>
        /// The area the cuts are spread over: the image size less 20 on each axis, for example
        /// 106×151 in portrait or 151×106 in landscape after Refresca.
        /// </summary>
        private PuntoXY Tamano;

        #endregion Parametros

        #region Constructor

        public Control_FolioPreview()
        {
            num_columnas = 3;
            num_filas = 3;
            horizontal = false;
            Tamano = new PuntoXY(126, 171);

            InitializeComponent();

            Rendered = false;
        }

        #endregion Constructor

        #region Eventos Públicos

        public void Refresca(int filas, int columnas, bool horizontale)
        {
            num_filas = filas;
            num_columnas = columnas;
            horizontal = horizontale;

            PuntoXYDoble Tam = new()
            {
                X = 126,
                Y = 171
            };

            // Altera espacio para canto doblado.
            Thickness gridaux = new(20, 0, 0, 0);

            // Landscape swaps width and height and moves the 20-pixel folded-edge margin from the
            // left to the top.
            if (horizontal)
            {
                (Tam.Y, Tam.X) = (Tam.X, Tam.Y);
                gridaux = new Thickness(0, 20, 0, 0);
            }

            ImagenFolio.Margin = gridaux;
            ImagenFolio.Height = Tam.Y;
            ImagenFolio.Width = Tam.X;

            Tamano.X = System.Convert.ToInt32(Tam.X - 20);
            Tamano.Y = System.Convert.ToInt32(Tam.Y - 20);

            // Para que pinte los cortes.
            InvalidateMeasure();
            InvalidateVisual();
            UpdateLayout();

            Rendered = true;
        }

        #endregion Eventos Públicos

        #region Eventos Privados

        private void PintaLinea(double X1, double Y1, double X2, double Y2)
        {
            Thickness gridaux = new(0, 0, 0, 0);

            Line linea = new()
            {
                Margin = gridaux,
                Visibility = Visibility.Visible,
                StrokeThickness = 1,
                Stroke = Brushes.LimeGreen,
                X1 = X1,
                Y1 = Y1,
                X2 = X2,
                Y2 = Y2
            };

            CanvaImagen.Children.Add(linea);
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (!Rendered)
            {
                return;
            }

            // Removing index 1 Size-1 times strips every line from the previous pass and keeps
            // child 0, which must be the sheet Image cast below.
            int Size = CanvaImagen.Children.Count;
            if (Size > 1)
            {
                for (int a = 1; a < Size; a++)
                {
                    CanvaImagen.Children.RemoveAt(1);
                }
            }

            Rendered = false;

            Image ImgFolio = (Image)CanvaImagen.Children[0];

            PuntoXY SizeImagen = new()
            {
                X = Convert.ToInt32(ImgFolio.ActualWidth),
                Y = Convert.ToInt32(ImgFolio.ActualHeight)
            };

            if (num_filas > 0)
            {
                double xaux = Margen;
                if (!horizontal)
                {
                    xaux += 20;
                }

                double Xlimite2 = Tamano.X + xaux;
                // Integer division: with Tamano.Y 151 and 3 rows, deltaY is 50, so the portrait
                // lines sit at y 60 and 110 and run from x 30 to 136. Only the rows-1 inner
                // boundaries are drawn.
                double deltaY = Tamano.Y / num_filas;

                double y = 0;
                for (int a = 0; a < num_filas - 1; a++)
                {
                    y = Margen + (deltaY * (a + 1));

                    if (horizontal)
                    {
                        y += 20;
                    }

                    PintaLinea(xaux, y, Xlimite2, y);
                }
            }

            if (num_columnas > 0)
            {
                double yaux = Margen;
                if (horizontal)
                {
                    yaux += 20;
                }

                double yLimite2 = Tamano.Y + yaux;
                // Columns follow the same scheme: Tamano.X 106 and 3 columns give deltaX 35, so
                // the portrait lines sit at x 65 and 100 and run from y 10 to 161.
                double deltaX = Tamano.X / num_columnas;

                double x = 0;
                for (int a = 0; a < num_columnas - 1; a++)
                {
                    x = Margen + (deltaX * (a + 1));

                    if (!horizontal)
                    {
                        x += 20;
                    }

                    PintaLinea(x, yaux, x, yLimite2);
                }
            }
        }

        #endregion Eventos Privados
    }
}
