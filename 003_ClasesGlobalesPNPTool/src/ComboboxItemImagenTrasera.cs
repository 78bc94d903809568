/*
 * Builds the back-image choices for a combo box, pairing a localized label with an
 * ImagenesTraseras value. The simple loader returns hard-coded lists. The full loader filters the
 * enum by the double-sided and gutterfold flags, sizing its array to match the filter.
 */
using System;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using static ClasesGlobalesPNPTool.FuncionesGenerales;

namespace ClasesGlobalesPNPTool
{
public class ComboboxItemImagenTrasera
{
    public string Text { get; set; }
    public ImagenesTraseras Value { get; set; }
    /// <summary>
    /// The combo box shows Text; Value carries the chosen back-image mode.
    /// </summary>
    public override string ToString()
    {
        return Text;
    }
    public ComboboxItemImagenTrasera()
    {
        //Valores por defecto
        this.Text = string.Empty;
        this.Value = ImagenesTraseras.SinTrasera;
    }
    public ComboboxItemImagenTrasera(string Texto, ImagenesTraseras Valor)
    {
        this.Text = Texto;
        this.Value = Valor;
    }
    /// <summary>
    /// Double-sided gives four fixed items: TraseraIgual, TraseraDiferente, SoloUna, Patron.
    /// Otherwise it gives only SinTrasera. Each label key is "ComboBox_ImagenTrasera_" plus the
    /// value name.
    /// </summary>
    public static ComboboxItemImagenTrasera[] CargarTiposImagenesTraseras_Simple(bool DobleCara)
    {
        int elementos;
        if (DobleCara)
        {
            elementos = 4;
        }
        else
        {
            elementos = 1;
        }
        ComboboxItemImagenTrasera[] itemsSource = new ComboboxItemImagenTrasera[elementos];
        if (DobleCara)
        {
            itemsSource[0] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + ImagenesTraseras.TraseraIgual.ToString()), ImagenesTraseras.TraseraIgual);
            itemsSource[1] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + ImagenesTraseras.TraseraDiferente.ToString()), ImagenesTraseras.TraseraDiferente);
            itemsSource[2] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + ImagenesTraseras.SoloUna.ToString()), ImagenesTraseras.SoloUna);
            itemsSource[3] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + ImagenesTraseras.Patron.ToString()), ImagenesTraseras.Patron);
        }
        else
        {
            itemsSource[0] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + ImagenesTraseras.SinTrasera.ToString()), ImagenesTraseras.SinTrasera);
        }
        return itemsSource;
    }
    public static ComboboxItemImagenTrasera[] CargarTiposImagenesTraseras(bool DobleCara, bool gutterfold)
    {
        // The count computed here must equal the number of values the loop below accepts. Too
        // small throws IndexOutOfRangeException; too large leaves null slots at the end.
        int elementos = Enum.GetNames(typeof(ImagenesTraseras)).Length;
        if (DobleCara)
        {
            // Double-sided accepts every value except Ninguna and SinTrasera.
            elementos -= 2;
        }
        else if(gutterfold)
        {
            // Gutterfold applies only when DobleCara is false, and it admits just TraseraDiferente
            // and TraseraIgual.
            elementos = 2;
        }
        else
        {
            elementos = 1;
        }

        ComboboxItemImagenTrasera[] itemsSource = new ComboboxItemImagenTrasera[elementos];
        int cont = 0;
        // Items follow enum value order. Ninguna is always skipped. If the enum holds only the six
        // values named in this file, double-sided gives 6 − 2 = 4 items.
        foreach (ImagenesTraseras val in Enum.GetValues(typeof(ImagenesTraseras)))
        {
            if (val != ImagenesTraseras.Ninguna)
            {
                bool mostrar = false;
                if (DobleCara)
                {
                    if (val != ImagenesTraseras.SinTrasera)
                        mostrar = true;
                }
                else if(gutterfold)
                {
                    if(val == ImagenesTraseras.TraseraDiferente || val == ImagenesTraseras.TraseraIgual)
                        mostrar = true;
                }
                else
                {
                    if (val == ImagenesTraseras.SinTrasera)
                        mostrar = true;
                }
                if (mostrar)
                {
                    itemsSource[cont] = new ComboboxItemImagenTrasera(DevuelveCadenaRecurso("ComboBox_ImagenTrasera_" + val.ToString()), val);
                    cont++;
                }
            }
        }
        return itemsSource;
    }
}
}
