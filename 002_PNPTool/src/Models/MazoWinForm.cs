/*
 * Turns a project's deck into a WPF TreeView hierarchy for display: a root "Deck" node, one
 * expanded node per card with its copy count and selection flag, then a node per face listing each
 * of the face's properties. Property values are read by name through the face's indexer, found by
 * reflection. Rotation, size and CMYK profile properties get their own formatting, with sizes
 * shown in the configured unit system plus pt, mm and inch subnodes. The back face appears only
 * for double-panel projects.
 */
using System.Windows.Controls;
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.ComponentModel;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.EspacioCarta;
using ImageMagick;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Models {
    internal class MazoWinForm {
        /// <summary>
        /// Genera el árbol con todos los datos de Imagenes, Artista, Titulo. solo para Form_Principal_v2
        /// </summary>
        public static TreeViewItem GeneraArbolMazo(Proyecto ProyectoEntrada) {
            var raiz = new TreeViewItem {
                Header = "Deck"
            };
            for (var Contacarta = 0; Contacarta < ProyectoEntrada.ElMazo.Cartas.Length; Contacarta++) {
                var CartaActiva = ProyectoEntrada.ElMazo.Cartas[Contacarta];
                var NodoPadre = new TreeViewItem {
                    Header = (Contacarta + 1) + ":" + CartaActiva.GetType().Name
                };
                NodoPadre.Items.Add(new TreeViewItem() { Header = "#" + " : " + CartaActiva.NumerodeCopias.ToString() });
                NodoPadre.Items.Add(new TreeViewItem() { Header = "Selected" + " : " + CartaActiva.Seleccionada.ToString() });

                NodoPadre.Items.Add(NodosCara(CartaActiva.CaraFrontal));
                // Single-panel projects list only the front face, whatever the card holds as its
                // back face.
                if (ProyectoEntrada.Configuracion.PanelDoble) {
                    NodoPadre.Items.Add(NodosCara(CartaActiva.CaraTrasera));
                }
                NodoPadre.IsExpanded = true;
                raiz.Items.Add(NodoPadre);
            }
            raiz.IsExpanded = true;
            return raiz;
        }
        /// <summary>
        /// Devuelve la descripción de un perfil de color
        /// </summary>
        public static string NombrePerfilColor(object PerfilEntrada) {
            // A null profile or a profile without description gives an empty string; a non-null
            // object that is not a ColorProfile makes the cast throw.
            var Salida = string.Empty;
            if (PerfilEntrada != null) {
                Salida = ((ColorProfile)PerfilEntrada).Description ?? string.Empty;
            }
            return Salida;
        }
        /// <summary>
        /// Tranforma la información de una cara de carta en un arbol
        /// </summary>
        private static TreeViewItem NodosCara(CaraDeCarta CaraAMostrar) {
            string NodoLocal;
            // Any face type other than Frontal gets the back-face label.
            if (CaraAMostrar.TipoCara == CaraDeCarta.EnumTipoCara.Frontal) {
                NodoLocal = FuncionesGenerales.DevuelveCadenaRecurso("Boton_Configurar_Cara_Frontal");
            } else {
                NodoLocal = FuncionesGenerales.DevuelveCadenaRecurso("Boton_Configurar_Cara_Trasera");
            }
            var CadenaDeValores = new TreeViewItem {
                Header = NodoLocal
            };
            // Reflection lists public properties, including an indexer, which appears under the
            // name "Item"; their order is not guaranteed by reflection.
            foreach (var nombrevariablesocarta in CaraAMostrar.GetType().GetProperties()) {
                var NombreVariable = nombrevariablesocarta.Name;

                switch (NombreVariable) {
                    case "Item":
                        //Para que NO salga la variable que da el enumerador con ese extraño nombre
                        continue;
                    case "PropiedadesRotacion":
                        CadenaDeValores.Items.Add(NodosDeRotacion(NombreVariable, CaraAMostrar.PropiedadesRotacion));
                        continue;
                    case "Tamano":
                        CadenaDeValores.Items.Add(NodoDeUnidades(NombreVariable, CaraAMostrar.Tamano));
                        continue;
                    case "PerfilCMYK":
                        // The indexer's value is passed on to NombrePerfilColor, which casts it to
                        // ColorProfile.
                        CadenaDeValores.Items.Add(new TreeViewItem() { Header = NombreVariable + " : " + NombrePerfilColor(CaraAMostrar[NombreVariable]) });
                        continue;
                    default:
                        // String concatenation prints a null value as empty, giving a header like
                        // "Name : ".
                        CadenaDeValores.Items.Add(new TreeViewItem() { Header = NombreVariable + " : " + CaraAMostrar[NombreVariable] });
                        continue;

                }
            }
            return CadenaDeValores;
        }
        private static TreeViewItem NodosDeRotacion(string Titulo, ImagenesGeneral.PropiedadesRotacion RotacionImagenes) {
            var NodoDeRotacion = new TreeViewItem {
                Header = Titulo
            };
            // Plain strings are added rather than TreeViewItem objects; the TreeView generates
            // item containers for them.
            NodoDeRotacion.Items.Add("Angulo" + " : " + RotacionImagenes.Angulo_Rotacion);
            NodoDeRotacion.Items.Add("VH" + " : " + RotacionImagenes.Voltear_Horizontal);
            NodoDeRotacion.Items.Add("VV" + " : " + RotacionImagenes.Voltear_Vertical);
            return NodoDeRotacion;
        }
        private static TreeViewItem SubNodoDeUnidades(string Titulo, XUnit Unidad) {
            var NodoDeUnidades = new TreeViewItem {
                Header = Titulo
            };
            NodoDeUnidades.Items.Add(new TreeViewItem() { Header = "pt" + " :" + Unidad.RedondeaPt() });
            NodoDeUnidades.Items.Add(new TreeViewItem() { Header = "mm" + " :" + Unidad.RedondeaMM() });
            NodoDeUnidades.Items.Add(new TreeViewItem() { Header = "inch" + " :" + Unidad.RedondeaInch() });
            return NodoDeUnidades;
        }
        /// <summary>
        /// The header shows X and Y in mm when that is the configured system and in inches for any
        /// other; if they round to 63 and 88 in mm it reads "Tamano: (63/88) mm".
        /// </summary>
        private static TreeViewItem NodoDeUnidades(string Titulo, PuntoXUnit Unidad) {
            var NodoDeUnidades = new TreeViewItem();
            var Temporal = ": (";
            var Temporal2 = "/";
            if (ConfiguracionesActuales.ConfiguracionPrograma.SistemaMetrico == TiposGenerales.TiposUnidades.mm) {
                Temporal += Unidad.X.RedondeaMM();
                Temporal2 += Unidad.Y.RedondeaMM();
            } else {
                Temporal += Unidad.X.RedondeaInch();
                Temporal2 += Unidad.Y.RedondeaInch();
            }
            NodoDeUnidades.Header = Titulo + Temporal + Temporal2 + ") " + ConfiguracionesActuales.ConfiguracionPrograma.SistemaMetrico;
            NodoDeUnidades.Items.Add(SubNodoDeUnidades("X", Unidad.X));
            NodoDeUnidades.Items.Add(SubNodoDeUnidades("Y", Unidad.Y));
            return NodoDeUnidades;
        }
    }

}
