/*
 * Lets the user pick the colour used for blank cards: Inicializa receives the starting colour and
 * the owner window and paints the preview rectangle, and the colour button opens a picker dialog.
 * An accepted choice updates the stored colour, the preview and the program-wide configuration
 * together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using Dsafa.WpfColorPicker;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls;

public partial class ImagenBlanca : UserControl
{
    public Color Color_Carta_Blanca { get; set; }
    public Window VentanaPropietario { get; private set; }

    public ImagenBlanca()
    {
        InitializeComponent();
        Localiza();
    }

    /// <summary>
    /// Call this before the colour button is used: until then the picker opens with the default
    /// Color and a null owner.
    /// </summary>
    public void Inicializa(Color ColorEntrada, Window VentanaEntrada)
    {
        Color_Carta_Blanca = ColorEntrada;
        Form_Principal_Rectangulo_ColorImagenBlanca.Fill = new SolidColorBrush(ColorEntrada);
        VentanaPropietario = VentanaEntrada;
    }

    public void Localiza()
    {
        Form_Principal_Boton_AnadirImagenBlanca.ToolTip =
            FuncionesGenerales.DevuelveCadenaRecurso(Form_Principal_Boton_AnadirImagenBlanca.Name);
    }

    private void Form_Principal_Boton_ColorImagenBlanca_Click(object sender, RoutedEventArgs e)
    {
        if (sender == null) return;
        ColorPickerDialog colorPickerDialog = new ColorPickerDialog(Color_Carta_Blanca, VentanaPropietario);
        // ShowDialog returns a nullable bool, so cancelling or closing the dialog leaves all three
        // places unchanged.
        if (colorPickerDialog.ShowDialog() == true)
        {
            Color_Carta_Blanca = colorPickerDialog.Color;
            Form_Principal_Rectangulo_ColorImagenBlanca.Fill = new SolidColorBrush(Color_Carta_Blanca);
            // Writing to the global configuration makes the choice visible outside this control.
            ConfiguracionesActuales.ConfiguracionPrograma.ColorBlancoSeleccionado = Color_Carta_Blanca;
        }
    }
}
