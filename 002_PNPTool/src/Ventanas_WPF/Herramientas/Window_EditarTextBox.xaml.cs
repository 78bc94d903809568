using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using PNPTool.Models;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    /// <summary>
    /// Lógica de interacción para Window_EditarTextBox.xaml
    /// </summary>
    public partial class Window_EditarTextBox : Window
    {
        /// <summary>
        /// Updated on every keystroke, so it holds the text even when the dialog closes with false.
        /// Callers should read it only after a true result.
        /// </summary>
        public string NombreCarta;

        public Window_EditarTextBox(Window VentanaEntrada)
        {
            InitializeComponent();
            Owner = VentanaEntrada;
            NombreCarta = string.Empty;

            //Registramos el evento Click para el boton Ok
            Botones_OkCancelar.Boton_Ok.Click += Boton_Ok_Click;
            // IsDefault lets Enter trigger the same handler as clicking Ok.
            Botones_OkCancelar.Boton_Ok.IsDefault = true;

            //Registramos el evento BotonCancelar
            Botones_OkCancelar.Boton_Cancelar.Click += Boton_Cancelar;

            //Indicamos un evento para la tecla esc
            PreviewKeyDown += HandleEsc;
            // Focus is requested before the window is shown, so the user can type straight away.
            Texto.Focus();
        }

        //Este metodo cierra la ventana al pulsar la tecla Escape
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the TextBox handles the key, so Escape closes the dialog
            // even while typing.
            if (e.Key == Key.Escape)
            {
                Cerrar(false);
            }
        }

        /// <summary>
        /// Cerramos la ventana cuando se produce un evento click en el boton ok
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Boton_Ok_Click(object sender, RoutedEventArgs e)
        {
            // An empty name counts as cancel: the caller gets false rather than an empty card
            // name.
            if (Texto.Text == null || Texto.Text == string.Empty)
            {
                Cerrar(false);
                return;
            }

            Cerrar(true);
        }


        /// <summary>
        /// Cargamos el texto del TextBox en la carta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Texto_TextChanged(object sender, TextChangedEventArgs e)
        {
            NombreCarta = Texto.Text;
        }

        /// <summary>
        /// Cerramos el formulario cuando se produce un evento click en el boton cancelar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Boton_Cancelar(object sender, RoutedEventArgs e)
        {
            Cerrar(false);
        }

        /// <summary>
        /// Metodo que se ejecuta al cerrar la ventana
        /// </summary>
        /// <param name="Salida"></param>
        void Cerrar(bool Salida)
        {
            // The result is set before Close so the caller of ShowDialog sees it as the return
            // value.
            DialogResult = Salida;
            Close();
        }

    }
}
