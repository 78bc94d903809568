/*
 * Collects PDF paths in a list box, lets the user reorder or remove them, and merges them into one
 * file through a view model. The merge click asks for a destination, copies the list into the
 * model in display order, and validates it. It then wires the progress events to the progress bar
 * and runs an interleaved or a normal merge, chosen by a toggle. Last, it opens the result or
 * shows a completion dialog, then closes. The two toggle buttons flip flags on the model and swap
 * their own images, so the model holds the options between clicks.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Models;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Path = System.IO.Path;
using PNPTool.Models;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    public partial class Window_Unir_PDF : Window
    {
        /// <summary>
        /// Shared by every handler: holds the destination path, the file list and the two option
        /// flags that the toggles flip.
        /// </summary>
        FormUnirPdfModeloIText ModeloVista;
        public Window_Unir_PDF()
        {
            InitializeComponent();
            ModeloVista = new FormUnirPdfModeloIText();
            // PreviewKeyDown sees the key before the list box handles it, so Delete can remove the
            // selected entries.
            PreviewKeyDown += HandleEsc;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            LocalizaControles();
        }

        private void LocalizaControles()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);
            // Only direct children of Parrilla are visited, and the type name must match exactly,
            // so nested controls and subclasses of Label or Button keep their design-time text.
            for (int i = 0; i < Parrilla.Children.Count; i++)
            {
                var ob = VisualTreeHelper.GetChild(Parrilla, i);
                switch (ob.GetType().ToString())
                {
                    case "System.Windows.Controls.Label":
                        Label w = (Label)ob;
                        w.Content = FuncionesGenerales.DevuelveCadenaRecurso(w.Name);
                        break;
                    case "System.Windows.Controls.Button":
                        Button b = (Button)ob;
                        b.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(b.Name);
                        break;
                }
            }
        }

        private void BotonFusionar_Click(object sender, RoutedEventArgs e)
        {
            ModeloVista.FicheroDestino = Dialogos.DialogoSalvar(string.Empty, Dialogos.TiposFicherosSalvar.PDF);
            // The destination must end in ".pdf"; the Substring length reduces to 4, e.g. "a.pdf"
            // (length 5) gives Substring(1, 4) = ".pdf". The comparison is case-sensitive, so
            // ".PDF" is rejected.
            if (ModeloVista.FicheroDestino == string.Empty || ModeloVista.FicheroDestino.Substring(ModeloVista.FicheroDestino.Length - 4, ModeloVista.FicheroDestino.Length - (ModeloVista.FicheroDestino.Length - 4)) != ".pdf")
            {
                Dialogos.DialogoError_FaltanDatos(this);
                return;
            }
            // The array follows the list box order, which is the order the model receives the
            // files.
            string[] ListaFicheros = new string[ListBox_pdf.Items.Count];
            for (int i = 0; i < ListBox_pdf.Items.Count; i++)
            {
                ListaFicheros[i] = ListBox_pdf.Items[i].ToString() ?? string.Empty; 
            }
            ModeloVista.CopiarCadenas(ListaFicheros);
            Tipos.Error Error = ModeloVista.TodoOk();
            if (Error.HayError)
            {
                Dialogos.DialogoAviso(Error.Message);
                return;
            }
            // Both handlers are subscribed only after validation passes and before either merge
            // starts, so StartChanged can set Maximum before progress values arrive.
            ModeloVista.ProgressChanged += (progreso) => { ProgressBar_Trabajo.Value = progreso; };
            ModeloVista.StartChanged += (Maximo) => { ProgressBar_Trabajo.Maximum = Maximo; };
            // The merge runs only when DialogoReintentar returns false; otherwise the handler
            // returns and the window stays open.
            if (!Dialogos.DialogoReintentar(ModeloVista.FicheroDestino))
            {
                if (ModeloVista.Intercalar)
                {
                    ModeloVista.FusionarIntercalar();
                }
                else
                {
                    ModeloVista.FusionarNormal();
                }

                if (ModeloVista.AbrirAlFinalizar)
                {
                    FuncionesGenerales.EjecutaArchivo(ModeloVista.FicheroDestino);
                }
                else
                {
                    Dialogos.DialogoProcesoCompletado(string.Empty);
                }

                Close();
            }
        }
        private void Boton_FlechaArriba_Click(object sender, RoutedEventArgs e)
        {
            // Acts on SelectedIndex, the first selected item, and swaps it with the one above. An
            // item already at index 0 stays where it is.
            if (ListBox_pdf.SelectedItems.Count >= 0 && ListBox_pdf.SelectedIndex != -1)
            {
                int ind = ListBox_pdf.SelectedIndex;
                if (ind > 0)
                {
                    object anterior = ListBox_pdf.Items[ind - 1];
                    object actual = ListBox_pdf.Items[ind];
                    ListBox_pdf.Items[ind] = anterior;
                    ListBox_pdf.Items[ind - 1] = actual;
                }
            }
        }
        private void Boton_FlechaAbajo_Click(object sender, RoutedEventArgs e)
        {
            if (ListBox_pdf.SelectedItems.Count >= 0 && ListBox_pdf.SelectedIndex != -1)
            {
                int ind = ListBox_pdf.SelectedIndex;
                // Mirrors the move-up case: the selected item swaps with the next one unless it is
                // already last.
                if (ind < ListBox_pdf.Items.Count - 1)
                {
                    object siguiente = ListBox_pdf.Items[ind + 1];
                    object actual = ListBox_pdf.Items[ind];
                    ListBox_pdf.Items[ind] = siguiente;
                    ListBox_pdf.Items[ind + 1] = actual;
                }
            }
        }

        private void Form_UnirPDF_Boton_Intercalar_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the flag, and the image shows the new state so the button reads as
            // pressed or not.
            ModeloVista.Intercalar = !ModeloVista.Intercalar;
            var b = ModeloVista.Intercalar ? global::PNPTool.Properties.Resources.intercalar_pulsado : global::PNPTool.Properties.Resources.intercalar_sin_pulsar;
            ImagenIntercalar.Source = ImagenesWPF.Bitmap2BitmapImage(b);
        }
        private void Form_UnirPDF_Boton_AbrirPDF_Click(object sender, RoutedEventArgs e)
        {
            ModeloVista.AbrirAlFinalizar = !ModeloVista.AbrirAlFinalizar;
            var b = ModeloVista.AbrirAlFinalizar ? global::PNPTool.Properties.Resources.abrir_al_finalizar_pulsado : global::PNPTool.Properties.Resources.abrir_al_finalizar_sin_pulsar;
            ImagenAbrir.Source = ImagenesWPF.Bitmap2BitmapImage(b);
        }
        private void BotonAnadir_Click(object sender, RoutedEventArgs e)
        {
            // The array is passed by ref; after a true return, every path it then holds is
            // appended to the end of the list in order.
            string[] ListaFicheros = new string[1];
            if (Dialogos.DialogoSeleccionarFicherosPDF(ref ListaFicheros, true))
            {
                for (int i = 0; i < ListaFicheros.Length; i++)
                {
                    ListBox_pdf.Items.Add(ListaFicheros[i]);
                }
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Reacts only when focus is on a ListBoxItem, so Delete typed in any other control is
            // left alone.
            if (e.Key == Key.Delete && Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
            {
                Quitar();
            }
        }

        private void BotonQuitar_Click(object sender, RoutedEventArgs e)
        {
            Quitar();
        }

        private void Quitar()
        {
            // Selected items are copied to a list first, because removing from Items would change
            // SelectedItems while it is being enumerated. Removal is by value, so a path listed
            // twice loses its first occurrence.
            var lista = ListBox_pdf.SelectedItems.OfType<string>().ToList();
            foreach (string fichero in lista)
            {
                ListBox_pdf.Items.Remove(fichero);
            }
        }
    }
}
