/*
 * Lets the user pick a PDF, choose which pages to change (all, even, odd or a typed selection) and
 * an offset and rotation from the back-face configuration control, then writes a modified copy and
 * opens it. The constructor sets the offset to zero and fills the page combo in a fixed order,
 * because the selected index is passed straight to the model. Boton_Buscar_Click copies the
 * picker's file into FicheroOrigen. Boton_Procesar calls it again before reading that field, so
 * the source is current when processing starts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Controls;
using PNPTool.Models;
using Tipos = ClasesGlobalesPNPTool.Tipos;

namespace PNPTool.Ventanas_WPF.Herramientas;

public partial class Window_ModificarAlineacionPDF : Window
{
    /// <summary>
    /// Source path; it only changes when the picker holds a non-empty file name.
    /// </summary>
    private String FicheroOrigen = String.Empty;
    private String FicheroDestino = String.Empty;

    public Window_ModificarAlineacionPDF()
    {
        InitializeComponent();

        // Start from offset (0,0) and rotation 0, so no shift is applied unless the user changes
        // it.
        Control_ConfiguracionCaraTrasera_Local.CargaConfiguracion(new Tipos.PuntosXY.PuntoXUnit(0, 0), 0);

        Carpeta_Origen.Boton_Buscar.Click += Boton_Buscar_Click;

        Carpeta_Origen.EstableceParametros(BuscarCarpeta.TiposdeBuscar.PDF);

        // These four entries must stay in this order: indexes 0 to 3 go unchanged to the model,
        // and index 3 enables the page box.
        Combo_Paginas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Paginas_Todas"));
        Combo_Paginas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Paginas_Pares"));
        Combo_Paginas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Paginas_Impares"));
        Combo_Paginas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Paginas_Seleccion"));
        Combo_Paginas.SelectedIndex = 0;
    }

    private void Combo_Paginas_SelectionChanged(Object sender, SelectionChangedEventArgs e)
    {
        //Si está seleccionada la selección activo la zona donde puedo indicar los números
        Boolean Activa = false;
        // Index 3 is the selection entry, added last in the constructor.
        if (Combo_Paginas.SelectedIndex is 3)
            Activa = true;
        TextBox_Paginas.IsEnabled = Activa;
    }

    private void NumberValidationTextBox(Object sender, TextCompositionEventArgs e)
    {
        Boolean bIsOK = false;
        // Only the last character of the typed text is tested for a digit, and '-' and ';' are
        // also let through, so entries such as 1-3;7 can be typed.
        if (Char.IsDigit(e.Text, e.Text.Length - 1) || (e.Text == "-") || (e.Text == ";"))
        {
            bIsOK = true;
        }

        // Marking the event handled drops the character before it reaches the box.
        e.Handled = !bIsOK;
    }

    private void Boton_Procesar(Object sender, RoutedEventArgs e)
    {
        // A file dropped or typed into the box counts as picked.
        Boton_Buscar_Click(sender, e);
        if (String.IsNullOrEmpty(FicheroOrigen))
        {
            Dialogos.DialogoError_FaltanDatos(this);
            return;
        }

        // A failed permission check stops here, before any save dialog is shown.
        Error ElError = FuncionesGenerales.CompruebaPermisosPDF(FicheroOrigen);
        if (ElError.HayError)
        {
            Dialogos.DialogoError(ElError.Message!);
            return;
        }

        if (Dialogos.DialogoReintentar(FicheroOrigen)) return;
        FicheroDestino = Dialogos.DialogoSalvar("modified.pdf",
            PNPTool.Models.Dialogos.TiposFicherosSalvar.PDF);
        // Nothing is written unless the save dialog returned a non-empty path.
        if (FicheroDestino is not null && FicheroDestino != String.Empty)
        {
            // Refuses to use the input file as the output file.
            if (FicheroDestino == FicheroOrigen)
            {
                Dialogos.DialogoError("Same File origin / destination");
                return;
            }
            Tipos.PuntosXY.PuntoXUnit Alineacion = new()
            {
                X = Control_ConfiguracionCaraTrasera_Local.Desplazamiento.X.Point,
                Y = Control_ConfiguracionCaraTrasera_Local.Desplazamiento.Y.Point
            };

            // The page text is passed even when the combo is not on the selection entry.
            ClasesGlobalesPNPTool.Models.WindowModificarAlineacionPdfModelo.ModificaAlineacion_c(FicheroOrigen, FicheroDestino, TextBox_Paginas.Text, Combo_Paginas.SelectedIndex, Alineacion, Control_ConfiguracionCaraTrasera_Local.Rotacion);
            FuncionesGenerales.EjecutaArchivo(FicheroDestino);
        }
    }

    private void Boton_Buscar_Click(Object sender, RoutedEventArgs e)
    {
        // An empty picker leaves the previous source in place.
        if (Carpeta_Origen.FicheroSeleccionado != String.Empty)
            FicheroOrigen = Carpeta_Origen.FicheroSeleccionado;
    }
}
