/*
 * Lets the user pick an image effect and a size for it. CargaConfiguracion fills the effect list
 * for the project type, selects the given effect and writes the given size into the text box.
 * After that, the selection and text handlers keep EfectoSeleccionado and TamanoEfecto current.
 * The size box starts hidden, and the selection handler shows it only for effects that
 * EfectoTieneTamano reports as sized.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.Imagenes;
using System.Windows.Controls;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_Efecto.xaml
    /// </summary>
    public partial class Control_Efecto : UserControl
    {
        public ImagenesGeneral.TiposEfectos EfectoSeleccionado { get; private set; }

        public int TamanoEfecto { get; private set; }

        public Control_Efecto()
        {
            InitializeComponent();

            EfectoSeleccionado = ImagenesGeneral.TiposEfectos.Sin_Efecto;

            TamanoEfecto = 0;
            Text_Efectos.Text = EfectoSeleccionado.ToString();
            Text_Efectos.Visibility = System.Windows.Visibility.Hidden;

            Label_Efecto.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_LabelEfectoFrontal");
        }

        /// <summary>
        /// Reparsed on every text change, so TamanoEfecto follows the box even while the box is
        /// hidden.
        /// </summary>
        private void Text_Efectos_TextChanged(object sender, TextChangedEventArgs e)
        {
            TamanoEfecto = FuncionesGenerales.Convertir_StringAInt(Text_Efectos.Text, 0);
        }

        /// <summary>
        /// Linear search for the effect's position. The index advances only on a miss, so a match
        /// returns its own index and no match returns Items.Count, for example 3 in a three-item
        /// list. Items[0] is read before the count check, so the list must not be empty.
        /// </summary>
        private int DevuelveIndiceSeleccionado(ImagenesGeneral.TiposEfectos EfectoEntrada)
        {
            int indice = 0;
            bool bEncontrado = false;

            do
            {
                if (((ComboboxItemEfectosImagenes)Combobox_Efectos.Items[indice]).Value == EfectoEntrada)
                {
                    bEncontrado = true;
                }
                else
                {
                    indice++;
                }
            } while ((!bEncontrado) && (indice < Combobox_Efectos.Items.Count));

            return indice;
        }

        /// <summary>
        /// Each call appends the effect list again, because CargaComboBox adds items without
        /// clearing the old ones. Writing Text_Efectos.Text afterwards shows the loaded size in the
        /// box.
        /// </summary>
        public void CargaConfiguracion(ImagenesGeneral.TiposEfectos EfectoEntrada, int TamanoEntrada, GruposConfiguracion TipoProyecto)
        {
            CargaComboBox(TipoProyecto);

            EfectoSeleccionado = EfectoEntrada;
            Combobox_Efectos.SelectedIndex = DevuelveIndiceSeleccionado(EfectoEntrada);

            TamanoEfecto = TamanoEntrada;
            Text_Efectos.Text = TamanoEfecto.ToString();
        }

        private void Combobox_Efectos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboboxItemEfectosImagenes seleccionado = (ComboboxItemEfectosImagenes)Combobox_Efectos.SelectedItem;
            EfectoSeleccionado = seleccionado.Value;

            if (ComboboxItemEfectosImagenes.EfectoTieneTamano(EfectoSeleccionado))
            {
                Text_Efectos.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Text_Efectos.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// DisplayMemberPath shows each item's Text property. PUNTO_ACUMULATIVO projects get only
        /// the rounded-corner effect, OPENPNP projects get the full list without it, and all other
        /// project types get the full list.
        /// </summary>
        private void CargaComboBox(GruposConfiguracion TipoProyecto)
        {
            Combobox_Efectos.DisplayMemberPath = "Text";

            if (TipoProyecto == GruposConfiguracion.PUNTO_ACUMULATIVO)
            {
                List<ComboboxItemEfectosImagenes> lstTiposEfectos = ComboboxItemEfectosImagenes.CargarEfectosSeleccionados([ImagenesGeneral.TiposEfectos.Esquinas_Redondeadas]).ToList();
                foreach (ComboboxItemEfectosImagenes tipoEfecto in lstTiposEfectos)
                {
                    Combobox_Efectos.Items.Add(tipoEfecto);
                }

                return;
            }

            List<ComboboxItemEfectosImagenes> lstEfectos = ComboboxItemEfectosImagenes.CargarEfectos().ToList();
            foreach (ComboboxItemEfectosImagenes tipoEfecto in lstEfectos)
            {
                bool Incorpora = true;

                if ((TipoProyecto == GruposConfiguracion.OPENPNP) && (tipoEfecto.Value == ImagenesGeneral.TiposEfectos.Esquinas_Redondeadas))
                {
                    Incorpora = false;
                }

                if (Incorpora)
                {
                    Combobox_Efectos.Items.Add(tipoEfecto);
                }
            }
        }
    }
}
