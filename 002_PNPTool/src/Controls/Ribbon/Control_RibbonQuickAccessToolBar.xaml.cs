/*
 * Quick access toolbar of the ribbon. The constructor localizes the save, preview, create, open
 * and undo buttons through a shared helper, then clears every button's Label.
 */
using ClasesGlobalesPNPTool;
using System.Windows;
using System.Windows.Controls;
using PNPTool.Models;

namespace PNPTool.Controls.Ribbon
{
    public partial class Control_RibbonQuickAccessToolBar : System.Windows.Controls.UserControl
    {
        public Control_RibbonQuickAccessToolBar()
        {
            InitializeComponent();

            LocalizaControles();
        }

        public void LocalizaControles()
        {
            Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(this.QATButton_Guardar, "Form_Principal_Boton_Guardar");
            Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(this.QATButton_Preview, "Form_Principal_Boton_Preview");
            Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(this.QATButton_Crear, "Form_Principal_Boton_CrearFichero");
            Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(this.QATButton_Abrir, "Form_Principal_Boton_Abrir");
            // The undo button is passed without a resource key, unlike the other four.
            Models.FuncionesGenerales_Programa.LocalizaControles_BotonMenu_Sencillo(this.QATButton_Undo);

            // The labels are cleared after the helper calls, so they end up empty whatever the
            // helper assigned to them.
            this.QATButton_Guardar.Label = string.Empty;
            this.QATButton_Preview.Label = string.Empty;            
            this.QATButton_Crear.Label = string.Empty;
            this.QATButton_Abrir.Label = string.Empty;
            this.QATButton_Undo.Label = string.Empty;            
        }
    }
}
