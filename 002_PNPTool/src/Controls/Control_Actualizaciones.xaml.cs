/*
 * Shows the program version, the result of the last update check and a combo box for choosing the
 * update type. The choice is held in Actualizacion, which starts as Tester and is changed by
 * CargaValores or by a combo selection. LocalizaControles rebuilds the combo with localized texts
 * and preselects the item matching Actualizacion, so CargaValores should run before it. During
 * that rebuild the SelectionChanged handler is detached so that refilling the list cannot
 * overwrite the loaded value.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls
{
	/// <summary>
	/// Lógica de interacción para Control_Actualizaciones.xaml
	/// </summary>
	public partial class Control_Actualizaciones : UserControl
	{
		private string _versionprograma;
		public TiposActualizaciones Actualizacion { get; private set; }
		public Control_Actualizaciones()
		{
			InitializeComponent();
			_versionprograma = string.Empty;
			Actualizacion = TiposActualizaciones.Tester;
			InicializaComboBoxUpdates();
			// The handler is attached after the first fill, so the initial preselection does not
			// fire it.
			Form_Setup_PnpTool_ComboBoxActualizacion.SelectionChanged += Form_Setup_PnpTool_ComboBoxActualizacion_SelectedIndexChanged;
		}

		private void Form_Setup_PnpTool_ComboBoxActualizacion_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			// Clearing the items raises SelectionChanged with index -1; this guard skips that
			// case.
			if (Form_Setup_PnpTool_ComboBoxActualizacion.SelectedIndex >= 0)
			{
				ComboboxItemActualizacion Elemento = (ComboboxItemActualizacion)Form_Setup_PnpTool_ComboBoxActualizacion.SelectedItem;
				Actualizacion = Elemento.Value;
			}
		}
		/// <summary>
		/// Updates the label and the stored value but not the combo, which shows the new value only
		/// after LocalizaControles rebuilds it.
		/// </summary>
		public void CargaValores(string VersionPrograma, TiposActualizaciones ActualizacionEntrada)
		{
			_versionprograma = VersionPrograma;
			Nombre_Version.Content = VersionPrograma;
			Actualizacion = ActualizacionEntrada;
		}
		public void LocalizaControles()
		{
			// Without detaching, a value missing from the list would be replaced by item 0 when
			// the rebuild selects the default index.
			Form_Setup_PnpTool_ComboBoxActualizacion.SelectionChanged -= Form_Setup_PnpTool_ComboBoxActualizacion_SelectedIndexChanged;
			InicializaComboBoxUpdates();
			BuscaActualizacion();
			Boton_Descargar_version.Content = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Ayuda_ComprobarActualizaciones");
			Nombre_Version.Content = _versionprograma;
			Form_Setup_PnpTool_ComboBoxActualizacion.SelectionChanged += Form_Setup_PnpTool_ComboBoxActualizacion_SelectedIndexChanged;
		}
		private void BuscaActualizacion()
		{
			// When the stored check result has HayError false, a green "no update" text is shown;
			// otherwise its message is shown in red.
			Error VersionNueva = ConfiguracionesActuales.ConfiguracionPrograma.UltimaVersionPrograma;
			if (VersionNueva.HayError == false)
			{
				Hay_Version_Nueva.Foreground = Brushes.Green;
				Hay_Version_Nueva.Content = FuncionesGenerales.DevuelveCadenaRecurso("Actualizacion_NoHay");
			}
			else
			{
				Hay_Version_Nueva.Foreground = Brushes.Red;
				Hay_Version_Nueva.Content = VersionNueva.Message;
			}
		}
		private void InicializaComboBoxUpdates()
		{
			int i = 0;
			// Stays 0 when no item matches, so the first item is selected.
			int seleccion = 0;
			Form_Setup_PnpTool_ComboBoxActualizacion.Items.Clear();
			Form_Setup_PnpTool_ComboBoxActualizacion.DisplayMemberPath = "Text";
			foreach (ComboboxItemActualizacion elemento in ComboboxItemActualizacion.CargarTiposActualizacion())
			{
				if (elemento.Value == Actualizacion)
					seleccion = i;
				i++;
				Form_Setup_PnpTool_ComboBoxActualizacion.Items.Add(elemento);
			}
			Form_Setup_PnpTool_ComboBoxActualizacion.SelectedIndex = seleccion;
		}

		/// <summary>
		/// Starts the download through Actualizaciones.DescargaActualizacion; nothing is awaited.
		/// </summary>
		private async void ComprobarActualizacionesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Actualizaciones.DescargaActualizacion();
		}
	}
}
