/*
 * Moves font settings between WPF elements and Font objects, and to and from a colon-separated
 * string. GetFont reads the font dependency properties from any DependencyObject. SetFont writes a
 * Font back through reflection, using whatever same-named CLR properties the element's type
 * declares. FromStringSerialize and ToStringSerialize convert between a Font and seven
 * ':'-separated fields. The private Devuelve* helpers map between WPF decoration locations,
 * decoration collections, style, stretch and weight names, and the TextDecorationType enum, and
 * each falls back to a default for anything it does not recognise.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ClasesGlobalesPNPTool.Tipos.Fuente;

public static class FontHelper
{


    #region Funcion para retornar el tipo de Fuente seleccionada
    /// <summary>
    /// Función que retorna de tipo Fuente todos los datos de la Fuente que tiene el control que introducimos por parámetro
    /// </summary>
    /// <typeparam name="T">DependencyObject</typeparam>
    /// <param name="control">Control que hereda de DependencyObject ejemplo TextBlock, TextBox, Label, Button etc.. </param>
    /// <returns>retorna un objeto de tipo FONT que contiene toda la información para poder modificar la fuente de un control como un label o un textbox</returns>
    public static Font GetFont<T>(T control) where T : DependencyObject
    {
        // Starting from a new Font means ColorFuente keeps the configured default colour; the
        // element's foreground is not read.
        Font _Font = new Font();

        // The fallbacks (first installed system family, 12, Normal) apply only when GetValue
        // returns null; otherwise the stored or default property value is cast and used as is.
        _Font.FontFamily = control.GetValue(Control.FontFamilyProperty) as FontFamily ?? Fonts.SystemFontFamilies.First();
        _Font.FontSize = (double)(control.GetValue(Control.FontSizeProperty) ?? 12d);
        _Font.FontStyle = (FontStyle)(control.GetValue(Control.FontStyleProperty) ?? FontStyles.Normal);
        _Font.FontStretch = (FontStretch)(control.GetValue(Control.FontStretchProperty) ?? FontStretches.Normal);
        _Font.FontWeight = (FontWeight)(control.GetValue(Control.FontWeightProperty) ?? FontWeights.Normal);


        // Obtener la colección de decoraciones de texto
        TextDecorationCollection? textDecorations = control.GetValue(TextBlock.TextDecorationsProperty) as TextDecorationCollection;

        // Verificar si hay alguna decoración de texto
        if (textDecorations != null && textDecorations.Count > 0)
        {

            // Keeps the first decoration that is not an underline; if every entry is an underline,
            // the result is Underline. For example, [Underline, Strikethrough] gives Strikethrough
            // and [OverLine, Underline] stops at OverLine. A null or empty collection leaves the
            // enum at its default value.
            foreach (var decoration in textDecorations)
            {
                _Font.TextDecorationType = DevuelveTipo(decoration.Location);
                if (_Font.TextDecorationType != TextDecorationType.Underline)
                {
                    break;
                }

            }
        }

        return _Font;
    }
    #endregion Funcion para retornar el tipo de Fuente seleccionada

    /// <summary>
    /// Any location outside the four listed cases becomes Underline.
    /// </summary>
    private static TextDecorationType DevuelveTipo(TextDecorationLocation Location)
    {

        switch (Location)
        {

            case TextDecorationLocation.Underline:
                return TextDecorationType.Underline;

            case TextDecorationLocation.OverLine:
                return TextDecorationType.OverLine;

            case TextDecorationLocation.Strikethrough:
                return TextDecorationType.Strikethrough;

            case TextDecorationLocation.Baseline:
                return TextDecorationType.Baseline;

            default:
                return TextDecorationType.Underline;
        }
    }

    /// <summary>
    /// Reverse of DevuelveTipo, used by SetFont; an enum value outside the four cases returns null,
    /// and SetFont then assigns that null.
    /// </summary>
    private static TextDecorationCollection? DevuelveTipoColeccion(TextDecorationType Entrada)
    {

        switch (Entrada)
        {

            case TextDecorationType.Underline:
                return TextDecorations.Underline;

            case TextDecorationType.OverLine:
                return TextDecorations.OverLine;

            case TextDecorationType.Strikethrough:
                return TextDecorations.Strikethrough;

            case TextDecorationType.Baseline:
                return TextDecorations.Baseline;

            default:
                return null;
        }
    }

    #region Funcion para modificar el tipo de letra del Contol que deseemos

    /// <summary>
    /// Función que dado un tipo <Font> modifica el tipo de letra de un control dependiente del objeto DependencyObject que introducimmos por parámetro
    /// </summary>
    /// <typeparam name="T">DependencyObject</typeparam>
    /// <param name="control">Control que hereda de DependencyObject ejemplo TextBlock, TextBox, Label, Button etc.. </param>
    /// <returns>no retorna nada, pero al pasarle el control este se actualiza con los parámetros de la fuente del objeto Font</returns>
    public static void SetFont<T>(T control, Font font) where T : DependencyObject
    {
        // Reflection is used instead of the dependency properties, so only types that declare each
        // CLR property get it set; a property the type lacks is skipped without error.
        var mi = control.GetType();

        var fontFamilyProperty = mi.GetProperty("FontFamily");
        var fontSizeProperty = mi.GetProperty("FontSize");
        var fontStyleProperty = mi.GetProperty("FontStyle");
        var fontStretchProperty = mi.GetProperty("FontStretch");
        var fontWeightProperty = mi.GetProperty("FontWeight");
        var textDecorationsProperty = mi.GetProperty("TextDecorations");

        if (fontFamilyProperty != null)
        {
            fontFamilyProperty.SetValue(control, font.FontFamily);
        }

        // A size of zero or less is not applied, and the element keeps its current size.
        if (fontSizeProperty != null && font.FontSize > 0)
        {
            fontSizeProperty.SetValue(control, font.FontSize);
        }

        if (fontStyleProperty != null)
        {
            fontStyleProperty.SetValue(control, font.FontStyle);
        }

        if (fontStretchProperty != null)
        {
            fontStretchProperty.SetValue(control, font.FontStretch);
        }

        if (fontWeightProperty != null)
        {
            fontWeightProperty.SetValue(control, font.FontWeight);
        }

        if (textDecorationsProperty != null)
        {
            // Underline leaves the element's current decorations as they are; every other value
            // replaces them with the matching collection, or with null for unmapped values.
            if (font.TextDecorationType != TextDecorationType.Underline)
            {

                TextDecorationCollection? Collection = DevuelveTipoColeccion(font.TextDecorationType);
                textDecorationsProperty.SetValue(control, Collection);

            }

        }
    }
    #endregion Funcion para modificar el tipo de letra del Contol que deseemos

    /// <summary>
    /// Case-insensitive enum parse; T must be an enum type, and Enum.Parse throws on an unknown
    /// name.
    /// </summary>
    public static T FromString<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value, ignoreCase: true);
    }

    #region Funciones serialize and deserialize

    /// <summary>
    /// The cases match the FontStyle names written by ToStringSerialize. The comparison is
    /// case-sensitive, and unknown text gives Normal.
    /// </summary>
    private static FontStyle DevuelveFontStyle(string Entrada)
    {
        switch (Entrada)
        {
            case "Normal":
                return FontStyles.Normal;
            case "Italic":
                return FontStyles.Italic;
            case "Oblique":
                return FontStyles.Oblique;
            default:
                return FontStyles.Normal;
        }
    }

    /// <summary>
    /// Both unknown names and "Normal" itself reach the default, Normal.
    /// </summary>
    private static FontStretch DevuelveFontStretch(string Entrada)
    {
        switch (Entrada)
        {
            case "UltraCondensed":
                return FontStretches.UltraCondensed;
            case "ExtraCondensed":
                return FontStretches.ExtraCondensed;
            case "Condensed":
                return FontStretches.Condensed;
            case "SemiCondensed":
                return FontStretches.SemiCondensed;
            case "Medium":
                return FontStretches.Medium;
            case "SemiExpanded":
                return FontStretches.SemiExpanded;
            case "Expanded":
                return FontStretches.Expanded;
            case "ExtraExpanded":
                return FontStretches.ExtraExpanded;
            case "UltraExpanded":
                return FontStretches.UltraExpanded;
            default:
                return FontStretches.Normal;
        }
    }

    /// <summary>
    /// Unknown text falls back to Medium rather than Normal, so a weight name that fails to match
    /// comes back as 500 instead of 400.
    /// </summary>
    private static FontWeight DevuelveFontWeight(string Entrada)
    {
        switch (Entrada)
        {
            case "Thin":
                return FontWeights.Thin;
            case "ExtraLight":
                return FontWeights.ExtraLight;
            case "UltraLight":
                return FontWeights.UltraLight;
            case "Light":
                return FontWeights.Light;
            case "Normal":
                return FontWeights.Normal;
            case "Regular":
                return FontWeights.Regular;
            case "Medium":
                return FontWeights.Medium;
            case "DemiBold":
                return FontWeights.DemiBold;
            case "SemiBold":
                return FontWeights.SemiBold;
            case "Bold":
                return FontWeights.Bold;
            case "ExtraBold":
                return FontWeights.ExtraBold;
            case "UltraBold":
                return FontWeights.UltraBold;
            case "Black":
                return FontWeights.Black;
            case "Heavy":
                return FontWeights.Heavy;
            case "ExtraBlack":
                return FontWeights.ExtraBlack;
            case "UltraBlack":
                return FontWeights.UltraBlack;
            default:
                return FontWeights.Medium;
        }
    }

    /// <summary>
    /// Unknown text gives Baseline here, while DevuelveTipo defaults to Underline.
    /// </summary>
    private static TextDecorationType DevuelveFontTextDecorationType(string Entrada)
    {
        switch (Entrada)
        {
            case "Underline":
                return TextDecorationType.Underline;
            case "Baseline":
                return TextDecorationType.Baseline;
            case "OverLine":
                return TextDecorationType.OverLine;
            case "Strikethrough":
                return TextDecorationType.Strikethrough;
            default:
                return TextDecorationType.Baseline;
        }
    }

    public static Font FromStringSerialize(string value)
    {
        string[] temp1 = value.Split(':');

        Font _Font = new Font()
        {
            FontFamily = new FontFamily(temp1[0]),
            FontSize = Convert.ToDouble(temp1[1]),
            FontStyle = DevuelveFontStyle(temp1[2]),
            FontStretch = DevuelveFontStretch(temp1[3]),
            FontWeight = DevuelveFontWeight(temp1[4]),
            TextDecorationType = DevuelveFontTextDecorationType(temp1[5]),
            ColorFuente = temp1[6]
        };

        return _Font;
    }

    public static string ToStringSerialize(Font font)
    {
        return ($"{font.FontFamily}:{font.FontSize}:{font.FontStyle}:{font.FontStretch}:{font.FontWeight}:{font.TextDecorationType}:{font.ColorFuente}");
    }

    #endregion Funciones serialize and deserialize
}
