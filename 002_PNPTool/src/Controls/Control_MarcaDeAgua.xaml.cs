/*
 * Edits a watermark setting: a combo of watermark types and a file picker for an image path, both
 * writing into MarcaDeAguaLocal. The constructor fills the combo and hooks the picker's text box
 * so that each path change is stored. CargaConfiguracion copies the given settings in and pushes
 * them to the controls. The picker is hidden whenever the type is SinMarcaAgua.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.ComboboxItems;
using PNPTool.Models;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls
{
    /// <summary>
    /// Lógica de interacción para Control_MarcaDeAgua.xaml
    /// </summary>
    public partial class Control_MarcaDeAgua : UserControl
    {
        public MarcaDeAgua MarcaDeAguaLocal { get; private set; } = null!;

        public Control_MarcaDeAgua()
        {
            InitializeComponent();
            MarcaDeAguaLocal = new MarcaDeAgua();

            CargaComboBox();


            // The picker is set to select an image file, and its inner text box is subscribed to
            // so every text change of the path lands in Ruta.
            BuscarCarpeta_Local.EstableceParametros(BuscarCarpeta.TiposdeBuscar.Imagen, BuscarCarpeta.TiposdeDialogo.Seleccionar, null);
            BuscarCarpeta_Local.TextBox_Fichero.TextChanged += CambiaRuta;
        }


        private void CambiaRuta(object sender, TextChangedEventArgs e)
        {
            MarcaDeAguaLocal.Ruta = ((TextBox)e.OriginalSource).Text;
        }

        private void CompruebaVisibilidad()
        {
            if (MarcaDeAguaLocal.Tipo == ClasesGlobalesPNPTool.EspacioProyecto.MarcaDeAgua.TiposMarcaAgua.SinMarcaAgua)
            {
                BuscarCarpeta_Local.Visibility = Visibility.Hidden;
            }
            else
            {
                BuscarCarpeta_Local.Visibility = Visibility.Visible;
            }
        }
        private void Form_Setup_Caras_ComboBox_MarcaAgua_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MarcaDeAguaLocal.Tipo = ((ComboboxItemTiposMarcaAgua)Form_Setup_Caras_ComboBox_MarcaAgua.SelectedItem).Value;
            CompruebaVisibilidad();
        }

        public void CargaConfiguracion(MarcaDeAgua MarcaDeAguaEntrada)
        {
            // The instance held by MarcaDeAguaLocal is kept and Copiar is called on it, so a
            // reference the owner took earlier still points at the edited object.
            MarcaDeAguaLocal.Copiar(MarcaDeAguaEntrada);
            // When the index changes, SelectionChanged writes the selected item's Value back into
            // Tipo and updates the picker; the explicit CompruebaVisibilidad below covers the case
            // where the index stays the same.
            Form_Setup_Caras_ComboBox_MarcaAgua.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(MarcaDeAguaLocal.Tipo, Form_Setup_Caras_ComboBox_MarcaAgua);
            BuscarCarpeta_Local.FicheroSeleccionado = MarcaDeAguaLocal.Ruta;
            CompruebaVisibilidad();
        }

        private void CargaComboBox()
        {
            

            var ListaMarcadeagua = ComboboxItemTiposMarcaAgua.CargarTiposMarcaAgua();

            foreach (var t in ListaMarcadeagua)
            {
                Form_Setup_Caras_ComboBox_MarcaAgua.Items.Add(t);
            }
        }
    }
}
