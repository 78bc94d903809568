/*
 * Ok and Cancel button pair whose OnLoad handler sets both tooltips from localized resource
 * strings; the constructor only builds the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
	/// <summary>
	/// Lógica de interacción para Control_Botones_OkCancelar.xaml
	/// </summary>
	public partial class Control_Botones_OkCancelar : UserControl
	{
		public Control_Botones_OkCancelar()
		{
			InitializeComponent();
		}
		private void OnLoad(object sender, RoutedEventArgs e)
		{
			Boton_Ok.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_SubirImagenes_BotonOk");
			Boton_Cancelar.ToolTip = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Boton_Cancelar");
		}
	}
}
