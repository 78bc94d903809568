/*
 * Toolbar for the custom deck window: the owner chooses which of its four buttons appear, and the
 * constructor builds tooltips from resource text plus the Ctrl shortcut that
 * DevuelveTeclaAccesoDirecto returns for the matching ListadoAccesosDirectos entry.
 */
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.Ribbon_MazoPersonalizado
{
	/// <summary>
	/// Lógica de interacción para RibbonWindowMazoPersonalizado.xaml
	/// </summary>
	public partial class RibbonWindowMazoPersonalizado : UserControl
	{
		public RibbonWindowMazoPersonalizado()
		{
			InitializeComponent();
			LocalizarControles();
		}
		/// <summary>
		/// Uses Collapsed rather than Hidden, so a hidden button gives up its layout space and the
		/// remaining buttons close the gap.
		/// </summary>
		public void MostrarBotones(bool Abrir, bool Guardar, bool Anadir, bool Quitar)
		{
			Boton_AbrirProyecto.Visibility = Abrir ? Visibility.Visible : Visibility.Collapsed;
			Boton_Guardar.Visibility = Guardar ? Visibility.Visible : Visibility.Collapsed;

			Boton_Anadir.Visibility = Anadir ? Visibility.Visible : Visibility.Collapsed;
			Boton_Quitar.Visibility = Quitar ? Visibility.Visible : Visibility.Collapsed;
		}

		#region LOCALIZACIÓN
		private void LocalizarControles()
		{
			// The tooltip is the text, a space, then the key in parentheses; with text Abrir and
			// key O it reads Abrir (Ctrl+O).
			Boton_AbrirProyecto.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_Principal_Boton_Abrir_ToolTipDescription") + " (Ctrl+" + Models.Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Models.Form_Principal_Modelo_Local.ListadoAccesosDirectos.Abrir) + ")";
			Boton_Guardar.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_Principal_Boton_Guardar_ToolTipDescription") + " (Ctrl+" + Models.Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Models.Form_Principal_Modelo_Local.ListadoAccesosDirectos.Guardar) + ")";

			Boton_Anadir.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_UnirPDF_Boton_Anadir") + " (Ctrl+" + Models.Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Models.Form_Principal_Modelo_Local.ListadoAccesosDirectos.AnadirImagenNormal) + ")";
			// The remove button is the only one with no shortcut suffix.
			Boton_Quitar.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_UnirPDF_Boton_quitar");
		}
		#endregion
	}
}
