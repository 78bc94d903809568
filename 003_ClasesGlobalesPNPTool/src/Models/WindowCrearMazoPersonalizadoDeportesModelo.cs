/*
 * Builds a printable project from a sports deck template. Each card image is merged with the
 * template, and the team and player texts are drawn onto it, using two caller-supplied TextBoxes
 * as text sources. Procesar then wraps the cards in a Mazo and pairs them with a fixed style file.
 * That style is forced to double-sided printing with one shared back image. Callers load or set
 * ElMazo, assign Equipo and Jugador, then call Procesar.
 */
using System.Windows.Controls;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Personalizados;

namespace ClasesGlobalesPNPTool.Models
{
    public class WindowCrearMazoPersonalizadoDeportesModelo
    {
        public MazoDeportivo ElMazo { get; set; }
        /// <summary>
        /// Both TextBoxes are passed to the drawing calls. Jugador's text is overwritten with each
        /// card's name, while Equipo's text is used as the caller left it.
        /// </summary>
        public TextBox Equipo { get; set; }
        public TextBox Jugador { get; set; }

        // Delegado para notificar el progreso.
        public Action< double, string > ReportProgressDelegate { get; set; }
        private void OnProgressChanged( double Valor, string Mensaje )
        {
            ReportProgressDelegate?.Invoke( Valor, Mensaje );
        }

        public WindowCrearMazoPersonalizadoDeportesModelo()
        {
            ElMazo = new MazoDeportivo();
        }
        /// <summary>
        /// ElMazo is replaced by whatever the loader returns, without looking at Err. Callers must
        /// check the returned Error before using the deck.
        /// </summary>
        public Error CargaMazo( string Ruta )
        {
            (Error Err, MazoDeportivo? ElMazo_Aux) = FicherosXML.AbrirXML_MazoPersonalizadoDeporte( Ruta, this.ElMazo.GetType().Name );

            this.ElMazo = ElMazo_Aux;

            return Err;
        }
        private void FusionarImagenes( string Ruta )
            {
                double Progreso = 0;
                for( int i = 0 ; i < ElMazo.ListadoCartas.Length ; i++ )
                {
                    // Reported before each card, so n cards report values from 0 up to
                    // (n-1)/n*100. For 4 cards that is 0, 25, 50 and 75.
                    Progreso = ( ( double ) i / ElMazo.ListadoCartas.Length ) * 100;
                    OnProgressChanged( Progreso, string.Empty );

                    // The template image is merged first, then the text is drawn over it. Team (when
                    // shown) and the card's own player name go at their configured positions.
                    ElMazo.ListadoCartas[ i ].FusionarImagenesDeportivas( Ruta, ElMazo.RutaImagenPlantilla );

                    // The team text is drawn only when the deck marks team data as visible. The
                    // player name is drawn on every card.
                    if( ElMazo.VisibleDatosEquipo )
                        ElMazo.ListadoCartas[ i ].AnadirTextosImagenesDeportivas( Equipo, ElMazo.DatosEquipo.Posicion );
                    Jugador.Text = ElMazo.ListadoCartas[ i ].NombreCartaEsp;
                    ElMazo.ListadoCartas[ i ].AnadirTextosImagenesDeportivas( Jugador, ElMazo.DatosJugador.Posicion );
                }
            }
        public EspacioProyecto.Proyecto Procesar( string Ruta )
            {

                FusionarImagenes(Ruta);

                Mazo Entrada = new( ElMazo.ListadoCartas );

                EspacioProyecto.ConfiguracionProyectoVActual Proy = new();

                // The style name is fixed and is also stored on the deck. The three settings
                // applied after loading override whatever the style file holds.
                this.ElMazo.Estilo = "FenlarixA4.pnps";
                FicherosXML.AbrirXMLEstilo( ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosEstilos + "fenlarix" + Path.DirectorySeparatorChar + ElMazo.Estilo, ref Proy );
                Proy.DisposicionImpresionProyecto.DobleCara = true;
                Proy.PanelDoble = false;
                Proy.CaraTraseraIgual = new EspacioCarta.CaraDeCarta
                {
                    Ruta = ElMazo.RutaTrasera, TipoCara = EspacioCarta.CaraDeCarta.EnumTipoCara.Trasera, TipoImagen = Imagenes.ImagenesGeneral.TiposImagenes.normal
                };

                return new EspacioProyecto.Proyecto{ ElMazo = Entrada, Configuracion = Proy };
            }
    }
}
