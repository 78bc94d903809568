using System.Windows.Controls;

namespace PNPTool.Controls
{
	/// <summary>
	/// Lógica de interacción para Control_AgradecimientoFenlarix.xaml
	/// </summary>
	public partial class Control_AgradecimientoFenlarix : UserControl
	{
		/// <summary>
		/// Empty control with only its markup.
		/// </summary>
		public Control_AgradecimientoFenlarix()
		{
			InitializeComponent();
		}
	}
}
