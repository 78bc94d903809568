/*
 * Keeps the main window's state: the current project, a white card color and the list of selected
 * card faces. Selected faces are stored as strings holding a face name and a slot index separated
 * by one space. The click handler adds or removes these strings, and CompruebaCaraSeleccionada
 * rewrites the index when a card moves. Static helpers expand dropped paths into image files and
 * flag images whose copy count is above 50. Instance methods build the window title and load style
 * or advanced-template files into the project.
 */
using System.IO;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Tipos;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormPrincipalModelo {
        public class ClaseCarasSeleccionadas {
            public int ContadorCarasSeleccionadas { get; set; }
            public int ContadorPanelesSeleccionados { get; set; }
            /// <summary>
            /// A public field so Array.Resize can take it by ref. Every entry must have the form
            /// "&lt;face&gt; &lt;index&gt;".
            /// </summary>
            public string[] CarasSeleccionadas;
            public ClaseCarasSeleccionadas() {
                ContadorPanelesSeleccionados = 0;
                CarasSeleccionadas = [];
            }
        }
        public enum OpcionesMenuContextual {
            Imagen,
            Blanca,
            Vacia,
            Clonar,
            MoverA,
            QuitarCarta,
            CambiarCopias
        }

        public enum TiposRotacionMenuContextual {
            R90,
            R270,
            VV,
            VH,
            Normal,
            Blanca,
            AbrirCon,
            Ruta
        }
        public System.Windows.Media.Color Color_Carta_Blanca { get; set; }
        public ClaseCarasSeleccionadas CarasSeleccionadasPantalla { get; set; }
        public EspacioProyecto.Proyecto ProyectoActual { get; set; }




        public FormPrincipalModelo() {
            CarasSeleccionadasPantalla = new ClaseCarasSeleccionadas();
            Color_Carta_Blanca = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            ProyectoActual = new EspacioProyecto.Proyecto();
        }
        /// <summary>
        /// Checks each front and back path with DevuelveNumeroCopias and adds one line for each
        /// file above 50 copies. An empty back list is allowed.
        /// </summary>
        public static Error RevisaNumeroCopiasImagenesASubir(string[] Frontales, string[] Traseras) {
            Error error = new Error();
            for (int i = 0; i < Frontales.Length; i++) {
                if (DevuelveNumeroCopias(Frontales[i]) > 50) {
                    error.HayError = true;
                    error.Message += Frontales[i] + " # >50" + Environment.NewLine;
                }
            }
            if (Traseras.Length > 0) {
                for (int i = 0; i < Traseras.Length; i++) {
                    if (DevuelveNumeroCopias(Traseras[i]) > 50) {
                        error.HayError = true;
                        error.Message += Traseras[i] + " # >50" + Environment.NewLine;
                    }
                }
            }
            return error;
        }
        /// <summary>
        /// Directories are replaced by their image listing, and single files are kept only when
        /// EsImagen accepts them; anything else is dropped. The array grows before each copy and
        /// ContadorFicheros marks the next free slot, so input order is preserved.
        /// </summary>
        public static string[] ProcesaRutasDragDrop(string[] RutasLeidas) {
            string[] FicherosProcesar = [];
            int ContadorFicheros = 0;
            for (int i = 0; i < RutasLeidas.Length; i++) {
                if (FuncionesGenerales.EsDirectorio(RutasLeidas[i])) {
                    string[] ListadoDirectorio = FuncionesGenerales.DevuelveListadoImagenesEnDirectorio(RutasLeidas[i]);
                    Array.Resize(ref FicherosProcesar, ListadoDirectorio.Length + FicherosProcesar.Length);
                    for (int x = 0; x < ListadoDirectorio.Length; x++) {
                        FicherosProcesar[ContadorFicheros] = ListadoDirectorio[x];
                        ContadorFicheros++;
                    }
                } else if (EsImagen(RutasLeidas[i])) {
                    Array.Resize(ref FicherosProcesar, FicherosProcesar.Length + 1);
                    FicherosProcesar[ContadorFicheros] = RutasLeidas[i];
                    ContadorFicheros++;
                }
            }
            return FicherosProcesar;
        }
        /// <summary>
        /// The title is the app name and version. After start-up it adds the open file or
        /// "Unsaved"; at start-up it adds the project image folder when input parameters exist. A
        /// changed project adds " *", giving for example "&lt;name&gt; &lt;version&gt; - deck.pnp
        /// *".
        /// </summary>
        public string ActualizaBarraNombrePrograma(bool EsInicial) {
            string NombrePrograma = FuncionesGenerales.DevuelveCadenaRecurso("AppDisplayName") + " " + ConfiguracionPrograma.VersionPrograma;
            if (!EsInicial) {
                if (ConfiguracionPrograma.FicheroPNPAbierto != null && ConfiguracionPrograma.FicheroPNPAbierto != string.Empty) {
                    NombrePrograma += " - " + ConfiguracionPrograma.FicheroPNPAbierto;
                } else {
                    NombrePrograma += " - Unsaved";
                }
            } else {
                if (ProyectoActual.Configuracion.ParametrosDeEntradaProyecto.Hay) {
                    NombrePrograma += " - " + ProyectoActual.Configuracion.ParametrosDeEntradaProyecto.CarpetaImagenes;
                }
            }
            if (ProyectoActual.ProyectoHaCambiado) {
                NombrePrograma += " *";
            }
            return NombrePrograma;
        }
        /// <summary>
        /// Each entry with index origen gets index where_to_drop, so "Frontal 3" with origen 3 and
        /// target 7 becomes "Frontal 7". An entry without a space would make partes[1] throw.
        /// </summary>
        public void CompruebaCaraSeleccionada(int origen, int where_to_drop) {
            for (int x = 0; x < CarasSeleccionadasPantalla.CarasSeleccionadas.Length; x++) {
                string[] partes = CarasSeleccionadasPantalla.CarasSeleccionadas[x].Split(' ');
                if (Convert.ToInt32(partes[1]) == origen) {
                    CarasSeleccionadasPantalla.CarasSeleccionadas[x] = partes[0] + ' ' + where_to_drop;
                }
            }
        }
        public void PanelEntrada_Boton_PanelCarta_Click_Modelo(int Indice, string sCaraSeleccionada, CaraDeCarta CaraSeleccionada)
        {
            // Appending " <Indice>" gives the same format as the stored entries, so the removal
            // search can match them.
            sCaraSeleccionada += " " + Indice;

            // A selected face is appended; an unselected one removes its first matching entry.
            if (CaraSeleccionada.Seleccionada == true) {
                int intUbound = CarasSeleccionadasPantalla.CarasSeleccionadas.Length + 1;
                Array.Resize(ref CarasSeleccionadasPantalla.CarasSeleccionadas, intUbound);
                CarasSeleccionadasPantalla.CarasSeleccionadas[intUbound - 1] = sCaraSeleccionada;
            } else {
                int Indicador = 0;
                bool encontrado = false;
                if (CarasSeleccionadasPantalla.CarasSeleccionadas.Length > 0) {
                    do {
                        if (CarasSeleccionadasPantalla.CarasSeleccionadas[Indicador] == sCaraSeleccionada) {
                            encontrado = true;
                        } else {
                            Indicador++;
                        }
                    }
                    while (Indicador < CarasSeleccionadasPantalla.CarasSeleccionadas.Length && !encontrado);
                }
                if (encontrado) {
                    // Later entries shift left one place and the array shrinks by one, keeping
                    // order.
                    for (int k = Indicador; k < CarasSeleccionadasPantalla.CarasSeleccionadas.Length - 1; k++) {
                        CarasSeleccionadasPantalla.CarasSeleccionadas[k] = CarasSeleccionadasPantalla.CarasSeleccionadas[k + 1];
                    }
                    Array.Resize(ref CarasSeleccionadasPantalla.CarasSeleccionadas, CarasSeleccionadasPantalla.CarasSeleccionadas.Length - 1);
                }
            }
        }

        public void AbrirFicheroEstilo(string cadena) {
            // Every card is cleared from the deck before loading.
            ProyectoActual.ElMazo.QuitarTodasLasCartas();
            // The extension is compared exactly, so ".PNPA" goes to the XML style branch.
            if (Path.GetExtension(cadena) == ".pnpa") {
                FicherosXML.AbrirPlantillaAvanzada(cadena, ref ProyectoActual.PlantillAvanzada);
                // The template's bleed is copied into the grid, and the style group is switched to
                // advanced styles.
                ProyectoActual.Configuracion.CuadriculaProyecto.Sangrado = ProyectoActual.PlantillAvanzada.Sangrado;
                ProyectoActual.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo = GruposConfiguracion.EstilosAvanzados;
            } else {
                FicherosXML.AbrirXMLEstilo(cadena, ref ProyectoActual.Configuracion);
            }
        }
    }
}
