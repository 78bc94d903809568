/*
 * Ribbon group with the preview and file-creation buttons; the constructor localizes them after
 * InitializeComponent, linking the create button to the PDF-creation shortcut entry, while one
 * more button gets a fixed, unlocalized tooltip.
 */
using System.Windows.Controls;

using PNPTool.Models;


namespace PNPTool.Controls.Ribbon;

public partial class Control_CrearPrevisualizar : UserControl
{
	public Control_CrearPrevisualizar()
	{
		InitializeComponent();
		LocalizaControles();
	}


	public void LocalizaControles()
	{
		Form_Principal_Boton_Fenlarix.ToolTip = "Pide tus cartas a Copisteria Fenlarix";

		FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_Preview);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu(Form_Principal_Boton_CrearFichero,
			Form_Principal_Modelo_Local.ListadoAccesosDirectos.CreaPDF);

	}
}
