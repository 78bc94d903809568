/*
 * Lets the user choose a folder path and keeps `_FicheroSeleccionado` and the text box holding the
 * same value. The path can arrive three ways: through the property setter, through the browse
 * button, or by typing in the box. The setter and the button write both the field and the box, and
 * typing updates the field from the box's text. The browse button opens the Windows Forms folder
 * dialog, starting from the path currently in the box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autocaptura_WPF
{
    /// <summary>
    /// Interaction logic for BuscarCarpeta.xaml
    /// </summary>
    public partial class BuscarCarpeta : UserControl
    {
        /// <summary>
        /// Set by EstableceParametros; a null argument is stored as an empty string.
        /// </summary>
        private string FicheroEntrada;
        private string _FicheroSeleccionado;

        /// <summary>
        /// The getter returns the stored field, which follows this setter, the browse button and
        /// text typed straight into the box.
        /// </summary>
        public string FicheroSeleccionado
        {
            get
            {
                return _FicheroSeleccionado;
            }
            set
            {
                CambioTextoExterior(value);
            }
        }
        public BuscarCarpeta()
        {
            InitializeComponent();
        }
        private void CambioTextoExterior(string Valor)
        {
            _FicheroSeleccionado = Valor;
            TextBox_Fichero.Text = _FicheroSeleccionado;
        }
        private void TextBox_Fichero_TextChanged(object sender, TextChangedEventArgs e)
        {
            _FicheroSeleccionado = TextBox_Fichero.Text;
        }
        public void EstableceParametros(string NombreFicheroEntrada)
        {
            if (NombreFicheroEntrada == null)
            {
                FicheroEntrada = string.Empty;
            }
            else
            {
                FicheroEntrada = NombreFicheroEntrada;
            }
            // The box receives a fixed text and the selection is copied from it, so the argument
            // only affects FicheroEntrada.
            TextBox_Fichero.Text="3";
            _FicheroSeleccionado = TextBox_Fichero.Text;
        }
        public bool DialogoSeleccionarCarpeta(ref string Ruta)
        {
            bool Retorno = false;
            System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog starts from whatever path the box currently holds.
            ofd.SelectedPath = TextBox_Fichero.Text;
            // When the dialog is cancelled or returns a blank path, Ruta is left untouched and the
            // method returns false.
            if ((ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) && (string.IsNullOrWhiteSpace(ofd.SelectedPath) == false))
            {
                Retorno = true;
                Ruta = ofd.SelectedPath;
            }
            return Retorno;
            
        }
        private void Boton_Buscar_Click(object sender, RoutedEventArgs e)
        {
            string Ruta=string.Empty; 
            if (DialogoSeleccionarCarpeta(ref Ruta))
            {
                // The field is written before the text, and the box's change handler then copies
                // the same value again when it runs.
                _FicheroSeleccionado = Ruta;
                TextBox_Fichero.Text = Ruta; 
            }
        }
    }
}
