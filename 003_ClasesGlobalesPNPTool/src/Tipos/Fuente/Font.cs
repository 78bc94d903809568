/*
 * Bindable font description: private fields hold family, decoration, style, weight, stretch, size
 * and colour, and each public setter stores its value and then raises PropertyChanged with its own
 * property name, supplied by CallerMemberName. Listeners such as FontUpdateMananger re-apply the
 * whole font on any change, so setting several properties in a row sends one notification per
 * property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ClasesGlobalesPNPTool.Tipos.Fuente;

public class Font : INotifyPropertyChanged
{

    #region Variables privadas

    FontFamily _FontFamily;
    TextDecorationType _TextDecorationType;
    FontStyle _FontStyle;
    FontWeight _FontWeight;
    FontStretch _FontStretch;
    double _FontSize;
    string _ColorFuente;

    #endregion Variables privadas

    #region Constructores

    /// <summary>
    /// Only colour, family and size get values here; style, weight, stretch and decoration keep
    /// their type defaults until set. The colour is the program configuration's black colour
    /// string.
    /// </summary>
    public Font()
    {
        _ColorFuente = ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro;
        _FontFamily = new FontFamily("Arial");
        _FontSize = 12;
    }

    #endregion Constructores

    #region Funciones Publicas
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The ?. invoke makes raising the event with no subscribers a no-op.
    /// </summary>
    public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion Funciones Publicas

    #region Getters y Setters

    public FontFamily FontFamily
    {
        get
        {
            return _FontFamily;
        }
        set
        {
            _FontFamily = value;
            NotifyPropertyChanged();
        }
    }

    public TextDecorationType TextDecorationType
    {
        get
        {
            return _TextDecorationType;
        }
        set
        {
            _TextDecorationType = value;
            NotifyPropertyChanged();
        }
    }

    public FontStyle FontStyle
    {
        get
        {
            return _FontStyle;
        }
        set
        {
            _FontStyle = value;
            NotifyPropertyChanged();
        }
    }

    public FontWeight FontWeight
    {
        get
        {
            return _FontWeight;
        }
        set
        {
            _FontWeight = value;
            NotifyPropertyChanged();
        }
    }

    public FontStretch FontStretch
    {
        get
        {
            return _FontStretch;
        }
        set
        {
            _FontStretch = value;
            NotifyPropertyChanged();
        }
    }

    public double FontSize
    {
        get
        {
            return _FontSize;
        }
        set
        {
            _FontSize = value;
            NotifyPropertyChanged();
        }
    }

    public string ColorFuente
    {
        get
        {
            return _ColorFuente;
        }
        set
        {
            _ColorFuente = value;
            NotifyPropertyChanged();
        }
    }

    #endregion Getters y Setters

}
