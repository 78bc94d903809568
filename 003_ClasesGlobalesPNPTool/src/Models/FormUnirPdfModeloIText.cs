using System.Runtime.CompilerServices;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.Kernel.Pdf;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormUnirPdfModeloIText
    {
        /// <summary>
        /// Raised after each merge step with the number of steps done so far, starting at 0. The
        /// count never exceeds the value sent through StartChanged.
        /// </summary>
        public event Action< int > ProgressChanged;
        public event Action< int > StartChanged;

        // Propiedades.
        public bool Intercalar { get; set; }
        public bool AbrirAlFinalizar { get; set; }

        public string FicheroDestino { get; set; }
        private string [] FicherosEntrada { get; set; }

        /// <summary>
        /// Numero_Imagenes and NumeroHojas are summed over all inputs in FusionarNormal. The size,
        /// separation, bleed and double-sided fields keep a value only while the inputs agree. Any
        /// of these fields becomes -1 when an input lacks the entry. The fields that are not summed
        /// also become -1 when inputs disagree.
        /// </summary>
        private double Numero_Imagenes;
        private double NumeroHojas;// Puede ser number_cartas / numero_cartas_hoja.
        private PuntoXYDoble TamanoPapel;// Tamaños de la hoja del PDF.
        private PuntoXYDoble TamanoCarta;// Tamaños de las cartas.
        private PuntoXYDoble Separacion;// Separación de las cartas en la hoja.
        private double      Sangrado;// El sangrado de las cartas.
        /// <summary>
        /// Finalizar_PDF writes "True" only when this ends as exactly 1. Any other value, including
        /// -1, is written as "False".
        /// </summary>
        private int DobleCara; // Si estamos creando un PDF para impresión a doble cara.

        /// <summary>
        /// Marker value returned by LeeAtributo for a missing entry or for conflicting inputs. It
        /// is also written unchanged as the output's group index entry.
        /// </summary>
        private const double IndiceComboGrupo = -1;

        // Constructor.
        public FormUnirPdfModeloIText()
        {
            this.FicheroDestino = string.Empty;
            this.Intercalar = false;
            this.AbrirAlFinalizar = true;


            this.Numero_Imagenes = 0;
            this.NumeroHojas = 0;// Puede ser number_cartas / numero_cartas_hoja.

            this.TamanoPapel = new PuntoXYDoble();// Tamaños de la hoja del PDF.
            this.TamanoCarta = new PuntoXYDoble();// Tamaños de las cartas.
            this.Separacion = new PuntoXYDoble();// Separación de las cartas en la hoja.
            this.Sangrado = 0;// El sangrado de las cartas.
            this.DobleCara = 0;// Si estamos creando un PDF para impresión a doble cara.

            this.FicherosEntrada = [];
        }

        // Métodos.
        public Error TodoOk()
        {
            // Every check runs, and a later failure overwrites Message, except the page-count
            // message, which is appended. With one input and no destination, only the missing-data
            // message survives, while HayError stays true.
            Error RetVal = new();

            if( this.FicherosEntrada.Length <= 1 )
            {
                RetVal.HayError = true;
                RetVal.Message = FuncionesGenerales.DevuelveCadenaRecurso( "no_hay ficheros_unir_pdf" );
            }

            if( this.FicheroDestino == null || this.FicheroDestino == string.Empty )
            {
                RetVal.HayError = true;
                RetVal.Message = FuncionesGenerales.DevuelveCadenaRecurso( "faltan_datos" );
            }

            // Interleaving needs exactly two inputs. With three or more inputs, the count warning
            // and the page-count message can both appear, joined by the newline. With at least two
            // inputs, the first two files are opened to compare their page counts.
            if( this.Intercalar == true )
            {
                if( this.FicherosEntrada.Length != 2 )
                {
                    RetVal.HayError = true;
                    RetVal.Message =
                        FuncionesGenerales.DevuelveCadenaRecurso( "aviso_intercalar_pdf" ) + Environment.NewLine;
                }

                if( this.FicherosEntrada.Length >= 2 && NumeroPaginasNoIguales() == true )
                {
                    RetVal.HayError = true;
                    RetVal.Message += FuncionesGenerales.DevuelveCadenaRecurso( "Paginas_pdf_no_iguales" );
                }
            }

            return RetVal;
        }

        private void OnStart( int Maximo )
        {
            this.StartChanged?.Invoke( Maximo );
        }

        private void OnProgressChanged( int progress )
        {
            this.ProgressChanged?.Invoke( progress );
        }

        // Métodos.
        public void CopiarCadenas( string [] CadenasEntrada )
            {
                string[] NuevasCadenas = new string[ CadenasEntrada.Length ];

                for( int i = 0 ; i < CadenasEntrada.Length ; ++i )
                {
                    NuevasCadenas[ i ] = CadenasEntrada[ i ];
                }

                this.FicherosEntrada = NuevasCadenas;
            }

        /// <summary>
        /// Opens only the first two inputs to read their page counts and closes each one before
        /// returning. FicherosEntrada needs at least two entries, or the indexing throws.
        /// </summary>
        public bool NumeroPaginasNoIguales()
        {
            // Abro los ficheros de entrada y miro el número de páginas de cada fichero.
            PdfDocument inputDocument_0 = new( new PdfReader( this.FicherosEntrada[ 0 ] ) );

            int Paginas0 = inputDocument_0.GetNumberOfPages();
            inputDocument_0.Close();

            PdfDocument inputDocument_1 = new( new PdfReader( this.FicherosEntrada[ 1 ] ) );
            int Paginas1 = inputDocument_1.GetNumberOfPages();
            inputDocument_1.Close();

            return Paginas0 != Paginas1;
        }
        /// <summary>
        /// Walks the pages of the first input and, after each one, copies a page of the second
        /// input. That is the page with the same number when both counts match, and page 1 every
        /// time otherwise. For example, 3 and 3 pages give F1 T1 F2 T2 F3 T3, while 3 and 1 give F1
        /// T1 F2 T1 F3 T1. Pages of the second input beyond the first input's count are never
        /// copied.
        /// </summary>
        public void FusionarIntercalar()
            {
                PdfWriter PdfDestino = new( this.FicheroDestino );
                PdfDocument outputDocument = new( PdfDestino );

                using PdfDocument inputDocument_F = new( new PdfReader( this.FicherosEntrada[ 0 ] ) );
                using PdfDocument inputDocument_T = new( new PdfReader( this.FicherosEntrada[ 1 ] ) );

                int Paginas0 = inputDocument_F.GetNumberOfPages();
                int Paginas1 = inputDocument_T.GetNumberOfPages();

                // The maximum is the first input's page count, since each loop pass reports
                // exactly one step.
                OnStart( Paginas0 );
                OnProgressChanged( 0 );

                int CuentaNotificaciones = 0;

                for( int i = 0 ; i < Paginas0 ; i++ )
                {
                    inputDocument_F.CopyPagesTo( i + 1, i + 1, outputDocument );

                    if( Paginas0 != Paginas1 )
                    {
                        inputDocument_T.CopyPagesTo( 1, 1, outputDocument );
                    }
                    else
                    {
                        inputDocument_T.CopyPagesTo( i + 1, i + 1, outputDocument );
                    }

                    CuentaNotificaciones++;
                    OnProgressChanged( CuentaNotificaciones );
                }

                // No layout metadata is written here, unlike FusionarNormal. The two input
                // documents are closed when this method exits.
                outputDocument.Close();
                PdfDestino.Close();
                PdfDestino.Dispose();
            }
        /// <summary>
        /// Folds one input's info entries into the fields. Card and sheet counts are added, and the
        /// rest are kept only while consistent, as LeeAtributo_Sumable decides. DobleCara passes
        /// through a double and back to int, so -1, 0 and 1 survive unchanged.
        /// </summary>
        public void LeerAtributos( PdfDocument inputDocument )
            {
                this.Numero_Imagenes = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_NumeroCartas, this.Numero_Imagenes, true );
                this.NumeroHojas = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_NumeroHojas, this.NumeroHojas, true );
                this.TamanoPapel.X = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_TamanoHojaX, this.TamanoPapel.X, false );
                this.TamanoPapel.Y = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_TamanoHojaY, this.TamanoPapel.Y, false );
                this.TamanoCarta.X = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_TamanoCartaX, this.TamanoCarta.X, false );
                this.TamanoCarta.Y = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_TamanoCartaY, this.TamanoCarta.Y, false );
                this.Separacion.X = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_SeparacionX, this.Separacion.X, false );
                this.Separacion.Y = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_SeparacionY, this.Separacion.Y, false );
                this.Sangrado = LeeAtributo( inputDocument, FicherosXML.AtributoPDF_Sangrado, this.Sangrado, false );
                this.DobleCara = Convert.ToInt32( LeeAtributo( inputDocument, FicherosXML.AtributoPDF_DobleCara, this.DobleCara, false ) );
            }
        /// <summary>
        /// Writes the author, a title from GeneraIDDocumento, the same title again as the ID entry,
        /// and every merged layout field as custom info entries. A later FusionarNormal can read
        /// these back through LeerAtributos. It runs before outputDocument.Close so the entries are
        /// part of the written file.
        /// </summary>
        private void Finalizar_PDF( PdfDocument outputDocument )
            {
                PdfDocumentInfo info = outputDocument.GetDocumentInfo();
                info.SetAuthor( FicherosXML.AtributoPDF_Autor );
                string Titulo = FuncionesGenerales.GeneraIDDocumento( string.Empty );
                info.SetTitle( Titulo );

                info.SetMoreInfo( FicherosXML.AtributoPDF_IDPDF, Titulo );

                // Only the DobleCara text depends on the flag. The card count is written the same
                // way in both branches.
                if( this.DobleCara == 1 )
                {
                    info.SetMoreInfo( FicherosXML.AtributoPDF_DobleCara, "True" );
                    info.SetMoreInfo( FicherosXML.AtributoPDF_NumeroCartas, this.Numero_Imagenes.ToString() );
                }
                else
                {
                    info.SetMoreInfo( FicherosXML.AtributoPDF_DobleCara, "False" );
                    info.SetMoreInfo( FicherosXML.AtributoPDF_NumeroCartas, this.Numero_Imagenes.ToString() );
                }

                info.SetMoreInfo( FicherosXML.AtributoPDF_IndiceGrupo, IndiceComboGrupo.ToString() );
                info.SetMoreInfo( FicherosXML.AtributoPDF_NumeroHojas, this.NumeroHojas.ToString() );
                info.SetMoreInfo( FicherosXML.AtributoPDF_TamanoHojaX, FuncionesGenerales.DevuelveValorDobleAString( this.TamanoPapel.X ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_TamanoHojaY, FuncionesGenerales.DevuelveValorDobleAString( this.TamanoPapel.Y ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_TamanoCartaX, FuncionesGenerales.DevuelveValorDobleAString( this.TamanoCarta.X ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_TamanoCartaY, FuncionesGenerales.DevuelveValorDobleAString( this.TamanoCarta.Y ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_SeparacionX, FuncionesGenerales.DevuelveValorDobleAString( this.Separacion.X ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_SeparacionY, FuncionesGenerales.DevuelveValorDobleAString( this.Separacion.Y ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_Sangrado, FuncionesGenerales.DevuelveValorDobleAString( this.Sangrado ) );
                info.SetMoreInfo( FicherosXML.AtributoPDF_Version_Programa, ConfiguracionesActuales.ConfiguracionPrograma.VersionPrograma );
            }
        /// <summary>
        /// Opens each input in order, reads its layout entries, then copies all its pages to the
        /// end of the output, reporting one progress step per input. Sheet counts add up, so inputs
        /// marked with 4 and 6 sheets give an output marked with 10.
        /// </summary>
        public void FusionarNormal()
            {
                PdfWriter PdfDestino = new( this.FicheroDestino );
                PdfDocument outputDocument = new( PdfDestino );

                int NumeroDocumentos = this.FicherosEntrada.Length;

                OnStart( NumeroDocumentos );
                OnProgressChanged( 0 );

                int CuentaNotificaciones = 0;

                for( int i = 0; i < NumeroDocumentos; i++ )
                {
                    PdfDocument inputDocument = new( new PdfReader( this.FicherosEntrada[ i ] ) );
                    LeerAtributos( inputDocument );

                    int numPages = inputDocument.GetNumberOfPages();

                    inputDocument.CopyPagesTo( 1, numPages, outputDocument );

                    CuentaNotificaciones++;
                    OnProgressChanged( CuentaNotificaciones );


                    inputDocument.Close();
                }

                Finalizar_PDF( outputDocument );
                outputDocument.Close();
                PdfDestino.Close();
                PdfDestino.Dispose();
            }

        // Métodos privados.
        private static double LeeAtributo_Sumable( bool sumable, double Destino, double DoubleSalida )
            {
                if( sumable == true && Destino >= 0 )
                {
                    return Destino + DoubleSalida;
                }

                if( Destino != DoubleSalida )
                {
                    return Destino == 0 ? DoubleSalida : IndiceComboGrupo;
                }
                return Destino;
            }
        /// <summary>
        /// Boolean entries are stored as the texts "True" and "False" and map to 1 and 0. Any other
        /// text goes through Convertir_ADoble.
        /// </summary>
        private static double LeeAtributo_DobleSalida( string Saux )
            {
                if( Saux == "False" || Saux == "True" )
                {
                    return Saux == "False" ? 0 : 1;
                }
                else
                {
                    return FuncionesGenerales.Convertir_ADoble( Saux );
                }
            }
        /// <summary>
        /// A missing entry returns -1 directly instead of combining with the running value. One
        /// input without the entry therefore sets the field to -1, and later inputs keep it there.
        /// </summary>
        private static double LeeAtributo( PdfDocument inputDocument, string Atributo, double ValorEntrada, bool sumable )
            {
                PdfDocumentInfo info = inputDocument.GetDocumentInfo();
                
                if( info.GetMoreInfo( Atributo ) == null )
                {
                    return IndiceComboGrupo;
                }

                double DoubleSalida = LeeAtributo_DobleSalida( info.GetMoreInfo( Atributo ).ToString() ?? string.Empty );

                return LeeAtributo_Sumable( sumable, ValorEntrada, DoubleSalida );
            }
    }
}
