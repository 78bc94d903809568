/*
 * Ribbon group with buttons to add a normal or an empty image, each localized together with its
 * shortcut entry.
 */
using System.Windows.Controls;

using PNPTool.Models;

namespace PNPTool.Controls.Ribbon;

public partial class Control_Imagenes : UserControl
{

	/// <summary>
	/// LocalizaControles is not called here, so the host must call it to localize the buttons.
	/// </summary>
	public Control_Imagenes()
	{
		InitializeComponent();
	}

	public void LocalizaControles()
	{
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu(Form_Principal_Boton_AnadirImagen,
			Form_Principal_Modelo_Local.ListadoAccesosDirectos.AnadirImagenNormal);
		FuncionesGenerales_Programa.LocalizaControles_BotonMenu(Form_Principal_Boton_AnadirImagenVacia,
			Form_Principal_Modelo_Local.ListadoAccesosDirectos.AnadirImagenVacia);
	}

}
