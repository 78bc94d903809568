/*
 * A dialog that asks which faces a change applies to and holds the answer for the code that opened
 * it. The constructor sets the owner, the default option and the OK and Cancel handlers. OnLoad
 * fills in localized text. Each radio-button handler overwrites OpcionSalida. After the window
 * closes, BienCerrada tells whether the choice was confirmed.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_PreguntarCambioCara.xaml
    /// </summary>
    public partial class Window_PreguntarCambioCara : Window
    {
        /// <summary>
        /// Only the OK handler sets this to true, so closing by Cancel or by the window frame
        /// leaves it false.
        /// </summary>
        public bool BienCerrada { get; private set; }

        /// <summary>
        /// Starts as frontales, so pressing OK without touching the radio buttons returns the front
        /// faces.
        /// </summary>
        public TiposGenerales.OpcionesSalidaCambioCara OpcionSalida { get; set; }

        #region Eventos
        public Window_PreguntarCambioCara(bool PanelDoble, Window VentanaEntrada)
        {
            InitializeComponent();

            Owner = VentanaEntrada;
            // The equalize option is offered only for a double panel; Hidden still reserves its
            // layout space.
            Form_PreguntarCambioCara_RadioButton_FrontalesIgualTrasera.Visibility = PanelDoble == true ? Visibility.Visible : Visibility.Hidden;

            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.frontales;

            BienCerrada = false;

            // The OK and Cancel buttons live inside a composite control, so their clicks are wired
            // here.
            BotonOkCandelar.Boton_Ok.Click += Boton_Aceptar_Click;
            BotonOkCandelar.Boton_Cancelar.Click += Boton_Cancelar_Click;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // The title and each radio button's text are looked up using the control's own Name as
            // the resource key.
            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);

            Encabezado.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_PreguntarCambioCara_GroupBox");
            Form_PreguntarCambioCara_RadioButton_Frontales.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_PreguntarCambioCara_RadioButton_Frontales.Name);
            Form_PreguntarCambioCara_RadioButton_Trasera.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_PreguntarCambioCara_RadioButton_Trasera.Name);
            Form_PreguntarCambioCara_RadioButton_Ambas.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_PreguntarCambioCara_RadioButton_Ambas.Name);
            Form_PreguntarCambioCara_RadioButton_FrontalesIgualTrasera.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_PreguntarCambioCara_RadioButton_FrontalesIgualTrasera.Name);
        }

        private void RadioButton_Frontales_Checked(object sender, RoutedEventArgs e)
        {
            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.frontales;
        }
        private void RadioButton_Trasera_Checked(object sender, RoutedEventArgs e)
        {
            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.traseras;
        }
        private void RadioButton_Ambas_Checked(object sender, RoutedEventArgs e)
        {
            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.agrupar;
        }
        private void RadioButton_FrontalesIgualTrasera_Checked(object sender, RoutedEventArgs e)
        {
            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.igualar;
        }

        private void Boton_Aceptar_Click(object sender, RoutedEventArgs e)
        {
            BienCerrada = true;
            Close();
        }

        private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
        {
            // This overrides any earlier selection, so a caller reading only OpcionSalida still
            // sees the cancellation.
            OpcionSalida = TiposGenerales.OpcionesSalidaCambioCara.cancelar;
            BienCerrada = false;
            Close();
        }
        #endregion
    }
}
