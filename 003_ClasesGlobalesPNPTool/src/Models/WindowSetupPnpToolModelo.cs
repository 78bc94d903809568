/*
 * Backs the program setup window with a working copy of the program configuration. The constructor
 * copies the current settings into ConfiguracionTemporal, and CambiaValor, ModificaCheck and
 * EstableceRutaTemporal change only that copy as the user edits controls. ConfiguracionValida
 * checks that the DPI limits are consistent. Boton_Aceptar copies the working copy back into
 * ConfiguracionPrograma and saves the settings XML, so edits reach the program settings only when
 * it runs.
 */
using System;
using System.IO;
using System.Windows.Controls;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Idiomas;

namespace ClasesGlobalesPNPTool.Models
{
    public class WindowSetupPnpToolModelo
    {
        /// <summary>
        /// Only this class replaces the object; the window changes it through the methods below.
        /// </summary>
        public ConfiguracionProgramaNoEstatica ConfiguracionTemporal { get; private set; }

        public WindowSetupPnpToolModelo()
        {
            ConfiguracionTemporal = new ConfiguracionProgramaNoEstatica();
            ConfiguracionTemporal.CopiarDeConfiguracionPrograma();
        }

        public void EstableceRutaTemporal(string Ruta)
        {
            // Ruta must not be empty, since its last character is read; a separator is appended
            // when missing, so the stored path always ends with one.
            if (Ruta[Ruta.Length - 1] != Path.DirectorySeparatorChar)
            {
                Ruta += Path.DirectorySeparatorChar;
            }

            ConfiguracionTemporal.RutaFicherosTemporales = Ruta;
        }

        public void CambiaValor(string TextoEntrada, string NombreControl)
        {
            // Computed on every call, including for the margin controls, which read TextoEntrada
            // directly instead.
            int valorInt = FuncionesGenerales.Convertir_StringAInt(TextoEntrada, 0);

            // Matched on the control's name; an unknown name changes nothing.
            switch (NombreControl)
            {
                case "TextBox_NumeroImagenesAlarma":
                    ConfiguracionTemporal.NumeroImagenesAlarmaRendimiento = valorInt;
                    break;
                case "TextBox_MargenSecX":
                    // Margins are read from the typed text, so decimals are kept.
                    ConfiguracionTemporal.MargenImpresora.X = XUnit.DevuelveValorStringAXUnit(TextoEntrada);
                    break;
                case "TextBox_MargenSecY":
                    ConfiguracionTemporal.MargenImpresora.Y = XUnit.DevuelveValorStringAXUnit(TextoEntrada);
                    break;
                case "TextBox_AvisoDPIMaximo":
                    ConfiguracionTemporal.DPIMaximo = valorInt;
                    break;
                case "TextBox_AvisoDPIMinimo":
                    ConfiguracionTemporal.DPIMinimo = valorInt;
                    break;
                case "TextBox_AvisoDPIObjetivo":
                    ConfiguracionTemporal.DPIObjetivo = valorInt;
                    break;
                case "TextBox_TamanoImagenPequena":
                    ConfiguracionTemporal.TamanoFicherosPequenos = valorInt;
                    break;
            }
        }

