/*
 * Keeps one DependencyObject in step with one Font. The constructor subscribes to PropertyChanged
 * and applies the font at once. Each later change re-applies the whole font through
 * FontHelper.SetFont. Reset unsubscribes and drops both references.
 */
using System.ComponentModel;
using System.Windows;

namespace ClasesGlobalesPNPTool.Tipos.Fuente;

public class FontUpdateMananger
{

    private DependencyObject dependency { get; set; }
    private Font font { get; set; }

    public FontUpdateMananger(DependencyObject d, Font f)
    {
        font = f;
        dependency = d;

        font.PropertyChanged += OnFontPropertyChanged;
        UpdateFont();
    }

    private void OnFontPropertyChanged(object? sender, PropertyChangedEventArgs? e)
    {
        UpdateFont();

    }

    private void UpdateFont()
    {
        FontHelper.SetFont(dependency, font);
    }

    public void Reset()
    {
        font.PropertyChanged -= OnFontPropertyChanged;
        font = null;
        dependency = null;

    }
}
