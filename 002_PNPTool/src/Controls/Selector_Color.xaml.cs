/*
 * Keeps a fixed list of eleven recent colors behind eleven buttons: the list is loaded from the
 * custom-colors file at construction, a new color is pushed to the front with the oldest dropped,
 * the buttons are repainted from the list, and GuardaColoresFichero writes the list back on
 * request.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using static System.Convert;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls
{
	/// <summary>
	/// Lógica de interacción para Selector_Color.xaml
	/// </summary>
	public partial class Selector_Color : UserControl
	{
		private const int NumeroElementosColor = 11;

		public Color[] ListadoColores { get; private set; }
		/// <summary>
		/// Holds the number of colors read from the file at load; it stays 0 when the file is
		/// missing, and AsignaColorIndice does not change it.
		/// </summary>
		public int IndiceVamosListado { get; private set; }

		#region CONSTRUCTOR
		public Selector_Color()
		{
			InitializeComponent();
			IndiceVamosListado = 0;
			ListadoColores = new Color[NumeroElementosColor];
			CargaColoresFichero();

			Boton_MasColores.Content = ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveCadenaRecurso(Boton_MasColores.Name);
		}
		#endregion
		#region FUNCIONES
		/// <summary>
		/// Maps a button name to its field; any name outside Boton_Color_1 to Boton_Color_11 yields
		/// null, which callers check.
		/// </summary>
		private Button DevuelveControl(string Nombre)
		{
			Button DevuelveRectangulo = null;

			switch (Nombre)
			{
				case "Boton_Color_1":
					DevuelveRectangulo = Boton_Color_1;
					break;
				case "Boton_Color_2":
					DevuelveRectangulo = Boton_Color_2;
					break;
				case "Boton_Color_3":
					DevuelveRectangulo = Boton_Color_3;
					break;
				case "Boton_Color_4":
					DevuelveRectangulo = Boton_Color_4;
					break;
				case "Boton_Color_5":
					DevuelveRectangulo = Boton_Color_5;
					break;
				case "Boton_Color_6":
					DevuelveRectangulo = Boton_Color_6;
					break;
				case "Boton_Color_7":
					DevuelveRectangulo = Boton_Color_7;
					break;
				case "Boton_Color_8":
					DevuelveRectangulo = Boton_Color_8;
					break;
				case "Boton_Color_9":
					DevuelveRectangulo = Boton_Color_9;
					break;
				case "Boton_Color_10":
					DevuelveRectangulo = Boton_Color_10;
					break;
				case "Boton_Color_11":
					DevuelveRectangulo = Boton_Color_11;
					break;
				default:
					break;
			}

			return DevuelveRectangulo;
		}

		public void AsignaColorIndice(Color ColorEntrada)
		{
			// Shifts from the back so no slot is overwritten before it is copied: the list
			// [a,b,...,k] becomes [new,a,...,j] and k is lost. The 10 is the last index of the
			// eleven-slot list.
			for (int Contador = 10; Contador > 0; Contador--)
			{
				ListadoColores[Contador] = ListadoColores[Contador - 1];
			}
			ListadoColores[0] = ColorEntrada;
			PintaRectangulos();
		}

		public void GuardaColoresFichero()
		{
			using StreamWriter Escribe = new(ConfiguracionesActuales.ConfiguracionPrograma.RutaColoresPersonalizados);

			for (int Contador = 0; Contador < NumeroElementosColor; Contador++)
			{
				Escribe.WriteLine(GestionDelColor.DevuelveStringColor(ListadoColores[Contador]));
			}
		}

		private void PintaRectangulos()
		{
			for (int Contador = 0; Contador < NumeroElementosColor; Contador++)
			{
				Button Boton = DevuelveControl("Boton_Color_" + (Contador + 1));
				if (Boton != null)
					Boton.Background = new SolidColorBrush(ListadoColores[Contador]);
			}
		}

		private void CargaColoresFichero()
		{
			if (File.Exists(ConfiguracionesActuales.ConfiguracionPrograma.RutaColoresPersonalizados))
			{
				string[] Lineas = File.ReadAllLines(ConfiguracionesActuales.ConfiguracionPrograma.RutaColoresPersonalizados);
				int Contador = 0;
				// Each line needs exactly four underscore-separated fields, read as alpha, red,
				// green and blue. Other lines are skipped without using a slot, lines after eleven
				// valid ones are ignored, and a field that is not a byte makes ToByte throw.
				foreach (string ValorRGB in Lineas)
				{
					if (Contador < NumeroElementosColor)
					{
						string[] Valores = ValorRGB.Split('_');
						if (Valores.Length == 4)
						{
							ListadoColores[Contador] = Color.FromArgb(ToByte(Valores[0]), ToByte(Valores[1]), ToByte(Valores[2]), ToByte(Valores[3]));
							Button Boton = DevuelveControl("Boton_Color_" + (Contador + 1));
							if (Boton != null)
								Boton.Background = new SolidColorBrush(ListadoColores[Contador]);
							Contador++;
						}
					}
				}
				IndiceVamosListado = Contador;
			}
			// Runs whether or not the file exists, so slots that were never loaded are painted
			// with the default Color value.
			PintaRectangulos();
		}

		#endregion
	}
}
