/*
 * Context menu for an image panel. The constructor sets the headers from string resources.
 * OcultaParaTrasera hides the entries that do not apply to the reverse side.
 */
using ClasesGlobalesPNPTool;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.ContextMenus
{
    public partial class Control_MenuContextual_PanelImagen : System.Windows.Controls.ContextMenu
    {
        public Control_MenuContextual_PanelImagen()
        {
            this.InitializeComponent();

            this.LocalizaControles();
        }

        /// <summary>
        /// Collapsed also removes the layout space of the three entries. Neither this class nor
        /// LocalizaControles makes them visible again, so they stay hidden.
        /// </summary>
        public void OcultaParaTrasera()
        {
            this.Nombre_MenuContextualImagen_PanelImagenNormal.Visibility = Visibility.Collapsed;
            this.Nombre_MenuContextualImagen_PanelImagenBlanca.Visibility = Visibility.Collapsed;
            this.MenuContextualPanelImagen_Color.Visibility = Visibility.Collapsed;
        }

        public void LocalizaControles()
        {
            // The face-change and blank-image entries use fixed resource keys, and Color uses the
            // literal key "Color".
            this.Nombre_MenuContextualImagen_PanelImagenNormal.Header = FuncionesGenerales.DevuelveCadenaRecurso("Cambiar_Cara");
            this.Nombre_MenuContextualImagen_PanelImagenBlanca.Header = FuncionesGenerales.DevuelveCadenaRecurso("imagen_blanco");


            // The rotate, open-with and explorer entries use their XAML Name as the resource key.
            this.ContextMenuStrip_BotonRotar_Izquierda.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.ContextMenuStrip_BotonRotar_Izquierda.Name);            
            this.ContextMenuStrip_BotonRotar_Derecha.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.ContextMenuStrip_BotonRotar_Derecha.Name);            
            this.ContextMenuStrip_BotonRotar_Vertical.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.ContextMenuStrip_BotonRotar_Vertical.Name);            
            this.ContextMenuStrip_BotonRotar_Horizontal.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.ContextMenuStrip_BotonRotar_Horizontal.Name);            

            this.MenuContextualPanelImagen_Color.Header = FuncionesGenerales.DevuelveCadenaRecurso("Color");            
            this.MenuContextualPanelImagen_AbrirCon.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.MenuContextualPanelImagen_AbrirCon.Name);            
            this.MenuContextualPanelImagen_Explorador.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.MenuContextualPanelImagen_Explorador.Name);            
        }
    }
}
