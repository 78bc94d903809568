/*
 * Lets the user pick front and back image files and how they pair up, then exposes the result
 * through public properties. The radio buttons set the chosen TiposSalidasAnadirImagenes mode on
 * ModeloVista. Salir runs on OK, or straight from OnLoad when a stored default other than Ask
 * exists. It shows one or two file dialogs, sorts the selections by name and lets
 * FormSubirImagenesModelo.GeneraRutasFinales build the final lists and counter. Callers should
 * check DialogoCompletado, which becomes true only when every dialog shown was confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using PNPTool.Models;
using System.Windows.Media.Animation;
using ClasesGlobalesPNPTool.Models;
using static ClasesGlobalesPNPTool.FuncionesGenerales;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_SubirImagenes.xaml
    /// </summary>
    public partial class Window_SubirImagenes : Window
    {
        public Window_SubirImagenes()
        {
            // ModeloVista is created before InitializeComponent, so any radio-button handler
            // raised while the markup loads already finds it.
            ModeloVista = new FormSubirImagenesModelo();
            InitializeComponent();
            RutasFrontales = [];
            RutrasTraseras = [];
            DialogoCompletado = false;
            ContadorParcialImagenes = 0;
            ModeloVista.OpcionSeleccionada = TiposSalidasAnadirImagenes.F1T1;
            Control_Botones_OkCancelar_Local.Boton_Ok.Click += Boton_Ok_Click;
            Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
            // IsDefault lets Enter trigger the same Salir path as clicking OK.
            Control_Botones_OkCancelar_Local.Boton_Ok.IsDefault = true;

        }
        public string[] RutasFrontales { get; set; }
        public string[] RutrasTraseras { get; set; }
        public bool DialogoCompletado { get; set; }
        public int ContadorParcialImagenes { get; set; }
        private FormSubirImagenesModelo ModeloVista { get; set; }
        public TiposGenerales.TiposSalidasAnadirImagenes SalidasAnadirImagenes { get; set; }
        #region Eventos
        private void RadioButton_11_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ModeloVista.OpcionSeleccionada = TiposGenerales.TiposSalidasAnadirImagenes.F1T1;
        }
        private void RadioButton_N1_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ModeloVista.OpcionSeleccionada = TiposGenerales.TiposSalidasAnadirImagenes.FNT1;
        }
        private void RadioButton_1N_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ModeloVista.OpcionSeleccionada = TiposGenerales.TiposSalidasAnadirImagenes.F1TN;
        }
        private void RadioButton_NN_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ModeloVista.OpcionSeleccionada = TiposGenerales.TiposSalidasAnadirImagenes.FNTN;
        }
        private void Boton_Cancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Boton_Ok_Click(object sender, RoutedEventArgs e)
        {
            Salir();
        }
        #endregion
        #region Funciones
        private void Salir()
        {
            bool MultiSelectFrontal;
            bool MultiSelectSegunda;
            string[] VariablesRutaFrontal = [];
            string[] VariablesRutaSegunda = [];
            int AuxContadorParcialImagenes = 0;
            (MultiSelectFrontal, MultiSelectSegunda) = FormSubirImagenesModelo.DevolverMultiSelect(ModeloVista.OpcionSeleccionada);
            var ResultadoSelectImagenesOk = Dialogos.DialogoSeleccionarFicherosImagenes(ref VariablesRutaFrontal, MultiSelectFrontal);
            // Cancelling the front dialog closes the window with DialogoCompletado still false and
            // the path arrays unchanged.
            if (!ResultadoSelectImagenesOk)
            {
                Close();
                return;
            }
            // Sorting by name makes the later pairing follow file-name order.
            VariablesRutaFrontal = [.. FuncionesGenerales.OrdenaAlfabeticamente(VariablesRutaFrontal)];
            // In the one-to-one mode no second dialog is shown: the fronts and backs come
            // alternated in the first selection. ResultadoSelectImagenesOk keeps the front
            // dialog's true value, and the back array stays empty.
            if (ModeloVista.OpcionSeleccionada != TiposGenerales.TiposSalidasAnadirImagenes.F1T1)
            {
                ResultadoSelectImagenesOk = Dialogos.DialogoSeleccionarFicherosImagenes(ref VariablesRutaSegunda, MultiSelectSegunda);
                if (ResultadoSelectImagenesOk)
                {
                    VariablesRutaSegunda = [.. FuncionesGenerales.OrdenaAlfabeticamente(VariablesRutaSegunda)];
                }
            }
            // In modes other than F1T1 this reflects the back dialog, so cancelling that dialog
            // discards the front selection too and nothing is returned.
            if (ResultadoSelectImagenesOk)
            {
                // When the don't-ask box is checked, the mode is saved as the default, so the next
                // OnLoad goes straight to the file dialogs.
                if (FuncionesGenerales.TransformaboolIsChecked(Form_SubirImagenes_Check_nopreguntar.IsChecked))
                {
                    ConfiguracionesActuales.ConfiguracionPrograma.OpcionDefectoAnadirImagenes = ModeloVista.OpcionSeleccionada;
                }
                // GeneraRutasFinales takes both arrays and the counter by reference and may
                // rewrite all three; the window copies them to its public properties only after it
                // returns.
                FormSubirImagenesModelo.GeneraRutasFinales(ref VariablesRutaFrontal, ref VariablesRutaSegunda, ref AuxContadorParcialImagenes, ModeloVista.OpcionSeleccionada);
                RutasFrontales = VariablesRutaFrontal;
                RutrasTraseras = VariablesRutaSegunda;
                ContadorParcialImagenes = AuxContadorParcialImagenes;
                DialogoCompletado = ResultadoSelectImagenesOk;
                SalidasAnadirImagenes = ModeloVista.OpcionSeleccionada;
            }
            Close();
        }
        private void LocalizaControles()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Imagenes_AnadirImagen");
            Form_SubirImagenes_RadioButton_11.Content = DevuelveCadenaRecurso(Form_SubirImagenes_RadioButton_11.Name);
            Form_SubirImagenes_RadioButton_N1.Content = DevuelveCadenaRecurso(Form_SubirImagenes_RadioButton_N1.Name);
            Form_SubirImagenes_RadioButton_1N.Content = DevuelveCadenaRecurso(Form_SubirImagenes_RadioButton_1N.Name);
            Form_SubirImagenes_RadioButton_NN.Content = DevuelveCadenaRecurso(Form_SubirImagenes_RadioButton_NN.Name);
            Form_SubirImagenes_Check_nopreguntar.Content = DevuelveCadenaRecurso(Form_SubirImagenes_Check_nopreguntar.Name);

        }
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            LocalizaControles();
            // With a stored default, the radio-button options are bypassed: Salir runs at once and
            // closes the window from its own Loaded handler.
            if (ConfiguracionPrograma.OpcionDefectoAnadirImagenes != TiposGenerales.TiposSalidasAnadirImagenes.Ask)
            {
                ModeloVista.OpcionSeleccionada = ConfiguracionPrograma.OpcionDefectoAnadirImagenes;
                Salir();
            }
        }
        #endregion

    }
}
