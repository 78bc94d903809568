/*
 * Holds one face of a card: its image path, kind, size, rotation and flip state, colour flags and
 * selection. A face built from a path of a normal image gets its details from
 * ImagenesGeneral.ObtenerPropiedadesImagen. Copiar, ResetCaraCartaTraseraIgual and
 * CambiaDatosRotacion then change the face in place, and the string indexer reads any public
 * property by name.
 */
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.EspacioCarta
{
    public class CaraDeCarta
    {
        /// <summary>
        /// XmlIgnore leaves the profile out of XML, so a deserialized face has it null even when
        /// Es_CMYK is true.
        /// </summary>
        [XmlIgnore]
        public IColorProfile? PerfilCMYK { get; set; }
        public PuntoXUnit Tamano { get; set; }
        public EnumTipoCara TipoCara { get; set; }
        public ImagenesGeneral.PropiedadesRotacion PropiedadesRotacion { get; set; }
        public ImagenesGeneral.TiposImagenes TipoImagen { get; set; }
        public bool Seleccionada { get; set; } = false;
        public bool Es_CMYK { get; set; } = false;
        public bool EsCorrupta { get; set; } = false;
        public string Ruta { get; set; }
        public string RutaOriginal { get; set; }
        public string ColorFondo { get; set; }
        /// <summary>
        /// Looks the property up by reflection on each call; an unknown name gives null rather than
        /// an exception.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                var myPropInfo = typeof(CaraDeCarta).GetProperty(propertyName);
                return myPropInfo?.GetValue(this, null);
            }
        }
        /// <summary>
        /// Gives every reference member except PerfilCMYK a non-null value; Copiar and
        /// ResetCaraCartaTraseraIgual write into Tamano and PropiedadesRotacion and rely on this.
        /// </summary>
        public CaraDeCarta()
        {
            Tamano = new PuntoXUnit();
            Ruta = string.Empty;
            RutaOriginal = string.Empty;
            PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();
            PerfilCMYK = null;
            ColorFondo = string.Empty;
        }
        /// <summary>
        /// Both paths start as the input. Only faces of type normal have their image read; other
        /// kinds keep the defaults from the parameterless constructor.
        /// </summary>
        public CaraDeCarta(string RutaEntrada, EnumTipoCara CaraEntrada, ImagenesGeneral.TiposImagenes TipoImagenEntrada) : this()
        {
            this.TipoCara = CaraEntrada;
            this.TipoImagen = TipoImagenEntrada;
            this.Ruta = RutaEntrada;
            this.RutaOriginal = RutaEntrada;
            if (TipoImagen == ImagenesGeneral.TiposImagenes.normal)
            {
                ImagenesGeneral.ObtenerPropiedadesImagen(this.RutaOriginal, this);
            }
        }

        /// <summary>
        /// The rotation gets a fresh object filled from the source, so the two faces never share
        /// it. Tamano is written value by value into the existing object, while PerfilCMYK is
        /// shared by reference.
        /// </summary>
        public void Copiar(CaraDeCarta CaraOrigen)
        {
            TipoCara = CaraOrigen.TipoCara;
            Ruta = CaraOrigen.Ruta;
            RutaOriginal = CaraOrigen.RutaOriginal;
            ColorFondo = CaraOrigen.ColorFondo;
            PropiedadesRotacion = new ImagenesGeneral.PropiedadesRotacion();
            PropiedadesRotacion.Copiar(CaraOrigen.PropiedadesRotacion);
            Tamano.X = CaraOrigen.Tamano.X;
            Tamano.Y = CaraOrigen.Tamano.Y;
            TipoImagen = CaraOrigen.TipoImagen;
            Seleccionada = CaraOrigen.Seleccionada;
            Es_CMYK = CaraOrigen.Es_CMYK;
            PerfilCMYK = CaraOrigen.PerfilCMYK;
            EsCorrupta = CaraOrigen.EsCorrupta;
        }
        /// <summary>
        /// Turns the face into a blank back filled with the program's white colour; RutaOriginal,
        /// Seleccionada and EsCorrupta keep their values.
        /// </summary>
        public void ResetCaraCartaTraseraIgual()
        {
            TipoCara = EnumTipoCara.Trasera;
            TipoImagen = ImagenesGeneral.TiposImagenes.blanca;
            Tamano.X = 0;
            Tamano.Y = 0;
            Ruta = ConfiguracionesActuales.ConfiguracionPrograma.Color_Blanco;
            ColorFondo = string.Empty;
            PropiedadesRotacion.Angulo_Rotacion = 0;
            PropiedadesRotacion.Voltear_Vertical = false;
            PropiedadesRotacion.Voltear_Horizontal = false;
            Es_CMYK = false;
            PerfilCMYK = null;
        }
        /// <summary>
        /// Only normal images change. Each flip set in the input toggles the stored flip, so asking
        /// for the same flip twice returns the face to its first state.
        /// </summary>
        public void CambiaDatosRotacion(ImagenesGeneral.PropiedadesRotacion PropiedadesEntrada)
        {
            if (TipoImagen == ImagenesGeneral.TiposImagenes.normal)
            {
                PropiedadesRotacion.CambiaDatosRotacionSoloAngulo(PropiedadesEntrada.Angulo_Rotacion);
                // A quarter turn, either way, swaps width and height; 180 leaves the size unchanged.
                if (PropiedadesEntrada.Angulo_Rotacion == 90 || PropiedadesEntrada.Angulo_Rotacion == -90 || PropiedadesEntrada.Angulo_Rotacion == 270)
                {
                    (Tamano.Y, Tamano.X) = (Tamano.X, Tamano.Y);
                }
                if (PropiedadesEntrada.Voltear_Vertical)
                {
                    PropiedadesRotacion.Voltear_Vertical = !PropiedadesRotacion.Voltear_Vertical;
                }
                if (PropiedadesEntrada.Voltear_Horizontal)
                {
                    PropiedadesRotacion.Voltear_Horizontal = !PropiedadesRotacion.Voltear_Horizontal;
                }
            }
        }

        public enum EnumTipoCara { Frontal, Trasera, Ambas, Ninguna }
    }
}
