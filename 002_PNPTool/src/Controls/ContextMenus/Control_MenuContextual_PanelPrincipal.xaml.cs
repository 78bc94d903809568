/*
 * Context menu for the main panel, with headers localized from string resources right after the
 * XAML loads.
 */
using ClasesGlobalesPNPTool;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.ContextMenus
{
    public partial class Control_MenuContextual_PanelPrincipal : System.Windows.Controls.ContextMenu
    {
        public Control_MenuContextual_PanelPrincipal()
        {
            this.InitializeComponent();

            this.LocalizaControles();
        }

        public void LocalizaControles()
        {
            // The keys here are the item Names. Menu items with these same names in the card panel
            // menu use fixed "aquí" keys instead, so the two menus may show different text.
            this.Añadir_imagen_final.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Añadir_imagen_final.Name);
            this.Añadir_imagen_blanca_final.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Añadir_imagen_blanca_final.Name);
            this.Añadir_imagen_vacia_final.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Añadir_imagen_vacia_final.Name);
        }
    }
}
