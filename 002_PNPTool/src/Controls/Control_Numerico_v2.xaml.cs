using ClasesGlobalesPNPTool;
using PNPTool.Models;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls;

public partial class Control_Numerico_v2 : UserControl
{
    #region Parametros para el control

    /// <summary>
    /// Valor anterior calculado, util para el boton del control
    /// </summary>
    private int ValorAnterior;

    /// <summary>
    /// Valor máximo del control una vez que se realiza la operación
    /// </summary>
    private int ValorMaximo;

    /// <summary>
    /// Valor minimo que puede llegar el control
    /// </summary>
    private int ValorMinimo;

    /// <summary>
    /// Cantidad que se suma o se resta al valor del control
    /// </summary>
    private int Paso;

    #endregion Parametros para el control

    /// <summary>
    /// Variable interna donde se guarda el valor del control
    /// </summary>
    private int _Valor = 0;

    /// <summary>
    /// Valor del control con su propiedad
    /// </summary>
    public int Valor
    {
        get
        {
            return _Valor;
        }
        set
        {
            // The setter writes the value and the box text as given, without checking the minimum
            // or maximum here.
            CambioTextoExterior(value);
        }
    }

    /// <summary>
    /// Valor máximo del control con su propiedad
    /// </summary>
    public int Maximum
    {
        get
        {
            return ValorMaximo;
        }
        set
        {
            CambioValorMaximo(value);
        }
    }

    /// <summary>
    /// Constructor del control
    /// </summary>
    /// <param name="valorMaximo"></param>
    /// <param name="valorMinimo"></param>
    /// <param name="paso"></param>
    public Control_Numerico_v2(int valorMaximo, int valorMinimo, int paso)
    {
        InitializeComponent();
        ValorAnterior = 0;
        _Valor = 0;
        // Valor is set before the limits are assigned, so no range applies to this initial 0.
        Valor = 0;
        ControlNumerico.Text = "0";
        ValorMaximo = valorMaximo;
        ValorMinimo = valorMinimo;
        Paso = paso;
        ControlNumerico.LostFocus += PerdidaFoco;
    }

    /// <summary>
    /// Constructor del control
    /// </summary>
    public Control_Numerico_v2()
    {
        InitializeComponent();
        ValorAnterior = 0;
        _Valor = 0;
        Valor = 0;
        ControlNumerico.Text = "0";
        // The default range is 0 to int.MaxValue with a step of 1.
        ValorMaximo = int.MaxValue;
        ValorMinimo = 0;
        Paso = 1;
        ControlNumerico.LostFocus += PerdidaFoco;
    }

    /// <summary>
    /// Metodo para cambiar los parametros del control
    /// </summary>
    /// <param name="valorMaximo"></param>
    /// <param name="valorMinimo"></param>
    /// <param name="paso"></param>
    public void CambiaParametros(int valorMaximo, int valorMinimo, int paso)
    {
        // New limits do not re-check the current value against the new range.
        ValorAnterior = 0;
        ValorMaximo = valorMaximo;
        ValorMinimo = valorMinimo;
        Paso = paso;
    }

    /// <summary>
    /// Cambio del texto externo
    /// </summary>
    /// <param name="valor"></param>
    private void CambioTextoExterior(int valor)
    {
        //Guarda el valor anterior
        ValorAnterior = _Valor;

        //Escribe los valores correspondientes interiores y la caja de texto
        _Valor = valor;
        ControlNumerico.Text = _Valor.ToString();
    }

    /// <summary>
    /// Cambio del valor máximo
    /// </summary>
    /// <param name="valor"></param>
    private void CambioValorMaximo(int valor)
    {
        ValorMaximo = valor;
    }

    /// <summary>
    /// Metodo para cuando hay cualquier cambio de texto externo
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CambioTexto(object sender, TextChangedEventArgs e)
    {
        //Comprueba que es un entero correcto
        int valor_string = ((TextBox)sender).Text.Convertir_StringAInt(0);
        int numeroEntero = valor_string;

        //Comprueba para que se mantenga en su sitio
        if (numeroEntero > ValorMaximo)
        {
            numeroEntero = ValorMaximo;
        }

        if (numeroEntero < ValorMinimo)
        {
            numeroEntero = ValorMinimo;
        }

        //Escribe los valores correspondientes interiores y la caja de texto
        ValorAnterior = valor_string;
        _Valor = numeroEntero;
        // While the user is editing, the box text is left as typed and is rewritten when focus
        // leaves. Writing the clamped text raises TextChanged again. The second pass finds the
        // value already in range and the same text, so it settles.
        if (!ControlNumerico.IsKeyboardFocusWithin && ControlNumerico.Text != numeroEntero.ToString())
        {
            ControlNumerico.Text = numeroEntero.ToString();
        }
    }

    /// <summary>
    /// Escribe el valor interno en la caja de texto al perder el foco
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PerdidaFoco(object sender, RoutedEventArgs e)
    {
        ControlNumerico.Text = _Valor.ToString();
    }

    /// <summary>
    /// Método para el botón de aumentar
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Aumentar(object sender, RoutedEventArgs e)
    {
        // Reads the box rather than _Valor, so text typed but not yet processed is the starting
        // point.
        ValorAnterior = ControlNumerico.Text.Convertir_StringAInt(0);
        int valorasumar = ValorAnterior;

        // Stops at the maximum instead of passing it. For example, with a maximum of 10, a step of
        // 3 and a value of 8, the result is 10.
        if (ValorMaximo <= ValorAnterior + Paso)
        {
            valorasumar = ValorMaximo;
        }
        else
        {
            valorasumar = ValorAnterior + Paso;
        }

        _Valor = valorasumar;
        ControlNumerico.Text = valorasumar.ToString();
    }

    /// <summary>
    /// Método para el botón de disminuir
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Disminuir(object sender, RoutedEventArgs e)
    {
        ValorAnterior = ControlNumerico.Text.Convertir_StringAInt(0);
        int valorarestar = ValorAnterior;

        // Stops at the minimum. For example, with a minimum of 0, a step of 3 and a value of 2,
        // the result is 0.
        if (ValorMinimo >= ValorAnterior - Paso)
        {
            valorarestar = ValorMinimo;
        }
        else
        {
            valorarestar = ValorAnterior - Paso;
        }

        _Valor = valorarestar;
        ControlNumerico.Text = valorarestar.ToString();
    }
}
