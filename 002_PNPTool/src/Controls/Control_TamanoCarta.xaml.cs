using System;
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_TamañoCarta.xaml
    /// </summary>
    public partial class Control_TamanoCarta : UserControl
    {
        /// <summary>
        /// Relación entre ancho y alto que se mantiene con el candado cerrado
        /// </summary>
        double Ratio;
        /// <summary>
        /// ¿Se permite bloquear el ratio? Evita permitir tamaños de imagen incorrecto
        /// </summary>
        public Boolean CandadoAbierto { get; private set; } 

        /// <summary>
        /// Informa del cambio de tamaño a través de este evento
        /// </summary>
        public Action<PuntoXUnit> NotificaCambioTamanos { get; set; }

        /// <summary>
        /// Variable que contiene los tamaños X e Y
        /// </summary>
        PuntoXUnit MedidasInternas;
        /// <summary>
        /// Devuelve las medidas que hay en este control
        /// </summary>
        public PuntoXUnit Medidas
        {
            // Returns the live internal instance, so a caller that changes X or Y on it changes
            // this control's state without updating the text boxes or notifying anyone.
            get { return MedidasInternas; }
            set
            {
                // Setting the property never stores the caller's object directly;
                // CargaConfiguracion copies it and rewrites both text boxes.
                CargaConfiguracion(value);
            }
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Control_TamanoCarta()
        {
            this.InitializeComponent();
            CandadoAbierto = true;
            MedidasInternas = new PuntoXUnit();
            ImagenAlto.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Alto");
            ImagenAncho.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Ancho");
            Boton_Swap.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_Principal_Boton_IntercambiarImagenes_Small");
        }

        /// <summary>
        /// Carga la configuración
        /// </summary>
        /// <param name="MedidaEntrada">Valor de entrada de las dimensiones</param>
        public void CargaConfiguracion(PuntoXUnit MedidaEntrada)
        {
            // A copy is taken so later edits in this control do not alter the object the caller
            // passed in.
            MedidasInternas = new PuntoXUnit(MedidaEntrada);
            MedidaX.TextChanged -= MedidaX_TextChanged;
            MedidaY.TextChanged -= MedidaY_TextChanged;
            MedidaX.Text = MedidaEntrada.X.DevuelveValorXUnitAString();
            MedidaY.Text = MedidaEntrada.Y.DevuelveValorXUnitAString();
            MedidaX.TextChanged += MedidaX_TextChanged;
            MedidaY.TextChanged += MedidaY_TextChanged;
            ReportaCambioTamanos();
        }

        /// <summary>
        /// Intercambia las posiciones de X e Y
        /// </summary>
        private void Boton_Swap_Click(object sender, RoutedEventArgs e)
        {
            // Handlers are detached so writing the swapped values into the boxes does not re-run
            // the ratio logic and overwrite one side before the other is written.
            MedidaX.TextChanged -= MedidaX_TextChanged;
            MedidaY.TextChanged -= MedidaY_TextChanged;
            (MedidasInternas.Y, MedidasInternas.X) = (MedidasInternas.X, MedidasInternas.Y);
            MedidaX.Text = MedidasInternas.X.DevuelveValorXUnitAString();
            MedidaY.Text = MedidasInternas.Y.DevuelveValorXUnitAString();
            MedidaX.TextChanged += MedidaX_TextChanged;
            MedidaY.TextChanged += MedidaY_TextChanged;
            ReportaCambioTamanos();
        }

        /// <summary>
        /// Cambia el estado del candado y define el ratio
        /// </summary>
        private void Boton_Candado_Click(object sender, RoutedEventArgs e)
        {
            CandadoAbierto = !CandadoAbierto;
            if (CandadoAbierto)
            {
                ImagenCandado.Source = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.LOCK_OPEN);
            }
            else
            {
                // A zero height would make the division below infinite or NaN, so the ratio falls
                // back to 1.0 and a locked edit then keeps both sides equal.
                if (MedidasInternas.Y == XUnit.Zero)
                    Ratio = 1.0;
                else
                    Ratio = (double)MedidasInternas.X / (double)MedidasInternas.Y;
                ImagenCandado.Source = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.LOCK_CLOSE);
            }
        }

        private void MedidaX_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box counts as zero so the size stays defined while the user clears the
            // field.
            if (((TextBox)sender).Text == string.Empty)
                MedidasInternas.X = (XUnit)0;
            else
                MedidasInternas.X = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
            if (CandadoAbierto == false)
            {
                // Detached so the programmatic write to the height box does not fire its handler
                // and recompute the width in a loop.
                MedidaY.TextChanged -= MedidaY_TextChanged;
                // Height = width / Ratio; with Ratio 0.716 a width of 70 gives a height of about
                // 97.8.
                MedidasInternas.Y = (XUnit)((double)MedidasInternas.X * (1.0 / Ratio));
                MedidaY.Text = MedidasInternas.Y.DevuelveValorXUnitAString();
                MedidaY.TextChanged += MedidaY_TextChanged;
            }
            ReportaCambioTamanos();
        }
        private void MedidaY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)e.OriginalSource).Text == string.Empty)
                Medidas.Y = (XUnit)0;
            else
                Medidas.Y = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
            if (CandadoAbierto == false)
            {
                MedidaX.TextChanged -= MedidaX_TextChanged;
                // Width = height * Ratio, the inverse of the width handler, so both directions
                // keep the same ratio.
                MedidasInternas.X = (XUnit)((double)MedidasInternas.Y * Ratio);
                MedidaX.Text = MedidasInternas.X.DevuelveValorXUnitAString();
                MedidaX.TextChanged += MedidaX_TextChanged;
            }
            ReportaCambioTamanos();
        }


        /// <summary>
        /// Notifica las medidas actuales a quien escuche los cambios
        /// </summary>
        public void ReportaCambioTamanos() { NotificaCambioTamanos?.Invoke(Medidas); }

        /// <summary>
        /// Refresca el texto después de inicializar el propio control
        /// </summary>
        void OnLoad(object sender, RoutedEventArgs e)
        {
            ImagenAncho.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Ancho");
            ImagenAlto.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Alto");
            Boton_candado.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Bloquea_Ratio");
        }
    }
}
