// Sustituto de la librería Dsafa.WpfColorPicker (no servida): solo ColorPickerDialog, con los miembros que llama el proyecto.
// Ventana hecha en código con deslizadores A/R/G/B y un cuadro de texto (#AARRGGBB o nombre de color), Aceptar y Cancelar.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dsafa.WpfColorPicker;

public class ColorPickerDialog : Window
{
    readonly Slider[] Deslizadores = new Slider[4];
    readonly TextBox CuadroTexto = new() { Margin = new Thickness(4) };
    readonly Border Muestra = new() { Height = 40, Margin = new Thickness(4), BorderBrush = Brushes.Black, BorderThickness = new Thickness(1) };
    bool Actualizando;

    /// <summary>
    /// Color elegido; el llamador solo lo lee si ShowDialog devuelve true.
    /// </summary>
    public Color Color { get; private set; }

    /// <summary>
    /// El propietario puede ser null: entonces la ventana sale centrada en la pantalla.
    /// </summary>
    public ColorPickerDialog(Color ColorInicial, Window Propietario)
    {
        Title = "Color";
        Owner = Propietario;
        WindowStartupLocation = Propietario == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
        SizeToContent = SizeToContent.WidthAndHeight;
        ResizeMode = ResizeMode.NoResize;
        StackPanel Panel = new() { Margin = new Thickness(8) };
        Panel.Children.Add(Muestra);
        string[] Canales = { "A", "R", "G", "B" };
        for (int i = 0; i < 4; i++)
        {
            Deslizadores[i] = new Slider { Maximum = 255, IsSnapToTickEnabled = true, TickFrequency = 1, Width = 255, VerticalAlignment = VerticalAlignment.Center };
            Deslizadores[i].ValueChanged += (s, e) => { if (!Actualizando) Establece(Color.FromArgb((byte)Deslizadores[0].Value, (byte)Deslizadores[1].Value, (byte)Deslizadores[2].Value, (byte)Deslizadores[3].Value)); };
            StackPanel Fila = new() { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            Fila.Children.Add(new TextBlock { Text = Canales[i], Width = 20 });
            Fila.Children.Add(Deslizadores[i]);
            Panel.Children.Add(Fila);
        }
        // Un texto que aún no es un color válido (se está escribiendo) no cambia nada.
        CuadroTexto.TextChanged += (s, e) => { if (!Actualizando) try { Establece((Color)ColorConverter.ConvertFromString(CuadroTexto.Text)); } catch { } };
        Panel.Children.Add(CuadroTexto);
        Button Aceptar = new() { Content = "Aceptar", IsDefault = true, Width = 80, Margin = new Thickness(4) };
        Aceptar.Click += (s, e) => DialogResult = true;
        StackPanel Botones = new() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        Botones.Children.Add(Aceptar);
        Botones.Children.Add(new Button { Content = "Cancelar", IsCancel = true, Width = 80, Margin = new Thickness(4) });
        Panel.Children.Add(Botones);
        Content = Panel;
        Establece(ColorInicial);
    }

    /// <summary>
    /// Lleva el color a la muestra, los deslizadores y el cuadro de texto (este no se toca mientras se escribe en él).
    /// </summary>
    void Establece(Color Nuevo)
    {
        Color = Nuevo;
        Actualizando = true;
        byte[] Valores = { Nuevo.A, Nuevo.R, Nuevo.G, Nuevo.B };
        for (int i = 0; i < 4; i++)
        {
            Deslizadores[i].Value = Valores[i];
        }
        if (!CuadroTexto.IsKeyboardFocusWithin)
        {
            CuadroTexto.Text = Nuevo.ToString();
        }
        Muestra.Background = new SolidColorBrush(Nuevo);
        Actualizando = false;
    }
}
