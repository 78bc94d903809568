/*
 * Holds an image and a text caption for an image combo box entry; only the caption is initialized.
 */
using System.Windows.Media;

namespace ClasesGlobalesPNPTool.ComboboxItems
{
  public class ComboboxItem_Imagen
  {
    public ImageSource ImageFuente { get; set; }
    public string Texto { get; set; }

    public ComboboxItem_Imagen()
    {
      Texto = string.Empty;
    }

  }
}
