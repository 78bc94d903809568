using System.Windows;
using System.Windows.Controls;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;

using PNPTool.Models;



namespace PNPTool.Controls.Ribbon;

public partial class Control_HerramientasExternas : UserControl
{
	/// <summary>
	/// Constructor que inicia el control
	/// </summary>
	public Control_HerramientasExternas()
	{

		InitializeComponent();
		LocalizaControles();
	}


	/// <summary>
	/// Calculadora
	/// </summary>
	private void CalculadoraToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		// No path is given, so calc.exe is resolved by the system search rather than from the
		// program folder.
		FuncionesGenerales.EjecutaPrograma("calc.exe");
	}

	/// <summary>
	/// Programa nanDECK
	/// </summary>
	private void ShellMenuBarItem_Herramientas_Nandeck_Click(object sender, RoutedEventArgs e)
	{
		// Bundled tools are found under RutaPrograma by concatenation, so that path needs its
		// trailing separator.
		FuncionesGenerales.EjecutaPrograma(ConfiguracionPrograma.RutaPrograma + "tools\\nandeck\\nanDECK.exe");
	}

	/// <summary>
	/// Programa PosteRazor
	/// </summary>
	private void PosterazorToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		FuncionesGenerales.EjecutaPrograma(ConfiguracionPrograma.RutaPrograma + "tools\\PosteRazor\\PosteRazor.exe");
	}

	/// <summary>
	/// Programa TemplateMaker
	/// </summary>
	private void TemplatemakerToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		// Opened as a file, not run as a program, so the path set in ConfiguracionPrograma decides
		// what launches it.
		FuncionesGenerales.EjecutaArchivo(ConfiguracionPrograma.Ruta_ProgramaPlantillas);
	}

	/// <summary>
	/// Programa TemplateMakerBoard
	/// </summary>
	private void TemplatemakerBoardToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		FuncionesGenerales.EjecutaArchivo(ConfiguracionPrograma.Ruta_ProgramaPlantillasTableros);
	}

	/// <summary>
	/// <para>Localiza los controles Visuales del formulario en el idioma que
	/// corresponda seleccionado en el programa.</para>
	/// </summary>
	public void LocalizaControles()
	{
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_Calculadora);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_Nandeck);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_PosterRazor);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_TemplateMaker);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(TemplatemakerBoardToolStripMenuItem);

	}
}
