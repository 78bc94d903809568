/*
 * A WPF button that shows a color-pick icon and, when clicked, opens a modal color picker that
 * starts on the current color. On confirmation it stores the chosen color, paints its own
 * background with it, keeps a string form of it and passes that string to the HayCambioColor
 * callback. CargaValores sets the same state from code, and EstableceVentana supplies the window
 * passed to the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dsafa.WpfColorPicker;
using PNPTool.Models;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using PNPTool.Properties;

namespace PNPTool.Controls {
    /// <summary>
    /// Botón que abre el selector de color
    /// </summary>
    public class Boton_SelectorColor : Button {
        Window Ventana;
        Point PuntoVentana;
        public Color ColorSalida { private set; get; }
        public string String_ColorSalida { private set; get; }

        /// <summary>
        /// Evento que pasa el código del color de salida;
        /// </summary>
        public Action<string> HayCambioColor { set; get; }
        public Boton_SelectorColor() {
            Click += SeleccionarColor;
            ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Click_Para_Color");
            // Both forms start as white, so a first click opens the picker on white, though the
            // background is only painted by CargaValores or a pick.
            ColorSalida = Colors.White;
            String_ColorSalida = ConfiguracionPrograma.Color_Blanco;
            var Imagen = new Image {
                Source = ImagenesWPF.Bitmap2BitmapImage(Properties.Resources.pick_color30px)
            };
            AddChild(Imagen);
        }
        /// <summary>
        /// Unlike a pick made in the dialog, loading a color here never invokes HayCambioColor.
        /// </summary>
        public void CargaValores(Color ColorEntrada) {
            ColorSalida = ColorEntrada;
            String_ColorSalida = GestionDelColor.DevuelveStringColor(ColorEntrada);
            Background = new SolidColorBrush(ColorEntrada);
        }

        public void EstableceVentana(Window VentanaEntrada, Point PuntoEntrada) {
            Ventana = VentanaEntrada;
            PuntoVentana = PuntoEntrada;
        }

        private void SeleccionarColor(object sender, RoutedEventArgs e) {
            var ElDialogo = new ColorPickerDialog(ColorSalida, Ventana);
            // ShowDialog returns a nullable bool; only an explicit true changes anything, so
            // cancelling or closing keeps the previous color, background and string.
            if (ElDialogo.ShowDialog() == true) {
                ColorSalida = ElDialogo.Color;
                Background = new SolidColorBrush(ColorSalida);
                String_ColorSalida = GestionDelColor.DevuelveStringColor(ColorSalida);
                // Runs last, after all three values are updated, so a handler reading the button
                // sees the new color; with no subscriber nothing happens.
                HayCambioColor?.Invoke(String_ColorSalida);
            }
        }
    }
}
