/*
 * Pairs a text box with a browse button to pick a folder, a PDF or an image path, and keeps the
 * chosen path in _FicheroSeleccionado in step with the box. Call EstableceParametros first: it
 * sets the search kind, the dialog mode and the input name that the save dialog receives, and in
 * folder mode it preloads the last folder from program settings. Typing, a drop or HayNuevaRuta
 * change the box text, and TextChanged copies that text into the field. The button and the
 * property setter write the field and the box directly. Drops accept exactly one file with a .pdf
 * extension.
 */
using ClasesGlobalesPNPTool;
using PNPTool.Models;
using System.Windows;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls
{
	/// <summary>
	/// Lógica de interacción para BuscarCarpeta.xaml
	/// </summary>
	public partial class BuscarCarpeta : UserControl
	{
		public BuscarCarpeta()
		{
			InitializeComponent();
			Boton_Buscar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Buscar");
		}

		/// <summary>
		/// Name handed to the save dialog; becomes empty rather than null once EstableceParametros
		/// has run.
		/// </summary>
		private string FicheroEntrada;
		private string _FicheroSeleccionado;

		/// <summary>
		/// Both enums start at value 0, so before EstableceParametros runs the control behaves as a
		/// folder picker using the select dialog.
		/// </summary>
		private TiposdeBuscar TipoDeBusqueda;
		private TiposdeDialogo TipoDeDialogo;
		/// <summary>
		/// Setting this updates both the stored path and the text box; typing in the box or a drop
		/// updates this value too.
		/// </summary>
		public string FicheroSeleccionado
		{
			get
			{
				return (_FicheroSeleccionado);
			}
			set
			{
				this.CambioTextoExterior(value);
			}
		}
		private void CambioTextoExterior(string Valor)
		{
			_FicheroSeleccionado = Valor;
			this.TextBox_Fichero.Text = _FicheroSeleccionado;
		}

		public enum TiposdeBuscar
		{ 
			Carpeta	= 0,
			PDF = 1,
			Imagen = 2
		}
		public enum TiposdeDialogo
		{ 
			Seleccionar = 0,
			Salvar = 1
		}

		public void EstableceParametros(TiposdeBuscar TipoABuscar)
		{
			EstableceParametros(TipoABuscar, null, null);
		}
		public void EstableceParametros(TiposdeBuscar TipoABuscar, TiposdeDialogo? TipoADialogo, string NombreFicheroEntrada)
		{
			TipoDeBusqueda = TipoABuscar;
			// A null dialog type falls back to Seleccionar, and a null name becomes empty, so
			// DialogoSalvar never receives null.
			TipoDeDialogo = TipoADialogo ?? TiposdeDialogo.Seleccionar;
			FicheroEntrada = NombreFicheroEntrada ?? string.Empty;
			// Only folder mode preloads a value; in PDF and image modes the box keeps its current
			// text.
			if (TipoDeBusqueda == TiposdeBuscar.Carpeta)
			{
				// Setting Text raises TextChanged, which already copies the value, so the field
				// and the box end up equal either way.
				this.TextBox_Fichero.Text = ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta;
				_FicheroSeleccionado = ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta;
			}
		}


		private void TextBox_Fichero_Drop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				// Zero or several dropped files are ignored, because the box can show only one
				// path.
				if (files.Length != 1)
					return;

				string Fichero;

				Fichero = files[0];

				// The extension test ignores case, so "plan.PDF" is accepted and "foto.png" is
				// rejected.
				if (!string.Equals(System.IO.Path.GetExtension(Fichero), ".pdf", System.StringComparison.OrdinalIgnoreCase))
				{
					return;
				}
				// Only the box is written here; the field follows through TextChanged.
				HayNuevaRuta(Fichero);
			}
		}

		public void HayNuevaRuta(string Ruta)
		{
			this.TextBox_Fichero.Text = Ruta;
		}

		private void TextBox_Fichero_PreviewDragOver(object sender, DragEventArgs e)
		{
			// A TextBox refuses dragged files by itself; handled here, the file can be dropped.
			e.Effects = DragDropEffects.Copy;
			e.Handled = true;
		}

		private void TextBox_Fichero_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Runs for every change of the box, including programmatic ones, so the property
			// always returns what is shown.
			_FicheroSeleccionado = this.TextBox_Fichero.Text;
		}
		/// <summary>
		/// PDF mode uses the PDF save filter and any other mode uses the image filter; an empty
		/// returned path counts as no selection.
		/// </summary>
		private (bool, string) DialogoSalvar()
		{
			Models.Dialogos.TiposFicherosSalvar DialogoSalvar;
			if (TipoDeBusqueda == TiposdeBuscar.PDF)
				DialogoSalvar = Models.Dialogos.TiposFicherosSalvar.PDF;
			else
				DialogoSalvar = Models.Dialogos.TiposFicherosSalvar.Imagenes;
			string fichero = Models.Dialogos.DialogoSalvar(FicheroEntrada, DialogoSalvar);
			return (fichero != string.Empty, fichero);
		}
		private (bool, string) DialogoSeleccionar()
		{
			// One-element array passed by reference; the dialog fills element 0, which is returned
			// with the dialog's result.
			string[] FicheroSeleccionado = new string[1];
			bool DevolucionDialogo;
			if (TipoDeBusqueda == TiposdeBuscar.PDF)
				DevolucionDialogo = Models.Dialogos.DialogoSeleccionarFicherosPDF(ref FicheroSeleccionado);
			else
				DevolucionDialogo = Models.Dialogos.DialogoSeleccionarFicherosImagenes(ref FicheroSeleccionado);

			return(DevolucionDialogo, FicheroSeleccionado[0]);
		}
		private void Boton_Buscar_Click(object sender, RoutedEventArgs e)
		{
			string Fichero = string.Empty;
			bool DevolucionDialogo;
			// Folder mode always uses the folder dialog, so the Salvar mode only affects PDF and
			// image modes.
			if (TipoDeBusqueda == TiposdeBuscar.Carpeta)
			{
				DevolucionDialogo = Models.Dialogos.DialogoSeleccionarCarpeta(ref Fichero);
			}
			else if (TipoDeDialogo == TiposdeDialogo.Seleccionar)
			{
				(DevolucionDialogo, Fichero) = DialogoSeleccionar();
			}
			else
			{
				(DevolucionDialogo, Fichero) = DialogoSalvar();
			}
			// On a cancelled dialog nothing is written, so the previous path stays.
			if (DevolucionDialogo == true)
			{
				_FicheroSeleccionado = Fichero;
				this.TextBox_Fichero.Text = Fichero;
			}
		}
	}
}
