/*
 * A settings dialog that edits a temporary copy of the program configuration, held by a view
 * model, and then either commits or drops it. The constructor builds the model, fills every field
 * from ConfiguracionTemporal, wires the buttons, Escape and the language combo, and points the
 * embedded browser at the news address. On load, Traduce walks the visual tree. It sets label,
 * radio button and check box texts from resources keyed by control name, and subscribes text boxes
 * and check boxes to handlers that push each edit into the model. Accept validates the temporary
 * folder and then the model before handing the remaining selections to the model's Boton_Aceptar.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Idiomas;
using PNPTool.Controls;
using PNPTool.Models;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Ventanas_WPF.Configuracion;

public partial class Window_Setup_PNPTool : System.Windows.Window
    {
        /// <summary>
        /// Owns ConfiguracionTemporal, the editable copy that CargaValores reads from and the
        /// change handlers write to.
        /// </summary>
        private WindowSetupPnpToolModelo ModeloVista;

        public Window_Setup_PNPTool(System.Windows.Window VentanaEntrada)
        {
            InitializeComponent();

            ModeloVista = new WindowSetupPnpToolModelo();
            // Setting Owner keeps this dialog above the calling window and closes it together with
            // that window.
            Owner = VentanaEntrada;

            // Fields are filled before Traduce subscribes the TextChanged and Checked handlers, so
            // loading these values does not send them back into the model.
            CargaValores();
            CreaEventos();
            // The news page is requested only here; a language change later disposes the browser
            // and nothing navigates it again.
            WebBrowser_Local.Navigate(DonarModelo.URLNews());
        }

        // Attaches all the events for the buttons to actions
        private void CreaEventos()
        {
            PreviewKeyDown += HandleEsc;
            Barra_Izquierda_Local.HayClick += CambiaURLNavegacion;
            Boton_OkCancelar_Local.Boton_Ok.Click += Boton_Aceptar_Click;
            Boton_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
            ComboBox_Idiomas_Local.ComboBox_Local.SelectionChanged += ComboBox_Idiomas_SelectedIndexChanged;
        }

        /// <summary>
        /// Receives addresses from the left bar's HayClick event until a language change
        /// unsubscribes it.
        /// </summary>
        private void CambiaURLNavegacion(Uri NuevaUrl)
        {
            WebBrowser_Local.Navigate(NuevaUrl);
        }
        
        // Change the texts of the editor when the language selected changes
        private void ComboBox_Idiomas_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The new language takes effect program-wide at once, not through
            // ConfiguracionTemporal; Cancel and Escape restore the language stored there.
            ConfiguracionPrograma.CambiaIdioma(ComboBox_Idiomas_Local.IdiomaSeleccionado);
            // Warns the user when the translation for the chosen language is not up to date.
            if (!IdiomasSoportados.EstaActualizadoIdioma(ComboBox_Idiomas_Local.IdiomaSeleccionado))
                Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Idioma_Actualizar"));
            Traduce();
            // Pierden la traslucidez entonces lo fuerzo
            WebBrowser_Local.Visibility = Visibility.Hidden;
            // The browser is not recreated, so the news area stays empty for the rest of this
            // window's life.
            WebBrowser_Local.Dispose();
            // A disposed browser throws on Navigate, so the left bar no longer sends it addresses
            Barra_Izquierda_Local.HayClick -= CambiaURLNavegacion;
            UpdateLayout();
        }

        // Pressing escape action
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Other keys pass through untouched.
            if (e.Key != Key.Escape) return;
            // Escape cancels, so a language picked in the combo is restored.
            Boton_Cancelar_Click(sender, new RoutedEventArgs());
        }

        // To handle the changing of a text in a textbox
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text comes from the event's original source, while the setting is identified by
            // the sender's Name, so the XAML control names select which value the model changes.
            var Valor = ((TextBox) e.OriginalSource).Text;
            var Nombre = ((TextBox) sender).Name;
            
            ModeloVista.CambiaValor(Valor, Nombre);
        }

        // Loads the values in the setup to the respectives fields
        private void CargaValores()
        {
            Control_Selector_UnidadesMedida_Local.EstableceValor(ModeloVista.ConfiguracionTemporal.SistemaMetrico);

            TextBox_MargenSecX.Text = ModeloVista.ConfiguracionTemporal.MargenImpresora.X.DevuelveValorXUnitAString();
            TextBox_MargenSecY.Text = ModeloVista.ConfiguracionTemporal.MargenImpresora.Y.DevuelveValorXUnitAString();
            TextBox_AvisoDPIMinimo.Text = ModeloVista.ConfiguracionTemporal.DPIMinimo.ToString();
            TextBox_AvisoDPIMaximo.Text = ModeloVista.ConfiguracionTemporal.DPIMaximo.ToString();
            TextBox_AvisoDPIObjetivo.Text = ModeloVista.ConfiguracionTemporal.DPIObjetivo.ToString();
            TextBox_NumeroImagenesAlarma.Text =
                ModeloVista.ConfiguracionTemporal.NumeroImagenesAlarmaRendimiento.ToString();
            // The picker is switched to folder mode before its current path is set.
            Boton_Seleccionar_Carpeta_temporales.EstableceParametros(BuscarCarpeta.TiposdeBuscar.Carpeta);
            Boton_Seleccionar_Carpeta_temporales.FicheroSeleccionado =
                ModeloVista.ConfiguracionTemporal.RutaFicherosTemporales;

            Form_Setup_PnpTool_CheckBox_mostar_ruta_panel.IsChecked =
                ModeloVista.ConfiguracionTemporal.MostrarRutaAlPasarRaton;
            Form_Setup_PnpTool_CheckBox_CheckBox_abrir_fin.IsChecked =
                ModeloVista.ConfiguracionTemporal.AbrirPDFAlTerminar;
            Form_Setup_PnpTool_CheckBox_CheckBox_AvisoCMYK_RGB.IsChecked =
                ModeloVista.ConfiguracionTemporal.MostrarAvisoCMYK;
            Form_Setup_PnpTool_CheckBox_CheckBox_Maximizado.IsChecked =
                ModeloVista.ConfiguracionTemporal.IniciarVentanaMaximizada;
            Form_Setup_PnpTool_CheckBox_CheckBoxLogs.IsChecked = ModeloVista.ConfiguracionTemporal.CreaLogs;
            Form_Setup_PnpTool_CheckBox_CheckAbrirVentanasConfiguracionFlotante.IsChecked =
                ModeloVista.ConfiguracionTemporal.AbrirVentanasConfiguracionFlotante;
            Form_Setup_PnpTool_CheckBox_EnvioAnalitica.IsChecked =
                ModeloVista.ConfiguracionTemporal.EnvioAnalitica;
            TextBox_TamanoImagenPequena.Text =
                ModeloVista.ConfiguracionTemporal.TamanoFicherosPequenos.ToString();
            ComboBox_ResolucionImagenes_Local.CargaValor(ModeloVista.ConfiguracionTemporal.ResolucionPaneles);
            Control_Actualizaciones_Local.CargaValores(ConfiguracionPrograma.VersionPrograma, ModeloVista.ConfiguracionTemporal.AvisarActualizaciones);
            ComboBox_SubirImagenes_Local.CargaValor(ModeloVista.ConfiguracionTemporal.OpcionDefectoAnadirImagenes);
        }

        // First action when the window is loaded
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Loads the strings for the language selected
            Traduce();
        }

        private void Traduce()
        {
            // Only direct children of Parrilla are visited here; LocalizaControl recurses into
            // nested Grid and StackPanel containers.
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(Parrilla); i++)
            {
                LocalizaControl(VisualTreeHelper.GetChild(Parrilla, i));
            }
            
            Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Configuracion_Herramienta");
            // Uses the control's own name as the resource key, like the tree walk does, but is set
            // explicitly here.
            Form_Setup_Resto.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Resto.Name);
            Form_Setup_PnpTool_Label_Ancho.Content = FuncionesGenerales.DevuelveCadenaRecurso("Ancho");
            Form_Setup_PnpTool_Label_Alto.Content = FuncionesGenerales.DevuelveCadenaRecurso("Alto");
            // The composite controls translate their own texts.
            ComboBox_SubirImagenes_Local.Traduce();
            ComboBox_ResolucionImagenes_Local.Traduce();
            Control_Selector_UnidadesMedida_Local.Traduce();
            Control_Actualizaciones_Local.LocalizaControles();
        }

        // If a checkbox is checked, change the value in the temporal settings
        private void Control_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // The cast holds because LocalizaControl attaches this handler only to CheckBox
            // instances.
            var Tocheck = (CheckBox) sender;

            ModeloVista.ModificaCheck(Tocheck);
        }
        
        private void LocalizaControl(DependencyObject ObjetoEntrada)
        {
            switch (ObjetoEntrada)
            {
                // Each Label or RadioButton gets the resource string whose key is its Name.
                case Label or RadioButton:
                    ((ContentControl) ObjetoEntrada).Content =
                        FuncionesGenerales.DevuelveCadenaRecurso(((FrameworkElement) ObjetoEntrada).Name);
                    break;
                // Text boxes are not translated; they are only hooked so that typed values reach
                // the model.
                case TextBox:
                    ((TextBox) ObjetoEntrada).TextChanged += TextBox_TextChanged;
                    break;
                // Check boxes get both a translated caption and handlers for checking and
                // unchecking, so both directions update the model.
                case CheckBox:
                    var Boton = (CheckBox) ObjetoEntrada;
                    Boton.Content = FuncionesGenerales.DevuelveCadenaRecurso(Boton.Name);
                    Boton.Checked += Control_CheckedChanged;
                    Boton.Unchecked += Control_CheckedChanged;
                    break;
                default:
                {
                    // Only Grid and StackPanel are descended into, so controls inside any other
                    // container are neither translated nor subscribed.
                    if (ObjetoEntrada is Grid or StackPanel)
                    {
                        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(ObjetoEntrada); i++)
                        {
                            LocalizaControl(VisualTreeHelper.GetChild(ObjetoEntrada, i));
                        }
                    }

                    break;
                }
            }
        }
        
        // Check the temporal settings to see if there is something missing
        private Error ConfiguracionValida()
        {
            var ErrorValor = new Error();
            
            // The folder check runs first and returns early. The model's own validation runs only
            // when the path is non-empty and exists, and the message offers the system temp path
            // as an example.
            if (Boton_Seleccionar_Carpeta_temporales.FicheroSeleccionado == string.Empty || !Directory.Exists(Boton_Seleccionar_Carpeta_temporales.FicheroSeleccionado))
            {
                ErrorValor.Message = "Temporary files folder do not exist or must be specified " +
                                     Path.GetTempPath() + Environment.NewLine;
                ErrorValor.HayError = true;
                return ErrorValor;
            }
            return ModeloVista.ConfiguracionValida();
        }
        
        
        // To close the window without saving the temporal changes
        private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
        {
            // Change the language to the previously selected
            ConfiguracionPrograma.CambiaIdioma(new IdiomasSoportados().DevuelveIdiomaCodigo(ModeloVista.ConfiguracionTemporal.IdiomaActual));
            // Closes without calling Boton_Aceptar, so the edits held in ConfiguracionTemporal are
            // never handed on for saving.
            Close();
        }

        // To close the window after saving the temporal changes
        private void Boton_Aceptar_Click(object sender, RoutedEventArgs e)
        {
            var Valida = ConfiguracionValida();
            // On failure the error is shown and the window stays open for correction.
            if(Valida.HayError)
            {
                Dialogos.DialogoError(Valida.Message);
                return;
            }
            // The resolution and the folder path are read from their controls only at this point,
            // not through change events.
            ModeloVista.ConfiguracionTemporal.ResolucionPaneles = ComboBox_ResolucionImagenes_Local.ResolucionSeleccionada;
            ModeloVista.EstableceRutaTemporal(Boton_Seleccionar_Carpeta_temporales.FicheroSeleccionado);
            // The unit, the update choice and the image-adding option are likewise passed in only
            // on Accept.
            ModeloVista.Boton_Aceptar(Control_Selector_UnidadesMedida_Local.UnidadSeleccionada, Control_Actualizaciones_Local.Actualizacion, ComboBox_SubirImagenes_Local.OpcionSeleccionada);
            Close();
        }
    }
