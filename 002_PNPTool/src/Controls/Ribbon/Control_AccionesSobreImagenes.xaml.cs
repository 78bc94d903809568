/*
 * Ribbon group for image actions: besides sending its buttons through the shared helper, it lets
 * the owner enable the front and back image-change buttons independently and the swap button
 * separately, with the swap button switched off whenever OnLoad runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.Ribbon
{
	/// <summary>
	/// Lógica de interacción para Control_AccionesSobreImagenes.xaml
	/// </summary>
	public partial class Control_AccionesSobreImagenes : UserControl
	{
		public Control_AccionesSobreImagenes()
		{
			InitializeComponent();
		}
		public void LocalizaControles()
		{
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_RefreshPanels);

			// The front and back change buttons both receive the same explicit string,
			// Form_Principal_Boton_AnadirImagenEnBloque.
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_CambiarImagenes_Frontales, "Form_Principal_Boton_AnadirImagenEnBloque");
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_CambiarImagenes_Traseras, "Form_Principal_Boton_AnadirImagenEnBloque");
			Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Principal_Boton_IntercambiarImagenes);
		}
		/// <summary>
		/// A null argument leaves that button's current state untouched, so a caller can change one
		/// side only.
		/// </summary>
		public void ActivaIntercambia_CambiarImagenes(bool? Frontal, bool? Trasera)
		{
			if (Frontal != null)
			{
				Form_Principal_Boton_CambiarImagenes_Frontales.IsEnabled = (bool)Frontal;

			}
			if (Trasera != null)
			{
				Form_Principal_Boton_CambiarImagenes_Traseras.IsEnabled = (bool)Trasera;

			}
		}
		public void ActivaIntercambia(bool Activar)
		{
			Form_Principal_Boton_IntercambiarImagenes.IsEnabled = Activar;
		}
		public void OnLoad(object sender, RoutedEventArgs e)
		{
			Form_Principal_Boton_IntercambiarImagenes.IsEnabled = false;
		}
	}
}
