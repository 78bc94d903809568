/*
 * Builds combo box entries that pair a localized label with a TiposActualizaciones value; ToString
 * returns the label, so a list control showing the items displays the text while code reads Value.
 */
using ClasesGlobalesPNPTool.Tipos;
using System.Linq.Expressions;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
    public class ComboboxItemActualizacion
    {
        public string Text { get; set; }
        public TiposActualizaciones Value { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public ComboboxItemActualizacion()
        {
            Text = string.Empty;
            Value = TiposGenerales.TiposActualizaciones.Menor;
        }
        public ComboboxItemActualizacion(string Texto, TiposGenerales.TiposActualizaciones Valor)
        {
            Text = Texto;
            Value = Valor;
        }

        public static ComboboxItemActualizacion[] CargarTiposActualizacion()
        {
            // The array is sized by the enum's name count and filled in Enum.GetValues order,
            // which sorts members by numeric value; for Menor the resource key becomes
            // ComboBox_Actualizacion_Menor.
            ComboboxItemActualizacion[] CBITemsVentana = new ComboboxItemActualizacion[Enum.GetNames(typeof(TiposGenerales.TiposActualizaciones)).Length];
            int n = 0;

            foreach (var TipoActualizacion in Enum.GetValues(typeof(TiposGenerales.TiposActualizaciones)))
            {
                CBITemsVentana[n] = new ComboboxItemActualizacion(FuncionesGenerales.DevuelveCadenaRecurso("ComboBox_Actualizacion_" + TipoActualizacion.ToString()), (TiposGenerales.TiposActualizaciones)TipoActualizacion);
                n++;
            }

            return CBITemsVentana;
        }

    }
}
