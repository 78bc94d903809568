/*
 * Builds a language picker from image-and-text items and keeps IdiomaSeleccionado in step with the
 * visible choice. The constructor fills the inner combo box from ComboboxItemIdioma.CargarIdiomas,
 * preselects the entry whose Value equals the current program language, and resolves the property.
 * Every later SelectionChanged resolves it again by looking up the selected item's text.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using System;
using System.Windows;
using System.Windows.Controls;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Controls.ComboBoxes
{
    /// <summary>
    /// Lógica de interacción para Combobox_Idiomas.xaml
    /// </summary>
    public partial class ComboBox_Idiomas : System.Windows.Controls.UserControl
    {
        public Tipos.Idiomas.IdiomaSoportado IdiomaSeleccionado { get; set; }

        public ComboBox_Idiomas()
        {
            this.InitializeComponent();

            FuncionesGenerales.LogEnter();
            int IdAEncontrar = 0;
            int ContTemporal = 0;

            // The handler is attached before the list is filled, so assigning SelectedIndex below
            // already raises it once; the explicit call after that resolves the property a second
            // time.
            this.ComboBox_Local.SelectionChanged += this.ComboBox_Idiomas_SelectedIndexChanged;
            this.ComboBox_Local.Items.Clear();
            foreach (ComboboxItemIdioma resolucion in ComboboxItemIdioma.CargarIdiomas())
            {
                // If no language matches, IdAEncontrar stays 0 and the first entry is selected; a
                // match on the third language gives index 2.
                if (resolucion.Value == ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma)
                {
                    IdAEncontrar = ContTemporal;
                }
                ContTemporal++;

                FuncionesGenerales.InsertaLog("  " + resolucion.Value.ToLower());
                var Resultado = new ComboboxItem_Imagen()
                {
                    ImageFuente = PNPTool.Models.ImagenesWPF.Bitmap2BitmapImage((System.Drawing.Bitmap)resolucion.FlagImage),
                    Texto = " " + resolucion.Text
                };

                this.ComboBox_Local.Items.Add(Resultado);
            }
            this.ComboBox_Local.SelectedIndex = IdAEncontrar;

            this.ObtenIdiomaSeleccionado();

            FuncionesGenerales.LogExit();
        }

        private void ObtenIdiomaSeleccionado()
        {
            ComboboxItem_Imagen ComboboxItem_Seleccionado;

            ComboboxItem_Seleccionado = (ComboboxItem_Imagen)this.ComboBox_Local.SelectedItem;
            var Idiomas = new Tipos.Idiomas.IdiomasSoportados();
            // Substring(1) drops the single leading space added to Texto when the item was built,
            // so the lookup receives the bare language name.
            this.IdiomaSeleccionado = Idiomas.DevuelveIdiomaNombre(ComboboxItem_Seleccionado.Texto.Substring(1));
        }

        private void ComboBox_Idiomas_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.ObtenIdiomaSeleccionado();
        }
    }
}
