/*
 * Edits the calibration-mark part of a header/footer setting: a checkbox to show the mark, a size
 * in points, and an X/Y position. CargaConfiguracion works on a clone of the given EncabezadoPie,
 * so edits reach the caller only when it reads EncabezadoPieLocal back. Each text box handler
 * parses its text straight into that clone. The checkbox handler both stores the flag and shows or
 * hides the size and position fields.
 */
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_MarcaCalibracion.xaml
    /// </summary>
    public partial class Control_MarcaCalibracion : UserControl
    {
         
            /// <summary>
            /// Replaced by a fresh clone on every CargaConfiguracion, so a reference taken to it
            /// earlier stops receiving edits.
            /// </summary>
            public  EncabezadoPie EncabezadoPieLocal { get; private set; }

        public Control_MarcaCalibracion()
            {
            InitializeComponent();

            EncabezadoPieLocal = new EncabezadoPie();
            }

            private void Form_Setup_Encabezado_CheckMarcaCalibracion_Checked(object sender, RoutedEventArgs e)
            {
                // Reads IsChecked instead of relying on which event fired, so the same code is
                // correct when called directly from CargaConfiguracion.
                EncabezadoPieLocal.MostrarCalibracion = FuncionesGenerales.TransformaboolIsChecked(Form_Setup_Encabezado_CheckMarcaCalibracion.IsChecked);

                Visibility Aux_visibility = Visibility.Visible;
                if (EncabezadoPieLocal.MostrarCalibracion is false)
                {
                    Aux_visibility = Visibility.Hidden;
                }

                Label_Tamano.Visibility = Aux_visibility;
                Label_X.Visibility = Aux_visibility;
                Label_Y.Visibility = Aux_visibility;
                Form_Setup_Encabezado_TextBox_tamano_MarcaCalibracion_X.Visibility= Aux_visibility;
                Form_Setup_Encabezado_TextBox_tamano_MarcaCalibracion_Y.Visibility = Aux_visibility;
                Form_Setup_Encabezado_TamanoMarcaCalibracion.Visibility = Aux_visibility;
            }

        private void Tamano_TextChanged(object sender, TextChangedEventArgs e)
        {
            EncabezadoPieLocal.TamanoMarcaCalibracion = XUnit.DevuelveValorStringAXUnit(Form_Setup_Encabezado_TamanoMarcaCalibracion.Text, ClasesGlobalesPNPTool.Tipos.TiposGenerales.TiposUnidades.pt);
        }


        public void CargaConfiguracion(EncabezadoPie EncabezadoPieEntrada)
        {
            EncabezadoPieLocal = EncabezadoPieEntrada.Clone();

            Form_Setup_Encabezado_CheckMarcaCalibracion.IsChecked = EncabezadoPieLocal.MostrarCalibracion;
            // Called by hand because setting IsChecked to the value it already holds raises no
            // event, and the fields' visibility must still match the loaded flag.
            this.Form_Setup_Encabezado_CheckMarcaCalibracion_Checked(new object(), new RoutedEventArgs());

            // The size box shows and edits TamanoMarcaCalibracion, the corner mark size, in points.
            Form_Setup_Encabezado_TamanoMarcaCalibracion.Text = EncabezadoPieLocal.TamanoMarcaCalibracion.DevuelveValorXUnitAString(ClasesGlobalesPNPTool.Tipos.TiposGenerales.TiposUnidades.pt, false, false);
            // The position uses the overload without a unit, unlike the size, which is fixed in
            // points; the tooltips set in OnLoad label the two units accordingly.
            Form_Setup_Encabezado_TextBox_tamano_MarcaCalibracion_X.Text = EncabezadoPieLocal.PosicionMarcaCalibracion.X.DevuelveValorXUnitAString(false, false);
            Form_Setup_Encabezado_TextBox_tamano_MarcaCalibracion_Y.Text = EncabezadoPieLocal.PosicionMarcaCalibracion.Y.DevuelveValorXUnitAString(false, false);
        }

        
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // The checkbox caption is looked up using the control's own Name as the resource key.
            Form_Setup_Encabezado_CheckMarcaCalibracion.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Encabezado_CheckMarcaCalibracion.Name);
            Label_Tamano.ToolTip = "(pt)";
            Label_X.ToolTip = "X (" + ConfiguracionPrograma.TerminoSistemaMetrico + ")";
            Label_Y.ToolTip = "Y (" + ConfiguracionPrograma.TerminoSistemaMetrico + ")";
        }

        private void Tamano_X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Parses with the default unit, matching how CargaConfiguracion formats X.
            EncabezadoPieLocal.PosicionMarcaCalibracion.X = XUnit.DevuelveValorStringAXUnit(((TextBox)e.OriginalSource).Text);
        }

        private void Tamano_Y_TextChanged(object sender, TextChangedEventArgs e)
        {
            EncabezadoPieLocal.PosicionMarcaCalibracion.Y = XUnit.DevuelveValorStringAXUnit(((TextBox)e.OriginalSource).Text);
        }
    }
}
