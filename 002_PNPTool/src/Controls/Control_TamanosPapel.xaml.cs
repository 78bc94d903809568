/*
 * Lets the user pick a paper size from a preset list, or enter a custom width and height, and
 * choose an orientation, all kept in one `Papel` object. `CargaValores` fills both combo boxes and
 * must run before `CargaConfiguracion`, because the lookup reads the already loaded items. Each
 * selection or text handler updates `Papel` and then calls `ReportaCambioTamanos`, which passes
 * that same instance to `NotificaCambiosPapel`.
 */
using System;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.Tipos;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_TamañosPapel.xaml
    /// </summary>
    public partial class Control_TamanosPapel : UserControl
    {
        /// <summary>
        /// Resultado de los tamaños de papel
        /// </summary>
        public Papel Papel { get; private set; }

        /// <summary>
        /// Constructor del Control
        /// </summary>
        public Control_TamanosPapel()
        {
            this.InitializeComponent();
            // This instance is kept for the control's lifetime and is the object passed to
            // listeners, so they see later edits through it.
            Papel = new Papel();
        }
        /// <summary>
        /// Informa del cambio de tamaño a través de este evento
        /// </summary>
        public Action<Papel> NotificaCambiosPapel { get; set; }
        /// <summary>
        /// Notifica la configuración de papel actual a quien escuche los cambios
        /// </summary>
        public void ReportaCambioTamanos() { NotificaCambiosPapel?.Invoke(Papel); }

        /// <summary>
        /// Carga los valores en el Control de tipos de papel
        /// </summary>
        /// <param name="Portadas">Define si es para portadas para que sea horizontal por defecto</param>
        /// <param name="VerOrientacion">Define si se muestra el selector de orientación</param>
        public void CargaValores(Boolean Portadas, Boolean VerOrientacion)
        {
            this.ComboBoxTamanosPapel.DisplayMemberPath = "Text";
            // Set the source of Tamaño di pagina
            foreach (var _TiposTemp in ComboboxItemTiposPapel.CargarTiposPapel(Portadas))
            {
                ComboBoxTamanosPapel.Items.Add(_TiposTemp);
            }
            // Presets are shown first, so the custom width and height boxes start dimmed and
            // disabled.
            CambiaVisibilidad(Visibility.Hidden);
            ComboBoxTamanosPapel.SelectedIndex = 0;

            ComboboxItem_Imagen Vertical = new ComboboxItem_Imagen
            {
                ImageFuente = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.VERTICAL)
            };
            // The order of insertion matters: index 0 is vertical and index 1 is horizontal, as
            // read by `Boton_Orientacion_SelectionChanged` and `CargaConfiguracion`.
            Boton_Orientacion.Items.Add(Vertical);
            ComboboxItem_Imagen Horizontal = new ComboboxItem_Imagen
            {
                ImageFuente = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.HORIZONTAL)
            };
            Boton_Orientacion.Items.Add(Horizontal);
            Boton_Orientacion.SelectedIndex = 0;
            // Collapsing the column to zero width hides the orientation selector while keeping the
            // grid layout.
            if (!VerOrientacion) this.Columna_Orientacion.Width = new GridLength(0);
        }

        /// <summary>
        /// Cambia la visibilidad de los controles según el estado
        /// </summary>
        /// <param name="Visibilidad">Visible o oculto</param>
        void CambiaVisibilidad(Visibility Visibilidad)
        {
            double Opacidad = 1;
            bool ActivoDesactivado = true;
            // Any value other than `Hidden` enables the boxes at full opacity; `Hidden` only dims
            // them to 0.7 and disables them, since the labels stay visible.
            if (Visibilidad == Visibility.Hidden)
            {
                Opacidad = 0.7;
                ActivoDesactivado = false;
            }
            Label_X.Opacity = Opacidad;
            TextBox_X.Opacity = Opacidad;
            Label_Y.Opacity = Opacidad;
            TextBox_Y.Opacity = Opacidad;

            TextBox_X.IsEnabled = ActivoDesactivado;
            TextBox_Y.IsEnabled = ActivoDesactivado;
        }
        /// <summary>
        /// Encuentra la posición del elemento recibido
        /// </summary>
        /// <param name="ValorEntrada">Valor a buscar</param>
        /// <returns>Valor encontrado</returns>
        int EncontrarValorComboBox(Papel.TiposPapel ValorEntrada)
        {
            // Scans the items until a match is found. If nothing matches, it returns 0, the first
            // entry. The do-while reads item 0 before any count check, so the list must not be
            // empty.
            int PosicionBusqueda = 0, PosicionFinal = 0;
            bool Encontrado = false;
            do
            {
                ComboboxItemTiposPapel TipoIndice = (ComboboxItemTiposPapel)this.ComboBoxTamanosPapel.Items[PosicionBusqueda];
                if (ValorEntrada == TipoIndice.Value)
                {
                    PosicionFinal = PosicionBusqueda;
                    Encontrado = true;
                }
                PosicionBusqueda += 1;
            } while (PosicionBusqueda < this.ComboBoxTamanosPapel.Items.Count && Encontrado == false);
            return PosicionFinal;
        }
        /// <summary>
        /// Carga la configuración
        /// </summary>
        /// <param name="PapelEntrada">Configuración de papel de entrada</param>
        public void CargaConfiguracion(Papel PapelEntrada)
        {
            // Changing the selection first may write a preset size into the boxes, and the lines
            // below then overwrite both the boxes and `Papel.Tamano` with the incoming size.
            ComboBoxTamanosPapel.SelectedIndex = EncontrarValorComboBox(PapelEntrada.NombrePapel);
            TextBox_X.Text = PapelEntrada.Tamano.X.DevuelveValorXUnitAString();
            TextBox_Y.Text = PapelEntrada.Tamano.Y.DevuelveValorXUnitAString();
            // The `TextChanged` handlers stay attached above and parse the text. Copying the
            // values here keeps the exact incoming units rather than the values re-parsed from the
            // text.
            this.Papel.Tamano.X = PapelEntrada.Tamano.X;
            this.Papel.Tamano.Y = PapelEntrada.Tamano.Y;
            if (PapelEntrada.Horizontal)
                Boton_Orientacion.SelectedIndex = 1;
            else
                Boton_Orientacion.SelectedIndex = 0;
            ReportaCambioTamanos();
        }

        private void Boton_Orientacion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Boton_Orientacion.SelectedIndex == 1)
            {
                this.Papel.Horizontal = true;
                Boton_Orientacion.ToolTip=FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Label_PapelHorizontal");
            }
            else
            {
                this.Papel.Horizontal = false;
                Boton_Orientacion.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Label_PapelVertical");
            }
            ReportaCambioTamanos();
        }

        private void TextBox_X_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Papel.Tamano.X = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
            ReportaCambioTamanos();
        }

        private void TextBox_Y_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Papel.Tamano.Y = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
            ReportaCambioTamanos();
        }

        private void ComboBoxTamanosPapel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Papel.NombrePapel = ((ComboboxItemTiposPapel)ComboBoxTamanosPapel.SelectedItem).Value;
            // Relies on the custom entry's position in the combo matching the numeric value of
            // `Personalizado`.
            if (ComboBoxTamanosPapel.SelectedIndex == (int)Papel.TiposPapel.Personalizado)
            {
                CambiaVisibilidad(Visibility.Visible);
            }
            else
            {
                CambiaVisibilidad(Visibility.Hidden);
                // The preset size is in millimetres. For example, a width of 210 becomes
                // `XUnit.FromMillimeter(210)` and is then shown as text.
                System.Drawing.Size TamaniPapel = Papel.DevuelveTamanoPapel(((ComboboxItemTiposPapel)ComboBoxTamanosPapel.SelectedItem).Value);
                // The handlers are detached so that filling both boxes does not trigger two extra
                // notifications, and the single report at the end covers the whole change.
                this.TextBox_X.TextChanged -= TextBox_X_TextChanged;
                this.TextBox_Y.TextChanged -= TextBox_Y_TextChanged;
                TextBox_X.Text = XUnit.FromMillimeter(TamaniPapel.Width).DevuelveValorXUnitAString();
                TextBox_Y.Text = XUnit.FromMillimeter(TamaniPapel.Height).DevuelveValorXUnitAString();
                // `Papel.Tamano` is parsed back from the displayed text, so the stored size equals
                // what the user sees after string formatting.
                this.Papel.Tamano.X = XUnit.DevuelveValorStringAXUnit(TextBox_X.Text);
                this.Papel.Tamano.Y = XUnit.DevuelveValorStringAXUnit(TextBox_Y.Text);
                this.TextBox_X.TextChanged += TextBox_X_TextChanged;
                this.TextBox_Y.TextChanged += TextBox_Y_TextChanged;
            }
            ReportaCambioTamanos();
        }
    }
}
