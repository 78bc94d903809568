/*
 * Defines four WPF user controls for a setup form: a millimetre/inch selector, a pair of X/Y
 * spacing boxes, a slider that reports its value through a callback, and a rows/columns table for
 * a print layout. The table control keeps its own copy of the layout, grid and project type.
 * HayCambio supplies new context, and the count text boxes update the rows and columns. Every path
 * ends in ActualizaPreviewEtiquetasConfiguracionTamanoMax, which recolours the size labels against
 * the paper and raises NotificaNuevasFilasColumnas. HayCambio should run before recalculation,
 * since CuadriculaLocal and TipoProyecto are only set there.
 */
using System.Windows;
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls
{
    public partial class Control_Selector_UnidadesMedida : UserControl
    {
        /// <summary>
        /// Set by EstableceValor and by the two radio-button clicks; the clicks only ever store mm
        /// or inch.
        /// </summary>
        public TiposGenerales.TiposUnidades UnidadSeleccionada { get; set; }

        public Control_Selector_UnidadesMedida()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property is assigned directly because setting IsChecked from code raises Checked,
        /// not Click, so the click handlers do not run here.
        /// </summary>
        public void EstableceValor(TiposGenerales.TiposUnidades UnidadEntrada)
        {
            UnidadSeleccionada = UnidadEntrada;
            // Any unit other than mm checks the imperial button, but UnidadSeleccionada keeps the
            // exact value that was passed in.
            if (UnidadEntrada == TiposGenerales.TiposUnidades.mm)
                Form_Setup_PnpTool_RadioButton_Smetrico.IsChecked = true;
            else
                Form_Setup_PnpTool_RadioButton_Simperial.IsChecked = true;
        }

        /// <summary>
        /// The resource keys are the buttons' own Name values, so renaming a button in XAML changes
        /// which string is looked up.
        /// </summary>
        public void Traduce()
        {
            Form_Setup_PnpTool_RadioButton_Smetrico.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_PnpTool_RadioButton_Smetrico.Name);
            Form_Setup_PnpTool_RadioButton_Simperial.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_PnpTool_RadioButton_Simperial.Name);
        }

        private void Form_Setup_PnpTool_RadioButton_Smetrico_Click(object sender, RoutedEventArgs e) { UnidadSeleccionada = TiposGenerales.TiposUnidades.mm; }
        private void Form_Setup_PnpTool_RadioButton_Simperial_Click(object sender, RoutedEventArgs e) { UnidadSeleccionada = TiposGenerales.TiposUnidades.inch; }
    }

    public partial class Control_SeparacionCarta : UserControl
    {
        /// <summary>
        /// Rebuilt from the text boxes on every edit, or replaced wholesale by CargaConfiguracion.
        /// </summary>
        public ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit Medidas { get; private set; }

        public Control_SeparacionCarta()
        {
            InitializeComponent();
            // Medidas is created before the texts are set because the TextChanged handlers below
            // write into it.
            Medidas          = new ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit();
            MedidaX.Text     = "0";
            MedidaY.Text     = "0";
            ImagenAlto.ToolTip  = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_LabelSeparacionY");
            ImagenAncho.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_LabelSeparacionX");
        }

        private void MedidaX_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text becomes a zero value instead of being parsed; all other text goes through
            // DevuelveValorStringAXUnit.
            if (((TextBox)sender).Text == string.Empty) { Medidas.X = (ClasesGlobalesPNPTool.Tipos.XUnit)0; return; }
            Medidas.X = ClasesGlobalesPNPTool.Tipos.XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
        }

        /// <summary>
        /// Medidas is replaced first; setting the texts then raises TextChanged, so X and Y are
        /// re-parsed from their formatted strings back into Medidas.
        /// </summary>
        public void CargaConfiguracion(ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit SeparacionEntrada)
        {
            Medidas      = SeparacionEntrada;
            MedidaX.Text = SeparacionEntrada.X.DevuelveValorXUnitAString();
            MedidaY.Text = SeparacionEntrada.Y.DevuelveValorXUnitAString();
        }

        private void MedidaY_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same rule as for X: empty text gives zero, anything else is parsed.
            if (((TextBox)sender).Text == string.Empty) { Medidas.Y = (ClasesGlobalesPNPTool.Tipos.XUnit)0; return; }
            Medidas.Y = ClasesGlobalesPNPTool.Tipos.XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
        }
    }

    public partial class Control_Slider : UserControl
    {
        /// <summary>
        /// Optional callback; every notification uses ?.Invoke, so leaving it null is allowed.
        /// </summary>
        public System.Action<double> NotificaCambioValor { get; set; }

        public Control_Slider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Value is set last so it lands inside the new Minimum..Maximum range; setting it raises
        /// ValueChanged, which reaches NotificaCambioValor if that is already assigned.
        /// </summary>
        public void Inicializa(double tick, double small, double Min, double Max, double Valor)
        {
            Slider_Zoom.TickFrequency = tick;
            Slider_Zoom.SmallChange   = small;
            Slider_Zoom.Minimum       = Min;
            Slider_Zoom.Maximum       = Max;
            Slider_Zoom.Value         = Valor;
        }

        private void Slider_Zoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // When the previous value was exactly 0, the callback gets 0 instead of the new value:
            // moving 0→1 reports 0, then 1→2 reports 2.
            if (e.OldValue == 0) { NotificaCambioValor?.Invoke(0); return; }
            NotificaCambioValor?.Invoke(e.NewValue);
        }

        /// <summary>
        /// Only the sign of NuevoValor matters: 120 steps +1, -3 steps -1, and 0 steps +1,
        /// regardless of SmallChange.
        /// </summary>
        public void CambiaValor(double NuevoValor)
        {
            double val = NuevoValor < 0 ? -1 : 1;
            Slider_Zoom.Value += val;
        }

        /// <summary>
        /// The popup is open only while the thumb is being dragged.
        /// </summary>
        private void Slider_Zoom_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e) { Popup_Zoom.IsOpen = true; }
        private void Slider_Zoom_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) { Popup_Zoom.IsOpen = false; }
    }

    public partial class Control_Tabla : UserControl
    {
        /// <summary>
        /// Red marks a total size larger than the paper on that axis; dark green marks one that
        /// fits.
        /// </summary>
        private System.Windows.Media.SolidColorBrush ColorRojo;
        private System.Windows.Media.SolidColorBrush ColorVerde;
        /// <summary>
        /// Last result of FormSetupModelo.EstableceTamanoTotal, used only for the label comparison.
        /// </summary>
        private ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit TamanoTotal;
        /// <summary>
        /// X holds columns and Y holds rows; every change is mirrored into
        /// Disposicion.Columnas/Filas.
        /// </summary>
        public ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXY FilasColumnas { get; private set; }
        public ClasesGlobalesPNPTool.Tipos.TiposGenerales.ImagenesTraseras ImagenTrasera;
        private ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion TipoProyecto { get; set; }
        private ClasesGlobalesPNPTool.EspacioProyecto.Cuadricula CuadriculaLocal { get; set; }
        public System.Action<ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXY> NotificaNuevasFilasColumnas { get; set; }
        public ClasesGlobalesPNPTool.EspacioProyecto.DisposicionImpresion Disposicion { get; set; }
        public bool DobleCara { get; set; }

        public Control_Tabla()
        {
            InitializeComponent();
            TamanoTotal      = new ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit();
            Disposicion      = new ClasesGlobalesPNPTool.EspacioProyecto.DisposicionImpresion();
            FilasColumnas    = new ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXY();
            CuadriculaLocal  = new ClasesGlobalesPNPTool.EspacioProyecto.Cuadricula();
            ColorRojo        = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            ColorVerde       = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGreen);
            DobleCara         = false;
            ImagenTrasera     = ClasesGlobalesPNPTool.Tipos.TiposGenerales.ImagenesTraseras.SinTrasera;
        }

        private void NotificaCambio() { NotificaNuevasFilasColumnas?.Invoke(FilasColumnas); }

        private void Form_Setup_Disposicion_TextBox_MaxColumnas_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This handler never writes back to its own text box, so, unlike the rows handler, it
            // does not need to detach itself.
            FilasColumnas.X        = FuncionesGenerales.Convertir_StringAInt(Form_Setup_Disposicion_TextBox_MaxColumnas.Text, 1);
            Disposicion.Columnas   = FilasColumnas.X;
            ActualizaPreviewEtiquetasConfiguracionTamanoMax();
        }

        private void Form_Setup_Disposicion_TextBox_MaxFilas_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Detached so that rewriting the text below does not re-enter this handler; it is
            // reattached as the last step.
            Form_Setup_Disposicion_TextBox_MaxFilas.TextChanged -= Form_Setup_Disposicion_TextBox_MaxFilas_TextChanged;
            int Filas = FuncionesGenerales.Convertir_StringAInt(Form_Setup_Disposicion_TextBox_MaxFilas.Text, 1);
            // In a gutter setup an odd count drops by one after the warning: 5 becomes 4, and 1
            // becomes 0.
            if (Filas % 2 != 0 && FuncionesGenerales.SetupEsGlutter(DobleCara, ImagenTrasera))
            {
                Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Gutter_paginas_par"));
                Filas--;
            }
            // Written back even when unchanged, which replaces the typed text with the parsed
            // number's string.
            Form_Setup_Disposicion_TextBox_MaxFilas.Text = Filas.ToString();
            FilasColumnas.Y      = Filas;
            Disposicion.Filas    = FilasColumnas.Y;
            ActualizaPreviewEtiquetasConfiguracionTamanoMax();
            Form_Setup_Disposicion_TextBox_MaxFilas.TextChanged += Form_Setup_Disposicion_TextBox_MaxFilas_TextChanged;
        }

        private void ActualizaPreviewEtiquetasConfiguracionTamanoMax()
        {
            // In automatic mode the counts are recomputed first; when they differ,
            // CalculaAutomaticamente writes the text boxes and calls back into this method.
            if (Disposicion.CalcularAutomaticamente) CalculaAutomaticamente();

            ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit TamaooPapel = new ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXUnit() { X = Disposicion.Papel.Tamano.X, Y = Disposicion.Papel.Tamano.Y };
            // The paper is swapped to landscape: 210×297 becomes 297×210, so X is compared against
            // the laid-out width.
            if (Disposicion.Papel.Horizontal) { (TamaooPapel.X, TamaooPapel.Y) = (TamaooPapel.Y, TamaooPapel.X); }

            TamanoTotal = ClasesGlobalesPNPTool.Models.FormSetupModelo.EstableceTamanoTotal(CuadriculaLocal, Disposicion, TipoProyecto);

            // Both sides are compared in millimetres, so the check works whichever unit each value
            // uses.
            if      (TamanoTotal.X.Millimeter > TamaooPapel.X.Millimeter) Form_Setup_Disposicion_LabelMaxColumnas.Foreground = ColorRojo;
            else                                                          Form_Setup_Disposicion_LabelMaxColumnas.Foreground = ColorVerde;

            if      (TamanoTotal.Y.Millimeter > TamaooPapel.Y.Millimeter) Form_Setup_Disposicion_LabelMaxFilas.Foreground   = ColorRojo;
            else                                                          Form_Setup_Disposicion_LabelMaxFilas.Foreground   = ColorVerde;

            Form_Setup_Disposicion_LabelMaxColumnas.Content = TamanoTotal.X.DevuelveValorXUnitAString(true, false);
            Form_Setup_Disposicion_LabelMaxFilas.Content    = TamanoTotal.Y.DevuelveValorXUnitAString(true, false);
            // Every count or paper change ends here, so the sheet sketch follows typed counts too.
            NotificaCambio();
        }

        /// <summary>
        /// The incoming layout is copied into Disposicion rather than kept by reference.
        /// </summary>
        public void CargaConfiguracion(ClasesGlobalesPNPTool.EspacioProyecto.DisposicionImpresion DisposicionEntrada)
        {
            Disposicion.Copiar(DisposicionEntrada);
            FilasColumnas.X = Disposicion.Columnas;
            FilasColumnas.Y = Disposicion.Filas;
            // The lock icon and the text-box enabling are set before the texts, and the texts then
            // raise their TextChanged handlers, which may still trim an odd row count.
            CambiaIconoCandado();
            Form_Setup_Disposicion_TextBox_MaxColumnas.Text = Disposicion.Columnas.ToString();
            Form_Setup_Disposicion_TextBox_MaxFilas.Text    = Disposicion.Filas.ToString();
            ActualizaPreviewEtiquetasConfiguracionTamanoMax();
            BloqueaControles();
        }

        /// <summary>
        /// Hidden, not Collapsed, so Miniatura and Nativo projects keep the control's space in the
        /// layout.
        /// </summary>
        private void BloqueaControles()
        {
            Visibility VisEntrada = Visibility.Visible;
            if (FuncionesGenerales.In(TipoProyecto, ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Miniatura, ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.Nativo))
                VisEntrada = Visibility.Hidden;
            Visibility = VisEntrada;

            bool Habilita = true;
            // Only PDF projects get a disabled control; every other type stays enabled.
            if (TipoProyecto == ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion.PDF) Habilita = false;
            IsEnabled = Habilita;
        }

        private void Boton_Candado_Click(object sender, RoutedEventArgs e)
        {
            // Switching to automatic recalculates at once; switching to manual leaves the current
            // counts as they are.
            Disposicion.CalcularAutomaticamente = !Disposicion.CalcularAutomaticamente;
            CambiaIconoCandado();
            if (Disposicion.CalcularAutomaticamente) CalculaAutomaticamente();
        }

        private void CalculaAutomaticamente()
        {
            // Only the first item of the model's result, the rows and columns that fit, is used
            // here.
            ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXY TamanoTablaPapel = ClasesGlobalesPNPTool.Models.FormSetupModelo.CalculaFilasColumnas(CuadriculaLocal, Disposicion, TipoProyecto).Item1;
            // Listeners are notified even when the computed counts equal the current ones.
            NotificaCambio();
            if (TamanoTablaPapel.X != Disposicion.Columnas || TamanoTablaPapel.Y != Disposicion.Filas)
            {
                // Writing the texts raises both TextChanged handlers before FilasColumnas and
                // Disposicion are assigned just below.
                Form_Setup_Disposicion_TextBox_MaxColumnas.Text = TamanoTablaPapel.X.ToString();
                Form_Setup_Disposicion_TextBox_MaxFilas.Text    = TamanoTablaPapel.Y.ToString();
                FilasColumnas.X    = TamanoTablaPapel.X;
                FilasColumnas.Y    = TamanoTablaPapel.Y;
                Disposicion.Columnas = TamanoTablaPapel.X;
                Disposicion.Filas   = TamanoTablaPapel.Y;
                ActualizaPreviewEtiquetasConfiguracionTamanoMax();
            }
        }

        private void CambiaIconoCandado()
        {
            // The open lock means manual mode, so the count boxes are enabled; the closed lock
            // means automatic mode, so they are disabled.
            if (!Disposicion.CalcularAutomaticamente)
                ImagenCandado.Source = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.LOCK_OPEN);
            else
                ImagenCandado.Source = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.LOCK_CLOSE);
            Form_Setup_Disposicion_TextBox_MaxColumnas.IsEnabled = !Disposicion.CalcularAutomaticamente;
            Form_Setup_Disposicion_TextBox_MaxFilas.IsEnabled    = !Disposicion.CalcularAutomaticamente;
        }

        public void OnLoad(object sender, System.EventArgs e)
        {
            // The group box title uses its control Name as the resource key; the two tooltips use
            // fixed keys.
            Form_Setup_GroupBox_Tabla.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_GroupBox_Tabla.Name);
            ImagenFilas.ToolTip   = FuncionesGenerales.DevuelveCadenaRecurso("Filas");
            ImagenColumnas.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Columnas");
        }

        public void HayCambio(ClasesGlobalesPNPTool.EspacioProyecto.Cuadricula CuadriculaEntrada, ClasesGlobalesPNPTool.EspacioProyecto.DisposicionImpresion DisposicionEntrada, ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion TipoProyectoEntrada)
        {
            // The incoming layout is copied, then the row and column counts held by this control
            // override it, so a new paper or grid never resets what the user entered; so does the
            // automatic rows/columns lock.
            bool CalcularAutomaticamente = Disposicion.CalcularAutomaticamente;
            Disposicion.Copiar(DisposicionEntrada);
            Disposicion.CalcularAutomaticamente = CalcularAutomaticamente;
            Disposicion.Columnas = FilasColumnas.X;
            Disposicion.Filas    = FilasColumnas.Y;
            // The grid and project type are stored before the refresh because the recalculation
            // and the size computation both read them.
            CuadriculaLocal      = CuadriculaEntrada;
            TipoProyecto         = TipoProyectoEntrada;
            ActualizaPreviewEtiquetasConfiguracionTamanoMax();
        }

        public void OcultaCandado(bool Oculta)
        {
            Visibility VisibilidadEntrada = Visibility.Visible;
            // The same number sets the lock column's pixel width and the star weight of the two
            // count columns, 25 when shown and 0 when hidden.
            double ColumnaSize = 25;
            if (Oculta) { VisibilidadEntrada = Visibility.Hidden; ColumnaSize = 0; }
            ColumnaCandado.Width          = new GridLength(ColumnaSize, GridUnitType.Pixel);
            ColumnaNumeroColumnas.Width   = new GridLength(ColumnaSize, GridUnitType.Star);
            ColumnaNumeroFilas.Width      = new GridLength(ColumnaSize, GridUnitType.Star);
            Boton_Candado.Visibility      = VisibilidadEntrada;
        }
    }
}
