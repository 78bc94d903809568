using iText.Commons.Utils;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Xobject;
using iText.Layout.Element;
using iText.Layout.Properties;
using iText.Layout.Layout;
using System;
using ImageMagick;
using System.Diagnostics;
using System.IO;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.LineasCorte;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Windows.Media.Media3D;
using ClasesGlobalesPNPTool.Imagenes;
using iText.Kernel.Geom;
using System.Security.Cryptography;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Maquetacion;
using Path = System.IO.Path;
using TextAlignment = iText.Layout.Properties.TextAlignment;
using Rectangle = iText.Kernel.Geom.Rectangle;
using Image = iText.Layout.Element.Image;

namespace ClasesGlobalesPNPTool.Maquetacion
{
    /// <summary>
    /// Lays out the card images of one project onto PDF sheets with iText, then merges or splits
    /// the sheet files for output. Layout state such as the current cell, sheet and face lives in
    /// ClaseGeneralPDF and is changed by almost every method here, so call order matters.
    /// </summary>
    public class FicheroPdfMaquetadoItext
    {
        //=======================  VARIABLES  =======================
        #region Variables Generales
        readonly FicheroPdfMaquetadoNoDependienteLibreria ClaseGeneralPDF;
        int TotalImagenes;

        readonly EspacioProyecto.ConfiguracionCara ConfFrontal;
        readonly EspacioProyecto.ConfiguracionCara ConfTrasera;
        readonly string RutaPDFTraseraUnicaIgual; //Ruta del pdf que contiene la trasera igual

        public readonly iText.Kernel.Font.PdfFont FuenteDefectoPDF;

        iText.IO.Image.ImageData ImageDataGlobal;
        PdfXObject ImageDataGlobalXObject;

        iText.Layout.Document DocumentoPDF;
        iText.Kernel.Pdf.PdfWriter writer;

        iText.Kernel.Pdf.PdfDocument PDFDocumentPDF;
        iText.Kernel.Pdf.Canvas.PdfCanvas gfx;
        iText.Kernel.Pdf.PdfPage Pagina;
        #endregion Variables Generales
        #region Variables especificas
        private bool Hoja_Nueva;
        #endregion Variables especificas

        public bool Cancelar;

        ///====================================================================
        /// <summary>
        /// Marcar la función que apunta a BackgroundBertition
        /// </summary>
        public Action<int, string> ReportProgressDelegate { get; set; }
        /// <summary>
        /// Cambia los valores que hay en el progressbar
        /// </summary>
        /// <param name="percent">El porcentaje que se mete</param>
        /// <param name="Mensaje">El mensaje que sale en pantalla</param>
        ///====================================================================
        private void OnProgressChanged(int percent, string Mensaje)
        {
            ReportProgressDelegate?.Invoke(percent, Mensaje);
        }

        public FicheroPdfMaquetadoItext()
        {
            Cancelar = false;
        }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="ListadoImagenesEntrada">El listado de imágenes que se van a maquetar</param>
        /// <param name="IDDocumentoEntrada"> El ID del documento para ponerlo en los metadatos</param>
        /// <param name="ConfiguracionEntrada">La configuración del proyecto</param>
        /// <param name="RutaTemporalEntrada">La Ruta del directorio de trabajo</param>
        /// <param name="ConfiguracionEntradaPlantillaAvanzada">La plantilla de estilos avanzados</param>
        public FicheroPdfMaquetadoItext(ListadoImagenes[] ListadoImagenesEntrada, string IDDocumentoEntrada, EspacioProyecto.ConfiguracionProyectoVActual ConfiguracionEntrada, string RutaTemporalEntrada, Tipos.PlantillaAvanzada ConfiguracionEntradaPlantillaAvanzada)
        {
            //Variables de asignación comprobada		
            ClaseGeneralPDF = new FicheroPdfMaquetadoNoDependienteLibreria(ListadoImagenesEntrada, IDDocumentoEntrada, ConfiguracionEntrada, RutaTemporalEntrada, ConfiguracionEntradaPlantillaAvanzada);

            TotalImagenes = ClaseGeneralPDF.ListadoImagenes.Length;
            ConfFrontal = ClaseGeneralPDF.configuracion.ConfiguracionCaraFrontal;
            ConfTrasera = ClaseGeneralPDF.configuracion.ConfiguracionCaraTrasera;

            FuenteDefectoPDF = iText.Kernel.Font.PdfFontFactory.CreateFont("Helvetica-Bold");

            Hoja_Nueva = false;

            // This uses a fixed temp name that is rebuilt each time and deleted after the merge.
            RutaPDFTraseraUnicaIgual = ConfiguracionesActuales.ConfiguracionPrograma.RutaFicherosTemporales + "TraseraIgual_UltimaPagina.pdf";

            Cancelar = false;
        }
        public void CrearPDF()
        {
            //Divido el total de imagenes para saber el número de hojas
            ClaseGeneralPDF.hojas_totales = TotalImagenes / (ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas);

            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_Preparando_PDF"));
            // Front positions are flipped to iText's bottom-left origin once, before any drawing.
            // Back positions are flipped only in the modes that use a back layout.
            ClaseGeneralPDF.InvierteArrayPosiciones_Y_IText(FicheroPdfMaquetadoNoDependienteLibreria.QueArrayPosiciones.Frontales); //Solo tengo que invertir los punteros que son los valores de las column y filas del PDF

            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.Gutterfold)
            {
                CrearPDF_Glutter();

            }
            else
            {
                CrearPDF_Normal(ClaseGeneralPDF.RutaDocumentos + "_0.pdf", CaraDeCarta.EnumTipoCara.Frontal, null);
            }
            FuncionesGenerales.LimpiarGC();

            TerminarCrearPDF(ClaseGeneralPDF.RutaTemporal);
            ClaseGeneralPDF.ImagenAguaDispose();
            OnProgressChanged(100, "End");
        }
        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region Crear PDF Glutter
        /// <summary>
        /// Rutina para crear un PDF en formato glutter 
        /// </summary>
        private void CrearPDF_Glutter()
        {
            FuncionesGenerales.InsertaLog("CrearPDF_Glutter 84", false);

            int i;
            bool CierraFilaTrasera;
            // Each image advances the bar by an equal share. With 50 images each share is 2
            // percent.
            double valor_progress = 100.0 / TotalImagenes;
            double barra_cargando = 0;
            string ruta = ClaseGeneralPDF.RutaDocumentos + "_0.pdf";
            ClaseGeneralPDF.DevuelvePosicionesPDF_V2(CaraDeCarta.EnumTipoCara.Trasera);
            ClaseGeneralPDF.InvierteArrayPosiciones_Y_IText(FicheroPdfMaquetadoNoDependienteLibreria.QueArrayPosiciones.Traseras);
            ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;
            InicializarPDF(ruta, 0, CaraDeCarta.EnumTipoCara.Frontal, null);
            InsertaMarcaCalibracionColor();
            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_Insertando_imagenes"));

            i = 0;

            PuntoXUnit Modificacion = ConfFrontal.Tamano;
            do
            {
                ClaseGeneralPDF.EstablecePosicionPintarPDF();

                //Modifico la posicion para pintar el pdf en la posición correcta
                CrearPDF_Glutter_ModificaPosicionPintarPDF(Modificacion);

                //Inserto la imagen en el pdf
                InsertaImagenEnPDF(i);
                //Actualizo la fila y columna
                CierraFilaTrasera = CrearPDF_Glutter_CambiaFila(ref Modificacion);

                //Creo un el PDF nuevo si es que ha cerrado una fila trasera

                if (CierraFilaTrasera)
                {
                    //---------------------------------------------------------------
                    //Si he cerrado la trasera es que hoja le falta la parte de abajo de la cara
                    ruta = CrearPDF_Glutter_FinalizaPDF(ruta, i);  //Finalizo el único pdf
                    CierraFilaTrasera = false;
                }
                i++;
                barra_cargando += valor_progress;
                OnProgressChanged(Convert.ToInt32(barra_cargando), FuncionesGenerales.DevuelveCadenaRecurso("Imagen") + " " + i.ToString() + "/" + TotalImagenes.ToString());
            } while ((i < TotalImagenes)&&(!Cancelar));
            //Cierro el último pdf
            if (!CierraFilaTrasera)
            {
                //Esto es porque no haya finalizado sin ninguna imagen
                if ((ClaseGeneralPDF.ColumnaFila_actual.X != 0)||(ClaseGeneralPDF.ColumnaFila_actual.Y!=0))
                {
                    ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;     //Significa que la frontal es el último
                    FinalizarHojaPDF();       //Finaliza la hoja del pdf
                    FinalizarPDF(ruta);        //Cierro el pdf actual para pasar al siguiente
                }
            }
            ClaseGeneralPDF.EsTraseraIgual = false;
        }

