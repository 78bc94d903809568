/*
 * Ribbon group whose two buttons each open a modal deck-building window, one general and one for
 * sports, owned by VentanaPropietaria; the constructor localizes both buttons after loading the
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

using PNPTool.Models;
using PNPTool.Ventanas_WPF.Herramientas;


namespace PNPTool.Controls.Ribbon;

public partial class Control_MazosPersonalizados : UserControl
{

	/// <summary>
	/// The host assigns this before a click so that both dialogs open with an owner window.
	/// </summary>
	public Window VentanaPropietaria { get; set; }


	public Control_MazosPersonalizados()
	{
		InitializeComponent();
		LocalizaControles();
	}


	private void ShellMenuBarItem_Herramientas_CreaMazoPersonalizado_Click(object sender, RoutedEventArgs e)
	{
		new WindowCrearMazoPersonalizado() { Owner = VentanaPropietaria }.ShowDialog();
	}

	private void ShellMenuBarItem_Herramientas_CreaMazoPersonalizadoDeportes_Click(object sender, RoutedEventArgs e)
	{
		new WindowCrearMazoPersonalizadoDeportes() { Owner = VentanaPropietaria }.ShowDialog();
	}

	public void LocalizaControles()
	{
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_CreaMazoPersonalizado);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_CreaMazoPersonalizadoDeportes);

	}
}
