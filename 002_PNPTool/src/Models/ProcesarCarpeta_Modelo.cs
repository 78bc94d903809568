/*
 * Turns folders of images into output: it validates images in a progress window, builds a new deck
 * into the shared project, checks book projects for double pages, then generates an image listing
 * and hands it to tabletop output or PDF creation. Procesar is the entry; with RelacionUnoUno each
 * input folder is processed on its own into its own output path, with opening the PDF on
 * completion switched off for the batch. The project instance is changed in place: its deck is
 * replaced and its PDF output path is written. MensajeConfiguracion is a separate static yes/no
 * prompt summarizing the print layout.
 */
using System;
using System.IO;
using System.Windows;
using PNPTool.Ventanas_WPF;
using PNPTool.Ventanas_WPF.Herramientas;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.GenerarListadoImagenes;
using ClasesGlobalesPNPTool.Tipos;
using static System.Windows.Application;
using static PNPTool.Ventanas_WPF.Window_BarraProgreso;
using Cursors = System.Windows.Input.Cursors;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Models {
    public class ProcesarCarpeta_Modelo {
        private Proyecto ProyectoLocal;
        private readonly Window Ventana;
        /// <summary>
        /// Fixed at construction from the project type; later changes to that type are not seen by
        /// this instance.
        /// </summary>
        private bool EsTabletop;

        /// <summary>
        /// Define si queremos que las dos imágenes estén en la misma página o páginas difirentes
        /// </summary>
        public bool RelacionUnoUno { set; get; }
        public ProcesarCarpeta_Modelo(Proyecto ProyectoEntrada, Window VentanaEntrada) {
            ProyectoLocal = ProyectoEntrada;
            RelacionUnoUno = false;
            Ventana = VentanaEntrada;
            EsTabletop = ProyectoEntrada.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.Tabletop;
        }

        public static bool MensajeConfiguracion(ConfiguracionProyectoVActual ConfiguracionEntrada) {
            // Tabletop projects skip the prompt and count as accepted; others show rows, columns,
            // paper and card size and return the user's answer.
            if (ConfiguracionEntrada.GrupoProyectoGeneral.TipoProyecto == TiposGenerales.TiposProyectos.Tabletop) {
                return true;
            }
            // para saber que es lo que crea el pdf en función del proyecto
            var MensajeApersonalizar = FuncionesGenerales.DevuelveCadenaRecurso("Filas") + ":" + ConfiguracionEntrada.DisposicionImpresionProyecto.Filas;
            MensajeApersonalizar += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Columnas") + ":" + ConfiguracionEntrada.DisposicionImpresionProyecto.Columnas;
            MensajeApersonalizar += Environment.NewLine + FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_GroupBox_Papel") + ":" + ConfiguracionEntrada.DisposicionImpresionProyecto.Papel.NombrePapel;
            MensajeApersonalizar += Environment.NewLine + "X:" + ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X.DevuelveValorXUnitAString(true, true) + "Y:" + ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y.DevuelveValorXUnitAString(true, false);
            return Dialogos.DialogoSino(MensajeApersonalizar);
        }
        private void ProcesarCarpeta(string[] DirectoriosEntrada, string RutaDestino) {
            // Each step returns true to stop: no valid images, or double pages sent to the cutting
            // window; either way no output is produced in this run.
            if (ProcesarCarpeta_GeneraMazo(DirectoriosEntrada)) {
                return;
            }

            if (ComprobarImagenesGrandes()) {
                return;
            }
            ProcesaProyecto(RutaDestino);
        }

        public void Procesar(string[] DirectoriosEntrada, string RutaDestino) {
            // By default all folders feed one deck and one output at RutaDestino.
            if (!RelacionUnoUno) {
                ProcesarCarpeta(DirectoriosEntrada, RutaDestino);
                return;
            }

            // The setting is saved, forced off for every folder in the batch, then restored so
            // only the user's own choice survives.
            var EstabaConfigurado = ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar;
            ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar = false;

            foreach (var RutaEntrada in DirectoriosEntrada) {
                string RutaCompleta;
                // With destination C:\out and folder C:\imgs\Set1, PDF output goes to
                // C:\out\Set1.pdf and tabletop output to C:\out\Set1.
                if (!EsTabletop) {
                    RutaCompleta = RutaDestino + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(RutaEntrada) + ".pdf";
                } else {
                    RutaCompleta = RutaDestino + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(RutaEntrada);
                }
                var rutaparaprocesar = new [] { RutaEntrada };
                ProcesarCarpeta(rutaparaprocesar, RutaCompleta);
            }

            ConfiguracionesActuales.ConfiguracionPrograma.AbrirPDFAlTerminar = EstabaConfigurado;
        }

        /// <summary>
        /// Crea el mazo desde carpeta y además comprueba que hay cartas que procesar
        /// </summary>
        /// <param Name="Carpetas"></param>
        /// <returns></returns>
        public bool ProcesarCarpeta_GeneraMazo(string[] Carpetas) {
            // Returns true when processing must stop, false when the deck was built.
            var ErrorSalida = new Error();
            var ElMazo = new Mazo();
            // This local Ventana is the progress window; this.Ventana, the owner window given at
            // construction, owns it and the error dialog.
            var Ventana = new Window_BarraProgreso(Pantallas_Llaman.Form_ValidarImagenes, this.Ventana);
            Ventana.PostInicializa_ValidarImagenes(Carpetas);
            Ventana.ShowDialog();
            var ElementosValidados = Ventana.FilasDeDatos;
            // With no validated images the error is shown and the project's current deck is left
            // untouched.
            if (ElementosValidados.Length == 0) {
                ErrorSalida.HayError = true;
                ErrorSalida.Message = FuncionesGenerales.DevuelveCadenaRecurso("no_hay_imagenes");
                Dialogos.DialogoError(ErrorSalida.Message, this.Ventana);
                return ErrorSalida.HayError;
            }

            var ListadoDeArchivos = FuncionesGenerales.DataRowaString(ElementosValidados);
            // Passes the double-panel and blank-face settings from the project configuration plus
            // a fixed true.
            ElMazo.GenerarDesdeCarpeta(ListadoDeArchivos,
                ProyectoLocal.Configuracion.PanelDoble,
                ProyectoLocal.Configuracion.CaraBlanca, true);
            // The project's previous deck is replaced entirely by the new one.
            ProyectoLocal.ElMazo = ElMazo;

            return ErrorSalida.HayError;
        }

        /// <summary>
        /// Realiza la comprobación anterior a la creación de un PDF
        /// </summary>
        private bool ComprobarImagenesGrandes() {
            // Only book projects are checked; every other type goes straight on to output.
            if (ProyectoLocal.Configuracion.GrupoProyectoGeneral.TipoProyecto != TiposGenerales.TiposProyectos.Libro) {
                return false;
            }

            var ImagenesConError = FuncionesGenerales.CompruebaPaginasDoblesLibro(ProyectoLocal.ElMazo);
            if (ImagenesConError.Length == 0) {
                return false;
            }

            // Declining continues to output with the double pages as they are; accepting opens the
            // cutting window and then stops this run.
            if (!Dialogos.DialogoSino(FuncionesGenerales.DevuelveCadenaRecurso("Libro_PaginasDobles"))) {
                return false;
            }

            var VentanaSeleccion = new Window_CortarImagenes(ImagenesConError, Ventana);
            VentanaSeleccion.ShowDialog();

            return true;
        }

        public void ProcesaProyecto(string RutaDestino) {
            var ListadoParaPDF = Array.Empty<ListadoImagenes>();
            var ConfiguracionProyectoActual = ProyectoLocal.Configuracion;
            // The listing starts empty and is filled by reference from the project's deck and
            // configuration.
            GenerarListadoImagenes.Generar_Listado(ref ListadoParaPDF, ProyectoLocal);
            if (EsTabletop) {
                // RutaDestino is not passed to the tabletop call, which receives only the listing,
                // the project and the window.
                Form_Principal_Modelo_Local.BotonCrearSalidaTabletop(ListadoParaPDF, ProyectoLocal, Ventana);
                return;
            }

            // Stored on the project configuration before the progress window starts, which also
            // receives the path directly.
            ConfiguracionProyectoActual.ParametrosDeEntradaProyecto.PDFSalida = RutaDestino;

            var VentanaProgreso = new Window_BarraProgreso(Pantallas_Llaman.Form_CrearPDF, this.Ventana);
            VentanaProgreso.PostInicializa_CreaPDF(ListadoParaPDF, RutaDestino, ConfiguracionProyectoActual,
                ProyectoLocal.PlantillAvanzada);
            VentanaProgreso.ShowDialog();
        }


    }
}
