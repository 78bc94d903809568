/*
 * Runs the main ribbon window: it wires every ribbon control, the image panel and the back-face
 * control to handlers that keep one current project (deck plus configuration) in ModeloVista.
 * Window_OnLoad runs PostInicializaVentana, which creates the models, the undo stack and the
 * shortcuts, then subscribes all events; ContentRendered then opens a project from the
 * command-line argument or from the path ProgramaMalCerrado returns. Every change reported through
 * ProyectoCambia marks the project changed and saves it to the temporary file, except while
 * UI.EstaAbriendoProyecto is set during loads and panel rebuilds. The deck is rebuilt from the
 * panels with GenerarMazoDesdePaneles before saving, packing, statistics and output. Panel actions
 * push commands onto PilaOperacionesLocal, and undo sends each one back to a handler chosen from
 * _undoActions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using static PNPTool.Models.Form_Principal_Modelo_Local;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using static ClasesGlobalesPNPTool.PilaOperaciones;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Controls;
using PNPTool.Controls.Ribbon;
using PNPTool.Models;
using PNPTool.Ventanas_WPF.Configuracion;
using PNPTool.Ventanas_WPF.Herramientas;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using PNPTool.Ventanas_WPF;
using PNPTool.Ventanas_WPF.VentanaPrincipal;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Ventanas_WPF;

public partial class Window_Principal_v2 : RibbonWindow
{
    /// <summary>
    /// Holds the current project (ProyectoActual), whose deck, configuration and change flag most
    /// handlers read and write. It is created in PostInicializaVentana, so any handler that runs
    /// before the window has loaded would find it null.
    /// </summary>
    private FormPrincipalModelo ModeloVista;

    /// <summary>
    /// Instance model used for PDF image extraction and output generation; the other calls into
    /// Form_Principal_Modelo_Local in this window go through its static members.
    /// </summary>
    private Form_Principal_Modelo_Local ModeloVistaLocal;

    /// <summary>
    /// Configuration control reached as the first item of the first group on the configuration tab;
    /// Eventos_ControlConfiguracion subscribes to it, so it must be assigned before events are
    /// wired.
    /// </summary>
    private Control_ConfiguracionProyecto Conector_ControlConfiguracion;

    /// <summary>
    /// Copy of the project configuration taken in CambioConfiguracion just before a new
    /// configuration replaces it. Post_CambioTipoPanel stores it in the undo command, so undoing a
    /// panel-type change restores this earlier configuration.
    /// </summary>
    private ConfiguracionProyectoVActual DisposicionVieja;

    /// <summary>
    /// Carries the EstaAbriendoProyecto flag. While it is true, ProyectoCambia does nothing, the
    /// setup dialog will not open and output generation is refused.
    /// </summary>
    private UIState UI;

    /// <summary>
    /// Maps each undoable command kind to its handler; DeshacerAcciones ignores any command whose
    /// kind has no entry here.
    /// </summary>
    private Dictionary<ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos, Action<ClasesGlobalesPNPTool.PilaOperaciones.Comandos>> _undoActions;

    /// <summary>
    /// Undo stack. ResetPilaOperaciones replaces it with a new instance each time a project is
    /// cleared, so commands that refer to removed panels cannot be undone afterwards.
    /// </summary>
    private PilaOperaciones PilaOperacionesLocal;

    /// <summary>
    /// Builds an instance without calling InitializeComponent, so no XAML control exists on a
    /// window made this way; the argument is only incremented locally.
    /// </summary>
    public Window_Principal_v2(int a)
    {
        a++;
    }

    public Window_Principal_v2()
    {
        InitializeComponent();
        // Applies the stored language as soon as the XAML controls exist; control texts are filled
        // in later by LocalizaControles from Window_OnLoad.
        ConfiguracionesActuales.ConfiguracionPrograma.CambiaIdioma(ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual);
    }

    #region INICIALIZACIÓN Y CONFIGURACIÓN DE VENTANA

    /// <summary>
    /// Contains no await, so it completes synchronously inside Window_OnLoad. The models are
    /// created first because almost every later step reads them. The undo stack is built before
    /// events are wired because panel events push commands onto it. The configuration control is
    /// looked up before PostInicializaVentana_AsignaEventos subscribes to it.
    /// </summary>
    private async Task PostInicializaVentana()
    {
        FuncionesGenerales.LogEnter(null, true);
        ModeloVista = new FormPrincipalModelo();
        ModeloVistaLocal = new Form_Principal_Modelo_Local();
        UI = new UIState();

        // Stays hidden until a load or an external progress report asks for it to be shown.
        BarraProgreso.Visibility = Visibility.Hidden;
        InicializaUndos();
        UI.Reset();
        PanelImagenesPrincipal.EstableceVentana(this);
        Ribbon_Control_Herramientas.VentanaPropietaria = this;
        Ribbon_Control_MazosPersonalizados.VentanaPropietaria = this;
        DisposicionVieja = new ConfiguracionProyectoVActual();
        CrearAccesosDirectos();

        // The direct cast throws if the tab's first group or its first item is no longer a
        // Control_ConfiguracionProyecto.
        Conector_ControlConfiguracion = (Control_ConfiguracionProyecto)((RibbonGroup)ShellMenuBarItem_Configuracion.Items[0]).Items[0];

        PostInicializaVentana_AsignaEventos();
        Control_Slider_Local.Inicializa(25, 1, 75, 300, 100);

        // The maximised start is a program setting, applied here once per window.
        if (ConfiguracionPrograma.IniciarVentanaMaximizada)
            WindowState = WindowState.Maximized;

        // The control and the program configuration both take the model's white-card colour, so
        // they start from the same value.
        Ribbon_Control_Imagenes.ControlImagenBlanca.Inicializa(ModeloVista.Color_Carta_Blanca, this);
        ConfiguracionPrograma.ColorBlancoSeleccionado = ModeloVista.Color_Carta_Blanca;
        Ribbon_ControlComandos.ActualizaGaleriaUltimosFicheros();

        // File reading and the local model both report progress through the same handler. These
        // are static events, so the subscription is made with += each time a window initialises.
        FicherosXML.ReportProgressDelegate += ActualizaBarraProgresoDesdeFuera;

        Form_Principal_Modelo_Local.ActualizaBarraProgreso += ActualizaBarraProgresoDesdeFuera;

        FuncionesGenerales.LogExit(null, true);
    }

    /// <summary>
    /// Sets every visible text from the resource strings of the current language. The counter label
    /// reads as the "Imagen" resource, the panel count, the "Cartas" resource and the deck's card
    /// count; with 12 panels and 30 cards it shows "&lt;Imagen&gt;:12 / &lt;Cartas&gt;:30". Called
    /// on load and again after the setup dialog changes the language.
    /// </summary>
    private void LocalizaControles()
    {
        Label_cuantas_imagenes.Content = FuncionesGenerales.DevuelveCadenaRecurso("Imagen") + ":" + PanelImagenesPrincipal.ElementosTotales.ToString() + " / " + FuncionesGenerales.DevuelveCadenaRecurso("Cartas") + ":" + ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas.ToString();
        Acciones.Header = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Acciones");
        ShellMenuBarItem_Inicio.Content = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_Inicio.Name);
        ShellMenuBarItem_File.Header = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_File.Name);
        ShellMenuBarItem_Herramientas.Header = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_Herramientas.Name);
        ShellMenuBarItem_Configuracion.Header = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_Configuracion.Name);
        ShellMenuBarItem_Ayuda.Header = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_Ayuda.Name);

        FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Herramientas_EmpacarProyecto);
        ShellMenuBarItem_Ayuda.Header = FuncionesGenerales.DevuelveCadenaRecurso(ShellMenuBarItem_Ayuda.Name);
        FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(ShellMenuBarItem_Desarrollador_VerVariables);
        Control_ConfiguracionProyecto_Local.LocalizaControles();
        Ribbon_Control_Herramientas.LocalizaControles();
        Ribbon_Control_HerramientasExternas.LocalizaControles();
        Ribbon_ControlComandos.LocalizaControles();
        Ribbon_ControlAyuda.LocalizaControles();
        Control_RibbonQuickAccessToolBar_Local.LocalizaControles();
        Ribbon_Control_Imagenes.LocalizaControles();
        Ribbon_Control_AccionesSobreImagenes.LocalizaControles();
        Ribbon_Control_AccionesEliminar.LocalizaControles();
        PanelImagenesPrincipal.LocalizaControles();
    }

    /// <summary>
    /// Mensaje is not shown. AllowUIToUpdate lets the bar repaint while a long loop keeps the UI
    /// thread busy.
    /// </summary>
    private void ActualizaBarraProgresoDesdeFuera(bool muestra, double Valor, string Mensaje)
    {
        if (muestra)
            BarraProgreso.Visibility = Visibility.Visible;
        else BarraProgreso.Visibility = Visibility.Hidden;
        BarraProgreso.Value = Valor;
        FuncionesGenerales_Programa.AllowUIToUpdate();
    }

    /// <summary>
    /// Loops that create panels set the maximum to their card count and put the bar back to 0..100
    /// when they finish.
    /// </summary>
    private void InicializaBarraProgreso(double Valor, double Maximo)
    {
        BarraProgreso.Value = Valor;
        BarraProgreso.Maximum = Maximo;
    }

    #endregion

    #region PULSACION BOTONES MENU

    #region MENU INICIO

    private void RibbonSizeChanged(object sender, SizeChangedEventArgs e)
    {
    }

    /// <summary>
    /// Takes no action while a project is loading. The language, units and panel resolution are
    /// read before the modal setup dialog and compared afterwards, so only what changed gets
    /// refreshed: texts, card labels or every panel. Afterwards the File tab gets the focus and the
    /// ribbon selects tab index 1.
    /// </summary>
    private void ShellMenuBarItem_Inicio_Click(object sender, RoutedEventArgs e)
    {
        if (DevuelveEstaCargandoProyecto()) return;
        
        string LocalizacionIdiomaOLD = System.Globalization.CultureInfo.CurrentUICulture.ToString();

        TiposUnidades SistemaMetricoOLD = ConfiguracionPrograma.SistemaMetrico;
        TiposResolucionImagen ResolucionPanelesOLD = ConfiguracionPrograma.ResolucionPaneles;

        new Window_Setup_PNPTool(this).ShowDialog();

        if (LocalizacionIdiomaOLD != ConfiguracionPrograma.IdiomaActual.ValorIdioma)
            LocalizaControles();

        if (SistemaMetricoOLD != ConfiguracionPrograma.SistemaMetrico)
            PanelImagenesPrincipal.ActualizaLabelCartas();

        if (ResolucionPanelesOLD != ConfiguracionPrograma.ResolucionPaneles)
            PanelImagenesPrincipal.RefrescaTodosLosPaneles();

      
        ShellMenuBarItem_File.Focus();
        MenuPrincipal.SelectedIndex = 1;
    }

    #endregion

    #region MENU ARCHIVO

    private void Eventos_ControlComandos()
    {
        Ribbon_ControlComandos.Form_Principal_Boton_Nuevo.Click += NuevoToolStripMenuItem_Click;
        Ribbon_ControlComandos.Form_Principal_Boton_Abrir.Click += AbrirToolStripMenuItem_Click;
        Ribbon_ControlComandos.Form_Principal_Boton_Guardar.Click += Boton_GuardarProyecto_Click;
        Ribbon_ControlComandos.ShellMenuItem_File_GuardarComo.Click += ShellMenuItem_File_GuardarComo_Click;
        Ribbon_ControlComandos.NotificaUltimoFichero += Notifica_OnClick_UltimoFichero;
    }

    /// <summary>
    /// Clears the project and returns true only when the user cancels at the save prompt. Callers
    /// that go on to open something use that result to stop, so nothing is cleared after a cancel.
    /// </summary>
    private bool NuevoToolStripMenuItem_ClickFunction()
    {
        bool Cancelado = ComprobarSiHaCambiado();
        // A cancel keeps the project marked as changed (and writes the temporary file); a Yes or
        // No clears the flag before the contents are removed.
        ProyectoCambia(Cancelado);
        if (Cancelado) return true;

        // A fresh undo stack comes before the panels are removed, so nothing still on the stack
        // refers to panels that no longer exist.
        ResetPilaOperaciones();
        PanelImagenesPrincipal.BorrarSeleccion();
        PanelImagenesPrincipal.BorrarTodo();
        FuncionesGenerales.LimpiarGC();
        ModeloVista.CarasSeleccionadasPantalla.ContadorCarasSeleccionadas = 0;
        ConfiguracionPrograma.FicheroPNPAbierto = string.Empty;
        ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual.ResetCaraCartaTraseraIgual();
        ModeloVista.CarasSeleccionadasPantalla.ContadorPanelesSeleccionados = 0;
        ModeloVista.CarasSeleccionadasPantalla.CarasSeleccionadas = Array.Empty<string>();
        Control_ImagenTrasera_Local.Clear();

        // The card count is read once before the loop, so the loop runs that many times however
        // removal changes NumeroDeCartas; 5 cards give 5 removals at index 0.
        int Indice = 0;
        int NumeroCartas = ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas;
        for (int i = 0; i < NumeroCartas; i++)
        {
            ModeloVista.ProyectoActual.ElMazo.QuitarCartaDeMazo(0, ref Indice, ref Indice);
        }

        Ribbon_Control_AccionesSobreImagenes.ActivaIntercambia(false);
        // Marks the emptied project as unchanged, so closing right after a clear does not prompt.
        ProyectoCambia(false);
        return false;
    }

    /// <summary>
    /// Opens a path or, when the path is null or empty, asks for one and returns false if the
    /// dialog is cancelled. The extension chooses the loader: none opens the default custom style
    /// and ignores the path, ".pnp" opens a project, ".pnps" and ".pnpa" open style files, and
    /// ".pnpt" shows a warning and returns false. Any other extension falls through and returns
    /// true without opening anything.
    /// </summary>
    private bool AbrirProyecto(string Fichero, bool EsUltimoFichero)
    {
        string Ruta = Fichero;

        if (Ruta == null || Ruta == string.Empty)
        {
            string[] Seleccionados = new string[1];
            string ExtensionPNP = ".pnp";
            // With ".pnp" the filter becomes "pnp file|*pnp;*.pnp"; the Substring(1) calls drop
            // the leading dot.
            string Filtro = ExtensionPNP.Substring(1) + " file|*" + ExtensionPNP.Substring(1) + ";*" + ExtensionPNP;

            if (!Dialogos.DialogoSeleccionarFicherosGenerales(FuncionesGenerales.DevuelveCadenaRecurso("selecciona_fichero_pnp"), ExtensionPNP.Substring(1), Filtro, ref Seleccionados, false))
                return false;

            Ruta = Seleccionados[0];
        }

        // Only user-chosen ".pnp" paths reach the recent list here; callers that pass
        // EsUltimoFichero true leave that to AbrirProyectoPNP.
        if (!EsUltimoFichero && Path.GetExtension(Ruta) == ".pnp")
        {
            Ribbon_ControlComandos.AnadeUltimoFichero(Ruta);
            Ribbon_ControlComandos.ActualizaGaleriaUltimosFicheros();
        }

        switch (Path.GetExtension(Ruta))
        {
            case "":
                AbrirFicheroEstiloPersonalizado();
                break;
            case ".pnp":
                AbrirProyectoPNP(Ruta);
                break;
            case ".pnps":
            case ".pnpa":
                AbrirFicheroEstilo(Ruta);
                break;
            case ".pnpt":
                Dialogos.DialogoAviso("Funcionalidad Obsoleta");
                return false;
        }

        return true;
    }

    /// <summary>
    /// Loads the default file of the first custom subgroup and, if that load was not cancelled,
    /// sets the project's group to Personalizado and reloads the configuration control with it.
    /// </summary>
    private void AbrirFicheroEstiloPersonalizado()
    {
        string Ruta = FuncionesGenerales.RutasEstilosDefecto(GruposConfiguracion.Personalizado, ComboboxItemSubGrupoConfiguracion.DevuelveFicheroConfiguracion(0));
        if (!AbrirFicheroEstilo(Ruta)) return;
        ModeloVista.ProyectoActual.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo = GruposConfiguracion.Personalizado;
        Control_ConfiguracionProyecto_Local.CargaProyecto(ModeloVista.ProyectoActual, this);
    }

    /// <summary>
    /// Returns false when the user cancels at the save prompt. Otherwise it empties the deck, loads
    /// the style into the model, pushes the result to the configuration control and its subgroup
    /// selector, updates the back-face control and refreshes the title.
    /// </summary>
    private bool AbrirFicheroEstilo(string cadena)
    {
        // A cancel at the save prompt keeps the current project, its deck and its style.
        if (NuevoToolStripMenuItem_ClickFunction()) return false;
        ModeloVista.ProyectoActual.ElMazo.QuitarTodasLasCartas();
        ModeloVista.AbrirFicheroEstilo(cadena);
        Control_ConfiguracionProyecto_Local.CargaProyecto(ModeloVista.ProyectoActual, this);
        Conector_ControlConfiguracion.Control_SelectorProyecto_local.CambiaIndiceSubgrpo(cadena);
        Control_ImagenTrasera_Local.ActualizaCartaTraseraIgual(ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual);
        Mostrar_TraseraIgual();
        ActualizaBarraNombrePrograma(false);
        return true;
    }

    /// <summary>
    /// Contains no await, so it completes synchronously. The loading flag stays set while the old
    /// project is cleared and the new panels are built, so ProyectoCambia calls made in that time,
    /// including those inside the clearing step, do nothing. Returns false when the file cannot be
    /// read or the user cancels at the save prompt.
    /// </summary>
    private async Task<bool> AbrirProyectoPNP(string cadena)
    {
        UI.EstaAbriendoProyecto = true;

        var (ErrorApertura, ProyectoLeido) = FicherosXML.AbrirXML_V2(cadena);
        if (ErrorApertura.HayError)
        {
            Dialogos.DialogoAviso(ErrorApertura.Message);
            UI.EstaAbriendoProyecto = false;
            return false;
        }

        // Clearing the current project runs only after the file has been read without error, so a
        // failed open leaves the current project as it was; a cancel at the save prompt also does.
        if (NuevoToolStripMenuItem_ClickFunction())
        {
            UI.EstaAbriendoProyecto = false;
            return false;
        }
        // The deck read from the file replaces the current project as a whole, and
        // VerificaNumeroImagenes runs on it before anything is shown.
        ModeloVista.ProyectoActual = ProyectoLeido;
        ModeloVista.ProyectoActual.ElMazo.VerificaNumeroImagenes();

        // Autosave reloads from the temporary file and non-.pnp paths are kept out of the recent
        // list, the last folder and the open-file path, so the path the user is working on is not
        // replaced.
        if (cadena != Ficheros.FicheroTemporal && Path.GetExtension(cadena) == ".pnp")
        {
            if (Ribbon_ControlComandos.AnadeUltimoFichero(cadena))
                Ribbon_ControlComandos.ActualizaGaleriaUltimosFicheros();

            ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(cadena) ?? string.Empty;
            ConfiguracionPrograma.FicheroPNPAbierto = cadena;
        }

        // The count comes from the array length before NumeroDeCartas is set to 0;
        // CrearPaneles_DesdeMazo loops over that original count while panels are created from the
        // cards.
        int NumeroCartasOriginal = ModeloVista.ProyectoActual.ElMazo.Cartas.Length;
        ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas = 0;
        Control_ConfiguracionProyecto_Local.CargaProyecto(ModeloVista.ProyectoActual, this);
        PanelImagenesPrincipal.PanelDoble = ModeloVista.ProyectoActual.Configuracion.PanelDoble;
        PanelImagenesPrincipal.ColorspaceProyectoLocal = ModeloVista.ProyectoActual.Configuracion.OtrosParametrosProyecto.Colorspace;

        var (HayErrores, MensajeErrores) = CrearPaneles_DesdeMazo(NumeroCartasOriginal);

        Control_ImagenTrasera_Local.ActualizaCartaTraseraIgual(ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual);
        Mostrar_TraseraIgual();
        ActualizaBarraNombrePrograma(false);

        // Missing images do not stop the load. Each one is listed in a single warning, and the
        // panels that could be built stay in place.
        if (HayErrores)
        {
            Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Imagen_no_encontrada"), MensajeErrores, this);
            UI.EstaAbriendoProyecto = false;
        }

        ProyectoCambia(false);
        UI.EstaAbriendoProyecto = false;
        return true;
    }

    /// <summary>
    /// Before writing, the project takes the configuration and back face shown in the controls and
    /// a deck rebuilt from the panels, so the file matches the screen. Saves to the temporary file
    /// leave the change flag and title as they were, so an autosave never counts as a user save.
    /// Returns whether Ribbon_ControlComandos.Guardar saved.
    /// </summary>
    public bool Guardar(string Fichero, bool PreguntarRuta)
    {
        ModeloVista.ProyectoActual.Copiar(Control_ConfiguracionProyecto_Local.Proyecto_Control_Configuracion);
        ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual.Copiar(Control_ImagenTrasera_Local.CaraTraseraIgual);
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();

        bool Guardado = Ribbon_ControlComandos.Guardar(Fichero, PreguntarRuta, ModeloVista.ProyectoActual);
        if (Guardado && Fichero != Ficheros.FicheroTemporal)
        {
            ModeloVista.ProyectoActual.ProyectoHaCambiado = false;
            ActualizaBarraNombrePrograma(false);
        }

        Ribbon_ControlComandos.ActualizaGaleriaUltimosFicheros();
        return Guardado;
    }

    /// <summary>
    /// Async void handler for a click in the recent-files gallery.
    /// </summary>
    private async void Notifica_OnClick_UltimoFichero(string Ruta)
    {
        await AbrirProyectoPNP(Ruta);
    }

    private void ShellMenuItem_File_GuardarComo_Click(object sender, RoutedEventArgs e)
    {
        // Passes the current path with PreguntarRuta true, while the plain save button passes
        // false.
        Guardar(ConfiguracionPrograma.FicheroPNPAbierto, true);
    }

    private void NuevoToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        NuevoToolStripMenuItem_ClickFunction();
    }

    private void AbrirToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        AbrirProyecto(string.Empty, true);
    }

    private void Boton_GuardarProyecto_Click(object sender, RoutedEventArgs e)
    {
        Guardar(ConfiguracionPrograma.FicheroPNPAbierto, false);
    }

    private void EmpacarProyecto_Click(object sender, RoutedEventArgs e)
    {
        // The deck is rebuilt from the panels first so the packing window sees the current cards.
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();
        new WindowComprimir(ModeloVista.ProyectoActual, this).ShowDialog();
    }

    /// <summary>
    /// For each card it restores Ruta from RutaOriginal when RutaOriginal is not empty, then builds
    /// its panel. Failures are collected rather than stopping the loop; failures on cards 2 and 5
    /// give "#2 msg" and "#5 msg", one per line. The bar runs from 0 to count-1 and is then reset
    /// to 0..100.
    /// </summary>
    private (bool, string) CrearPaneles_DesdeMazo(int NumeroCartasOriginal)
    {
        bool HayErrores = false;
        string MensajeErrores = string.Empty;
        Mazo MazoActual = ModeloVista.ProyectoActual.ElMazo;

        InicializaBarraProgreso(0, NumeroCartasOriginal);
        for (int i = 0; i < NumeroCartasOriginal; i++)
        {
            if (!string.IsNullOrEmpty(MazoActual.Cartas[i].CaraFrontal.RutaOriginal))
                MazoActual.Cartas[i].CaraFrontal.Ruta = MazoActual.Cartas[i].CaraFrontal.RutaOriginal;

            if (!string.IsNullOrEmpty(MazoActual.Cartas[i].CaraTrasera.RutaOriginal))
                MazoActual.Cartas[i].CaraTrasera.Ruta = MazoActual.Cartas[i].CaraTrasera.RutaOriginal;

            var Resultado = PanelImagenesPrincipal.CrearPanelImagen_WPF(MazoActual.Cartas[i]);
            if (Resultado.HayError)
            {
                HayErrores = true;
                MensajeErrores = MensajeErrores + "#" + i.ToString() + " " + Resultado.Message + Environment.NewLine;
            }

            BarraProgreso.Value = i;
            FuncionesGenerales_Programa.AllowUIToUpdate();
            FuncionesGenerales.LimpiarGC(i);
        }

        InicializaBarraProgreso(0, 100);
        return (HayErrores, MensajeErrores);
    }

    /// <summary>
    /// Returns true when the pending action must be cancelled. An unchanged project returns false
    /// at once; No returns false and the changes are dropped.
    /// </summary>
    private bool ComprobarSiHaCambiado()
    {
        if (!ModeloVista.ProyectoActual.ProyectoHaCambiado) return false;

        MessageBoxResult Respuesta = Dialogos.DialogoSinoCancelar(FuncionesGenerales.DevuelveCadenaRecurso("proyecto_ha_cambiado"));
        if (Respuesta == MessageBoxResult.Cancel) return true;
        // Yes saves first; if the save fails or is cancelled, this returns true, so the action
        // is cancelled.
        if (Respuesta == MessageBoxResult.Yes) return !Guardar(string.Empty, false);
        return false;
    }

    #endregion

    #region MENU DESARROLLADOR

    private void ShellMenuBarItem_Desarrollador_VerVariables_Click(object sender, EventArgs e)
    {
        // The deck is rebuilt from the panels so the viewer shows the current state along with the
        // undo stack.
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();

        new Window_VerMazo(ModeloVista.ProyectoActual, PilaOperacionesLocal, this).Show();
    }

    #endregion

    #endregion

    #region EVENTOS DEL FORMULARIO Y PROGRAMA

    /// <summary>
    /// Order matters: initialisation creates the models that the panel, the texts, the back-face
    /// display and the title all read.
    /// </summary>
    private void Window_OnLoad(object sender, RoutedEventArgs e)
    {
        PostInicializaVentana();
        PanelImagenesPrincipal.OnLoad();
        LocalizaControles();
        Mostrar_TraseraIgual();
        ActualizaBarraNombrePrograma(true);
    }

    /// <summary>
    /// Closing goes ahead only when ComprobarSiHaCambiado does not cancel. Then the commands
    /// control gets its closing call and the whole application shuts down.
    /// </summary>
    private void Window_OnClosing(object? sender, CancelEventArgs e)
    {
        // The open-file path is cleared first, so a Yes at the prompt saves through Guardar with
        // no current path. A cancel gives the project its path back.
        string FicheroAbierto = ConfiguracionPrograma.FicheroPNPAbierto;
        ConfiguracionPrograma.FicheroPNPAbierto = string.Empty;
        if (!ComprobarSiHaCambiado())
        {
            Ribbon_ControlComandos.CierraPrograma();
            Application.Current.Shutdown();
        }
        else
        {
            ConfiguracionPrograma.FicheroPNPAbierto = FicheroAbierto;
            e.Cancel = true;
        }
    }

    /// <summary>
    /// A non-empty command-line argument takes precedence over the start-up project.
    /// </summary>
    private async void Window_OnContentRendered(object? sender, EventArgs e)
    {
        if (ConfiguracionPrograma.Argumentos != null && ConfiguracionPrograma.Argumentos != string.Empty)
        {
            await Window_OnContentRendered_CargarProyectoArgumentos();
        }
        else
        {
            await Window_OnContentRendered_CargarProyectoInicial();
        }
    }

    private async Task Window_OnContentRendered_CargarProyectoInicial()
    {
        // Opens whatever path ProgramaMalCerrado returns, then sets the last folder to the
        // program's folder, replacing the folder the open may have just stored.
        await AbrirProyectoPNP(Ribbon_ControlComandos.ProgramaMalCerrado());
        ConfiguracionPrograma.UltimaCarpeta = ConfiguracionPrograma.RutaPrograma;
    }

    /// <summary>
    /// Marks the project as having input parameters and sets the image folder to the argument's
    /// directory before opening. The open passes EsUltimoFichero true, so any recent-list entry
    /// comes from AbrirProyectoPNP.
    /// </summary>
    private async Task Window_OnContentRendered_CargarProyectoArgumentos()
    {
        ModeloVista.ProyectoActual.Configuracion.ParametrosDeEntradaProyecto.Hay = true;
        ConfiguracionPrograma.FicheroPNPAbierto = ConfiguracionPrograma.Argumentos;
        ModeloVista.ProyectoActual.Configuracion.ParametrosDeEntradaProyecto.CarpetaImagenes = Path.GetDirectoryName(ConfiguracionPrograma.Argumentos) ?? "";
        AbrirProyecto(ConfiguracionPrograma.Argumentos, true);
    }

    private void ActualizaBarraNombrePrograma(bool EsInicial) =>
        this.Title = ModeloVista.ActualizaBarraNombrePrograma(EsInicial);

    // TECLAS ACCIÓN RÁPIDA
    private void CrearAccesoDirecto(ListadoAccesosDirectos acceso, ExecutedRoutedEventHandler handler, ModifierKeys modifier = ModifierKeys.Control)
    {
        Key key = DevuelveTeclaAccesoDirecto(acceso);
        RoutedCommand routedCommand = new RoutedCommand();
        routedCommand.InputGestures.Add(new KeyGesture(key, modifier));
        this.CommandBindings.Add(new CommandBinding(routedCommand, handler));
    }

    private void CrearAccesosDirectos()
    {
        CrearAccesoDirecto(ListadoAccesosDirectos.AnadirImagenNormal, AnadirImagenNormalAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.AnadirImagenVacia, AnadirImagenVaciaAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.CreaPDF, CreaPDFAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.LimpiarProyecto, LimpiarProyectoAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.Guardar, ConfiguracionGuardarAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.Abrir, ConfiguracionAbrirAccesoDirecto);
        CrearAccesoDirecto(ListadoAccesosDirectos.Deseleccionar, ConfiguracionDeseleccionarAccesoDirecto);
    }

    public void AnadirImagenNormalAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        PanelImagenesPrincipal.AnadirImagenNormal(-1);
    }

    public void AnadirImagenVaciaAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        PanelImagenesPrincipal.Subir_Imagen_Vacia(-1);
    }

    public void CreaPDFAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        BotonCrearFicheroSalida(false);
    }

    public void LimpiarProyectoAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        NuevoToolStripMenuItem_ClickFunction();
    }

    public void ConfiguracionGuardarAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        // Reuses the save button's handler with a fresh RoutedEventArgs.
        Boton_GuardarProyecto_Click(sender, new RoutedEventArgs());
    }

    public void ConfiguracionAbrirAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        AbrirProyecto(string.Empty, true);
    }

    private void ConfiguracionDeseleccionarAccesoDirecto(object sender, ExecutedRoutedEventArgs e)
    {
        PanelImagenesPrincipal.BorrarSeleccion();
    }

    #endregion

    #region EVENTOS FUNCIONALIDAD

    /// <summary>
    /// Runs after Conector_ControlConfiguracion is assigned and after the undo stack exists,
    /// because the handlers wired here use both.
    /// </summary>
    private void PostInicializaVentana_AsignaEventos()
    {
        EventosVentana();
        Eventos_ControlConfiguracion();
        Eventos_PanelImagenesPrincipal();
        Eventos_Control_ImagenTrasera();
        Eventos_Control_Imagenes();
        Eventos_Control_AccionesSobreImagenes();
        Eventos_Control_AccionesEliminar();
        Eventos_CrearPrevisualizar();
        Eventos_Control_Herramientas();
        Eventos_ControlComandos();
        Eventos_RibbonQuickAccessToolBar();
    }

    private void EventosVentana()
    {
        // PreviewMouseWheel is a tunnelling event, so the window sees the wheel before any
        // scrolling child control does.
        KeyDown += PulsarTecla;
        PreviewMouseWheel += ScrollViewer_MouseWheel;
        Control_Slider_Local.NotificaCambioValor += Slider_Zoom_ValueChanged;
    }

    private void Eventos_RibbonQuickAccessToolBar()
    {
        Control_RibbonQuickAccessToolBar_Local.QATButton_Preview.Click += Boton_Crear_pdf_preview_Click;
        Control_RibbonQuickAccessToolBar_Local.QATButton_Crear.Click += Boton_CrearPDF_V2_Click;
        Control_RibbonQuickAccessToolBar_Local.QATButton_Abrir.Click += AbrirToolStripMenuItem_Click;
        Control_RibbonQuickAccessToolBar_Local.QATButton_Guardar.Click += Boton_GuardarProyecto_Click;
        Control_RibbonQuickAccessToolBar_Local.QATButton_Undo.Click += QATButton_Undo_Click;
    }

    // ACCIONES GENERALES
    private void PulsarTecla(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Delete:
                PanelImagenesPrincipal.BorrarPaneles();
                break;
            case Key.Z:
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    PilaOperacionesLocal.Deshacer();
                }

                break;
        }
    }

    private void Slider_Zoom_ValueChanged(double e)
    {
        PanelImagenesPrincipal.Slider_Zoom_ValueChanged(e);
    }

    // Pulsar Scroll
    private void ScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))) return;
        Control_Slider_Local.CambiaValor(e.Delta);

    }

    private void QATButton_Undo_Click(object sender, RoutedEventArgs e)
    {
        PilaOperacionesLocal.Deshacer();
    }

    #endregion




    #region EVENTOS CONTROL CONFIGURACION

    private void Eventos_ControlConfiguracion()
    {
        Conector_ControlConfiguracion.NotificaCambioTipoPanel += CambioTipoPanel;
        Conector_ControlConfiguracion.NotificaCambioTrasera += CambioTipoTrasera;
        Conector_ControlConfiguracion.NotificaCambioConfiguracion += CambioConfiguracion;
        Conector_ControlConfiguracion.Func_PideDatosEstadisticos += DevuelveDatosEstadisticos;
        // Lets the configuration control ask whether a project is loading before it acts.
        Conector_ControlConfiguracion.Func_EstaCargadoProyecto += DevuelveEstaCargandoProyecto;
    
        Control_ConfiguracionProyecto_Local.Form_Setup_Boton_SalvarEstilo.Click += Form_Setup_Boton_SalvarEstilo_Click;
    }

    /// <summary>
    /// Marks the project changed before asking anything. With an empty deck no question is asked,
    /// CambioCorrecto stays false and no rebuild happens. Otherwise a cancelled question dialog
    /// leaves the panels as they were, even though PanelDoble has already been applied to the panel
    /// view.
    /// </summary>
    private void CambioTipoPanel(bool A, bool VieneTraseraIgual)
    {
        PanelImagenesPrincipal.BorrarSeleccion();
       
        ProyectoCambia(true);

        ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual.Copiar(Control_ImagenTrasera_Local.CaraTraseraIgual);

        PanelImagenesPrincipal.PanelDoble = ModeloVista.ProyectoActual.Configuracion.PanelDoble;
        Mostrar_TraseraIgual();

        bool CambioCorrecto = false;
        var sel = OpcionesSalidaCambioCara.frontales;
        // The deck is rebuilt from the panels so the card count checked below is the on-screen
        // one.
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();

        if (ModeloVista.ProyectoActual.ElMazo.Cartas.Length > 0)
        {
            Window_PreguntarCambioCara x = new Window_PreguntarCambioCara(ModeloVista.ProyectoActual.Configuracion.PanelDoble, this);
            x.ShowDialog();

            sel = x.OpcionSalida;
            CambioCorrecto = x.BienCerrada;
        }
        
        if (!CambioCorrecto) return;

        Post_CambioTipoPanel(sel, VieneTraseraIgual, false);
    }

    /// <summary>
    /// Records the change on the undo stack, then converts the deck to the new layout and rebuilds
    /// every panel from it. The loading flag is set throughout, so panel events that call
    /// ProyectoCambia are ignored until the final explicit call marks the project changed and
    /// autosaves.
    /// </summary>
    private void Post_CambioTipoPanel(OpcionesSalidaCambioCara opcion, bool VieneTraseraIgual, bool VienedeUndo)
    {
        UI.EstaAbriendoProyecto = true;

        // The command stores DisposicionVieja (the configuration in place before the last change)
        // and the deck as it stands before this rebuild.
        ArgumentosCambioPanel ParametrosEntrada = new ArgumentosCambioPanel(opcion, DisposicionVieja, ModeloVista.ProyectoActual.ElMazo, VieneTraseraIgual);

        PilaOperacionesLocal.Push(new ClasesGlobalesPNPTool.PilaOperaciones.Comandos(ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.CambioTipoPanel, ParametrosEntrada));

        Mazo NuevoMazo = new Mazo();
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();

        // The target layout is read from the configuration that is already set: double panels call
        // ConvertirAPanelDoble with the white-card colour and the shared back face, and single
        // panels call ConvertirAPanelSimple.
        if (ModeloVista.ProyectoActual.Configuracion.PanelDoble)
        {
            NuevoMazo.ConvertirAPanelDoble(opcion, ModeloVista.ProyectoActual.ElMazo, Ribbon_Control_Imagenes.ControlImagenBlanca.Color_Carta_Blanca, VieneTraseraIgual, ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual, ModeloVista.ProyectoActual.Configuracion.CaraBlanca,VienedeUndo);
        }
        else
        {
            NuevoMazo.ConvertirAPanelSimple(opcion, ModeloVista.ProyectoActual.ElMazo, ModeloVista.ProyectoActual.Configuracion.CaraBlanca, VieneTraseraIgual,VienedeUndo);
        }
            
        PanelImagenesPrincipal.BorrarTodo();
        ModeloVista.ProyectoActual.ElMazo.QuitarTodasLasCartas();
        ModeloVista.ProyectoActual.ElMazo = NuevoMazo;
        // The counter is zeroed before the panels are created from the converted cards.
        ModeloVista.ProyectoActual.ElMazo.NumeroDeCartas = 0;

        InicializaBarraProgreso(0, ModeloVista.ProyectoActual.ElMazo.Cartas.Length);
        for (int i = 0; i < ModeloVista.ProyectoActual.ElMazo.Cartas.Length; i++)
        {
            PanelImagenesPrincipal.CrearPanelImagen_WPF(ModeloVista.ProyectoActual.ElMazo.Cartas[i]);

            BarraProgreso.Value += 1;
            FuncionesGenerales_Programa.AllowUIToUpdate();
        }

        PanelImagenesPrincipal.RefrescaTodosLosPaneles();
        InicializaBarraProgreso(0, 100);

        UI.EstaAbriendoProyecto = false;
        ProyectoCambia(true);
    }

    /// <summary>
    /// Reports a change in the back-face option from the configuration control as a project change.
    /// </summary>
    private void CambioTipoTrasera(bool HayCambio)
    {
        ProyectoCambia(HayCambio);
    }

    /// <summary>
    /// Enables per-card colour for a face only when that face paints a background of type
    /// ColorUnico. The old configuration is copied into DisposicionVieja before the new one
    /// overwrites it, so undo can get it back.
    /// </summary>
    private void CambioConfiguracion(ConfiguracionProyectoVActual NuevaConfiguracion)
    {
        TiposFondoCarta Fondo = NuevaConfiguracion.ConfiguracionCaraFrontal.Efecto_FondoCarta;
        TiposFondoCarta Tra = NuevaConfiguracion.ConfiguracionCaraTrasera.Efecto_FondoCarta;
        // The per-card colour option is enabled per face only when background painting is on and
        // each card carries its own colour (ColorUnico), which is when the PDF reads it.
        bool ponerFrontal = ((NuevaConfiguracion.ConfiguracionCaraFrontal.PintarFondo && Fondo == TiposFondoCarta.ColorUnico));
        bool ponerTra = ((NuevaConfiguracion.ConfiguracionCaraTrasera.PintarFondo && Tra == TiposFondoCarta.ColorUnico));

        DisposicionVieja.Copiar(ModeloVista.ProyectoActual.Configuracion);
        ModeloVista.ProyectoActual.Configuracion.Copiar(NuevaConfiguracion);
        PanelImagenesPrincipal.ColorspaceProyectoLocal = NuevaConfiguracion.OtrosParametrosProyecto.Colorspace;

        Mostrar_TraseraIgual();
        PanelImagenesPrincipal.HabilitarCambioColorEnCaras(ponerFrontal, ponerTra);
        ProyectoCambia(true);
    }

    /// <summary>
    /// Rebuilds the deck from the panels as a side effect, then computes the statistics for that
    /// deck and the project's back-face mode.
    /// </summary>
    public DatosEstadisticos DevuelveDatosEstadisticos()
    {
        DatosEstadisticos RetVal = new ClasesGlobalesPNPTool.Tipos.DatosEstadisticos();
        
        ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();
        RetVal.ActualizaDatosEstadisticos(ModeloVista.ProyectoActual.ElMazo, ModeloVista.ProyectoActual.Configuracion.DisposicionImpresionProyecto.ImagenTrasera);

        return RetVal;
    }
    
    public bool DevuelveEstaCargandoProyecto()
    {
        return UI.EstaAbriendoProyecto;
    }

    /// <summary>
    /// Saves the style from the control's configuration, not from the model's.
    /// </summary>
    private void Form_Setup_Boton_SalvarEstilo_Click(object? sender, RoutedEventArgs e)
    {
        // The ribbon control holds the settings as shown; the model's paper may be turned for output.
        Form_Principal_Modelo_Local.Form_Setup_Boton_SalvarEstilo_Click_Modelo(Control_ConfiguracionProyecto_Local.Proyecto_Control_Configuracion.Configuracion);
    }

    #endregion

    #region EVENTOS PANEL PRINCIPAL IMAGENES Y ACCIONES SOBRE IMAGENES

    private void Eventos_Control_AccionesEliminar()
    {
        Ribbon_Control_AccionesEliminar.Form_Principal_Boton_Eliminar.Click += BotonBorrar_Click;
        Ribbon_Control_AccionesEliminar.Form_Principal_Boton_BorrarSeleccion.Click += Form_Principal_Boton_BorrarSeleccion_Click;
        Ribbon_Control_AccionesEliminar.Form_Principal_Boton_SeleccionarTodos.Click += SeleccionarTodoToolStripMenuItem_Click;
    }

    private void BotonBorrar_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.BorrarPaneles();
    }

    private void SeleccionarTodoToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.SeleccionarTodo();
    }

    private void Form_Principal_Boton_BorrarSeleccion_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.BorrarSeleccion();
    }

    private void Eventos_Control_AccionesSobreImagenes()
    {
        Ribbon_Control_AccionesSobreImagenes.Form_Principal_Boton_CambiarImagenes_Frontales.Click += Form_Principal_Boton_AnadirImagenEnBloque_Click;
        Ribbon_Control_AccionesSobreImagenes.Form_Principal_Boton_CambiarImagenes_Traseras.Click += Form_Principal_Boton_AnadirImagenEnBloque_Click;
        Ribbon_Control_AccionesSobreImagenes.Form_Principal_Boton_IntercambiarImagenes.Click += Form_Principal_Boton_IntercambiarImagenes_Click;
        Ribbon_Control_AccionesSobreImagenes.Form_Principal_Boton_RefreshPanels.Click += Panel_Imagenes_RefreshAll_Click;
    }

    /// <summary>
    /// The face comes from the sender's Name: the front-images button gives Frontal and any other
    /// sender gives Trasera. A false first item from the model means the user cancelled, so no
    /// images are changed.
    /// </summary>
    private void Form_Principal_Boton_AnadirImagenEnBloque_Click(object sender, RoutedEventArgs e)
    {
        var cadena = Form_Principal_Modelo_Local.Boton_AnadirImagenEnBloque_Click(((Button)sender).Name == Ribbon_Control_AccionesSobreImagenes.Form_Principal_Boton_CambiarImagenes_Frontales.Name ? CaraDeCarta.EnumTipoCara.Frontal : CaraDeCarta.EnumTipoCara.Trasera,
            PanelImagenesPrincipal.ElementosTotales, 
            PanelImagenesPrincipal.ContadorCarasSeleccionadas, 
            this);
        
        var bol = cadena.Item1;
        var XNumeroElementos = cadena.Item2;
        var XNumeroSeleccionados = cadena.Item3;
        var XCara =cadena.Item4;
        if (!bol)
            return;
        
        PanelImagenesPrincipal.AnadirImagenEnBloque_Click(XCara, XNumeroElementos, XNumeroSeleccionados);
    }

    private void Form_Principal_Boton_IntercambiarImagenes_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.IntercambiarImagenes();
    }

    private void Panel_Imagenes_RefreshAll_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.RefrescaTodosLosPaneles();
    }

    #endregion

    #region EVENTOS CONTROL HERRAMIENTAS

    private void Eventos_Control_Herramientas()
    {
        Ribbon_Control_Herramientas.ShellMenuBarItem_Herramientas_Extraer.Click += ExtraeImagenesDeUnPDFToolStripMenuItem_Click;
        Ribbon_Control_Herramientas.ShellMenuBarItem_Herramientas_ProcesarCarpeta.Click += ProcesarCarpetaToolStripMenuItem_Click;
        // Assigned with =, so it replaces any handler set before rather than adding one.
        Ribbon_Control_Herramientas.NotificaResultado = HayImportacionPDFCartas;
    }

    //Importar imágenes desde un PDF
    private void ExtraeImagenesDeUnPDFToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        var cadena = ModeloVistaLocal.ExtraeImagenesDeUnPDFToolStripMenuItem_Click_Modelo(this);
        var bol = cadena.Item1;
        var Ficheros = cadena.Item2;
        
        if (!bol)
            return;

        

        for (int i = 0; i < Ficheros.Length; i++)
        {
            ModeloVista.ProyectoActual.ElMazo.AnadirCartaAMazo(Ficheros[i], ImagenesGeneral.TiposImagenes.normal);
            // The imported card is the last one added to the deck.
            PanelImagenesPrincipal.CrearPanelImagen_WPF(ModeloVista.ProyectoActual.ElMazo.Cartas[^1]);
            FuncionesGenerales_Programa.AllowUIToUpdate();
        }

        ProyectoCambia(true);
    }

    private void HayImportacionPDFCartas(string Ruta)
    {
        // Opens the path reported by the tools control, with EsUltimoFichero true.
        AbrirProyecto(Ruta, true);
    }

    //Opciones avanzadas
    private void ProcesarCarpetaToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        // The ribbon configuration, with the paper turned if it is landscape, is put into the
        // project before folder processing reads it.
        PreparaConfiguracionSalida();
        Form_Principal_Modelo_Local.ProcesarCarpeta(ModeloVista.ProyectoActual, this);
    }

    #endregion

    #region EVENTOS CONTROL IMÁGENES

    private void Eventos_Control_Imagenes()
    {
        Ribbon_Control_Imagenes.ControlImagenBlanca.Form_Principal_Boton_AnadirImagenBlanca.Click += ImagenesBlancasToolStripMenuItem_Click;
        Ribbon_Control_Imagenes.Form_Principal_Boton_AnadirImagen.Click += ImagenesToolStripMenuItem_Click;
        Ribbon_Control_Imagenes.Form_Principal_Boton_AnadirImagenVacia.Click += ImagenesVaciasToolStripMenuItem_Click;
    }

    private void ImagenesToolStripMenuItem_Click(object sender, RoutedEventArgs e)
    {
        PanelImagenesPrincipal.AnadirImagenNormal(-1);
    }

    private void ImagenesVaciasToolStripMenuItem_Click(object sender, EventArgs e)
    {
        PanelImagenesPrincipal.Subir_Imagen_Vacia(-1);
    }

    private void ImagenesBlancasToolStripMenuItem_Click(object sender, EventArgs e)
    {
        PanelImagenesPrincipal.Subir_Imagenes_Blanca(-1);
    }

    #endregion

    #region EVENTOS CONTROL TRASERAS

    private void Eventos_Control_ImagenTrasera()
    {
        Control_ImagenTrasera_Local.NotificaCambioTrasera += CambioTipoTrasera;
        Control_ImagenTrasera_Local.NotificaCambioTamanoControl += CambioTamanoControlTrasera;
    }

    /// <summary>
    /// Stores the chosen back-face mode and updates its display without marking the project
    /// changed.
    /// </summary>
    private void CambioTipoTrasera(ImagenesTraseras TraseraEntrada)
    {
        
        ModeloVista.ProyectoActual.Configuracion.DisposicionImpresionProyecto.ImagenTrasera = TraseraEntrada;
        Mostrar_TraseraIgual();
    }

    private void CambioTamanoControlTrasera(double Valor)
    {
        ColumnaTrasera.Width = new System.Windows.GridLength(Valor);
    }
    
    /// <summary>
    /// The back-face control is shown only in TraseraIgual mode. The image-action buttons get null
    /// for their first setting and this mode for the second, while ActualizaContadorCartasCopias
    /// passes explicit values.
    /// </summary>
    private void Mostrar_TraseraIgual()
    {
        bool A = ModeloVista.ProyectoActual.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual;
        Control_ImagenTrasera_Local.MuestraControl(A);
        Ribbon_Control_AccionesSobreImagenes.ActivaIntercambia_CambiarImagenes(null, A);
    }

    #endregion

    #region EVENTOS DE CONTROL DE IMPRIMIR Y CREAR FICHERO

    private void Eventos_CrearPrevisualizar()
    {
        // Both create/preview controls get the same three handlers, so either one behaves the
        // same.
        Control_CrearPrevisualizar_Local.Form_Principal_Boton_Fenlarix.Click += Boton_Fenlarix_Click;
        Control_CrearPrevisualizar_Local.Form_Principal_Boton_Preview.Click += Boton_Crear_pdf_preview_Click;
        Control_CrearPrevisualizar_Local.Form_Principal_Boton_CrearFichero.Click += Boton_CrearPDF_V2_Click;
        Control_CrearPrevisualizar_Local2.Form_Principal_Boton_Fenlarix.Click += Boton_Fenlarix_Click;
        Control_CrearPrevisualizar_Local2.Form_Principal_Boton_Preview.Click += Boton_Crear_pdf_preview_Click;
        Control_CrearPrevisualizar_Local2.Form_Principal_Boton_CrearFichero.Click += Boton_CrearPDF_V2_Click;
    }

    private void Boton_Fenlarix_Click(object sender, RoutedEventArgs e)
    {
        FuncionesGenerales.AbreWebFenlarix(1);
    }

    private void Boton_Crear_pdf_preview_Click(object sender, RoutedEventArgs e)
    {
        BotonCrearFicheroSalida(true);
    }

    private void Boton_CrearPDF_V2_Click(object sender, EventArgs e)
    {
        BotonCrearFicheroSalida(false);
    }

    /// <summary>
    /// The configuration is prepared even when generation is then refused. The deck is rebuilt from
    /// the panels only after the checks pass, just before the model generates the preview or the
    /// file.
    /// </summary>
    private void BotonCrearFicheroSalida(bool preview)
    {
        FuncionesGenerales.LogEnter();
        PreparaConfiguracionSalida();

        if (SePuedeGenerarFicheroSalida())
        {
            ModeloVista.ProyectoActual.ElMazo = PanelImagenesPrincipal.GenerarMazoDesdePaneles();
            ModeloVistaLocal.BotonCrearFicheroSalida(preview, this, ModeloVista.ProyectoActual);
        }

        FuncionesGenerales.LogExit();
    }

    /// <summary>
    /// Pasa al proyecto la configuración de la cinta y gira el papel horizontal; la usan el PDF y procesar carpeta.
    /// </summary>
    private void PreparaConfiguracionSalida()
    {
        ModeloVista.ProyectoActual.Configuracion.Copiar(Control_ConfiguracionProyecto_Local.Proyecto_Control_Configuracion.Configuracion);
        ModeloVista.ProyectoActual.Configuracion.CaraTraseraIgual.Copiar(Control_ImagenTrasera_Local.CaraTraseraIgual);

        Papel PapelActual = ModeloVista.ProyectoActual.Configuracion.DisposicionImpresionProyecto.Papel;
        // Landscape paper has its width and height swapped: a 210 x 297 sheet becomes X = 297, Y =
        // 210 for the output.
        if (PapelActual.Horizontal)
        {
            (PapelActual.Tamano.Y, PapelActual.Tamano.X) = (PapelActual.Tamano.X, PapelActual.Tamano.Y);
        }
    }

    /// <summary>
    /// Refuses while a project is loading, with a warning, and otherwise returns the opposite of
    /// the model's error flag, showing its message as an error. Both outcomes are written to the
    /// log.
    /// </summary>
    private bool SePuedeGenerarFicheroSalida()
    {
        FuncionesGenerales.LogEnter();
        string SalidaLog = "";
        
        if (UI.EstaAbriendoProyecto)
        {
            SalidaLog = FuncionesGenerales.DevuelveCadenaRecurso("Espera_Cargar_Proyecto");
            Dialogos.DialogoAviso(SalidaLog);
            FuncionesGenerales.LogExit(SalidaLog);
            return false;
        }

        var cadena=Form_Principal_Modelo_Local.SePuedeGenerarFichero(ModeloVista, Control_ConfiguracionProyecto_Local.Control_SelectorProyecto_local.RutaFicheroXML);
        if (cadena.HayError)
        {
            SalidaLog = cadena.Message;
            Dialogos.DialogoError(cadena.Message);
        }

        FuncionesGenerales.LogExit(SalidaLog);
        return !cadena.HayError;
    }

    #endregion

    #region EVENTOS PANEL PRINCIPAL DE IMÁGENES

    private void Eventos_PanelImagenesPrincipal()
    {
        // ProyectoCambia is the panel's route for changes, and EnviaComando is its route for undo
        // commands.
        PanelImagenesPrincipal.NotificaCambioCartasCopias += ActualizaContadorCartasCopias;
        PanelImagenesPrincipal.ProyectoCambia += ProyectoCambia;
        PanelImagenesPrincipal.ActivaIntercambia += Ribbon_Control_AccionesSobreImagenes.ActivaIntercambia;
        PanelImagenesPrincipal.EnviaComando += RecibeComandoPila;
        PanelImagenesPrincipal.ActualizaBarraProgreso += ActualizaBarraProgresoDesdeFuera;
    }

    /// <summary>
    /// Shows the same text as LocalizaControles, but with the count the panel passes. With no
    /// panels both image-action settings are off; otherwise the first is on and the second is true
    /// for double panels and null for single ones.
    /// </summary>
    private void ActualizaContadorCartasCopias(int NumeroDeCartas)
    {
        Label_cuantas_imagenes.Content = FuncionesGenerales.DevuelveCadenaRecurso("Imagen") + ":" + PanelImagenesPrincipal.ElementosTotales.ToString() + " / " + FuncionesGenerales.DevuelveCadenaRecurso("Cartas") + ":" + NumeroDeCartas.ToString();
        if (PanelImagenesPrincipal.ElementosTotales == 0)
            Ribbon_Control_AccionesSobreImagenes.ActivaIntercambia_CambiarImagenes(false, false);
        else
            Ribbon_Control_AccionesSobreImagenes.ActivaIntercambia_CambiarImagenes(true, ModeloVista.ProyectoActual.Configuracion.PanelDoble ? true: null);
    }

    private void ProyectoCambia(bool cambia)
    {
        ProyectoCambia(cambia, string.Empty);
    }

    /// <summary>
    /// Ignored while loading. A non-empty NuevaRuta is opened first, with EsUltimoFichero false, so
    /// a ".pnp" path goes into the recent list. A true value updates the title and saves the whole
    /// project to the temporary file; that save rebuilds the deck from the panels on every change.
    /// </summary>
    private void ProyectoCambia(bool cambia, string NuevaRuta)
    {
        if (DevuelveEstaCargandoProyecto()) return;

        if (NuevaRuta != string.Empty)
        {
            AbrirProyecto(NuevaRuta, false);
        }

        ModeloVista.ProyectoActual.ProyectoHaCambiado = cambia;
        if (cambia)
        {
            ActualizaBarraNombrePrograma(true);
            Guardar(Ficheros.FicheroTemporal, false);
        }
    }
    
    #endregion

    private void RecibeComandoPila(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        // Pushes the panel's command as received; the panel builds the arguments its own undo
        // handler reads.
        PilaOperacionesLocal.Push(ComandoEntrada);
    }

    #region FUNCIONES COMPARTIDAS

    /// <summary>
    /// Seven command kinds can be undone: six go straight to the panel, while panel-type changes
    /// also restore the configuration here.
    /// </summary>
    private void InicializaUndos()
    {
        _undoActions = new Dictionary<ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos, Action<ClasesGlobalesPNPTool.PilaOperaciones.Comandos>>
        {
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.Subir_imagenes_WPF, Subir_imagenes_WPF_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.PanelCarta_Drop_arrastrar, PanelCarta_Drop_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.Del_Panel, EliminaPanel_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.CambiarCopias, ContextMenuCambiarCopia_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.CambiarCara, PanelCarta_WPF_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.RotarCara, PanelCarta_WPF_Rotacion_Undo },
            { ClasesGlobalesPNPTool.PilaOperaciones.Comandos.ListadoComandos.CambioTipoPanel, CambioTipoPanel_Undo }
        };

        ResetPilaOperaciones();
    }

    private void ResetPilaOperaciones()
    {
        // The old stack is dropped together with its subscription; only the new instance reports
        // to DeshacerAcciones.
        PilaOperacionesLocal = new PilaOperaciones();
        PilaOperacionesLocal.NotificaComandoUndo += DeshacerAcciones;
    }

    private void DeshacerAcciones(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        // BloquearActualizar is set for the whole time the handler runs and is cleared afterwards,
        // even when no handler matches.
        PilaOperacionesLocal.BloquearActualizar = true;
        if (_undoActions.TryGetValue(ComandoEntrada.Comando, out var action))
        {
            action(ComandoEntrada);
        }
        PilaOperacionesLocal.BloquearActualizar = false;
    }

    private void PanelCarta_WPF_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelCarta_WPF_CambiarImagen_Undo(ComandoEntrada);
    }

    private void ContextMenuCambiarCopia_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.ContextMenuCambiarCopia_Undo(ComandoEntrada);
    }


    private void PanelCarta_WPF_CambiarImagen_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.PanelCarta_WPF_CambiarImagen_Undo(ComandoEntrada);
    }

    private void Subir_imagenes_WPF_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.Subir_imagenes_WPF_Undo(ComandoEntrada);
    }

    private void EliminaPanel_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.EliminaPanel_Undo(ComandoEntrada);
    }

    private void PanelCarta_WPF_Rotacion_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.PanelCarta_WPF_Rotacion_Undo(ComandoEntrada);
    }

    private void PanelCarta_Drop_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        PanelImagenesPrincipal.PanelCarta_Drop_Undo(ComandoEntrada);
    }

    /// <summary>
    /// Undoes a panel-type change: it flips PanelDoble, lets the panel undo, restores the saved
    /// configuration into the model and the configuration control, and then rebuilds the deck with
    /// the saved option through Post_CambioTipoPanel. VienedeUndo is true so the conversion knows
    /// where the call comes from. That rebuild also pushes a new command onto the stack.
    /// </summary>
    private void CambioTipoPanel_Undo(ClasesGlobalesPNPTool.PilaOperaciones.Comandos ComandoEntrada)
    {
        var Argumentos = (ArgumentosCambioPanel)ComandoEntrada.Argumentos;
        
       //Datos guardados en el comando, nuevamente en formato panel varias cartas
        ModeloVista.ProyectoActual.Configuracion.PanelDoble = !Argumentos.Configuracion.PanelDoble;
        PilaOperacionesLocal.BloquearActualizar = true;
        
        PanelImagenesPrincipal.CambioTipoPanel_Undo(ComandoEntrada);
        //Recuperamos la trasera original
        bool VieneTraseraIgual = Argumentos.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual; 
        
        // Vueve a la configuración antes del cambio
        ModeloVista.ProyectoActual.Configuracion.Copiar(Argumentos.Configuracion);
        Control_ConfiguracionProyecto_Local.CargaProyecto(ModeloVista.ProyectoActual, this);
        
        Post_CambioTipoPanel(Argumentos.Opcion, VieneTraseraIgual, true);
        PilaOperacionesLocal.BloquearActualizar = false;
    }

    #endregion
}
