/*
 * Builds the preview shown while dragging card panels by copying the front image, and the back
 * image when the source panel is double, from the given panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    public partial class PanelCarta_WPF_Arrastrar : UserControl
    {
        readonly bool PanelDoble;

        public PanelCarta_WPF_Arrastrar(PanelCarta_WPF PanelEntrada, int CuantasImagenesArrastradasEntrada)
        {
            InitializeComponent();

            PanelDoble = PanelEntrada.PanelDoble;

            ImagenFrontal.Source = PanelEntrada.ImagenFrontal.Source;
            ImagenFrontal.UpdateLayout();

            // A count of 1 or less, including zero or negative, clears and hides the badge.
            if (CuantasImagenesArrastradasEntrada > 1)
            {
                NumeroPaneles.Content = CuantasImagenesArrastradasEntrada.ToString();
                NumeroPaneles.Visibility = Visibility.Visible;
            }
            else
            {
                NumeroPaneles.Content = string.Empty;
                NumeroPaneles.Visibility = Visibility.Hidden;
            }

            if (PanelDoble)
            {
                Width = 200;

                ImagenTrasera.Source = PanelEntrada.ImagenTrasera.Source;
            }
            else
            {
                Width = 100;
                // Collapsing the back column leaves only the front image in the 100-wide preview.
                ColumaTrasera.Width = new GridLength(0);
            }
        }
    }
}
