/*
 * Lets the user pick a project group and, for most groups, a subgroup, and reports each resulting
 * choice through the NotificaCambioTipoProyecto callback. Choosing a group rebuilds the subgroup
 * list and selects its first entry automatically. Choosing a subgroup resolves a default style
 * file path, reads the project type from that file and passes the path together with
 * GrupoProyectoLocal to the callback. The group and subgroup handlers are detached and reattached
 * around selections made in code, so loading a project or switching to Personalizado does not
 * rerun them. Each detach is paired with a reattach so that every handler stays subscribed exactly
 * once.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;

using PNPTool.Models;

namespace PNPTool.Controls;

/// <summary>
/// Lógica de interacción para Control_SelectorProyecto.xaml
/// </summary>
public partial class Control_SelectorProyecto : UserControl
{
    /// <summary>
    /// Path of the last style file resolved from a subgroup; empty until one is chosen, and left
    /// unchanged when an IMPOSICIONES or REGRUPACIONES subgroup is picked.
    /// </summary>
    public string RutaFicheroXML { get; private set; }
    /// <summary>
    /// Receives the style path, empty when there is none, and the group state after a change; it is
    /// null while CargaConfiguracion selects the loaded group.
    /// </summary>
    public Action<string, GrupoProyecto>? NotificaCambioTipoProyecto { get; set; }
    private GrupoProyecto GrupoProyectoLocal;

    public Control_SelectorProyecto()
    {
        InitializeComponent();

        GrupoProyectoLocal = new();
        RutaFicheroXML = string.Empty;

        CargaComboBox();
    }

    private void HayCambioTipoProyecto(string RutaFicheroXML)
    {
        NotificaCambioTipoProyecto?.Invoke(RutaFicheroXML, GrupoProyectoLocal);
    }

    /// <summary>
    /// Pasado un valor de TiposGenerales.GruposConfiguracion, encuentra la posicion en el array de combobox de Grupo
    /// </summary>
    /// <param name="PosicionEntrada"></param>
    /// <returns></returns>
    private int EncuentraIndiceGrupo(TiposGenerales.GruposConfiguracion PosicionEntrada)
    {
        // Linear search over the group items: with three items where the second matches it returns
        // 1, and with no match the loop ends with sx equal to the item count, 3.
        int sx = 0;
        bool bSeguir = false;
        do
        {
            if (((ComboboxItemGrupoConfiguracion)Form_Setup_ComboBox_Grupo.Items[sx]).Value == PosicionEntrada)
            {
                bSeguir = true;
            }
            else
            {
                sx++;
            }
        }
        while (!bSeguir && sx < Form_Setup_ComboBox_Grupo.Items.Count);
        return sx;
    }

    /// <summary>
    /// Carga la configuracion del control
    /// </summary>
    /// <param name="GrupoProyectoEntrada"></param>
    public void CargaConfiguracion(GrupoProyecto GrupoProyectoEntrada)
    {
        GrupoProyectoLocal.Copiar(GrupoProyectoEntrada);

        //Obtengo el indice del subgrupo que había en su combobox
        int indiceSubgrupo = GrupoProyectoEntrada.IndiceComboSubgrupo;
        //Cargo el combobox de grupo
        // Al cargar un proyecto no se avisa: el estilo por defecto del grupo no debe pisar su
        // configuración, y el grupo vuelve a ser el del proyecto.
        var Notifica = NotificaCambioTipoProyecto;
        NotificaCambioTipoProyecto = null;
        Form_Setup_ComboBox_Grupo.SelectedIndex = FuncionesGenerales_Programa.EncuentraIndiceCombobox(GrupoProyectoLocal.IndiceComboGrupo, Form_Setup_ComboBox_Grupo);
        NotificaCambioTipoProyecto = Notifica;
        // Copied again because the group handler, run by the selection above, may have changed the
        // project type and subgroup index in GrupoProyectoLocal.
        GrupoProyectoLocal.Copiar(GrupoProyectoEntrada);

        // The loaded subgroup index is set with the handler detached, so no style file is read and
        // no notification is sent for it.
        Form_Setup_ComboBox_Subgrupo.SelectionChanged -= Form_Setup_ComboBox_Subgrupo_SelectionChanged;
        Form_Setup_ComboBox_Subgrupo.SelectedIndex = indiceSubgrupo;
        Form_Setup_ComboBox_Subgrupo.SelectionChanged += Form_Setup_ComboBox_Subgrupo_SelectionChanged;
    }

    public void CambiaIndiceSubgrpo(string Fichero)
    {
        // Only the file name is compared, so a full path and a bare name select the same subgroup;
        // setting SelectedIndex runs the subgroup handler when it is subscribed and the index
        // changes.
        Fichero = Path.GetFileName(Fichero);
        Form_Setup_ComboBox_Subgrupo.SelectedIndex = ComboboxItemSubGrupoConfiguracion.DevuelveIndiceSeleccion(Form_Setup_ComboBox_Subgrupo.Items, Fichero);
    }

    private void CargaComboBox()
    {
        ComboboxItemGrupoConfiguracion[] Caras = ComboboxItemGrupoConfiguracion.CargarTiposConfiguracion();
        foreach (var indice in Caras)
        {
            Form_Setup_ComboBox_Grupo.Items.Add(indice);
        }
    }

    /// <summary>
    /// Cambia el tipo de proyecto a personalizado
    /// </summary>
    public void CambiaPersonalizado()
    {
        // Both handlers are detached so that selecting Personalizado and clearing the subgroups
        // runs neither; the single notification at the end covers the whole change.
        Form_Setup_ComboBox_Grupo.SelectionChanged -= Form_Setup_ComboBox_Grupo_SelectionChanged;
        Form_Setup_ComboBox_Subgrupo.SelectionChanged -= Form_Setup_ComboBox_Subgrupo_SelectionChanged;

        //Cambio Grupo a personalizado
        Form_Setup_ComboBox_Grupo.SelectedIndex = EncuentraIndiceGrupo(TiposGenerales.GruposConfiguracion.Personalizado);
        //Limpio Subgrupo
        Form_Setup_ComboBox_Subgrupo.Items.Clear();

        GrupoProyectoLocal.IndiceComboGrupo = TiposGenerales.GruposConfiguracion.Personalizado;
        GrupoProyectoLocal.IndiceComboSubgrupo = 0;

        Form_Setup_ComboBox_Grupo.SelectionChanged += Form_Setup_ComboBox_Grupo_SelectionChanged;
        Form_Setup_ComboBox_Subgrupo.SelectionChanged += Form_Setup_ComboBox_Subgrupo_SelectionChanged;

        HayCambioTipoProyecto(string.Empty);
    }

    private void Form_Setup_ComboBox_Grupo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        bool bCargaSubgrupos = true;

        GrupoProyectoLocal.IndiceComboGrupo = ((ComboboxItemGrupoConfiguracion)(Form_Setup_ComboBox_Grupo.SelectedItem)).Value;

        // The subgroup handler stays detached while the list is cleared and refilled, and it is
        // attached again at the end of this method.
        Form_Setup_ComboBox_Subgrupo.SelectionChanged -= Form_Setup_ComboBox_Subgrupo_SelectionChanged;

        Form_Setup_ComboBox_Subgrupo.Items.Clear();

        switch (GrupoProyectoLocal.IndiceComboGrupo)
        {
            case TiposGenerales.GruposConfiguracion.IMPOSICIONES:
                GrupoProyectoLocal.TipoProyecto = TiposGenerales.TiposProyectos.Imposicion;

                // IMPOSICIONES and Personalizado have no subgroups, so the subgroup combo is left
                // empty and disabled; Personalizado keeps whatever project type was set before.
                Form_Setup_ComboBox_Subgrupo.IsEnabled = false;
                bCargaSubgrupos = false;
                break;

            case TiposGenerales.GruposConfiguracion.Personalizado:
                Form_Setup_ComboBox_Subgrupo.IsEnabled = false;
                bCargaSubgrupos = false;
                break;

            case TiposGenerales.GruposConfiguracion.Libros:
                GrupoProyectoLocal.TipoProyecto = TiposGenerales.TiposProyectos.Libro;

                bCargaSubgrupos = true;
                break;

            case TiposGenerales.GruposConfiguracion.REGRUPACIONES:
                GrupoProyectoLocal.TipoProyecto = TiposGenerales.TiposProyectos.Regrupacion;

                bCargaSubgrupos = true;
                break;

            // Any other group, such as EstilosAvanzados, loads subgroups and leaves TipoProyecto
            // to the subgroup handler.
            default:
                break;
        }

        if (bCargaSubgrupos)
        {
            CargaSubgruposEnSeleccion();
        }

        // Groups without subgroups, and IMPOSICIONES or REGRUPACIONES, notify here with no style
        // path; other groups notify through the subgroup handler when their first subgroup is
        // selected, and send nothing when their list is empty.
        if (!bCargaSubgrupos || EsUnodeLos())
        {
            HayCambioTipoProyecto(string.Empty);
        }

        Form_Setup_ComboBox_Subgrupo.SelectionChanged += Form_Setup_ComboBox_Subgrupo_SelectionChanged;
    }

    private void CargaSubgruposEnSeleccion()
    {
        Form_Setup_ComboBox_Subgrupo.IsEnabled = true;

        ComboboxItemSubGrupoConfiguracion[] Subgrupos = ComboboxItemSubGrupoConfiguracion.DevuelveListadoSubGrupos(GrupoProyectoLocal.IndiceComboGrupo);

        for (int sx = 0; sx < Subgrupos.Length; sx++)
        {
            Form_Setup_ComboBox_Subgrupo.Items.Add(Subgrupos[sx]);
        }

        // The index is set to -1 while the handler is detached, so that selecting index 0 below
        // counts as a change and raises SelectionChanged.
        Form_Setup_ComboBox_Subgrupo.SelectedIndex = -1;
        // The handler is attached only around this selection so that it runs once for the default
        // subgroup, then detached again to keep the caller's detach and reattach pair balanced.
        Form_Setup_ComboBox_Subgrupo.SelectionChanged += Form_Setup_ComboBox_Subgrupo_SelectionChanged;

        if (Subgrupos.Length >= 1)
        {
            Form_Setup_ComboBox_Subgrupo.SelectedIndex = 0;
        }

        Form_Setup_ComboBox_Subgrupo.SelectionChanged -= Form_Setup_ComboBox_Subgrupo_SelectionChanged;
    }

    private bool EsUnodeLos()
    {
        return FuncionesGenerales.In(GrupoProyectoLocal.IndiceComboGrupo, TiposGenerales.GruposConfiguracion.IMPOSICIONES, TiposGenerales.GruposConfiguracion.REGRUPACIONES);
    }

    private void Form_Setup_ComboBox_Subgrupo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A null selection, as when the list has been cleared or the index set to -1, is ignored.
        if (Form_Setup_ComboBox_Subgrupo.SelectedItem is null)
        {
            return;
        }

        GrupoProyectoLocal.IndiceComboSubgrupo = Form_Setup_ComboBox_Subgrupo.SelectedIndex;

        // For IMPOSICIONES and REGRUPACIONES only the subgroup index is kept: no style file is
        // read and RutaFicheroXML keeps its previous value.
        if (EsUnodeLos())
        {
            HayCambioTipoProyecto(string.Empty);
            return;
        }
        else
        {
            RutaFicheroXML = FuncionesGenerales.RutasEstilosDefecto(GrupoProyectoLocal.IndiceComboGrupo, ((ComboboxItemSubGrupoConfiguracion)(Form_Setup_ComboBox_Subgrupo.SelectedItem)).Value);
        }

        if (GrupoProyectoLocal.IndiceComboGrupo == TiposGenerales.GruposConfiguracion.EstilosAvanzados)
        {
            // Subgroups of the advanced-style group are read as a PlantillaAvanzada, and the
            // project type is set to Invalido.
            PlantillaAvanzada NuevaPa = new();

            FicherosXML.AbrirPlantillaAvanzada(RutaFicheroXML, ref NuevaPa);

            GrupoProyectoLocal.TipoProyecto = TiposGenerales.TiposProyectos.Invalido;
        }
        else
        {
            // The style file is read into a scratch configuration to learn its project type;
            // GrupoProyectoLocal takes nothing else from it.
            ConfiguracionProyectoVActual ParametrosConfiguracionTmp = new();

            FicherosXML.AbrirXMLEstilo(RutaFicheroXML, ref ParametrosConfiguracionTmp);

            ParametrosConfiguracionTmp.GrupoProyectoGeneral.IndiceComboSubgrupo = Form_Setup_ComboBox_Subgrupo.SelectedIndex;

            // A subgroup without a style file carries its own project type.
            GrupoProyectoLocal.TipoProyecto = RutaFicheroXML == string.Empty ? ((ComboboxItemSubGrupoConfiguracion)Form_Setup_ComboBox_Subgrupo.SelectedItem).Proyecto : ParametrosConfiguracionTmp.GrupoProyectoGeneral.TipoProyecto;
        }

        // Reached for each subgroup outside IMPOSICIONES and REGRUPACIONES, passing the resolved
        // path, which may be empty.
        HayCambioTipoProyecto(RutaFicheroXML);
    }

    private void OnLoad(object sender, EventArgs e)
    {
        // Both captions are looked up as resource strings keyed by each label's Name.
        Form_Setup_Label_Grupo.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Label_Grupo.Name);
        Form_Setup_Label_Subgrupo.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_Setup_Label_Subgrupo.Name);
    }
}
