/*
 * Shows one of several trees for a project in a single TreeView: the deck, the image list, the
 * resource strings or the operation stack. Each button builds a root node through a helper, and
 * AnadirRama swaps it in. The constructor opens the window on the deck view.
 */
using PNPTool.Models;
using System;
using System.Windows;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;

namespace PNPTool.Ventanas_WPF
{
    /// <summary>
    /// Lógica de interacción para Window_VerMazo.xaml
    /// </summary>
    public partial class Window_VerMazo : Window
    {
        private readonly Proyecto ElProyecto;
        private readonly PilaOperaciones Pila;

        public Window_VerMazo(Proyecto ElProyectoEntrada, PilaOperaciones PilaEntrada, Window Propietario)
        {
            InitializeComponent();

            ElProyecto = ElProyectoEntrada;
            Pila = PilaEntrada;
            Owner = Propietario;
            // The handler ignores its arguments, so placeholder values are enough to show the deck
            // tree on opening.
            Form_VerMazo_Boton_Mazo_Click(new Object(), new RoutedEventArgs());
        }
        private void AnadirRama(System.Windows.Controls.TreeViewItem NodoEntrada)
        {
            // Clearing first leaves exactly one root node in the view at a time.
            TreeView_Mazo.Items.Clear();
            TreeView_Mazo.Items.Add(NodoEntrada);
        }

        private void Form_VerMazo_Boton_Mazo_Click(object sender, RoutedEventArgs e)
        {
            AnadirRama(MazoWinForm.GeneraArbolMazo(ElProyecto));
        }

        private void Form_VerMazo_Boton_Listado_Imagenes_Click(object sender, RoutedEventArgs e)
        {
            AnadirRama(FuncionesGenerales_Programa.GeneraArbolImagenes(ElProyecto));
        }

        private void Form_VerMazo_Boton_ResFile_Click(object sender, RoutedEventArgs e)
        {
            AnadirRama(FuncionesGenerales_Programa.GeneraArbolCadenasRecursos());
        }

        private void Form_VerMazo_Boton_PilaOperaciones_Click(object sender, RoutedEventArgs e)
        {
            AnadirRama(PilaOperaciones.GeneraArbol(Pila.ListaComandos));
        }

        /// <summary>
        /// Unlike the RoutedEventArgs overload, this one does not add the built tree to the view.
        /// </summary>
        private void Form_VerMazo_Boton_ResFile_Click(object sender, EventArgs e)
        {
            FuncionesGenerales_Programa.GeneraArbolCadenasRecursos();
            CodigoMorse.EmiteMorse("Hola");
        }

        /// <summary>
        /// Only the title and two buttons are localized, each by looking up its control Name as the
        /// resource key.
        /// </summary>
        private void Form_VerMazo_Load(object sender, EventArgs e)
        {
            Title = FuncionesGenerales.DevuelveCadenaRecurso(Name);
            Form_VerMazo_Boton_Listado_Imagenes.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_VerMazo_Boton_Listado_Imagenes.Name);
            Form_VerMazo_Boton_Mazo.Content = FuncionesGenerales.DevuelveCadenaRecurso(Form_VerMazo_Boton_Mazo.Name);
        }
    }
}
