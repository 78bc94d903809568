using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool
{
    /// <summary>
    /// Pila de operaciones para deshacer las acciones sobre los paneles. Deshacer saca el último
    /// comando y lo notifica; quien lo recibe es quien deshace la acción según su Comando.
    /// </summary>
    public class PilaOperaciones
    {
        public List<Comandos> ListaComandos { get; }

        /// <summary>
        /// Mientras está activo, Push no apila nada: así no se graban las operaciones que repite un
        /// deshacer.
        /// </summary>
        public bool BloquearActualizar { get; set; }

        public event Action<Comandos> NotificaComandoUndo;

        #region constructores

        public PilaOperaciones()
        {
            ListaComandos = [];
            BloquearActualizar = false;
        }

        #endregion constructores

        #region funciones pila

        public void Push(Comandos ComandoEntrada)
        {
            if (BloquearActualizar)
            {
                return;
            }
            ListaComandos.Add(ComandoEntrada);
        }

        /// <summary>
        /// Con la pila vacía no hace nada.
        /// </summary>
        public void Deshacer()
        {
            if (ListaComandos.Count == 0)
            {
                return;
            }
            Comandos UltimoComando = ListaComandos[^1];
            ListaComandos.RemoveAt(ListaComandos.Count - 1);
            NotificaComandoUndo?.Invoke(UltimoComando);
        }

        /// <summary>
        /// NumeroCopias es la posición del primer panel creado (-1 si se añadieron al final) y
        /// Cartas[0] cuántos paneles se crearon.
        /// </summary>
        public static Comandos AccionCreaPaneles(int Posicion, int Cantidad)
        {
            return new Comandos(Comandos.ListadoComandos.Subir_imagenes_WPF, new ArgumentosCambiarNumeroCopias() { NumeroCopias = Posicion, Cartas = [Cantidad] });
        }

        public static Comandos AccionMuevePanel(int Origen, int Destino)
        {
            return AccionMuevePanel([Origen], Destino);
        }

        /// <summary>
        /// NumeroCopias es la posición de destino y Cartas las posiciones de origen, en el orden en
        /// que se movieron.
        /// </summary>
        public static Comandos AccionMuevePanel(int[] Origenes, int Destino)
        {
            return new Comandos(Comandos.ListadoComandos.PanelCarta_Drop_arrastrar, new ArgumentosCambiarNumeroCopias() { NumeroCopias = Destino, Cartas = [.. Origenes] });
        }

        #endregion funciones pila

        #region arbol

        /// <summary>
        /// Genera el árbol de la pila para la ventana de desarrollador: un nodo por comando con los
        /// datos de sus argumentos.
        /// </summary>
        public static TreeViewItem GeneraArbol(List<Comandos> ListaEntrada)
        {
            TreeViewItem parent = new()
            {
                Header = "Undo stack"
            };
            for (int x = 0; x < ListaEntrada.Count; x++)
            {
                TreeViewItem child = NodosArgumentos($"#{x}:{ListaEntrada[x].Comando}", ListaEntrada[x].Argumentos);
                child.IsExpanded = true;
                parent.Items.Add(child);
            }
            parent.IsExpanded = true;
            return parent;
        }

        /// <summary>
        /// Una fila "Nombre:valor" por propiedad pública; las listas dan un nodo por elemento.
        /// </summary>
        private static TreeViewItem NodosArgumentos(string Titulo, object ArgumentosEntrada)
        {
            TreeViewItem Nodo = new()
            {
                Header = Titulo
            };
            foreach (PropertyInfo varos in ArgumentosEntrada.GetType().GetProperties())
            {
                object Valor = varos.GetValue(ArgumentosEntrada);
                if (Valor is not Array Lista)
                {
                    Nodo.Items.Add(new TreeViewItem() { Header = $"{varos.Name}:{Valor}" });
                    continue;
                }
                TreeViewItem NodoLista = new()
                {
                    Header = varos.Name
                };
                for (int i = 0; i < Lista.Length; i++)
                {
                    object Elemento = Lista.GetValue(i);
                    NodoLista.Items.Add(Elemento is int ? new TreeViewItem() { Header = $"#{i}:{Elemento}" } : NodosArgumentos($"#{i}", Elemento));
                }
                Nodo.Items.Add(NodoLista);
            }
            return Nodo;
        }

        #endregion arbol

        #region clases

        public class Comandos
        {
            public enum ListadoComandos
            {
                Subir_imagenes_WPF,
                PanelCarta_Drop_arrastrar,
                Del_Panel,
                CambiarCopias,
                CambiarCara,
                RotarCara,
                CambioTipoPanel
            }

            public ListadoComandos Comando { get; }

            /// <summary>
            /// Uno de los Argumentos*, según el comando.
            /// </summary>
            public object Argumentos { get; }

            public Comandos(ListadoComandos ComandoEntrada, object ArgumentosEntrada)
            {
                Comando = ComandoEntrada;
                Argumentos = ArgumentosEntrada;
            }
        }

        /// <summary>
        /// Para cambiar copias: NumeroCopias es el nuevo número y cada Cartas[i] guarda sus copias
        /// anteriores en CartasCopias[i]. AccionCreaPaneles y AccionMuevePanel la usan con otro
        /// significado.
        /// </summary>
        public class ArgumentosCambiarNumeroCopias
        {
            public int NumeroCopias { get; set; }
            public int[] Cartas { get; set; } = [];
            public int[] CartasCopias { get; set; } = [];

            public void AnadirArgumento(int IndiceCarta, int CopiasAnteriores)
            {
                Cartas = [.. Cartas, IndiceCarta];
                CartasCopias = [.. CartasCopias, CopiasAnteriores];
            }
        }

        /// <summary>
        /// Paneles eliminados, cada uno con su posición y una copia de su carta.
        /// </summary>
        public class ArgumentosPanelCarta
        {
            public class Argumento
            {
                public int IndiceCarta { get; set; }
                public Carta CartaLocal { get; set; }
            }

            public Argumento[] Argumentos { get; set; } = [];

            public void AnadirArgumento(int IndiceCarta, Carta CartaEntrada)
            {
                Carta Copia = new();
                Copia.Copiar(CartaEntrada);
                Argumentos = [.. Argumentos, new Argumento() { IndiceCarta = IndiceCarta, CartaLocal = Copia }];
            }
        }

        /// <summary>
        /// Rotaciones aplicadas a caras; cada una guarda su propia copia de la rotación, ya que el
        /// deshacer la invierte sobre el mismo objeto.
        /// </summary>
        public class ArgumentosRotacionPanelCarta
        {
            public class Argumento
            {
                public int IndiceCarta { get; set; }
                public CaraDeCarta.EnumTipoCara CaraAfectada { get; set; }
                public ImagenesGeneral.PropiedadesRotacion PropiedadesRotacion { get; set; }
            }

            public Argumento[] Argumentos { get; set; } = [];

            public void AnadirArgumento(int IndiceCarta, CaraDeCarta.EnumTipoCara CaraEntrada, ImagenesGeneral.PropiedadesRotacion RotacionEntrada)
            {
                ImagenesGeneral.PropiedadesRotacion Copia = new();
                Copia.Copiar(RotacionEntrada);
                Argumentos = [.. Argumentos, new Argumento() { IndiceCarta = IndiceCarta, CaraAfectada = CaraEntrada, PropiedadesRotacion = Copia }];
            }
        }

        /// <summary>
        /// Caras antes de cambiar su imagen; se copian porque el panel cambia la cara justo después.
        /// </summary>
        public class ArgumentosCaraCarta
        {
            public class Argumento
            {
                public int IndiceCarta { get; set; }
                public CaraDeCarta CaraAfectada { get; set; }
            }

            public Argumento[] Argumentos { get; set; } = [];

            public void AnadirArgumento(int IndiceCarta, CaraDeCarta CaraEntrada)
            {
                CaraDeCarta Copia = new();
                Copia.Copiar(CaraEntrada);
                Argumentos = [.. Argumentos, new Argumento() { IndiceCarta = IndiceCarta, CaraAfectada = Copia }];
            }
        }

        /// <summary>
        /// Configuración y mazo de antes del cambio de tipo de panel, copiados.
        /// </summary>
        public class ArgumentosCambioPanel
        {
            public OpcionesSalidaCambioCara Opcion { get; }
            public ConfiguracionProyectoVActual Configuracion { get; }
            public Mazo ElMazo { get; }
            public bool VieneTraseraIgual { get; }

            public ArgumentosCambioPanel(OpcionesSalidaCambioCara OpcionEntrada, ConfiguracionProyectoVActual ConfiguracionEntrada, Mazo MazoEntrada, bool VieneTraseraIgualEntrada)
            {
                Opcion = OpcionEntrada;
                Configuracion = new ConfiguracionProyectoVActual();
                Configuracion.Copiar(ConfiguracionEntrada);
                ElMazo = new Mazo();
                ElMazo.Copiar(MazoEntrada);
                VieneTraseraIgual = VieneTraseraIgualEntrada;
            }
        }

        #endregion clases
    }
}
