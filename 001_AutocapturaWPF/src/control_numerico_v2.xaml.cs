/*
 * An integer up-down box that keeps its value in `_Valor` and shows it as text, within
 * [ValorMinimo, ValorMaximo]. Typed text is parsed and clamped to those limits. The increase and
 * decrease handlers read the current text, add or subtract Paso, and stop at the limit. The Valor
 * and Maximum setters only store and show values; they never clamp.
 */
using System;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Controls;

namespace Autocaptura_WPF
{
    /// <summary>
    /// Interaction logic for Control_Numerico_v2.xaml
    /// </summary>
    public partial class Control_Numerico_v2 : UserControl
    {
        /// <summary>
        /// Aumentar and Disminuir reload this from the text before reading it.
        /// </summary>
        int ValorAnterior;
        private int ValorMaximo;
        private int ValorMinimo;
        private int _Valor;
        private int Paso;
        /// <summary>
        /// Setting Valor stores and shows the value without checking it against the limits.
        /// </summary>
        public int Valor
        {
            get
            {
                return _Valor;
            }
            set
            {
                CambioTextoExterior(value);
            }
        }
        /// <summary>
        /// Changing the maximum leaves the current value as it is until the next edit or step.
        /// </summary>
        public int Maximum
        {
            get
            {
                return ValorMaximo;
            }
            set
            {
                CambioValorMaximo(value);
            }
        }
        /// <summary>
        /// Valor is assigned here before the limits below are set.
        /// </summary>
        public Control_Numerico_v2(int valorMaximo, int valorMinimo, int paso)
        {
            InitializeComponent();
            ValorAnterior = 0;
            _Valor = 0;
            Valor = 0;
            ControlNumerico.Text = "0";
            ValorMaximo = valorMaximo;
            ValorMinimo = valorMinimo;
            Paso = paso; 
        }
        public Control_Numerico_v2()
        {
            InitializeComponent();
            ValorAnterior = 0;
            _Valor = 0;
            Valor = 0;
            ControlNumerico.Text = "0";
            // Parameterless defaults: a range of 0 to Int32.MaxValue with a step of 1.
            ValorMaximo = Int32.MaxValue;
            ValorMinimo = 0;
            Paso = 1;
        }
        /// <summary>
        /// Replaces the limits and step; the current value is kept, even if it now falls outside
        /// the new range.
        /// </summary>
        public void CambiaParametros(int valorMaximo, int valorMinimo, int paso)
        {
            ValorAnterior = 0;
            ValorMaximo = valorMaximo;
            ValorMinimo = valorMinimo;
            Paso = paso;
        }
        private void CambioTextoExterior(int valor)
        {
            ValorAnterior = _Valor;
            _Valor = valor;
            ControlNumerico.Text = _Valor.ToString();
        }
        private void CambioValorMaximo(int valor)
        {
            ValorMaximo = valor;
        }

        /// <summary>
        /// Empty or null text counts as 0, and the result is clamped to [ValorMinimo, ValorMaximo];
        /// with a range of 0..10, typing 25 shows 10. Non-numeric or out-of-range text restores
        /// the last value.
        /// </summary>
        private void CambioTexto(object sender, TextChangedEventArgs e)
        {
            string Texto = ((TextBox)sender).Text;
            if (Texto == null) { Texto = "0"; } else { if (Texto == string.Empty) { Texto = "0"; } }
            Int32 Valor;
            // Non-numeric text such as "abc" puts the last accepted value back and returns, so no
            // field changes.
            if (!Int32.TryParse(Texto, out Valor)) { ControlNumerico.Text = _Valor.ToString(); return; }

            if (Valor > ValorMaximo)
            { Valor = ValorMaximo; }
            if (Valor < ValorMinimo)
            { Valor = ValorMinimo; }
            Texto = ((TextBox)sender).Text;
            if (Texto == null) { Texto = "0"; } else { if (Texto == string.Empty) { Texto = "0"; } }
            // ValorAnterior receives the typed number before clamping: in a range of 0..10, typing
            // 25 leaves ValorAnterior at 25 and `_Valor` at 10.
            ValorAnterior = Convert.ToInt32(Texto);
            _Valor = Valor;
            ControlNumerico.Text = Valor.ToString();
        }

        private void Aumentar(object sender, RoutedEventArgs e)
        {
            if (ControlNumerico.Text != string.Empty)
            {
                ValorAnterior = Convert.ToInt32(ControlNumerico.Text);
            }
            else { ValorAnterior = 0; }
            int Valor;
            // Example with a maximum of 10 and a step of 3: text 8 gives 10 and text 5 gives 8;
            // landing exactly on the maximum also takes this branch.
            if (ValorMaximo <= ValorAnterior + Paso)
            {
                Valor = ValorMaximo;
            }
            else
            {
                Valor = ValorAnterior + Paso;
            }
            _Valor = Valor;
            ControlNumerico.Text = Valor.ToString();
        }

        private void Disminuir(object sender, RoutedEventArgs e)
        {
            if (ControlNumerico.Text != string.Empty)
            {
                ValorAnterior = Convert.ToInt32(ControlNumerico.Text);
            }
            else { ValorAnterior = 0; }
            int Valor;
            // Example with a minimum of 0 and a step of 1: text 1 and text 0 both give 0, and text
            // 3 gives 2.
            if (ValorMinimo >= ValorAnterior - Paso)
            {
                Valor = ValorMinimo;
            }
            else
            {
                Valor = ValorAnterior - Paso;
            }
            _Valor = Valor;
            ControlNumerico.Text = Valor.ToString();
        }
    }
}
