/*
 * Lets the user pick what happens when images are added, exposed as OpcionSeleccionada. The
 * constructor loads the items and sets Ask as the default, with nothing selected. Each selection
 * change copies the chosen item's Value into the property. CargaValor selects an item by enum
 * value, and Traduce reloads the items while keeping the selected position.
 */
using ClasesGlobalesPNPTool;
using PNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls.ComboBoxes
{
    public partial class ComboBox_SubirImagenes : System.Windows.Controls.UserControl
    {
        public Tipos.TiposGenerales.TiposSalidasAnadirImagenes OpcionSeleccionada { get; private set; }
        public ComboBox_SubirImagenes()
        {
            InitializeComponent();

            this.Cargacomponentes();

            this.OpcionSeleccionada = Tipos.TiposGenerales.TiposSalidasAnadirImagenes.Ask;
            // The handler is attached after the items are loaded, so loading does not overwrite
            // the Ask default.
            this.ComboBoxOpciones.SelectionChanged += this.ComboBoxOpciones_SelectedIndexChanged;
            
        }

        private void ComboBoxOpciones_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ComboboxItemSubirImagenes ResolucionSeleccionadaTemporal;

            // The index is -1 while Traduce clears the list, and the previous option is then kept.
            if (this.ComboBoxOpciones.SelectedIndex >= 0)
            {
                ResolucionSeleccionadaTemporal = (ComboboxItemSubirImagenes)this.ComboBoxOpciones.SelectedItem;
                this.OpcionSeleccionada = ResolucionSeleccionadaTemporal.Value;
            }
        }

        public void Traduce()
        {
            // Saves the position, reloads the items and restores the same index, which assumes
            // CargarTipos_SubirImagenes returns them in the same order each time.
            int TemporalSeleccion = this.ComboBoxOpciones.SelectedIndex;

            this.ComboBoxOpciones.Items.Clear();
            this.Cargacomponentes();
            this.ComboBoxOpciones.SelectedIndex = TemporalSeleccion;
        }

        private int DevuelveIndiceSeleccionado(Tipos.TiposGenerales.TiposSalidasAnadirImagenes OpcionEntrada)
        {
            int Resultado = 0;
            bool Encontrado = false;

            // Returns the index of the first item whose Value matches, or Items.Count if none
            // does. The list must not be empty, because Items[0] is read on the first pass.
            do
            {
                if (((ComboboxItemSubirImagenes)this.ComboBoxOpciones.Items[Resultado]).Value == OpcionEntrada)
                {
                    Encontrado = true;
                }
                else
                {
                    Resultado = Resultado + 1;
                }
            } while ((Encontrado == false) && (Resultado < this.ComboBoxOpciones.Items.Count));

            return Resultado;
        }

        public void CargaValor(Tipos.TiposGenerales.TiposSalidasAnadirImagenes OpcionEntrada)
        {
            this.ComboBoxOpciones.SelectedIndex = this.DevuelveIndiceSeleccionado(OpcionEntrada);
        }

        private void Cargacomponentes()
        {
            foreach (ComboboxItemSubirImagenes ContenidoTemporal in ComboboxItemSubirImagenes.CargarTipos_SubirImagenes())
            {
                this.ComboBoxOpciones.Items.Add(ContenidoTemporal);
            }
        }
    }
}
