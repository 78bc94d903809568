/*
 * Ribbon group that launches the program's utility tools: most buttons open a modal window owned
 * by VentanaPropietaria, one starts an external executable, one runs the HTML-to-text helper, and
 * a gallery picks between two PDF editors. Importing a card file is the only action that reports
 * back. On success it passes the generated project path through ReportaResultado to whatever
 * NotificaResultado the host assigned. LocalizaControles, run from the constructor, sets the
 * button texts and rebuilds the gallery entries.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;

using PNPTool.Models;
using PNPTool.Ventanas_WPF.Herramientas;

using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace PNPTool.Controls.Ribbon;

public partial class Control_Herramientas : UserControl
{
	/// <summary>
	/// Window given as Owner to the dialogs opened here, and passed to the CBR extractor's
	/// constructor; the host should set it before any click.
	/// </summary>
	public Window VentanaPropietaria { get; set; }

	/// <summary>
	/// Callback fed by ReportaResultado with the path of an imported project; leaving it null turns
	/// reporting into a no-op because of the null-conditional invoke.
	/// </summary>
	public System.Action<string> NotificaResultado { get; set; }

	public void ReportaResultado(string Ruta)
		=> NotificaResultado?.Invoke(Ruta);




	#region Constructores

	/// <summary>
	/// Constructor que inicia el control
	/// </summary>
	public Control_Herramientas()
	{

		InitializeComponent();
		// Localization must follow InitializeComponent because it writes to the XAML-defined
		// buttons and gallery.
		LocalizaControles();
	}

	#endregion

	#region Botones del control


	/// <summary>
	/// Unir PDFs en uno solo
	/// </summary>
	private void UnirPDFsToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		new Window_Unir_PDF { Owner = VentanaPropietaria }.ShowDialog();
	}

	/// <summary>
	/// Extraer las imágenes de cómics CBR
	/// </summary>
	private void ExtraerCBRToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		new Window_ExtraerCBR(VentanaPropietaria).ShowDialog();
	}


	/// <summary>
	/// Convertir HTML a TXT
	/// </summary>
	private void HTMLATXTToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		Herramientas_Modelo_Local.Herramientas_ConvertirHtmlATxt();
	}

	/// <summary>
	/// Modificar imágenes añadiendo borde o quitando fondo
	/// </summary>
	private void ModificarImagenesToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		ConfiguracionProyectoVActual ConfiguracionProyectoVActual = new();
		// A freshly constructed configuration object is handed to the editor, not one shared with
		// any other window.
		new WindowEditarimagenes(ConfiguracionProyectoVActual) { Owner = VentanaPropietaria }.ShowDialog();
	}

	/// <summary>
	/// Cortar Imagenes que no corresponden con el tamaño exacto de las cartas
	/// </summary>
	private void CortarImagenToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		new Window_CortarImagenes { Owner = VentanaPropietaria }.ShowDialog();
	}

	/// <summary>
	/// Herramienta para la importacion de los ficheros PDF cartas (.bsk)
	/// </summary>
	private void ShellMenuBarItem_Herramientas_ImportarPDFCartas_Click(object sender, RoutedEventArgs e)
	{
		(bool válido, string valor) = ShellMenuBarItem_Herramientas_ImportarPDFCartas_ClickAccion();

		// The path is reported only when the import succeeded and the user chose to load the
		// project.
		if (válido)
			ReportaResultado(valor);
	}

	/// <summary>
	/// Returns (false, "") on cancel or read error; otherwise it returns the user's yes/no answer
	/// paired with the path taken from LeeFichero's Message.
	/// </summary>
	private static (bool, string) ShellMenuBarItem_Herramientas_ImportarPDFCartas_ClickAccion()
	{
		string[] Ficheros = [];

		Dialogos.DialogoAviso("Se hará lo que se pueda. No somos responsables de nada");

		// Ficheros is filled through ref; when the dialog returns false nothing is read.
		if (!Dialogos.DialogoSeleccionarFicherosGenerales("Fichero PDFCartas", "Bsk",
			"pdfcartas|*Bsk;*.Bsk", ref Ficheros, false))
		{
			return (false, "");
		}

		// Only the first selected file is processed; on success the returned Error's Message is
		// used as the generated project's path.
		Error ErrorAlGenerarProyecto = ClasesGlobalesPNPTool.Tipos.FicheroPdfCartas.LeeFichero(Ficheros[0]);

		if (ErrorAlGenerarProyecto.HayError)
		{
			Dialogos.DialogoError(ErrorAlGenerarProyecto.Message);
			return (false, "");
		}

		Dialogos.DialogoAviso("Fichero transformado a PNP Tool -> " + ErrorAlGenerarProyecto.Message);

		// The path is returned even when the user declines, but the caller ignores it because the
		// flag is false.
		return (Dialogos.DialogoSino("¿Cargar proyecto?"), ErrorAlGenerarProyecto.Message);
	}

	/// <summary>
	/// Separar frontales de traseras
	/// </summary>
	private void SepararFrontalesTraserasToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		new WindowSepararFrontalesTraseras { Owner = VentanaPropietaria }.ShowDialog();
	}


	/// <summary>
	/// Programa AutoCaptura
	/// </summary>
	private void AutoCapturaToolStripMenuItem_Click(object sender, RoutedEventArgs e)
	{
		// The path is built by plain concatenation, so RutaPrograma must end with a directory
		// separator for it to resolve.
		EjecutaPrograma(ConfiguracionPrograma.RutaPrograma + "tools\\AutoCaptura\\Autocaptura_wpf.exe");
	}

	/// <summary>
	/// Programa Hacer portada
	/// </summary>
	private void ShellMenuBarItem_Herramientas_HacerPortadas_Click(object sender, RoutedEventArgs e)
	{
		new WindowPortadaLibro { Owner = VentanaPropietaria }.ShowDialog();
	}

	private void ShellMenuBarItem_Herramientas_PlantillasAvanzadas_Click(object sender, RoutedEventArgs e)
	{
		new Window_PlantillasAvanzadas { Owner = VentanaPropietaria }.ShowDialog();
	}


	private void ShellMenuBarItem_Herramientas_ModificarPDF_SelectionChanged(object sender, RoutedEventArgs e)
	{
		RibbonGallery Control = (RibbonGallery)sender;


		// Tags are the strings "0" and "1" set in LocalizaControles; any other value matches no
		// case and opens nothing.
		switch (Convertir_TagAInt(((RibbonGalleryItem)(((RibbonGallery)sender).SelectedItem)).Tag))
		{
			case 0: Boton_PDF_Click(); break;
			case 1: Boton_PosicionPDF_Click(); break;
		}

		// Clearing the selection raises SelectionChanged again; detaching first keeps the handler
		// from re-running against a null SelectedItem. The reset also lets the same entry be
		// chosen twice in a row.
		Control.SelectionChanged -= ShellMenuBarItem_Herramientas_ModificarPDF_SelectionChanged;
		Control.SelectedItem = null;
		Control.SelectionChanged += ShellMenuBarItem_Herramientas_ModificarPDF_SelectionChanged;
	}

	private void Boton_PDF_Click()
	{
		new Window_ModificarTamanoHojaPDF { Owner = VentanaPropietaria }.ShowDialog();
	}
	private void Boton_PosicionPDF_Click()
	{
		new Window_ModificarAlineacionPDF { Owner = VentanaPropietaria }.ShowDialog();
	}



	#endregion


	/// <summary>
	/// <para>Localiza los controles Visuales del formulario en el idioma que
	/// corresponda seleccionado en el programa.</para>
	/// </summary>
	public void LocalizaControles()
	{
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_Extraer);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_ProcesarCarpeta);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_Unir);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_HTMLaTXT);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_ModificarImagenes);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_CortarImagen);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_Separar);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_AutoCaptura);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_HacerPortadas);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_ModificarPDF);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_ImportarPDFCartas);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_ExtraerCBR);
		// Runs after the gallery button's localization, so this arrow glyph replaces whatever
		// label that call set.
		ShellMenuBarItem_Herramientas_ModificarPDF.Label = "⯆";
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_PlantillasAvanzadas);

		// Cleared first, so calling LocalizaControles again rebuilds the two entries instead of
		// appending duplicates.
		GaleriaOpcionesModificarPDF.Items.Clear();
		// These Tag values must stay in step with the cases in the SelectionChanged handler.
		RibbonGalleryItem GaleriaOpcionesModificarPDF_Tipo0 = new() { Content = DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_ModificarPDF"), Tag = "0" };
		_ = GaleriaOpcionesModificarPDF.Items.Add(GaleriaOpcionesModificarPDF_Tipo0);
		RibbonGalleryItem GaleriaOpcionesModificarPDF_Tipo1 = new() { Content = DevuelveCadenaRecurso("Form_Setup_Caras_CaraTrasera_GroupBox_Desplazamiento"), Tag = "1" };
		_ = GaleriaOpcionesModificarPDF.Items.Add(GaleriaOpcionesModificarPDF_Tipo1);

	}
}
