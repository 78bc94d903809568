/*
 * Runs a print-layout dialog that edits its own DisposicionImpresion and Cuadricula instances. The
 * constructor connects the callbacks of the child controls (paper, card size, back face, rows and
 * columns) to handlers that update those instances and then call ReportaCambioTamanos, which sends
 * the full state to the table control. The caller builds the window, calls CargaConfiguracion,
 * then shows it. OnLoad positions the window, fills in the resource texts, sends a first report
 * and locks controls by project type. OK writes the child controls' final values back and sets
 * BienCerrada, so the caller should read the results only when it is true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using PNPTool.Models;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Configuracion;

/// <summary>
/// Ventana de configuración de la disposición de la impresión.
/// </summary>
public partial class Window_SetupImpresion
{
	/// <summary>
	/// True only after Boton_Ok_Click. Cancel, Escape, or closing the window any other way leaves
	/// it false.
	/// </summary>
	public bool BienCerrada { get; private set; }

	/// <summary>
	/// La disposición de la impresión.
	/// </summary>
	public DisposicionImpresion Disposicion { get; private set; }

	/// <summary>
	/// La configuración de la cuadrícula con la separación y el tamaño de la carta.
	/// </summary>
	public Cuadricula CuadriculaLocal { get; private set; }

	public bool PanelDoble { get; private set; }
	public bool Gutterfold { get; private set; }
	public bool Bloquear_CambioTamanoCaras { get; private set; }
	/// <summary>
	/// Defaults to Control_Tabla_Local.HayCambio in the constructor. The public setter lets a
	/// caller replace it, and ReportaCambioTamanos skips the call when it is null.
	/// </summary>
	public Action<Cuadricula, DisposicionImpresion, GruposConfiguracion> NotificaCambioTamanos { get; set; }
	private readonly GruposConfiguracion TipoProyecto;
	private readonly DatosEstadisticos DatosEstadisticosSetup;
	/// <summary>
	/// Screen point passed to ColocaPantalla in OnLoad to place the window.
	/// </summary>
	private Point PuntoAbrir;

	/// <summary>
	/// Constructor de la ventana.
	/// </summary>
	public Window_SetupImpresion(Point PuntoEntrada, DatosEstadisticos DatosEntrada, GruposConfiguracion TipoProyectoEntrada)
	{
		// Must run before any of the named child controls below are touched, because they are
		// created from the XAML here.
		InitializeComponent();

		Disposicion = new DisposicionImpresion();
		CuadriculaLocal = new Cuadricula();
		PanelDoble = false;

		PuntoAbrir = PuntoEntrada;

		// A null argument is replaced by an empty instance, so OnLoad and the statistic buttons
		// can dereference DatosEstadisticosSetup without checks.
		if (DatosEntrada == null)
		{
			DatosEstadisticosSetup = new DatosEstadisticos();
		}
		else
		{
			DatosEstadisticosSetup = DatosEntrada;
		}

		TipoProyecto = TipoProyectoEntrada;

		// The lock starts closed. CargaConfiguracion then overwrites it with the caller's value
		// and refreshes the icon.
		Bloquear_CambioTamanoCaras = true;
		ComboBox_TamanoPapel_Local.CargaValores(false, true);

		// From here on, every child-control change goes through one of these handlers, and each
		// handler ends in ReportaCambioTamanos, so the table always receives the whole current
		// state.
		NotificaCambioTamanos = Control_Tabla_Local.HayCambio;
		ComboBox_TamanoPapel_Local.NotificaCambiosPapel = HayCambioTamanoPapel;
		Control_TamanoCarta_Local.NotificaCambioTamanos = HayCambioTamanoCarta;
		Control_DobleCara_Local.NotificaCambiosCaraTrasera = HayCambioTrasera;
		Control_Tabla_Local.NotificaNuevasFilasColumnas = HayCambioFilasColumnas;

		PreviewKeyDown += HandleEsc;
		Control_Botones_OkCancelar_Local.Boton_Ok.Click += Boton_Ok_Click;
		Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
	}

	/// <summary>
	/// Función que se llama cuando hay un cambio en el número de filas y columnas.
	/// </summary>
	/// <param name="FilasColumnas">El valor especificado.</param>
	private void HayCambioFilasColumnas(PuntoXY FilasColumnas)
	{
		// PuntoXY carries columns in X and rows in Y, while Refresca takes rows first. For
		// example, 3 columns by 2 rows is passed as (2, 3).
		Control_FolioPreview_Local.Refresca(FilasColumnas.Y, FilasColumnas.X, Disposicion.Papel.Horizontal);
	}

	/// <summary>
	/// Función que se llama cuando hay un cambio en el tamaño de los objetos.
	/// </summary>
	public void ReportaCambioTamanos()
	{
		// Passes the same instances this window keeps editing, not snapshots, so later edits are
		// visible to whoever holds them.
		NotificaCambioTamanos?.Invoke(CuadriculaLocal, Disposicion, TipoProyecto);
	}

	/// <summary>
	/// Función que se llama cuando hay un cambio en la composición de la cara trasera.
	/// </summary>
	private void HayCambioTrasera(ImagenesTraseras TraseraEntrada, bool DobleCara)
	{
		// The back-face choice is stored both in Disposicion and on the table control, so both
		// agree before the report is sent.
		Disposicion.ImagenTrasera = TraseraEntrada;
		Disposicion.DobleCara = DobleCara;
		Control_Tabla_Local.DobleCara = DobleCara;
		Control_Tabla_Local.ImagenTrasera = TraseraEntrada;
		ReportaCambioTamanos();
	}

	/// <summary>
	/// Función que se llama cuando hay un cambio en el tamaño de la carta.
	/// </summary>
	private void HayCambioTamanoCarta(PuntoXUnit UnidadEntrada)
	{
		CuadriculaLocal.TamanoCarta = UnidadEntrada;
		ReportaCambioTamanos();
	}

	/// <summary>
	/// Función que se llama cuando hay un cambio en el tamaño del papel.
	/// </summary>
	private void HayCambioTamanoPapel(Papel PapelEntrada)
	{
		// Updates the Papel that Disposicion already holds through Copiar rather than assigning
		// PapelEntrada.
		Disposicion.Papel.Copiar(PapelEntrada);
		ReportaCambioTamanos();
	}

	/// <summary>
	/// Añade la configuración de la disposición a la ventana.
	/// </summary>
	/// <param name="DisposicionEntrada">La configuración de la disposición</param>
	/// <param name="CuadriculaEntrada">Configuración de la cuadrícula</param>
	/// <param name="CandadoTamanoEntrada">Configuración del candado del tamaño</param>
	public void CargaConfiguracion(DisposicionImpresion DisposicionEntrada, bool PanelDobleEntrada, Cuadricula CuadriculaEntrada, bool CandadoTamanoEntrada)
	{
		// Loads into the instances created in the constructor. Each child control is then given
		// its part of the configuration.
		Disposicion.Copiar(DisposicionEntrada);
		ComboBox_TamanoPapel_Local.CargaConfiguracion(DisposicionEntrada.Papel);
		Control_DobleCara_Local.CargaConfiguracion(DisposicionEntrada, PanelDobleEntrada, TipoProyecto);
		PanelDoble = PanelDobleEntrada;
		Gutterfold = DisposicionEntrada.FoldBottom;

		CuadriculaLocal.Copiar(CuadriculaEntrada);
		Control_TamanoCarta_Local.CargaConfiguracion(CuadriculaLocal.TamanoCarta);

		// Assigning Text raises the TextChanged handlers, which parse the text back into
		// CuadriculaLocal and report. This is why CuadriculaLocal is copied first.
		Form_Setup_Disposicion_SeparacionX.Text = CuadriculaLocal.Separacion.X.DevuelveValorXUnitAString();
		Form_Setup_Disposicion_SeparacionY.Text = CuadriculaLocal.Separacion.Y.DevuelveValorXUnitAString();
		Form_Setup_Disposicion_Sangrado.Text = CuadriculaLocal.Sangrado.DevuelveValorXUnitAString();

		Bloquear_CambioTamanoCaras = CandadoTamanoEntrada;
		CambiarIconoCandado();
		// The table is loaded last, after Disposicion holds the copied configuration.
		Control_Tabla_Local.CargaConfiguracion(Disposicion);
	}

	private void HandleEsc(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			// Escape takes the same path as the Cancel button.
			Boton_Cancelar_Click(sender, new RoutedEventArgs());
			return;
		}
	}

	private void CheckBoxGutterfold_Checked(object sender, RoutedEventArgs e)
	{
		Disposicion.FoldBottom = Gutterfold;
	}

	private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
	{
		BienCerrada = false;
		Close();
	}

	private void Boton_Ok_Click(object sender, RoutedEventArgs e)
	{
		// OK reads the final values directly from the child controls. This overwrites whatever the
		// change callbacks had stored earlier.
		Disposicion.DobleCara = Control_DobleCara_Local.DobleCara;
		Disposicion.ImagenTrasera = Control_DobleCara_Local.TipoImagenTrasera;
		CuadriculaLocal.TamanoCarta = Control_TamanoCarta_Local.Medidas;
		Disposicion.Columnas = Control_Tabla_Local.FilasColumnas.X;
		Disposicion.Filas = Control_Tabla_Local.FilasColumnas.Y;

		// The automatic-calculation flag is taken from the table control's own Disposicion.
		Disposicion.CalcularAutomaticamente = Control_Tabla_Local.Disposicion.CalcularAutomaticamente;
		PanelDoble = Control_DobleCara_Local.PanelDoble;
		Disposicion.FoldBottom = Control_DobleCara_Local.FoldBottom;
		BienCerrada = true;
		Close();
	}

	private void Form_Setup_Disposicion_SeparacionX_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		// Every edit reparses the whole text and reports immediately. The separation and bleed
		// handlers below do the same.
		CuadriculaLocal.Separacion.X = XUnit.DevuelveValorStringAXUnit(((System.Windows.Controls.TextBox)sender).Text);
		ReportaCambioTamanos();
	}

	private void Form_Setup_Disposicion_SeparacionY_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		CuadriculaLocal.Separacion.Y = XUnit.DevuelveValorStringAXUnit(((System.Windows.Controls.TextBox)sender).Text);
		ReportaCambioTamanos();
	}

	private void Form_Setup_Disposicion_Sangrado_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		CuadriculaLocal.Sangrado = XUnit.DevuelveValorStringAXUnit(((System.Windows.Controls.TextBox)sender).Text);
		ReportaCambioTamanos();
	}

	private void Boton_BloquearTamano_Click(object sender, RoutedEventArgs e)
	{
		// For ImagenLibre projects the size lock cannot be toggled.
		if (TipoProyecto.In(GruposConfiguracion.ImagenLibre)) return;
		Bloquear_CambioTamanoCaras = !Bloquear_CambioTamanoCaras;
		CambiarIconoCandado();
		return;
	}

	private void CambiarIconoCandado()
	{
		if (Bloquear_CambioTamanoCaras)
		{
			ImagenCandado.Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.candado_cerrado_tamano);
			return;
		}

		ImagenCandado.Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.candado_abierto_tamano);
		return;
	}

	private void OnLoad(object sender, RoutedEventArgs e)
	{
		(double posicionArriba, double posicionIzquierda) = FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
		Top = posicionArriba;
		Left = posicionIzquierda;

		//Colocación de los textos informativos

		Form_Setup_LabelSeparacionX.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSeparacionX.Name);
		Form_Setup_LabelSeparacionY.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSeparacionY.Name);
		Boton_BloquearTamano.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso(Boton_BloquearTamano.Name);

		Form_Setup_LabelSangrado.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSangrado.Name);

		Form_Setup_BotonDatosEstadisticos_Max.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_BotonDatosEstadisticos_Max.Name);
		Form_Setup_BotonDatosEstadisticos_Min.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_BotonDatosEstadisticos_Min.Name);
		Form_Setup_BotonDatosEstadisticos_Med.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_BotonDatosEstadisticos_Med.Name);
		Form_Setup_BotonDatosEstadisticos_Md.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_BotonDatosEstadisticos_Md.Name);
		// The statistics text comes from DatosEstadisticosSetup, which the constructor guaranteed
		// is not null.
		Form_Setup_TextBox_DatosEstadisticos.Text = DatosEstadisticosSetup.MuestraDatosEstadisticos();

		// Sends an initial report so the table reflects the loaded state, then applies the
		// project-type locks.
		ReportaCambioTamanos();
		BloqueaControles();

		// Windows opened in floating mode get 30 extra units of height.
		if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante) Height += 30;
	}

	private void BloqueaControles()
	{
		// Only ImagenLibre and MarcasCorte are restricted. Both disable the table and the
		// separation and bleed inputs.
		if (!TipoProyecto.In(GruposConfiguracion.ImagenLibre, GruposConfiguracion.MarcasCorte)) return;
		Control_Tabla_Local.IsEnabled = false;
		Form_Setup_Disposicion_SeparacionX.IsEnabled = false;
		Form_Setup_Disposicion_SeparacionY.IsEnabled = false;
		Form_Setup_Disposicion_Sangrado.IsEnabled = false;
		// MarcasCorte keeps the table visible but disabled, disables the lock button, and calls
		// BloqueaUnaCara(false). ImagenLibre instead hides the table and the paper combobox.
		if (TipoProyecto == GruposConfiguracion.MarcasCorte)
		{
			Control_Tabla_Local.IsEnabled = false;
			Boton_BloquearTamano.IsEnabled = false;
			Control_DobleCara_Local.BloqueaUnaCara(false);
			return;
		}
		Control_Tabla_Local.Visibility = Visibility.Hidden;
		ComboBox_TamanoPapel_Local.Visibility = Visibility.Hidden;
		return;
	}

	private void ActualizaDatosEstadisticos(PuntoXUnit DatosEntrada)
	{
		// A zero dimension is replaced by the value parsed from "1", so a statistic with no data
		// never gives a card size of zero.
		if (DatosEntrada.X == 0) DatosEntrada.X = XUnit.DevuelveValorStringAXUnit("1");
		if (DatosEntrada.Y == 0) DatosEntrada.Y = XUnit.DevuelveValorStringAXUnit("1");
		Control_TamanoCarta_Local.Medidas = DatosEntrada;
		return;
	}

	/// <summary>
	/// Each of the four statistic buttons feeds one statistic (maximum, minimum, mean, median) into
	/// ActualizaDatosEstadisticos.
	/// </summary>
	private void Form_Setup_BotonDatosEstadisticos_Max_Click(object sender, RoutedEventArgs e)
	{
		ActualizaDatosEstadisticos(DatosEstadisticosSetup.Est_Max);
		return;
	}

	private void Form_Setup_BotonDatosEstadisticos_Min_Click(object sender, RoutedEventArgs e)
	{
		ActualizaDatosEstadisticos(DatosEstadisticosSetup.Est_Min);
		return;
	}

	private void Form_Setup_BotonDatosEstadisticos_Med_Click(object sender, RoutedEventArgs e)
	{
		ActualizaDatosEstadisticos(DatosEstadisticosSetup.Media);
		return;
	}

	private void Form_Setup_BotonDatosEstadisticos_Md_Click(object sender, RoutedEventArgs e)
	{
		ActualizaDatosEstadisticos(DatosEstadisticosSetup.Mediana);
		return;
	}
}
