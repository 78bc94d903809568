/*
 * Runs the main window's commands: building the output file for a project, loading image files
 * into new cards, mapping shortcut names to keys, and opening the dialogs for styles, folder
 * processing and bulk image insertion. BotonCrearFicheroSalida gathers the image list, warns about
 * missing files and, if the user goes on, hands the list to the Tabletop window, the Dice7Pixel
 * window or the PDF progress window according to the project type. Subir_imagenes_WPF takes paths
 * from a dialog or from the caller, sorts them numerically, splits them into fronts and backs when
 * panels are double, and builds one Carta per front. The two instance entry points store the
 * project and owner window in private properties that the private output helpers then read. Upload
 * progress is reported only through the static ActualizaBarraProgreso delegate, which the UI has
 * to assign first.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using static ClasesGlobalesPNPTool.PilaOperaciones.Comandos;
using ClasesGlobalesPNPTool.Tipos;
using static PNPTool.Controls.PanelCarta_WPF;
using PNPTool.Ventanas_WPF;
using PNPTool.Ventanas_WPF.Herramientas;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Models;
public class Form_Principal_Modelo_Local
{
	/// <summary>
	/// Resource key passed to DevuelveCadenaRecurso for the title of the warning shown when the
	/// copy-count check on uploaded images fails.
	/// </summary>
	public const string Nombre_MenuContextualPanelImagen_CambiarCopias = "MenuContextualPanelImagen_CambiarCopias";
	public const string Nombre_MenuContextualPanelImagen_AbrirCon = "Nombre_MenuContextualPanelImagen_AbrirCon";
	public const string Nombre_MenuContextualPanelImagen_AbrirRuta = "Nombre_MenuContextualPanelImagen_AbrirRuta";

	// Propiedad para poder mostrar la barra de progreso
	public static Action<bool, double, string> ActualizaBarraProgreso { get; set; }

	/// <summary>
	/// Para mostrar y ocultar la barra de progeso
	/// </summary>
	private static void OnProgressChanged(bool muestra)
	{
		// Shows or hides the bar with progress reset to 0 and no text.
		ActualizaBarraProgreso(muestra, 0, string.Empty);
	}

	private static void OnProgressChanged(double Valor, string Mensaje)
	{
		// Keeps the bar visible while updating it; Valor is a percentage from 0 to 100.
		ActualizaBarraProgreso(true, Valor, Mensaje);
	}
	/// <summary>
	/// The commands that have a keyboard shortcut; DevuelveTeclaAccesoDirecto maps each one to its
	/// key.
	/// </summary>
	public enum ListadoAccesosDirectos
	{
		AnadirImagenNormal,
		AnadirImagenVacia,
		CreaPDF,
		LimpiarProyecto,
		ConfiguracionProyecto,
		Guardar,
		Abrir,
		Deseleccionar,
	}
	#region Para menus
	/// <summary>
	/// Both branches return Key.I, so the key is the same for any interface language; the sibling
	/// methods below follow the same pattern with their own letters.
	/// </summary>
	private static Key DevuelveTeclaAccesoDirectoAnadirImagenNormal()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.I;
		}
		return Key.I;

	}
	private static Key DevuelveTeclaAccesoDirectoAnadirImagenVacia()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.V;
		}
		return Key.V;
	}
	private static Key DevuelveTeclaAccesoDirectoLimpiarProyecto()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.N;
		}
		return Key.N;
	}
	private static Key DevuelveTeclaAccesoDirectoCreaPDF()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.C;
		}
		return Key.C;
	}
	private static Key DevuelveTeclaAccesoDirectoConfiguracionProyecto()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.S;
		}
		return Key.S;
	}
	private static Key DevuelveTeclaAccesoDirectoGuardar()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.G;
		}
		return Key.G;
	}
	private static Key DevuelveTeclaAccesoDirectoAbrir()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.A;
		}
		return Key.A;
	}
	private static Key DevuelveTeclaAccesoDirectoDeseleccionar()
	{
		if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma == "es")
		{
			return Key.D;
		}
		return Key.D;
	}

	/// <summary>
	/// Each of the eight enum values goes to its own helper. Key.J comes back only for an integer
	/// cast to the enum that names none of them.
	/// </summary>
	public static Key DevuelveTeclaAccesoDirecto(ListadoAccesosDirectos AccesoDirecto)
	{
		return AccesoDirecto switch
		{
			ListadoAccesosDirectos.AnadirImagenNormal => DevuelveTeclaAccesoDirectoAnadirImagenNormal(),
			ListadoAccesosDirectos.AnadirImagenVacia => DevuelveTeclaAccesoDirectoAnadirImagenVacia(),
			ListadoAccesosDirectos.CreaPDF => DevuelveTeclaAccesoDirectoCreaPDF(),
			ListadoAccesosDirectos.LimpiarProyecto => DevuelveTeclaAccesoDirectoLimpiarProyecto(),
			ListadoAccesosDirectos.ConfiguracionProyecto => DevuelveTeclaAccesoDirectoConfiguracionProyecto(),
			ListadoAccesosDirectos.Guardar => DevuelveTeclaAccesoDirectoGuardar(),
			ListadoAccesosDirectos.Abrir => DevuelveTeclaAccesoDirectoAbrir(),
			ListadoAccesosDirectos.Deseleccionar => DevuelveTeclaAccesoDirectoDeseleccionar(),
			_ => Key.J,
		};
	}
	#endregion
	/// <summary>
	/// Set by BotonCrearFicheroSalida and read by the private output helpers, so those helpers
	/// depend on it being assigned first.
	/// </summary>
	private Proyecto ProyectoActual { get; set; }
	/// <summary>
	/// Owner window for the dialogs opened here. Both BotonCrearFicheroSalida and
	/// Subir_imagenes_WPF overwrite it.
	/// </summary>
	private Window Ventana { get; set; }
	#region Constructores

	public Form_Principal_Modelo_Local(){	}
	#endregion
	/// <summary>
	/// When preview is true, only the images that fit on the first page are used, and the PDF goes
	/// to a temporary path and always opens. Otherwise the user picks the destination.
	/// </summary>
	public void BotonCrearFicheroSalida(bool preview, Window VentanaEntrada, Proyecto ProyectoActualEntrada)
	{
		FuncionesGenerales.LogEnter();
		ListadoImagenes[] L_Imagenes = Array.Empty<ListadoImagenes>();
		ProyectoActual = ProyectoActualEntrada;
		Ventana = VentanaEntrada;

		// The preview page capacity is columns times rows, doubled for double panels. For example,
		// a 3x3 grid with double panels gives 18. A Gutterfold sheet already holds its backs in
		// its rows and columns, so it is not doubled.
		int Cuantos = ProyectoActual.Configuracion.DisposicionImpresionProyecto.Columnas * ProyectoActual.Configuracion.DisposicionImpresionProyecto.Filas;
		if (ProyectoActual.Configuracion.PanelDoble && ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto != ClasesGlobalesPNPTool.Tipos.TiposGenerales.TiposProyectos.Gutterfold)
		{
			Cuantos *= 2;
		}
		// En un dado cada celda de la cuadrícula tiene varias casillas (3 x 5).
		var CasillasEnObjeto = ClasesGlobalesPNPTool.Maquetacion.FicheroPdfMaquetadoNoDependienteLibreria.EstableceFilasColumnasEnObjeto(ProyectoActual.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo);
		// The page capacity is then multiplied by the slots per grid cell. For example, a 3x3 grid
		// without double panels and a 3x5 object gives 9 * 15 = 135 images.
		Cuantos *= CasillasEnObjeto.X * CasillasEnObjeto.Y;
		// Fills L_Imagenes from the project through the ref parameter, which starts out as an
		// empty array.
		ClasesGlobalesPNPTool.GenerarListadoImagenes.GenerarListadoImagenes.Generar_Listado(ref L_Imagenes, ProyectoActual);

		FuncionesGenerales.InsertaLog(FicherosXML.SerializeObjectToString(ProyectoActual), false);

		// Only a preview trims the list. A full run keeps every image, and a list already within
		// capacity is left as it is.
		if (preview && Cuantos < L_Imagenes.Length)
		{
			Array.Resize(ref L_Imagenes, Cuantos);
			
		}

		(Error ErrorEntrada, ListadoImagenes[] L_ImagenesModificado) = FuncionesGenerales.ExistenTodosLosFicheros(L_Imagenes);

		Error WarningsInicial = ErrorEntrada;
		L_Imagenes = L_ImagenesModificado;

		// The shared back image matters only when every card uses the same back or there is only
		// one back, so only then is a missing file for it added to the warnings.
		if (ProyectoActual.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == TiposGenerales.ImagenesTraseras.TraseraIgual
			|| ProyectoActual.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == TiposGenerales.ImagenesTraseras.SoloUna)
		{
			if (!File.Exists(ProyectoActual.Configuracion.CaraTraseraIgual.Ruta))
			{
				WarningsInicial.HayError = true;
				WarningsInicial.Message += Environment.NewLine + ProyectoActual.Configuracion.CaraTraseraIgual.Ruta + " Not Found";
			}
		}
		bool LLamarGenerarPDF = true;
		if (WarningsInicial.HayError)
		{
			WarningsInicial.Message += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Continuar");
			// Any warning needs the user's Yes to go on; any other answer skips generating output
			// entirely.
			LLamarGenerarPDF = Dialogos.DialogoSino(WarningsInicial.Message);
		}
		if (LLamarGenerarPDF)
		{
			Error DevoluError;
			// These warnings are shown but never stop generation.
			DevoluError = FuncionesGenerales.Warnings_GenerarPDF(ProyectoActual.Configuracion, L_Imagenes, ProyectoActual.ElMazo);

			if (DevoluError.HayError)
			{
				Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Aviso"), DevoluError.Message, Ventana);
			}

			// Tabletop and Dice7Pixel projects open their own windows. Every other type goes to
			// the PDF path, which is the only one that receives the preview flag.
			switch (ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto)
			{
				case TiposGenerales.TiposProyectos.Tabletop:
					BotonCrearSalidaTabletop(L_Imagenes, ProyectoActual, Ventana);
				    break;
				case TiposGenerales.TiposProyectos.Dice7Pixel:
					BotonCrearSalidaDice7Pixels(L_Imagenes);
				    break;
				default:
					BotonCrearSalidaDefecto(L_Imagenes, preview);
				    break;
			}

		}
		// This runs whether or not output was generated, and it sets the shared back's rotation to
		// 180 degrees on the stored configuration.
		if (ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.rising_sun)
		{
			ImagenesGeneral.PropiedadesRotacion DatosRotacion = new ImagenesGeneral.PropiedadesRotacion
			{
				Angulo_Rotacion = 180
			};
			ProyectoActual.Configuracion.CaraTraseraIgual.CambiaDatosRotacion(DatosRotacion);
		}
		FuncionesGenerales.LogExit();
	}

	private void BotonCrearSalidaDice7Pixels(ListadoImagenes[] L_Imagenes)
	{
		// The last argument is true only for a CMYK project. The dialog is modal, so this method
		// returns when it closes.
		new Window_Dice7Pixels(string.Empty, ProyectoActual.Configuracion.GrupoProyectoGeneral.IndiceComboSubgrupo, ProyectoActual.Configuracion.ConfiguracionCaraFrontal.ColorRellenoFondo, L_Imagenes, ProyectoActual.Configuracion.OtrosParametrosProyecto.Colorspace == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
		{
			Owner = Ventana
		}.ShowDialog();
	}

	/// <summary>
	/// Static, so it reads nothing from the instance properties; the average computed from the deck
	/// statistics is passed to the Tabletop window.
	/// </summary>
	public static void BotonCrearSalidaTabletop(ListadoImagenes[] L_Imagenes, Proyecto ProyectoEntrada, Window VentanaEntrada)
	{
		DatosEstadisticos EstadisticaLocal = new DatosEstadisticos();
		EstadisticaLocal.ActualizaDatosEstadisticos(ProyectoEntrada.ElMazo, ProyectoEntrada.Configuracion.DisposicionImpresionProyecto.ImagenTrasera);
		new Window_Tabletop(string.Empty, ProyectoEntrada.Configuracion.CuadriculaProyecto, L_Imagenes, EstadisticaLocal.Media, ProyectoEntrada.Configuracion.PanelDoble)
		{
			Owner = VentanaEntrada
		}.ShowDialog();
	}

	/// <summary>
	/// The suggested file name is the open project file's name with a .pdf extension or, when no
	/// project file is open, an ID built from the project's seed.
	/// </summary>
	private void BotonCrearSalidaDefecto(ListadoImagenes[] L_Imagenes, bool preview)
	{
		string Nombre;
		if (ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto != null && ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto != string.Empty)
		{
			Nombre = Path.GetFileNameWithoutExtension(ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto) + ".pdf";
		}
		else
		{
			Nombre = FuncionesGenerales.GeneraIDDocumento(ProyectoActual.Configuracion.OtrosParametrosProyecto.IDFichero_Semilla);
		}
		// Clears earlier PDFs from the app's temporary folder before a new one is written. Files
		// of other types are not matched by the *.pdf pattern.
		FuncionesGenerales.BorrarDirectorio(ConfiguracionesActuales.ConfiguracionPrograma.RutaTemporalenApp, false, "*.pdf");
		string RutaGenerada;

		if (!preview)
		{
			RutaGenerada = Dialogos.DialogoSalvar(Nombre, Dialogos.TiposFicherosSalvar.PDF);
			// The analytics event is sent right after the save dialog, before the chosen path is
			// checked, so it is also sent when the dialog is cancelled.
			AnaliticaFenlarix.EnviaDatosAnaliticos(ProyectoActual.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo == TiposGenerales.GruposConfiguracion.Fenlarix ? AnaliticaFenlarix.TiposAcciones.CrearPDFFenlarix : AnaliticaFenlarix.TiposAcciones.CrearPDFNoFenlarix);
		}
		else
		{
			// The preview name joins parts of the current time with underscores, so successive
			// previews get different file names in the temporary folder.
			string Valores = DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Second.ToString() + "_" + DateTime.Now.Millisecond.ToString();
			RutaGenerada = ConfiguracionesActuales.ConfiguracionPrograma.RutaFicherosTemporales + Valores + ".pdf";

		}

		// An empty path, as when the save dialog is cancelled, skips generation and leaves the
		// configuration unchanged.
		if (RutaGenerada != string.Empty)
		{
			// For this project type, 10 mm is taken off the front width and height for the output
			// only; the stored size is given back once the PDF is done.
			if (ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.board_size_inch)
			{
				ProyectoActual.Configuracion.ConfiguracionCaraFrontal.Tamano.X -= XUnit.FromMillimeter(10.0);
				ProyectoActual.Configuracion.ConfiguracionCaraFrontal.Tamano.Y -= XUnit.FromMillimeter(10.0);
			}

			// The progress window reads the output path from the configuration, so it has to be
			// set before PostInicializa_CreaPDF.
			ProyectoActual.Configuracion.ParametrosDeEntradaProyecto.PDFSalida = RutaGenerada;

			Window_BarraProgreso BarraProgreso = new Window_BarraProgreso(Window_BarraProgreso.Pantallas_Llaman.Form_CrearPDF, Ventana);
			BarraProgreso.PostInicializa_CreaPDF(L_Imagenes, Nombre, ProyectoActual.Configuracion, ProyectoActual.PlantillAvanzada);

			// La vista previa se abre siempre, aunque no se abra el PDF al terminar.
			bool AbrirPDF = ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar;
			// The setting is forced on only for the length of the modal dialog and then restored
			// to the user's value.
			ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar |= preview;
			_ = BarraProgreso.ShowDialog();
			ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar = AbrirPDF;
			if (ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.board_size_inch)
			{
				ProyectoActual.Configuracion.ConfiguracionCaraFrontal.Tamano.X += XUnit.FromMillimeter(10.0);
				ProyectoActual.Configuracion.ConfiguracionCaraFrontal.Tamano.Y += XUnit.FromMillimeter(10.0);
			}
		}


	}
	/// <summary>
	/// A null action does not match the pattern and so maps to RotarCara.
	/// </summary>
	public static ListadoComandos ConvierteAccionPanelCarta_Undo(TiposAccionesPanelCara? TipoAccionEntrada)
	{
		// Changing the image or setting it blank is undone as a face change; a rotation or flip as a rotation.
		return TipoAccionEntrada is TiposAccionesPanelCara.CambiarImagen or TiposAccionesPanelCara.ImagenBlanco ? ListadoComandos.CambiarCara : ListadoComandos.RotarCara;
	}
	/// <summary>
	/// At or below the program's performance threshold nothing is asked. Above it, only a Yes
	/// answer returns an error, whose message is the folder of the first image; No or Cancel let
	/// the upload go on.
	/// </summary>
	private static Error CompruebaAlarmaImagenes(int ContadorImagenes, string RutaInicial)
	{
		Error ErrorDevuelve = new Error();
		if (ContadorImagenes <= ConfiguracionesActuales.ConfiguracionPrograma.NumeroImagenesAlarmaRendimiento)
		{
			return ErrorDevuelve;
		}

		if (Dialogos.DialogoSinoCancelar(FuncionesGenerales.DevuelveCadenaRecurso("Muchas_imagenes_Drag")) != MessageBoxResult.Yes)
		{
			return ErrorDevuelve;
		}
		ErrorDevuelve.HayError = true;
		ErrorDevuelve.Message = Path.GetDirectoryName(RutaInicial) ?? string.Empty;
		return ErrorDevuelve;

	}
	/// <summary>
	/// Compares each face with the project's color space: an RGB project rejects CMYK faces and a
	/// CMYK project rejects non-CMYK faces. Faces that are not of the normal type, such as blank
	/// backs, are never checked.
	/// </summary>
	private static Error IncongruenciaEspacioColorCartaProyecto(Carta NuevaCarta, ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorspaceProyectoEntrada)
	{
		Error ErrorDevuelve = new Error();
		if (ConfiguracionesActuales.ConfiguracionPrograma.MostrarAvisoCMYK || ConfiguracionesActuales.ConfiguracionPrograma.MostrarAvisoCMYK_1Vez)
		{
			// Clearing the one-time flag means that, when MostrarAvisoCMYK is off, the check runs
			// only for the first card that reaches it.
			ConfiguracionesActuales.ConfiguracionPrograma.MostrarAvisoCMYK_1Vez = false;
			//Esta correcta frontal y trasera
			if (ColorspaceProyectoEntrada == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB)
			{
				if ((NuevaCarta.CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal && NuevaCarta.CaraFrontal.Es_CMYK)
				||
				(NuevaCarta.CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal && NuevaCarta.CaraTrasera.Es_CMYK))
				{
					ErrorDevuelve.HayError = true;
					ErrorDevuelve.Message = FuncionesGenerales.DevuelveCadenaRecurso("CMYK_Not_supported");
				}
			}
			if (ColorspaceProyectoEntrada == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
			{
				if ((NuevaCarta.CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal && !NuevaCarta.CaraFrontal.Es_CMYK)
				||
				(NuevaCarta.CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal && !NuevaCarta.CaraTrasera.Es_CMYK))
				{
					ErrorDevuelve.HayError = true;
					ErrorDevuelve.Message = FuncionesGenerales.DevuelveCadenaRecurso("RGB_Not_supported");
				}
			}
		}
		return ErrorDevuelve;
	}
	/// <summary>
	/// A cuantas_imagenes of 0 means the user chooses files in a dialog; any other value means
	/// ImagenesASubir already holds the paths. A null card array means nothing was added, and the
	/// Error says why when it is set.
	/// </summary>
	public (Carta[], Error) Subir_imagenes_WPF(ImagenesGeneral.TiposImagenes formato, string[] ImagenesASubir, int cuantas_imagenes, bool PanelDoble, ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorspaceProyectoEntrada, Window VentanaEntrada)
	{
		int ContadorImagenes = 0;
		Ventana = VentanaEntrada;
		bool AlarmaERROR;
		string[] LocalRutaFrontal;
		string[] LocalRutaTrasera;
		Error ErrorDevolver = new Error();
		if (cuantas_imagenes == 0)
		{
			//Seleccionar imagenes
			(LocalRutaFrontal, LocalRutaTrasera, ContadorImagenes, AlarmaERROR) = SeleccionarImagenes(Ventana, PanelDoble);
		}
		else
		{
			//Ruta obtenida por parametro
			(LocalRutaFrontal, LocalRutaTrasera, AlarmaERROR) = Subir_imagenes_WPF_SepararRutas(ImagenesASubir, PanelDoble, cuantas_imagenes);
		}






		if (AlarmaERROR)
		{
			// Reached only when the path lists came back usable, and it reads the first front path
			// to find the folder for the error message.
			ErrorDevolver = CompruebaAlarmaImagenes(ContadorImagenes, LocalRutaFrontal[0]);
		}

		if (ErrorDevolver.HayError)
			{
			return (null, ErrorDevolver);
			}

		// An empty selection or a rejected odd count in double-panel mode ends here with a null
		// deck and no error.
		if (LocalRutaFrontal.Length == 0)
		{
			return (null, ErrorDevolver);
		}

		// A problem with the copy counts is only shown as a warning; the upload continues.
		Error ErrorCopiasMasMenos = FormPrincipalModelo.RevisaNumeroCopiasImagenesASubir(LocalRutaFrontal, LocalRutaTrasera);
		if (ErrorCopiasMasMenos.HayError)
		{
			Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso(Nombre_MenuContextualPanelImagen_CambiarCopias), ErrorCopiasMasMenos.Message, Ventana);
		}

		Carta[]? LocalMazo = Array.Empty<Carta>();


		OnProgressChanged(true);

		for (int i = 0; i < LocalRutaFrontal.Length; i++)
		{
			Carta CartaLocal = new Carta();
			// In double-panel mode each front i is paired with back i, so both path arrays must
			// have the same length. Single-panel cards get a blank back.
			if (PanelDoble)
			{
				CartaLocal.CartaDesdeArchivos(LocalRutaFrontal[i], formato, LocalRutaTrasera[i], formato);
			}
			else
			{
				CartaLocal.CartaDesdeArchivos(LocalRutaFrontal[i], formato, string.Empty, ImagenesGeneral.TiposImagenes.blanca);
			}


			// A color-space mismatch is shown per card but the card is still added.
			Error ErrorCMYK = IncongruenciaEspacioColorCartaProyecto(CartaLocal, ColorspaceProyectoEntrada);
			if (ErrorCMYK.HayError)
			{
				Dialogos.DialogoAviso(ErrorCMYK.Message);
			}

			// Reports the share of cards done so far. For example, with 4 images the bar reads 25,
			// 50, 75 and then 100.
			OnProgressChanged((i + 1.0) / LocalRutaFrontal.Length * 100, string.Empty);
			// The deck grows by one slot for each card, so its order matches the sorted front
			// paths.
			Array.Resize(ref LocalMazo, LocalMazo.Length + 1);
			LocalMazo[LocalMazo.Length - 1] = CartaLocal;
			FuncionesGenerales.LimpiarGC();
		}
		OnProgressChanged(false);
		return (LocalMazo, ErrorDevolver);
	}
	/// <summary>
	/// The list is expected to alternate front and back after numeric sorting. For example, six
	/// sorted paths a0 to a5 give fronts a0, a2, a4 and backs a1, a3, a5.
	/// </summary>
	private static Error SepararImagenesFrontalesTraseras(int ContadorImagenes, ref string[] ImagenesFrontales, ref string[] ImagenesTraseras)
	{
		Error ErrorDevuelto = new Error();
		// Parity is checked on the count the caller passes, not on the array length. An odd count
		// returns the "imagenes_par" error and leaves both arrays as they were.
		if (ContadorImagenes % 2 != 0)
		{
			ErrorDevuelto.HayError = true;
			ErrorDevuelto.Message = FuncionesGenerales.DevuelveCadenaRecurso("imagenes_par");
			return ErrorDevuelto;
		}

		int Contador = Convert.ToInt32(ImagenesFrontales.Length / 2);
		Array.Resize(ref ImagenesTraseras, Contador);
		for (int i = 0; i < Contador; i++)
		{
			ImagenesTraseras[i] = ImagenesFrontales[(i * 2) + 1];
			if ((i + 1) * 2 < ImagenesFrontales.Length)
			{
				// Fronts are packed toward the start in place. Each write goes to index i + 1,
				// which is never greater than any index still to be read, so no unread path is
				// overwritten.
				ImagenesFrontales[i + 1] = ImagenesFrontales[(i + 1) * 2];
			}
		}
		Array.Resize(ref ImagenesFrontales, Contador);
		// Both halves are sorted with the same numeric order as the whole list, which they already
		// follow, so each front keeps its back ("10" stays after "9" in both).
		Array.Sort(ImagenesFrontales, new NumericComparer());
		Array.Sort(ImagenesTraseras, new NumericComparer());
		return ErrorDevuelto;
	}
	/// <summary>
	/// The third value is true when the paths are usable and false after a parity error, in which
	/// case the fronts come back empty.
	/// </summary>
	public static (string[] ImagenesFrontales, string[] ImagenesTraseras, bool AppError) Subir_imagenes_WPF_SepararRutas(string[] ImagenesASubir, bool PanelDoble, int cuantas_imagenes)
	{
		string[] ImagenesFrontales = Array.Empty<string>();
		string[] ImagenesTraseras = Array.Empty<string>();

		Error ErrorDevolver = new Error();

		Array.Resize(ref ImagenesFrontales, ImagenesASubir.Length);
		// This assignment replaces the resized array with the caller's own array, so the sort
		// below reorders the caller's array in place.
		ImagenesFrontales = ImagenesASubir;

		NumericComparer CompararComoNumeros = new NumericComparer();
		// The comparer orders file names by their numbers, so "10" sorts after "9" rather than
		// after "1".
		Array.Sort(ImagenesFrontales, CompararComoNumeros);

		if (PanelDoble)
		{
			ErrorDevolver = SepararImagenesFrontalesTraseras(cuantas_imagenes, ref ImagenesFrontales, ref ImagenesTraseras);
		}

		if (ErrorDevolver.HayError)
		{
			Dialogos.DialogoAviso(ErrorDevolver.Message);
			ImagenesFrontales = [];
		}
		return (ImagenesFrontales, ImagenesTraseras, !ErrorDevolver.HayError);
	}
	//Salida: si hay carga y la ruta
	public (bool LlamarAPreview, string[] Ruta) ExtraeImagenesDeUnPDFToolStripMenuItem_Click_Modelo(Window VentanaEntrada)
	{
		Ventana = VentanaEntrada;
		WindowExtraer Extraer = new WindowExtraer(Ventana);
		Extraer.ShowDialog();
		string[] Ruta = Extraer.ImagenesSalida;

		if (Extraer.Importar && Ruta.Length != 0)
		{
			return (true, Ruta);
		}

		return (false, Array.Empty<string>());
	}
	/// <summary>
	/// Double-panel mode uses a window that collects fronts and backs separately; single-panel mode
	/// uses a multi-select file dialog and leaves the back list empty.
	/// </summary>
	public static (string[] LocalRutaFrontal, string[] LocalRutaTrasera, int ContadorImagenes, bool AlarmaERROR) SeleccionarImagenes(Window VentanaEntrada, bool PanelDoble)
	{
		string[] LocalRutaFrontal = Array.Empty<string>();
		string[] LocalRutaTrasera = Array.Empty<string>();
		int ContadorImagenes = 0;
		bool AlarmaERROR = true;
		FuncionesGenerales.LogEnter();

		if (PanelDoble)
		{
			Window_SubirImagenes SubirImagenes = new Window_SubirImagenes()
			{
				Owner = VentanaEntrada
			};
			_ = SubirImagenes.ShowDialog();
			LocalRutaFrontal = SubirImagenes.RutasFrontales;
			LocalRutaTrasera = SubirImagenes.RutrasTraseras;
			ContadorImagenes = SubirImagenes.ContadorParcialImagenes;
		}
		else
		{
			Dialogos.DialogoSeleccionarFicherosImagenes(ref LocalRutaFrontal, true);
			ContadorImagenes += LocalRutaFrontal.Length;
		}
		// The fourth value is false only when nothing was chosen. Otherwise it is true so that the
		// caller checks the count against the performance threshold.
		if (ContadorImagenes == 0)
		{
			AlarmaERROR = false;
		}
		//Procesados todos los ficheros



		FuncionesGenerales.LogExit();
		return (LocalRutaFrontal, LocalRutaTrasera, ContadorImagenes, AlarmaERROR);
	}

	public static void Form_Setup_Boton_SalvarEstilo_Click_Modelo(ConfiguracionProyectoVActual ConfiguracionEntrada)
	{

		string RutaSalida = Dialogos.DialogoSalvar("EstiloAvanzado", Dialogos.TiposFicherosSalvar.PNPS);

		// A cancelled dialog, giving a null or empty path, saves nothing.
		if (RutaSalida != null && RutaSalida != string.Empty)
		{
			FicherosXML.GuadarXMLEstilo(RutaSalida, ConfiguracionEntrada);
		}
	}

	/// <summary>
	/// Returns the first problem found: an invalid configuration, or a Tabletop project with no
	/// cards. For advanced styles it also loads the advanced template from Ruta into the project.
	/// </summary>
	public static Error SePuedeGenerarFichero(FormPrincipalModelo ModeloVista, string Ruta)
	{
		FuncionesGenerales.LogEnter();
		Error Errores;
		Errores = FormSetupModelo.CompruebaConfiguracion(ModeloVista.ProyectoActual.Configuracion, ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas);

		// The fill setting is rewritten from both faces' background flags before the error check,
		// so it changes even when the configuration is rejected.
		ModeloVista.ProyectoActual.Configuracion.CarasRelleno = FormSetupModelo.CambiaConfiguracionFinalRelleno(ModeloVista.ProyectoActual.Configuracion.ConfiguracionCaraFrontal.PintarFondo, ModeloVista.ProyectoActual.Configuracion.ConfiguracionCaraTrasera.PintarFondo);
		//No que nada mas darle al ok de la form_setup aun no se han aplicado los cambios
		if (Errores.HayError)
		{
			FuncionesGenerales.LogExit(Errores.Message);
			return Errores;
		}
		if (ModeloVista.ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.EstilosAvanzados)
		{
			//Tambien abro los componentes de la plantilla avanzada, ya estan retocados para lo que necesita el plugin
			FicherosXML.AbrirPlantillaAvanzada(Ruta, ref ModeloVista.ProyectoActual.PlantillAvanzada);
		}
		if (Errores.HayError)
		{
			FuncionesGenerales.LogExit(Errores.Message);
			return Errores;
		}

		//Comprueba si existen las imagenes

		if (ModeloVista.ProyectoActual.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.Tabletop && ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas == 0)
		{
			Errores.HayError = true;
			Errores.Message = FuncionesGenerales.DevuelveCadenaRecurso("no_hay_imagenes");
			FuncionesGenerales.LogExit(Errores.Message);
			return Errores;
		}
		FuncionesGenerales.LogExit();
		return Errores;
	}

	public static void ProcesarCarpeta(Proyecto ProyectoEntrada, Window VentanaEntrada)
	{
		// The folder window opens only if the configuration message is accepted.
		if (!ProcesarCarpeta_Modelo.MensajeConfiguracion(ProyectoEntrada.Configuracion))
		{
			return;
		}

		Window_ProcesarCarpeta VentanaProcesarCarpeta = new Window_ProcesarCarpeta(ProyectoEntrada)
		{
			Owner = VentanaEntrada
		};
		_ = VentanaProcesarCarpeta.ShowDialog();
	}

	/// <summary>
	/// Returns false with a null face when there are no elements, when the window is not closed
	/// properly, or when the chosen image is corrupt. Otherwise it returns the From and To values
	/// entered in the window.
	/// </summary>
	public static (bool PulsadoOk, int Desde, int Hasta, CaraDeCarta CartaSalida) Boton_AnadirImagenEnBloque_Click(CaraDeCarta.EnumTipoCara CaraLlama, int ElementosTotales, int ContadorCarasSeleccionadas, Window VentanaEntrada)
	{

		if (ElementosTotales <= 0)
		{
			return (false, 0, 0, null);
		}

		Window_Anadir_Muchas_Imagenes_v2 VentanaAnadirImagenes = new Window_Anadir_Muchas_Imagenes_v2(ElementosTotales, CaraLlama, ContadorCarasSeleccionadas, VentanaEntrada);

		VentanaAnadirImagenes.ShowDialog();

		//vuelve con todos los datos metidos en la ventana tenemos que validar y anadirirlos al control

		if (!VentanaAnadirImagenes.BienCerrada)
		{
			return (false, 0, 0, null);
		}

		CaraDeCarta Carta = ImagenesGeneral.ObtenerPropiedadesImagen(VentanaAnadirImagenes.NombreImagen);

		if (Carta.EsCorrupta)
		{
			return (false, 0, 0, null);
		}

		//Le tengo que decir que cara es para que se ponga el mensaje correcto en el porgreso
		Carta.TipoCara = VentanaAnadirImagenes.CaraSeleccionada;
		// The returned face is marked as selected.
		Carta.Seleccionada = true;
		return (true, VentanaAnadirImagenes.Desde, VentanaAnadirImagenes.Hasta, Carta);
	}
}
