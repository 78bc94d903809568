/*
 * Packages a project into a self-contained folder beside the chosen output path, named after that
 * path's file name without extension. Card face images are copied into its images subfolder, and
 * the project's face paths are changed in place to point at the copies. The project is switched to
 * relative image paths and saved there as a .pnp file. Optionally the folder is zipped and the zip
 * is moved into it, and optionally the images folder and .pnp are deleted afterwards. Callers
 * construct it with the project, call PasaParametros, then call Comenzar. HayAvance reports
 * per-card steps while copying and a timer-driven cycling counter while the zip is built.
 */
using System.IO.Compression;
using System.Windows.Threading;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.Models
{
    public class ModeloComprimir
    {
        string RutaSalida;
        private readonly Proyecto ElProyecto;

        bool Borrar;
        bool CrearZip;

        string NombreCorto;
        private readonly DispatcherTimer TimerZip;

        int AvanceTimer;

        public Action< int > HayAvance;

        /// <summary>
        /// Leaves ElProyecto and TimerZip unset. Comenzar needs the project constructor, which
        /// chains to this one.
        /// </summary>
        public ModeloComprimir()
        {
        }
        public ModeloComprimir( Proyecto ProyectoEntrada ):this()
        {
            this.ElProyecto = ProyectoEntrada;

            // Ticks every 100 ms while started. It is started and stopped only around the zip
            // call.
            this.TimerZip = new DispatcherTimer {  Interval = TimeSpan.FromMilliseconds( 100 ) };
            this.TimerZip.Tick += TimerZip_Tick;
        }
        private void NotificaAvance(int Avance)
        {
            this.HayAvance?.Invoke( Avance );
        }

        /// <summary>
        /// Advances a counter from 1 up to the card count, then wraps to 0, staying in the same
        /// range as Comenzar's copy loop. With 3 cards the values are 1, 2, 3, 0, 1 and so on.
        /// </summary>
        private void TimerZip_Tick( object sender, EventArgs e )
        {
            AvanceTimer++;
            if( AvanceTimer>this.ElProyecto.ElMazo.Cartas.Length )
            {
                AvanceTimer = 0;
            }

            NotificaAvance( AvanceTimer );
        }
        public void PasaParametros( string RutaEntrada, bool BorrarEntrada, bool CrearZipEntrada )
        {
            this.RutaSalida = RutaEntrada;
            this.Borrar = BorrarEntrada;
            this.CrearZip = CrearZipEntrada;

            // Only the name without extension is kept. It names the package folder, the .pnp file
            // and the zip.
            this.NombreCorto = Path.GetFileNameWithoutExtension(RutaEntrada);
        }

        /// <summary>
        /// Handles only faces of the normal image type; other faces keep their paths. A file
        /// already in the images folder with identical bytes is overwritten with the same content,
        /// so a picture shared by several cards is stored once. The face then points at the copy
        /// through RutaOriginal and has Ruta cleared.
        /// </summary>
        private static void MueveImagen( CaraDeCarta CaraAfectada, string RutaImagenes )
            {
                if( CaraAfectada.TipoImagen == ImagenesGeneral.TiposImagenes.normal )
                {
                    string Destino = RutaImagenes+Path.GetFileName( CaraAfectada.RutaOriginal );
                    // A different image already copied under this name is not overwritten; this one takes a
                    // free name instead.
                    if( File.Exists( Destino ) && !File.ReadAllBytes( Destino ).SequenceEqual( File.ReadAllBytes( CaraAfectada.RutaOriginal ) ) )
                    {
                        Destino = FuncionesGenerales.DevuelveNombreUnico( Destino );
                    }
                    FuncionesGenerales.CopiaFichero( CaraAfectada.RutaOriginal, Destino, true );

                    CaraAfectada.RutaOriginal = Destino;
                    CaraAfectada.Ruta = string.Empty;
                }
            }
        public void Comenzar()
        {
            // The package folder sits in RutaSalida's directory. For an output of out/mideck.zip,
            // the folder is out/mideck.
            string Destino = Path.GetDirectoryName(this.RutaSalida) + Path.DirectorySeparatorChar + this.NombreCorto;

            FuncionesGenerales.CreaDirectorio( Destino );
            FuncionesGenerales.CreaDirectorio( Destino + Path.DirectorySeparatorChar + "images" );

            string FicheroProyecto = Destino + Path.DirectorySeparatorChar + this.NombreCorto + ".pnp";
            string RutaImagenes = Destino + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar;

            for( int i = 0 ; i < this.ElProyecto.ElMazo.Cartas.Length ; i++ )
            {
                MueveImagen( this.ElProyecto.ElMazo.Cartas[ i ].CaraFrontal, RutaImagenes );
                MueveImagen( this.ElProyecto.ElMazo.Cartas[ i ].CaraTrasera, RutaImagenes );

                // Steps run from 1 to the card count, one per card, after both of its faces are
                // handled.
                NotificaAvance( i + 1 );
            }

            // Set before saving so the written .pnp records its image paths as relative.
            this.ElProyecto.Configuracion.OtrosParametrosProyecto.TipoRutaImagenes = ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas;

            FicherosXML.GuardarXML_V2( FicheroProyecto, this.ElProyecto );

            string Extension = ".zip";

            // Crear zip?
            if( this.CrearZip == true )
            {
                // The zip is built in the app's temporary folder rather than inside Destino,
                // because Destino is the folder being archived. It is then moved into Destino. Any
                // previous zip with the same name is deleted first, because CreateFromDirectory
                // does not overwrite an existing file.
                string DestinoZip = ConfiguracionesActuales.ConfiguracionPrograma.RutaTemporalenApp + this.NombreCorto + Extension;

                FuncionesGenerales.BorrarFichero( DestinoZip );

                this.TimerZip.Start();
                ZipFile.CreateFromDirectory( Destino, DestinoZip );
                this.TimerZip.Stop();

                string DestinoMoverZip = Destino+Path.DirectorySeparatorChar+this.NombreCorto+Extension;
                FuncionesGenerales.MueveFichero( DestinoZip, DestinoMoverZip, true );
            }

            // Borar original?
            if(this.Borrar == true)
            {
                FuncionesGenerales.BorrarDirectorio( RutaImagenes, true );
                FuncionesGenerales.BorrarFichero( FicheroProyecto );
            }
        }
    }
}
