/*
 * Edits advanced card-layout templates: a list of cards, each with a location, size, rotation and
 * fill colour on a chosen paper. The cards are kept in ListBox_Cartas and mirrored as rectangles
 * on Canvas_Preview. Each list entry holds a NumeroControl linking it to its rectangle, and a
 * display string that Guardar parses back into a card, so the format built by
 * InsertaElementoEnLista_Valor and the parser in ConvertirStringACarta must stay in step. Choosing
 * a template clears the editor and reloads it from its file; saving, importing and deleting
 * rebuild the combo box, which reselects a matching entry. Paper changes reported by the size
 * control rescale the existing rectangles against the previous paper size.
 */
using PNPTool.Controls;
using PNPTool.Models;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PNPTool.Ventanas_WPF.Herramientas
{
    /// <summary>
    /// Lógica de interacción para Window_PlantillasAvanzadas.xaml
    /// </summary>
    public partial class Window_PlantillasAvanzadas : Window
    {
        /// <summary>
        /// Id given to the next card's canvas rectangle; it grows with every card added and returns
        /// to 0 only in LimpiaListBox and OnLoad, so removing single cards does not bring ids back
        /// down.
        /// </summary>
        private int NumeroControlesAnadidos = 0;
        /// <summary>
        /// Last scale applied to the rectangles: previous paper size divided by the new one, per
        /// axis.
        /// </summary>
        private PuntoXYDoble ValorZoom;
        /// <summary>
        /// Paper size in millimetres at the last change; HayCambioPapel divides it by the new size
        /// and then overwrites it, so each change scales relative to the one before.
        /// </summary>
        private PuntoXYDoble ValorPapelAnterior;
        /// <summary>
        /// A card whose colour string equals exactly this text gets a random fill instead of white.
        /// </summary>
        private readonly string ColorBlancoHex = "#FFFFFF";

        public Window_PlantillasAvanzadas()
        {
            InitializeComponent();

            // Carga Configuracion Inicial
            ComboBox_Orientacion.Items.Add("0");
            // The orientation entries are the strings "0" and "90"; BotonAnadir parses the
            // selected one with int.Parse into the card rotation.
            ComboBox_Orientacion.Items.Add("90");
            ComboBox_Orientacion.SelectedIndex = 0;

            Control_TamanosPapel_Local.CargaValores(false, true);

            // The target is "Nuevo" with an empty value, so unless a stored entry has exactly that
            // text and value, index 0 is selected and the editor starts empty.
            CargaComboBox(FuncionesGenerales.DevuelveCadenaRecurso("Nuevo"), string.Empty);

            // Keys
            this.PreviewKeyDown += new KeyEventHandler(this.HandleEspacio);

            // Inicio Zoom
            ValorZoom = new PuntoXYDoble(1, 1);
            // OnLoad replaces both values before the paper-change handler is attached.
            ValorPapelAnterior = new PuntoXYDoble();
        }

        /// <summary>
        /// The preview canvas keeps a fixed 210 × 297 size (swapped for landscape), so a larger
        /// paper must shrink the rectangles: each one's size and position are multiplied by old
        /// size / new size. For example, going from 210 × 297 to 297 × 420 gives about 0.707 on
        /// both axes, so a rectangle 63 wide at left 21 becomes about 44.5 wide at left about 14.8.
        /// </summary>
        private void HayCambioPapel(Papel PapelEntrada)
        {
            ValorZoom.X = ValorPapelAnterior.X / PapelEntrada.Tamano.X.Millimeter;
            ValorZoom.Y = ValorPapelAnterior.Y / PapelEntrada.Tamano.Y.Millimeter;

            int TamanoX = 210;
            int TamanoY = 297;
            // Landscape swaps the canvas to 297 wide by 210 high; the paper's own Tamano is not
            // used for the canvas size.
            if (PapelEntrada.Horizontal == true)
            {
                int aux = TamanoX;
                TamanoX = TamanoY;
                TamanoY = aux;
            }

            // The window is the canvas width plus 480, e.g. 690 in portrait and 777 in landscape,
            // and the preview column is 10 wider than the canvas.
            this.Width = TamanoX + 480;
            Borde_Canvas.Width = Canvas_Preview.Width = TamanoX;
            Canvas_Preview.Height = Borde_Canvas.Height = TamanoY;

            Columna_Preview.Width = new GridLength((double)TamanoX + 10);

            // Only Rectangle children are rescaled; any other canvas child keeps its size and
            // place.
            foreach (var ChildInterno in Canvas_Preview.Children)
            {
                var BuscaRectangulo = ChildInterno as Rectangle;
                if (BuscaRectangulo != null)
                {
                    BuscaRectangulo.Width *= ValorZoom.X;
                    BuscaRectangulo.Height *= ValorZoom.Y;

                    Canvas.SetTop(BuscaRectangulo, (double)Canvas.GetTop(BuscaRectangulo) * ValorZoom.Y);
                    Canvas.SetLeft(BuscaRectangulo, (double)Canvas.GetLeft(BuscaRectangulo) * ValorZoom.X);
                }
            }

            // Stored after rescaling so the next change is measured against this paper.
            ValorPapelAnterior.X = PapelEntrada.Tamano.X.Millimeter;
            ValorPapelAnterior.Y = PapelEntrada.Tamano.Y.Millimeter;
        }

        /// <summary>
        /// Insertamos el listado de plantillas avanzadas
        /// </summary>
        private void CargaComboBox(string texto, string Valor)
        {
            // The handler is detached while the items are rebuilt so clearing and refilling do not
            // load templates midway. It is attached again before SelectedIndex is set, and because
            // Clear leaves no selection, that assignment always raises SelectionChanged and loads
            // or clears the editor.
            ComboBox_Listado_Plantillas.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(ComboBox_Listado_Plantillas_SelectionChanged);
            ComboBox_Listado_Plantillas.Items.Clear();

            // Index 0 is always the "Nuevo" entry, which the other handlers treat as an unsaved
            // template; stored entries start at index 1.
            ComboBox_Listado_Plantillas.Items.Add(FuncionesGenerales.DevuelveCadenaRecurso("Nuevo"));

            // The entry is matched on both Text and Value; with no match the index stays 0, and
            // with several matches the last wins. A match at array position 2 selects combo index
            // 3 because "Nuevo" comes first.
            int index = 0;
            ComboboxItem_StringString[] ListadoIntercambiable = ComboboxItemSubGrupoConfiguracion.DevuelveListadoAvanzados_SS();
            for (int x = 0; x < ListadoIntercambiable.Length; x++)
            {
                if (ListadoIntercambiable[x].Text == texto && ListadoIntercambiable[x].Value == Valor)
                {
                    index = x + 1;
                }
                ComboBox_Listado_Plantillas.Items.Add(ListadoIntercambiable[x]);
            }
            ComboBox_Listado_Plantillas.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ComboBox_Listado_Plantillas_SelectionChanged);
            ComboBox_Listado_Plantillas.SelectedIndex = index;
        }

        private void TextBox_Ubicacion_Carta_X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Warns while typing whenever location X plus card width exceeds the paper width; the
            // typed value is neither blocked nor changed.
            if ((XUnit.DevuelveValorStringAXUnit(TextBox_Ubicacion_Carta_X.Text) + XUnit.DevuelveValorStringAXUnit(TextBox_Tamano_Carta_X.Text)) > Control_TamanosPapel_Local.Papel.Tamano.X)
            {
                PNPTool.Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Error") + " X  > " + FuncionesGenerales.DevuelveCadenaRecurso("Papel") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano"));
            }
        }

        private void TextBox_Ubicacion_Carta_Y_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same warning for the Y axis, against the paper height.
            if ((XUnit.DevuelveValorStringAXUnit(TextBox_Ubicacion_Carta_Y.Text) + XUnit.DevuelveValorStringAXUnit(TextBox_Tamano_Carta_Y.Text)) > Control_TamanosPapel_Local.Papel.Tamano.Y)
            {
                PNPTool.Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("Error") + " Y  > " + FuncionesGenerales.DevuelveCadenaRecurso("Papel") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano"));
            }
        }

        /// <summary>
        /// Clears the list, canvas and name first so nothing from the previous template remains,
        /// then stops for "Nuevo". Otherwise the entry's Value is a file name appended to the
        /// advanced-styles folder, and the file's name, bleed, paper and cards are copied into the
        /// form.
        /// </summary>
        private void ComboBox_Listado_Plantillas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Limpiamos el ListBox;
            LimpiaListBox();

            // Limpiamos los datos;
            TextBox_Nombre.Text = string.Empty;

            //Comprobamos si somos "Nuevo"
            if (ComboBox_Listado_Plantillas.SelectedIndex == 0)
            {
                return;
            }

            // Cargamos los datos
            PlantillaAvanzada CapaPlantilla = new PlantillaAvanzada();
            FicherosXML.AbrirPlantillaAvanzada(ConfiguracionPrograma.RutaArchivosEstilosAvanzados + ((ComboboxItem_StringString)ComboBox_Listado_Plantillas.SelectedItem).Value, ref CapaPlantilla);

            TextBox_Nombre.Text = CapaPlantilla.Nombre;
            Form_Setup_Disposicion_Sangrado.Text = CapaPlantilla.Sangrado.DevuelveValorXUnitAString();
            // Paper is applied before the cards are inserted because ComprobarValidez checks each
            // card against Control_TamanosPapel_Local.Papel.
            Control_TamanosPapel_Local.CargaConfiguracion(CapaPlantilla.Papel);
            // Cards are added in file order, so the "#n" labels follow the order stored in the
            // template.
            for (int x = 0; x < CapaPlantilla.ListadoCartas.Length; x++)
            {
                InsertaElementoEnLista(CapaPlantilla.ListadoCartas[x]);
            }
        }

        /// <summary>
        /// Builds "&lt;Ubicacion&gt; (X:px Y:py) - &lt;Tamano&gt; (X:tx Y:ty) º:rot", where the two
        /// words are resource strings. ConvertirStringACarta reads the values back by splitting on
        /// spaces, so neither the resource texts nor the unit strings may contain spaces, and this
        /// layout cannot change unless the parser changes with it.
        /// </summary>
        private static string InsertaElementoEnLista_Valor(PlantillaAvanzadaCarta PlantillaEntrada)
        {
            // Controlamos los valores
            string PuntoX = PlantillaEntrada.Ubicacion.X.DevuelveValorXUnitAString();
            string PuntoY = PlantillaEntrada.Ubicacion.Y.DevuelveValorXUnitAString();

            string TamanoX = PlantillaEntrada.Tamano.X.DevuelveValorXUnitAString();
            string TamanoY = PlantillaEntrada.Tamano.Y.DevuelveValorXUnitAString();

            string Rotacion = PlantillaEntrada.Rotacion.ToString();

            return FuncionesGenerales.DevuelveCadenaRecurso("Ubicacion") + " (X:" + PuntoX + " Y:" + PuntoY + ") - " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " (X:" + TamanoX + " Y:" + TamanoY + ") º:" + Rotacion;
        }

        private SolidColorBrush InsertaElementoEnLista_Brocha(string scolor)
        {
            // Exactly "#FFFFFF" yields a random opaque colour with each channel from 0 to 254,
            // since Random.Next excludes its upper bound; a brush's ToString gives the #AARRGGBB
            // form, so once saved the random colour is kept.
            if (scolor == ColorBlancoHex) /*Verificar si es Blanco Aleatorio*/
            {
                Random random = new Random();
                byte r = Convert.ToByte(random.Next(0, 255));
                byte g = Convert.ToByte(random.Next(0, 255));
                byte b = Convert.ToByte(random.Next(0, 255));

                return new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, r, g, b));
            }
            else
            {
                // Any other string goes through BrushConverter, and a null result falls back to
                // red.
                return (SolidColorBrush)new BrushConverter().ConvertFrom(scolor) ?? new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("Red"));
            }
        }

        /// <summary>
        /// Adds one card to both views. The list entry and the canvas rectangle share the current
        /// NumeroControlesAnadidos, which is how Quitar and LimpiaListBox find the rectangle to
        /// remove. The label is one more than the item count, e.g. "#4" when three cards are
        /// listed, and a card that overflows the paper is still added because ComprobarValidez only
        /// warns.
        /// </summary>
        private void InsertaElementoEnLista(PlantillaAvanzadaCarta PlantillaEntrada)
        {
            string Valor = InsertaElementoEnLista_Valor(PlantillaEntrada);
            var Color = InsertaElementoEnLista_Brocha(PlantillaEntrada.Color);

            ObjetoLista NuevoObjeto = new ObjetoLista()
            {
                Orden = "#" + (ListBox_Cartas.Items.Count + 1).ToString(),
                Value = Valor,
                Relleno = Color,
                NumeroControl = NumeroControlesAnadidos
            };

            _ = ListBox_Cartas.Items.Add(NuevoObjeto);
            // The canvas call takes the size first, then the Y location before the X location.
            Canvas_Preview.PintaRectangulo(PlantillaEntrada.Tamano.X.Millimeter, PlantillaEntrada.Tamano.Y.Millimeter, PlantillaEntrada.Ubicacion.Y.Millimeter, PlantillaEntrada.Ubicacion.X.Millimeter, Color, NumeroControlesAnadidos);

            NumeroControlesAnadidos++;
            ComprobarValidez(PlantillaEntrada);
        }

        /// <summary>
        /// Joins the X and Y overflow messages into one text, with a line break when both apply,
        /// and shows a single warning; the card is never rejected. Example: paper width 210,
        /// location X 160 and size X 63 gives 223 &gt; 210 and an X message.
        /// </summary>
        private void ComprobarValidez(PlantillaAvanzadaCarta CartaEntrada)
        {
            Error ErrorInterno = new Error();
            var Texto = FuncionesGenerales.DevuelveCadenaRecurso("Ubicacion") + " + " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " > " + FuncionesGenerales.DevuelveCadenaRecurso("Papel") + " " + FuncionesGenerales.DevuelveCadenaRecurso("Tamano");

            if (CartaEntrada.Ubicacion.X + CartaEntrada.Tamano.X > Control_TamanosPapel_Local.Papel.Tamano.X)
            {
                ErrorInterno.HayError = true;
                ErrorInterno.Message = FuncionesGenerales.DevuelveCadenaRecurso("Error") + " X " + Texto;
            }
            if (CartaEntrada.Ubicacion.Y + CartaEntrada.Tamano.Y > Control_TamanosPapel_Local.Papel.Tamano.Y)
            {
                if (ErrorInterno.HayError == true)
                {
                    ErrorInterno.Message += System.Environment.NewLine;
                }
                ErrorInterno.HayError = true;
                ErrorInterno.Message += FuncionesGenerales.DevuelveCadenaRecurso("Error") + " Y " + Texto;
            }

            if (ErrorInterno.HayError)
            {
                PNPTool.Models.Dialogos.DialogoAviso(ErrorInterno.Message);
            }
        }

        private void BotonAnadir_Click(object sender, RoutedEventArgs e)
        {
            // All four location and size boxes must be non-empty. The rotation comes from the
            // orientation combo, so it is 0 or 90, and Color is not set, leaving whatever default
            // PlantillaAvanzadaCarta has.
            if (TextBox_Ubicacion_Carta_X.Text == string.Empty || TextBox_Ubicacion_Carta_Y.Text == string.Empty || TextBox_Tamano_Carta_X.Text == string.Empty || TextBox_Tamano_Carta_Y.Text == string.Empty)
            {
                PNPTool.Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"));
                return;
            }

            PlantillaAvanzadaCarta NuevaCarta = new PlantillaAvanzadaCarta()
            {
                Ubicacion = new PuntoXUnit()
                {
                    X = XUnit.DevuelveValorStringAXUnit(TextBox_Ubicacion_Carta_X.Text),
                    Y = XUnit.DevuelveValorStringAXUnit(TextBox_Ubicacion_Carta_Y.Text)
                },
                Tamano = new PuntoXUnit()
                {
                    X = XUnit.DevuelveValorStringAXUnit(TextBox_Tamano_Carta_X.Text),
                    Y = XUnit.DevuelveValorStringAXUnit(TextBox_Tamano_Carta_Y.Text)
                },
                Rotacion = int.Parse(ComboBox_Orientacion.SelectedValue.ToString())
            };

            InsertaElementoEnLista(NuevaCarta);
        }

        /// <summary>
        /// Reacts only to Space. It removes the selected cards when a list item has keyboard
        /// focus.
        /// </summary>
        private void HandleEspacio(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
            {
                return;
            }

            // The comparison is on the exact type, so only a focused ListBoxItem itself counts;
            // e.Handled is left unset, so the key still reaches the focused element.
            if (Keyboard.FocusedElement.GetType() == typeof(ListBoxItem))
            {
                Quitar();
                return;
            }
        }

        private void BotonQuitar_Click(object sender, RoutedEventArgs e)
        {
            Quitar();
        }

        private void Boton_Borrar_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens for "Nuevo"; any answer other than Yes, including Cancel, keeps the
            // file. After deleting, the rebuilt combo selects index 0 and the list, canvas and
            // name are emptied.
            if (ComboBox_Listado_Plantillas.SelectedIndex == 0)
            {
                return;
            }

            if (PNPTool.Models.Dialogos.DialogoSinoCancelar(FuncionesGenerales.DevuelveCadenaRecurso("Confirmar_Borrado")) != MessageBoxResult.Yes)
            {
                return;
            }

            var ListadoValue = ((ComboboxItem_StringString)ComboBox_Listado_Plantillas.SelectedItem).Value;
            _ = FuncionesGenerales.BorrarFichero(ConfiguracionPrograma.RutaArchivosEstilosAvanzados + ListadoValue);
            CargaComboBox(FuncionesGenerales.DevuelveCadenaRecurso("Nuevo"), string.Empty);

            LimpiaListBox();
            TextBox_Nombre.Text = string.Empty;
        }

        /// <summary>
        /// Limpiamos el listbox
        /// </summary>
        private void LimpiaListBox()
        {
            // The counter restarts because every rectangle is removed here. The items are copied
            // to a list first, since removing from Items while enumerating it would throw.
            NumeroControlesAnadidos = 0;

            var ListadoActualaLimpiar = ListBox_Cartas.Items.OfType<ObjetoLista>().ToList();
            foreach (ObjetoLista Element in ListadoActualaLimpiar)
            {
                Canvas_Preview.QuitaRectangulo(Element.NumeroControl);
                ListBox_Cartas.Items.Remove(Element);
            }
        }

        private void Quitar()
        {
            // The selection is copied first because each removal changes SelectedItems; every
            // removed entry also deletes the rectangle with its NumeroControl.
            var ListBoxSeleccionados = ListBox_Cartas.SelectedItems.OfType<ObjetoLista>().ToList();
            foreach (ObjetoLista Item in ListBoxSeleccionados)
            {
                Canvas_Preview.QuitaRectangulo(Item.NumeroControl);

                ListBox_Cartas.Items.Remove(Item);
            }

            // The remaining entries are relabelled "#1", "#2"… in list order, so removing "#2" of
            // three turns "#3" into "#2". ObjetoLista raises no change notification, so the list
            // is cleared and refilled with the same objects to show the new labels.
            ObjetoLista[] ListadoActual = new ObjetoLista[ListBox_Cartas.Items.Count];
            for (int x = 0; x < ListBox_Cartas.Items.Count; x++)
            {
                ListadoActual[x] = (ObjetoLista)ListBox_Cartas.Items[x];
                ((ObjetoLista)ListBox_Cartas.Items[x]).Orden = "#" + (x + 1).ToString();
            }

            ListBox_Cartas.Items.Clear();
            for (int x = 0; x < ListadoActual.Length; x++)
            {
                _ = ListBox_Cartas.Items.Add(ListadoActual[x]);
            }
        }

        private void Boton_Importar_Click(object sender, RoutedEventArgs e)
        {
            string[] RutaGuardado = Array.Empty<string>();

            // The filter is built from ".pnpa" without its dot, giving "pnpa file|*.pnpa;*.pnpa".
            // When the dialog returns false nothing changes, and only the first path is read.
            if (!Models.Dialogos.DialogoSeleccionarFicherosGenerales("Advanced template pnp tool", ".pnpa", "pnpa file|*." + ".pnpa".Substring(1, ".pnpa".Length - 1) + ";*." + ".pnpa".Substring(1, ".pnpa".Length - 1), ref RutaGuardado, false))
            {
                return;
            }

            // The path is cleared before saving so the imported template is stored as its own
            // entry.
            PlantillaAvanzada PlantillaAvanzadaLocal = new PlantillaAvanzada();
            _ = FicherosXML.AbrirPlantillaAvanzada(RutaGuardado[0], ref PlantillaAvanzadaLocal);
            PlantillaAvanzadaLocal.Ruta = string.Empty;

            PlantillaAvanzadaLocal.GuardaPlantilla();
            // The combo is rebuilt with the name and the Ruta the template holds after
            // GuardaPlantilla; a matching entry is selected and reloaded, otherwise "Nuevo" is
            // selected.
            CargaComboBox(PlantillaAvanzadaLocal.Nombre, PlantillaAvanzadaLocal.Ruta);
        }

        private void Boton_Exportar_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 ("Nuevo") and -1 (no selection) are skipped; the full path, folder plus
            // entry Value, goes to FuncionesGenerales.EjecutaArchivo.
            if (ComboBox_Listado_Plantillas.SelectedIndex <= 0)
            {
                return;
            }

            FuncionesGenerales.EjecutaArchivo(ConfiguracionPrograma.RutaArchivosEstilosAvanzados + ((ComboboxItem_StringString)ComboBox_Listado_Plantillas.SelectedItem).Value);
        }

        /// <summary>
        /// Inverse of InsertaElementoEnLista_Valor, reading tokens by position after splitting on
        /// spaces: 1 "(X:px", 2 "Y:py)", 5 "(X:tx", 6 "Y:ty)", 7 "º:rot". Substring(3, n-3) drops
        /// "(X:", Substring(2, n-3) drops "Y:" and the bracket, Substring(2, n-2) drops "º:".
        /// Example: "(X:10" gives "10", "Y:20)" gives "20". The colour passes through unchanged.
        /// </summary>
        private static PlantillaAvanzadaCarta ConvertirStringACarta(string StringEntrada, string ColorEntrada)
        {
            PlantillaAvanzadaCarta Nuevo = new PlantillaAvanzadaCarta()
            {
                Ubicacion = new PuntoXUnit()
                {
                    X = XUnit.DevuelveValorStringAXUnit(StringEntrada.Split(' ')[1].Substring(3, StringEntrada.Split(' ')[1].Length - 3)),
                    Y = XUnit.DevuelveValorStringAXUnit(StringEntrada.Split(' ')[2].Substring(2, StringEntrada.Split(' ')[2].Length - 3))
                },
                Tamano = new PuntoXUnit()
                {
                    X = XUnit.DevuelveValorStringAXUnit(StringEntrada.Split(' ')[5].Substring(3, StringEntrada.Split(' ')[5].Length - 3)),
                    Y = XUnit.DevuelveValorStringAXUnit(StringEntrada.Split(' ')[6].Substring(2, StringEntrada.Split(' ')[6].Length - 3))
                },
                Rotacion = Convert.ToInt32(StringEntrada.Split(' ')[7].Substring(2, StringEntrada.Split(' ')[7].Length - 2)),
                Color = ColorEntrada
            };

            return Nuevo;
        }

        /// <summary>
        /// Builds a template holding only a name, the current name plus "_Clone", and no Ruta;
        /// Guardar fills bleed, paper and cards from the form. With an empty name box the name is
        /// just "_Clone".
        /// </summary>
        private void Boton_Clonar_Click(object sender, RoutedEventArgs e)
        {
            PlantillaAvanzada PlantillaAvanzadaLocal = new PlantillaAvanzada()
            {
                Nombre = TextBox_Nombre.Text + "_Clone"
            };

            Guardar(PlantillaAvanzadaLocal);
        }

        private void Boton_Guardar_Click(object sender, RoutedEventArgs e)
        {
            // Comprobamos si es nueva y no tiene nombre
            if (ComboBox_Listado_Plantillas.SelectedIndex == 0 && TextBox_Nombre.Text == string.Empty)
            {
                Models.Dialogos.DialogoError_FaltanDatos(this);
                return;
            }

            PlantillaAvanzada PlantillaAvanzadaLocal = new PlantillaAvanzada();
            if (ComboBox_Listado_Plantillas.SelectedIndex == 0)
            {
                PlantillaAvanzadaLocal.Nombre = TextBox_Nombre.Text;
            }
            else
            {
                PlantillaAvanzadaLocal.Nombre = TextBox_Nombre.Text != string.Empty ? TextBox_Nombre.Text : ((ComboboxItem_StringString)ComboBox_Listado_Plantillas.SelectedItem).Text;
                PlantillaAvanzadaLocal.Ruta = ((ComboboxItem_StringString)ComboBox_Listado_Plantillas.SelectedItem).Value;
            }

            Guardar(PlantillaAvanzadaLocal);
        }

        private void Guardar(PlantillaAvanzada PlantillaAvanzadaLocal)
        {
            // Control de datos necesarios
            if (ListBox_Cartas.Items.Count <= 0 && PlantillaAvanzadaLocal.ListadoCartas.Length == 0)
            {
                PNPTool.Models.Dialogos.DialogoAviso(FuncionesGenerales.DevuelveCadenaRecurso("faltan_datos"));
                return;
            }

            var ListadoActual = ListBox_Cartas.Items.OfType<ObjetoLista>().ToList();

            // Bleed and paper always come from the form, even for cloned templates.
            PlantillaAvanzadaLocal.Sangrado = XUnit.DevuelveValorStringAXUnit(Form_Setup_Disposicion_Sangrado.Text);
            PlantillaAvanzadaLocal.Papel.Copiar(Control_TamanosPapel_Local.Papel);
            foreach (ObjetoLista Element in ListadoActual)
            {
                // Each card is rebuilt by parsing its list text, and its colour is the brush's
                // ToString, an #AARRGGBB string. Cards are added in list order, the order the
                // arrow buttons change, and each overflowing card shows its own warning without
                // stopping the save.
                PlantillaAvanzadaCarta PlantillaAvanzadaCartaLocal = ConvertirStringACarta(Element.Value, Element.Relleno.ToString());
                PlantillaAvanzadaLocal.AnadirCarta(PlantillaAvanzadaCartaLocal);
                ComprobarValidez(PlantillaAvanzadaCartaLocal);
            }
            PlantillaAvanzadaLocal.GuardaPlantilla();

            // Rebuilding the combo raises SelectionChanged, so when an entry matches the saved
            // name and Ruta the form reloads from the file just written; without a match it falls
            // back to "Nuevo" and is cleared.
            CargaComboBox(PlantillaAvanzadaLocal.Nombre, PlantillaAvanzadaLocal.Ruta);
        }

        /// <summary>
        /// Swaps the first selected card with the one above while the "#n" labels stay with their
        /// positions. Selecting "#3" moves that card to index 1 labelled "#2", and the former "#2"
        /// card becomes "#3" at index 2. Assigning into Items replaces the entries so the list
        /// shows the new labels, and the selection follows the moved card. The canvas is untouched,
        /// as order only affects the saved card sequence.
        /// </summary>
        private void Boton_FlechaArriba_Click(object sender, RoutedEventArgs e)
        {
            if (ListBox_Cartas.SelectedItems.Count < 0 || ListBox_Cartas.SelectedIndex == -1)
            {
                return;
            }

            var posActual = ListBox_Cartas.SelectedIndex;
            if (posActual == 0)
            {
                return;
            }

            ObjetoLista objeto = (ObjetoLista)ListBox_Cartas.Items[posActual];
            ObjetoLista objetoAnterior = (ObjetoLista)ListBox_Cartas.Items[posActual - 1];

            var Actual = new string(objeto.Orden.AsSpan());
            var Anterior = new string(objetoAnterior.Orden.AsSpan());

            var ObjetoAux = objetoAnterior;
            objetoAnterior = objeto;
            objeto = ObjetoAux;

            objetoAnterior.Orden = Anterior;
            objeto.Orden = Actual;

            ListBox_Cartas.Items[posActual] = objeto;
            ListBox_Cartas.Items[posActual - 1] = objetoAnterior;
            ListBox_Cartas.SelectedIndex = posActual - 1;
        }

        /// <summary>
        /// Mirror of the up button: the last item cannot move, and the moved card takes the lower
        /// position's label, e.g. "#1" at index 0 becomes "#2" at index 1.
        /// </summary>
        private void Boton_FlechaAbajo_Click(object sender, RoutedEventArgs e)
        {
            if (ListBox_Cartas.SelectedItems.Count < 0 || ListBox_Cartas.SelectedIndex == -1)
            {
                return;
            }

            int posActual = ListBox_Cartas.SelectedIndex;
            if (posActual >= ListBox_Cartas.Items.Count - 1)
            {
                return;
            }

            ObjetoLista objeto = (ObjetoLista)ListBox_Cartas.Items[posActual];
            ObjetoLista objetoPosterior = (ObjetoLista)ListBox_Cartas.Items[posActual + 1];

            var Actual = new string(objeto.Orden.AsSpan());
            var Posterior = new string(objetoPosterior.Orden.AsSpan());

            var Aux = objetoPosterior;
            objetoPosterior = objeto;
            objeto = Aux;

            objetoPosterior.Orden = Posterior;
            objeto.Orden = Actual;

            ListBox_Cartas.Items[posActual] = objeto;
            ListBox_Cartas.Items[posActual + 1] = objetoPosterior;
            ListBox_Cartas.SelectedIndex = posActual + 1;
        }

        /// <summary>
        /// One list row: Relleno is the fill shared with its canvas rectangle and written back as
        /// the saved colour, Value is the text Guardar parses into a card, Orden is the "#n" label,
        /// and NumeroControl is the id of its rectangle.
        /// </summary>
        public class ObjetoLista
        {
            public SolidColorBrush Relleno {  get; set; }

            public string Value { get; set; }

            public string Orden { get; set; }

            public int NumeroControl { get; set; }

            public ObjetoLista()
            {
                Orden = string.Empty;
                Relleno = new SolidColorBrush();
                Value = string.Empty;
                NumeroControl = 0;
            }
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            /* Rotulos */
            Form_Setup_LabelSangrado.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSangrado.Name);

            Label_Nombre.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_Setup_Label_Subgrupo");
            Boton_Guardar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuItem_File_Guardar");

            Label_Location_X.Content = FuncionesGenerales.DevuelveCadenaRecurso("Ubicacion") + "X:";
            Label_Location_Y.Content = FuncionesGenerales.DevuelveCadenaRecurso("Ubicacion") + " Y:";
            Label_Tamano_X.Content = FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " X:";
            Label_Tamano_Y.Content = FuncionesGenerales.DevuelveCadenaRecurso("Tamano") + " Y:";
            Label_Rotacion.Content = FuncionesGenerales.DevuelveCadenaRecurso("Rotacion");

            Boton_quitar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_UnirPDF_Boton_quitar");
            Boton_Anadir.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Añadir");
            Boton_Borrar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Form_Principal_Boton_Eliminar");

            Title = FuncionesGenerales.DevuelveCadenaRecurso("Window_PlantillasAvanzadas");

            Boton_Exportar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Exportar");
            Boton_Importar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Importar");

            Boton_Clonar.ToolTip = FuncionesGenerales.DevuelveCadenaRecurso("Clonar");

            // The counter and zoom are reset, and 210 × 297, the portrait canvas size used in
            // HayCambioPapel, becomes the previous paper. The paper-change handler is attached
            // only afterwards, so the first notification scales from that size.
            NumeroControlesAnadidos = 0;
            ValorZoom = new PuntoXYDoble(1, 1);
            ValorPapelAnterior = new PuntoXYDoble(210, 297);

            Control_TamanosPapel_Local.NotificaCambiosPapel += HayCambioPapel;
        }
    }
}
