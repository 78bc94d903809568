/*
 * Builds combo box entries for the project colour space choices, one per ColorspaceProyecto
 * member; unlike a localized list, each label is the member's own name, so RGB shows as RGB, and
 * ToString returns that label for display.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using System;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
    public class ComboboxItemColorSpacePdf
    {
        public string Text { get; set; }

        public ConfiguracionOtrosParametrosVActual.ColorspaceProyecto Value { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public ComboboxItemColorSpacePdf()
        {
            Text = string.Empty;
            Value = ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB;
        }

        public ComboboxItemColorSpacePdf(string Texto, ConfiguracionOtrosParametrosVActual.ColorspaceProyecto Valor)
        {
            Text = Texto;
            Value = Valor;
        }

        /// <summary>
        /// Sizing by GetNames and filling by GetValues gives one slot per defined member, so n ends
        /// at the array length with every slot set.
        /// </summary>
        public static ComboboxItemColorSpacePdf[] CargarTiposColorSpace()
        {
            ComboboxItemColorSpacePdf[] CBITemsVentana = new ComboboxItemColorSpacePdf[Enum.GetNames(typeof(ConfiguracionOtrosParametrosVActual.ColorspaceProyecto)).Length];
            int n = 0;

            foreach (ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorSpace in Enum.GetValues<ConfiguracionOtrosParametrosVActual.ColorspaceProyecto>())
            {
                CBITemsVentana[n] = new ComboboxItemColorSpacePdf( ColorSpace.ToString(), ColorSpace);
                n++;
            }

            return CBITemsVentana;
        }

    }
}
