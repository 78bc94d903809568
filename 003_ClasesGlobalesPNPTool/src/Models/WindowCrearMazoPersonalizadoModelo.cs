/*
 * Turns a saved custom deck into a printable project. The deck is chosen from the .pnpm files in
 * the custom decks folder and loaded into ElMazo, and each card image is merged with its deck
 * resources. Procesar then pairs the cards with the style named by the deck itself. That style is
 * forced to double-sided printing without a double panel, with one shared back image taken from
 * the deck's RutaTrasera. Progress goes to ReportProgressDelegate as a percentage before each
 * card.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos.Personalizados;

namespace ClasesGlobalesPNPTool.Models
{
    public class WindowCrearMazoPersonalizadoModelo
    {
        public MazoPersonalizado ElMazo;

        // Delegado para notificar el progreso.
        public Action< double, string > ReportProgressDelegate { get; set; }
        private void OnProgressChanged( double Valor, string Mensaje )
        {
            ReportProgressDelegate?.Invoke( Valor, Mensaje );
        }

        public WindowCrearMazoPersonalizadoModelo()
        {
            ElMazo = new MazoPersonalizado();
        }

        public static string[] DevuelveListadoMazos()
        {
            return FuncionesGenerales.DevuelveListadoDirectorio( ConfiguracionPrograma.RutaMazosPersonalizados, ".pnpm" );
        }

        public void CargaMazo( string Ruta )
        {
            // ElMazo is passed by ref, so the loader may replace the instance as well as fill it.
            // Callers should read ElMazo after this call rather than keep an earlier reference.
            FicherosXML.AbrirXML_MazoPersonalizado( Ruta, ref ElMazo );
        }

        private void FusionarImagenes( string Ruta )
            {
                double Progreso = 0;
                for( int i = 0 ; i < ElMazo.ListadoCartas.Length ; i++ )
                {
                    // Reported before each card starting from 0, so the last value sent is
                    // (n-1)/n*100, for example 80 for 5 cards.
                    Progreso = ( ( double ) i / ElMazo.ListadoCartas.Length ) * 100;
                    OnProgressChanged( Progreso, string.Empty );

                    ElMazo.ListadoCartas[ i ].FusionarImagenesMazos( Ruta, ConfiguracionPrograma.RutaMazosPersonalizados );
                }
            }

        public Proyecto Procesar( string Ruta )
            {

                FusionarImagenes(Ruta);

                Mazo Entrada = new( ElMazo.ListadoCartas );

                ConfiguracionProyectoVActual Proy = new();

                // The style comes from the deck's own Estilo, read from the "defecto" styles
                // folder. In the sports version it is fixed to the "fenlarix" folder.
                FicherosXML.AbrirXMLEstilo( ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + ElMazo.Estilo, ref Proy );
                // These three settings are applied after the style is loaded, so they override
                // whatever the style file contains.
                Proy.DisposicionImpresionProyecto.DobleCara = true;
                Proy.PanelDoble = false;
                Proy.CaraTraseraIgual = new CaraDeCarta
                {
                    Ruta = ElMazo.RutaTrasera, TipoCara = CaraDeCarta.EnumTipoCara.Trasera, TipoImagen = ImagenesGeneral.TiposImagenes.normal
                };

                return new Proyecto { ElMazo = Entrada, Configuracion = Proy };
            }
    }
}
