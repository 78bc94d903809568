/*
 * Lets the user pick a print mode (one side, double side or gutterfold), a fold side for
 * gutterfold and a back-image type, and keeps public fields in step with those choices.
 * CargaConfiguracion loads a saved layout and a project type into the combo boxes. After that, the
 * selection handlers update DobleCara, FoldBottom, TipoImagenTrasera and PanelDoble. Changing the
 * mode rebuilds the back-image list for that mode and project type. Each back-image or mode change
 * is passed to NotificaCambiosCaraTrasera together with the double-sided flag.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Windows;
using System.Windows.Controls;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_DobleCara.xaml
    /// </summary>
    public partial class Control_DobleCara : UserControl
    {
        #region Clases

        /// <summary>
        /// Posibles seleciones
        /// </summary>
        private const int IndiceSeleccionUnaCara = 0;
        /// <summary>
        /// Together with the one-sided index above, these are the positions of the three entries
        /// that CargaComboBox_DobleCara adds. After RetiraGutter, the gutterfold index no longer
        /// exists in the list.
        /// </summary>
        private const int IndiceSeleccionDobleCara = 1;
        private const int IndiceSeleccionGutterFold = 2;

        #endregion Clases

        #region Variables

        /// <summary>
        /// DobleCara and the private Gutterfold are set together by CambiaValores from the mode
        /// index. FoldBottom follows the fold combo, where index 0 gives true, and is read here
        /// only when selecting the gutterfold fold entry.
        /// </summary>
        public bool DobleCara, FoldBottom;
        private bool Gutterfold;

        /// <summary>
        /// PanelDoble is overwritten by CargaConfiguracion and then recomputed by the back-image
        /// handler, which sets it true only for TraseraDiferente.
        /// </summary>
        public ImagenesTraseras TipoImagenTrasera;
        public bool PanelDoble;

        /// <summary>
        /// Set by CargaConfiguracion and holds the enum's default before that. It decides which
        /// back-image list is loaded, whether the back-image combo is enabled and whether the first
        /// back entry is dropped.
        /// </summary>
        private GruposConfiguracion TipoProyecto;

        /// <summary>
        /// Para notificar cambio de cara trasera
        /// </summary>
        public Action<ImagenesTraseras, bool> NotificaCambiosCaraTrasera { get; set; }

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Fills all three combos before any configuration exists, so the back-image list is built
        /// with TipoProyecto at its default. If that selection changes and runs the back-image
        /// handler, the report is a no-op because nothing has subscribed yet and the invocation is
        /// null-conditional.
        /// </summary>
        public Control_DobleCara()
        {
            InitializeComponent();

            this.PanelDoble = false;

            DobleCara = false;
            Gutterfold = false;
            FoldBottom = false;

            CargaComboBox_Gutterfold();
            CargaComboBox_DobleCara();
            CargaComboBox_TiposTraseras(false, false);
        }

        #endregion Constructor

        #region Eventos Públicos De Clase

        /// <summary>
        /// Funcion para carga la configuración y el tipo del proyecto actual.
        /// </summary>
        public void CargaConfiguracion(ClasesGlobalesPNPTool.EspacioProyecto.DisposicionImpresion DisposicionEntrada,
                                       bool PanelDobleEntrada,
                                       ClasesGlobalesPNPTool.Tipos.TiposGenerales.GruposConfiguracion TipoProyectoEntrada)
        {
            // The mode handler stays detached for the rest of this method, so the SelectedIndex
            // assignments below do not run CambiaValores or rebuild the back-image list a second
            // time.
            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged -= Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;
            Form_Setup_ComboBox_DobleCara.SelectionChanged -= Form_Setup_ComboBox_DobleCara_SelectionChanged;

            this.PanelDoble = PanelDobleEntrada;
            this.TipoProyecto = TipoProyectoEntrada;

            DobleCara = DisposicionEntrada.DobleCara;
            TipoImagenTrasera = DisposicionEntrada.ImagenTrasera;
            FoldBottom = DisposicionEntrada.FoldBottom;
            // Gutterfold is derived from the double-sided flag and the back image by
            // SetupEsGlutter, and it chooses between the one-sided and gutterfold mode entries
            // below.
            Gutterfold = FuncionesGenerales.SetupEsGlutter(DobleCara, DisposicionEntrada.ImagenTrasera);

            if (DobleCara)
            {
                Form_Setup_ComboBox_DobleCara.SelectedIndex = IndiceSeleccionDobleCara;

                CargaComboBox_TiposTraseras(true, Gutterfold);
            }
            else
            {
                if (Gutterfold)
                {
                    // FoldBottom true selects fold-combo index 0 and false selects index 1, which
                    // is the same mapping the fold handler reads back.
                    Form_Setup_ComboBox_DobleCara.SelectedIndex = IndiceSeleccionGutterFold;

                    // Si está seleccionado Top fold, front.
                    if (FoldBottom)
                        Form_Setup_ComboBox_Gutterfold.SelectedIndex = 0;
                    else
                        Form_Setup_ComboBox_Gutterfold.SelectedIndex = 1;
                }
                else
                {
                    Form_Setup_ComboBox_DobleCara.SelectedIndex = IndiceSeleccionUnaCara;
                }

                CargaComboBox_TiposTraseras(false, Gutterfold);
            }

            // Hidden rather than collapsed, so the fold combo keeps its layout space in the other
            // modes.
            if (Gutterfold)
                Form_Setup_ComboBox_Gutterfold.Visibility = Visibility.Visible;
            else
                Form_Setup_ComboBox_Gutterfold.Visibility = Visibility.Hidden;

            // Finds the saved back image in the freshly loaded list by linear search. The do-while
            // reads Items[0] before checking the count, so the list must not be empty. If the
            // value is absent, the index set by CargaComboBox_TiposTraseras stays.
            bool bEncontrado = false;
            int igrupoIndex = 0;
            do
            {
                if (((ComboboxItemImagenTrasera)Form_Setup_ComboBox_ImagenTrasera.Items[igrupoIndex]).Value == DisposicionEntrada.ImagenTrasera)
                {
                    bEncontrado = true;
                    Form_Setup_ComboBox_ImagenTrasera.SelectedIndex = igrupoIndex;
                }

                igrupoIndex++;
            } while ((!bEncontrado) && (igrupoIndex < Form_Setup_ComboBox_ImagenTrasera.Items.Count));

            BloqueaControles();

            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged += Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;
            Form_Setup_ComboBox_DobleCara.SelectionChanged += Form_Setup_ComboBox_DobleCara_SelectionChanged;
        }

        /// <summary>
        /// Sends the current back-image type and double-sided flag to the subscriber, if there is
        /// one. Both selection handlers call this after updating the fields.
        /// </summary>
        public void ReportaCambioCaraTrasera()
        {
            NotificaCambiosCaraTrasera?.Invoke(TipoImagenTrasera, DobleCara);
        }

        /// <summary>
        /// Los proyectos SIMPLE siempre llevan la primera trasera de su lista, así que no se elige.
        /// </summary>
        private void BloqueaControles()
        {
            Form_Setup_ComboBox_ImagenTrasera.IsEnabled = TipoProyecto != GruposConfiguracion.SIMPLE;
        }

        /// <summary>
        /// True enables the mode combo and false disables it.
        /// </summary>
        public void BloqueaUnaCara(bool bEntrada)
        {
            Form_Setup_ComboBox_DobleCara.IsEnabled = bEntrada;
        }

        #endregion Eventos Públicos De Clase

        #region Eventos De Clase Privados

        /// <summary>
        /// Maps the current back-image SelectedIndex to a position in the new list. SIMPLE always
        /// gets 0. Double-sided shifts down one (2 becomes 1, 0 stays 0). One-sided gutterfold
        /// shifts up one only below 2 (1 becomes 2, 2 stays 2). Any negative result, such as -1 for
        /// no selection, becomes 0.
        /// </summary>
        private int NuevoIndice_ComboBoxTiposTraseras(bool DobleCara, bool Gutterfold)
        {
            int indexMarcados = Form_Setup_ComboBox_ImagenTrasera.SelectedIndex;

            if (TipoProyecto == GruposConfiguracion.SIMPLE)
            {
                return 0;
            }

            if (DobleCara)
            {
                indexMarcados = (indexMarcados > 0) ? indexMarcados - 1 : indexMarcados;
            }
            else
            {
                indexMarcados += ((Gutterfold) && (indexMarcados < 2)) ? 1 : 0;
            }

            return (indexMarcados >= 0) ? indexMarcados : 0;
        }

        /// <summary>
        /// Rebuilds the back-image list with its handler detached, because clearing the items would
        /// otherwise run the handler with no selected item, and its read of Value would throw.
        /// </summary>
        private void CargaComboBox_TiposTraseras(bool DobleCara, bool Gutterfold)
        {
            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged -= Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;
            Form_Setup_ComboBox_ImagenTrasera.Items.Clear();

            foreach (ComboboxItemImagenTrasera t in TipoProyecto != GruposConfiguracion.SIMPLE ?
                                                    ComboboxItemImagenTrasera.CargarTiposImagenesTraseras(DobleCara, Gutterfold) :
                                                    ComboboxItemImagenTrasera.CargarTiposImagenesTraseras_Simple(DobleCara))
            {
                Form_Setup_ComboBox_ImagenTrasera.Items.Add(t);
            }

            // Single-sided PUNTO_ACUMULATIVO projects drop the first entry of the loaded list,
            // which requires that list to be non-empty.
            if ((DobleCara == false) && (TipoProyecto == GruposConfiguracion.PUNTO_ACUMULATIVO))
            {
                Form_Setup_ComboBox_ImagenTrasera.Items.Remove(Form_Setup_ComboBox_ImagenTrasera.Items[0]);
            }

            // Reattached before the new index is set, so if the selection changes, the handler
            // updates TipoImagenTrasera and PanelDoble and notifies the subscriber.
            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged += Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;
            Form_Setup_ComboBox_ImagenTrasera.SelectedIndex = NuevoIndice_ComboBoxTiposTraseras(DobleCara, Gutterfold);
        }

        /// <summary>
        /// Cuando se cambia el tipo de Gutterfold actual.
        /// </summary>
        private void Form_Setup_ComboBox_Gutterfold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the fold-by-front entry, added first in CargaComboBox_Gutterfold.
            FoldBottom = (Form_Setup_ComboBox_Gutterfold.SelectedIndex == 0);
        }

        /// <summary>
        /// Cuando se cambia el tipo de Imagen Trasera.
        /// </summary>
        private void Form_Setup_ComboBox_ImagenTrasera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast and the read of Value need a selected item, which is why list rebuilds
            // detach this handler first.
            TipoImagenTrasera = ((ComboboxItemImagenTrasera)Form_Setup_ComboBox_ImagenTrasera.SelectedItem).Value;

            // Evalua si pinta panel doble.
            PanelDoble = (TipoImagenTrasera == ImagenesTraseras.TraseraDiferente);

            ReportaCambioCaraTrasera();
        }

        /// <summary>
        /// Turns the mode index into DobleCara and Gutterfold and shows the fold combo only for
        /// gutterfold, resetting it to its first entry. An index that matches no case, such as -1,
        /// leaves the flags as they were.
        /// </summary>
        private void CambiaValores()
        {
            switch (Form_Setup_ComboBox_DobleCara.SelectedIndex)
            {
                case IndiceSeleccionUnaCara:
                    DobleCara = false;
                    Gutterfold = false;
                    Form_Setup_ComboBox_Gutterfold.Visibility = Visibility.Hidden;
                    break;

                case IndiceSeleccionDobleCara:
                    DobleCara = true;
                    Gutterfold = false;
                    Form_Setup_ComboBox_Gutterfold.Visibility = Visibility.Hidden;
                    break;

                case IndiceSeleccionGutterFold:
                    DobleCara = false;
                    Gutterfold = true;
                    Form_Setup_ComboBox_Gutterfold.Visibility = Visibility.Visible;
                    Form_Setup_ComboBox_Gutterfold.SelectedIndex = 0;
                    break;
            }
        }

        private void Form_Setup_ComboBox_DobleCara_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged -= Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;

            CambiaValores();

            // Captured before CargaComboBox_TiposTraseras replaces the items, because the previous
            // choice is gone afterwards. With no SelectedValuePath, SelectedValue is the selected
            // item itself.
            ComboboxItemImagenTrasera? comboboxItemImagen = (ComboboxItemImagenTrasera)Form_Setup_ComboBox_ImagenTrasera.SelectedValue;
            CargaComboBox_TiposTraseras(DobleCara, Gutterfold);

            // For double-sided or gutterfold, the new selection is the second entry when the
            // previous back was TraseraDiferente and the first entry otherwise. This needs a
            // previous selection to read.
            if (Form_Setup_ComboBox_DobleCara.SelectedIndex > 0)
            {
                Form_Setup_ComboBox_ImagenTrasera.SelectedIndex = (comboboxItemImagen!.Value == ImagenesTraseras.TraseraDiferente) ? 1 : 0;
            }

            // Reports even when the back image did not change, since DobleCara may have changed.
            ReportaCambioCaraTrasera();

            Form_Setup_ComboBox_ImagenTrasera.SelectionChanged += Form_Setup_ComboBox_ImagenTrasera_SelectionChanged;
        }

        #endregion Eventos De Clase Privados

        #region ComboBox Functions

        /// <summary>
        /// Se cargan los productos en el combobox de gutterfold.
        /// </summary>
        private void CargaComboBox_Gutterfold()
        {
            // Se cargan los combobox de procesado de doblez.>
            Form_Setup_ComboBox_Gutterfold.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Window_SetupImpresion_Gutterfold_DoblarPor") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Frontal"));
            // Order matters: the front entry added first is index 0, read as FoldBottom true, and
            // this back entry is index 1.
            Form_Setup_ComboBox_Gutterfold.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Window_SetupImpresion_Gutterfold_DoblarPor") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Trasera"));
        }

        /// <summary>
        /// Removes the third mode entry so gutterfold can no longer be chosen. The list is left
        /// with two entries, so a second call would throw.
        /// </summary>
        public void RetiraGutter()
        {
            Form_Setup_ComboBox_DobleCara.Items.RemoveAt(2);
        }

        /// <summary>
        /// Se cargan los productos en el combobox de Doble Cara.
        /// </summary>
        private void CargaComboBox_DobleCara()
        {
            // Se cargan los combobox de procesado de doblez.>
            Form_Setup_ComboBox_DobleCara.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_RadioButton_ImpresionUnaCara"));
            // These three adds must stay in the order of the IndiceSeleccion constants. The
            // SelectedIndex of -1 below leaves no mode chosen until CargaConfiguracion sets one.
            Form_Setup_ComboBox_DobleCara.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_RadioButton_ImpresionDobleCara"));
            Form_Setup_ComboBox_DobleCara.Items.Add("Gutterfold");

            Form_Setup_ComboBox_DobleCara.SelectedIndex = -1;
        }
    }

    #endregion ComboBox Functions
}
