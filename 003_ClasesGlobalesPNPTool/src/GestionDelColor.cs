/*
 * Converts colours between a text form "A_R_G_B" (four decimal bytes joined by underscores),
 * System.Drawing, WPF and iText colour types, and loads two ICC profiles from the configured
 * folder. Most string readers return opaque white on an empty string or on a part count other than
 * four. They also ignore the alpha field and force full opacity. DevuelveColorDesdeString alone
 * keeps alpha and has no guards. Conversions between the two .NET colour types either copy
 * channels directly or go through DevuelveStringColor and a parser.
 */
using System;
using ImageMagick;
using iText.Kernel.Colors;
using System.Windows.Media;
using System.Drawing;
using Color = System.Drawing.Color;

namespace ClasesGlobalesPNPTool
{
    public static class GestionDelColor
    {

        /// <summary>
        /// Only parts 1 to 3 are read, so "128_10_20_30" gives RGB 10,20,30. A non-numeric part
        /// throws FormatException.
        /// </summary>
        public static iText.Kernel.Colors.Color DevuelveItextColor(string ColorEntrada)
        {
            if (ColorEntrada == string.Empty) return new DeviceRgb(255, 255, 255);
            string[] ColorSeparado = ColorEntrada.Split('_');
            if (ColorSeparado.Length != 4) return new DeviceRgb(255, 255, 255);
            return new DeviceRgb(Convert.ToInt32(ColorSeparado[1]), Convert.ToInt32(ColorSeparado[2]), Convert.ToInt32(ColorSeparado[3]));
        }

        /// <summary>
        /// Lowers each RGB channel by one, wraps 0 to 2, and forces alpha to 255, so (200,10,0,5)
        /// becomes (255,9,2,4).
        /// </summary>
        public static Color DevuelveColor_Mascara(this Color ColorEntrada)
        {
            string[] ColorSeparado = DevuelveStringColor(ColorEntrada).Split('_');
            if (ColorSeparado.Length != 4) return Color.FromArgb(255, 255, 255, 255);
            for (int i = 1; i < 4; i++)
            {
                int Valor = Convert.ToInt32(ColorSeparado[i]);
                Valor--;
                if (Valor < 0) Valor = 2;
                ColorSeparado[i] = Valor.ToString();
            }
            return Color.FromArgb(255, Convert.ToByte(ColorSeparado[1]), Convert.ToByte(ColorSeparado[2]), Convert.ToByte(ColorSeparado[3]));
        }

        public static string DevuelveStringColor(Color ColorEntrada)
        {
            return ColorEntrada.A.ToString() + "_" + ColorEntrada.R.ToString() + "_" + ColorEntrada.G.ToString() + "_" + ColorEntrada.B.ToString();
        }

        public static string DevuelveStringColor(System.Windows.Media.Color ColorEntrada)
        {
            return ColorEntrada.A.ToString() + "_" + ColorEntrada.R.ToString() + "_" + ColorEntrada.G.ToString() + "_" + ColorEntrada.B.ToString();
        }

        /// <summary>
        /// Fewer than four parts raise IndexOutOfRangeException, and a part above 255 raises
        /// OverflowException.
        /// </summary>
        public static System.Windows.Media.Color DevuelveColorDesdeString(string ColorEntrada)
        {
            string[] ColorSeparado = ColorEntrada.Split('_');
            return System.Windows.Media.Color.FromArgb(Convert.ToByte(ColorSeparado[0]),Convert.ToByte(ColorSeparado[1]),Convert.ToByte(ColorSeparado[2]),Convert.ToByte(ColorSeparado[3]));
        }

        /// <summary>
        /// Round-trips through the string form, so the source alpha is replaced by 255.
        /// </summary>
        public static System.Windows.Media.Color DevuelveColor_WPF(Color ColorEntrada)
        {
            return DevuelveColor(DevuelveStringColor(ColorEntrada));
        }

        /// <summary>
        /// Parses the same way as the WinForm string overload, but returns a WPF colour.
        /// </summary>
        public static System.Windows.Media.Color DevuelveColor(string ColorEntrada)
        {
            if (ColorEntrada == string.Empty) return System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            string[] ColorSeparado = ColorEntrada.Split('_');
            if (ColorSeparado.Length != 4) return System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            return System.Windows.Media.Color.FromArgb(255, Convert.ToByte(ColorSeparado[1]), Convert.ToByte(ColorSeparado[2]), Convert.ToByte(ColorSeparado[3]));
        }

        public static ColorProfile CargaPerfilColorCMYK()
        {
            // The path is built by plain concatenation, so RutaIcc must end with a directory
            // separator.
            return new ColorProfile(ConfiguracionesActuales.ConfiguracionPrograma.RutaIcc + "Fenlarix_CoatedFOGRA39.icc");
        }

        public static ColorProfile CargaPerfilColorRGB()
        {
            return new ColorProfile(ConfiguracionesActuales.ConfiguracionPrograma.RutaIcc + "sRGB2014.icc");
        }

        public static Color DevuelveColor_WinForm(this string ColorEntrada)
        {
            if (ColorEntrada == string.Empty) return Color.FromArgb(255, 255, 255, 255);
            string[] ColorSeparado = ColorEntrada.Split('_');
            if (ColorSeparado.Length != 4) return Color.FromArgb(255, 255, 255, 255);
            return Color.FromArgb(255, Convert.ToByte(ColorSeparado[1]), Convert.ToByte(ColorSeparado[2]), Convert.ToByte(ColorSeparado[3]));
        }

        /// <summary>
        /// Unlike the string overload, this keeps the source alpha.
        /// </summary>
        public static Color DevuelveColor_WinForm(System.Windows.Media.Color ColorEntrada)
        {
            return Color.FromArgb(ColorEntrada.A, ColorEntrada.R, ColorEntrada.G, ColorEntrada.B);
        }
    }
}
