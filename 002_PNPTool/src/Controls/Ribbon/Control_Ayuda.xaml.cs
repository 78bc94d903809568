/*
 * Help ribbon group whose four click handlers each open an external target through EjecutaArchivo:
 * the forum address comes from the resource string url_foro, and the other three come from paths
 * in ConfiguracionPrograma.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.Ribbon
{
	/// <summary>
	/// Lógica de interacción para Control_Ayuda.xaml
	/// </summary>
	public partial class Control_Ayuda : UserControl
	{
		public Control_Ayuda()
		{
			InitializeComponent();
			// Unlike the other ribbon groups, this one applies its labels in the constructor, so
			// no outside call is needed.
			LocalizaControles();
		}

		#region EVENTOS DE AYUDA
		/// <summary>
		/// These handlers use the EventArgs signature, which can still bind to routed click events
		/// because RoutedEventArgs derives from EventArgs.
		/// </summary>
		private void ForoLaBskToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ClasesGlobalesPNPTool.FuncionesGenerales.EjecutaArchivo(ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso("url_foro"));
		}

		private void GuiaMaydayAyudaTamañosCartasToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ClasesGlobalesPNPTool.FuncionesGenerales.EjecutaArchivo(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Ruta_Sleeves);
		}

		private void BGGGuiaTamañoCartasToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ClasesGlobalesPNPTool.FuncionesGenerales.EjecutaArchivo(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Ruta_BGGuia);
		}

		private void CanalYoutubeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ClasesGlobalesPNPTool.FuncionesGenerales.EjecutaArchivo(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.RutaYoutube);
		}
		#endregion
		/// <summary>
		/// Public, so it can be run again after construction to reapply the shared helper to all
		/// four menu items.
		/// </summary>
		public void LocalizaControles()
		{
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Ayuda_Foro);
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Ayuda_Sleeve);
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Ayuda_BGGGuiaCartas);
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Ayuda_Youtube);
		}
	}
}
