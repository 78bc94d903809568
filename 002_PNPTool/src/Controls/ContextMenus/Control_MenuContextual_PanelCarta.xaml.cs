/*
 * Context menu for a card panel whose headers are filled from string resources as soon as the XAML
 * is initialized. LocalizaControles is public, so it can be run again to refresh the texts.
 */
using ClasesGlobalesPNPTool;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.ContextMenus
{
    public partial class Control_MenuContextual_PanelCarta : System.Windows.Controls.ContextMenu
    {
        public Control_MenuContextual_PanelCarta()
        {
            this.InitializeComponent();

            this.LocalizaControles();
        }

        public void LocalizaControles()
        {
            // These three items use fixed resource keys ending in "aquí" rather than their own
            // names.
            this.Añadir_imagen_final.Header = FuncionesGenerales.DevuelveCadenaRecurso("Añadir_imagen_aquí");
            this.Añadir_imagen_blanca_final.Header = FuncionesGenerales.DevuelveCadenaRecurso("Añadir_imagen_blanca_aquí");
            this.Añadir_imagen_vacia_final.Header = FuncionesGenerales.DevuelveCadenaRecurso("Añadir_imagen_vacia_aquí");

            // These items use their XAML Name as the resource key, so renaming one in XAML changes
            // the string it needs.
            this.Clonar.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Clonar.Name);            
            this.Mover_A.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Mover_A.Name);            
            this.Quitar_Carta.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.Quitar_Carta.Name);            
            this.MenuContextualPanelImagen_CambiarCopias.Header = FuncionesGenerales.DevuelveCadenaRecurso(this.MenuContextualPanelImagen_CambiarCopias.Name);            
        }
    }
}
