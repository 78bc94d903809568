/*
 * Collects the settings for a book cover into a FormPortadaLibroModelo and passes them to a
 * progress window that writes the cover as a PDF. The cover has a back cover, a spine and a front
 * cover. The constructor and OnLoad set up the images, the Ctrl+C shortcut, the combo boxes and
 * the text-change handlers, in that order. After that, each edit writes a parsed value into
 * ModeloVista.Configuracion, and changes to page count or paper volume recompute the spine width
 * through the model. Images picked by dialog or dropped onto the window are shown and their paths
 * are registered by side, and CrearPDFDirecto checks the configuration before asking for a file
 * name.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Controls;
using PNPTool.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using static ClasesGlobalesPNPTool.Imagenes.ImagenesGeneral;
using static ClasesGlobalesPNPTool.Models.FormPortadaLibroModelo;
using static PNPTool.Models.Dialogos;
using static PNPTool.Models.ImagenesWPF;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.Herramientas
{
  /// <summary>
  /// Lógica de interacción para WindowPortadaLibro.xaml
  /// </summary>
  public partial class WindowPortadaLibro : Window
  {
    /// <summary>
    /// The only state of the window: every handler writes into its Configuration, and
    /// CrearPDFDirecto validates it and passes it on.
    /// </summary>
    private readonly FormPortadaLibroModelo ModeloVista;
    public WindowPortadaLibro()
    {
      ModeloVista = new FormPortadaLibroModelo();

      InitializeComponent();

      // Each of the three image boxes starts with a blank image, so it shows something until a
      // file is chosen or dropped.
      PictureBox_ContraPortada.Source = CargaImagenBlancaEnSource();
      PictureBox_Lomo.Source = CargaImagenBlancaEnSource();
      PictureBox_Portada.Source = CargaImagenBlancaEnSource();

      // Ctrl+C on this window runs CtrShortcut1, which builds the PDF the same way as the button
      // does.
      RoutedCommand ML = new RoutedCommand();
      ML.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
      CommandBindings.Add(new CommandBinding(ML, CtrShortcut1));
    }

    //Añadimos control de size
    private void RibbonSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // PART_TitleHost comes from the ribbon's template and is null until the template is applied,
      // so the margin changes only after that.
      var titleHost = (ContentPresenter)RibbonPrincipal.Template.FindName("PART_TitleHost", RibbonPrincipal);
      if (titleHost != null)
      {
        double titleHostHeight = titleHost.ActualHeight;
        // A negative top margin equal to the title host's height pulls the ribbon up over its
        // title area; for example, a height of 22 gives a top margin of -22, and the other three
        // sides stay as they were.
        RibbonPrincipal.Margin = new Thickness(RibbonPrincipal.Margin.Left, (-titleHostHeight), RibbonPrincipal.Margin.Right, RibbonPrincipal.Margin.Bottom);
      }
    }


    private void Form_Setup_libro_Combobox_Lomo_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
    {
      // Comprobamos que el control está activo
      if (sender == null) return;

      // Pasamos el valor a los datos de la ventana.
      ComboboxItemTiposLomoLibro TipoLomo = (ComboboxItemTiposLomoLibro)((ComboBox)sender).SelectedItem;

      // Stores the chosen spine side in the model before the labels are worked out from it.
      ModeloVista.Configuracion.LomoLibro = TipoLomo.Value;

      // These are resource keys, not visible text: by default the back cover label is on the left
      // and the front cover label is on the right.
      string Izquierda = "Form_PortadaLibro_ContraPortada";
      string Derecha = "Form_PortadaLibro_Portada";

      // When the spine is on the right, the two keys are swapped, so the front cover label moves
      // to the left.
      if (ModeloVista.Configuracion.LomoLibro == ConfiguracionesActuales.ConfiguracionPortadaLibro.TiposLomoLibro.Derecha)
      {
        string Temporal = Derecha; Derecha = Izquierda; Izquierda = Temporal;
      }

      Form_PortadaLibro_Label_Izquierda.Content = FuncionesGenerales.DevuelveCadenaRecurso(Izquierda);
      Form_PortadaLibro_Label_Derecha.Content = FuncionesGenerales.DevuelveCadenaRecurso(Derecha);
    }

    public void CtrShortcut1(object sender, ExecutedRoutedEventArgs e)
    {
      CrearPDFDirecto();
    }

    private void CrearPDFDirecto()
    {
      // Captura los tamaños del papel seleccionado y personalizado
      if (ControlPapel.TextBox_X.Text != string.Empty)
      {
        ModeloVista.Configuracion.TamanoPapel.X = XUnit.DevuelveValorStringAXUnit(ControlPapel.TextBox_X.Text);
      }
      else
      {
        ModeloVista.Configuracion.TamanoPapel.X = XUnit.Zero;
      }
      if (ControlPapel.TextBox_Y.Text != string.Empty)
      {
        ModeloVista.Configuracion.TamanoPapel.Y = XUnit.DevuelveValorStringAXUnit(ControlPapel.TextBox_Y.Text);
      }
      else
      {
        ModeloVista.Configuracion.TamanoPapel.Y = XUnit.Zero;
      }

      // Realizamos las comprobaciones de correcta configuración de la pantalla.
      Error HayError = ModeloVista.ComprobarConfiguracion();
      // The PDF is generated only when validation reports no error; otherwise the validation
      // message is shown and nothing is written.
      if (HayError.HayError == false)
      {

        // En este punto genera el fichero PDF
        var NombreDocumento = FuncionesGenerales.GeneraIDDocumento("Portada");

        NombreDocumento = DialogoSalvar(NombreDocumento, Dialogos.TiposFicherosSalvar.PDF);

        // An empty name from the save dialog ends the action without creating the progress window.
        if (NombreDocumento != string.Empty)
        {
          // PostInicializa_CreaPDFLibro must run before ShowDialog, because ShowDialog is modal
          // and blocks until the progress window closes.
          Window_BarraProgreso VentanaProgreso = new Window_BarraProgreso(Window_BarraProgreso.Pantallas_Llaman.Form_PortadaLibro, this);
          VentanaProgreso.PostInicializa_CreaPDFLibro(NombreDocumento, ModeloVista.Configuracion);
          VentanaProgreso.ShowDialog();
        }
      }
      else
      {
        DialogoError(HayError.Message);
      }
    }

    private void Traduce()
    {
      // Each of these headers uses its own control Name as the resource key; the thickness label
      // and the title use fixed keys instead.
      Form_Setup_GroupBox_Papel.Header = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_GroupBox_Papel.Name);
      Form_SetupLibro_GroupBox_Cubierta.Header = FuncionesGenerales.DevuelveCadenaRecurso(Form_SetupLibro_GroupBox_Cubierta.Name);
      Form_Setup_libro_Label_Lomo.Header = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_libro_Label_Lomo.Name);
      Form_Setup_LabelSangrado.Header = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_LabelSangrado.Name);

      Form_Setup_libro_Label_GrosorPapel.Header = FuncionesGenerales.DevuelveCadenaRecurso("grosor");

      Title = FuncionesGenerales.DevuelveCadenaRecurso("ShellMenuBarItem_Herramientas_HacerPortadas");
      Form_PortadaLibro_Nota.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_PortadaLibro_Nota.Name);

      // Sets the side labels in the default order, back cover left and front cover right, whatever
      // spine side is currently selected.
      Form_PortadaLibro_Label_Izquierda.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_PortadaLibro_ContraPortada");
      Form_PortadaLibro_Label_Derecha.Content = FuncionesGenerales.DevuelveCadenaRecurso("Form_PortadaLibro_Portada");
    }

    #region Set up pantalla
    private void OnLoad(object sender, RoutedEventArgs e)
    {
      // Fills the paper-size control; TextBox_X and TextBox_Y on this control are read later by
      // CrearPDFDirecto.
      ControlPapel.CargaValores(true, false);

      ControlPapel.ComboBoxTamanosPapel.SelectedIndex = 9;

      // Each combo box gets its SelectionChanged handler before SelectedIndex is set, so
      // setting the index runs the handler once and fills the model and labels with the default
      // choice.
      foreach (var Volumenes in ComboboxItemVolumenPapel.CargarVolumenesPapel())
      {
        Form_PortadaLibro_ComboBox_Volumen.Items.Add(Volumenes);
      }
      Form_PortadaLibro_ComboBox_Volumen.SelectionChanged += Form_PortadaLibro_ComboBox_Volumen_SelectedIndexChanged;
      Form_PortadaLibro_ComboBox_Volumen.SelectedIndex = 1;

      foreach (var Lomos in ComboboxItemTiposLomoLibro.CargarTiposLomoLibro())
      {
        Form_Setup_libro_Combobox_Lomo.Items.Add(Lomos);
      }
      Form_Setup_libro_Combobox_Lomo.SelectionChanged += Form_Setup_libro_Combobox_Lomo_SelectedIndexChanged;
      Form_Setup_libro_Combobox_Lomo.SelectedIndex = 0;

      // Only these two effects are offered in the combo box, and SelectedIndex 1 selects the
      // second of the items returned.
      TiposEfectos[] EfectosAportados = [TiposEfectos.Sin_Efecto, TiposEfectos.Espejo];

      foreach (var Efectos in ComboboxItemEfectosImagenes.CargarEfectosSeleccionados(EfectosAportados))
      {
        Form_PortadaLibro_ComboBox_Efectos.Items.Add(Efectos);
      }
      Form_PortadaLibro_ComboBox_Efectos.SelectionChanged += Form_PortadaLibro_ComboBox_Efectos_SelectedIndexChanged;
      Form_PortadaLibro_ComboBox_Efectos.SelectedIndex = 1;

      // Traducimos todos los textos visibles al idioma actual
      Traduce();

      // Asignamos valores al cargar el formulario
      Form_Setup_Disposicion_Sangrado.Text = "3";

      // Añadimos los evento changed que no tenemos que vincular antes.
      Form_PortadaLibro_TextBox_NumeroPaginas.TextChanged += Form_PortadaLibro_TextBox_NumeroPaginas_TextChanged;
      // The handlers are attached only after the defaults are set, so setting Sangrado to "3"
      // above does not pass through its TextChanged handler.
      Form_PortadaLibro_TextBox_Volumen.TextChanged += Form_PortadaLibro_TextBox_Volumen_TextChanged;
      Form_PortadaLibro_TextBox_Decimal_AltoPortada.TextChanged += Form_PortadaLibro_TextBox_Decimal_AltoPortada_TextChanged;
      Form_PortadaLibro_TextBox_Decimal_AnchoPortada.TextChanged += Form_PortadaLibro_TextBox_Decimal_AnchoPortada_TextChanged;
      Form_PortadaLibro_TextBox_Decimal_AnchoLomo.TextChanged += Form_PortadaLibro_TextBox_Decimal_AnchoLomo_TextChanged;
      Form_Setup_Disposicion_Sangrado.TextChanged += Form_Setup_Disposicion_Sangrado_TextChanged;
    }
    #endregion

    private void Form_PortadaLibro_ComboBox_Volumen_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
    {
      // Comprobamos que el control está activo
      if (sender == null) return;


      // Obtenemos el volumen del papel
      var ConfiguracionActiva = (ComboboxItemVolumenPapel)((ComboBox)sender).SelectedItem;

      // Turns the selected item's Value into the numeric paper volume that is shown in the text
      // box.
      double Volumen = ComboboxItemVolumenPapel.DevuelveVolumenPapel(ConfiguracionActiva.Value);

      Form_PortadaLibro_TextBox_Volumen.Text = Volumen.ToString();

      // Stores the volume directly, because during OnLoad the volume text box has no TextChanged
      // handler yet; after load, the Text assignment above also runs that handler, which stores
      // the volume again and recomputes the spine.
      ModeloVista.Configuracion.VolumenPapel = FuncionesGenerales.Convertir_ADoble(Form_PortadaLibro_TextBox_Volumen.Text);
    }

    private void Form_PortadaLibro_ComboBox_Efectos_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
    {
      // Stores the selected image effect in the configuration.
      ModeloVista.Configuracion.Efecto = ((ComboboxItemEfectosImagenes)((ComboBox)sender).SelectedItem).Value;
    }

    private void Form_PortadaLibro_TextBox_Decimal_AltoPortada_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Stores the typed height of the cover as TamanoPortada.Y; the next handler stores the width
      // as X.
      ModeloVista.Configuracion.TamanoPortada.Y = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
    }

    private void Form_PortadaLibro_TextBox_Decimal_AnchoPortada_TextChanged(object sender, TextChangedEventArgs e)
    {
      ModeloVista.Configuracion.TamanoPortada.X = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
    }

    private void Form_PortadaLibro_TextBox_Decimal_AnchoLomo_TextChanged(object sender, TextChangedEventArgs e)
    {
      // This box is also filled by ActualizaValorLomo, so computed widths reach the model here
      // too; a typed width lasts until the page count or the volume changes again.
      ModeloVista.Configuracion.Ancholomo = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
    }

    private void Form_Setup_Disposicion_Sangrado_TextChanged(object sender, TextChangedEventArgs e)
    {
      // An empty bleed field is stored as XUnit.Zero instead of being parsed.
      if (Form_Setup_Disposicion_Sangrado.Text != string.Empty)
      {
        ModeloVista.Configuracion.Sangrado = XUnit.DevuelveValorStringAXUnit(((TextBox)sender).Text);
      }
      else
      {
        ModeloVista.Configuracion.Sangrado = XUnit.Zero;
      }
    }

    private void Form_PortadaLibro_TextBox_Volumen_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (Form_PortadaLibro_TextBox_Volumen.Text != string.Empty)
      {
        ModeloVista.Configuracion.VolumenPapel = FuncionesGenerales.Convertir_ADoble(((TextBox)sender).Text);
      }
      else
      {
        // An empty volume counts as 0; the spine is recomputed either way.
        ModeloVista.Configuracion.VolumenPapel = 0;
      }
      ActualizaValorLomo();
    }

    private void Form_PortadaLibro_TextBox_NumeroPaginas_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Text that cannot be read as a number gives 0 pages, and the spine is then recomputed from
      // that count.
      ModeloVista.Configuracion.NumeroPaginas = FuncionesGenerales.Convertir_StringAInt(((TextBox)sender).Text, 0);
      ActualizaValorLomo();
    }

    private void ActualizaValorLomo()
    {
      // The model computes the spine from the page count and the paper volume. Writing the result
      // into the spine text box fires its TextChanged handler, which stores it as Ancholomo; so
      // typing a page count updates NumeroPaginas, then the spine text, then Ancholomo.
      var TamanoLomo = ModeloVista.DevuelveTamanoLomo();
      Form_PortadaLibro_TextBox_Decimal_AnchoLomo.Text = FuncionesGenerales.DevuelveValorDobleAString(TamanoLomo);
    }

    private void Form_PortadaLibro_HacerPortada_Click(object sender, RoutedEventArgs e)
    {
      CrearPDFDirecto();
    }

    private void PictureBox_Click(object sender, RoutedEventArgs e)
    {
      // One-element array that the selection dialog fills by ref; only element 0 is used
      // afterwards.
      string[] ArchivosSeleccionados = new string[1];

      if (DialogoSeleccionarFicherosImagenes(ref ArchivosSeleccionados, false) == true)
      {
        // The clicked button's Content is a Border whose Child is the target Image, and that
        // Image's Name decides which cover side the path is stored for.
        Image ImagenAyuda = (Image)((Border)((Button)sender).Content).Child;

        // The returned bitmap is shown before the error is checked, and the path is registered
        // even after a warning.
        var (bitmap, error, _) = BitmapDesdeFichero(ArchivosSeleccionados[0], false);
        ImagenAyuda.Source = bitmap;

        if (error.HayError == true)
        {
          DialogoAviso(error.Message);
        }

        AsignaRutaImagenes(ImagenAyuda.Name, ArchivosSeleccionados[0]);
      }
    }

    private void ArrastraImagen(object sender, DragEventArgs e)
    {
      // GetData gives null when the drop carries no files, and the next check handles that case.
      var Ruta = (string[])e.Data.GetData(DataFormats.FileDrop);

      // Only the first dropped file is used, and only if EsImagen accepts it.
      if (Ruta != null && Ruta.Length > 0 && EsImagen(Ruta[0]) == true)
      {
        string NombreImagen = ((Image)sender).Name;

        var (bitmap, error, _) = BitmapDesdeFichero(Ruta[0], false);

        if (error.HayError == true)
        {
          DialogoAviso(error.Message);
        }

        // Only the three named image boxes get the new source; the path is still registered for
        // any other name.
        switch (NombreImagen)
        {
          case nameof(PictureBox_ContraPortada): PictureBox_ContraPortada.Source = bitmap; break;
          case nameof(PictureBox_Lomo): PictureBox_Lomo.Source = bitmap; break;
          case nameof(PictureBox_Portada): PictureBox_Portada.Source = bitmap; break;
        }

        AsignaRutaImagenes(NombreImagen, Ruta[0]);
        // Forces a layout pass so the new image shows at once.
        UpdateLayout();
      }
    }

    /// <summary>
    /// Asignamos la ruta de la imagen al objeto correspondiente
    /// </summary>
    /// <param name="Nombre">Nombre de la imagen {nameof(PictureBox_Portada), nameof(PictureBox_ContraPortada), nameof(PictureBox_Lomo)}</param>
    /// <param name="Ruta">Ruta de la imagen</param>
    private void AsignaRutaImagenes(string Nombre, string Ruta)
    {
      RutasImagenes TipoCubierta;

      // ContraPortada maps to Izquierda and Lomo maps to Lomo; any other name, the front cover
      // included, maps to Derecha, whatever spine side is selected.
      if (Nombre == nameof(this.PictureBox_ContraPortada))
        TipoCubierta = RutasImagenes.Izquierda;
      else if (Nombre == nameof(this.PictureBox_Lomo))
        TipoCubierta = RutasImagenes.Lomo;
      else
        TipoCubierta = RutasImagenes.Derecha;

      ModeloVista.AsignaRuta(TipoCubierta, Ruta);
    }

  }
}
