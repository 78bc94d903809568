/*
 * Code-behind for a window that compresses a project's card images and can write them to a zip.
 * The constructor wraps the project in a ModeloComprimir and routes its progress through a
 * BackgroundWorker. The Start button checks the inputs, hands the output path and the two checkbox
 * choices to the model, and then runs the work off the UI thread. When the work ends, the window
 * shows any error or opens the chosen folder, and then closes.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Models;
using PNPTool.Controls;
using PNPTool.Models;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Herramientas
{
	public partial class WindowComprimir : Window
	{
		private readonly BackgroundWorker Trabajador;
		private bool CrearZip;
		private bool Borrar;

		private readonly int NumeroCartas;

		private readonly ModeloComprimir Modelo_Comprimir_Local;

		public WindowComprimir()
		{
			InitializeComponent();
		}

		public WindowComprimir(Proyecto ProyectoEntrada, Window VentanaEntrada) : this()
		{
			Owner = VentanaEntrada;
			Modelo_Comprimir_Local = new ModeloComprimir(ProyectoEntrada);
			// The card count becomes the progress bar's maximum in Boton_Start_Click, so the
			// model's progress values are read as cards done rather than as a percentage.
			NumeroCartas = ProyectoEntrada.ElMazo.Cartas.Length;

			Trabajador = new BackgroundWorker
			{
				WorkerReportsProgress = true
			};
			Trabajador.DoWork += Trabajador_Trabaja;
			Trabajador.ProgressChanged += Trabajador_Actualiza;
			// Forwarding the model's progress event into ReportProgress means the worker raises
			// ProgressChanged on the UI thread, where the progress bar can safely be updated.
			Modelo_Comprimir_Local.HayAvance += Trabajador.ReportProgress;
			Trabajador.RunWorkerCompleted += Trabajador_Fin;

			BuscarCarpeta_Local.EstableceParametros(BuscarCarpeta.TiposdeBuscar.Carpeta);
		}

		private void CheckBox_CrearZip_Checked(object sender, RoutedEventArgs e)
		{
			// Hidden rather than Collapsed keeps the layout from shifting when the zip options
			// disappear.
			Visibility Esconder = Visibility.Visible;

			if (!FuncionesGenerales.TransformaboolIsChecked(Window_Comprimir_CheckBox_CrearZip.IsChecked))
			{
				Esconder = Visibility.Hidden;
			}

			RutaFichero.Visibility = Esconder;
			Window_Comprimir_CheckBox_BorrarFicheros.Visibility = Esconder;
		}

		private void Window_Comprimir_Load(object sender, RoutedEventArgs e)
		{
			RutaFichero.Text = Path.GetFileNameWithoutExtension(ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto);
			// If there is no open file name to derive, the default name "Project" is used.
			if (RutaFichero.Text == string.Empty)
			{
				RutaFichero.Text = "Project";
			}

			Window_Comprimir_CheckBox_CrearZip.Checked += CheckBox_CrearZip_Checked;
			// Both events share one handler, which reads the checkbox's current state instead of
			// assuming which event fired.
			Window_Comprimir_CheckBox_CrearZip.Unchecked += CheckBox_CrearZip_Checked;

			Title = FuncionesGenerales.DevuelveCadenaRecurso(Form_Comprimir.Name);
			Window_Comprimir_CheckBox_BorrarFicheros.Content = FuncionesGenerales.DevuelveCadenaRecurso(Window_Comprimir_CheckBox_BorrarFicheros.Name);
			Window_Comprimir_CheckBox_CrearZip.Content = FuncionesGenerales.DevuelveCadenaRecurso(Window_Comprimir_CheckBox_CrearZip.Name);
		}

		private void Boton_Start_Click(object sender, RoutedEventArgs e)
		{
			Boton_Start.IsEnabled = false;

			// The button is re-enabled only on this early exit, because on success the window
			// closes when the worker finishes.
			if (BuscarCarpeta_Local.FicheroSeleccionado == null || BuscarCarpeta_Local.FicheroSeleccionado == string.Empty || RutaFichero.Text == string.Empty)
			{
				Dialogos.DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"), this);
				Boton_Start.IsEnabled = true;
				return;
			}

			ProgressBar_NumeroImagenes.Maximum = NumeroCartas;

			// The zip path is the folder, a separator, the name without its extension, and ".zip",
			// so a folder of C:\out and a name of Deck.pnp give C:\out\Deck.zip.
			string PDF = string.Concat(BuscarCarpeta_Local.FicheroSeleccionado, Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(RutaFichero.Text), ".zip");

			Borrar = FuncionesGenerales.TransformaboolIsChecked(Window_Comprimir_CheckBox_BorrarFicheros.IsChecked);
			CrearZip = FuncionesGenerales.TransformaboolIsChecked(Window_Comprimir_CheckBox_CrearZip.IsChecked);
			Modelo_Comprimir_Local.PasaParametros(PDF, Borrar, CrearZip);

			Trabajador.RunWorkerAsync();
		}

		private void Trabajador_Actualiza(object sender, ProgressChangedEventArgs e)
		{
			ProgressBar_NumeroImagenes.Value = e.ProgressPercentage;
		}

		private void Trabajador_Fin(object sender, RunWorkerCompletedEventArgs e)
		{
			// The selected folder is opened before closing only when the work finished; if it
			// threw, the error is shown instead.
			if (e.Error != null)
				Dialogos.DialogoError(e.Error.Message, this);
			else
				FuncionesGenerales.EjecutaArchivo(BuscarCarpeta_Local.FicheroSeleccionado);
			Close();
		}

		private void Trabajador_Trabaja(object sender, DoWorkEventArgs e)
		{
			// Exceptions thrown here run on the worker thread and reach Trabajador_Fin through
			// e.Error.
			Modelo_Comprimir_Local.Comenzar();
		}
	}
}
