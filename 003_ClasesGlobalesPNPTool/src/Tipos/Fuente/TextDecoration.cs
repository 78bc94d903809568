/*
 * Enumerations naming color notations, in two variants with different member orders, and text
 * decoration line kinds.
 */
namespace ClasesGlobalesPNPTool.Tipos.Fuente
{
    /// <summary>
    /// Internal, and HSL comes before HEX here, the reverse of ColorTextFormat, so their numeric
    /// values differ.
    /// </summary>
    enum ColorFormat
    {
        None,
        RGB,
        HSL,
        HEX
    }

    public enum ColorTextFormat
    {
        None,
        RGB,
        HEX,
        HSL
    }
    public enum TextDecorationType
    {
        None,
        OverLine,
        Strikethrough,
        Baseline,
        Underline
    }

}
