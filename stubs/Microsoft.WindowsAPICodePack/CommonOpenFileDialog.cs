// Sustituto de Microsoft.WindowsAPICodePack (no servido): solo CommonOpenFileDialog y CommonFileDialogResult, con los miembros que llama el proyecto.
// El proyecto lo usa para elegir carpetas; el trabajo lo hace Microsoft.Win32.OpenFolderDialog de WPF.
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs;

public enum CommonFileDialogResult
{
    None,
    Ok,
    Cancel
}

public class CommonOpenFileDialog
{
    public string InitialDirectory { get; set; }

    /// <summary>
    /// Siempre se eligen carpetas (el único uso del proyecto, con IsFolderPicker = true).
    /// </summary>
    public bool IsFolderPicker { get; set; }

    public bool Multiselect { get; set; }

    /// <summary>
    /// Rutas de las carpetas elegidas.
    /// </summary>
    public IEnumerable<string> FileNames { get; private set; } = [];

    public CommonFileDialogResult ShowDialog()
    {
        OpenFolderDialog Dialogo = new() { InitialDirectory = InitialDirectory, Multiselect = Multiselect };
        if (Dialogo.ShowDialog() != true)
        {
            return CommonFileDialogResult.Cancel;
        }
        FileNames = Dialogo.FolderNames;
        return CommonFileDialogResult.Ok;
    }
}
