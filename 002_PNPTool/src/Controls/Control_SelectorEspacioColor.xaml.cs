/*
 * Lets the user choose the PDF colour space, stored as CMYK or RGB, and for CMYK also an ICC
 * profile file. The choices are kept in OtrosParametros, an instance created in the constructor
 * and filled from the caller's object through Copiar, which callers read back afterwards. The
 * combo's SelectionChanged handler keeps Colorspace in step with the selection, and
 * ActivaBotonCMYK shows the ICC profile button only while CMYK is chosen.
 */
using System.Windows;
using System.Windows.Controls;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioProyecto;

using PNPTool.Models;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Controls;

/// <summary>
/// Lógica de interacción para Control_SelectorEspacioColor.xaml
/// </summary>
public partial class Control_SelectorEspacioColor : UserControl
{
    public ConfiguracionOtrosParametrosVActual OtrosParametros { get; private set; }

    public Control_SelectorEspacioColor()
    {
        InitializeComponent();

        CargaComboBox();

        OtrosParametros = new ConfiguracionOtrosParametrosVActual();
    }

    /// <summary>
    /// Carga la configuracion del control
    /// </summary>
    /// <param name="ParametrosEntrada"></param>
    public void CargaConfiguracion(ConfiguracionOtrosParametrosVActual ParametrosEntrada)
    {
        // The existing OtrosParametros is kept and filled from ParametrosEntrada, so edits stay in
        // this control's object rather than the one passed in.
        OtrosParametros.Copiar(ParametrosEntrada);

        Form_Setup_Otros_ComboBox_ColorSpace.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(OtrosParametros.Colorspace, Form_Setup_Otros_ComboBox_ColorSpace);

        // Called explicitly because selecting the index that is already selected raises no
        // SelectionChanged, and the button must still match the loaded colour space.
        ActivaBotonCMYK();
    }

    private void ActivaBotonCMYK()
    {
        if (OtrosParametros.Colorspace == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
        {
            Boton_PerfilIcc.Visibility = Visibility.Visible;
        }
        else
        {
            // Hidden keeps the button's layout space, so the form does not move when switching
            // between RGB and CMYK.
            Boton_PerfilIcc.Visibility = Visibility.Hidden;
        }
    }

    private void CargaComboBox()
    {
        ComboboxItemColorSpacePdf[] Caras = ComboboxItemColorSpacePdf.CargarTiposColorSpace();
        foreach (var indice in Caras)
        {
            Form_Setup_Otros_ComboBox_ColorSpace.Items.Add(indice);
        }
    }

    private void Form_Setup_Otros_ComboBox_ColorSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Any selected value other than CMYK is stored as RGB.
        if (((ComboboxItemColorSpacePdf)(Form_Setup_Otros_ComboBox_ColorSpace.SelectedItem)).Value == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
        {
            OtrosParametros.Colorspace = ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK;
        }
        else
        {
            OtrosParametros.Colorspace = ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB;
        }

        ActivaBotonCMYK();
    }

    private void Boton_PerfilIcc_Click(object sender, RoutedEventArgs e)
    {
        string[] NombreFichero = new string[1];

        // The last-folder and open-project settings are saved here and restored after the dialog,
        // with the last-folder setting pointed at RutaIcc in between, so choosing a profile leaves
        // both settings as they were before.
        string sCarpetaAbierta = ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta;
        ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta = ConfiguracionesActuales.ConfiguracionPrograma.RutaIcc;

        string sFicheroProyectoAbierto = ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto;

        // A file is taken only when the dialog reports success and fills the single slot; on
        // cancel the profile stays unchanged.
        if (Dialogos.DialogoSeleccionarFicherosGenerales("Icc profile", "icc", "icc profile|*icc;*.icc", ref NombreFichero, false) && NombreFichero[0] != null)
        {
            // Both the profile object built from the path and the path string itself are stored.
            OtrosParametros.PefilDeColor = new(NombreFichero[0]);
            OtrosParametros.sPefilDeColor = NombreFichero[0];
        }

        ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta = sCarpetaAbierta;
        ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto = sFicheroProyectoAbierto;
    }

    private void OnLoad(object sender, RoutedEventArgs e)
    {
        // The caption is looked up as a resource string keyed by the label's Name.
        Form_Setup_Otros_Label_ColorSpace.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Otros_Label_ColorSpace.Name);
    }
}
