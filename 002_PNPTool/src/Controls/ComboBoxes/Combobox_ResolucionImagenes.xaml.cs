/*
 * Lets the user pick the image resolution for panels and warns when the choice differs from the
 * configured ResolucionPaneles. The constructor loads the items and sets MediumBitmap as the
 * default, with nothing selected. Each selection change copies the item's Value into
 * ResolucionSeleccionada. CargaValor selects an item by enum value, and Traduce reloads the
 * localized items while keeping the same position.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls.ComboBoxes
{
    public partial class ComboBox_ResolucionImagenes : System.Windows.Controls.UserControl
    {
        public Tipos.TiposGenerales.TiposResolucionImagen ResolucionSeleccionada { get; private set; }
        public ComboBox_ResolucionImagenes()
        {
            InitializeComponent();

            this.Cargacomponentes();

            this.ResolucionSeleccionada = Tipos.TiposGenerales.TiposResolucionImagen.MediumBitmap;
            // The handler is attached only after loading, so adding items raises nothing and the
            // default holds until a selection is made.
            this.ComboBoxResolucion.SelectionChanged += this.ComboBoxResolucion_SelectedIndexChanged;
            
        }

        private void ComboBoxResolucion_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ComboboxItemTiposResolucionImagen ResolucionSeleccionadaTemporal;

            // SelectedIndex is -1 while Traduce clears the list, and the property then keeps its
            // last value.
            if (this.ComboBoxResolucion.SelectedIndex >= 0)
            {
                ResolucionSeleccionadaTemporal = (ComboboxItemTiposResolucionImagen)this.ComboBoxResolucion.SelectedItem;
                this.ResolucionSeleccionada = ResolucionSeleccionadaTemporal.Value;
            }

            // The check runs on every change, including ones made by CargaValor or Traduce, so a
            // programmatic selection that differs from the configuration also shows the warning.
            if (ConfiguracionesActuales.ConfiguracionPrograma.ResolucionPaneles != this.ResolucionSeleccionada)
            {
                Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Resolucion_Warning"));
            }
        }

        public void Traduce()
        {
            // Restoring by position assumes the reloaded list keeps the same order; clearing first
            // may raise the handler with index -1.
            int TemporalSeleccion = this.ComboBoxResolucion.SelectedIndex;

            this.ComboBoxResolucion.Items.Clear();
            this.Cargacomponentes();
            this.ComboBoxResolucion.SelectedIndex = TemporalSeleccion;
        }

        private int DevuelveIndiceSeleccionado(Tipos.TiposGenerales.TiposResolucionImagen ResolucionEntrada)
        {
            int Resultado = 0;
            bool Encontrado = false;

            // This is a linear search that returns the first matching index, or Items.Count when
            // nothing matches (three items, no match gives 3). It needs at least one item because
            // Items[0] is read before the condition is tested.
            do
            {
                if (((ComboboxItemTiposResolucionImagen)this.ComboBoxResolucion.Items[Resultado]).Value == ResolucionEntrada)
                {
                    Encontrado = true;
                }
                else
                {
                    Resultado = Resultado + 1;
                }
            } while ((Encontrado == false) && (Resultado < this.ComboBoxResolucion.Items.Count));

            return Resultado;
        }

        public void CargaValor(Tipos.TiposGenerales.TiposResolucionImagen ResolucionEntrada)
        {
            this.ComboBoxResolucion.SelectedIndex = this.DevuelveIndiceSeleccionado(ResolucionEntrada);
        }

        private void Cargacomponentes()
        {
            foreach (ComboboxItemTiposResolucionImagen ContenidoTemporal in ComboboxItemTiposResolucionImagen.CargarTiposResolucion())
            {
                this.ComboBoxResolucion.Items.Add(ContenidoTemporal);
            }
        }
    }
}
