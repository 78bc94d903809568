/*
 * Message window that shows a label, an optional detail text and an error icon for errors. The
 * height is worked out from the length of the detail text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PNPTool.Properties;
using ClasesGlobalesPNPTool;
using PNPTool.Models;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Interaction logic for Window_Aviso.xaml
    /// </summary>
    public partial class Window_Aviso : Window
    {
        public Window_Aviso(string textolabel, string textobox, MessageBoxImage Icono, Window Propietario)
        {
            InitializeComponent();
            Owner = Propietario;
            Label1.Content = textolabel;
            // With no detail text, its grid row is collapsed and the window uses a fixed height.
            if (textobox == string.Empty)
            {
                FilaTextBox.Height = new GridLength(0);
                Height = 150;
            }
            else
            {
                textBox1.Text = textobox;
                // Integer division adds 20 pixels for each full 100 characters: 250 characters
                // give 170 + 40 = 210.
                int Saltos = Convert.ToInt32(textobox.Length / 100);
                Height = 170 + 20 * Saltos;
            }
            // Only the error icon is set here; other icon values leave the picture as the XAML
            // defines it.
            if (Icono == MessageBoxImage.Error)
            {
                pictureBox1.Source = ImagenesWPF.Bitmap2BitmapImage(PNPTool.Properties.Resources.CANCEL);
            }

            // The title is the resource string keyed by this window's Name.
            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);
        }

        private void Boton_ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
