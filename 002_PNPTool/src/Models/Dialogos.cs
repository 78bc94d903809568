/*
 * Wraps the program's message boxes and its file and folder pickers so callers get plain booleans,
 * paths or arrays. Picking a file or folder records its directory in
 * ConfiguracionPrograma.UltimaCarpeta, and the file pickers start there on later calls.
 * DialogoSalvar chains three steps: it picks settings from DialogoSalvar_TipoSalvar, shows the
 * save dialog, then uses DialogoReintentar to wait until the target file is free. The shared
 * captions are localized strings read once, when the class is first used.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using PNPTool.Ventanas_WPF;
using System.Collections.Generic;
using System.IO;
using System.Windows;


namespace PNPTool.Models;

public static class Dialogos
{
    /// <summary>
    /// Only PDF, Imagenes and PNPS get their own extension, filter and folder in
    /// DialogoSalvar_TipoSalvar. PNP, PNPT and RAR fall through to the pnp default.
    /// </summary>
    public enum TiposFicherosSalvar
    {
        PDF,
        PNP,
        PNPS,
        PNPT,
        RAR,
        Imagenes,
    }


    static readonly string sAviso = FuncionesGenerales.DevuelveCadenaRecurso("Aviso");
    static readonly string sError = FuncionesGenerales.DevuelveCadenaRecurso("error");
    static readonly string sProcesoCompletado = FuncionesGenerales.DevuelveCadenaRecurso("proceso_completado");


    public static void DialogoAviso(string TextoAviso)
    {
        MessageBox.Show(TextoAviso, sAviso, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// Unlike the one-argument overload, this one uses the program's own Window_Aviso. It shows a
    /// label and a text box with a warning icon, and blocks until closed.
    /// </summary>
    public static void DialogoAviso(string TextoLabel, string TextoTextBox, Window VentanaEntrada)
    {
        Window_Aviso vent = new Window_Aviso(TextoLabel, TextoTextBox, MessageBoxImage.Warning, VentanaEntrada);
        vent.ShowDialog();
    }

    public static void DialogoError(string TextoTextBox, Window VentanaEntrada)
    {
        Window_Aviso vent = new Window_Aviso(sError, TextoTextBox, MessageBoxImage.Error, VentanaEntrada);
        vent.ShowDialog();
    }

    public static void DialogoError_FaltanDatos(Window VentanaEntrada)
        => DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"), VentanaEntrada);

    public static void DialogoError(string TextoError)
    {
        MessageBox.Show(TextoError, sError, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static void DialogoProcesoCompletado(string Texto = "")
    {
        MessageBox.Show(sProcesoCompletado + " " + Texto, sProcesoCompletado, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// Repeats the check for as long as the file is locked and the user keeps answering Yes. It
    /// returns whether the file is still locked, so true tells the caller to give up. Example: the
    /// file is locked and the user answers Yes; the file is then freed, the next check gives false,
    /// and the method returns false.
    /// </summary>
    public static bool DialogoReintentar(string FicheroSalida)
    {
        bool EsBloqueado;
        bool ok = false;
        do
        {
            EsBloqueado = FuncionesGenerales.FicheroBloqueado(FicheroSalida);
            if (EsBloqueado)
            {
                var res = MessageBox.Show(FuncionesGenerales.DevuelveCadenaRecurso("El_fichero_abierto") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Reintentar") + " ?", sAviso, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                // No and Cancel are treated the same: both stop the loop while the file is still
                // locked.
                if (res != MessageBoxResult.Yes)
                {
                    ok = true;
                }
            }
        }
        while (EsBloqueado == true && ok == false);

        return (EsBloqueado);
    }

    public static bool DialogoSino(string Texto)
    {
        return (MessageBox.Show(Texto, sAviso,
            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
    }

    public static MessageBoxResult DialogoSinoCancelar(string Texto)
    {
        return (MessageBox.Show(Texto, sAviso,
            MessageBoxButton.YesNoCancel, MessageBoxImage.Question));
    }

    /// <summary>
    /// On success, Ruta is replaced by the first selected folder. If the user cancels, it keeps its
    /// old value.
    /// </summary>
    public static bool DialogoSeleccionarCarpeta(ref string Ruta)
    {
        (bool a, IEnumerable<string> b) = DialogoSeleccionarCarpeta(Ruta, false);
        if (a)
        {
            Ruta = b.First();
        }
        return a;
    }

    public static (bool, IEnumerable<string>) DialogoSeleccionarCarpetas(string Ruta)
    {
        (bool a, IEnumerable<string> b) = DialogoSeleccionarCarpeta(Ruta, true);
        return (a, b);
    }

    /// <summary>
    /// A null Ruta starts the picker in the program folder. A cancelled picker returns (false,
    /// null), so callers must check the flag before using the list.
    /// </summary>
    static (bool, IEnumerable<string>) DialogoSeleccionarCarpeta(string? Ruta, bool MultiselectEntrada)
    {
        Ruta ??= ConfiguracionPrograma.RutaPrograma;
        CommonOpenFileDialog dialog = new() { InitialDirectory = Ruta, IsFolderPicker = true, Multiselect = MultiselectEntrada };
        if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
        {
            ConfiguracionPrograma.UltimaCarpeta = dialog.FileNames.First();
            return new(true, dialog.FileNames);
        }
        return new(false, null);
    }

    /// <summary>
    /// Success is judged by whether any names came back, not by the ShowDialog result, because a
    /// cancelled dialog leaves FileNames empty. Ficheros is resized to the number of selected files
    /// before copying, so it never keeps stale entries.
    /// </summary>
    public static bool DialogoSeleccionarFicherosImagenes(ref string[] Ficheros, bool Multiseleccion = false)
    {
        bool hay = false;
        OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso("selecciona_imagenes"),
            Filter = ImagenesSoportadas.Todos_tipos_imagenes,
            FilterIndex = ImagenesSoportadas.CuantasExtensiones + 1,
            Multiselect = Multiseleccion,
            InitialDirectory = ConfiguracionPrograma.UltimaCarpeta
        };

        openFileDialog.ShowDialog();

        if (openFileDialog.FileNames.Length > 0)
        {
            hay = true;
            Array.Resize(ref Ficheros, openFileDialog.FileNames.Length);
            Array.Copy(openFileDialog.FileNames, Ficheros, openFileDialog.FileNames.Length);
            ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(openFileDialog.FileNames[0]) ?? string.Empty;
        }

        return (hay);
    }

    public static bool DialogoSeleccionarFicherosPDF(ref string[] FicheroSalida, bool MultiselectEntrada = false)
    {
        bool hay = false;

        OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso("selecciona_pdf"),
            DefaultExt = "pdf",
            Filter = "Pdf file|*pdf;*.pdf)",
            Multiselect = MultiselectEntrada,
            InitialDirectory = ConfiguracionPrograma.UltimaCarpeta
        };

        // The nullable dialog result is turned into a plain bool. Only then are the folder and the
        // output array updated.
        if (FuncionesGenerales.TransformaboolIsChecked(openFileDialog.ShowDialog()))
        {
            hay = true;
            ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(openFileDialog.FileNames[0]) ?? string.Empty;
            Array.Resize(ref FicheroSalida, openFileDialog.FileNames.Length);
            Array.Copy(openFileDialog.FileNames, FicheroSalida, openFileDialog.FileNames.Length);
        }

        return hay;
    }

    /// <summary>
    /// Same flow as the PDF picker, but the caller supplies the title, default extension and
    /// filter.
    /// </summary>
    public static bool DialogoSeleccionarFicherosGenerales(string Titulo, string ExtensionDefecto, string Filtro, ref string[] FicheroSalida, bool MultiselectEntrada = false)
    {
        bool hay = false;

        OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Title = Titulo,
            DefaultExt = ExtensionDefecto,
            Filter = Filtro,
            Multiselect = MultiselectEntrada,
            InitialDirectory = ConfiguracionPrograma.UltimaCarpeta
        };

        if (FuncionesGenerales.TransformaboolIsChecked(openFileDialog.ShowDialog()))
        {
            hay = true;
            ConfiguracionPrograma.UltimaCarpeta = openFileDialog.FileNames[0] != null ? (Path.GetDirectoryName(openFileDialog.FileNames[0])) : ConfiguracionPrograma.UltimaCarpeta;
            Array.Resize(ref FicheroSalida, openFileDialog.FileNames.Length);
            Array.Copy(openFileDialog.FileNames, FicheroSalida, openFileDialog.FileNames.Length);
        }

        return hay;
    }

    /// <summary>
    /// Returns the default extension, the filter, the starting folder and whether the file is a
    /// custom style.
    /// </summary>
    static (string, string, string, bool) DialogoSalvar_TipoSalvar(TiposFicherosSalvar TipoSalvar) => TipoSalvar switch
        {
            TiposFicherosSalvar.PDF => ("pdf", "PDF files (*.pdf)|*.pdf", ConfiguracionPrograma.UltimaCarpeta, false),
            TiposFicherosSalvar.Imagenes => ("png", ImagenesSoportadas.Todos_tipos_imagenes, ConfiguracionPrograma.UltimaCarpeta, false),
            TiposFicherosSalvar.PNPS => ("pnps", "pnps" + "files (*.pnps)|*.pnps", ConfiguracionPrograma.RutaArchivosEstilosPersonalizados, true),
            _ => ("pnp", "pnp" + " files (*.pnp)|*.pnp", ConfiguracionPrograma.UltimaCarpeta, false),
        };

    /// <summary>
    /// Returns an empty string when the user cancels, when the chosen name is empty, or when the
    /// user gives up while the file is locked. Otherwise it returns the path to write to.
    /// </summary>
    public static string DialogoSalvar(string NombreFichero, TiposFicherosSalvar TipoSalvar)
    {
        (string TipoExtension, string Filtro, string? Carpeta, bool EsEstilo) = DialogoSalvar_TipoSalvar(TipoSalvar);

        SaveFileDialog saveFileDialog = new()
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso("salvar_como"),
            DefaultExt = TipoExtension,
            Filter = Filtro,
            FileName = NombreFichero,
            InitialDirectory = Carpeta
        };

        if (!FuncionesGenerales.TransformaboolIsChecked(saveFileDialog.ShowDialog()))
        {
            return string.Empty;
        }

        string FicheroSalida = saveFileDialog.FileName;

        if (FicheroSalida == string.Empty)
        {
            return FicheroSalida;
        }

        // The last folder is saved before the lock check, so it is remembered even if the user
        // then gives up.
        ConfiguracionPrograma.UltimaCarpeta = Path.GetDirectoryName(FicheroSalida) ?? AppDomain.CurrentDomain.BaseDirectory;
        if (DialogoReintentar(FicheroSalida))
        {
            return string.Empty;
        }

        if (EsEstilo)
        {
            // Style files are always placed in the styles folder, whatever directory was picked.
            // This joins the strings directly, so RutaArchivosEstilosPersonalizados must end with
            // a separator. Example: "C:\Estilos\" plus a chosen "D:\x\a.pnps" gives
            // "C:\Estilos\a.pnps".
            return (Carpeta + Path.GetFileName(FicheroSalida));
        }

        return FicheroSalida;
    }
}