        public void ModificaCheck(CheckBox CheckBoxEntrada)
        {
            bool valorBool = FuncionesGenerales.TransformaboolIsChecked(CheckBoxEntrada.IsChecked);

            // Matched on the checkbox Name; any name not listed falls to default and sets
            // IniciarVentanaMaximizada, so a new checkbox needs its own case.
            switch (CheckBoxEntrada.Name)
            {
                case "Form_Setup_PnpTool_CheckBox_EnvioAnalitica":
                    ConfiguracionTemporal.EnvioAnalitica = valorBool;
                    break;
                case "Form_Setup_PnpTool_CheckBox_CheckAbrirVentanasConfiguracionFlotante":
                    ConfiguracionTemporal.AbrirVentanasConfiguracionFlotante = valorBool;
                    break;
                case "Form_Setup_PnpTool_CheckBox_CheckBoxLogs":
                    ConfiguracionTemporal.CreaLogs = valorBool;
                    break;
                case "Form_Setup_PnpTool_CheckBox_CheckBox_AvisoCMYK_RGB":
                    ConfiguracionTemporal.MostrarAvisoCMYK = valorBool;
                    break;
                case "Form_Setup_PnpTool_CheckBox_mostar_ruta_panel":
                    ConfiguracionTemporal.MostrarRutaAlPasarRaton = valorBool;
                    break;
                case "Form_Setup_PnpTool_CheckBox_CheckBox_abrir_fin":
                    ConfiguracionTemporal.AbrirPDFAlTerminar = valorBool;
                    break;
                default:
                    ConfiguracionTemporal.IniciarVentanaMaximizada = valorBool;
                    break;
            }
        }

        public Error ConfiguracionValida()
        {
            Error Errores = new Error();

            // The three checks overlap, so one bad value can add several lines: for example, a
            // minimum of 300, an objective of 200 and a maximum of 600 fail the first and third
            // checks. Equal values pass.
            if (ConfiguracionTemporal.DPIMinimo > ConfiguracionTemporal.DPIMaximo || ConfiguracionTemporal.DPIMinimo > ConfiguracionTemporal.DPIObjetivo)
            {
                Errores.Message = Errores.Message + "DPI MIN > DPI MAX OR DPI MIN > DPI OBJ" + Environment.NewLine;
                Errores.HayError = true;
            }
            if (ConfiguracionTemporal.DPIMaximo < ConfiguracionTemporal.DPIMinimo || ConfiguracionTemporal.DPIMaximo < ConfiguracionTemporal.DPIObjetivo)
            {
                Errores.Message = Errores.Message + "DPI MIN > DPI MAX OR DPI OBJ > DPI MAX" + Environment.NewLine;
                Errores.HayError = true;
            }
            if (ConfiguracionTemporal.DPIObjetivo < ConfiguracionTemporal.DPIMinimo || ConfiguracionTemporal.DPIObjetivo > ConfiguracionTemporal.DPIMaximo)
            {
                Errores.Message = Errores.Message + "DPI MIN > DPI OBJ OR DPI OBJ > DPI MAX" + Environment.NewLine;
                Errores.HayError = true;
            }

            // A new Error is built on each call; HayError is set only when a check fails.
            return Errores;
        }

        public void Boton_Aceptar(TiposGenerales.TiposUnidades UnidadSeleccionada, TiposGenerales.TiposActualizaciones Actualizacion, TiposGenerales.TiposSalidasAnadirImagenes DefectoAnadirImagenes)
        {
            //Guarda el idioma seleccionado por el usuario, aunque no se guarde en el XML todavía
            IdiomaSoportado Idioma = ConfiguracionPrograma.IdiomaActual;
            ConfiguracionTemporal.SistemaMetrico = UnidadSeleccionada;
            // Stores the enum member's name as text alongside the value itself.
            ConfiguracionTemporal.TerminoSistemaMetrico = UnidadSeleccionada.ToString();
            ConfiguracionTemporal.AvisarActualizaciones = Actualizacion;
            // Set both in the global settings and in the copy, so the copy written back below
            // carries the same value.
            ConfiguracionPrograma.OpcionDefectoAnadirImagenes = ConfiguracionTemporal.OpcionDefectoAnadirImagenes = DefectoAnadirImagenes;
            ConfiguracionTemporal.CopiarAConfiguracionPrograma();

            // Devuelve el idioma seleccionado por el usuario en la ventana
            ConfiguracionPrograma.IdiomaActual = Idioma;
            // Saving is called last, after every value above has been set.
            FicherosXML.GuardarXMLAPPSettings();
        }
    }
}
