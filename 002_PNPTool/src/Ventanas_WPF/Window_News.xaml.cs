/*
 * Shows a news page in an embedded browser, navigating to the configured news address when the
 * rendering event fires.
 */
using System;
using System.Windows;
using ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF
{
    public partial class Window_News
    {
        public Window_News()
        {
            InitializeComponent();
        }

        private void Renderizado(object sender, EventArgs e)
        {
            WebBrowser_Local.Navigate(ConfiguracionPrograma.RutaCopisteriaFenlarixNews);
        }

    }
}
