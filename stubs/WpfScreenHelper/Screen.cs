// Sustituto de la librería WpfScreenHelper (no servida): solo Screen.PrimaryScreen y Bounds, los miembros que llama el proyecto.
// Los límites salen de SystemParameters (unidades independientes del dispositivo) escalados por el DPI del sistema.
using System.Windows;
using System.Windows.Media;

namespace WpfScreenHelper;

public class Screen
{
    public static Screen PrimaryScreen => new();

    /// <summary>
    /// Límites de la pantalla principal en píxeles reales. Un Visual sin ventana da el DPI del sistema.
    /// </summary>
    public Rect Bounds
    {
        get
        {
            DpiScale Escala = VisualTreeHelper.GetDpi(new DrawingVisual());
            return new Rect(0, 0, SystemParameters.PrimaryScreenWidth * Escala.DpiScaleX, SystemParameters.PrimaryScreenHeight * Escala.DpiScaleY);
        }
    }
}
