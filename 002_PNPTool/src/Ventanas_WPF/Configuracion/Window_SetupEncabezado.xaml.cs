/*
 * A dialog that edits page header and footer settings (calibration image and mark, signature text,
 * page numbering) and the watermark. CargaConfiguracion fills the child controls from the objects
 * passed in. On OK the values are copied field by field from those controls into new
 * EncabezadoPieLocal and MarcaDeAguaLocal objects, and BienCerrada becomes true. Cancel or Escape
 * close the window with BienCerrada false.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using PNPTool.Models;
using System.Windows;
using System.Windows.Input;

using static ClasesGlobalesPNPTool.FuncionesGenerales;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Configuracion
{
	public partial class Window_SetupEncabezado : Window
	{
		private Point PuntoAbrir;

		#region PUBLIC FIELD

		public bool BienCerrada { get; private set; }

		#endregion

		#region PUBLIC PROPERTIES
		/// <summary>
		/// Created empty in the constructor and filled only by OK; any field that OK does not copy
		/// keeps its constructed default.
		/// </summary>
		public EncabezadoPie EncabezadoPieLocal { get; private set; }
		public MarcaDeAgua MarcaDeAguaLocal { get; private set; }

		#endregion

		#region PUBLIC METHODS
		public Window_SetupEncabezado(Point PuntoEntrada)
		{
			InitializeComponent();

			BienCerrada = false;
			PuntoAbrir = PuntoEntrada;
			EncabezadoPieLocal = new EncabezadoPie();
			MarcaDeAguaLocal = new();

			Control_Botones_OkCancelar_Local.Boton_Ok.Click += Boton_Ok_Click;
			Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
			PreviewKeyDown += HandleEsc;
		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			(double Top, double Left) = FuncionesGenerales_Programa.ColocaPantalla(this, PuntoAbrir);
			this.Top = Top;
			this.Left = Left;
			// The label text is found by using the label's own Name as the resource key.
			Form_Setup_Encabezado_LabelFirma.Content = DevuelveCadenaRecurso(Form_Setup_Encabezado_LabelFirma.Name);

			// With floating configuration windows enabled, the window gets 30 extra units of
			// height.
			if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante)
			{
				Height += 30;
			}
		}

		/// <summary>
		/// The input objects are only read here; the results come back through the new objects
		/// created in the constructor.
		/// </summary>
		public void CargaConfiguracion(EncabezadoPie EncabezadoPieEntrada, MarcaDeAgua MarcaDeAguaEntrada)
		{
			Control_ImagenCalibracion_Local.CargaConfiguracion(EncabezadoPieEntrada);
			Control_MarcaCalibracion_Local.CargaConfiguracion(EncabezadoPieEntrada);

			Form_Setup_Encabezado_TextboxFirma.Text = EncabezadoPieEntrada.TextoFirma;
			Control_NumeroDeHoja_Local.CargaConfiguracion(EncabezadoPieEntrada);
			Control_MarcaDeAgua_Local.CargaConfiguracion(MarcaDeAguaEntrada);
		}

		private void Boton_Ok_Click(object sender, RoutedEventArgs e)
		{
			BienCerrada = true;
			// Values come from each child control's own EncabezadoPieLocal, not from the object
			// given to CargaConfiguracion.
			EncabezadoPieLocal.MostrarCalibracionImagen = Control_ImagenCalibracion_Local.EncabezadoPieLocal.MostrarCalibracionImagen;
			EncabezadoPieLocal.TamanoImagenCalibracion = Control_ImagenCalibracion_Local.EncabezadoPieLocal.TamanoImagenCalibracion;
			EncabezadoPieLocal.MostrarCalibracion = Control_MarcaCalibracion_Local.EncabezadoPieLocal.MostrarCalibracion;
			EncabezadoPieLocal.TamanoMarcaCalibracion = Control_MarcaCalibracion_Local.EncabezadoPieLocal.TamanoMarcaCalibracion;
			EncabezadoPieLocal.PosicionMarcaCalibracion = Control_MarcaCalibracion_Local.EncabezadoPieLocal.PosicionMarcaCalibracion;

			EncabezadoPieLocal.TextoFirma = Form_Setup_Encabezado_TextboxFirma.Text;
			EncabezadoPieLocal.MostrarNumeroPagina = Control_NumeroDeHoja_Local.EncabezadoPieLocal.MostrarNumeroPagina;
			EncabezadoPieLocal.NumeroPaginaInicial = Control_NumeroDeHoja_Local.EncabezadoPieLocal.NumeroPaginaInicial;
			EncabezadoPieLocal.PosicionNumeroPaginaProyecto = Control_NumeroDeHoja_Local.EncabezadoPieLocal.PosicionNumeroPaginaProyecto;

			// Only Ruta and Tipo are taken from the watermark control.
			MarcaDeAguaLocal.Ruta = Control_MarcaDeAgua_Local.MarcaDeAguaLocal.Ruta;
			MarcaDeAguaLocal.Tipo = Control_MarcaDeAgua_Local.MarcaDeAguaLocal.Tipo;
			Close();
		}

		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// Escape takes the same path as the Cancel button, leaving BienCerrada false.
				Boton_Cancelar_Click(sender, new RoutedEventArgs());
			}
		}

		private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
		{
			BienCerrada = false;
			Close();
		}
		#endregion
	}
}
