/*
 * Builds, once in the constructor, a multi-line text report with the program's assembly version,
 * runtime and OS version, language and culture settings, and every appSettings entry, exposed as
 * Informacion_Sistema. Constructing it also writes to the global ConfiguracionPrograma: it sets
 * Pais to the current culture name and turns a null FicheroPNPAbierto into an empty string, so it
 * has effects beyond the report.
 */
using System;
using System.Globalization;
using System.Configuration;
using System.Reflection;
using System.Text;
using System.Windows;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;


namespace PNPTool.Models {
    public class InformacionSistema {
        public string Informacion_Sistema { get; private set; }

        public InformacionSistema() {
            // The version comes from the assembly holding the main window type; if it has no
            // version, the null-conditional appends nothing in its place.
            var AsName = Assembly.GetAssembly(typeof(Ventanas_WPF.Window_Principal_v2)).GetName();
            // Despite their names, these hold the platform enum name (such as Win32NT) and the
            // full OS version string.
            var ProductName = Environment.OSVersion.Platform.ToString();
            var CSDVersion = Environment.OSVersion.Version.ToString();
            var str = new StringBuilder("PNP Tool Assembly: " + AsName.Version?.ToString() + " " + ConfiguracionPrograma.VersionPrograma + Environment.NewLine);

            str.AppendLine("Net Enviroment version: " + Environment.Version.ToString());
            str.AppendLine("SO Mayor:" + Environment.OSVersion.Version.Major.ToString() + " menor: " + Environment.OSVersion.Version.Minor.ToString() + " V64 bits: " + Environment.Is64BitOperatingSystem.ToString());
            str.AppendLine("Product name:" + ProductName + " CSDVersion:" + CSDVersion);
            str.AppendLine("Configuration language: " + ConfiguracionPrograma.IdiomaActual.NombreIdioma);
            str.AppendLine("Culture Info: Main-" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName + " UICulture: " + CultureInfo.CurrentUICulture.ToString() + " Culture: " + CultureInfo.CurrentCulture.ToString());
            str.AppendLine("Culture Number format: " + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString() + " Keyboard: " + CultureInfo.CurrentCulture.KeyboardLayoutId.ToString());
            ConfiguracionPrograma.Pais = CultureInfo.CurrentCulture.ToString();
            // no se controla vacío
            ConfiguracionPrograma.FicheroPNPAbierto ??= string.Empty;
            // Keys and values are read by the same index so each line pairs them as "key: value";
            // with no appSettings no lines are added.
            for (var PosicionTexto = 0; PosicionTexto < ConfigurationManager.AppSettings.Count; PosicionTexto++) {
                var Nombre = ConfigurationManager.AppSettings.Keys[PosicionTexto].ToString();
                var Valor = ConfigurationManager.AppSettings[PosicionTexto].ToString();
                str.AppendLine(Nombre + ": " + Valor);
            }
            Informacion_Sistema = str.ToString();
        }
    }
}