        private string CrearPDF_Glutter_FinalizaPDF(string Ruta, int Indice)
        {
            // This makes the first image of the next document load again rather than reuse the
            // cached XObject.
            Hoja_Nueva = true;

            string rutanueva = string.Empty;

            ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;     //Significa que la frontal es el último
            FinalizarHojaPDF();       //Finaliza la hoja del pdf
            FinalizarPDF(Ruta);        //Cierro el pdf actual para pasar al siguiente

            // No new PDF is opened after the last image, so no empty sheet file is left behind.
            if (Indice < TotalImagenes - 1)
            {   //Si no es la última imagen hay que generar otro PDF
                rutanueva = ClaseGeneralPDF.RutaDocumentos + "_" + ClaseGeneralPDF.hoja_actual.ToString() + ".pdf";
                InicializarPDF(rutanueva, ClaseGeneralPDF.hoja_actual, ClaseGeneralPDF.CaraHojaActual, null);   //Cierro y abro un nuevo PDF
            }
            return rutanueva;
        }
        private bool CrearPDF_Glutter_CambiaFila(ref PuntoXUnit ModificacionPosicion)
        {
            //hay que comprobar si algún cierra la cara trasera para así crear el nuevo documento
            //por tanto la función devuelve el valor de si se cierra la cara trasera luego lo vuelve a inicializar para la siguiente iteración

            (bool CierraFilaFrontal, bool CierraFilaTrasera) = ClaseGeneralPDF.ActualizaFilaColumna_V2();

            ClaseGeneralPDF.CambiaFila(CierraFilaFrontal);

            if (CierraFilaFrontal)
            {
                // In gutterfold, rows alternate by face. Even rows hold fronts and odd rows hold
                // backs, and each face is centred by its own size.
                if (ClaseGeneralPDF.ColumnaFila_actual.Y % 2 == 0)
                {   //Es frontal
                    ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Frontal;
                    ModificacionPosicion = ConfFrontal.Tamano;
                }
                else
                {
                    ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Trasera;
                    ModificacionPosicion = ConfTrasera.Tamano;
                }
            }
            return CierraFilaTrasera;
        }
        private void CrearPDF_Glutter_ModificaPosicionPintarPDF(PuntoXUnit ModificacionPosicion)
        {
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Frontal)
            {
                // This centres a smaller front inside its cell. A cell 90 pt high with an 88 pt
                // face moves down 1 pt.
                ClaseGeneralPDF.PosicionEnHojaPDF.Y -= (XUnit)(((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ModificacionPosicion.Y) / 2.0);
            }
            else
            {
                // On back rows the front height difference is undone first, and then the back is
                // centred by its own height.
                ClaseGeneralPDF.PosicionEnHojaPDF.Y -= (XUnit)((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ConfFrontal.Tamano.Y);
                ClaseGeneralPDF.PosicionEnHojaPDF.Y += (XUnit)(((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ModificacionPosicion.Y) / 2.0);
            }
            ClaseGeneralPDF.PosicionEnHojaPDF.X += (XUnit)(((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X - (double)ModificacionPosicion.X) / 2.0);
        }

        #endregion Crear PDF Glutter

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region Crear PDF Normal
        private void CrearPDF_Normal(string ruta, CaraDeCarta.EnumTipoCara CaraInicial, ListadoImagenes[] ListadoEntrada)
        {
            FuncionesGenerales.InsertaLog("Inicia crea pdf " + ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto.ToString(), false);

            bool PropiedadDibujaBorde;
            double valor_progress = 100.0 / TotalImagenes;
            double barra_cargando = 0;

            if (ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.DobleCara)
            {
                ClaseGeneralPDF.DevuelvePosicionesPDF_V2(CaraDeCarta.EnumTipoCara.Trasera);
                ClaseGeneralPDF.InvierteArrayPosiciones_Y_IText(FicheroPdfMaquetadoNoDependienteLibreria.QueArrayPosiciones.Traseras); //Solo tengo que invertir los punteros que son los valores de las column y filas del PDF
            }

            ClaseGeneralPDF.CaraHojaActual = CaraInicial;
            ClaseGeneralPDF.hoja_actual = 0;

            FuncionesGenerales.InsertaLog("Inicializa pdf 0", false);

            InicializarPDF(ruta, 0, CaraInicial, ListadoEntrada);
            FuncionesGenerales.InsertaLog("Inserta marca calibración color", false);

            InsertaMarcaCalibracionColor();
            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_Insertando_imagenes"));


            int i = 0;
            do
            {

                FuncionesGenerales.InsertaLog("Inserta imagen " + i.ToString(), false);

                ClaseGeneralPDF.EstablecePosicionPintarPDF();
                //Inserto la imagen en el pdf
                InsertaImagenEnPDF(i);
                //Actualizo la fila y columna

                (_, PropiedadDibujaBorde) = ClaseGeneralPDF.ActualizaFilaColumna_V2();

                //Creo un el PDF nuevo si es que ha cerrado una fila trasera
                if (PropiedadDibujaBorde)
                {
                    Hoja_Nueva = true;
                    //Solo hay 1 pdf q generar
                    FinalizarHojaPDF();       //Finaliza la hoja del pdf
                    FinalizarPDF(ruta);        //Cierro el pdf actual para pasar al siguiente
                    // This has the same guard as gutterfold: a closed sheet is followed by a new
                    // file only while images remain.
                    if (i != (TotalImagenes - 1) && i != TotalImagenes)
                    {
                        PropiedadDibujaBorde = false;
                        ClaseGeneralPDF.EstableceTamanoImagen();
                        ruta = ClaseGeneralPDF.RutaDocumentos + "_" + ClaseGeneralPDF.hoja_actual.ToString() + ".pdf";
                        InicializarPDF(ruta, ClaseGeneralPDF.hoja_actual, ClaseGeneralPDF.CaraHojaActual, null);
                    }
                }
                barra_cargando += valor_progress;
                OnProgressChanged(Convert.ToInt32(barra_cargando), FuncionesGenerales.DevuelveCadenaRecurso("Imagen") + " " + i.ToString() + "/" + TotalImagenes.ToString());
                i++;
            } while ((i < TotalImagenes)&&(!Cancelar));
            //Cierro el último pdf

            if (!PropiedadDibujaBorde)
            {
                //Esto es porque no haya finalizado sin ninguna imagen
                if ((ClaseGeneralPDF.ColumnaFila_actual.X != 0) || (ClaseGeneralPDF.ColumnaFila_actual.Y != 0))
                {
                    FinalizarHojaPDF();       //Finaliza la hoja del pdf
                    FinalizarPDF(ruta);        //Cierro el pdf actual para pasar al siguiente
                }
            }

            //Cierro todos los ficheros y documentos
            DocumentoPDF.Close();
            PDFDocumentPDF.Close();
            writer.Close();
            writer.Dispose();
        }
        private ListadoImagenes[] ModificaListadoImagenes_TraseraIgual_UltimaPagina()
        {
            int imagenonna = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas;

            // This is the first index of the last sheet, full or not. With 18 images and 9 per
            // sheet it is 9, and with a list not padded to whole sheets, such as 20, it is 18.
            int IndiceFor = ((TotalImagenes - 1) / imagenonna) * imagenonna;   //Es el por el q tengo que empezar a coger el nuevo Array

            int ColumnaActual;
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                ColumnaActual = 0;
            }
            else
            {
                // Backs mirror the fronts horizontally, so columns are filled right to left.
                // Advanced styles keep left-to-right order and invert the rotation instead.
                ColumnaActual = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas - 1;
            }

            int FilaActual = 0;
            ListadoImagenes[] tmp = new ListadoImagenes[imagenonna];

            for (int i = IndiceFor; i < TotalImagenes; i++)
            {
                int j = ColumnaActual + ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * FilaActual;
                tmp[j] = new ListadoImagenes(ClaseGeneralPDF.configuracion.CaraTraseraIgual)
                {
                    TipoImagen = ClaseGeneralPDF.ListadoImagenes[i].TipoImagen
                };
                if (FilaActual > 0)
                {
                    // Every entry is the same shared back, so rows after the first are flagged to
                    // reuse the image already loaded.
                    tmp[j].Es_Misma_Que_Anterior = true;
                }

                if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto != Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
                {
                    ColumnaActual--;
                    if (ColumnaActual == -1)
                    {
                        ColumnaActual = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas - 1;
                        FilaActual++;
                    }
                }
                else
                {
                    // This mirrors the angle: 90 becomes 270, and 0 becomes 360.
                    tmp[j].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion = (360) - ClaseGeneralPDF.ListadoImagenes[j].ListadoImagenes_PropiedadesRotacion.Angulo_Rotacion;
                    ColumnaActual++;
                }
            }
            return tmp;
        }
        private void GeneraPDFTraseraIgual_UltimaPagina()
        {
            //Genero el listado de imagenes con todas las trasera igual
            ClaseGeneralPDF.ListadoImagenes = ModificaListadoImagenes_TraseraIgual_UltimaPagina();
            TotalImagenes = ClaseGeneralPDF.ListadoImagenes.Length;
            CrearPDF_Normal(RutaPDFTraseraUnicaIgual, CaraDeCarta.EnumTipoCara.Trasera, ClaseGeneralPDF.ListadoImagenes);
        }

        #endregion Crear PDF Normal

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region TerminarCreadoPDF
        private void TerminarCrearPDF(string ruta_temporal)
        {
            Tipos.TiposGenerales.ImagenesTraseras temp = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.ImagenTrasera;
            // The array is sized by the number of PDFs in the temp folder, but only the first
            // hoja_actual slots are filled. The merge routines skip the remaining null entries.
            string[] listado_ficheros = new string[Directory.GetFiles(ruta_temporal, "*.pdf", SearchOption.TopDirectoryOnly).Length];
            for (int i = 0; i < ClaseGeneralPDF.hoja_actual; i++)
            {
                listado_ficheros[i] = ruta_temporal + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida) + "_" + i.ToString() + ".pdf";
            }

            switch (ClaseGeneralPDF.configuracion.OtrosParametrosProyecto.PdfPorSeparados)
            {
                case EspacioProyecto.ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.Solo1:
                    TerminarCrearPDFSolo1(listado_ficheros);
                    break;
                case EspacioProyecto.ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.Separados:
                    TerminarCrearPDFSeparados(listado_ficheros);
                    break;
                case EspacioProyecto.ConfiguracionOtrosParametrosVActual.TipoSalidaPdf.TamanoMaximo:
                    TerminarCrearPDFTamanoMaximo(listado_ficheros, ruta_temporal);
                    break;
            }

            //Borro los ficheros temporales
            foreach (var file in listado_ficheros)
            {
                FuncionesGenerales.BorrarFichero(file);
            }

            // This restores the back-image mode saved at the start, since the merge steps can
            // change it.
            ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.ImagenTrasera = temp;
        }


        private void GeneraPDFTraseraUnica(string ruta)
        {
            ClaseGeneralPDF.GeneraListadoImagenesTraseraUnica();
            TotalImagenes = ClaseGeneralPDF.ListadoImagenes.Length;

            CrearPDF_Normal(ruta, CaraDeCarta.EnumTipoCara.Trasera, null);
        }

        private void TerminarCrearPDFTamanoMaximo(string[] listado_ficheros, string ruta_temporal)
        {
            if ((ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.DobleCara) || (ClaseGeneralPDF.EsTraseraIgual))
            {
                listado_ficheros = TerminarCrearPDFTamanoMaximoUnirFrontalTrasera(listado_ficheros, ruta_temporal);
            }

            // UnirPDF returns the number of extra files split off. A result of 0 means a single
            // file, which is opened directly; otherwise the folder is shown.
            if (UnirPDF(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida, listado_ficheros, true, ClaseGeneralPDF.configuracion.OtrosParametrosProyecto.PdfPorSeparadosTamano) == 0)
            {
                if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar)
                    FuncionesGenerales.EjecutaArchivo(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida);
            }
            else
            {
                // Iniciar un nuevo proceso de explorador de archivos y abrir la carpeta especificada
                OnProgressChanged(100, FuncionesGenerales.DevuelveCadenaRecurso("Documentos_Generados"));
                System.Diagnostics.Process.Start(new ProcessStartInfo("explorer.exe") { ArgumentList = { Path.GetDirectoryName(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida) ?? string.Empty } });
            }

            for (int i = 0; i < listado_ficheros.Length; i++)
            {
                FuncionesGenerales.BorrarFichero(listado_ficheros[i]);
            }
            int IndiceWeb = 10;
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.IndiceComboGrupo is Tipos.TiposGenerales.GruposConfiguracion.Fenlarix)
            {
                IndiceWeb = 1;
            }
            FuncionesGenerales.AbreWebFenlarix(IndiceWeb);
        }

        private string[] TerminarCrearPDFTamanoMaximoUnirFrontalTrasera(string[] listado_ficheros, string ruta_temporal)
        {
            string PDFTRaseraParaUnir;
            string RutaSalida;

            // [..^4] drops the four-character ".pdf" extension before the suffix is added.
            PDFTRaseraParaUnir = ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida[..^4] + "_back.pdf";

            //-------------------------------------------------------------
            //Si es la trasera igual genero la trasera y la uno con cada frontal
            if (ClaseGeneralPDF.EsTraseraIgual)
            {
                GeneraPDFTraseraUnica(PDFTRaseraParaUnir);
                listado_ficheros = ClaseGeneralPDF.TerminarCrearPDFTamanoMaximoUnirFrontalTrasera(listado_ficheros, PDFTRaseraParaUnir);
            }
            int j = 0;
            // Files alternate front then back, so each (i, i + 1) pair becomes one merged file. An
            // odd count would read past the end.
            for (int i = 0; i < listado_ficheros.Length; i += 2)
            {
                string[] ListadoFicheros = new string[2];
                RutaSalida = ruta_temporal + Path.DirectorySeparatorChar + i.ToString() + "_A" + j.ToString() + ".pdf";

                ListadoFicheros[0] = listado_ficheros[i];
                ListadoFicheros[1] = listado_ficheros[i + 1];
                UnirPDFFrontalTrasera(RutaSalida, ListadoFicheros[0], ListadoFicheros[1]);
                FuncionesGenerales.BorrarFichero(listado_ficheros[i]);
                listado_ficheros[j] = RutaSalida;
                j++;
            }
            // Each pair was written back at index j, so only the first half of the array is kept.
            Array.Resize(ref listado_ficheros, listado_ficheros.Length / 2);

            if (PDFTRaseraParaUnir != string.Empty)
            {
                FuncionesGenerales.BorrarFichero(PDFTRaseraParaUnir);
            }

            return listado_ficheros;
        }

        private void TerminarCrearPDFSeparados(string[] listado_ficheros)
        {
            //Me copio la carpeta de salida
            string CarpetaSalida = Path.GetDirectoryName(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida) ?? string.Empty;

            foreach (string fichero in listado_ficheros)
            {
                string RutaDestino = CarpetaSalida + Path.DirectorySeparatorChar + Path.GetFileName(fichero);
                FuncionesGenerales.CopiaFichero(fichero, RutaDestino, true);
            }
            //Genero la trasera igual independiente si es el caso
            if (ClaseGeneralPDF.EsTraseraIgual)
            {
                string ruta_trasera_igual = ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida[..^4] + "_back_x" + listado_ficheros.Length + ".pdf";
                GeneraPDFTraseraUnica(ruta_trasera_igual);
            }
            FuncionesGenerales.BorrarFichero(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.CarpetaImagenes);  //Borro el fichero temporal con las imagenes
            OnProgressChanged(100, FuncionesGenerales.DevuelveCadenaRecurso("Documentos_Generados"));
            // Iniciar un nuevo proceso de explorador de archivos y abrir la carpeta especificada
            Process.Start(new ProcessStartInfo("explorer.exe") { ArgumentList = { CarpetaSalida } });

        }

        private void TerminarCrearPDFSolo1(string[] listado_ficheros)
        {
            OnProgressChanged(0, FuncionesGenerales.DevuelveCadenaRecurso("Crear_PDF_PDF_Final"));

            if (ClaseGeneralPDF.EsTraseraIgual)
            {   //Si las traseras son todas iguales
                UnirPDFMismaTrasera(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida, listado_ficheros);    //Une los pdf y voy mirando el frontal con el último trasero
            }
            else
            {   //Si las traseras todas distintas
                UnirPDF(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida, listado_ficheros, false, 0);
            }

            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.BarajaEspanola) //Si es baraja de cartas
            {
                FicheroPdfMaquetadoBarajaPersonalizada BarajaPersonal = new FicheroPdfMaquetadoBarajaPersonalizada(ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.IndiceComboSubgrupo, ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida, ClaseGeneralPDF);
                BarajaPersonal.CreaBarajaPersonalizada();
            }

            if (ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar)
                FuncionesGenerales.EjecutaArchivo(ClaseGeneralPDF.configuracion.ParametrosDeEntradaProyecto.PDFSalida);
            int IndiceWeb = 10;
            if (FuncionesGenerales.In(ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.IndiceComboGrupo, new Tipos.TiposGenerales.GruposConfiguracion[] { Tipos.TiposGenerales.GruposConfiguracion.Fenlarix, Tipos.TiposGenerales.GruposConfiguracion.BarajaEspanola }))
            {
                IndiceWeb = 1;
            }
            FuncionesGenerales.AbreWebFenlarix(IndiceWeb);
        }
        #endregion TerminarCreadoPDF

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region Operaciones De PDF

        private void FinalizarHojaPDF()
        {
            FuncionesGenerales.InsertaLog("finaliza hoja pdf " + ClaseGeneralPDF.hoja_actual.ToString(), false);

            ClaseGeneralPDF.hoja_actual++;

            FuncionesGenerales.InsertaLog("mostrar lineas de corte", false);

            // Cut lines are drawn once per sheet face, after all cards, so they lie above the
            // images and are not repeated.
            MostrarLineasCorte_V2(ClaseGeneralPDF.CaraHojaActual);        //Yo la saco 1 vez para cada cara de cada hoja para evitar que me salgan superpuestas en el PDF
            if (ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Tipo != MarcasDePerforacion.TiposMarcasperforacion.Ninguna)
            {
                FuncionesGenerales.InsertaLog("mostrar marcas de perforación", false);

                MostrarMarcasPerforacion();
            }

            if (ClaseGeneralPDF.configuracion.OtrosParametrosProyecto.GenerarIDFichero)
            {
                PintaIDDocumento();
            }

            PintaMarcaAguaPaginaCompleta();
        }
        private void FinalizarPDF(string? FicheroOrigen)
        {
            FuncionesGenerales.InsertaLog("finaliza pdf " + ClaseGeneralPDF.hoja_actual.ToString(), false);

            DocumentoPDF.Close();
            PDFDocumentPDF.Close();
            writer.Close();
            writer.Dispose();
            if (FicheroOrigen != null)
            {
                if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera)
                {
                    if (ClaseGeneralPDF.configuracion.RotacionTrasera != 0)
                    {
                        // A rotated back is written to a separate "B" file and then moved back
                        // over the original name, so the file list keeps its names.
                        string ficheroDestino = ClaseGeneralPDF.RutaDocumentos + "_" + (ClaseGeneralPDF.hoja_actual - 1).ToString() + "B.pdf";
                        ClasesGlobalesPNPTool.Models.WindowModificarAlineacionPdfModelo.ModificaAlineacion_c(FicheroOrigen,
                                                                                                                ficheroDestino,
                                                                                                                  "1"
                                                                                                                , 0
                                                                                                                , new PuntoXUnit()
                                                                                                                , ClaseGeneralPDF.configuracion.RotacionTrasera
                                                                                                                );
                        FuncionesGenerales.MueveFichero(ficheroDestino, FicheroOrigen, true);
                    }
                }
            }

            // Resetting to cell 0,0 gives the next sheet a clean start. The post-loop checks also
            // rely on this as a "sheet already closed" signal.
            ClaseGeneralPDF.ColumnaFila_actual.X = ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            FuncionesGenerales.LimpiarGC();
        }
        #endregion Operaciones De PDF

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region PintarEnPDF
        private void PintaMarcaAguaPaginaCompleta()
        {
            if (ClaseGeneralPDF.configuracion.MarcaDeAguaProyecto.Tipo == EspacioProyecto.MarcaDeAgua.TiposMarcaAgua.APagina)
            {
                Image image = new Image(iText.IO.Image.ImageDataFactory.Create(ClaseGeneralPDF.configuracion.MarcaDeAguaProyecto.Ruta))
                .ScaleAbsolute((float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X.Point, (float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Point)
                .SetFixedPosition(1, 0, 0);

                DocumentoPDF.Add(image);
            }
        }

        private void PintaIDDocumento()
        {
            Paragraph paragraph = new Paragraph();
            paragraph.SetFontSize((float)ClaseGeneralPDF.configuracion.Fuente.Size);

            PuntoXYFloat posicion_escribir = new PuntoXYFloat
            {
                X = (float)(ClaseGeneralPDF.Margen_Seguridad.X.Point + XUnit.FromMillimeter(5).Point),
                Y = (float)XUnit.FromPoint(ClaseGeneralPDF.configuracion.Fuente.Height).Point
            };

            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.IndiceComboGrupo == Tipos.TiposGenerales.GruposConfiguracion.Fenlarix)
            {
                Image image = new Image(iText.IO.Image.ImageDataFactory.Create(ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes + "Logofenlarix.png"))
                    .ScaleAbsolute(17, 14)
                    .SetFixedPosition(1, posicion_escribir.X, posicion_escribir.Y);

                DocumentoPDF.Add(image);
            }
            posicion_escribir.Y -= 3;
            posicion_escribir.X += 20;

            paragraph.Add(ClaseGeneralPDF.IDDocumento);
            paragraph.SetFixedPosition(posicion_escribir.X, posicion_escribir.Y, (float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Point);

            gfx.SaveState();
            gfx.SetFillColor(GestionDelColor.DevuelveItextColor(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro));

            DocumentoPDF.Add(paragraph);

            gfx.RestoreState();
        }
        /// <summary>
        /// Muestra las marcas de perforación si está activada la opción en la configuración
        /// </summary>
        private void MostrarMarcasPerforacion()
        {
            PuntoXYFloat PuntoXY = new PuntoXYFloat();
            PuntoXUnit Tamano_Papel_Local = new PuntoXUnit(ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano);
            //comparar(primero asigno el numero de marcas de perforación y el color)
            float separacion;

            iText.Kernel.Colors.Color color = GestionDelColor.DevuelveItextColor(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro);

            gfx.SaveState();

            gfx.SetFillColor(color);

            // Marks are spaced evenly with equal gaps at the ends. A height of 842 pt with 3 marks
            // gives a spacing of 210.5 pt.
            separacion = (float)Tamano_Papel_Local.Y.Point / (ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Numero + 1);
            if (ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Tipo != MarcasDePerforacion.TiposMarcasperforacion.Ninguna)
            {
                XUnit margen_local = (XUnit)(float)ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Margen.Point;
                if (ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Tipo is MarcasDePerforacion.TiposMarcasperforacion.Exterior)
                {
                    // Exterior marks swap to the far edge on odd sheets. Central marks swap on
                    // even sheets, so backs line up with fronts.
                    if (ClaseGeneralPDF.hoja_actual % 2 == 1)
                    {
                        //Hoja impar en modo exterior se desplaza al otro lado
                        margen_local = (XUnit)((double)Tamano_Papel_Local.X - (double)ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Margen);
                    }
                }
                else
                {
                    //Si el tipo es marcas de perforación central el margen es para el lado contrario en una página par y en la impar es el margen no más
                    if (ClaseGeneralPDF.hoja_actual % 2 == 0)
                    {
                        margen_local = (XUnit)((double)Tamano_Papel_Local.X - (double)ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Margen);
                    }
                }
                PuntoXY.X = (float)margen_local.Point;
            }
            else
            {
                PuntoXY.X = (float)(Tamano_Papel_Local.X.Point - ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Margen.Point);
            }

            for (int i = 0; i < ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Numero; i++)
            {
                PuntoXY.Y = (float)(Tamano_Papel_Local.Y.Point) - (separacion * (i + 1));

                gfx.Circle(PuntoXY.X, PuntoXY.Y, ClaseGeneralPDF.configuracion.Configuracionlibro.MarcasPerforacion.Tamano.Point);
                gfx.FillStroke();
            }

            gfx.RestoreState();
        }
        /// <summary>
        /// Pinta las líneas de corte de la cara indicada según el tipo de línea configurado
        /// </summary>
        /// <param name="cara">La cara de la hoja que se está pintando</param>
        private void MostrarLineasCorte_V2(CaraDeCarta.EnumTipoCara cara)
        {
            LineasDeCorte.TiposLineaCorte TipoLinea;
            if (cara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                TipoLinea = ConfFrontal.LineaDeCorte.Tipolinea;
            }
            else
            {
                TipoLinea = ConfTrasera.LineaDeCorte.Tipolinea;
            }

            if (TipoLinea == LineasDeCorte.TiposLineaCorte.Sin_linea) return;

            iText.Kernel.Colors.Color color;
            float grosor;
            bool LineaCorteCruzHastaBorde;
            int SeparacionCarta;

            if (cara == CaraDeCarta.EnumTipoCara.Frontal)
            {
                color = GestionDelColor.DevuelveItextColor(ConfFrontal.LineaDeCorte.Color);
                grosor = (float)ConfFrontal.LineaDeCorte.Grosor.Point;
                LineaCorteCruzHastaBorde = ConfFrontal.LineaDeCorte.LineaCorteCruzHastaBorde;
                SeparacionCarta = ConfFrontal.LineaDeCorte.Separacion;
            }
            else
            {   //En este caso la posición base la tengo que desplazar para que genere las líneas de la trasera
                color = GestionDelColor.DevuelveItextColor(ConfTrasera.LineaDeCorte.Color);
                grosor = (float)ConfTrasera.LineaDeCorte.Grosor.Point;
                // The back offset is applied to the base position only while the lines are drawn,
                // and is undone after RestoreState. The two adjustments must stay paired.
                ClaseGeneralPDF.PosicionEnHojaPDFInicial.X += ClaseGeneralPDF.configuracion.DesplazamientoTrasera.X;
                ClaseGeneralPDF.PosicionEnHojaPDFInicial.Y -= ClaseGeneralPDF.configuracion.DesplazamientoTrasera.Y;
                LineaCorteCruzHastaBorde = ConfTrasera.LineaDeCorte.LineaCorteCruzHastaBorde;
                SeparacionCarta = ConfTrasera.LineaDeCorte.Separacion;
            }

            gfx.SaveState();

            // Establece el color y grosor de las líneas a dibujar
            gfx.SetLineWidth(grosor);
            gfx.SetStrokeColor(color);

            switch (TipoLinea)
            {
                case LineasDeCorte.TiposLineaCorte.Cruz:
                    MostrarLineasCorte_V5_Cruz(LineaCorteCruzHastaBorde, cara, true);
                    break;
                case LineasDeCorte.TiposLineaCorte.Normal:
                    MostrarLineasCorte_V4_Normal(SeparacionCarta);
                    break;
                case LineasDeCorte.TiposLineaCorte.Completa:
                    MostrarLineasCorte_V3_Completa(SeparacionCarta);
                    break;
                // Mixed mode draws the normal lines, then the inner crosses at half width without
                // the outer ring.
                case LineasDeCorte.TiposLineaCorte.Mezcla:
                    MostrarLineasCorte_V4_Normal(SeparacionCarta);
                    gfx.SaveState();
                    gfx.SetLineWidth(grosor / 2);
                    MostrarLineasCorte_V5_Cruz(false, cara, false);
                    gfx.RestoreState();
                    break;
            }

            gfx.RestoreState();
            if (cara is CaraDeCarta.EnumTipoCara.Trasera)
            {
                ClaseGeneralPDF.PosicionEnHojaPDFInicial.X -= ClaseGeneralPDF.configuracion.DesplazamientoTrasera.X;
                ClaseGeneralPDF.PosicionEnHojaPDFInicial.Y += ClaseGeneralPDF.configuracion.DesplazamientoTrasera.Y;
            }
        }

        /// <summary>
        /// Muestra la línea de corte completa, dibuja la línea de corte de forma continua sin interrupciones
        /// </summary>
        ///
        private void MostrarLineasCorte_V3_Completa(int SeparacionCarta)
        {
            for (int x = 0; x < 2; x++)
            {
                PuntoXYDoble[,] ArrayPosiciones; //Son los valores de las columnas y filas
                int Total;

                if (x == 0)
                {
                    ArrayPosiciones = ClasesGlobalesPNPTool.LineasCorte.LineasCorteNormal.DevuelvePosiciones_LineasCorte_Normal(false, SeparacionCarta, this.ClaseGeneralPDF);
                    Total = ArrayPosiciones.GetLength(0);
                }
                else
                {
                    ArrayPosiciones = ClasesGlobalesPNPTool.LineasCorte.LineasCorteNormal.DevuelvePosiciones_LineasCorte_Normal(true, SeparacionCarta, this.ClaseGeneralPDF);
                    Total = ArrayPosiciones.GetLength(0);
                }

                for (int i = 0; i < Total; i++)
                {
                    //1ª
                    PintaLineaEnPDF(ArrayPosiciones[i, 0],
                                    ArrayPosiciones[i, 3]
                                   );

                    if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.Gutterfold)    //El Frontal Al Ser Par lo compruebo
                    {
                        //Aqui hay que mostrar la linea de corte adicional del gluterfold 
                        //Si es una fila par y además tengo un espacio central entre los dos pliegues tengo que añadirle una línea más
                        if (i > 0 && i % 2 == 0 && ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y != (XUnit)0)
                        {
                            PuntoXYDoble A = new(ArrayPosiciones[i, 3].X, ArrayPosiciones[i, 3].Y);
                            PuntoXYDoble B = new(ArrayPosiciones[i, 0].X, ArrayPosiciones[i, 0].Y);

                            A.Y -= (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0;
                            B.Y -= (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0;

                            PintaLineaEnPDF(B, A);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Muestra la línea de corte completa, dibuja la línea de corte por las distintas cartas
        /// </summary>
        ///
        private void MostrarLineasCorte_V4_Normal(int SeparacionCarta)
        {
            for (int x = 0; x < 2; x++)
            {
                PuntoXYDoble[,] ArrayPosiciones; //Son los valores de las columnas y filas
                int Total;

                if (x == 0)
                {
                    ArrayPosiciones = ClasesGlobalesPNPTool.LineasCorte.LineasCorteNormal.DevuelvePosiciones_LineasCorte_Normal(false, SeparacionCarta, this.ClaseGeneralPDF);
                    Total = ArrayPosiciones.GetLength(0);
                }
                else
                {
                    ArrayPosiciones = ClasesGlobalesPNPTool.LineasCorte.LineasCorteNormal.DevuelvePosiciones_LineasCorte_Normal(true, SeparacionCarta, this.ClaseGeneralPDF);
                    Total = ArrayPosiciones.GetLength(0);
                }

                for (int i = 0; i < Total; i++)
                {
                    //1ª
                    PintaLineaEnPDF(ArrayPosiciones[i, 0],
                                    ArrayPosiciones[i, 1]
                                   );

                    PintaLineaEnPDF(ArrayPosiciones[i, 2],
                                    ArrayPosiciones[i, 3]
                                   );

                    if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.Gutterfold)    //El Frontal Al Ser Par lo compruebo
                    {
                        //Aqui hay que mostrar la linea de corte adicional del gluterfold 
                        //Si es una fila par y además tengo un espacio central entre los dos pliegues tengo que añadirle una línea más
                        if (x == 0 && i > 0 && i % 2 == 0 && ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y != (XUnit)0)
                        {
                            PuntoXYDoble A = new(ArrayPosiciones[i, 0].X, ArrayPosiciones[i, 0].Y - (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0);
                            PuntoXYDoble B = new(ArrayPosiciones[i, 1].X, ArrayPosiciones[i, 1].Y - (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0);

                            PintaLineaEnPDF(A, B);

                            A = new(ArrayPosiciones[i, 2].X, ArrayPosiciones[i, 2].Y - (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0);
                            B = new(ArrayPosiciones[i, 3].X, ArrayPosiciones[i, 3].Y - (ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0);

                            PintaLineaEnPDF(A, B);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// es la que muestra la línea de corte cruz
        /// </summary>
        ///
        private void MostrarLineasCorte_V5_Cruz(bool PintarCruzCompleta, CaraDeCarta.EnumTipoCara cara, bool MarcoExterior)
        {
            // Mostrar líneas de corte aquí
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                //Solo tengo que mostrarlo en la fila que estoy actualmente
                MostrarLineasCorte_V4_Cruz_EstilosAvanzados(cara);
            }
            else
            {
                MostrarLineasCorte_V5_Cruz_Normal(PintarCruzCompleta, MarcoExterior);
            }
        }
        /// <summary>
        /// Pinta las líneas de corte tipo cruz 
        /// </summary>
        /// <param name="cara">La cara de la hoja de la que se pintan las líneas</param>
        private void MostrarLineasCorte_V4_Cruz_EstilosAvanzados(CaraDeCarta.EnumTipoCara cara)
        {
            PuntoXYDoble[,,,] ArrayPosiciones = ClaseGeneralPDF.DevuelvePosiciones_LineasCorte_Cruz_EstiloAvanzado(cara); //Son los valores de las columnas y filas

            for (int x = 0; x < ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas.Length; x++)
            {
                for (int i = 0; i < 4; i++)
                {
                    //1ª
                    PintaLineaEnPDF(ArrayPosiciones[x, i, 0, 0],
                                    ArrayPosiciones[x, i, 0, 1]
                                   );
                    PintaLineaEnPDF(ArrayPosiciones[x, i, 1, 0],
                                    ArrayPosiciones[x, i, 1, 1]
                                   );
                }
            }
        }
        private void MostrarLineasCorte_V5_Cruz_Normal(bool PintarCruzCompleta, bool MarcoExterior)
        {
            // Each card has two cross marks per axis, one at each edge.
            int Total_Columnas = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * 2;
            int Total_Filas = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas * 2;
            PuntoXYDoble[,,,] ArrayPosiciones = ClasesGlobalesPNPTool.LineasCorte.LineasCorteCruz.DevuelvePosiciones_LineasCorte_Cruz(PintarCruzCompleta, ClaseGeneralPDF); //Son los valores de las columnas y filas
            int i_generador = 0;
            int j_generador = 0;
            // Without the outer frame, the first and last mark on each axis are skipped, leaving
            // only the inner crosses.
            if (!MarcoExterior)
            {
                i_generador++;
                Total_Columnas--;
                j_generador++;
                Total_Filas--;
            }

            for (int i = i_generador; i < Total_Columnas; i++)
            {
                for (int j = j_generador; j < Total_Filas; j++)
                {
                    //1ª
                    PintaLineaEnPDF(ArrayPosiciones[i, j, 0, 0],
                                    ArrayPosiciones[i, j, 0, 1]
                                   );
                    PintaLineaEnPDF(ArrayPosiciones[i, j, 1, 0],
                                    ArrayPosiciones[i, j, 1, 1]
                                   );

                    if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.Gutterfold)
                    {
                        //Aqui hay que mostrar la linea de corte adicional del gluterfold 
                        //Si es una fila par y además tengo un espacio central entre los dos pliegues tengo que añadirle una línea más
                        if (j > 0 && j % 2 == 0 && ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y != (XUnit)0)
                        {
                            PuntoXYDoble A = new(ArrayPosiciones[i, j, 0, 0].X, ArrayPosiciones[i, j, 0, 0].Y);
                            PuntoXYDoble B = new(ArrayPosiciones[i, j, 0, 1].X, ArrayPosiciones[i, j, 0, 1].Y);

                            // Cross positions include bleed, so the extra fold line is lowered by
                            // half the gap plus the bleed.
                            A.Y -= ((ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0) + ClaseGeneralPDF.configuracion.CuadriculaProyecto.Sangrado.Point;
                            B.Y -= ((ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0) + ClaseGeneralPDF.configuracion.CuadriculaProyecto.Sangrado.Point;

                            PintaLineaEnPDF(A, B);

                            A = new(ArrayPosiciones[i, j, 1, 0].X, ArrayPosiciones[i, j, 1, 0].Y);
                            B = new(ArrayPosiciones[i, j, 1, 1].X, ArrayPosiciones[i, j, 1, 1].Y);

                            A.Y -= ((ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0) + ClaseGeneralPDF.configuracion.CuadriculaProyecto.Sangrado.Point;
                            B.Y -= ((ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point) / 2.0) + ClaseGeneralPDF.configuracion.CuadriculaProyecto.Sangrado.Point;

                            PintaLineaEnPDF(A, B);
                        }
                    }
                }
            }
        }

        private void PintaLineaEnPDF(PuntoXYDoble De, PuntoXYDoble Hasta)
        {
            gfx.MoveTo(De.X, De.Y);
            gfx.LineTo(Hasta.X, Hasta.Y);

            // On a two-point path, closing and stroking draws just the segment.
            gfx.ClosePathFillStroke();
        }
        private void InsertaImagenEnPDF(int indice)
        {
            ListadoImagenes CaraActual = ClaseGeneralPDF.ListadoImagenes[indice];

            if (CaraActual == null) return;

            FuncionesGenerales.InsertaLog("InsertaImagenEnPDF 717 " + indice.ToString() + CaraActual.Ruta, false);

            ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes SituacionImagen = CaraActual.TipoImagen;

            if (SituacionImagen == ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.Vacia) return;  //Si es vacía no hace nada

            CaraDeCarta.EnumTipoCara CaraHojaActual = ClaseGeneralPDF.CaraHojaActual; //Si es frontal o trasera

            //En el caso de que no es estilos avanzados, que por algún casual pido la posición no hace nada y pinta en el 0
            //en el caso de estilos avanzados esta función ya me modifica las variables de posición y escalado de ese recorte
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                (ClaseGeneralPDF.PosicionEnHojaPDF, ClaseGeneralPDF.TamanoDestino) = ClaseGeneralPDF.Posicion_ModificacionPorEscala_EstiloAvanzado(indice, CaraHojaActual, ClaseGeneralPDF.PosicionEnHojaPDF);
            }

            PuntoXYFloat PosicionPintar = new PuntoXYFloat();
            PosicionPintar.X = (float)ClaseGeneralPDF.PosicionEnHojaPDF.X.Point;
            PosicionPintar.Y = (float)ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point;
            PuntoXYFloat TamanoRectangulo = new();
            TamanoRectangulo.X = (float)ClaseGeneralPDF.TamanoDestino.X.Point;
            TamanoRectangulo.Y = (float)ClaseGeneralPDF.TamanoDestino.Y.Point;

            //Aqui debo colocar el color del fondo antes de pintar la imagen
            //antes de esto hay que pintar el marco si es que hay que pintarlo

            if (ClaseGeneralPDF.configuracion.CarasRelleno != CaraDeCarta.EnumTipoCara.Ninguna)
            {
                PintaColorFondoCarta(indice);
            }

            switch (SituacionImagen)
            {
                case ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.normal:
                    DibujaImagen(indice, PosicionPintar, TamanoRectangulo);
                    break;
                case ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.blanca:
                    DibujaRectanguloBlanco_V2(indice, PosicionPintar, TamanoRectangulo);
                    break;
            }
        }
        private void DibujaImagen(int indice, PuntoXYFloat PosicionPintar, PuntoXYFloat TamanoRectangulo)
        {
            FuncionesGenerales.LogEnter(null, false);
            // An image is decoded only when it differs from the previous entry or a new sheet has
            // just started. After a new document is opened, the cached XObject from the closed one
            // must not be reused, and Hoja_Nueva forces the reload.
            if ((ClaseGeneralPDF.ListadoImagenes[indice].Es_Misma_Que_Anterior == false) || Hoja_Nueva)
            {
                ImageDataGlobal = CargarImagenNueva(indice);
                Hoja_Nueva = false;
                Image image = new Image(ImageDataGlobal);
                ImageDataGlobalXObject = image.GetXObject();
            }

            Rectangle rectangle = new Rectangle(PosicionPintar.X, PosicionPintar.Y, TamanoRectangulo.X, TamanoRectangulo.Y);

            gfx.AddXObjectFittedIntoRectangle(ImageDataGlobalXObject, rectangle);
            FuncionesGenerales.LogExit(null, false);
        }
        private void DibujaRectanguloBlanco_V2(int Indice, PuntoXYFloat PuntoInicial, PuntoXYFloat TamanoRectangulo)
        {
            FuncionesGenerales.LogEnter(null, false);
            iText.Kernel.Colors.Color Color = GestionDelColor.DevuelveItextColor(ClaseGeneralPDF.ListadoImagenes[Indice].Ruta);

            gfx.SaveState();
            var rect = new Rectangle(PuntoInicial.X, PuntoInicial.Y, TamanoRectangulo.X, TamanoRectangulo.Y);

            // Dibujar rectángulo y rellenarlo de color blanco
            gfx.Rectangle(rect)
               .SetFillColor(Color)
               .Fill();
            gfx.RestoreState();

            FuncionesGenerales.LogExit(null, false);
        }

        /// <summary>
        /// La función que se encarga de pintar el color de fondo en la hoja PDF en el caso de que se trate de estilos avanzados
        /// </summary>
        private void PintaColorFondoCarta_EstilosAvanzados(int Indice)
        {
            iText.Kernel.Colors.Color ColorConvertido = GestionDelColor.DevuelveItextColor(ConfFrontal.ColorRellenoFondo);

            if (ClaseGeneralPDF.CaraHojaActual != CaraDeCarta.EnumTipoCara.Frontal)
            {
                if ((ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Trasera) ||
                    (ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Ambas))
                {
                    ColorConvertido = GestionDelColor.DevuelveItextColor(ConfTrasera.ColorRellenoFondo);
                }
            }
            // The template slots repeat on every sheet, so the index wraps. Index 7 with 5 slots
            // uses slot 2.
            int IndiceRecorte = Indice % ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas.Length;

            PuntoXYFloat pos = new PuntoXYFloat();
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Frontal)
            {
                pos.X = (float)ClaseGeneralPDF.ArrayPosicionesFrontales[IndiceRecorte, 0].X.Point;
                pos.Y = (float)ClaseGeneralPDF.ArrayPosicionesFrontales[IndiceRecorte, 0].Y.Point;
            }
            else
            {
                pos.X = (float)ClaseGeneralPDF.ArrayPosicionesTraseras[IndiceRecorte, 0].X.Point;
                pos.Y = (float)ClaseGeneralPDF.ArrayPosicionesTraseras[IndiceRecorte, 0].Y.Point;
            }
            PuntoXYFloat TamanoCarta = new()
            {
                X = (float)ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[IndiceRecorte].Tamano.X.Point,
                Y = (float)ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[IndiceRecorte].Tamano.Y.Point
            };
            gfx.SaveState();
            Rectangle rectangle = new Rectangle(pos.X, pos.Y, TamanoCarta.X, TamanoCarta.Y);
            // Dibujar rectángulo y rellenarlo de color blanco
            gfx.Rectangle(rectangle)
               .SetFillColor(ColorConvertido)
               .Fill();
            gfx.RestoreState();
        }

        /// <summary>
        /// La función que se encarga de pintar el color de fondo en la hoja PDF
        /// </summary>
        private void PintaColorFondoCarta(int Indice)
        {
            //Primero tengo que comprobar según la cara activa si tengo que pintar el fondo o no y esto me lo marca el marcador
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Frontal)
            {
                if (ConfFrontal.PintarFondo == false) return;
            }
            else
            {
                if (ConfTrasera.PintarFondo == false) return;
            }
            //-------------------------------
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                PintaColorFondoCarta_EstilosAvanzados(Indice);
            }
            else
            {
                PintaColorFondoCarta_Normal(Indice);
            }
        }

        /// <summary>
        /// La función que se encarga de pintar el color de fondo en la hoja PDF
        /// </summary>
        private void PintaColorFondoCarta_Normal(int Indice)
        {
            CaraDeCarta.EnumTipoCara CaraHoja = ClaseGeneralPDF.CaraHojaActual;
            PuntoXYFloat TamanoRect = new PuntoXYFloat();
            //Antes de pintar una imagen hay que pintar el rectángulo de fondo si es que sea el caso
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.Gutterfold)
            {
                //Si esta activa la opción hay que desplazarlo si es un rectangulo de gluterfold
                CaraHoja = ClaseGeneralPDF.DevuelveCaraActualSegunFila();
            }
            //----------------------------------------------------
            TamanoRect.X = (float)(ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X.Point +
                                 ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.X.Point);
            TamanoRect.Y = (float)(ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y.Point +
                                 ClaseGeneralPDF.configuracion.CuadriculaProyecto.Separacion.Y.Point);

            //---------------------------------------------------

            PuntoXUnit Posicion = ClaseGeneralPDF.DevuelvePosicionPDF(CaraHoja, false);
            // This converts a top-left position to iText's bottom-left origin. Paper 842, y 100
            // and card 250 give 492.
            Posicion.Y = (XUnit)((double)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y - (double)Posicion.Y - (double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y);

            PuntoXYFloat Posicion_Float = new()
            {
                X = (float)Posicion.X.Point,
                Y = (float)Posicion.Y.Point
            };

            iText.Kernel.Colors.Color ColorConvertido;

            // With no effect, the face colour is used. With an effect, each image carries its own
            // background colour.
            if (ConfFrontal.Efecto_FondoCarta == Tipos.TiposGenerales.TiposFondoCarta.ColorSolido)
            {
                ColorConvertido = GestionDelColor.DevuelveItextColor(ConfFrontal.ColorRellenoFondo);
                if (CaraHoja != CaraDeCarta.EnumTipoCara.Frontal)
                {
                    if ((ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Trasera) ||
                        (ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Ambas))
                    {
                        ColorConvertido = GestionDelColor.DevuelveItextColor(ConfTrasera.ColorRellenoFondo);
                    }
                }
            }
            else
            {
                ColorConvertido = GestionDelColor.DevuelveItextColor(ClaseGeneralPDF.ListadoImagenes[Indice].ColorFondo);
            }

            gfx.SaveState();
            var rect = new Rectangle(Posicion_Float.X, Posicion_Float.Y, TamanoRect.X, TamanoRect.Y);

            // Dibujar rectángulo y rellenarlo de color blanco
            gfx.Rectangle(rect)
               .SetFillColor(ColorConvertido)
               .Fill();
            gfx.RestoreState();
        }
        private iText.IO.Image.ImageData CargarImagenNueva(int indice)
        {
            MagickImage MagickimageEntrada = ClaseGeneralPDF.CargarImagenNuevaAPDF(indice);
            //Ahora lo que tengo que hacer es traspasar el magick image a PDF
            iText.IO.Image.ImageData NuevoFichero = iText.IO.Image.ImageDataFactory.Create(ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.ConvertirMagickImageAItextImage(MagickimageEntrada));

            MagickimageEntrada.Dispose();
            return NuevoFichero;
        }
        private iText.IO.Image.ImageData CargarImagenNueva(string Ruta)
        {
            MagickImage MagickimageEntrada = ClaseGeneralPDF.CargarImagenNuevaAPDF(Ruta);
            //Ahora lo que tengo que hacer es traspasar el magick image a PDF
            iText.IO.Image.ImageData NuevoFichero = iText.IO.Image.ImageDataFactory.Create(ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.ConvertirMagickImageAItextImage(MagickimageEntrada));
            MagickimageEntrada.Dispose();
            return NuevoFichero;
        }

        private void InsertaMarcaCalibracionColor()
        {
            EncabezadoPie EncabezadoPie = ClaseGeneralPDF.configuracion.EncabezadoPieProyecto;

            if (!EncabezadoPie.MostrarCalibracionImagen) return;

            PuntoXYFloat PuntoXY = new()
            {
                X = (float)(ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X.Point / 2.0 - EncabezadoPie.TamanoImagenCalibracion.X.Point / 2.0),
                Y = (float)(ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Point - ClaseGeneralPDF.Margen_Seguridad.Y.Point - EncabezadoPie.TamanoImagenCalibracion.Y.Point)
            };
            // The calibration strip is centred horizontally just below the top safety margin.
            PuntoXYFloat PuntoCarta = PuntoXY;

            // Cargar la imagen desde los recursos o directamente desde un archivo
            iText.Layout.Element.Image image = new iText.Layout.Element.Image(iText.IO.Image.ImageDataFactory.Create($"{ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes}calibracion.png"))
                .ScaleAbsolute((float)EncabezadoPie.TamanoImagenCalibracion.X.Point, (float)EncabezadoPie.TamanoImagenCalibracion.Y.Point)
                .SetFixedPosition(1, (float)PuntoCarta.X, (float)PuntoCarta.Y);  // Posición en el documento

            // Insertar la imagen en el PDF
            DocumentoPDF.Add(image);
        }

        /// <summary>
        /// Inicia la crear apdf agregando la página y empezando por la parte que te interesa insertar
        /// </summary>
        /// <param name="artchivo">La ruta del documento pdf que se crea</param>
        /// <param name="NumeroPagina">El número de la página</param>
        /// <param name="Cara">La cara que se va a pintar en la página</param>
        /// <param name="ListadoImagenesEntrada">El listado de imágenes para el marco exterior, si lo hay</param>
        private void InicializarPDF(string artchivo, int NumeroPagina, CaraDeCarta.EnumTipoCara Cara, ListadoImagenes[] ListadoImagenesEntrada)
        {
            FuncionesGenerales.LogEnter(null, false);
            // Each sheet is its own PDF file, with one page sized to the paper.
            GenerarPDF(artchivo);
            //--------------------------------------------------------------------
            PdfDocumentInfo info = PDFDocumentPDF.GetDocumentInfo();
            info.SetAuthor("PNP Tool");
            info.SetTitle(Path.GetFileName(artchivo));

            PageSize pagesize = new PageSize((float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X.Point
                         , (float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Point);

            Pagina = PDFDocumentPDF.AddNewPage(pagesize);

            gfx = new PdfCanvas(Pagina);

            //Para cada página lo primero es pintar el marco y el pie y después el resto
            DibujaPiePagina(NumeroPagina, Cara, false, ListadoImagenesEntrada);

            // The frame and footer are drawn before any card, so the images cover the frame and
            // not the reverse.
            ClaseGeneralPDF.ActualizaEfectoLocal(Cara);
            FuncionesGenerales.LogExit(null, false);
        }
        private (PuntoXYFloat, XUnit) EstableceTamanoMarco()
        {
            FuncionesGenerales.LogEnter(null, false);
            XUnit TamanoMarco;
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera)
            {
                TamanoMarco = ConfTrasera.TamanoMarcoExterior;
            }
            else
            {
                TamanoMarco = ConfFrontal.TamanoMarcoExterior;
            }
            PuntoXYFloat Posicion_Float = new();
            // The frame covers the card plus the border on both sides. A 180 pt card with a 9 pt
            // border gives 198 pt.
            Posicion_Float.X = (float)((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X + 2 * (double)TamanoMarco);
            Posicion_Float.Y = (float)((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y + 2 * (double)TamanoMarco);
            FuncionesGenerales.LogExit(null, false);
            return (Posicion_Float, TamanoMarco);
        }

        private (PuntoXYFloat, XUnit) EstableceTamanoMarco_HojaCompleta()
        {
            FuncionesGenerales.LogEnter(null, false);
            XUnit TamanoMarco;
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera)
            {
                TamanoMarco = ConfTrasera.TamanoMarcoExterior;
            }
            else
            {
                TamanoMarco = ConfFrontal.TamanoMarcoExterior;
            }
            PuntoXYFloat Posicion_Float = new();
            // The mirror frame covers the whole grid. Three 180 pt columns with a 9 pt border give
            // 558 pt.
            Posicion_Float.X = (float)((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas + 2 * (double)TamanoMarco);
            Posicion_Float.Y = (float)((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas + 2 * (double)TamanoMarco);
            FuncionesGenerales.LogExit(null, false);
            return (Posicion_Float, TamanoMarco);
        }
        private ListadoImagenes[] DibujaMarcoExterior_Espejo_GeneraListadoImagenes(ListadoImagenes[] ListadoEntrada)
        {
            int ImagenesNecesariasParaUnaCarta;

            ImagenesNecesariasParaUnaCarta = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas;  //Son las imágenes que necesito por tamaño de carta
            int IndiceFor = ClaseGeneralPDF.hoja_actual * ImagenesNecesariasParaUnaCarta;   //Es el por el q tengo que empezar a coger el nuevo Array
            ListadoImagenes[] ListadoImagenesParaMarco = new ListadoImagenes[ImagenesNecesariasParaUnaCarta];

            if ((ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.ImagenTrasera == Tipos.TiposGenerales.ImagenesTraseras.TraseraIgual) &&
                (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera))
            {
                if (ListadoEntrada == null)
                {
                    ListadoImagenes tmp = new ListadoImagenes(ClaseGeneralPDF.configuracion.CaraTraseraIgual);
                    //Tengo que sacar la imagen de la trasera igual y genero el tabletop para la cara trasera

                    //Me aseguro de que todos los ListadoImagenesParaMarco esten en memoria
                    for (int i = 0; i < ImagenesNecesariasParaUnaCarta; i++)
                    {
                        ListadoImagenesParaMarco[i] = tmp;
                    }
                }
                else
                {
                    return ListadoEntrada;
                }
            }
            else
            {
                // On the last sheet the cells past the list stay null, which the tabletop leaves empty.
                for (int i = 0; i < ImagenesNecesariasParaUnaCarta && i + IndiceFor < TotalImagenes; i++)
                {
                    ListadoImagenesParaMarco[i] = ClaseGeneralPDF.ListadoImagenes[i + IndiceFor];
                }
            }
            return ListadoImagenesParaMarco;
        }
        private (string, XUnit) DibujaMarcoExterior_Espejo_CreaTabletop(ListadoImagenes[] ListadoImagenesParaMarco)
        {
            FuncionesGenerales.LogEnter(null, false);
            //Creo el tabletop
            FormTabletopModelo Tabletop = new(ListadoImagenesParaMarco, ClaseGeneralPDF.configuracion.CuadriculaProyecto, false)
            {
                FilasColumnas = { Y = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas, X = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas },
                Ruta = ConfiguracionesActuales.ConfiguracionPrograma.RutaFicherosTemporales + "ImagenPatron",

                OverrideOpen = true
            };
            XUnit TamanoMarco;
            if (ClaseGeneralPDF.CaraHojaActual != CaraDeCarta.EnumTipoCara.Trasera)
            {
                TamanoMarco = ConfFrontal.TamanoMarcoExterior;
            }
            else
            {
                TamanoMarco = ConfTrasera.TamanoMarcoExterior;
            }
            Tabletop.CrearTabletop(true, TamanoMarco);
            FuncionesGenerales.LogExit(null, false);
            // Only one tabletop image is produced here, so its file name always ends in _0.
            return (ConfiguracionesActuales.ConfiguracionPrograma.RutaFicherosTemporales + "ImagenPatron_0" + ".jpg", TamanoMarco); //El nombre siempre un 0 ya que en esta función solo se crea un pdf
        }

        private static void DibujaMarcoExterior_Espejo_CreaImagenMarcoExterior(string RutaSalida, XUnit TamanoMarcoExterno)
        {
            //Cargo la imagen del tabletop para modificarla añadiéndolé
            MagickImage Magickimage = ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.EfectoEspejo_MarcoImagen(RutaSalida, TamanoMarcoExterno);
            Magickimage.Write(RutaSalida);
            Magickimage.Dispose();
        }

        private void DibujaMarcoExterior_Espejo(ListadoImagenes[] ListadoEntrada)
        {
            FuncionesGenerales.LogEnter(null, false);

            (string RutaSalida, XUnit TamanoMarcoExterno) = DibujaMarcoExterior_Espejo_CreaTabletop(DibujaMarcoExterior_Espejo_GeneraListadoImagenes(ListadoEntrada));

            DibujaMarcoExterior_Espejo_CreaImagenMarcoExterior(RutaSalida, TamanoMarcoExterno);

            PuntoXYFloat Posicion_Float = EstableceTamanoMarco_HojaCompleta().Item1;

            //Cargo la imagen de la
            PdfXObject PdfXObjectLocal = new iText.Layout.Element.Image(CargarImagenNueva(RutaSalida)).GetXObject();

            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            // The cell at column 0 of the last row supplies the corner of the whole-sheet image.
            // The cell is reset to 0,0 afterwards so the card loop starts at the first cell.
            ClaseGeneralPDF.ColumnaFila_actual.Y = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas - 1;
            //Establezco la posicion de inicio
            ClaseGeneralPDF.EstablecePosicionPintarPDF();

            PuntoXYFloat Posinicial = new();
            Posinicial.X = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.X.Point - TamanoMarcoExterno.Point);
            Posinicial.Y = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point - TamanoMarcoExterno.Point);

            Rectangle rectangle = new Rectangle(Posinicial.X, Posinicial.Y, Posicion_Float.X, Posicion_Float.Y);

            gfx.AddXObjectFittedIntoRectangle(PdfXObjectLocal, rectangle);
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            FuncionesGenerales.LogExit(null, false);
        }

        private void DibujaMarcoExterior_ColorSolido(bool OverrideVacia)
        {
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                DibujaMarcoExterior_ColorSolido_EstiloAvanzado(OverrideVacia);
            }
            else
            {
                DibujaMarcoExterior_ColorSolido_Normal(OverrideVacia);
            }
        }
        /// <summary>
        /// Pintar el marco alrededor de todas las Imagenes
        /// </summary>
        /// <param name="OverrideVacia">Indica si hay que colocar en las vacias el Marco Exterior</param>
        private void DibujaMarcoExterior_ColorSolido_EstiloAvanzado(bool OverrideVacia)
        {

            iText.Kernel.Colors.Color Color;
            PuntoXUnit CentradoSobrante = new();
            //------------
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera)
            {
                Color = GestionDelColor.DevuelveItextColor(ConfTrasera.ColorMostrarMarcoExterior);
                CentradoSobrante.X = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X - (double)ConfTrasera.Tamano.X) / 2.0));
                CentradoSobrante.Y = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ConfTrasera.Tamano.Y) / 2.0));
            }
            else
            {
                Color = GestionDelColor.DevuelveItextColor(ConfFrontal.ColorMostrarMarcoExterior);
                CentradoSobrante.X = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X - (double)ConfFrontal.Tamano.X) / 2.0));
                CentradoSobrante.Y = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ConfFrontal.Tamano.Y) / 2.0));
            }
            //--------------
            //Establezco los valores que necesito para pintar el rectangulo
            (PuntoXYFloat PuntoCartaMarco, XUnit TamanoMarco) = EstableceTamanoMarco();
            PuntoXYFloat PuntoCarta = new();
            //-----------

            gfx.SaveState();
            for (int i = 0; i < ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas.Length; i++)
            {
                // Empty slots get a frame only when OverrideVacia is set, which is the case for
                // the shared back template. The image is the one of this sheet, as in the normal version.
                int valor_real = i + (ClaseGeneralPDF.hoja_actual * ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas.Length);
                if (OverrideVacia || (valor_real < TotalImagenes && ClaseGeneralPDF.ListadoImagenes[valor_real] != null && ClaseGeneralPDF.ListadoImagenes[valor_real].TipoImagen != ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.Vacia))
                {
                    PuntoCartaMarco.X = (float)(ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[i].Tamano.X.Point + 2 * (double)TamanoMarco);
                    PuntoCartaMarco.Y = (float)(ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[i].Tamano.Y.Point + 2 * (double)TamanoMarco);
                    //5º Establezco la posición del folio en la que tengo que empezar a pintar
                    //ya que a partir de este valor se lo suma a la posición que tiene que pintar en si
                    ClaseGeneralPDF.EstablecePosicionPintarPDF();  //Me coloca en el punto donde tengo que empezar a pintar la imagen en la hoja pdf

                    PuntoCarta.X = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.X.Point - TamanoMarco.Point - (double)CentradoSobrante.X);
                    PuntoCarta.Y = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point - TamanoMarco.Point - (double)CentradoSobrante.Y);
                    //--------------------------------
                    var rect = new Rectangle(PuntoCarta.X, PuntoCarta.Y, PuntoCartaMarco.X, PuntoCartaMarco.Y);
                    // Dibujar rectángulo y rellenarlo de color blanco
                    gfx.Rectangle(rect)
                       .SetFillColor(Color)
                       .Fill();
                }
                //Me muevo a la siguiente posición
                ClaseGeneralPDF.ActualizaFilaColumna_V2();
            }
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            gfx.RestoreState();
        }

        /// <summary>
        /// Pintar el marco alrededor de todas las Imagenes
        /// </summary>
        /// <param name="OverrideVacia">Indica si hay que colocar en las vacias el Marco Exterior</param>
        private void DibujaMarcoExterior_ColorSolido_Normal(bool OverrideVacia)
        {

            iText.Kernel.Colors.Color Color;
            PuntoXUnit CentradoSobrante = new();
            //-------------------
            if (ClaseGeneralPDF.CaraHojaActual == CaraDeCarta.EnumTipoCara.Trasera)
            {
                Color = GestionDelColor.DevuelveItextColor(ConfTrasera.ColorMostrarMarcoExterior);
                CentradoSobrante.X = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X - (double)ConfTrasera.Tamano.X) / 2.0));
                CentradoSobrante.Y = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ConfTrasera.Tamano.Y) / 2.0));
            }
            else
            {
                Color = GestionDelColor.DevuelveItextColor(ConfFrontal.ColorMostrarMarcoExterior);
                CentradoSobrante.X = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.X - (double)ConfFrontal.Tamano.X) / 2.0));
                CentradoSobrante.Y = (XUnit)((((double)ClaseGeneralPDF.configuracion.CuadriculaProyecto.TamanoCarta.Y - (double)ConfFrontal.Tamano.Y) / 2.0));
            }
            //--------------
            //Establezco los valores que necesito para pintar el rectangulo
            (PuntoXYFloat PuntoCartaMarco, XUnit TamanoMarco) = EstableceTamanoMarco();
            PuntoXYFloat PuntoCarta = new();
            //-----------

            gfx.SaveState();
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            int ImagenesTotales = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas;
            for (int i = 0; i < ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas; i++)
            {
                for (int j = 0; j < ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas; j++)
                {
                    // This is the absolute image index. On a 3x3 grid, sheet 2, row 1, column 0
                    // gives 1 * 3 + 0 + 18 = 21.
                    int valor_real = ((i * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas) + j + (ClaseGeneralPDF.hoja_actual * ImagenesTotales));  //Sirve para ajustar el valor a mostrar
                    //comprobar si es la imagen; la plantilla de la trasera igual (OverrideVacia) lo pinta en todas
                    if (OverrideVacia || valor_real < TotalImagenes)
                    {
                        if (OverrideVacia || ClaseGeneralPDF.ListadoImagenes[valor_real] != null)
                        {
                            if (OverrideVacia || ((ClaseGeneralPDF.ListadoImagenes[valor_real].TipoImagen != ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.TiposImagenes.Vacia)))
                            {
                                //5º Establezco la posición del folio en la que tengo que empezar a pintar
                                //ya que a partir de este valor se lo suma a la posición que tiene que pintar en si
                                ClaseGeneralPDF.EstablecePosicionPintarPDF();//Me coloca en el punto donde tengo que empezar a pintar la imagen en la hoja pdf

                                PuntoCarta.X = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.X.Point - TamanoMarco.Point - (double)CentradoSobrante.X);
                                PuntoCarta.Y = (float)(ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point - TamanoMarco.Point - (double)CentradoSobrante.Y);
                                //--------------------------------
                                var rect = new Rectangle(PuntoCarta.X, PuntoCarta.Y, PuntoCartaMarco.X, PuntoCartaMarco.Y);
                                // Dibujar rectángulo y rellenarlo de color blanco
                                gfx.Rectangle(rect)
                                   .SetFillColor(Color)
                                   .Fill();
                            }
                        }
                    }
                    //Me muevo a la siguiente posición
                    ClaseGeneralPDF.ActualizaFilaColumna_V2();
                }

            }
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            gfx.RestoreState();
        }

        private void DibujaPiePaginaMarcaCalibracion(PuntoXUnit Tamano_Papel_Local)
        {
            EncabezadoPie EncabezadoPie = ClaseGeneralPDF.configuracion.EncabezadoPieProyecto;
            PuntoXYFloat Tamaño = new((float)EncabezadoPie.TamanoMarcaCalibracion.Point, (float)EncabezadoPie.TamanoMarcaCalibracion.Point);

            iText.IO.Image.ImageData imageData = iText.IO.Image.ImageDataFactory.Create($"{ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosImagenes}calibracion_marca.png");
            float x = (float)(ClaseGeneralPDF.Margen_Seguridad.X.Point + EncabezadoPie.PosicionMarcaCalibracion.X.Point);
            PuntoXYFloat PuntoCarta = new() { X = x };

            PuntoCarta.Y = (float)(ClaseGeneralPDF.Margen_Seguridad.Y.Point + EncabezadoPie.PosicionMarcaCalibracion.Y.Point);
            PuntoXYFloat PuntoCarta1 = PuntoCarta;

            DibujaPiePaginaMarcaCalibracion_InsertaImagen(imageData, Tamaño, PuntoCarta1);

            PuntoXYFloat PuntoCarta2 = PuntoCarta1;

            // The four corner marks mirror the first mark across both axes, inset by the safety
            // margin. Tamano_Papel_Local is the paper less both margins, so one margin is added back.
            PuntoCarta2.X = (float)(Tamano_Papel_Local.X.Point - EncabezadoPie.TamanoMarcaCalibracion.Point + ClaseGeneralPDF.Margen_Seguridad.X.Point - EncabezadoPie.PosicionMarcaCalibracion.X.Point);
            DibujaPiePaginaMarcaCalibracion_InsertaImagen(imageData, Tamaño, PuntoCarta2);
            PuntoXYFloat PuntoCarta3 = PuntoCarta2;

            PuntoCarta3.Y = (float)(Tamano_Papel_Local.Y.Point - EncabezadoPie.TamanoMarcaCalibracion.Point + ClaseGeneralPDF.Margen_Seguridad.Y.Point - EncabezadoPie.PosicionMarcaCalibracion.Y.Point);
            DibujaPiePaginaMarcaCalibracion_InsertaImagen(imageData, Tamaño, PuntoCarta3);
            PuntoXYFloat PuntoCarta4 = PuntoCarta3;

            PuntoCarta4.X = x;
            DibujaPiePaginaMarcaCalibracion_InsertaImagen(imageData, Tamaño, PuntoCarta4);
        }

        private void DibujaPiePaginaMarcaCalibracion_InsertaImagen(iText.IO.Image.ImageData imageData, PuntoXYFloat TamanoMarca, PuntoXYFloat PosicionPintar)
        {
            iText.Layout.Element.Image image = new iText.Layout.Element.Image(imageData)
                .ScaleAbsolute(TamanoMarca.X, TamanoMarca.Y)
                .SetFixedPosition(1, PosicionPintar.X, PosicionPintar.Y);  // Posición en el documento
            DocumentoPDF.Add(image);
        }

        private TextAlignment DevuelveAlineacion(bool par)
        {
            TextAlignment Temp;
            switch (ClaseGeneralPDF.configuracion.EncabezadoPieProyecto.PosicionNumeroPaginaProyecto)
            {
                case EncabezadoPie.PosicionNumeroPagina.Izquierda:
                    Temp = par ? TextAlignment.LEFT : TextAlignment.RIGHT;
                    break;
                case EncabezadoPie.PosicionNumeroPagina.Derecha:
                    Temp = par ? TextAlignment.RIGHT : TextAlignment.LEFT;
                    break;
                default:
                    Temp = TextAlignment.CENTER;
                    break;
            }
            return Temp;
        }

        private void DibujaPiePaginaTextoAbajo(PuntoXUnit Tamano_Papel_Local, string texto, bool par)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.SetFontSize((float)ClaseGeneralPDF.configuracion.Fuente.Size);

            PuntoXYFloat Posicion = new()
            {
                X = (float)(double)ClaseGeneralPDF.Margen_Seguridad.X,
                Y = (float)(double)XUnit.FromMillimeter(Convert.ToInt32(Math.Round(XUnit.FromPoint(ClaseGeneralPDF.configuracion.Fuente.Height).Millimeter)))
            };

            paragraph.SetTextAlignment(DevuelveAlineacion(par));

            paragraph.Add(ClaseGeneralPDF.DibujaPiePaginaTextoAbajo_AjustaTexto(texto, Tamano_Papel_Local));

            paragraph.SetFixedPosition(Posicion.X, Posicion.Y, (float)Tamano_Papel_Local.X.Point);

            gfx.SaveState();

            gfx.SetFillColor(GestionDelColor.DevuelveItextColor(ClasesGlobalesPNPTool.ConfiguracionesActuales.ConfiguracionPrograma.Color_Negro));

            DocumentoPDF.Add(paragraph);

            gfx.RestoreState();
        }

        /// <summary>
        /// Pinta el marco exterior, las marcas de calibración y el texto del pie de la página actual
        /// </summary>
        /// <param name="num_pagina">Número de página</param>
        /// <param name="Cara">Si es frontal o trasera para colocar los números de página o el marco</param>
        /// <param name="OverrideVacia">Indica si hay que colocar en las vacias el Marco Exterior</param>
        /// <param name="ListadoEntrada">El listado de imágenes para el marco exterior en espejo</param>
        private void DibujaPiePagina(int num_pagina, CaraDeCarta.EnumTipoCara Cara, bool OverrideVacia, ListadoImagenes[] ListadoEntrada)
        {
            PuntoXUnit Tamano_Papel_Local = new((XUnit)((double)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X - (2.0 * (double)ClaseGeneralPDF.Margen_Seguridad.X)),
                    (XUnit)((double)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y - (2.0 * (double)ClaseGeneralPDF.Margen_Seguridad.Y)));

            if (ClaseGeneralPDF.PintaMarcoExterior(Cara))
            {
                //Compruebo el tipo
                switch (ClaseGeneralPDF.PintaMarcoExteriorQueTipo(Cara))
                {
                    case ClasesGlobalesPNPTool.Tipos.TiposGenerales.EfectosMarcoExterior.ColorSolido:
                        DibujaMarcoExterior_ColorSolido(OverrideVacia);
                        break;
                    case ClasesGlobalesPNPTool.Tipos.TiposGenerales.EfectosMarcoExterior.Espejo:
                        DibujaMarcoExterior_Espejo(ListadoEntrada);
                        break;
                }
            }
            //Hay que comprobar si hay que pintarlo
            if ((ClaseGeneralPDF.configuracion.EncabezadoPieProyecto.MostrarCalibracion))
            {
                DibujaPiePaginaMarcaCalibracion(Tamano_Papel_Local);
            }

            //Tengo que comprobar si es par o impar para colocarlo a un lado como en una hoja de libro o revista
            string? texto = ClaseGeneralPDF.Hay_TextoAbajo(Cara, num_pagina);
            if (texto != string.Empty)
            {
                // num_pagina % 2 is 1 on odd pages, so even pages pass true. Page 4 gives false,
                // which becomes true when negated.
                bool par = Convert.ToBoolean(num_pagina % 2);
                DibujaPiePaginaTextoAbajo(Tamano_Papel_Local, texto, !par);
            }
        }
        #endregion PintarEnPDF

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region Unir PDF

        /// <summary>
        /// Une DOS PDFs entre si 
        /// </summary>
        /// <param name="FicheroDestinoEntrada"> La ruta del PDF de destino o sea el que crea con lo que haya en los ficheros de entrada</param>
        /// <param name="fichero_frontal">El PDF con las frontales</param>
        /// <param name="fichero_trasera">El PDF con las traseras</param>
        private void UnirPDFFrontalTrasera(string FicheroDestinoEntrada, string fichero_frontal, string fichero_trasera)
        {
            int Hojas = 0;
            OnProgressChanged(0, "Join PDF File");
            GenerarPDF(FicheroDestinoEntrada);
            iText.Kernel.Pdf.PdfDocument inputDocumentStampPDF = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(fichero_frontal));
            inputDocumentStampPDF.CopyPagesTo(1, inputDocumentStampPDF.GetNumberOfPages(), PDFDocumentPDF);
            Hojas += inputDocumentStampPDF.GetNumberOfPages();
            inputDocumentStampPDF.Close();

            // Recorrer todas las páginas

            inputDocumentStampPDF = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(fichero_trasera));
            inputDocumentStampPDF.CopyPagesTo(1, inputDocumentStampPDF.GetNumberOfPages(), PDFDocumentPDF);
            Hojas += inputDocumentStampPDF.GetNumberOfPages();
            inputDocumentStampPDF.Close();

            InsertarMetadatosYCerrar(PDFDocumentPDF, FicheroDestinoEntrada, Hojas);
            FinalizarPDF(null);
        }

        /// <summary>
        /// Combina ficheros PDF mientras te dice en pantalla el proceso
        /// </summary>
        /// <param name="FicheroDestinoEntrada"> La ruta del PDF de destino o sea el que crea con lo que haya en los ficheros de entrada</param>
        /// <param name="ficheros_origen">Es la lista de ficheros entrada para combinar el PDF </param>
        /// <param name="separar">Si hay que separar el documento en distintos</param>
        /// <param name="TamanoSeparar">El tamaño en MB que tienen que tener los ficheros</param>
        private int UnirPDF(string FicheroDestinoEntrada, string[] ficheros_origen, bool separar, int TamanoSeparar)
        {
            string ruta_destino_base = Path.GetDirectoryName(FicheroDestinoEntrada) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(FicheroDestinoEntrada);
            string ruta_destino = ruta_destino_base;

            double mb_actualmente = 0;
            int hojas = 0;
            int indice = 0;
            int contadorx = 0;
            OnProgressChanged(0, "Join PDF File");

            GenerarPDF(FicheroDestinoEntrada);

            //Recorrer todos los pdf para unirlos a uno solo.
            foreach (string fichero in ficheros_origen)
            {
                if ((fichero != null) && (fichero != string.Empty))
                {
                    FileInfo info = new FileInfo(fichero);
                    // Bytes are converted to MiB, which is the unit TamanoSeparar is compared in.
                    double mb_fichero = info.Length / 1048576.0;

                    // Abrir el documento de origen
                    iText.Kernel.Pdf.PdfDocument inputDocumentStampPDF = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(fichero));

                    // The document is split when adding the next file would reach the limit. With
                    // a 10 MB limit, 6 MB plus 5 MB starts a new file. A single file larger than
                    // the limit still goes into a file of its own: a document is only closed once it
                    // holds a sheet.
                    if (separar && hojas > 0 && ((mb_actualmente + mb_fichero) >= TamanoSeparar))
                    {
                        InsertarMetadatosYCerrar(PDFDocumentPDF, ruta_destino, hojas);

                        FinalizarPDF(null); //Cierro el pdf actual para pasar al siguiente
                        indice++;

                        // The first output keeps the requested name, and later parts get _1, _2
                        // and so on.
                        ruta_destino = ruta_destino_base + "_" + indice.ToString() + ".pdf";

                        GenerarPDF(ruta_destino);

                        mb_actualmente = mb_fichero;
                        hojas = inputDocumentStampPDF.GetNumberOfPages();
                    }
                    else
                    {
                        mb_actualmente += mb_fichero;
                        hojas += inputDocumentStampPDF.GetNumberOfPages();
                    }
                    // Recorrer todas las páginas
                    inputDocumentStampPDF.CopyPagesTo(1, inputDocumentStampPDF.GetNumberOfPages(), PDFDocumentPDF);

                    inputDocumentStampPDF.Close();
                    contadorx++;
                    // Integer arithmetic: 3 of 7 files gives 42.
                    OnProgressChanged(Convert.ToInt32(contadorx * 100 / ficheros_origen.Length), $"{FuncionesGenerales.DevuelveCadenaRecurso("unir_pdf")} {contadorx}/{ficheros_origen.Length}");
                }
            }

            InsertarMetadatosYCerrar(PDFDocumentPDF, ruta_destino, hojas);

            FinalizarPDF(null); //Cierro el pdf actual para pasar al siguiente

            // The index of the last part equals the number of extra files created.
            return indice;
        }

        /// <summary>
        /// Genera un PDF con todas las hojas 
        /// </summary>
        /// <param name="FicheroDestinoEntrada">Archivo de destino donde se guardarán las imágenes</param>
        /// <param name="ficheros_origen">Los ficheros de las frontales</param>
        private void UnirPDFMismaTrasera(string FicheroDestinoEntrada, string[] ficheros_origen)
        {
            int Hojas = 0;
            int Contador = 0;

            OnProgressChanged(0, "Join PDF File");

            GenerarPDF(FicheroDestinoEntrada);

            PdfPage Pagina;
            PageSize Folio = new PageSize((float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X.Point, (float)ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Point);

            Pagina = PDFDocumentPDF.AddNewPage(Folio);

            // This value is only a placeholder. On the first pass Contador is 0, and
            // RellenaXFormTraseraigual replaces it with the drawn back.
            PdfFormXObject formXObject = new PdfFormXObject(Pagina);

            //Pongo la cara trasera ya que es el ultimo modo que ha pintado
            ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Trasera;
            Tipos.TiposGenerales.ImagenesTraseras Temp = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.ImagenTrasera;
            for (int i = 0; i < ficheros_origen.Length; i++)
            {
                if (Contador == 0)
                {
                    formXObject = RellenaXFormTraseraigual(Temp, PDFDocumentPDF.GetNumberOfPages(), Pagina);
                }
                //Primero paso la ultima trasera
                if (ficheros_origen[i] != null)
                {
                    // Abrir el documento de origen
                    iText.Kernel.Pdf.PdfDocument inputDocumentStampPDF = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(ficheros_origen[i]));

                    Hojas += inputDocumentStampPDF.GetNumberOfPages();

                    // Recorrer todas las páginas
                    inputDocumentStampPDF.CopyPagesTo(1, inputDocumentStampPDF.GetNumberOfPages(), PDFDocumentPDF);

                    inputDocumentStampPDF.Close();

                    //Creo la imagen del friso
                    PdfPage PaginaAux = PDFDocumentPDF.AddNewPage(Folio);

                    PdfCanvas XGraphics = new PdfCanvas(PaginaAux);

                    // Every back page reuses the same form XObject, so the back artwork is stored
                    // once however many sheets there are.
                    XGraphics.AddXObject(formXObject);

                    Hojas++;
                    Contador++;
                    OnProgressChanged(Convert.ToInt32(Contador * 100 / ficheros_origen.Length), $"{FuncionesGenerales.DevuelveCadenaRecurso("unir_pdf")} {Contador}/{ficheros_origen.Length}");
                }
            }
            // TraseraDiferente also takes the path that drops and rebuilds the last back page.
            bool TraseraIgual = (Temp == Tipos.TiposGenerales.ImagenesTraseras.TraseraIgual ||
                                Temp == Tipos.TiposGenerales.ImagenesTraseras.TraseraDiferente);

            if (TraseraIgual)
            {
                // Page 1 is still the template page at this point, so Hojas + 1 is the last
                // shared-back page. For two one-page front files the pages are template, F1, B,
                // F2, B, Hojas is 4, and page 5 is removed. GeneraPDFTraseraIgual_UltimaPagina
                // rebuilds that last back with only the cards that exist.
                PDFDocumentPDF.RemovePage(Hojas + 1);
            }

            InsertarMetadatosYCerrar(PDFDocumentPDF, FicheroDestinoEntrada, Hojas);

            // The template page that the form XObject was drawn on is removed after the metadata
            // is written, so it never appears in the output.
            PDFDocumentPDF.RemovePage(1);

            FinalizarPDF(null); //Cierro el pdf actual para pasar al siguiente

            //Cierro todos los ficheros y documentos
            writer.Close();
            writer.Dispose();

            // The back pages drawn from the form XObject (every second page) are turned as
            // FinalizarPDF turns a back file; the last back, rebuilt below, gets its own turn there.
            if (ClaseGeneralPDF.configuracion.RotacionTrasera != 0)
            {
                ClasesGlobalesPNPTool.Models.WindowModificarAlineacionPdfModelo.ModificaAlineacion_c(FicheroDestinoEntrada, FicheroDestinoEntrada + "_R", string.Empty, 1, new PuntoXUnit(), ClaseGeneralPDF.configuracion.RotacionTrasera);
                FuncionesGenerales.MueveFichero(FicheroDestinoEntrada + "_R", FicheroDestinoEntrada, true);
            }

            if (TraseraIgual)
            {
                //Voy a generar toda la trasera igual en una sola cara
                GeneraPDFTraseraIgual_UltimaPagina();

                string[] ListadoFicheros = { FicheroDestinoEntrada, RutaPDFTraseraUnicaIgual };

                // The merge goes to a "_2" file first, because the destination is also one of the
                // inputs. That file is then moved over the destination.
                UnirPDF(FicheroDestinoEntrada + "_2", ListadoFicheros, false, 0);
                System.IO.File.Delete(RutaPDFTraseraUnicaIgual);
                FuncionesGenerales.MueveFichero(FicheroDestinoEntrada + "_2", FicheroDestinoEntrada, false);
            }
        }

        #endregion Unir PDF

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        #region Inicializar y Finalizar

        /// <summary>
        /// Este procedimiento lo que hace es que crea el documento e importa el estilo de la fuente a la libreria al PDF ya que como se crea en memoria ram es necesario
        /// </summary>
        /// <param name="Archivo"></param>
        private void GenerarPDF(string Archivo)
        {
            writer = new iText.Kernel.Pdf.PdfWriter(Archivo);
            PDFDocumentPDF = new iText.Kernel.Pdf.PdfDocument(writer);
            DocumentoPDF = new iText.Layout.Document(PDFDocumentPDF);
        }
        #endregion Inicializar y Finalizar

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------

        #region Rellenado Ficheros PDF
        /// <summary>
        /// Pinta en la página auxiliar la trasera igual y la devuelve como un XObject
        /// </summary>
        /// <param name="ImagenTraseraEntrada">El tipo de imagen trasera</param>
        /// <param name="NumeroDepaginas">El número de la página</param>
        /// <param name="PaginaAux">Página de salida con su formato correcto</param>
        /// <returns></returns>
        private PdfFormXObject RellenaXFormTraseraigual(ClasesGlobalesPNPTool.Tipos.TiposGenerales.ImagenesTraseras ImagenTraseraEntrada, int NumeroDepaginas, PdfPage PaginaAux)
        {
            gfx = new PdfCanvas(PaginaAux);
            DibujaPiePagina(NumeroDepaginas, CaraDeCarta.EnumTipoCara.Trasera, true, null);
            ClaseGeneralPDF.ActualizaEfectoLocal(CaraDeCarta.EnumTipoCara.Trasera);

            //Cargo la imagen
            if (ClasesGlobalesPNPTool.Tipos.TiposGenerales.ImagenesTraseras.Patron == ImagenTraseraEntrada)
            {
                // The pattern back is generated on demand, and its path is stored in the
                // configuration so the next load reads it.
                ClaseGeneralPDF.configuracion.CaraTraseraIgual.Ruta = ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.CreaPatronTrasera(ClaseGeneralPDF.configuracion);
            }
            ImageDataGlobal = CargarImagenNueva(ClaseGeneralPDF.configuracion.CaraTraseraIgual.Ruta);

            switch (ImagenTraseraEntrada)
            {
                case Tipos.TiposGenerales.ImagenesTraseras.TraseraIgual:
                case Tipos.TiposGenerales.ImagenesTraseras.Patron:
                    RellenaXFormTraseraigualStandar();
                    break;
                case Tipos.TiposGenerales.ImagenesTraseras.SoloUna:
                    RellenaXFormTraseraigualSoloUna();
                    break;
            }
            FinalizarHojaPDF();

            return new PdfFormXObject(PaginaAux);
        }
        private void RellenaXFormTraseraigualSoloUna()
        {
            ClaseGeneralPDF.ColumnaFila_actual.Y = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas - 1;
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Trasera;
            // The single back fills the whole paper from the page origin.
            ClaseGeneralPDF.TamanoDestino.X = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.X;
            ClaseGeneralPDF.TamanoDestino.Y = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y;
            ClaseGeneralPDF.PosicionEnHojaPDF = new PuntoXUnit();
            if ((ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Trasera) ||
                (ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Ambas))
            {
                //En esta función sólo tengo que pintar la trasera por eso le meto el de traseras
                PintaColorFondoCarta(0);
            }

            PuntoXYFloat PuntoXY = new PuntoXYFloat();
            PuntoXY.X = (float)ClaseGeneralPDF.PosicionEnHojaPDF.X.Point;
            PuntoXY.Y = (float)ClaseGeneralPDF.PosicionEnHojaPDF.Y.Point;

            iText.Layout.Element.Image image = new iText.Layout.Element.Image(ImageDataGlobal);

            ImageDataGlobalXObject = image.GetXObject();

            Rectangle rectangle = new Rectangle(PuntoXY.X, PuntoXY.Y, (float)ClaseGeneralPDF.TamanoDestino.X.Point, (float)ClaseGeneralPDF.TamanoDestino.Y.Point);

            gfx.AddXObjectFittedIntoRectangle(ImageDataGlobalXObject, rectangle);
        }

        /// <summary>
        /// En el caso de que sea traseraigual el cálculo del ángulo es más complejo ya que tengo que calcular la posición tomando en cuenta el desplazamiento que se produce
        /// </summary>
        /// <param name="angulo_loc">El angulo que le quieras aplicar</param>
        /// <param name="Indice">El índice de la imagen sobre la que le quieras aplicar el ángulo</param>
        /// <param name="AnguloAuxiliar">El ángulo que viene de la decodificación Exif si tuviera que tener</param>
        /// <param name="UnidadEntrada">La unidad de donde quieres coger y si no es de ese ángulo devuelves la unidad elegida</param>
        /// <returns></returns>
        private XUnit ModificaAnguloXFormTraseraIgual(int angulo_loc, int Indice, int AnguloAuxiliar, XUnit UnidadEntrada)
        {
            if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                ClasesGlobalesPNPTool.Tipos.PlantillaAvanzadaCarta PlantillaAvanzada = ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[Indice];
                XUnit Ancho = PlantillaAvanzada.Tamano.X;
                // This adds the template's own rotation and removes the EXIF angle already applied
                // when the image was loaded, wrapping to 0–359.
                angulo_loc = (angulo_loc + PlantillaAvanzada.Rotacion - AnguloAuxiliar) % 360; //Me sumo la rotación para la que está recortado además si no tiene Exif al final no cambia nada
                //Angulo de 90 grados
                if (angulo_loc == 90)
                {
                    return (XUnit)((double)ClaseGeneralPDF.PosicionEnHojaPDF.X + (double)Ancho);
                }
                //Angulo de 180 grados
                if (angulo_loc == 180)
                {
                    return (XUnit)((double)ClaseGeneralPDF.PosicionEnHojaPDF.X + (double)Ancho);
                }
            }
            else
            { //Angulo de 90 grados
                angulo_loc -= AnguloAuxiliar;
                // A unit image rotated 90 or 180 degrees (counter-clockwise) swings to the left of its
                // origin, so the origin is moved right by the card width.
                if ((angulo_loc == 90) || (angulo_loc == 180))
                {
                    return (XUnit)((double)ClaseGeneralPDF.PosicionEnHojaPDF.X + (double)ClaseGeneralPDF.TamanoDestino.X);
                }
            }

            return UnidadEntrada;
        }
        private void RellenaXFormTraseraigualStandar()
        {
            ClaseGeneralPDF.ColumnaFila_actual.Y = 0;
            ClaseGeneralPDF.ColumnaFila_actual.X = 0;
            int ImagenesNecesariasParaUnaCarta = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Columnas * ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto.Filas;  //Son las imágenes que necesito por tamaño de carta

            ClaseGeneralPDF.CaraHojaActual = CaraDeCarta.EnumTipoCara.Trasera;
            // This sets the back card size before the background loop, which uses TamanoDestino.
            ClaseGeneralPDF.TamanoDestino = new PuntoXUnit(ClaseGeneralPDF.Tamano_Carta_En_PDF_Trasera);
            if ((ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Trasera) ||
                    (ClaseGeneralPDF.configuracion.CarasRelleno == CaraDeCarta.EnumTipoCara.Ambas))
            {
                //en este caso la posición de pintar son los de la primera columna y fila de la página que es el 0,0
                //En esta función sólo tengo que pintar la trasera por eso le meto el de traseras
                for (int i = 0; i < ImagenesNecesariasParaUnaCarta; i++)
                {
                    if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
                    {
                        ClaseGeneralPDF.TamanoDestino = new PuntoXUnit(ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[i].Tamano);
                    }
                    PintaColorFondoCarta(i);
                    ClaseGeneralPDF.ActualizaFilaColumna_V2();
                }
            }
            //-------------------------------------------------------------------------------------------------------
            //Aqui lo que tengo que hacer es analizar si tiene rotación para aplicarle el ángulo para aplicar el ángulo de rotación si lo tuviera
            ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.PropiedadesRotacion Prop = ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral.ComprobarRotacionExif_V3(ClaseGeneralPDF.configuracion.CaraTraseraIgual.Ruta);
            //---
            int angulo_loc = ClaseGeneralPDF.configuracion.CaraTraseraIgual.PropiedadesRotacion.Angulo_Rotacion + Prop.Angulo_Rotacion;  //Son la suma de los ángulos
            //-------------------------------------------------------------------------------------------------------
            for (int i = 0; i < ImagenesNecesariasParaUnaCarta; i++)
            {
                ClaseGeneralPDF.EstablecePosicionPintarPDF();
                if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto == Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados)
                {
                    ClaseGeneralPDF.TamanoDestino = new PuntoXUnit(ClaseGeneralPDF.configuracionPlantillaAvanzada.ListadoCartas[i].Tamano);
                }
                //Se lo calculo a todos
                //Tengo que realizar el desplazamiento y el escalado por antes de hacer la rotación!!!!
                //===================================================================================================================
                //Establezco le establezco las transformaciones
                int angulo = angulo_loc;
                // A copy is used so the angle correction does not move the shared draw position.
                PuntoXUnit PosicionModificada = new PuntoXUnit(ClaseGeneralPDF.PosicionEnHojaPDF);//establezco la posición local que  entiendo que estará siempre ajustada
                PosicionModificada.X = ModificaAnguloXFormTraseraIgual(angulo_loc, i, Prop.Angulo_Rotacion, PosicionModificada.X);
                // Girada 180 o 270 grados la imagen queda por debajo de su origen, que sube el alto de la carta.
                if (ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.TipoProyecto != Tipos.TiposGenerales.TiposProyectos.EstilosAvanzados && (angulo_loc - Prop.Angulo_Rotacion == 180 || angulo_loc - Prop.Angulo_Rotacion == 270))
                {
                    PosicionModificada.Y = (XUnit)((double)PosicionModificada.Y + (double)ClaseGeneralPDF.TamanoDestino.Y);
                }

                iText.Kernel.Geom.AffineTransform myAffineTransform = iText.Kernel.Geom.AffineTransform.GetTranslateInstance(PosicionModificada.X.Point, PosicionModificada.Y.Point);
                myAffineTransform.Concatenate(iText.Kernel.Geom.AffineTransform.GetScaleInstance(ClaseGeneralPDF.TamanoDestino.X.Point, ClaseGeneralPDF.TamanoDestino.Y.Point));
                // Translate, then scale, then rotate. The image is a unit square, so scaling to
                // the card size must come before the rotation about the origin.
                myAffineTransform.Concatenate(iText.Kernel.Geom.AffineTransform.GetRotateInstance(Math.PI / 180.0 * angulo));
                float[] FloatArray = new float[6];

                myAffineTransform.GetMatrix(FloatArray);

                gfx.AddImageWithTransformationMatrix(ImageDataGlobal,
                    FloatArray[0], FloatArray[1], FloatArray[2],
                    FloatArray[3], FloatArray[4], FloatArray[5]);
                //===================================================================================================================
                ClaseGeneralPDF.ActualizaFilaColumna_V2();//Me muevo a la siguiente posición
            }
        }

        /// <summary>
        /// Esta función lo que hace es inserta los metadatos en el PDF
        /// </summary>
        /// <param name="DocumentoPDF">El PdfDocument de iText</param>
        /// <param name="Titulo">El título para el PDF</param>
        /// <param name="NumeroHojas">El número de Hojas que tiene el documento PDF</param>
        private void InsertarMetadatosYCerrar(iText.Kernel.Pdf.PdfDocument DocumentoPDF, string Titulo, int NumeroHojas)
        {

            iText.Kernel.Pdf.PdfDocumentInfo Metadatos = DocumentoPDF.GetDocumentInfo();

            Metadatos.SetAuthor(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_Autor);
            Metadatos.SetTitle(Titulo);
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_IDPDF, ClaseGeneralPDF.IDDocumento);

            EspacioProyecto.DisposicionImpresion DisposicionHoja = ClaseGeneralPDF.configuracion.DisposicionImpresionProyecto;
            EspacioProyecto.Cuadricula ConfiguracionCuadricula = ClaseGeneralPDF.configuracion.CuadriculaProyecto;

            int NumeroCartas = DisposicionHoja.Columnas * DisposicionHoja.Filas * NumeroHojas;

            // On double-sided sheets each card occupies two pages, so the count is halved. With
            // 3x3 and 4 sheets the result is 18.
            if (DisposicionHoja.DobleCara)
                Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_NumeroCartas, (NumeroCartas / 2).ToString());
            else
                Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_NumeroCartas, NumeroCartas.ToString());

            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_IndiceGrupo, ClaseGeneralPDF.configuracion.GrupoProyectoGeneral.IndiceComboGrupo.ToString());
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_NumeroHojas, NumeroHojas.ToString());
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_TamanoHojaX, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(DisposicionHoja.Papel.Tamano.X.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_TamanoHojaY, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(DisposicionHoja.Papel.Tamano.Y.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_TamanoCartaX, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(ConfiguracionCuadricula.TamanoCarta.X.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_TamanoCartaY, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(ConfiguracionCuadricula.TamanoCarta.Y.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_SeparacionX, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(ConfiguracionCuadricula.Separacion.X.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_SeparacionY, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(ConfiguracionCuadricula.Separacion.Y.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_Sangrado, ClasesGlobalesPNPTool.FuncionesGenerales.DevuelveValorDobleAString(ConfiguracionCuadricula.Sangrado.Millimeter));
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_DobleCara, DisposicionHoja.DobleCara.ToString());
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_Version_Programa, ConfiguracionesActuales.ConfiguracionPrograma.VersionPrograma);
            // The hash takes the sheet count, so it must be computed from the same count as the
            // other fields.
            Metadatos.SetMoreInfo(ClasesGlobalesPNPTool.FicherosXML.AtributoPDF_Hash, ClaseGeneralPDF.DevuelveHashFenlarix(NumeroHojas));
        }
        #endregion
    }
}
