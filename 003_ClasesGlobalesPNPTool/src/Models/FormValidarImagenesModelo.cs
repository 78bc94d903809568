/*
 * Collects the image files that are not corrupt from each directory in Directorios, sorted
 * alphabetically within each directory. Any image that fails format validation has its resolution
 * raised to the configured DPIObjetivo. Validar returns one DataRow per kept file holding its
 * path, appending each directory's rows after the previous ones. It reports a per-directory
 * percentage through ReportProgressDelegate.
 */
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormValidarImagenesModelo
    {
        // Miembros públicos.
        public string[] Directorios;

        public bool Cancelar { get; set; }

        // Delegado para notificar el progreso.
        public Action< int > ReportProgressDelegate { get; set; }
        private void OnProgressChanged( int percent )
        {
            ReportProgressDelegate?.Invoke( percent );
        }

        // Métodos públicos.
        public FormValidarImagenesModelo()
        {
        }
        /// <summary>
        /// Validar reads Directorios, so this constructor (or setting the field) must come first.
        /// The parameterless constructor leaves the field null.
        /// </summary>
        public FormValidarImagenesModelo( string[] directorios )
        {
            Directorios = directorios;

            this.Cancelar = false;
        }
        public System.Data.DataRow[] Validar()
        {
            System.Data.DataRow[] Salida = [];

            int Conta = 0;

            for( int Indice = 0 ; Indice < this.Directorios.Length ; Indice++ )
            {
                string[] Ficheros = FuncionesGenerales.DevuelveListadoImagenesEnDirectorio( this.Directorios[ Indice ] );
                Ficheros = FuncionesGenerales.OrdenaAlfabeticamente( Ficheros );

                System.Data.DataTable New_DataTable = new()
                {
                    TableName = "Tabla_Ficheros"
                };
                New_DataTable.Columns.Add( "FileName" );

                OnProgressChanged( 0 );

                for( int i = 0 ; i < Ficheros.Length ; i++ )
                {
                    // Corrupt files are skipped entirely and get no row.
                    if( ImagenesGeneral.EsCorrupta( Ficheros[ i ] ).HayError == false )
                    {
                        // Crea un DataRow.
                        System.Data.DataRow Fila = New_DataTable.NewRow();

                        // Valida la imagen.
                        Error AvisoError = new();
                        ImagenesGeneral.ValidarFormatoImagen( Ficheros[ i ], ref AvisoError );

                        // Si la imagen no es válida se sube su resolución.
                        if( AvisoError.HayError == true )
                        {
                            string Salida2 = string.Empty;
                            // On success, the row gets the new path returned in Salida2 instead of
                            // the original. If raising the DPI fails, the original path is kept.
                            Error Err = ImagenesGeneral.SubirDPI( Ficheros[ i ], ref Salida2, false,
                                ConfiguracionesActuales.ConfiguracionPrograma.DPIObjetivo );

                            if( Err.HayError == false )
                            {
                                Ficheros[ i ] = Salida2;
                            }
                        }

                        // Añade la fila con el valor.
                        Fila[ 0 ] = Ficheros[ i ];
                        New_DataTable.Rows.Add( Fila );
                    }

                    // Progress restarts at 0 for each directory and is reported after each file as
                    // i/length*100. So 4 files report 0, 25, 50 and 75, and never 100.
                    OnProgressChanged( Convert.ToInt32( ( ( double ) i / Ficheros.Length ) * 100 ) );
                }

                // Select with no filter returns every row of this directory's table. Salida grows
                // by that many slots, and the rows are copied in at offset Conta. For example, 3
                // rows and then 2 rows fill positions 0-2 and then 3-4.
                System.Data.DataRow[] Ficheros_Buenos = New_DataTable.Select();
                Array.Resize( ref Salida, Conta + Ficheros_Buenos.Length );
                Ficheros_Buenos.CopyTo(Salida,Conta);

                Conta += Ficheros_Buenos.Length;
            }

            return Salida;
        }
    }
}
