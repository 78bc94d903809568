/*
 * Extracts .cbr archives by running unrar.exe from a fixed WinRAR install path, once per listed
 * archive, each into a subfolder of a chosen folder named after the archive. The list is filled by
 * a file dialog, emptied by the remove button or Space, and reordered with the arrow buttons,
 * which sets the extraction order. Extraction runs synchronously on the UI thread, one archive
 * after another, with a progress bar counting finished archives. On load, labels and button
 * tooltips on the grid are localized from resource strings keyed by control name.
 */
using ClasesGlobalesPNPTool;
using PNPTool.Models;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;

namespace PNPTool.Ventanas_WPF.Herramientas
{
	public partial class Window_ExtraerCBR : Window
	{
		//Constructor
		public Window_ExtraerCBR(Window VentanaEntrada)
		{
			Owner = VentanaEntrada;
			InitializeComponent();
			PreviewKeyDown += HandleEsc;
		}

		#region FUNCIONES GENERALES
		// Al cargar el formulario
		private void OnLoad(object sender, RoutedEventArgs e)
		{
			LocalizaControles();
		}

		//Localiza cadenas de recurso un formulario
		private void LocalizaControles()
		{
			// Localiza la cadena de recurso del titulo
			Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);
			// Localiza las cadenas de recurso de cada Label
			var Children = Parrilla.Children.Count;
			// Only direct children of Parrilla are visited; the exact type name is matched, so
			// Labels get Content and Buttons get ToolTip, and any other control, including
			// subclasses, is left as it is.
			for (int x = 0; x < Children; x++)
			{
				var Hijo = VisualTreeHelper.GetChild(Parrilla, x);
				switch (Hijo.GetType().ToString())
				{
					case "System.Windows.Controls.Label":
						Label Etiqueta = (Label)Hijo;
						Etiqueta.Content = FuncionesGenerales.DevuelveCadenaRecurso(Etiqueta.Name);
						break;
					case "System.Windows.Controls.Button":
						Button Boton = (Button)Hijo;
						Boton.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Boton.Name);
						break;
				}
			}
		}

		// Boton que extrae
		private void BotonExtraerCBR(object sender, RoutedEventArgs e)
		{
			string rutaSeleccionadaComicCBR = string.Empty;
			string CommandLine = @"C:\Program Files\WinRAR\unrar.exe";
			// The check comes before the folder dialog, so without unrar.exe the user is never
			// asked for a folder.
			if(!File.Exists(CommandLine))
            {
				Dialogos.DialogoError($"Not found: {CommandLine}");
				return;
            }
			Dialogos.DialogoSeleccionarCarpeta(ref rutaSeleccionadaComicCBR);
			if (rutaSeleccionadaComicCBR == string.Empty)
				return;
			// One Process object is reused for every archive; its argument list is cleared on each
			// pass so arguments from the previous archive do not carry over.
			Process P = new();
			P.StartInfo.FileName = CommandLine;
			P.StartInfo.CreateNoWindow = true;
			P.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			P.EnableRaisingEvents = true;
			ProgressBar_Trabajo.Maximum = ListBox_pdf.Items.Count;
			ProgressBar_Trabajo.Value = 0;
			for (int x = 0; x < ListBox_pdf.Items.Count; x++)
			{
				string ficheroOriginal = ListBox_pdf.Items[x].ToString();
				string nombrecarpeta = Path.GetFileNameWithoutExtension(ficheroOriginal);
				// For example, folder D:\Comics and archive Tomo1.cbr give D:\Comics\Tomo1.
				string rutacarpeta = $"{rutaSeleccionadaComicCBR}{Path.DirectorySeparatorChar}{nombrecarpeta}";
				FuncionesGenerales.CreaDirectorio(rutacarpeta);
				P.StartInfo.ArgumentList.Clear();
				// unrar's x command extracts with full paths; the trailing separator makes the
				// last argument a destination folder.
				P.StartInfo.ArgumentList.Add("x");
				P.StartInfo.ArgumentList.Add(ficheroOriginal);
				P.StartInfo.ArgumentList.Add($"{rutacarpeta}{Path.DirectorySeparatorChar}");
				P.Start();
				// Waiting for each unrar run keeps archives strictly sequential and in list order.
				P.WaitForExit();
				// Maximum is the item count, so with three archives the bar goes 1, 2, 3.
				ProgressBar_Trabajo.Value = x + 1;
			}
			Dialogos.DialogoProcesoCompletado();
		}
		#endregion
		#region BOTONES DE AÑADIR/QUITAR, ALTO/BAJO
		// Sube un fichero en el listado
		private void Boton_FlechaArriba_Click(object sender, RoutedEventArgs e)
		{
			if (ListBox_pdf.SelectedItems.Count >= 0 && ListBox_pdf.SelectedIndex != -1)
			{
				int posicion = ListBox_pdf.SelectedIndex;
				// The first item cannot move up, so index 0 is left unchanged; otherwise it swaps
				// places with the item above.
				if (posicion > 0)
				{
					object anterior = ListBox_pdf.Items[posicion - 1];
					object actual = ListBox_pdf.Items[posicion];
					ListBox_pdf.Items[posicion] = anterior;
					ListBox_pdf.Items[posicion - 1] = actual;
				}
			}
		}

		// Baja un fichero en el listado
		private void Boton_FlechaAbajo_Click(object sender, RoutedEventArgs e)
		{
			if (ListBox_pdf.SelectedItems.Count >= 0 && ListBox_pdf.SelectedIndex != -1)
			{
				int posicion = ListBox_pdf.SelectedIndex;
				// The last item cannot move down; otherwise it swaps places with the item below.
				if (posicion < ListBox_pdf.Items.Count - 1)
				{
					object siguiente = ListBox_pdf.Items[posicion + 1];
					object actual = ListBox_pdf.Items[posicion];
					ListBox_pdf.Items[posicion] = siguiente;
					ListBox_pdf.Items[posicion + 1] = actual;
				}
			}
		}

		// Boton añadir
		private void BotonAnadir_Click(object sender, RoutedEventArgs e)
		{
			string[] FicherosSeleccionados = new string[1];
			if (Dialogos.DialogoSeleccionarFicherosGenerales("cbr files", "cbr", "cbr file|*cbr;*.cbr", ref FicherosSeleccionados, true))
			{
				for (int x = 0; x < FicherosSeleccionados.Length; x++)
					ListBox_pdf.Items.Add(FicherosSeleccionados[x]);
			}
		}

		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.Space && Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
            {
				Quitar();
			}
		}

		// Boton quitar
		private void BotonQuitar_Click(object sender, RoutedEventArgs e)
		{
			Quitar();
		}

		private void Quitar()
		{
			// Copied to a list first, since removing items alters SelectedItems during
			// enumeration.
			var selitems = ListBox_pdf.SelectedItems.OfType<string>().ToList();
			foreach (var ficheroSeleccionado in selitems)
				ListBox_pdf.Items.Remove(ficheroSeleccionado);
		}

		#endregion

	}
}
