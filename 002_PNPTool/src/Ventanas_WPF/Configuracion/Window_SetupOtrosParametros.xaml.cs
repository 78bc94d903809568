/*
 * Edits a project's "other parameters" in a dialog window. The constructor fills the two combo
 * boxes. The caller then calls CargaConfiguracion, which copies the incoming settings into
 * OtrosParametros, pushes them into the three embedded controls and hides or disables parts of the
 * window for the given project group. Combo selections are written into OtrosParametros as soon as
 * they change, while colour space, PDF output and file ID values are read from their controls only
 * when OK is pressed. BienCerrada tells the caller whether OK (true) or Cancel/Escape (false)
 * closed the window.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using System.Windows;
using System.Windows.Input;
using static ClasesGlobalesPNPTool.EspacioProyecto.ConfiguracionOtrosParametrosVActual;

namespace PNPTool.Ventanas_WPF.Configuracion
{
	/// <summary>
	/// Lógica de interacción para Window_SetupOtrosParametros.xaml
	/// </summary>
	public partial class Window_SetupOtrosParametros : Window
	{
		/// <summary>
		/// Screen point that OnLoad uses to position the window.
		/// </summary>
		private Point PuntoAbrir;
		/// <summary>
		/// Project group stored by CargaConfiguracion; BloqueaControles uses it to choose which
		/// controls to hide or disable.
		/// </summary>
		private TiposGenerales.GruposConfiguracion TipoProyecto;

		public bool BienCerrada { get; set; }
		/// <summary>
		/// Working copy that the window edits and the caller reads after closing. It is a separate
		/// object; the parameters passed to CargaConfiguracion are copied into it.
		/// </summary>
		public ConfiguracionOtrosParametrosVActual OtrosParametros { get; private set; }
		public Window_SetupOtrosParametros(Point PuntoEntrada)
		{
			InitializeComponent();
			OtrosParametros = new ConfiguracionOtrosParametrosVActual();
			// The combo items must exist before CargaConfiguracion looks up the indexes to select.
			CargaComboBox();			
			PuntoAbrir = PuntoEntrada;			
			// Escape is handled in PreviewKeyDown, which tunnels down from the window first, so
			// Escape cancels even while a child control has focus.
			PreviewKeyDown += HandleEsc;
		}
		private void CargaComboBox()
		{
			foreach (ComboboxItemRutaImagenes valueRuta in ComboboxItemRutaImagenes.CargarTiposRutasImagenes())
			{
				Form_Setup_Otros_ComboBox_RutasImagenes.Items.Add(valueRuta);
			}

			foreach (ComboboxItemComprimir itemValue in ComboboxItemComprimir.CargarTiposCompresion())
			{
				Form_Setup_Otros_ComboBox_Comprimir.Items.Add(itemValue);
			}
		}

		public void CargaConfiguracion(ConfiguracionOtrosParametrosVActual ParametrosEntrada, TiposGenerales.GruposConfiguracion TipoProyectoEntrada)
		{
			// For Deck projects the colour space is forced to RGB on the caller's object itself,
			// before it is copied and shown. BloqueaControles later disables the selector so the
			// value can't be changed.
			if (TipoProyectoEntrada== TiposGenerales.GruposConfiguracion.Deck)
			{
				ParametrosEntrada.Colorspace = ColorspaceProyecto.RGB;
			}

				OtrosParametros.Copiar(ParametrosEntrada);
			Control_IDFichero_Local.CargaConfiguracion(ParametrosEntrada);
			Control_SelectorEspacioColor_Local.CargaConfiguracion(ParametrosEntrada);
			Control_CaracteristicasFicheroPDFSalida_Local.CargaConfiguracion(ParametrosEntrada);

			// When setting SelectedIndex changes the index, SelectionChanged fires and writes the
			// matching item's value back into OtrosParametros.
			Form_Setup_Otros_ComboBox_RutasImagenes.SelectedIndex = PNPTool.Models.FuncionesGenerales_Programa.EncuentraIndiceCombobox(OtrosParametros.TipoRutaImagenes, Form_Setup_Otros_ComboBox_RutasImagenes);
			Form_Setup_Otros_ComboBox_Comprimir.SelectedIndex = PNPTool.Models.FuncionesGenerales_Programa.EncuentraIndiceCombobox(OtrosParametros.ComprimirArchivo, Form_Setup_Otros_ComboBox_Comprimir);
			// TipoProyecto must be set before BloqueaControles, which switches on it.
			TipoProyecto = TipoProyectoEntrada;
			BloqueaControles();
		}

		private void BloqueaControles()
		{
			switch (TipoProyecto)
			{
				// Back-face (Dorsos) projects keep the PDF output, file ID and compression
				// controls visible but disabled.
				case TiposGenerales.GruposConfiguracion.Dorsos:
					Control_CaracteristicasFicheroPDFSalida_Local.IsEnabled = false;
					Control_IDFichero_Local.IsEnabled = false;
					Form_Setup_Otros_Label_Comprimir.IsEnabled = false;
					Form_Setup_Otros_ComboBox_Comprimir.IsEnabled = false;
					break;

				// Image list and grid projects hide those controls, collapse their grid rows to
				// zero height and then change the window height.
				case TiposGenerales.GruposConfiguracion.ListadoImagenes:
				case TiposGenerales.GruposConfiguracion.Grid:

					Control_CaracteristicasFicheroPDFSalida_Local.Visibility = Visibility.Hidden;
					Fila_CaracteristicasPDFSalida.Height = new GridLength(0);
					Fila_GenerarID.Height = new GridLength(0);
					Fila_Comprimir.Height = new GridLength(0);
					Control_IDFichero_Local.Visibility = Visibility.Hidden;

					Form_Setup_Otros_Label_Comprimir.Visibility = Visibility.Hidden;
					Form_Setup_Otros_ComboBox_Comprimir.Visibility = Visibility.Hidden;

					Height -= -120;
					break;

				// Deck projects keep every control except the colour space selector, whose value
				// was already locked to RGB.
				case TiposGenerales.GruposConfiguracion.Deck:
					Control_SelectorEspacioColor_Local.IsEnabled = false;
					break;

			}
		}

		/// <summary>
		/// Positions the window relative to PuntoAbrir and loads each label's localized text,
		/// looked up by the label's Name.
		/// </summary>
		private void OnLoad(object sender, RoutedEventArgs e)
		{
			(var PosTop, var PosLeft) = PNPTool.Models.FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
			Top = PosTop;
			Left = PosLeft;

			// Loads the colour space control again from the working copy once the window is shown.
			Control_SelectorEspacioColor_Local.CargaConfiguracion(OtrosParametros);
			Form_Setup_Otros_Label_RutaImagenes.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_RutaImagenes.Name);
			Form_Setup_Otros_Label_Comprimir.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_Comprimir.Name);
		}
		private void Boton_Ok_Click(object sender, RoutedEventArgs e)
		{
			// Only the colour space, PDF output and file ID values are copied here; the two combo
			// values were already stored by their SelectionChanged handlers.
			BienCerrada = true;
			OtrosParametros.Colorspace = Control_SelectorEspacioColor_Local.OtrosParametros.Colorspace;
			OtrosParametros.PefilDeColor= Control_SelectorEspacioColor_Local.OtrosParametros.PefilDeColor;
			OtrosParametros.sPefilDeColor= Control_SelectorEspacioColor_Local.OtrosParametros.sPefilDeColor;

			OtrosParametros.PdfPorSeparados = Control_CaracteristicasFicheroPDFSalida_Local.Parametros.PdfPorSeparados;
			OtrosParametros.PdfPorSeparadosTamano = Control_CaracteristicasFicheroPDFSalida_Local.Parametros.PdfPorSeparadosTamano;

			OtrosParametros.IDFichero_Semilla = Control_IDFichero_Local.Parametros.IDFichero_Semilla;
			OtrosParametros.GenerarIDFichero = Control_IDFichero_Local.Parametros.GenerarIDFichero;
			Close();
		}

		private void Form_Setup_Otros_ComboBox_RutasImagenes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// Each change stores the selected item's Value at once, so OK does not read this combo
			// again.
			OtrosParametros.TipoRutaImagenes = ((ComboboxItemRutaImagenes)Form_Setup_Otros_ComboBox_RutasImagenes.SelectedItem).Value;
		}

		private void Form_Setup_Otros_ComboBox_Comprimir_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			OtrosParametros.ComprimirArchivo = ((ComboboxItemComprimir)Form_Setup_Otros_ComboBox_Comprimir.SelectedItem).Value;
		}

		/// <summary>
		/// Escape takes the same path as Cancel, leaving BienCerrada false.
		/// </summary>
		void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Boton_Cancelar_Click(sender, new RoutedEventArgs());
			}
		}

		private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
		{
			BienCerrada = false;
			Close();
		}
	}
}
