using ClasesGlobalesPNPTool;

using PNPTool.Models;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

using static ClasesGlobalesPNPTool.FuncionesGenerales;
using static PNPTool.Models.FuncionesGenerales_Programa;
using static PNPTool.Models.Form_Principal_Modelo_Local;
using EspacioProyecto = ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Controls.Ribbon
{
    public partial class Control_Comandos : UserControl
    {
        Ventanas_WPF.VentanaPrincipal.Ficheros ClaseFicheros;

        /// <summary>
        /// Notifica nuevo fichero a la ventana principal
        /// </summary>
        public Action<string>? NotificaUltimoFichero;


        public Control_Comandos()
        {
            InitializeComponent();

            ClaseFicheros = new Ventanas_WPF.VentanaPrincipal.Ficheros();
        }

        public void ActualizaGaleriaUltimosFicheros()
        {
            //Habilitamos categoria
            GaleriaUltimosFicherosCategoria.IsEnabled = true;
            // Forces IsEnabled to be re-evaluated so the category shows as enabled even if its
            // coerced value had been left disabled.
            GaleriaUltimosFicherosCategoria.CoerceValue(UserControl.IsEnabledProperty);

            CargaUltimosFicheros();
        }


        /// <summary>
        /// Refrescamos lista de últimos ficheros
        /// </summary>
        private void CargaUltimosFicheros()
        {
            //Limpiamos la lista.
            GaleriaUltimosFicherosCategoria.Items.Clear();

            // The category is cleared first, so repeated refreshes rebuild the list instead of
            // appending duplicates.
            foreach (RibbonGalleryItem Elemento in ClaseFicheros.CargaUltimosFicheros())
            {
                GaleriaUltimosFicherosCategoria.Items.Add(Elemento);
            }
        }

        /// <summary>
        /// Añade fichero a lista para que pueda ser comprobado y se muestre en el menú de archivos abiertos recientemente
        /// </summary>
        public bool AnadeUltimoFichero(string Cadena)
        {
            // Returns the result of AnadeUltimo; the gallery is not refreshed here, so
            // ActualizaGaleriaUltimosFicheros must be called to show the change.
            return ClaseFicheros.UltimosFicheros.AnadeUltimo(Cadena);
        }

        public void CierraPrograma()
        {
            // Static call: closing and improper-shutdown detection do not depend on this control's
            // Ficheros instance.
            Ventanas_WPF.VentanaPrincipal.Ficheros.CierraPrograma();
        }

        public string ProgramaMalCerrado()
        {
            return Ventanas_WPF.VentanaPrincipal.Ficheros.ProgramaMalCerrado();
        }

        public bool Guardar(string Fichero, bool PreguntarRuta, EspacioProyecto.Proyecto ProyectoActual)
        {
            return ClaseFicheros.Guardar(Fichero, PreguntarRuta, ProyectoActual);
        }

        #region Multiidioma

        /// <summary>
        /// Localiza controles y los traduce al idioma actual.
        /// </summary>
        public void LocalizaControles()
        {
            LocalizaControles_BotonMenu(Form_Principal_Boton_Nuevo, ListadoAccesosDirectos.LimpiarProyecto);
            LocalizaControles_BotonMenu(Form_Principal_Boton_Guardar, ListadoAccesosDirectos.Guardar);
            LocalizaControles_BotonMenu(Form_Principal_Boton_Abrir, ListadoAccesosDirectos.Abrir);

            // The split button's label is set again from the resource named after the control,
            // overriding whatever the generic menu-button localization assigned.
            Form_Principal_Boton_Abrir.Label = DevuelveCadenaRecurso(Form_Principal_Boton_Abrir.Name);

            LocalizaControles_BotonMenu_Sencillo(ShellMenuItem_File_GuardarComo, ShellMenuItem_File_GuardarComo.Name);
        }

        #endregion Multiidioma

        #region Gestion Menú Ficheros

        /// <summary>
        /// Evento que gestiona la asignación que ocurre cuando se selecciona un fichero reciente
        /// </summary>
        private void OnClick_UltimoFichero(object sender, RoutedEventArgs e)
        {
            // Runs on any gallery selection change; a non-gallery sender, an item that is not a
            // RibbonGalleryItem, or an item without a Tag is ignored.
            if ((sender as RibbonGallery)?.SelectedValue is not RibbonGalleryItem ElementoSeleccionado || ElementoSeleccionado.Tag == null)
            {
                return;
            }

            //Localizamos fichero
            String ObjetoDevuelto = ElementoSeleccionado.Tag.ToString();

            //Devolvemos cadena correspondiente al Tag
            ObjetoDevuelto = ClaseFicheros.UltimosFicheros.DevuelveRuta(ObjetoDevuelto);

            // DevuelveRuta can yield null for a Tag it does not resolve, and then nothing is sent
            // to the main window.
            if (ObjetoDevuelto != null)
            {
                // NotificaUltimoFichero must be assigned by the main window before the gallery is
                // used, since it is invoked here without a null check.
                NotificaUltimoFichero(ObjetoDevuelto);
            }
        }
        #endregion
    }
}
