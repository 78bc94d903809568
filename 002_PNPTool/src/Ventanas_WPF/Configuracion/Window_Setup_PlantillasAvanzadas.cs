/*
 * Edits the double-sided printing options for an advanced template project and previews the
 * template's card layout. The constructor copies the project's double-side, back image and
 * double-panel settings into the public properties. OnLoad positions the window, draws each card
 * of the template as a coloured rectangle and loads the double-side control with those values. The
 * control reports back-face changes through HayCambioTrasera, and OK reads the control's final
 * values before closing with BienCerrada set to true.
 */
using System.Windows;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace PNPTool.Ventanas_WPF.Configuracion
{
	public partial class Window_Setup_PlantillasAvanzadas : Window
	{
		private Point PuntoAbrir;
		/// <summary>
		/// Template taken from the project; it is only read here, to draw the preview.
		/// </summary>
		readonly PlantillaAvanzada PlantillaLocal;

		public bool DobleCara { get; private set; }
		public bool PanelDoble { get; private set; }
		public ImagenesTraseras ImagenTrasera { get; private set; }
		public bool BienCerrada { get; private set; }

		public Window_Setup_PlantillasAvanzadas(Point PuntoEntrada, Proyecto ProyectoEntrada)
		{
			InitializeComponent();
			PuntoAbrir = PuntoEntrada;
			PlantillaLocal = ProyectoEntrada.PlantillAvanzada;
			DobleCara = ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.DobleCara;
			ImagenTrasera = ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.ImagenTrasera;
			PanelDoble = ProyectoEntrada.Configuracion.PanelDoble;
			Form_Setup_Disposicion_Sangrado.Text = ProyectoEntrada.Configuracion.CuadriculaProyecto.Sangrado.DevuelveValorXUnitAString();
			// The double-side control calls this back when the back image or double-side choice
			// changes, which keeps the properties current before OK is pressed.
			Control_DobleCara_Local.NotificaCambiosCaraTrasera = HayCambioTrasera;
			// The OK and Cancel buttons live in an embedded control, so their Click events are
			// wired up here.
			Control_Botones_OkCancelar_Local.Boton_Ok.Click += Boton_Ok_Click;
			Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
			PreviewKeyDown += HandleEsc;
			Control_DobleCara_Local.RetiraGutter();
		}
		private void HayCambioTrasera(ImagenesTraseras TraseraEntrada, bool DobleCaraEntrada)
		{
			ImagenTrasera = TraseraEntrada;
			DobleCara = DobleCaraEntrada;
		}

		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Boton_Cancelar_Click(sender, new RoutedEventArgs());
			}
		}
		private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
		{
			BienCerrada = false;
			Close();
		}
		private void Boton_Ok_Click(object sender, RoutedEventArgs e)
		{
			// OK reads the final values from the control again, so they replace whatever
			// HayCambioTrasera stored earlier.
			DobleCara = Control_DobleCara_Local.DobleCara;
			ImagenTrasera = Control_DobleCara_Local.TipoImagenTrasera;
			PanelDoble = Control_DobleCara_Local.PanelDoble;
			BienCerrada = true;
			Close();
		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			(var PosTop, var PosLeft) = PNPTool.Models.FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
			Top = PosTop;
			Left = PosLeft;

			// The brush starts as red. A card whose Color string converts to a brush replaces it,
			// and that brush stays in use for the following cards until another one converts.
			System.Windows.Media.SolidColorBrush Color;
			Color = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("Red"));

			for (int i = 0; i < PlantillaLocal.ListadoCartas.Length; i++)
			{
				object? Pincel = new System.Windows.Media.BrushConverter().ConvertFrom(PlantillaLocal.ListadoCartas[i].Color);

				if (Pincel is not null)
				{
					Color = (System.Windows.Media.SolidColorBrush)Pincel;
				}

				// Passes the size in millimetres, then the location with its Y coordinate before
				// its X, then the card index.
				Canvas_Preview.PintaRectangulo(
					PlantillaLocal.ListadoCartas[i].Tamano.X.Millimeter,
					PlantillaLocal.ListadoCartas[i].Tamano.Y.Millimeter,
					PlantillaLocal.ListadoCartas[i].Ubicacion.Y.Millimeter,
					PlantillaLocal.ListadoCartas[i].Ubicacion.X.Millimeter,
					Color,
					i);
			}

			// Only DobleCara and ImagenTrasera are carried in this object; PanelDoble is passed to
			// the control as a separate argument.
			DisposicionImpresion DisposicionImpresionProyecto = new DisposicionImpresion()
			{
				DobleCara = this.DobleCara,
				ImagenTrasera = this.ImagenTrasera
			};

			Form_Setup_LabelSangrado.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSangrado.Name);
			Control_DobleCara_Local.CargaConfiguracion(DisposicionImpresionProyecto, PanelDoble, TiposGenerales.GruposConfiguracion.EstilosAvanzados);
		}

	}
}
