/*
 * Runs a dialog that edits a ConfiguracionLibro. The constructor fills both comboboxes.
 * CargaConfiguracion selects the items that match a given configuration and loads the perforation
 * marks control. The SelectionChanged handlers copy each selected value into
 * ConfiguracionlibroLocal, and OK copies the perforation marks and sets BienCerrada before
 * closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using PNPTool.Models;

namespace PNPTool.Ventanas_WPF.Configuracion;

/// <summary>
/// Ventana que configura el libro.
/// </summary>
public partial class Window_SetupLibros
{
	/// <summary>
	/// Parámetros de configuración para los libros.
	/// </summary>
	public ConfiguracionLibro ConfiguracionlibroLocal { get; private set; }
	/// <summary>
	/// True only after Boton_Ok_Click. It stays false on Cancel, Escape or any other close.
	/// </summary>
	public bool BienCerrada;
	private Point PuntoAbrir;

	/// <summary>
	/// Constructor de la ventana.
	/// </summary>
	public Window_SetupLibros(Point PuntoEntrada)
	{
		InitializeComponent();

		ConfiguracionlibroLocal = new ConfiguracionLibro();
		PuntoAbrir = PuntoEntrada;
		// The comboboxes must be filled before CargaConfiguracion can select items by index.
		CargaCombobox();

		PreviewKeyDown += HandleEsc;
	}

	/// <summary>
	/// Añade la configuración del libro a la ventana.
	/// </summary>
	public void CargaConfiguracion(ConfiguracionLibro carga)
	{
		// Setting SelectedIndex raises SelectionChanged, and the handlers below copy the selected
		// value into ConfiguracionlibroLocal. This is how the loaded spine and image position
		// reach the window's result.
		Form_Setup_libro_Combobox_Lomo.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(carga.LomoLibro, Form_Setup_libro_Combobox_Lomo);
		Form_Setup_libro_Combobox_PosicionImagenes.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(carga.ImagenEnLibro, Form_Setup_libro_Combobox_PosicionImagenes);
		Control_MarcasPerforacion_local.CargaConfiguracion(carga.MarcasPerforacion);
	}

	private void CargaCombobox()
	{
		foreach (ComboboxItemPosicionesImagenesLibro comboboxItemPosicionesImagenesLibro in ComboboxItemPosicionesImagenesLibro.CargarPosicionesImagenesLibro())
		{
			Form_Setup_libro_Combobox_PosicionImagenes.Items.Add(comboboxItemPosicionesImagenesLibro);
		}

		foreach (ComboboxItemTiposLomoLibro comboboxItemTiposLomoLibro in ComboboxItemTiposLomoLibro.CargarTiposLomoLibro())
		{
			Form_Setup_libro_Combobox_Lomo.Items.Add(comboboxItemTiposLomoLibro);
		}
	}

	private void HandleEsc(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			Boton_Cancelar_Click(sender, new RoutedEventArgs());
			return;
		}
	}

	private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
	{
		BienCerrada = false;
		Close();
	}

	private void Form_Setup_libro_Combobox_PosicionImagenes_SelectionChanged(object sender, EventArgs e)
	{
		if (sender == null) return;
		// Reads the value from the combobox's selected item, cast to the item type added in
		// CargaCombobox.
		ConfiguracionlibroLocal.ImagenEnLibro = ((ComboboxItemPosicionesImagenesLibro)Form_Setup_libro_Combobox_PosicionImagenes.SelectedItem).Value;
		return;
	}

	private void Form_Setup_libro_Combobox_Lomo_SelectionChanged(object sender, EventArgs e)
	{
		if (sender == null) return;
		ConfiguracionlibroLocal.LomoLibro = ((ComboboxItemTiposLomoLibro)Form_Setup_libro_Combobox_Lomo.SelectedItem).Value;
		return;
	}

	private void Boton_Ok_Click(object sender, RoutedEventArgs e)
	{
		// The perforation marks are taken from their control only here, when OK is pressed.
		ConfiguracionlibroLocal.MarcasPerforacion.Copiar(Control_MarcasPerforacion_local.MarcasDePerforacionLocal);
		BienCerrada = true;
		Close();
		return;
	}

	private void OnLoad(object sender, RoutedEventArgs e)
	{
		(double posicionArriba, double posicionIzquierda) = FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
		Top = posicionArriba;
		Left = posicionIzquierda;

		// Label texts are looked up by the control's XAML Name.
		Form_Setup_libro_Label_Lomo.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_Lomo.Name);
		Form_Setup_libro_Label_PosicionImagenes.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_PosicionImagenes.Name);
	}
}
