/*
 * Window that builds an ordered list of folders, chosen through a dialog or dropped onto the list,
 * optionally with their immediate subfolders, and passes them with an output path to
 * ProcesarCarpeta_Modelo. The arrow buttons reorder the list, and the remove button or the Delete
 * key trims it. The list order is the order handed to the model. The output is one PDF file unless
 * the UnPDF checkbox is checked or the project is Tabletop, in which case a folder is asked for
 * instead. Control texts are filled from resource strings keyed by control names while the window
 * is built.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using static ClasesGlobalesPNPTool.EspacioProyecto.Proyecto;
using static ClasesGlobalesPNPTool.FuncionesGenerales;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using static PNPTool.Models.Dialogos;
using Button = System.Windows.Controls.Button;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    /// <summary>
    ///     Interaction logic for Window_ProcesarCArpeta.xaml
    /// </summary>
    public partial class Window_ProcesarCarpeta : Window
    {
        private readonly ProcesarCarpeta_Modelo ModeloVista;
        /// <summary>
        /// Mirrors the UnPDF checkbox, is read when choosing the destination and is copied to the
        /// model's RelacionUnoUno before processing.
        /// </summary>
        private bool UnoaUnoPDF;
        /// <summary>
        /// Fixed at construction from the project type. Like UnoaUnoPDF, it switches the
        /// destination from a PDF file to a folder.
        /// </summary>
        private readonly bool EsTabletop;

        public Window_ProcesarCarpeta(EspacioProyecto.Proyecto ProyectoEntrada)
        {
            InitializeComponent();
            // Runs before the model exists and only touches controls from the XAML.
            LocalizaControles();

            ModeloVista = new ProcesarCarpeta_Modelo(ProyectoEntrada, this);
            UnoaUnoPDF = false;
            EsTabletop = ProyectoEntrada.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposProyectos.Tabletop;

            PreviewKeyDown += HandleEsc;
            ListBox_Carpetas.AllowDrop = true;
            // Drop is the event handled here, despite the handler's name, so folders are added
            // when released over the list.
            ListBox_Carpetas.Drop += ListBox_Carpetas_DragEnter;
        }

        private void Boton_Carpeta_Click(object sender, System.EventArgs e)
        {
            if (ListBox_Carpetas.Items.Count >= 99)
            {
                // The warning does not return, so the selection dialog still opens afterwards.
                DialogoAviso("Too many folders");
            }

            var (item1, names) = DialogoSeleccionarCarpetas(ConfiguracionesActuales.ConfiguracionPrograma.UltimaCarpeta);
            var r = item1;
            var rNames = names;

            if (!r) return;

            // miramos si las carpetas incluyen subcarpeta
            var BuscaSubDirectorios = FuncionesGenerales.TransformaboolIsChecked(Form_ProcesarCarpetas_CheckBox_Subcarpetas.IsChecked);

            foreach (var item in rNames)
            {
                // primero añade los subdirectorios seleccionados
                _ = ListBox_Carpetas.Items.Add(item);

                // Only direct children are added, sorted by full path and placed right after their
                // parent. For example, selecting Cartas with children B and A gives Cartas,
                // Cartas\A, Cartas\B.
                if (BuscaSubDirectorios)
                {
                    var di = new DirectoryInfo(item);
                    // por fin la consulta Linq para los directorios
                    var nombres = di.GetDirectories()
                        .OrderBy(x => x.FullName)
                        .ToList();

                    for (var x = 0; x < nombres.Count; x++)
                    {
                        _ = ListBox_Carpetas.Items.Add(nombres[x].FullName);
                    }
                }
            }
        }

        private void HandleEsc_Delete()
        {
            // Delete removes entries only while focus is on a list item, so pressing Delete in
            // other controls leaves the list alone.
            if (Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
            {
                QuitarFicheros();
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    Close();
                    break;
                case Key.Delete:
                    HandleEsc_Delete();
                    break;
            }
        }

        private void Boton_Quitar_Click(object sender, System.EventArgs e)
        {
            QuitarFicheros();
        }

        private void QuitarFicheros()
        {
            if (ListBox_Carpetas.SelectedItems.Count > 0)
            {
                // Keeps the selection one row above the removed entry, clamped to 0. Removing
                // index 3 reselects index 2, and removing index 0 reselects index 0.
                var saveposition = ListBox_Carpetas.SelectedIndex - 1;
                if (saveposition < 0)
                {
                    saveposition = 0;
                }
                // hay que salvar los elementos seleccionados porque el selectedtium cambia

                var itemsToDelete = ListBox_Carpetas.SelectedItems;
                // itera por el array en orden descendente para no shiftear
                for (var i = ListBox_Carpetas.SelectedItems.Count - 1; i >= 0; i--)
                {
                    ListBox_Carpetas.Items.Remove(itemsToDelete[i]);
                }

                if (ListBox_Carpetas.Items.Count > 0)
                {
                    ListBox_Carpetas.SelectedIndex = saveposition;
                }

                return;
            }
            // si no hay seleccion, borrar todos

            ListBox_Carpetas.Items.Clear();
        }

        private void Boton_FlechaArriba_Click(object sender, System.EventArgs e)
        {
            if (ListBox_Carpetas.SelectedItems.Count >= 0)
            {
                // Only the item at SelectedIndex moves, so with several items selected only that
                // one is swapped.
                if (ListBox_Carpetas.SelectedIndex != -1)
                {
                    var index = ListBox_Carpetas.SelectedIndex;
                    if (index > 0)
                    {
                        // The swap stores ToString results, so the two swapped entries become
                        // strings.
                        var itemAnterior = ListBox_Carpetas.Items[index].ToString() ?? string.Empty;
                        ListBox_Carpetas.Items[index] = ListBox_Carpetas.Items[index - 1].ToString() ??
                                                        string.Empty;
                        ListBox_Carpetas.Items[index - 1] = itemAnterior;
                        ListBox_Carpetas.SelectedIndex = index - 1;
                    }
                }
            }
        }

        private void Boton_FlechaAbajo_Click(object sender, System.EventArgs e)
        {
            if (ListBox_Carpetas.SelectedItems.Count >= 0)
            {
                if (ListBox_Carpetas.SelectedIndex != -1)
                {
                    var index = ListBox_Carpetas.SelectedIndex;
                    // The last item cannot move down, and the index check keeps index + 1 in
                    // range.
                    if (index < ListBox_Carpetas.Items.Count - 1)
                    {
                        var itemAnterior = ListBox_Carpetas.Items[index].ToString() ?? string.Empty;
                        ListBox_Carpetas.Items[index] = ListBox_Carpetas.Items[index + 1].ToString() ??
                                                        string.Empty;
                        ListBox_Carpetas.Items[index + 1] = itemAnterior;
                        ListBox_Carpetas.SelectedIndex = index + 1;
                    }
                }
            }
        }

        private void ListBox_Carpetas_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data != null)
            {
                // nombre de los ficheros
                var FicherosEntrada = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                if (FicherosEntrada == null)
                {
                    return;
                }

                foreach (var FicheroAEvaluar in FicherosEntrada)
                {
                    // entramos ya en proceso, comprobamos que no hay error al cargar ya que se pueden pasar
                    // lo que queramos
                    if (EsDirectorio(FicheroAEvaluar))
                    {
                        _ = ListBox_Carpetas.Items.Add(FicheroAEvaluar);
                    }
                }
            }
        }

        private void LocalizaControles()
        {
            Title = DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_ProcesarCarpeta");

            // traducimos los controles
            var y = Parrilla.Children.Count;
            // Walks the direct visual children of Parrilla. Each Label gets its Content and each
            // Button its ToolTip from the resource keyed by the control's Name. Other control
            // types keep their XAML text.
            for (var x = 0; x < y; x++)
            {
                var dp = VisualTreeHelper.GetChild(Parrilla, x);
                switch (dp.GetType().ToString())
                {
                    case "System.Windows.Controls.Label":
                        var lbl = (Label)dp;
                        lbl.Content = DevuelveCadenaRecurso(lbl.Name);
                        break;
                    case "System.Windows.Controls.Button":
                        var boton = (Button)dp;
                        boton.ToolTip = DevuelveCadenaRecurso(boton.Name);
                        break;
                }
            }

            // Overrides the tooltip the loop gave this button with the window title's resource
            // string.
            Form_ProcesarCarpetas_Boton_Procesar.ToolTip =
                DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_ProcesarCarpeta");
        }

        private void Form_ProcesarCarpetas_CheckBox_UnPDF_Checked(object sender, RoutedEventArgs e)
        {
            // Reads the actual IsChecked value instead of assuming true.
            UnoaUnoPDF = FuncionesGenerales.TransformaboolIsChecked(Form_ProcesarCarpetas_CheckBox_UnPDF.IsChecked);
        }

        private string SeleccionaDestino()
        {
            var rDestino = string.Empty;

            // Dialogo para salvar o elegir directorio

            var pregunta = UnoaUnoPDF || EsTabletop;
            //si solo un fichero pregunta donde se salva
            if (!pregunta)
            {
                rDestino = DialogoSalvar(string.Empty, TiposFicherosSalvar.PDF);
                // miramos si la extension es .pdf
                if (rDestino != string.Empty)
                {
                    var le = rDestino.Length;
                    // Takes the last four characters, e.g. "out.pdf" gives ".pdf". The comparison
                    // ignores case, so ".PDF" is accepted too. A name shorter than four
                    // characters makes Substring throw.
                    var xResultado = rDestino.Substring(le - 4, le - (le - 4));
                    if (xResultado.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        return rDestino;
                    }
                }

                // A path that is not a PDF is answered with an error and an empty path, which
                // stops processing.
                DialogoError(rDestino + " no PDF");
                rDestino = string.Empty;
            }
            else
            {
                // DialogoSeleccionarCarpeta writes the chosen folder into rDestino through ref,
                // and rDestino stays empty if nothing is chosen.
                DialogoSeleccionarCarpeta(ref rDestino);
                if (rDestino == string.Empty)
                {
                    // An empty result is reported and returned empty, which makes the caller stop.
                    DialogoError(rDestino + " no folder");
                }
            }

            return rDestino;
        }

        private void Button_procesar_Click(object sender, System.EventArgs e)
        {
            // An empty list is reported as missing data before any destination dialog opens.
            if (ListBox_Carpetas.Items.Count <= 0)
            {
                DialogoError_FaltanDatos(this);
                return;
            }

            var rDestino = SeleccionaDestino();

            if(rDestino == string.Empty)
            {
                return;
            }

            // Set before Procesar, so the model sees the checkbox state current at click time.
            ModeloVista.RelacionUnoUno = UnoaUnoPDF;

            // Copies the entries in their on-screen order, including any arrow-button reordering,
            // with null text turned into empty strings.
            var RutasCarpetas = new string[ListBox_Carpetas.Items.Count];
            for (var x = 0; x < ListBox_Carpetas.Items.Count; x++)
            {
                RutasCarpetas[x] = ListBox_Carpetas.Items[x].ToString() ?? string.Empty;
            }

            ModeloVista.Procesar(RutasCarpetas, rDestino);

            // The window closes once Procesar returns.
            Close();
        }
    }
}
