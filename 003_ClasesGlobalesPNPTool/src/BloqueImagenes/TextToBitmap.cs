/*
 * Renders text, either given directly or taken from a TextBox with its font and brush, into a
 * transparent Pbgra32 bitmap, and saves any bitmap as a PNG. The TextBox method only forwards the
 * control's settings to RenderTextToBitmap, which measures the text, sizes the bitmap from that
 * plus padding at the requested dpi, and draws it.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ClasesGlobalesPNPTool.BloqueImagenes
{
  public class TextToBitmap
  {
    // Renderiza el texto del TextBox con su fuente y color
    public static BitmapSource RenderTextBoxToBitmap(TextBox TextBoxEntrada, double dpi = 96, double padding = 10)
    {
      // A null TextBox returns null instead of a bitmap.
      if (TextBoxEntrada == null) return null;

      return RenderTextToBitmap(TextBoxEntrada.Text, TextBoxEntrada.FontFamily,
                 TextBoxEntrada.FontSize, TextBoxEntrada.FontStyle,
                 TextBoxEntrada.FontWeight, TextBoxEntrada.FontStretch,
                 TextBoxEntrada.Foreground, dpi, padding);

    }

    // Calcula ancho/alto con FormattedText y devuelve un RenderTargetBitmap
    public static BitmapSource RenderTextToBitmap(string text,FontFamily  fontFamily,double fontSize, 
      FontStyle fontStyle,FontWeight fontWeight, FontStretch fontStretch, 
      Brush foreground, double dpi = 96, double padding = 10)
    {
      if (string.IsNullOrEmpty(text)) text = "";

      var tf = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
      // Pixels-per-dip is read from the main window, so Application.Current.MainWindow must exist
      // when this runs.
      var formatted = new FormattedText(text,
          System.Globalization.CultureInfo.CurrentUICulture,
          FlowDirection.LeftToRight,
          tf,
          fontSize,
          foreground,
          VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip);

      double scale = dpi / 96.0;
      // Example: text 100 wide, padding 10 and dpi 192 give scale 2 and width (100 + 20) * 2 = 240
      // pixels.
      double width = (formatted.Width + padding * 2) * scale;
      double height = (formatted.Height + padding * 2) * scale;

      var visual = new DrawingVisual();
      using (var dc = visual.RenderOpen())
      {
        dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, height));
        dc.DrawText(formatted, new Point(padding, padding));
      }

      // The int casts drop fractions, so a width of 240.7 becomes 240 pixels.
      var rtb = new RenderTargetBitmap((int)width, (int)height, dpi, dpi, PixelFormats.Pbgra32);
      rtb.Render(visual);
      return rtb;
    }

    // Guardar BitmapSource como PNG preservando alfa
    public static void SaveBitmapSourceAsPng(BitmapSource bmp, string filePath)
    {
      PngBitmapEncoder enc = new PngBitmapEncoder();
      enc.Frames.Add(BitmapFrame.Create(bmp));
      // FileMode.Create overwrites an existing file at the same path.
      using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
      {
        enc.Save(fs);
      }
    }



  }
}
