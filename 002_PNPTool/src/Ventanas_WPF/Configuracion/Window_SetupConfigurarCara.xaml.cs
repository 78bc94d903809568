/*
 * A dialog that edits one card face: its size, corner effect, background colour, outer frame, cut
 * lines and, for the back face, offset and rotation. The constructor stores the size limit,
 * separation and project type and wires the events. The caller then runs one Inicializa overload
 * to pick the face, and OnLoad places the window and loads the face's values into the child
 * controls. On OK the size is checked against the grid's card size; if it fits, the control values
 * are written into CaraDeCartaAfectada and BienCerrada becomes true. Cancel or Escape close the
 * window with BienCerrada false.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Error = ClasesGlobalesPNPTool.Tipos.Error;

using static ClasesGlobalesPNPTool.EspacioCarta.CaraDeCarta;
using static ClasesGlobalesPNPTool.FuncionesGenerales;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;


namespace PNPTool.Ventanas_WPF.Configuracion
{
	public partial class Window_ConfigurarCara : Window
	{
		/// <summary>
		/// Set by Inicializar; it picks which controls are visible, the title and image in OnLoad,
		/// and which error texts OK uses.
		/// </summary>
		private EnumTipoCara CaraPantalla;

		#region PUBLIC FIELD

		/// <summary>
		/// True only after OK passed the size check and wrote the values back; false after Cancel,
		/// Escape or a failed check.
		/// </summary>
		public bool BienCerrada { get; private set; }

		#endregion

		#region PRIVATE FIELD

		private readonly bool BloquearCambioTamano;
		/// <summary>
		/// Grid separation; when either axis is non-zero, SeleccionEfectoCambia keeps the
		/// outer-frame effect combobox on its first entry.
		/// </summary>
		private readonly PuntoXUnit Separacion;

		private readonly GruposConfiguracion TipoProyecto;
		private Point PuntoAbrir;

		/// <summary>
		/// Upper bound for the face size, copied from the grid's card size; OK rejects a width or
		/// height above it.
		/// </summary>
		private PuntoXUnit TamanoMaximo { get; set; }

		#endregion

		#region PUBLIC PROPERTIES

		public ConfiguracionCara CaraDeCartaAfectada { get; private set; }

		public double Rotacion { get; private set; }
		public PuntoXUnit Desplazamiento { get; private set; }

		#endregion

		#region PUBLIC METHODS

		public Window_ConfigurarCara(Point PuntoEntrada, GruposConfiguracion TipoProyectoEntrada, bool BloquearCambioTamanoEntrada,
			Cuadricula CEntrada)
		{
			InitializeComponent();

			PuntoAbrir = PuntoEntrada;

			TipoProyecto = TipoProyectoEntrada;
			BloquearCambioTamano = BloquearCambioTamanoEntrada;
			TamanoMaximo = CEntrada.TamanoCarta;
			Separacion = CEntrada.Separacion;

			Boton_OkCancelar.Boton_Ok.Click += Boton_Ok_Click;
			Boton_OkCancelar.Boton_Cancelar.Click += Boton_Cancelar_Click;

			// Each size change is written into CaraDeCartaAfectada.Tamano at once, so OK validates
			// the size most recently entered.
			Control_TamanoCarta_Local.NotificaCambioTamanos += HayCambioTamanoCarta;
			Control_MarcoExterior_Local.ComboBox_EfectoMarcoExterior.SelectionChanged += SeleccionEfectoCambia;
			PreviewKeyDown += HandleEsc;
		}

		/// <summary>
		/// Back-face overload. Inicializar must run first because it resets Rotacion and
		/// Desplazamiento, which are then overwritten here so CargaValores can load them into the
		/// back-face control.
		/// </summary>
		public void Inicializa(ConfiguracionCara CaraDeEntrada, PuntoXUnit DesplazamientoEntrada, double RotacionEntrada, bool EsGutter)
		{
			Inicializar(CaraDeEntrada, EnumTipoCara.Trasera, EsGutter);
			Desplazamiento = DesplazamientoEntrada;
			Rotacion = RotacionEntrada;
		}

		public void Inicializa(ConfiguracionCara CaraDeEntrada, EnumTipoCara CaraEntrada, bool EsGutter)
		{
			Inicializar(CaraDeEntrada, CaraEntrada, EsGutter);
		}

		#endregion

		#region PRIVATE METHODS

		private void Inicializar(ConfiguracionCara CaraDeEntrada, EnumTipoCara CaraEntrada, bool EsGutter)
		{
			Rotacion = 0;
			Desplazamiento = new PuntoXUnit();

			CaraPantalla = CaraEntrada;
			CaraDeCartaAfectada = CaraDeEntrada;

			// The handler measures screen positions of buttons, which only works once the content
			// has been rendered.
			ContentRendered += Ventana_ContentRendered;

			if (CaraPantalla == EnumTipoCara.Frontal)
			{
				Control_ConfiguracionCaraTrasera_Local.Visibility = Visibility.Hidden;
			}
			else
			{
				Control_ConfiguracionCaraTrasera_Local.Visibility = Visibility.Visible;
				// A gutter back face also hides the cut-line settings.
				if (EsGutter)
				{
					Control_LineasDeCorte_Local.Visibility = Visibility.Hidden;
				}
			}
		}

		private void HayCambioTamanoCarta(PuntoXUnit UnidadEntrada)
		{
			CaraDeCartaAfectada.Tamano = UnidadEntrada;
		}

		private void SeleccionEfectoCambia(object sender, SelectionChangedEventArgs e)
		{
			// Zero separation on both axes allows any effect, so the selection is left as chosen.
			if (Separacion.X.Millimeter == 0 && Separacion.Y.Millimeter == 0) { return; }

			if (((ComboboxItem_EfectoMarcoExterior)Control_MarcoExterior_Local.ComboBox_EfectoMarcoExterior.SelectedValue).Value == EfectosMarcoExterior.Espejo)
			{
				Dialogos.DialogoError(DevuelveCadenaRecurso("Error_Efecto_Marco_Con_Separacion"));
			}

			// Unsubscribe around the reset so setting SelectedIndex does not re-enter this
			// handler; with non-zero separation every change, not only Espejo, goes back to the
			// first entry.
			Control_MarcoExterior_Local.ComboBox_EfectoMarcoExterior.SelectionChanged -= SeleccionEfectoCambia;
			Control_MarcoExterior_Local.ComboBox_EfectoMarcoExterior.SelectedIndex = 0;
			Control_MarcoExterior_Local.ComboBox_EfectoMarcoExterior.SelectionChanged += SeleccionEfectoCambia;
		}

		private void CargaValores()
		{
			Control_TamanoCarta_Local.Medidas = CaraDeCartaAfectada.Tamano;

			Control_Efecto_Local.CargaConfiguracion(CaraDeCartaAfectada.Efecto, CaraDeCartaAfectada.EsquinasRedondeadasTamano, TipoProyecto);
			Control_ColorFondo_Local.CargaValores(CaraDeCartaAfectada);
			Control_MarcoExterior_Local.CargaValores(CaraDeCartaAfectada, TipoProyecto);

			bool EsNoGutter = TipoProyecto != GruposConfiguracion.Gutter;

			// Gutter projects hide the size and background controls, and the cut-line control is
			// told the project is a gutter.
			if (!EsNoGutter)
			{
				Control_TamanoCarta_Local.Visibility = Visibility.Hidden;
				Control_ColorFondo_Local.Visibility = Visibility.Collapsed;
				// A zero thickness is replaced by 0.4 points before the cut-line control loads it.
				if (CaraDeCartaAfectada.LineaDeCorte.Grosor.Point == 0)
				{
					CaraDeCartaAfectada.LineaDeCorte.Grosor = XUnit.FromPoint(0.4);
				}
			}
			Control_LineasDeCorte_Local.CargaConfiguracion(this, CaraDeCartaAfectada.LineaDeCorte, EsNoGutter);

			if (CaraPantalla == EnumTipoCara.Trasera)
			{
				Control_ConfiguracionCaraTrasera_Local.CargaConfiguracion(Desplazamiento, Rotacion);
			}
			// For these project types the background, frame and cut-line rows shrink to zero
			// height and the window is fixed at 140.
			if (FuncionesGenerales.In(TipoProyecto, GruposConfiguracion.Cajas, GruposConfiguracion.TarotVertical))
			{
				Pintar_Fondo.Height = new(0);
				Pintar_Marco.Height = new(0);
				Lineas_Corte.Height = new(0);

				Height = 140;
			}
			if (BloquearCambioTamano)
			{
				Control_TamanoCarta_Local.IsEnabled = false;
			}
		}
		private void Ventana_ContentRendered(object sender, EventArgs e)
		{
			// The anchor is the button's right edge at half its height. For example, a button at
			// screen (100, 200) that is 30 wide and 20 high gives (130, 210). WPF's PointToScreen
			// throws if the visual is not yet connected to a presentation source.
			Point Abrir2 = Control_MarcoExterior_Local.Boton_ColorPintarMarco.PointToScreen(new Point(0, 0));
			Abrir2.X = Abrir2.X + Control_MarcoExterior_Local.Boton_ColorPintarMarco.Width;
			Abrir2.Y = Abrir2.Y + Control_MarcoExterior_Local.Boton_ColorPintarMarco.Height / 2;

			Control_MarcoExterior_Local.Boton_ColorPintarMarco.EstableceVentana(this, Abrir2);

			Abrir2 = Control_ColorFondo_Local.Boton_ColorPintarMarco.PointToScreen(new Point(0, 0));
			Abrir2.X = Abrir2.X + Control_ColorFondo_Local.Boton_ColorPintarMarco.Width;
			Abrir2.Y = Abrir2.Y + Control_ColorFondo_Local.Boton_ColorPintarMarco.Height / 2;

			Control_ColorFondo_Local.Boton_ColorPintarMarco.EstableceVentana(this, Abrir2);
		}

		private void Boton_Ok_Click(object sender, RoutedEventArgs e)
		{
			// Set before validation; if the size check fails the dialog stays open with
			// BienCerrada reset to false.
			BienCerrada = true;
			Error Error = new();

			// Both sides are rounded to two decimals, so 63.504 mm against a limit of 63.5 mm
			// rounds to 63.5 and passes.
			if (Math.Round(CaraDeCartaAfectada.Tamano.X.Millimeter, 2) > Math.Round(TamanoMaximo.X.Millimeter, 2))
			{
				Error.HayError = true;
				if (CaraPantalla == EnumTipoCara.Trasera)
				{
					// The width message is assigned and the height message is appended with +=, so
					// both can appear in one warning.
					Error.Message = DevuelveCadenaRecurso("Carta_Escala_Ancho_Trasera_Error") + Environment.NewLine;
				}
				else
				{
					Error.Message = DevuelveCadenaRecurso("Carta_Escala_Ancho_Frontal_Error") + Environment.NewLine;
				}
			}
			if (Math.Round(CaraDeCartaAfectada.Tamano.Y.Millimeter, 2) > Math.Round(TamanoMaximo.Y.Millimeter, 2))
			{
				Error.HayError = true;
				if (CaraPantalla == EnumTipoCara.Trasera)
				{
					Error.Message += DevuelveCadenaRecurso("Carta_Escala_Alto_Trasera_Error") + Environment.NewLine;
				}
				else
				{
					Error.Message += DevuelveCadenaRecurso("Carta_Escala_Alto_Frontal_Error") + Environment.NewLine;
				}
			}

			if (Error.HayError)
			{
				BienCerrada = false;
				Dialogos.DialogoAviso(Error.Message);
			}
			else
			{
				// Reached only when both axes fit; each setting is copied from its control into
				// the edited face.
				CaraDeCartaAfectada.Tamano = Control_TamanoCarta_Local.Medidas;
				CaraDeCartaAfectada.Efecto = Control_Efecto_Local.EfectoSeleccionado;
				CaraDeCartaAfectada.EsquinasRedondeadasTamano = Control_Efecto_Local.TamanoEfecto;

				CaraDeCartaAfectada.PintarFondo = Control_ColorFondo_Local.PintarColorFondo;
				CaraDeCartaAfectada.ColorRellenoFondo = Control_ColorFondo_Local.ColorFondo;
				CaraDeCartaAfectada.Efecto_FondoCarta = Control_ColorFondo_Local.Efecto_FondoCarta;
				CaraDeCartaAfectada.MostrarMarcoExterior = Control_MarcoExterior_Local.MostrarMarcoExterior;
				CaraDeCartaAfectada.ColorMostrarMarcoExterior = Control_MarcoExterior_Local.ColorMostrarMarcoExterior;
				CaraDeCartaAfectada.TamanoMarcoExterior = Control_MarcoExterior_Local.TamanoMarcoExterior;
				CaraDeCartaAfectada.Efecto_MarcoExterior = Control_MarcoExterior_Local.Efecto_MarcoExterior;
				CaraDeCartaAfectada.LineaDeCorte.Copiar(Control_LineasDeCorte_Local.ConfiguracionLineaCorte);

				// These are read whatever the face is; for a front face the back-face control was
				// never loaded by CargaValores.
				Desplazamiento = Control_ConfiguracionCaraTrasera_Local.Desplazamiento;
				Rotacion = Control_ConfiguracionCaraTrasera_Local.Rotacion;

				Close();
			}
		}
		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// Escape takes the same path as the Cancel button.
				Boton_Cancelar_Click(sender, new RoutedEventArgs());
			}
		}

		private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
		{
			BienCerrada = false;
			Close();
		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			(double Top, double Left) = FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
			// ColocaPantalla computes the position from PuntoAbrir, the point passed to the
			// constructor.
			this.Top = Top;
			this.Left = Left;

			if (CaraPantalla == EnumTipoCara.Frontal)
			{
				Title = DevuelveCadenaRecurso("Boton_Configurar_Cara_Frontal");
				Imagen_Cara.Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.cambio_frontales);
			}
			else
			{
				Title = DevuelveCadenaRecurso("Boton_Configurar_Cara_Trasera");
				Imagen_Cara.Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.cambio_traseras);
			}
			// CargaValores runs last, after the title and image, and relies on Inicializa having
			// already set CaraPantalla and CaraDeCartaAfectada.
			CargaValores();
		}
		#endregion
	}
}
