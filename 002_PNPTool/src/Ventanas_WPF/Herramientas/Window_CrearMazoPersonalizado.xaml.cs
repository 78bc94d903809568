/*
 * A WPF window for building a custom card deck from a template file. Picking a template in the
 * combo box or opening a .pnpm file loads it into ModeloVista, sizes the preview from the deck's
 * style, and lists each card plus one final entry for the back face. Dropping an image or
 * double-clicking an entry sets that card's background image, or the deck's back image when the
 * last entry is chosen. Saving writes the deck back to a .pnpm file. Processing asks for an output
 * folder, builds a Proyecto through the model, creates the output file and stores the project as
 * MazoPersonalizado.pnp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Personalizados;
using PNPTool.Models;
using Microsoft.Win32;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    public partial class WindowCrearMazoPersonalizado
    {
        /// <summary>
        /// Holds the loaded deck in ElMazo. Every handler that reads it runs only after the
        /// constructor assigns it.
        /// </summary>
        private WindowCrearMazoPersonalizadoModelo ModeloVista;
        public WindowCrearMazoPersonalizado()
        {
            InitializeComponent();

            // The combo box and the localized texts are set up before the model exists. Adding
            // combo items does not select one, so the selection handler does not touch the model
            // yet.
            CargaComboBox();
            LocalizarControles();

            ModeloVista = new WindowCrearMazoPersonalizadoModelo();
            // The model reports progress through this delegate while it processes, which drives
            // BarraProgreso.
            ModeloVista.ReportProgressDelegate += ActualizaBarraProgresoDesdeFuera;

            Ribbon_MazoPersonalizado.MostrarBotones(true, true, false, false);
            Ribbon_MazoPersonalizado.Boton_AbrirProyecto.Click += Boton_AbrirProyecto_Click;
            Ribbon_MazoPersonalizado.Boton_Guardar.Click += Boton_Guardar_Click;
        }

        public WindowCrearMazoPersonalizado(Window VentanaEntrada) : this()
        {
            Owner = VentanaEntrada;
        }

        private void LocalizarControles()
        {
            Boton_Procesar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Crear_pdf") + " (Ctrl+" + Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Form_Principal_Modelo_Local.ListadoAccesosDirectos.CreaPDF) + ")";
            Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_CreaMazoPersonalizado");
            // The shortcut key comes from the main form's shortcut list. It is bound here as Ctrl
            // plus that key to a window-level RoutedCommand, so it runs CrearPDF just like
            // Boton_Procesar.
            var accesoDirecto = Form_Principal_Modelo_Local.DevuelveTeclaAccesoDirecto(Form_Principal_Modelo_Local.ListadoAccesosDirectos.CreaPDF);
            RoutedCommand todosLosPdf = new RoutedCommand();
            todosLosPdf.InputGestures.Add(new KeyGesture(accesoDirecto, ModifierKeys.Control));
            CommandBindings.Add(new CommandBinding(todosLosPdf, CrearPDF));
        }
        private void ActualizaBarraProgresoDesdeFuera(double Valor, string Mensaje)
        {
            BarraProgreso.Value = Valor;
            // The progress value is set on the UI thread. This call is made so the bar can be
            // redrawn while processing is still running.
            FuncionesGenerales_Programa.AllowUIToUpdate();
        }
        private void CargaComboBox()
        {
            List<string> TMazosPersonalizados = WindowCrearMazoPersonalizadoModelo.DevuelveListadoMazos().ToList();

            foreach(string Mazo in TMazosPersonalizados)
            {
                // Only the bare file name is shown. Combobox_MazosPersonalizados_SelectionChanged
                // rebuilds the full path by adding the folder and ".pnpm".
                Combobox_MazosPersonalizados.Items.Add(Path.GetFileNameWithoutExtension(Mazo));
            }
        }

        private void ImagenCarta_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // Drops of several files at once are ignored.
                if (filePaths.Length == 1)
                {
                    int IndiceImagen = ListadoCartas.SelectedIndex;
                    if (IndiceImagen < 0) return;
                    // The list holds one entry per card plus a final back-face entry, so an index
                    // equal to the card count means the back. With 3 cards, index 3 sets
                    // RutaTrasera and indices 0–2 set a card background.
                    if(IndiceImagen != ModeloVista.ElMazo.ListadoCartas.Length)
                    {
                        ModeloVista.ElMazo.ListadoCartas[IndiceImagen].RutaImagenFondo = filePaths[0];
                        ActualizaImagen(ImagenCartaFondo, filePaths[0]);
                    }
                    else
                    {
                        ModeloVista.ElMazo.RutaTrasera = filePaths[0];
                        ActualizaImagen(ImagenCarta, filePaths[0]);
                    }

                }
            }
        }

        private void ListadoCartas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (ListadoCartas.SelectedIndex < 0) return;

            int IndiceImagen = ListadoCartas.SelectedIndex;
            string[] TArchivos = Array.Empty<string>();

            Dialogos.DialogoSeleccionarFicherosImagenes(ref TArchivos, false);

            if (TArchivos.Length < 1) return;

            // Uses the same index rule as the drop handler. Any index below the card count is a
            // card, and the extra last entry is the back.
            if(IndiceImagen < ModeloVista.ElMazo.ListadoCartas.Length)
            {
                ModeloVista.ElMazo.ListadoCartas[IndiceImagen].RutaImagenFondo = TArchivos[0];
                ActualizaImagen(ImagenCartaFondo, TArchivos[0]);
            }
            else
            {
                ModeloVista.ElMazo.RutaTrasera = TArchivos[0];
                ActualizaImagen(ImagenCarta, TArchivos[0]);
            }
        }

        private void ListadoCartas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int IndiceSeleccion = ListadoCartas.SelectedIndex;

            if (IndiceSeleccion < 0)
            {
                ImagenCarta.Source = null;
                ImagenCarta.UpdateLayout();
                return;
            }

            string RutaImagenReverso;
            string RutaImagenFondo;

            if (IndiceSeleccion != ModeloVista.ElMazo.ListadoCartas.Length)
            {
                // The card's RutaImagen is joined onto the custom decks folder, while
                // RutaImagenFondo is used as stored.
                RutaImagenReverso = ConfiguracionesActuales.ConfiguracionPrograma.RutaMazosPersonalizados + ModeloVista.ElMazo.ListadoCartas[IndiceSeleccion].RutaImagen;
                RutaImagenFondo = ModeloVista.ElMazo.ListadoCartas[IndiceSeleccion].RutaImagenFondo;
            }
            else
            {
                RutaImagenReverso = ModeloVista.ElMazo.RutaTrasera;
                // The back entry has no background. An empty path makes ActualizaImagen show the
                // blank white image.
                RutaImagenFondo = string.Empty;
            }

            ActualizaImagen(ImagenCarta, RutaImagenReverso);
            ActualizaImagen(ImagenCartaFondo, RutaImagenFondo);
        }

        private static void ActualizaImagen(Image ControlEntrada, string Ruta)
        {
            // A missing file, or an empty path (File.Exists returns false for it), shows a blank
            // white image instead of failing.
            if (!File.Exists(Ruta))
            {
                ControlEntrada.Source = ImagenesWPF.CargaImagenBlancaEnSource();
                ControlEntrada.UpdateLayout();
                return;
            }

            ControlEntrada.Source = ImagenesWPF.CargaImagenDesdeFichero(Ruta);
            ControlEntrada.UpdateLayout();
        }

        private void Boton_Procesar_Click(object sender, RoutedEventArgs e)
        {
            Procesar();
        }

        private void CrearPDF(object sender, ExecutedRoutedEventArgs e)
        {
            Procesar();
        }
        private void Procesar()
        {
            // Nothing happens until a template is selected. A deck without a back image is
            // rejected with an error before any dialog opens.
            if (Combobox_MazosPersonalizados.SelectedIndex < 0) return;
            if (ModeloVista.ElMazo.RutaTrasera == string.Empty)
            {
                Dialogos.DialogoError(FuncionesGenerales.DevuelveCadenaRecurso("falta_imagen_trasera"));
                return;
            }

            BarraProgreso.Value = 0;

            AnaliticaFenlarix.EnviaDatosAnaliticos(AnaliticaFenlarix.TiposAcciones.CreaMazoPersonalizado);

            string RutaCompletaArchivo = string.Empty;
            Dialogos.DialogoSeleccionarCarpeta(ref RutaCompletaArchivo);
            // If the folder dialog returns an empty path, processing stops.
            if (RutaCompletaArchivo == string.Empty) return;

            Proyecto ProyectoActual = ModeloVista.Procesar(RutaCompletaArchivo);

            Form_Principal_Modelo_Local ModeloFormPrincipal = new();
            // The output file is created from the processed project through the main form's model
            // before the project itself is saved next to it.
            ModeloFormPrincipal.BotonCrearFicheroSalida(false, this, ProyectoActual);

            FicherosXML.GuardarXML_V2(RutaCompletaArchivo + Path.DirectorySeparatorChar + "MazoPersonalizado.pnp", ProyectoActual);

            FuncionesGenerales.AbreWebFenlarix(1);
            BarraProgreso.Value = 0;
        }

        private void Boton_Guardar_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog SeleccionFichero = new SaveFileDialog();
            SeleccionFichero.Title = FuncionesGenerales.DevuelveCadenaRecurso("salvar_como");
            SeleccionFichero.DefaultExt = ".pnpm";
            SeleccionFichero.Filter = "Mazo Personalizado files(*.pnpm)| *.pnpm";
            SeleccionFichero.FileName = ModeloVista.ElMazo.NombreMazo;
            // The file name defaults to the deck's NombreMazo.
            SeleccionFichero.InitialDirectory = string.Empty;

            var result = SeleccionFichero.ShowDialog();

            if (result != true || SeleccionFichero.FileName == string.Empty) return;
            // Saving happens only when the dialog returns true with a non-empty name. It writes
            // the deck itself, not a processed project.
            FicherosXML.GuadarXML_MazoPersonalizado(SeleccionFichero.FileName, ModeloVista.ElMazo);
            MessageBox.Show("Guardado");
        }

        private void Reset()
        {
            ListadoCartas.Items.Clear();

            // Clearing the list and passing empty paths leaves both previews showing the blank
            // image.
            ActualizaImagen(ImagenCarta, string.Empty);
            ActualizaImagen(ImagenCartaFondo, string.Empty);
        }

        private void CambiaTamanoborde()
        {
            ConfiguracionProyectoVActual CuadriculaActivaEstilo = new();

            // Leemos el fichero Estilo en cuestion
            FicherosXML.AbrirXMLEstilo(ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + ModeloVista.ElMazo.Estilo, ref CuadriculaActivaEstilo);

            // Card size in inches is multiplied by 96, the number of WPF device-independent units
            // per inch. A 2.5 × 3.5 inch card gives 240 × 336.
            ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXYDoble TamanoImagenFinal = new ClasesGlobalesPNPTool.Tipos.PuntosXY.PuntoXYDoble(CuadriculaActivaEstilo.CuadriculaProyecto.TamanoCarta.X.Inch * 96, CuadriculaActivaEstilo.CuadriculaProyecto.TamanoCarta.Y.Inch * 96);

            BordeImagen.Width = Convert.ToInt32(Math.Round(TamanoImagenFinal.X, 0));
            BordeImagen.Height = Convert.ToInt32(Math.Round(TamanoImagenFinal.Y, 0));
            // Both images are made 2 units smaller than the border in each direction. For a 240 ×
            // 336 border they are 238 × 334.
            ImagenCarta.Width = ImagenCartaFondo.Width = BordeImagen.Width - 2;
            ImagenCarta.Height = ImagenCartaFondo.Height = BordeImagen.Height - 2;
        }
        private void Boton_AbrirProyecto_Click(object sender, RoutedEventArgs e)
        {
            string[] ArchivosSeleccionados = Array.Empty<string>();

            // ".pnpm".Substring(1, 4) yields "pnpm", so the default extension is "pnpm" and the
            // filter matches "*pnpm" and "*.pnpm".
            Dialogos.DialogoSeleccionarFicherosGenerales("Abrir proyecto", ".pnpm".Substring(1, ".pnpm".Length - 1), ".pnpm project|*" + ".pnpm".Substring(1, ".pnpm".Length - 1) + ";*.pnpm", ref ArchivosSeleccionados, false);

            if (ArchivosSeleccionados.Length != 0) AbreProyecto(ArchivosSeleccionados[0]);
        }
        private void Combobox_MazosPersonalizados_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Combobox_MazosPersonalizados.SelectedIndex < 0) return;

            // SelectedValue is the bare name added in CargaComboBox, so this rebuilds the path
            // inside the custom decks folder.
            string RutaCompleta = ConfiguracionesActuales.ConfiguracionPrograma.RutaMazosPersonalizados + Combobox_MazosPersonalizados.SelectedValue.ToString() + ".pnpm";

            AbreProyecto(RutaCompleta);
        }
        private void AbreProyecto(string Proyecto)
        {
            // The list and previews are cleared first so entries from a previously opened deck do
            // not remain.
            Reset();

            ModeloVista.CargaMazo(Proyecto);

            // The border is resized only after CargaMazo, because CambiaTamanoborde reads the
            // newly loaded deck's Estilo.
            CambiaTamanoborde();

            foreach (CartaPersonalizada Carta in ModeloVista.ElMazo.ListadoCartas)
            {
                string añadir = Carta.NombreCartaEsp;
                // The Spanish name is shown only when the current language value is "es". Every
                // other language shows the English name.
                if (ConfiguracionesActuales.ConfiguracionPrograma.IdiomaActual.ValorIdioma != "es")
                {
                    añadir = Carta.NombreCartaIng;
                }
                ListadoCartas.Items.Add(añadir);
            }
            // This final entry stands for the back face. Its index equals the card count, which
            // the selection, drop and double-click handlers rely on.
            ListadoCartas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Caras_GroupBox_CaraTrasera"));
        }
    }

}
