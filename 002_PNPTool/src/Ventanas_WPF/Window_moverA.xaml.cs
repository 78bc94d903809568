/*
 * Asks for one number: either a target position capped at a caller-given maximum, or a copy count
 * capped at 1000 and prefilled with the current value. Each text edit re-parses Valor, and the
 * button clamps it and sets BienCerrada so the caller can tell a confirmed value from a window
 * closed otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using PNPTool.Controls;

namespace PNPTool.Ventanas_WPF
{
    public partial class Window_moverA : System.Windows.Window
    {
        public int Valor { get; private set; }
        public bool BienCerrada;
        readonly int VMaximo;

        public Window_moverA(int Maximo, bool NumeroCopias, Window VentanaEntrada)
        {
            InitializeComponent();
            Owner = VentanaEntrada;

            MoverA_Valor.Focus();
            BienCerrada = false;

            if (!NumeroCopias)//Si no son copias, pone el máximo al que puede llegar. No se permite 0.
            {
                VMaximo = Maximo;

                Title = FuncionesGenerales.DevuelveCadenaRecurso("Form_MoverA_Boton_Mover");
                Form_MoverA_LabelPosicion.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_MoverA_LabelPosicion.Name);
            }
            else
            {
                VMaximo = 1000;

                Title = FuncionesGenerales.DevuelveCadenaRecurso("MenuContextualPanelImagen_CambiarCopias");
                Form_MoverA_LabelPosicion.Content = "#";
                MoverA_Valor.Text = Maximo.ToString();
            }

            // Puts the caret after any prefilled text.
            MoverA_Valor.Select(MoverA_Valor.Text.Length, 0);
            // Limits typing to the digit count of the cap, so a cap of 1000 allows four digits.
            MoverA_Valor.MaxLength = VMaximo.ToString().Length;
            Form_MoverA_Boton_Mover.ToolTip = Title;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Valor = FuncionesGenerales.Convertir_StringAInt(MoverA_Valor.Text);
        }

        /// <summary>
        /// Clamps before closing: with a cap of 25, an entry of 40 becomes 25, and 0 becomes 1.
        /// </summary>
        private void Boton_MoverA(object sender, RoutedEventArgs e)
        {
            if (Valor > VMaximo)
            {
                Valor = VMaximo;
            }

            if (0 == Valor)
            {
                Valor = 1;
            }

            BienCerrada = true;
            Close();
        }
    }
}
