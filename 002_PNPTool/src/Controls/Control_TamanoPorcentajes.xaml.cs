using System;
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_TamañoPorcentajes.xaml
    /// </summary>
    public partial class Control_TamanoPorcentajes : UserControl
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
        public Action<PuntoXY> NotificaCambioTamanos { get; set; }

        /// <summary>
        /// Variable que contiene los tamaños X e Y
        /// </summary>
        PuntoXY MedidasInternas;
        /// <summary>
        /// Devuelve las medidas que hay en este control
        /// </summary>
        public PuntoXY Medidas
        {
            // Returns the live internal instance, so outside changes to it bypass the text boxes
            // and notification.
            get { return MedidasInternas; }
            set
            {
                CargaConfiguracion(value); 
            }
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Control_TamanoPorcentajes()
        {
            this.InitializeComponent();
            CandadoAbierto = true;
            MedidasInternas = new PuntoXY();
            ImagenAlto.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Alto");
            ImagenAncho.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Ancho");
            // The constructor leaves the lock closed with a 1:1 ratio, so edits to one percentage
            // mirror onto the other until the lock is opened.
            CandadoAbierto = false;
            Ratio = 1;
        }

        /// <summary>
        /// Carga la configuración
        /// </summary>
        /// <param name="MedidaEntrada">Valor de entrada de las dimensiones</param>
        public void CargaConfiguracion(PuntoXY MedidaEntrada)
        {
            // The caller's object is stored as it is, without a copy, so edits made here are
            // visible to whoever passed it in.
            MedidasInternas = MedidaEntrada;
            MedidaX.TextChanged -= MedidaX_TextChanged;
            MedidaY.TextChanged -= MedidaY_TextChanged;
            MedidaX.Text = MedidaEntrada.X.ToString();
            MedidaY.Text = MedidaEntrada.Y.ToString();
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
                // A zero height would give an infinite or NaN ratio, so it falls back to 1.0.
                if(MedidasInternas.Y ==0)
                    Ratio = 1.0;
                else
                    Ratio = MedidasInternas.X / (double)MedidasInternas.Y;
                ImagenCandado.Source = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.LOCK_CLOSE);
            }
        }

        private void MedidaX_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text that does not convert becomes 0, the default given to Convertir_StringAInt.
            MedidasInternas.X = FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);
            if (CandadoAbierto == false)
            {
                MedidaY.TextChanged -= MedidaY_TextChanged;
                // Result is rounded to an integer; with Ratio 1.5 a width of 100 gives a height of
                // 67.
                MedidasInternas.Y = Convert.ToInt32(MedidasInternas.X * (1.0 / Ratio));
                MedidaY.Text = MedidasInternas.Y.ToString();
                MedidaY.TextChanged += MedidaY_TextChanged;
            }
            ReportaCambioTamanos();
        }
        private void MedidaY_TextChanged(object sender, TextChangedEventArgs e)
        {
            Medidas.Y= FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);

            if (CandadoAbierto == false)
            {
                MedidaX.TextChanged -= MedidaX_TextChanged;
                // Rounded the same way; repeated locked edits can drift by one from the exact
                // ratio.
                MedidasInternas.X = Convert.ToInt32(MedidasInternas.Y * Ratio);
                MedidaX.Text = MedidasInternas.X.ToString();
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
