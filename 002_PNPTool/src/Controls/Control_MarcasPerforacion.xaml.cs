/*
 * Edits one perforation-marks settings object through a type combo box and three text boxes. The
 * constructor fills the combo box and creates the object. OnLoad localizes the labels. Each change
 * handler then writes one field of that same object. CargaConfiguracion copies incoming settings
 * in and writes them to the inputs, and each input change raises its handler, which parses the
 * value back into the object. Picking the Ninguna type hides the margin, number and size inputs.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static ClasesGlobalesPNPTool.MarcasDePerforacion;

namespace PNPTool.Controls;

public partial class Control_MarcasPerforacion : UserControl
{
    /// <summary>
    /// Assigned only in the constructor, so the instance a caller reads is the one every handler
    /// and CargaConfiguracion later mutate; edits show up live to anyone holding it.
    /// </summary>
    public MarcasDePerforacion MarcasDePerforacionLocal { get; private set; }

    public Control_MarcasPerforacion()
    {
        InitializeComponent();
        CargaComoboBox();
        MarcasDePerforacionLocal = new MarcasDePerforacion();
    }

    private void OnLoad(object sender, RoutedEventArgs e)
    {
        // The resource key is each control's own Name, so renaming a control in XAML changes which
        // string it shows.
        Form_Setup_libro_GroupBox_MarcasPerforacion.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_GroupBox_MarcasPerforacion.Name);
        Form_Setup_libro_Label_MarcasPerforacionMargen.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_MarcasPerforacionMargen.Name);
        Form_Setup_libro_Label_MarcasPerforacionNumero.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_MarcasPerforacionNumero.Name);
        Form_Setup_libro_Label_MarcasPerforacionTamano.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_MarcasPerforacionTamano.Name);
    }

    private void CargaComoboBox()
    {
        List<ComboboxItemMarcasPerforacion> ComboBoxContenido = ComboboxItemMarcasPerforacion.CargarMarcasPerforacion().ToList();
        foreach (ComboboxItemMarcasPerforacion item in ComboBoxContenido)
        {
            Form_Setup_libro_Combobox_MarcasPerforacion.Items.Add(item);
        }
    }

    private void Form_Setup_libro_Textbox_MarcasPerforacionMargen_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Runs on every keystroke, so the object always holds whatever the current, possibly
        // partial, text converts to.
        MarcasDePerforacionLocal.Margen = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
    }

    private void Form_Setup_libro_Textbox_MarcasPerforacionNumero_TextChanged(object sender, TextChangedEventArgs e)
    {
        MarcasDePerforacionLocal.Numero = ((TextBox)sender).Text.Convertir_StringAInt(0);
    }

    private void Form_Setup_libro_Textbox_MarcasPerforacionTamano_TextChanged(object sender, TextChangedEventArgs e)
    {
        MarcasDePerforacionLocal.Tamano = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
    }

    private void Form_Setup_libro_Combobox_MarcasPerforacion_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Tipo is stored before the visibility check so the check sees the new selection.
        MarcasDePerforacionLocal.Tipo  = ((ComboboxItemMarcasPerforacion)Form_Setup_libro_Combobox_MarcasPerforacion.SelectedItem).Value;

        //Visibilidad de la configuración
        Visibility visibilidad = Visibility.Visible;

        // Hidden keeps the layout space, and the values already in the object stay as they were.
        if (MarcasDePerforacionLocal.Tipo == TiposMarcasperforacion.Ninguna)
            visibilidad = Visibility.Hidden;

        Form_Setup_libro_Label_MarcasPerforacionMargen.Visibility = visibilidad;
        Form_Setup_libro_Textbox_MarcasPerforacionMargen.Visibility = visibilidad;
        Form_Setup_libro_Label_MarcasPerforacionNumero.Visibility = visibilidad;
        Form_Setup_libro_Textbox_MarcasPerforacionNumero.Visibility = visibilidad;
        Form_Setup_libro_Label_MarcasPerforacionTamano.Visibility = visibilidad;
        Form_Setup_libro_Textbox_MarcasPerforacionTamano.Visibility = visibilidad;
    }

    public void CargaConfiguracion(MarcasDePerforacion MarcasEntrada)
    {
        // Copying into the existing instance keeps the reference callers hold; the combo box and
        // text boxes are set afterwards so their change handlers re-read the copied values.
        MarcasDePerforacionLocal.Copiar(MarcasEntrada);
        //Selección concreta del tipo de marca
        Form_Setup_libro_Combobox_MarcasPerforacion.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(MarcasDePerforacionLocal.Tipo, Form_Setup_libro_Combobox_MarcasPerforacion);
        Form_Setup_libro_Textbox_MarcasPerforacionMargen.Text = MarcasDePerforacionLocal.Margen.DevuelveValorXUnitAString();
        Form_Setup_libro_Textbox_MarcasPerforacionNumero.Text = MarcasDePerforacionLocal.Numero.ToString();
        Form_Setup_libro_Textbox_MarcasPerforacionTamano.Text = MarcasDePerforacionLocal.Tamano.DevuelveValorXUnitAString();
    }
}
