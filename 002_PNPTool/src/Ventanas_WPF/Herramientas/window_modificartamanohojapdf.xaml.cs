/*
 * Changes the page size of a picked PDF to a paper size chosen in a combo, then saves the result
 * beside the original as <name>_NewSize.pdf and opens it. Picking a file stores its name and
 * current page size in the model and shows the matching paper name. Comenzar repeats the pick if
 * the picker text changed, checks that no data is missing and asks before overwriting an existing
 * output. It then hands the new size to the model.
 */
using System;
using System.IO;
using System.Windows;
using ClasesGlobalesPNPTool;
using PNPTool.Controls;
using PNPTool.Models;
using Tipos = ClasesGlobalesPNPTool.Tipos;
using EspacioPapel = ClasesGlobalesPNPTool.EspacioPapel;
using Maquetacion = ClasesGlobalesPNPTool.Maquetacion;

namespace PNPTool.Ventanas_WPF.Herramientas;

public partial class Window_ModificarTamanoHojaPDF : Window
{
    /// <summary>
    /// Holds the picked file and its original size between the pick and start handlers.
    /// </summary>
    private ClasesGlobalesPNPTool.Models.WindowModificarTamanoHojaPdfModelo ModeloVista = null!;

    public Window_ModificarTamanoHojaPDF()
    {
        InitializeComponent();
        ModeloVista = new();
        Control_BuscarCarpeta.Boton_Buscar.Click += Boton_Buscar_Click;
        Control_BuscarCarpeta.EstableceParametros(BuscarCarpeta.TiposdeBuscar.PDF);

        Control_Botones_OkCancelar_Local.Boton_Ok.Click += Boton_Comenzar_Click;
        Control_Botones_OkCancelar_Local.Boton_Cancelar.Click += Boton_Cancelar_Click;
    }

    private void OnLoad(Object sender, RoutedEventArgs e)
    {
        ComboBox_PapelDestino.CargaValores(false, false);
    }

    private void Boton_Buscar_Click(Object sender, RoutedEventArgs e)
    {
        if (Control_BuscarCarpeta.FicheroSeleccionado is not null && Control_BuscarCarpeta.FicheroSeleccionado != String.Empty)
        {
            ModeloVista.NombreArchivo = Control_BuscarCarpeta.FicheroSeleccionado;
            // The page size is read once for each pick. The label shows the paper that matches
            // that width and height.
            ModeloVista.TamanoAnterior = Maquetacion.FicheroPdfMaquetadoNoDependienteLibreria.TamanoPagina(ModeloVista.NombreArchivo);
            Label_PapelOrigen.Content = EspacioPapel.Papel.DevuelvePapelSegunTamano(ModeloVista.TamanoAnterior!.X, ModeloVista.TamanoAnterior.Y);
        }
    }

    /// <summary>
    /// Before processing, the handler re-reads the picker when its text differs from the stored
    /// name, so a file that was typed in is also used.
    /// </summary>
    private void Boton_Comenzar_Click(Object sender, RoutedEventArgs e)
    {
        // A file dropped or typed into the box counts as picked.
        if (Control_BuscarCarpeta.FicheroSeleccionado != ModeloVista.NombreArchivo)
            Boton_Buscar_Click(sender, e);
        //Comprobamos que no falten datos
        if (ModeloVista.NombreArchivo == String.Empty ||
            ComboBox_PapelDestino.TextBox_X.Text == String.Empty ||
            ComboBox_PapelDestino.TextBox_Y.Text == String.Empty)
        {
            // Stops when the file name or either size box is empty.
            Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"));
            return;
        }

        // For example, C:\docs\cards.pdf gives C:\docs\cards_NewSize.pdf.
        String FicheroDestino = Path.GetDirectoryName(ModeloVista!.NombreArchivo)!
            + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(ModeloVista!.NombreArchivo)
            + "_NewSize.pdf";

        //Comprueba que el fichero resultante no exista
        Boolean Continua = true;
        // Any answer other than Yes, including Cancel, stops the process.
        if (File.Exists(FicheroDestino))
            Continua = Dialogos.DialogoSinoCancelar(FicheroDestino + " " + FuncionesGenerales.DevuelveCadenaRecurso("Fichero_Existe")) is MessageBoxResult.Yes;

        if (!Continua) return;

        // Both size boxes are converted from text to XUnit values.
        Tipos.PuntosXY.PuntoXUnit NuevoTamano = new()
        {
            Y = Tipos.XUnit.DevuelveValorStringAXUnit(ComboBox_PapelDestino.TextBox_Y.Text),
            X = Tipos.XUnit.DevuelveValorStringAXUnit(ComboBox_PapelDestino.TextBox_X.Text)
        };
        ModeloVista.ModificaTamano(NuevoTamano);

        Dialogos.DialogoProcesoCompletado(string.Empty);

        //Lo muestra en el visor de PDF
        FuncionesGenerales.EjecutaArchivo(FicheroDestino);
        // The window closes once the result has been opened.
        Close();
    }

    private void Boton_Cancelar_Click(Object sender, RoutedEventArgs e)
    {
        Close();
    }

}
