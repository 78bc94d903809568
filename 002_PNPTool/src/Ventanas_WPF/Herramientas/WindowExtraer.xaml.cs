/*
 * Collects a list of PDF paths, asks for a destination folder, and has FormExtraerModelo extract
 * from them on a BackgroundWorker while a progress bar follows. Paths enter by the add dialog or
 * by dropping .pdf files, and leave by the remove button or Space. Checkbox handlers copy each
 * option into the shared ModeloVista before extraction starts. The model reports progress through
 * the worker, so ProgressChanged updates the bar on the UI thread. On completion the window shows
 * an error, a warning count or a completion dialog, copies the results into public members on
 * success, and closes.
 */
using ClasesGlobalesPNPTool;
using PNPTool.Models;
using ClasesGlobalesPNPTool.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Ventanas_WPF.Herramientas
{
	public partial class WindowExtraer : Window
	{
        /// <summary>
        /// Shared between UI handlers and the worker thread; it holds the file list, destination
        /// and options set before RunWorkerAsync.
        /// </summary>
        FormExtraerModelo ModeloVista;
		public bool Importar { get; set; }
		public string[] ImagenesSalida;
		public int ContadorErrores { get; set; }
        string RutaSeleccionarCarpeta;
        /// <summary>
        /// Written on the worker thread by Trabajador_Trabaja and read only in Trabajador_Fin,
        /// after the run has ended.
        /// </summary>
        Tipos.Error HayError;
		// Configura los eventos del trabajador responsable de realizar el trabajo
		// principal y de informar sobre las actualizaciones de progreso a la interfaz de usuario
		private readonly BackgroundWorker Trabajador = new();
		// Constructor
		public WindowExtraer()
		{
			Trabajador.WorkerReportsProgress = true;
			Trabajador.DoWork += Trabajador_Trabaja;
            Trabajador.ProgressChanged += Trabajador_Actualiza;
            Trabajador.RunWorkerCompleted += Trabajador_Fin;
            // The checkbox handlers dereference ModeloVista, so it is created before
            // InitializeComponent, which may raise them while the XAML loads.
            ModeloVista = new FormExtraerModelo{ReportProgressDelegate=Trabajador.ReportProgress};
            InitializeComponent();
			ContadorErrores = 0;
			Importar = true;
			// ImagenesSalida stays empty and Importar stays true unless a run finishes without
			// error.
			ImagenesSalida = Array.Empty<string>();
			Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_Extraer");
			PreviewKeyDown += HandleEsc;
		}
		public WindowExtraer(Window Ventana) : this()
		{
			Owner = Ventana;
		}
		// Al terminar el trabajo en segundo plano
		private void Trabajador_Fin(object sender, RunWorkerCompletedEventArgs e)
        {
            // HayError is set only inside Trabajador_Trabaja, so this reads the result of the run
            // that just finished; if the run threw, its exception is shown instead.
            if (e.Error != null)
            {
                Dialogos.DialogoError(e.Error.Message, this);
            }
            else if (HayError.HayError)
            {
                Dialogos.DialogoError(HayError.Message);
            }
            else
            {
                // Results are copied only on success, so after an error the public members keep
                // their earlier values.
                ImagenesSalida = ModeloVista.ListadoImagenesLocal;
                Importar = ModeloVista.Importar;
                if (ModeloVista.ContadorErrores != 0)
                    Dialogos.DialogoAviso("Waring", $"{ModeloVista.ContadorErrores} Warnings", this);
                else
                    Dialogos.DialogoProcesoCompletado();
            }
            // Cierra la ventana
            Close();
        }
		// Actualiza la barra de progreso a medida que se realiza el trabajo en segundo plano
		private void Trabajador_Actualiza(object sender, ProgressChangedEventArgs e)
		{
			ProgressBar_NumeroImagenes.Value = e.ProgressPercentage;
		}

		private void BotonAnadir_Click(object sender, RoutedEventArgs e)
		{
			string[] FicherosSeleccionados = new string[1];
			if (Dialogos.DialogoSeleccionarFicherosPDF(ref FicherosSeleccionados, true))
			{
				for (int x = 0; x < FicherosSeleccionados.Length; x++)
					ListBox_pdf.Items.Add(FicherosSeleccionados[x]);
			}
		}

		private void HandleEsc(object sender, KeyEventArgs e)
		{
			// Space on a focused list item removes every selected path, the same as the remove
			// button.
			if (e.Key == Key.Space && Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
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
			// The selection is copied first because removing from Items changes SelectedItems
			// while it would be enumerated.
			List<string> selitems = ListBox_pdf.SelectedItems.OfType<string>().ToList();
			foreach (string ficheroseleccionado in selitems)
				ListBox_pdf.Items.Remove(ficheroseleccionado);
		}

		private void Boton_Extraer_Click(object sender, RoutedEventArgs e)
		{
			// With an empty list only the missing-data error is shown; no folder is asked for.
			if (ListBox_pdf.Items.Count <= 0)
            {
				Dialogos.DialogoError_FaltanDatos(this);
				return;
            }
			string[] ficheros = new string[ListBox_pdf.Items.Count];
			for (int x = 0; x < ListBox_pdf.Items.Count; x++)
                ficheros[x] = ListBox_pdf.Items[x].ToString();
			// The names are loaded before the folder dialog, so the model holds them even if no
			// folder is then chosen.
			ModeloVista.CargaNombresArchivos(ficheros);
			Dialogos.DialogoSeleccionarCarpeta(ref RutaSeleccionarCarpeta);
			if (ListBox_pdf.Items.Count > 0 && RutaSeleccionarCarpeta is not null && RutaSeleccionarCarpeta != string.Empty)
            {
				// The button is never re-enabled, because Trabajador_Fin closes the window after
				// any outcome.
				Boton_Extraer.IsEnabled = false;
				// If the chosen folder already has files and the user answers yes, output goes to
				// an Extract subfolder, e.g. D:\Out becomes D:\Out\Extract; answering no extracts
				// into D:\Out itself.
				if (Directory.GetFiles(RutaSeleccionarCarpeta).Length != 0
					&& Dialogos.DialogoSino(FuncionesGenerales.DevuelveCadenaRecurso("Directorio_Tiene_Archivos")))
				{
					RutaSeleccionarCarpeta = $@"{RutaSeleccionarCarpeta}{Path.DirectorySeparatorChar}Extract";
				}
				ModeloVista.RutaDestino = RutaSeleccionarCarpeta;
				Trabajador.RunWorkerAsync();
			}
		}

		// Trabajo de mucha CPU realizado en segundo plano
		private void Trabajador_Trabaja(object sender, DoWorkEventArgs e)
		{
			ModeloVista.RutaDestino = RutaSeleccionarCarpeta;
			HayError = ModeloVista.Extraer();
		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			LocalizarControles();
		}

		private void ListBox_pdf_Drop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Only paths whose extension is .pdf in any letter case are added, e.g. A.PDF is
				// kept and A.txt is skipped without notice.
				string[] ficheross = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				for (int x = 0; x < ficheross.Length; x++)
				{
					if (Path.GetExtension(ficheross[x]).ToLower().Equals(".pdf"))
						ListBox_pdf.Items.Add(ficheross[x]);
				}
			}
		}

		private void CheckBox_importar_CheckedChanged(object sender, RoutedEventArgs e)
		{
			ModeloVista.Importar = Form_Extraer_CheckBox_importar.IsChecked.TransformaboolIsChecked();
		}
		private void CheckBox_BorrarCarpetaDestino_CheckedChanged(object sender, RoutedEventArgs e)
        {
			ModeloVista.BorrarCarpetaDestino = Form_Extraer_CheckBox_BorrarCarpetaDestino.IsChecked.TransformaboolIsChecked();
		}

		private void CheckBox_PaginaCompleta_CheckedChanged(object sender, RoutedEventArgs e)
		{
			ModeloVista.ExtraerPaginaCompleta = Form_Extraer_CheckBox_PaginaCompleta.IsChecked.TransformaboolIsChecked();
		}

		private void CheckBox_InvertirColores_CheckedChanged(object sender, RoutedEventArgs e)
		{
			ModeloVista.InvertirColores = Form_Extraer_CheckBox_InvertirColores.IsChecked.TransformaboolIsChecked();
		}
		private void CheckBox_BorrarImagenesXTamaño_CheckedChanged(object sender, RoutedEventArgs e)
		{
			ModeloVista.BorrarPequenas = Form_Extraer_CheckBox_BorrarImagenesXTamano.IsChecked.TransformaboolIsChecked();
		}
		private void LocalizarControles()
		{
			Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_Extraer");
			Form_Extraer_CheckBox_importar.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_importar));
			Form_Extraer_CheckBox_PaginaCompleta.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_PaginaCompleta));
			Form_Extraer_CheckBox_BorrarCarpetaDestino.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_BorrarCarpetaDestino));
			Form_Extraer_CheckBox_InvertirColores.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_InvertirColores));
			Form_Extraer_CheckBox_MostrarErrores.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_MostrarErrores));
			Form_Extraer_CheckBox_BorrarImagenesXTamano.Content = FuncionesGenerales.DevuelveCadenaRecurso(nameof(Form_Extraer_CheckBox_BorrarImagenesXTamano));
		}
    }
}
