/*
 * Shows an enlarged preview of a card face. Muestra picks one of two modes: an image path is
 * loaded with its rotation and drawn, while any other string is treated as a colour code and
 * painted as a flat swatch. Both modes set the control's size first and then resize the inner
 * image and backdrop from it. The label shows the path, shortened when long, or the colour code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral;
using PuntosXY = ClasesGlobalesPNPTool.Tipos.PuntosXY;

namespace PNPTool.Controls;

public partial class PanelCartaZoom_WPF : UserControl
{
    public PanelCartaZoom_WPF()
    {
        InitializeComponent();
    }

    private void CambiaTamanoVentana(int AnguloEntrada, PuntosXY.PuntoXUnit TamanoCarta)
    {
        int AnchuraDoble = 400;
        int AnchuraSimple = 300;
        // The square side is midway between the two widths: 300 + (400 - 300) / 2 = 350.
        int AnchuraCuadrada = AnchuraSimple + (AnchuraDoble - AnchuraSimple) / 2;
        // A quarter turn swaps the card's width and height, so orientation is judged after
        // rotation.
        if (AnguloEntrada == 270 || AnguloEntrada == 90)
        {
            (TamanoCarta.X, TamanoCarta.Y) = (TamanoCarta.Y, TamanoCarta.X);
        }

        // Landscape cards get a 400 × 300 window; portrait cards, handled next, get 300 × 400.
        if (TamanoCarta.X > TamanoCarta.Y)
        {
            Width = AnchuraDoble;
            Height = AnchuraSimple;
            return;
        }

        if (TamanoCarta.X != TamanoCarta.Y)
        {
            Width = AnchuraSimple;
            Height = AnchuraDoble;
            return;
        }

        Width = AnchuraCuadrada;
        Height = AnchuraCuadrada;
    }

    private void MuestraImagen(string Ruta, PropiedadesRotacion Rotacion)
    {
        Etiqueta.Content = AjustaTextoRuta(Ruta);
        PuntosXY.PuntoXUnit TamañoCarta;

        // Obtener la imagen desde la ruta
        System.Windows.Media.Imaging.TransformedBitmap VistaPrevia =
            new System.Windows.Media.Imaging.TransformedBitmap();

        CaraDeCarta Cara = new CaraDeCarta(Ruta, CaraDeCarta.EnumTipoCara.Frontal,
            ImagenesGeneral.TiposImagenes.normal);
        Cara.CambiaDatosRotacion(Rotacion);

        (VistaPrevia, Error ErrorEntrada, TamañoCarta) = ImagenesWPF.BitmapDesdeCara(Cara, true);
        // The size comes from the bitmap call and the angle from the face after
        // CambiaDatosRotacion, so the window shape matches the rotated picture.
        CambiaTamanoVentana(Cara.PropiedadesRotacion.Angulo_Rotacion, TamañoCarta);

        EstableceMarcos();
        PictureBoxZoom.Source = VistaPrevia;
        PictureBoxZoom.UpdateLayout();
        // Clears any swatch left by an earlier colour preview.
        ColorFondo.Fill = null;
    }

    private void MuestraColor(string Ruta)
    {
        Etiqueta.Content = "RGB#" + Ruta;
        ColorFondo.Fill = new SolidColorBrush(GestionDelColor.DevuelveColor(Ruta));
        // 350 × 350 is the same size as a square card.
        Width = 350;
        Height = 350;
        EstableceMarcos();
    }

    /// <summary>
    /// Reads Width and Height, so it must run after they are set; the image gets 30 less height
    /// than the backdrop.
    /// </summary>
    private void EstableceMarcos()
    {
        PictureBoxZoom.Height = Height - 40;
        ColorFondo.Height = Height - 10;
        PictureBoxZoom.Width = Width - 10;
        ColorFondo.Width = Width - 10;
    }

    public void Muestra(string Ruta, PropiedadesRotacion Rotacion)
    {
        if (ImagenesGeneral.EsImagen(Ruta))
            MuestraImagen(Ruta, Rotacion);
        else
            MuestraColor(Ruta);
    }

    private string AjustaTextoRuta(string Ruta)
    {
        string TextoDevuelto = Ruta;
        const int NumeroCaracteres = 25;
        // Only paths over 70 characters are cut: an 80-character path becomes its first 25
        // characters, "...", and its last 25, 53 in total.
        if (Ruta.Length > 70)
            TextoDevuelto = Ruta.Substring(0, NumeroCaracteres) + "..." +
                            Ruta.Substring(Ruta.Length - NumeroCaracteres, NumeroCaracteres);
        return TextoDevuelto;
    }
}
