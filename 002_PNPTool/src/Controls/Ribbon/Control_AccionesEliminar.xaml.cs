/*
 * Pushes the three delete-ribbon buttons through the shared button helpers; only the
 * erase-selection button also gets a ListadoAccesosDirectos entry, Deseleccionar.
 */
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.Ribbon
{
	/// <summary>
	/// Lógica de interacción para Control_AccionesEliminar.xaml
	/// </summary>
	public partial class Control_AccionesEliminar : UserControl
	{
		public Control_AccionesEliminar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Public and not called by the constructor, so the owner must call it after the control is
		/// built.
		/// </summary>
		public void LocalizaControles()
		{
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_Eliminar);
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu(Form_Principal_Boton_BorrarSeleccion, Models.Form_Principal_Modelo_Local.ListadoAccesosDirectos.Deseleccionar);
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_SeleccionarTodos);
		}
	}
}
