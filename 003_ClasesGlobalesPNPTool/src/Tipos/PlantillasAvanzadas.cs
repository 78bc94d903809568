using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.Tipos
{
    public class PlantillaAvanzada
    {
        /// <summary>
        /// Nombre del fichero de la plantilla avanzada.
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Ruta del fichero de la plantilla avanzada.
        /// </summary>
        public string Ruta { get; set; }

        /// <summary>
        /// Array con las diferentes cartas que formarán la plantilla avanzada.
        /// </summary>
        public PlantillaAvanzadaCarta[] ListadoCartas;

        /// <summary>
        /// Indica si la plantilla avanzada es en papel de tamaño A4 o A3. Normalmente es A4.
        /// </summary>
        public Papel Papel { get; set; }

        /// <summary>
        /// Indica si todas las cartas de la plantilla avanzada tienen el mismo tamaño.
        /// Puede ser que todas tengan el mismo aunque tengan algún aspecto diferente por tener alto diferente pergamino.
        /// </summary>
        public bool TamanoIgualListadoCartas { get; set; }

        /// <summary>
        /// Indica el sangrado que se le quiere añadir a cada carta.
        /// </summary>
        public XUnit Sangrado { get; set; }

        /// <summary>
        /// Defaults give an empty template with no cards, no bleed and the default paper, ready for
        /// AnadirCarta or XML loading.
        /// </summary>
        public PlantillaAvanzada()
        {
            ListadoCartas = Array.Empty<PlantillaAvanzadaCarta>();
            Nombre = string.Empty;
            Papel = new Papel();
            Ruta = string.Empty;
            TamanoIgualListadoCartas = false;
            Sangrado = new XUnit(0);
        }

        public static void AbrirPlantillaAvanzada(string FicheroXmlEntrada, ref Proyecto ProyectoEntrada)
        {
            PlantillaAvanzada PlantillaAbrir = ProyectoEntrada.PlantillAvanzada;
            ConfiguracionProyectoVActual ConfigProyecto = ProyectoEntrada.Configuracion;

            //Abre el fichero con la configuración de la plantilla avanzada.
            FicherosXML.AbrirPlantillaAvanzada(FicheroXmlEntrada, ref PlantillaAbrir);
            ProyectoEntrada.PlantillAvanzada = PlantillaAbrir;

            // After loading, the template overwrites the project's paper, group, project type,
            // layout and bleed, so opening it replaces the current print settings.
            ConfigProyecto.DisposicionImpresionProyecto.Papel.Copiar(PlantillaAbrir.Papel);
            ConfigProyecto.GrupoProyectoGeneral.IndiceComboGrupo = TiposGenerales.GruposConfiguracion.EstilosAvanzados;
            ConfigProyecto.GrupoProyectoGeneral.TipoProyecto = TiposGenerales.TiposProyectos.EstilosAvanzados;
            // Each card becomes one column of a single row, e.g. a template with 9 cards gives 9
            // columns by 1 row.
            ConfigProyecto.DisposicionImpresionProyecto.Columnas = PlantillaAbrir.ListadoCartas.Length;
            ConfigProyecto.DisposicionImpresionProyecto.Filas = 1;

            ConfigProyecto.CuadriculaProyecto.Sangrado = PlantillaAbrir.Sangrado;

            // The card size is pushed to the grid and to both faces only when all cards share a
            // size; otherwise the project's existing card size is left as it was.
            if (PlantillaAbrir.TamanoIgualListadoCartas)
            {
                // The first card stands for all of them here, so ListadoCartas must hold at least
                // one card.
                Tipos.PuntosXY.PuntoXUnit PuntoAuxTamanoCarta = new(PlantillaAbrir.ListadoCartas[0].Tamano);
                if (PlantillaAbrir.ListadoCartas[0].Rotacion == 90)
                {
                    //  Aquí se intercambian los protos para poner la carta en horizontal.
                    (PuntoAuxTamanoCarta.Y, PuntoAuxTamanoCarta.X) = (PuntoAuxTamanoCarta.X, PuntoAuxTamanoCarta.Y);
                }
                // Each target gets its own new point built from the swapped size.
                ConfigProyecto.CuadriculaProyecto.TamanoCarta = new(PuntoAuxTamanoCarta);
                ConfigProyecto.ConfiguracionCaraFrontal.Tamano = new(PuntoAuxTamanoCarta);
                ConfigProyecto.ConfiguracionCaraTrasera.Tamano = new(PuntoAuxTamanoCarta);
                ConfigProyecto.Bloquear_TamanoCarta = false;
            }
        }

        public void AnadirCarta(PlantillaAvanzadaCarta CartaNueva)
        {
            // The array grows by one on every call, copying all existing cards each time.
            int NumeroCartas = ListadoCartas.Length;
            Array.Resize(ref ListadoCartas, NumeroCartas + 1);
            ListadoCartas[NumeroCartas] = CartaNueva;
        }
        /// <summary>
        /// Hace una copia de la plantilla avanzada.
        /// </summary>
        /// <returns>Devuelve la copia de la plantilla avanzada.</returns>
        public PlantillaAvanzada Copiar()
        {
            // A round trip through XmlSerializer gives a copy that shares no cards or points with
            // this object. Only members the serializer writes are copied; ListadoCartas is
            // included because it is a public field.
            MemoryStream stream = new();
            XmlSerializer serilizador = new(typeof(PlantillaAvanzada));
            serilizador.Serialize(stream, this);
            XmlSerializer serializador2 = new(typeof(PlantillaAvanzada));
            stream.Position = 0;
            object? Plantilla = serializador2.Deserialize(stream);
            if (Plantilla != null)
            {
                return (PlantillaAvanzada)Plantilla;
            }
            // If deserialization yields null, an empty template is returned instead of null.
            return new PlantillaAvanzada();
        }
        /// <summary>
        /// Comprueba si todas las cartas tienen el mismo tamaño para actualizar la variable TamanoIgualListadoCartas.
        /// </summary>
        private bool CompruebaTamanosCartas()
        {
            bool TodoIgual = true;
            int Indice = 0;
            if (ListadoCartas.Length == 0)
            {
                return false;
            }
            PuntoXUnit TamanoPrimeraCarta = ListadoCartas[0].Tamano;
            do
            {
                PuntoXUnit Aux = new()
                { X = XUnit.FromMillimeter(ListadoCartas[Indice].Tamano.X.RedondeaMM()), Y = XUnit.FromMillimeter(ListadoCartas[Indice].Tamano.Y.RedondeaMM()) };
                if (ListadoCartas[Indice].Rotacion == 90)
                {
                    //  Aquí se intercambian los protos para poner la carta en horizontal.
                    (Aux.Y, Aux.X) = (Aux.X, Aux.Y);
                }
                if (Indice == 0)
                {
                    //  Con esto lo que se hace es ajustar el tamaño en MM sobre todo para imagenes descargadas.
                    PuntoXUnit Aux2 = new()
                    { X = XUnit.FromMillimeter(Aux.X.RedondeaMM()), Y = XUnit.FromMillimeter(Aux.Y.RedondeaMM()) };
                    TamanoPrimeraCarta = Aux2;
                }

                // A card counts as different when either its width or its height differs from
                // the first card's.
                if (Aux.X != TamanoPrimeraCarta.X || Aux.Y != TamanoPrimeraCarta.Y)
                {
                    return false;
                }

                Indice++;
            }
            while (Indice < ListadoCartas.Length);
            return TodoIgual;
        }
        public void GuardaPlantilla()
        {
            // The flag is recomputed on every save, so the file always matches the current card
            // list.
            TamanoIgualListadoCartas = CompruebaTamanosCartas();
            if (Ruta == string.Empty)
            {
                // New templates take the lowest free number starting at 1, e.g. with 1.pnpa and
                // 3.pnpa present the new file is 2.pnpa.
                int IndiceNuevaPlantilla = 0;
                //  Mientras exista el archivo va buscando los siguientes nombres.
                do
                {
                    IndiceNuevaPlantilla++;
                }
                while (File.Exists(ConfiguracionPrograma.RutaArchivosEstilosAvanzados + IndiceNuevaPlantilla.ToString() + ".pnpa"));

                // Only the file name is stored in Ruta, while existence was checked inside
                // RutaArchivosEstilosAvanzados.
                Ruta = IndiceNuevaPlantilla.ToString() + ".pnpa";
            }
            FicherosXML.GuardarXMLPlantillaAvanzada(this);
        }
    }

    public class PlantillaAvanzadaCarta
    {
        /// <summary>
        /// Ubicación de la carta en la plantilla avanzada.
        /// </summary>
        public PuntoXUnit Ubicacion { get; set; }

        /// <summary>
        /// Tamaño de la carta dentro de la plantilla avanzada.
        /// </summary>
        public PuntoXUnit Tamano { get; set; }

        /// <summary>
        /// Grado de rotación de la carta en caso de estar en horizontal.
        /// Los límites son 0 y 90.
        /// </summary>
        public int Rotacion { get; set; }

        /// <summary>
        /// Color con el que se rellena el perímetro de la carta cuando se imprime.
        /// </summary>
        public string Color { get; set; }

        public PlantillaAvanzadaCarta()
        {
            Ubicacion = new();
            Tamano = new();
            Rotacion = 0;
            Color = "#FFFFFF";
        }
        /// <summary>
        /// Constructor para copiar una carta con un color específico.
        /// </summary>
        public PlantillaAvanzadaCarta(PlantillaAvanzadaCarta CartaEntrada, string ColorEntrada)
        {
            Ubicacion = new(CartaEntrada.Ubicacion);
            Tamano = new(CartaEntrada.Tamano);
            Rotacion = CartaEntrada.Rotacion;
            Color = ColorEntrada;
        }
    }
}
