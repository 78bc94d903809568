/*
 * Ribbon control that keeps its own copy of a project's configuration and lets the user edit parts
 * of it through modal setup dialogs: layout, front and back faces, header and footer with
 * watermark, other parameters and books. The host sets the public delegates and then calls
 * CargaProyecto, which fills the local project, passes the group to the project selector and
 * stores the owner window. Changes made in the selector arrive in CambioTipoProyecto, which may
 * load a style file or an advanced template. Each button handler first asks the host whether a
 * load is still running, then opens its dialog. On a correct close it compares the dialog's result
 * with the current values before copying them in, so that a manual difference moves the selector
 * to the personalizado group. Most accepted edits push the whole configuration out through
 * NotificaCambioConfiguracion and report panel and back-image changes separately.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImagenesTraseras = ClasesGlobalesPNPTool.Tipos.TiposGenerales.ImagenesTraseras;

using PNPTool.Models;
using PNPTool.Ventanas_WPF.Configuracion;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls.Ribbon
{
    /// <summary>
    /// Lógica de interacción para Control_ConfiguracionProyecto.xaml
    /// </summary>
    public partial class Control_ConfiguracionProyecto : UserControl
    {
        #region Propiedades y Campos

#nullable disable
        /// <summary>
        /// The control's working project. It is created in the constructor and has a private
        /// setter, so code outside never replaces it; CargaProyecto and CambioTipoProyecto fill it
        /// through Copiar instead of keeping the caller's object.
        /// </summary>
        public ClasesGlobalesPNPTool.EspacioProyecto.Proyecto Proyecto_Control_Configuracion
        {
            get; private set;
        }
#nullable enable
        /// <summary>
        /// Owner window for every dialog opened here. It stays null until CargaProyecto runs, so a
        /// dialog opened before that has no owner.
        /// </summary>
        private Window? Ventana { get; set; }

        /// <summary>
        /// Required. HayCambioConfiguracion calls it with a null-forgiving operator, so it must be
        /// assigned before any edit or project-type change, or a NullReferenceException follows.
        /// </summary>
        public Action<ConfiguracionProyectoVActual>? NotificaCambioConfiguracion { get; set; }
        /// <summary>
        /// Required whenever PanelDoble can change, because HayCambioTipoPanel invokes it without a
        /// null check. The second argument tells listeners whether the back image counted as
        /// TraseraIgual, or whether the panel went blind.
        /// </summary>
        public Action<bool, bool>? NotificaCambioTipoPanel { get; set; }
        /// <summary>
        /// Optional. HayCambioTipoTrasera updates the back-face button even when nothing is
        /// subscribed.
        /// </summary>
        public Action<ImagenesTraseras>? NotificaCambioTrasera { get; set; }
        /// <summary>
        /// Optional. When it is unset, PideDatosEstadisticos returns null and that null is passed
        /// to the layout dialog.
        /// </summary>
        public Func<DatosEstadisticos>? Func_PideDatosEstadisticos { get; set; }
        /// <summary>
        /// Required by every button handler through PreguntaEstaCargadoProyecto, which calls it
        /// without a null check.
        /// </summary>
        public Func<bool>? Func_EstaCargadoProyecto { get; set; }
        #endregion

        #region Eventos
        /// <summary>
        /// InitializeComponent must run first so the named ribbon buttons and the selector exist.
        /// The project is created before the selector event is subscribed, so CambioTipoProyecto
        /// always finds a project to write into.
        /// </summary>
        public Control_ConfiguracionProyecto()
        {
            InitializeComponent();

            //Proyecto
            Proyecto_Control_Configuracion = new ClasesGlobalesPNPTool.EspacioProyecto.Proyecto();

            //Localiza
            LocalizaControles();

            //Evento Tipo Proyecto
#nullable disable
            Control_SelectorProyecto_local.NotificaCambioTipoProyecto += CambioTipoProyecto;
#nullable enable
        }

        //Cambio en la configuración
        private void HayCambioConfiguracion()
        {
            // Passes the live Configuracion object of the working project, not a snapshot.
            NotificaCambioConfiguracion!(Proyecto_Control_Configuracion.Configuracion);
        }

        //Cambio en el tipo de imagen trasera para otros controles
        private void HayCambioTipoTrasera(ImagenesTraseras TraseraEntrada)
        {
            //Habilita/Desabilita imagen trasera
            Boton_Configurar_Cara_Trasera.IsEnabled = EsVisible_BotonTrasera();

            // The back-face button is re-evaluated before listeners are told, so its enabled state
            // follows the new ImagenTrasera even with no subscriber.
            NotificaCambioTrasera?.Invoke(TraseraEntrada);
        }

        /// <summary>
        /// Forwards only when Cambio is true. Every call in this control passes true, so the check
        /// matters only for future callers.
        /// </summary>
        private void HayCambioTipoPanel(bool Cambio, bool VieneTraseraIgual)
        {
            if (Cambio)
                NotificaCambioTipoPanel!(Cambio, VieneTraseraIgual);
        }
        private DatosEstadisticos PideDatosEstadisticos()
        {
            // The null-forgiving operator only silences the compiler. With no delegate the result
            // is still null.
            return Func_PideDatosEstadisticos?.Invoke()!;
        }

        /// <summary>
        /// Returns true while the host reports a load in progress. In that case it shows the
        /// resource-string warning, and each click handler returns at once without opening its
        /// dialog.
        /// </summary>
        private bool PreguntaEstaCargadoProyecto()
        {
            //Retorno
            bool Valor = Func_EstaCargadoProyecto!();

            // A warning is shown only in the blocking case. A false result lets the handler
            // continue silently.
            if (Valor)
                Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Espera_Cargar_Proyecto"));
            
            return Valor;
        }
        #endregion

        #region Cambios en Controles 
        /// <summary>
        /// Handles a selection in the project selector. It saves the old PanelDoble and back-image
        /// state first, because both the group copy and the later project copy can overwrite them.
        /// With an empty path only the group changes. Otherwise the file is read into a fresh
        /// project and copied over the working one, except in the Avanzado_Local group.
        /// </summary>
        private void CambioTipoProyecto(string RutaFicheroXML, ClasesGlobalesPNPTool.EspacioProyecto.GrupoProyecto TipoProyectoEntrada)
        {
            //Guarda Estados
            bool PanelDobleLocal = Proyecto_Control_Configuracion.Configuracion.PanelDoble;
            // Records whether the old back image was TraseraIgual. The flag is sent with the
            // panel-change message after the old value has been replaced.
            bool TraseraIgual = false;
            if (Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual)
                TraseraIgual = true;

            //Hay cambio
            Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.Copiar(TipoProyectoEntrada);

            //Bloquea Controles
            BloqueaControles();

            //Sin archivo 
            if (RutaFicheroXML == string.Empty)
            {
                // With no file there is nothing to load. Listeners get the new group, but no panel
                // check is made because PanelDoble cannot have changed.
                HayCambioConfiguracion();
                return;
            }

            //Inicializa Proyecto Local
            ClasesGlobalesPNPTool.EspacioProyecto.Proyecto ProyectoLocal = new ClasesGlobalesPNPTool.EspacioProyecto.Proyecto();

            //Lectura Fichero XML
            ClasesGlobalesPNPTool.Tipos.Error Err = new ClasesGlobalesPNPTool.Tipos.Error();
            // EstilosAvanzados groups are read as advanced templates into the whole local project;
            // every other group is read as a style XML into its Configuracion only. Err is filled
            // only by the style reader, so the template branch never shows an error dialog here.
            if (TipoProyectoEntrada.IndiceComboGrupo != ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.EstilosAvanzados)
                (Err, _) = FicherosXML.AbrirXMLEstilo(RutaFicheroXML, ref ProyectoLocal.Configuracion);
            else
                ClasesGlobalesPNPTool.Tipos.PlantillaAvanzada.AbrirPlantillaAvanzada(RutaFicheroXML, ref ProyectoLocal);

            //Hay Error
            if (Err.HayError)
                Models.Dialogos.DialogoAviso(Err.Message!);

            //Disposición sin Cambiar
            if (TipoProyectoEntrada.IndiceComboGrupo != ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Avanzado_Local)
                Proyecto_Control_Configuracion.Copiar(ProyectoLocal);
            // Runs again because Copiar may have changed ImagenTrasera or the group, and the
            // back-face button depends on them. In Avanzado_Local the loaded project is not
            // copied, so the current layout is kept.
            BloqueaControles();

            //Hay Cambio de Configuración
            HayCambioConfiguracion();

            //Manda mensaje
            if (PanelDobleLocal != Proyecto_Control_Configuracion.Configuracion.PanelDoble)
                HayCambioTipoPanel(true, TraseraIgual);
        }

        /// <summary>
        /// Applies localized text to each configuration button. The save-style button is the one
        /// call that passes its Name explicitly as the resource key.
        /// </summary>
        public void LocalizaControles()
        {
            //Localiza
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_Disposicion);
            // Same localization call as above, applied to the front-face button.
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_Cara_Frontal);
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_Cara_Trasera);
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_EncabezadoPie);
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_OtrosParametros);
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Boton_Configurar_Libros);
            FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(Form_Setup_Boton_SalvarEstilo, Form_Setup_Boton_SalvarEstilo.Name);
        }
        #endregion

        #region Funciones Generales
        /// <summary>
        /// Order matters. The configuration and advanced template are copied in first, so the
        /// selector, the back-image notification and BloqueaControles all read the new values.
        /// Ventana is stored here, so dialogs get an owner only after this call.
        /// </summary>
        public void CargaProyecto(ClasesGlobalesPNPTool.EspacioProyecto.Proyecto ProyectoEntrada, Window VentanaEntrada)
        {
            //Asigna Configuracion Proyecto
            Proyecto_Control_Configuracion.Configuracion.Copiar(ProyectoEntrada.Configuracion);

            //Asigna Configuracion Avanzada
            Proyecto_Control_Configuracion.PlantillAvanzada = ProyectoEntrada.PlantillAvanzada.Copiar();

            //Carga Configuración
            Control_SelectorProyecto_local.CargaConfiguracion(Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral);

            //Imagen Trasera Cargada
            HayCambioTipoTrasera(Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera);

            //Ventana Padre
            Ventana = VentanaEntrada;

            //Bloquea
            BloqueaControles();
        }
        #endregion

        #region Boton Disposición
        //Configurar Disposicion
        private void Boton_Configurar_Disposicion_Click(object sender, RoutedEventArgs e)
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Configuraciones de Plantilla Avanzada
            if (Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.TipoProyecto != TiposGenerales.TiposProyectos.EstilosAvanzados)
                Boton_Configurar_Disposicion_Click_Normal();
            else
                Boton_Configurar_Disposicion_Click_PlantillaAvanzada();
        }

        /// <summary>
        /// Layout path for EstilosAvanzados projects. The dialog receives the whole working project
        /// and, on a correct close, only DobleCara, ImagenTrasera and PanelDoble are taken back
        /// from it. Listeners of NotificaCambioConfiguracion are called only when PanelDoble
        /// changed. A back-image change alone reaches them through CompruebaCambioTrasera.
        /// </summary>
        private void Boton_Configurar_Disposicion_Click_PlantillaAvanzada()
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Guarda Estados
            bool PanelDobleLocal = Proyecto_Control_Configuracion.Configuracion.PanelDoble;
            // Saved before the dialog can modify the project, so CompruebaCambioPanel and
            // CompruebaCambioTrasera compare against the state before the edit.
            ImagenesTraseras TraseraActual = Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera;
            bool TraseraIgual = false;

            //Ventana
            Point PuntoAbrir = DevuelvePuntoAbrir();

            // Opened modally, so the code below runs only after the user closes it.
            Window_Setup_PlantillasAvanzadas Ventana_Setup = new Window_Setup_PlantillasAvanzadas(PuntoAbrir, Proyecto_Control_Configuracion)
            {
                Owner = Ventana
            };

            Ventana_Setup.ShowDialog();

            //Cerrada correctamente
            if (Ventana_Setup.BienCerrada == true)
            {
                //Guarda
                Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.DobleCara = Ventana_Setup.DobleCara;
                Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera = Ventana_Setup.ImagenTrasera;
                // In this method TraseraIgual works as a "panel changed" flag. It is set only when
                // the dialog's PanelDoble differs from the stored one.
                if (Proyecto_Control_Configuracion.Configuracion.PanelDoble != Ventana_Setup.PanelDoble)
                {
                    Proyecto_Control_Configuracion.Configuracion.PanelDoble = Ventana_Setup.PanelDoble;
                    TraseraIgual = true;
                }
                Proyecto_Control_Configuracion.Configuracion.PanelDoble = Ventana_Setup.PanelDoble;

                //Cambio de Configuración
                if (TraseraIgual)
                    HayCambioConfiguracion();

                //Cambios en Panel
                CompruebaCambioPanel(PanelDobleLocal, TraseraActual);

                //Comprueba Cambio en la trasera
                CompruebaCambioTrasera(TraseraActual);

                //Bloqueo de controles
                BloqueaControles();
            }
        }

        //Comprueba cambio de cara trasera
        private void CompruebaCambioTrasera(ImagenesTraseras vieja_imagen_trasera)
        {
            // Listeners and the back-face button are notified only on a real change of
            // ImagenTrasera.
            if (vieja_imagen_trasera != Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera)
                HayCambioTipoTrasera(Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera);
        }

        //Muestra Ventana Configuración
        private (bool?, DisposicionImpresion, bool?, Cuadricula, bool?) MuestraVentanaConfiguracion()
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return (null, null!, null, null!, null);

            //Variables Locales
            Point PuntoAbrir = DevuelvePuntoAbrir();

            //Variables Proyecto
            DatosEstadisticos PuntoEstadistico = PideDatosEstadisticos();

            // The layout dialog gets the screen point, the host's statistics and the current
            // group, then is loaded with the current layout, grid, panel flag and size lock. A
            // null first tuple element means the handler was blocked by a load in progress.
            Window_SetupImpresion Ventana_Setup = new Window_SetupImpresion(PuntoAbrir, PuntoEstadistico, Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo)
            {
                Owner = Ventana
            };

            //Carga la Configuración
            Ventana_Setup.CargaConfiguracion(Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto, Proyecto_Control_Configuracion.Configuracion.PanelDoble, Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto,Proyecto_Control_Configuracion.Configuracion.Bloquear_TamanoCarta);

            //Ventana Flotante
            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante == true)
            {
                // In floating mode the dialog becomes a tool window titled from the layout tab's
                // resource string.
                Ventana_Setup.Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_TabPage_Disposicion");
                Ventana_Setup.WindowStyle = WindowStyle.ToolWindow;
            }

            //Muestra
            Ventana_Setup.ShowDialog();

            // Returns the closing status and the dialog's edited values as a tuple. The caller
            // treats a null BienCerrada the same as a blocked call.
            return (Ventana_Setup.BienCerrada, Ventana_Setup.Disposicion, Ventana_Setup.PanelDoble, Ventana_Setup.CuadriculaLocal, Ventana_Setup.Bloquear_CambioTamanoCaras);
        }

        //Comprueba si hay Cambios
        private bool Boton_Configurar_Disposicion_Click_HayCambios(DisposicionImpresion Disposicion, Cuadricula CuadriculaLocal,bool PanelDoble, bool Bloquear_CambioTamanoCaras)
        {
            // Changes to the layout, panel, grid and size lock are each detected separately. The
            // result must be computed before CopiaCambios, because afterwards every comparison
            // would find the values equal.
            bool HayCambio = false;

            //Cambios Generales
            HayCambio = !Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.EsIgual(Disposicion) || (Proyecto_Control_Configuracion.Configuracion.PanelDoble != PanelDoble);

            // The grid is compared with EsIgual, the same comparison used for the layout.
            bool HayCambioCuadricula = !Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto.EsIgual(CuadriculaLocal);
            bool HayCambioBloqueo = !(Proyecto_Control_Configuracion.Configuracion.Bloquear_TamanoCarta == Bloquear_CambioTamanoCaras);

            // A difference in any of the three parts counts as a change.
            return HayCambio || HayCambioCuadricula || HayCambioBloqueo;
        }

        //Copia cambios
        private void Boton_Configurar_Disposicion_Click_CopiaCambios(DisposicionImpresion Disposicion, Cuadricula CuadriculaLocal, bool PanelDoble, bool Bloquear_CambioTamanoCaras)
        {
            // The layout is copied into the existing object, while the grid below is assigned the
            // dialog's instance directly.
            Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.Copiar(Disposicion);
            Proyecto_Control_Configuracion.Configuracion.PanelDoble = PanelDoble;
            Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto = CuadriculaLocal;
            Proyecto_Control_Configuracion.Configuracion.Bloquear_TamanoCarta = Bloquear_CambioTamanoCaras;
        }

        //Comprueba cambio panel
        private void CompruebaCambioPanel(bool vieja_panel_doble, ImagenesTraseras vieja_imagen_trasera)
        {
            // Only a change in PanelDoble is reported. Ciego is true only when a single panel
            // became double while the old back image was TraseraIgual. Examples: false → true with
            // TraseraIgual gives true; true → false gives false whatever the back image was.
            if (vieja_panel_doble != Proyecto_Control_Configuracion.Configuracion.PanelDoble)
            {
                //Si hay panel doble y hay trasera Invertida es Ciego
                bool Ciego = !vieja_panel_doble && vieja_imagen_trasera == ImagenesTraseras.TraseraIgual;
                HayCambioTipoPanel(true, Ciego);
            }
        }

        //Comprobación cambio tamaño carta espejo
        private void Boton_Configurar_Disposicion_Click_CompruebaSangradoEspejo()
        {
            // Runs only when card sizes are locked; otherwise each face keeps its own size.
            if (Proyecto_Control_Configuracion.Configuracion.Bloquear_TamanoCarta == false)
                return;

            //Obtiene carta en XUnit
            PuntoXUnit Carta = new PuntoXUnit(Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto.TamanoCarta);

            //Iguala Caras
            Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal.Tamano = new PuntoXUnit(Carta);
            // Each face gets its own new PuntoXUnit built from the card size, so the mirror
            // adjustment below changes only the face it targets.
            Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera.Tamano = new PuntoXUnit(Carta);

            // The bleed counts on both sides of the card. With Sangrado 3, Resta is 6, and each
            // mirrored face receives -6 on both axes.
            XUnit Resta = (XUnit)(2d * (double)Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto.Sangrado);

            // Only faces whose effect is Espejo are adjusted; other faces keep the full card size.
            if (Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal.Efecto == ImagenesGeneral.TiposEfectos.Espejo)
                Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal.Tamano.CambiarValorAmbosEjes((XUnit)(-(double)Resta));

            if (Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera.Efecto == ImagenesGeneral.TiposEfectos.Espejo)
                Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera.Tamano.CambiarValorAmbosEjes((XUnit)(-(double)Resta));
        }

        //Click Normal
        private void Boton_Configurar_Disposicion_Click_Normal()
        {
            //Guarda Estados
            bool PanelDobleLocal = Proyecto_Control_Configuracion.Configuracion.PanelDoble;
            // Saved before the dialog, so the panel and back-image checks at the end compare
            // against the state before the edit.
            ImagenesTraseras TraseraActual = Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera;
            //Obtiene Ventana
            var (Valor, Disposicion, Panel, CuadriculaLocal, Bloquear_CambioTamanoCara) = MuestraVentanaConfiguracion();

            // Covers both a load in progress and a null closing status; nothing is applied in
            // either case.
            if (Valor == null)
                return;

            //Transforma IsChecked
            bool BienCerrada = FuncionesGenerales.TransformaboolIsChecked(Valor);
            // The dialog returns nullable flags. They are converted to plain booleans before the
            // comparison and the copy.
            bool PanelDoble = FuncionesGenerales.TransformaboolIsChecked(Panel);
            bool BloquearCambioTamano = FuncionesGenerales.TransformaboolIsChecked(Bloquear_CambioTamanoCara);

            //Cancelación Diálogo
            if (BienCerrada == false)
                return;

            //Comprueba Cambio en Disposición
            bool HayCambio = Boton_Configurar_Disposicion_Click_HayCambios(Disposicion, CuadriculaLocal, PanelDoble, BloquearCambioTamano);

            //Aplica
            Boton_Configurar_Disposicion_Click_CopiaCambios(Disposicion, CuadriculaLocal, PanelDoble, BloquearCambioTamano);

            //Sangrado Tamaño de Carta
            Boton_Configurar_Disposicion_Click_CompruebaSangradoEspejo();

            //Aprobado
            bool HayCambioPersonalidData = HayCambio && Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo != TiposGenerales.GruposConfiguracion.Personalizado;
            // A change moves the project to personalizado only if it is not already in that group.
            // The order below is fixed: the bleed fix-up runs after the copy, so it sees the new
            // lock and grid, and listeners are notified after both.
            CompruebaCambioAPersonalizado(HayCambioPersonalidData);

            //Guarda
            HayCambioConfiguracion();

            //Cambios en Panel
            CompruebaCambioPanel(PanelDobleLocal, TraseraActual);

            //Comprueba Cambio en la trasera
            CompruebaCambioTrasera(TraseraActual);

            //Bloqueo de controles
            BloqueaControles();
        }
        #endregion

        /// <summary>
        /// Un cambio a mano en la configuración pasa el proyecto al grupo personalizado.
        /// </summary>
        private void CompruebaCambioAPersonalizado(bool HayCambio)
        {
            // Delegates the group switch to the project selector.
            if (HayCambio)
                Control_SelectorProyecto_local.CambiaPersonalizado();
        }

        #region Comprobación de Visibilidad
        //Con Visilidad
        private void BloqueaControles()
        {
            // Recomputes every button's enabled state from the current group and back image. It is
            // called after each change that can alter either of them.
            Boton_Configurar_Disposicion.IsEnabled = EsVisible_BotonDisposicion();
            Boton_Configurar_Cara_Frontal.IsEnabled = EsVisible_BotonFrontal();
            Boton_Configurar_Cara_Trasera.IsEnabled = EsVisible_BotonTrasera();
            Boton_Configurar_EncabezadoPie.IsEnabled = EsVisible_BotonEncabezado();
            Boton_Configurar_OtrosParametros.IsEnabled = EsVisible_BotonOtrosParametros();
            Boton_Configurar_Libros.IsEnabled = EsVisible_BotonLibros();
        }

        private bool EsVisible_BotonDisposicion()
        {
            // Avanzado_Local disables the layout, front-face and other-parameters buttons alike.
            if (Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo == ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Avanzado_Local)
                return false;

            return true;
        }

        private bool EsVisible_BotonOtrosParametros()
        {
            if (Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo == ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Avanzado_Local)
                return false;

            return true;
        }

        private bool EsVisible_BotonFrontal()
        {
            if (Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo == ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Avanzado_Local)
                return false;

            return true;
        }

        private bool EsVisible_BotonTrasera()
        {
            // Sin trasera no hay cara trasera que configurar.
            return Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera != ImagenesTraseras.SinTrasera;
        }

        /// <summary>
        /// The header and footer button is enabled in every group.
        /// </summary>
        private bool EsVisible_BotonEncabezado()
        {
            return true;
        }

        private bool EsVisible_BotonLibros()
        {
            // Book settings are available only in the Libros group.
            if (Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo == ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Libros)
                return true;

            return false;
        }
        #endregion

        #region Boton Otros Parámetros
        //Configurar Otros Parámetros
        private void Boton_Configurar_OtrosParametros_Click(object sender, RoutedEventArgs e)
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Ventana
            Point PuntoAbrir = DevuelvePuntoAbrir();

            // Same pattern as the other dialogs: load the current values, show modally, then on a
            // correct close compare with Equals before Copiar, so that a real difference switches
            // to personalizado.
            Window_SetupOtrosParametros Ventana_Setup = new Window_SetupOtrosParametros(PuntoAbrir)
            {
                Owner = Ventana
            };

            //Carga la Configuración
            Ventana_Setup.CargaConfiguracion(Proyecto_Control_Configuracion.Configuracion.OtrosParametrosProyecto, Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo);

            //Ventana Flotante
            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante == true)
            {
                // The floating title is looked up with the button's Name as the resource key.
                Ventana_Setup.Title = FuncionesGenerales.DevuelveCadenaRecurso(Boton_Configurar_OtrosParametros.Name);
                Ventana_Setup.WindowStyle = WindowStyle.ToolWindow;
            }

            //Muestra
            Ventana_Setup.ShowDialog();

            //Cerrada correctamente
            if (Ventana_Setup.BienCerrada == true)
            {
                //Personalizado si no es igual
                CompruebaCambioAPersonalizado(!Proyecto_Control_Configuracion.Configuracion.OtrosParametrosProyecto.Equals(Ventana_Setup.OtrosParametros));

                //Actualiza configuración
                Proyecto_Control_Configuracion.Configuracion.OtrosParametrosProyecto.Copiar(Ventana_Setup.OtrosParametros);

                //Guarda
                HayCambioConfiguracion();
            }
        }
        #endregion

        #region Boton Librillos
        //Configurar Libros
        private void Boton_Configurar_Libros_Click(object sender, RoutedEventArgs e)
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Ventana
            Point PuntoAbrir = DevuelvePuntoAbrir();

            // Book dialog. It compares with EsIgual before copying into the existing book
            // configuration.
            Window_SetupLibros Ventana_Setup = new Window_SetupLibros(PuntoAbrir)
            {
                Owner = Ventana
            };

            //Carga la Configuración
            Ventana_Setup.CargaConfiguracion(Proyecto_Control_Configuracion.Configuracion.Configuracionlibro);

            //Ventana Flotante
            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante == true)
            {
                // Title resource keyed by the books button's Name.
                Ventana_Setup.Title = FuncionesGenerales.DevuelveCadenaRecurso(Boton_Configurar_Libros.Name);
                Ventana_Setup.WindowStyle = WindowStyle.ToolWindow;
            }

            //Muestra
            Ventana_Setup.ShowDialog();

            //Cerrada correctamente
            if (Ventana_Setup.BienCerrada == true)
            {
                //Personalizado si no es igual
                CompruebaCambioAPersonalizado(!Proyecto_Control_Configuracion.Configuracion.Configuracionlibro.EsIgual(Ventana_Setup.ConfiguracionlibroLocal));

                //Actualiza configuración
                Proyecto_Control_Configuracion.Configuracion.Configuracionlibro.Copiar(Ventana_Setup.ConfiguracionlibroLocal);

                //Guarda
                HayCambioConfiguracion();
            }
        }
        #endregion

        #region Boton Encabezado y Pie
        //Configurar Encabezado y Pie
        private void Boton_Configurar_EncabezadoPie_Click(object sender, RoutedEventArgs e)
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Ventana
            Point PuntoAbrir = DevuelvePuntoAbrir();

            // Header and footer dialog. It also edits the watermark.
            Window_SetupEncabezado Ventana_Setup = new Window_SetupEncabezado(PuntoAbrir)
            {
                Owner = Ventana
            };

            //Carga la Configuración
            Ventana_Setup.CargaConfiguracion(Proyecto_Control_Configuracion.Configuracion.EncabezadoPieProyecto, Proyecto_Control_Configuracion.Configuracion.MarcaDeAguaProyecto);

            //Ventana Flotante
            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante == true)
            {
                Ventana_Setup.Title = FuncionesGenerales.DevuelveCadenaRecurso(Boton_Configurar_EncabezadoPie.Name);
                Ventana_Setup.WindowStyle = WindowStyle.ToolWindow;
                // WPF does not allow a ToolWindow style together with AllowsTransparency, so
                // transparency is turned off in floating mode.
                Ventana_Setup.AllowsTransparency = false;
            }

            //Muestra
            Ventana_Setup.ShowDialog();

            //Cerrada correctamente
            if (Ventana_Setup.BienCerrada == true)
            {
                //Copia Encabezado y Pie
                EncabezadoPie NuevoEncabezado = Ventana_Setup.EncabezadoPieLocal.Clone();

                //Personalizado si no es igual
                CompruebaCambioAPersonalizado(!Proyecto_Control_Configuracion.Configuracion.EncabezadoPieProyecto.EsIgual(NuevoEncabezado));

                // The header is replaced by a clone of the dialog's copy. Only the header
                // comparison can trigger personalizado; the watermark is copied in without being
                // compared.
                Proyecto_Control_Configuracion.Configuracion.EncabezadoPieProyecto = NuevoEncabezado;
                Proyecto_Control_Configuracion.Configuracion.MarcaDeAguaProyecto.Copiar(Ventana_Setup.MarcaDeAguaLocal);

                //Guarda
                HayCambioConfiguracion();
            }
        }
        #endregion

        #region Boton Cara Frontal y Trasera
        //Punto apertura Control
        private Point DevuelvePuntoAbrir()
        {
            //Calcula Punto
            Point Punto = PointToScreen(Mouse.GetPosition(this));
            // Y does not come from the mouse. It is the control's height plus 60, so dialogs open
            // just below the ribbon. X is the screen position of the mouse scaled by 100 divided
            // by the monitor zoom. Example: X 1500 at zoom 150 gives 1000; ActualHeight 90 gives Y
            // 150.
            Punto.Y = ActualHeight + 60d;
            Punto.X *= 100d / ConfiguracionesActuales.ConfiguracionPrograma.TamanoZoomMonitor.X;

            //Retorno
            return Punto;
        }

        //Configurar Frontal y Trasera
        private void Boton_Configurar_Cara_Frontal_Click(object sender, RoutedEventArgs e)
        {
            //Pregunta
            if (PreguntaEstaCargadoProyecto())
                return;

            //Variables Locales
            Point PuntoAbrir = DevuelvePuntoAbrir();
            // Cara records which face was opened, so the result is written back to the same face
            // after the dialog closes.
            CaraDeCarta.EnumTipoCara Cara;
            // The dialog edits a copy of the face settings, so cancelling leaves the project's
            // face untouched.
            ConfiguracionCara ConfiguracionCaraLocal = new ConfiguracionCara();

            // The dialog receives the group, the size lock and the grid, so face sizes can be
            // checked against the card layout.
            Window_ConfigurarCara Ventana_Setup = new Window_ConfigurarCara(PuntoAbrir, Proyecto_Control_Configuracion.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo, Proyecto_Control_Configuracion.Configuracion.Bloquear_TamanoCarta, Proyecto_Control_Configuracion.Configuracion.CuadriculaProyecto)
            {
                Owner = Ventana
            };

            // A Tag of "F" selects the front face. Any other Tag opens the back face.
            if (((RibbonButton)sender).Tag.ToString() == "F")
            {
                Cara = CaraDeCarta.EnumTipoCara.Frontal;
                ConfiguracionCaraLocal.Copiar(Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal);
                // The front face opens with false as its final argument and gets no offset,
                // rotation or gutter data.
                Ventana_Setup.Inicializa(ConfiguracionCaraLocal, Cara, false);
            }
            else
            {
                // For the back face, a gutter is detected from the double-sided flag and the
                // back-image type before the dialog opens.
                Cara = CaraDeCarta.EnumTipoCara.Trasera;
                ConfiguracionCaraLocal.Copiar(Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera);

                //Comprobación cara Personalizado
                bool HayGlutter = FuncionesGenerales.SetupEsGlutter(Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.DobleCara, Proyecto_Control_Configuracion.Configuracion.DisposicionImpresionProyecto.ImagenTrasera);

                // Only the back receives the offset, the rotation and the gutter flag; the front
                // is opened with the plain overload.
                // The dialog edits a copy of the offset, so a cancel leaves the project's untouched.
                Ventana_Setup.Inicializa(ConfiguracionCaraLocal, new PuntoXUnit(Proyecto_Control_Configuracion.Configuracion.DesplazamientoTrasera), Proyecto_Control_Configuracion.Configuracion.RotacionTrasera, HayGlutter);
            }

            //Ventana Flotante
            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirVentanasConfiguracionFlotante == true)
            {
                // Same transparency rule as the header dialog, needed here for the ToolWindow
                // style.
                Ventana_Setup.AllowsTransparency = false;
                Ventana_Setup.Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_TabPage_Configuracion");
                Ventana_Setup.WindowStyle = WindowStyle.ToolWindow;
            }

            //Muestra
            Ventana_Setup.ShowDialog();

            //Cerrada correctamente
            if (Ventana_Setup.BienCerrada == true)
            {
                // Each comparison is made before assignment, because the stored value is then
                // replaced by the dialog's object.
                if (Cara == CaraDeCarta.EnumTipoCara.Frontal)
                {
                    //Personalizado
                    CompruebaCambioAPersonalizado(!Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal.EsIgual(Ventana_Setup.CaraDeCartaAfectada));

                    // The front face takes the dialog's object itself instead of copying into the
                    // existing configuration.
                    Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraFrontal = Ventana_Setup.CaraDeCartaAfectada;
                }
                else
                {
                    //Variables Locales
                    bool HayCambio = !Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera.EsIgual(Ventana_Setup.CaraDeCartaAfectada);

                    //Personalizado si no es igual
                    bool Config = !Proyecto_Control_Configuracion.Configuracion.DesplazamientoTrasera.IsEqualMM(Ventana_Setup.Desplazamiento);
                    // The offset is compared with IsEqualMM and the rotation by equality. Both
                    // results are taken before the stored values are overwritten.
                    bool RotacionTrasera = !(Proyecto_Control_Configuracion.Configuracion.RotacionTrasera == Ventana_Setup.Rotacion);

                    //Actualiza Configuración
                    Proyecto_Control_Configuracion.Configuracion.ConfiguracionCaraTrasera = Ventana_Setup.CaraDeCartaAfectada;
                    // Offset and rotation are replaced together with the back face.
                    Proyecto_Control_Configuracion.Configuracion.DesplazamientoTrasera = Ventana_Setup.Desplazamiento;
                    Proyecto_Control_Configuracion.Configuracion.RotacionTrasera = Ventana_Setup.Rotacion;

                    // The back face, offset and rotation are checked together, so a change in any
                    // one of them switches the project to personalizado.
                    CompruebaCambioAPersonalizado(HayCambio || Config || RotacionTrasera);
                }

                //Guarda
                HayCambioConfiguracion();
            }
        }
        #endregion
    }
}
