/*
 * Edits the offset and rotation applied to the back face. CargaConfiguracion stores the given
 * PuntoXUnit and rotation and writes them into the text boxes. Each box's TextChanged handler then
 * parses later edits back into Desplazamiento or Rotacion for the caller to read.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_ConfiguracionCaraTrasera.xaml
    /// </summary>
    public partial class Control_ConfiguracionCaraTrasera : UserControl
    {

        public PuntoXUnit Desplazamiento { get; private set; }
        public double Rotacion { get; private set; }

        public Control_ConfiguracionCaraTrasera()
        {
            InitializeComponent();
            Desplazamiento = new PuntoXUnit();
            Rotacion = 0;
        }

        public void CargaConfiguracion(PuntoXUnit DesplazamientoEntrada, double RotacionEntrada)
        {
            // Desplazamiento becomes the caller's own object, so edits in the X and Y boxes change
            // that same object's fields.
            Desplazamiento = DesplazamientoEntrada;
            Desplazamiento_X.Text = DesplazamientoEntrada.X.DevuelveValorXUnitAString();
            Desplazamiento_Y.Text = DesplazamientoEntrada.Y.DevuelveValorXUnitAString();

            Rotacion = RotacionEntrada;
            // Setting the texts raises the TextChanged handlers, which parse the values back into
            // the properties.
            Texto_Rotacion_Decimal.Text = Rotacion.ToString();

            Texto_Rotacion_Decimal.AceptaValoresNegativos = true;
            Desplazamiento_X.AceptaValoresNegativos = true;
            Desplazamiento_Y.AceptaValoresNegativos = true;
        }

        private void Desplazamiento_X_TextChanged(object sender, TextChangedEventArgs e)
        {
            Desplazamiento.X = ClasesGlobalesPNPTool.Tipos.XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
        }

        private void Desplazamiento_Y_TextChanged(object sender, TextChangedEventArgs e)
        {
            Desplazamiento.Y = ClasesGlobalesPNPTool.Tipos.XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
        }

        private void Texto_Rotacion_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Empty text, or a lone minus sign left while typing a negative value, gives 0 instead
            // of being converted. For example, "-12.5" goes on to Convertir_ADoble.
            if (txt.Text == null || txt.Text == String.Empty || txt.Text == "-")
            {
                Rotacion = 0;
            }
            else
            {
                Rotacion = FuncionesGenerales.Convertir_ADoble(txt.Text);
            }
        }
    }
}
