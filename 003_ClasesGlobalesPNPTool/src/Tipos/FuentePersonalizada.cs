/*
 * Holds a font as plain, settable values (family, unit, size, style, height) so it can be stored.
 * It is filled from a System.Drawing Font, rebuilt with ToFont and copied field by field with
 * Copiar.
 */
using System.Drawing;

namespace ClasesGlobalesPNPTool.Tipos
{
    public class FuentePersonalizada
    {
        public string FontFamily { get; set; }
        public GraphicsUnit GraphicsUnit { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }
        public int Height { get; set; }

        public FuentePersonalizada()
        {
            // With no unit given, Font uses points, so the default is Arial 8 pt.
            Font f = new("Arial", 8);
            FontFamily = f.FontFamily.Name;
            EstableceParametros(f);
        }
        public FuentePersonalizada(Font f)
        {
            FontFamily = f.FontFamily.Name;
            EstableceParametros(f);
        }
        private void EstableceParametros(Font f)
        {
            FontFamily = f.FontFamily.Name;
            GraphicsUnit = f.Unit;
            Size = f.Size;
            Style = f.Style;
            Height = f.Height;
        }

        public static FuentePersonalizada FromFont(Font f)
        {
            return new FuentePersonalizada(f);
        }
        /// <summary>
        /// Height is not passed in; the new Font works out its own height from family, size, style
        /// and unit.
        /// </summary>
        public Font ToFont()
        {
            return new Font(FontFamily, Size, Style, GraphicsUnit);
        }
        public void Copiar(FuentePersonalizada FuenteEntrada)
        {
            FontFamily = FuenteEntrada.FontFamily;
            GraphicsUnit = FuenteEntrada.GraphicsUnit;
            Size = FuenteEntrada.Size;
            Style = FuenteEntrada.Style;
            Height = FuenteEntrada.Height;
        }
    }
}
