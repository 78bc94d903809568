/*
 * Checks for a newer program version and, when one is reported, walks the user through downloading
 * and running it. DescargaActualizacion asks FuncionesGenerales whether there is an update and
 * stores the result in ConfiguracionPrograma. When the result is flagged, it hands the reported
 * version to Descarga_Actualizacion_Fichero. That method confirms with SePuedeDescargar, downloads
 * with Descarga, and opens the saved file only if both steps succeed.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Ventanas_WPF;
using System.Net.NetworkInformation;

namespace PNPTool.Models;

public static class Actualizaciones
{
    public static async Task<(Error, bool)> DescargaActualizacion()
    {
        FuncionesGenerales.LogEnter();

        (Error e, bool x, bool analitica) = await FuncionesGenerales.Hay_Actualizacion_V2(false);
        // The whole result is stored, not just the version text, so other code can read both the
        // flag and the message.
        ConfiguracionPrograma.UltimaVersionPrograma = e;
        if (analitica)
        {
            AnaliticaFenlarix.EnviaDatosAnaliticos(AnaliticaFenlarix.TiposAcciones.AbrirPrograma);
        }

        // Here HayError marks a reported update, and its Message is passed on as the version to
        // download.
        if (e.HayError)
        {
            Descarga_Actualizacion_Fichero(e.Message);
        }
        FuncionesGenerales.LogExit();

        return new (e, x);
    }

    /// <summary>
    /// Starts in the failed state so that each early return reports failure. Only the path where
    /// the user accepts clears HayError. The returned text is empty when the network is down, and
    /// otherwise reads "Update from &lt;current&gt; to &lt;version&gt;".
    /// </summary>
    private static (Error, string) SePuedeDescargar(string version)
    {
        Error e = new() { HayError = true };

        FuncionesGenerales.LogEnter();

        if (!NetworkInterface.GetIsNetworkAvailable())
        {
            string strres = "Network Error";
            FuncionesGenerales.LogExit(strres);
            e.Message = strres;
            return new(e, string.Empty);
        }

        string text = "Update from " + ConfiguracionPrograma.VersionPrograma + " to " + version;
        if (Dialogos.DialogoSino(FuncionesGenerales.DevuelveCadenaRecurso("Actualizacion_Disponible") + Environment.NewLine + text) == false)
        {
            e.Message = "Cancel update download";
            FuncionesGenerales.LogExit(e.Message);
            return new(e, text);
        }

        e.HayError = false;
        FuncionesGenerales.LogExit("Ok");
        return new(e, text);
    }

    /// <summary>
    /// On success, Message carries the chosen file path, which the caller then opens. An empty path
    /// from the save dialog means the user cancelled, and the error flag is set.
    /// </summary>
    public static Error Descarga(string version, string TextoVersion)
    {
        Error e = new();
        FuncionesGenerales.LogEnter(version + " " + TextoVersion);
        try
        {
            // RAR has no entry of its own in DialogoSalvar_TipoSalvar, so this save dialog uses
            // the default pnp extension and filter.
            string dest = Dialogos.DialogoSalvar("PNP_Tool_Fenlarix" + version + ".rar", Dialogos.TiposFicherosSalvar.RAR);
            if (dest == string.Empty)
            {
                e.HayError = true;
                return e;
            }
            else
            {
                string file = dest;
                Window_DescargaFichero vent = new Window_DescargaFichero(TextoVersion, file);
                vent.ShowDialog();
                // The download window reports through its descargada field once it is closed, so
                // this is read only after ShowDialog returns.
                e.HayError = !vent.descargada;
                e.Message = file;
                FuncionesGenerales.LogExit();
            }
        }
        catch
        {
            e.Message = "Unknown Error";
            FuncionesGenerales.LogExit(e.Message);
        }

        FuncionesGenerales.LogExit();
        return e;
    }

    public static void Descarga_Actualizacion_Fichero(string version)
    {
        FuncionesGenerales.LogEnter();
        (Error e, string Text) = SePuedeDescargar(version);

        if (!e.HayError)
        {
            e = Descarga(version, Text);
        }

        // Reaching here with no error means all three steps succeeded: the network check, the
        // user's confirmation and the download.
        bool x = !e.HayError;
        if (x)
        {
            FuncionesGenerales.EjecutaArchivo(e.Message);
        }

        FuncionesGenerales.LogExit(x.ToString());
    }
}
