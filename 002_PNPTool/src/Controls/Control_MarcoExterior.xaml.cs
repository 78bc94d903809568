/*
 * Edits a face's outer frame: whether it is drawn, its size, its colour and its effect.
 * CargaValores must run first. It seeds the public properties from a ConfiguracionCara, fills the
 * effect combo box and selects the starting item, and only then hooks the selection handler. After
 * that, the checkbox, the size box, the combo box and the colour button each update one property,
 * which callers read back. A second colour field keeps the last solid colour, so leaving
 * ColorSolido blanks the colour and returning to it restores that colour.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.Tipos;
using System.Windows;
using System.Windows.Controls;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Controls;

public partial class Control_MarcoExterior : UserControl
{
    public bool MostrarMarcoExterior { get; private set; }
    public XUnit TamanoMarcoExterior { get; private set; }
    public string ColorMostrarMarcoExterior { get; private set; }
    public EfectosMarcoExterior Efecto_MarcoExterior { get; private set; }
    /// <summary>
    /// Holds the colour to put back when the effect returns to ColorSolido.
    /// </summary>
    private string ColorMostrarMartoExteriorAnterior { get; set; }

    public Control_MarcoExterior()
    {
        InitializeComponent();
        //Para cuando hay un cambio del color realiza lo siguiente.
        Boton_ColorPintarMarco.HayCambioColor += HayCambioColorEnMarco;
    }

    /// <summary>
    /// Only the current colour changes here; the saved copy picks it up when the effect next leaves
    /// ColorSolido.
    /// </summary>
    private void HayCambioColorEnMarco(string NuevoColor)
    {
        ColorMostrarMarcoExterior = NuevoColor;
    }

    public void CargaValores(EspacioProyecto.ConfiguracionCara CaraEntrada, GruposConfiguracion TipoProyecto)
    {
        MostrarMarcoExterior = CaraEntrada.MostrarMarcoExterior;
        TamanoMarcoExterior = CaraEntrada.TamanoMarcoExterior;
        ColorMostrarMarcoExterior = CaraEntrada.ColorMostrarMarcoExterior;
        Efecto_MarcoExterior = CaraEntrada.Efecto_MarcoExterior;
        // Seeding the saved copy means switching away and back before any colour pick restores the
        // loaded colour.
        ColorMostrarMartoExteriorAnterior = ColorMostrarMarcoExterior;

        CheckBox_PintarMarco.IsChecked = MostrarMarcoExterior;

        //Visibilidad de la configuración
        Visibility visibilidad = Visibility.Visible;

        if (MostrarMarcoExterior == false)
        {
            visibilidad = Visibility.Hidden;
        }

        ComboBox_EfectoMarcoExterior.Visibility = visibilidad;

        #region Carga del combobox de la configuración de borde

        //Crea item con la carga de elementos
        List<ComboboxItem_EfectoMarcoExterior> ComboboxElementosMarcoExterior = ComboboxItem_EfectoMarcoExterior.CargarTiposEfectos().ToList();

        //Carga del combobox
        foreach (ComboboxItem_EfectoMarcoExterior Efectomarco in ComboboxElementosMarcoExterior)
        {
            // Later code treats index 0 as ColorSolido and index 1 as the other effect, through
            // RemoveAt(1) and the SelectedIndex choice, so the loaded list must keep that order.
            ComboBox_EfectoMarcoExterior.Items.Add(Efectomarco);
        }

        //En caso de que sea Versus solo permite el efecto de color
        if (TipoProyecto == GruposConfiguracion.Versus)
        {
            // For Versus the second entry is removed and the effect forced to solid, so the
            // selection below is always index 0; a loaded non-solid effect becomes ColorSolido
            // here.
            Efecto_MarcoExterior = EfectosMarcoExterior.ColorSolido;
            ComboBox_EfectoMarcoExterior.Items.RemoveAt(1);
        }

        //Selecciona segun la configuración de partida
        ComboBox_EfectoMarcoExterior.SelectedIndex = (Efecto_MarcoExterior == EfectosMarcoExterior.ColorSolido) ? 0 : 1;
        // Subscribing after the starting selection keeps that selection from running the handler,
        // which would blank the loaded colour for a non-solid effect.
        ComboBox_EfectoMarcoExterior.SelectionChanged += ComboBox_EfectoMarcoExterior_SelectionChanged;

        #endregion Carga del combobox de la configuración de borde

        //Calcula el tamaño del control segun los elementos activos.
        CambiaTamanoControl(visibilidad);

        Boton_ColorPintarMarco.CargaValores(GestionDelColor.DevuelveColor(ColorMostrarMarcoExterior));

        TextBox_TamanoMarco.Text = TamanoMarcoExterior.DevuelveValorXUnitAString();
    }

    /// <summary>
    /// The colour button shows only when the frame is shown and index 0, the solid colour, is
    /// selected; the size label and box simply follow the given visibility.
    /// </summary>
    private void CambiaTamanoControl(Visibility Visibilidad)
    {
        //Visibilidad del boton
        if (ComboBox_EfectoMarcoExterior.SelectedIndex == 0 && Visibilidad == Visibility.Visible)
        {
            Boton_ColorPintarMarco.Visibility = Visibility.Visible;
        }
        else
        {
            Boton_ColorPintarMarco.Visibility = Visibility.Hidden;
        }

        Label_TamanoMarco.Visibility = Visibilidad;
        TextBox_TamanoMarco.Visibility = Visibilidad;

        //Cambio de tamaño
        if (Label_TamanoMarco.Visibility == Visibility.Hidden)
        {
            this.Height = 60;
        }
        else
        {
            this.Height = 60;
        }
    }

    /// <summary>
    /// Metodo que se lanza al cargar el control, traduce los controles
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnLoad(object sender, RoutedEventArgs e)
    {
        //Traducción
        CheckBox_PintarMarco.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_CaraFrontal_CheckboxMarcoExterior");
        // Reuses the perforation-marks size label string for this size label.
        Label_TamanoMarco.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_libro_Label_MarcasPerforacionTamano");
    }

    private void CheckBox_PintarMarco_Checked(object sender, RoutedEventArgs e)
    {
        //Visibilidad de elementos segun el check
        //Visibilidad de la configuración

        Visibility visibilidad = Visibility.Visible;

        MostrarMarcoExterior = ((CheckBox)sender).IsChecked.TransformaboolIsChecked();

        if (MostrarMarcoExterior == false)
        {
            visibilidad = Visibility.Hidden;
        }
        else
        {
            //En caso de que el marco exterior sea cero lo cambia por 3 milimetros
            if (TamanoMarcoExterior.Millimeter == 0)
            {
                // Turning the frame on with a 0 mm size sets 3 mm; writing the text raises
                // TextChanged, which parses that text back into the property.
                TamanoMarcoExterior = XUnit.FromMillimeter(3);
                TextBox_TamanoMarco.Text = TamanoMarcoExterior.DevuelveValorXUnitAString();
            }
        }

        ComboBox_EfectoMarcoExterior.Visibility = visibilidad;
        CambiaTamanoControl(visibilidad);
    }

    private void TextBox_TamanoMarco_TextChanged(object sender, TextChangedEventArgs e)
    {
        TamanoMarcoExterior = XUnit.DevuelveValorStringAXUnit(TextBox_TamanoMarco.Text);
    }

    private void ComboBox_EfectoMarcoExterior_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ComboboxItem_EfectoMarcoExterior comboBoxItem_ = (ComboboxItem_EfectoMarcoExterior)ComboBox_EfectoMarcoExterior.SelectedItem;

        Efecto_MarcoExterior = comboBoxItem_.Value;

        //Color de la configuración
        if (comboBoxItem_.Value == EfectosMarcoExterior.ColorSolido)
        {
            Boton_ColorPintarMarco.Visibility = Visibility.Visible;
            ColorMostrarMarcoExterior = ColorMostrarMartoExteriorAnterior;
        }
        else
        {
            //No permite el color
            Boton_ColorPintarMarco.Visibility = Visibility.Hidden;
            // For example, with colour C under ColorSolido, choosing the other effect saves C and
            // clears the colour; choosing ColorSolido again restores C.
            ColorMostrarMartoExteriorAnterior = ColorMostrarMarcoExterior;
            ColorMostrarMarcoExterior = string.Empty;
        }
    }
}
