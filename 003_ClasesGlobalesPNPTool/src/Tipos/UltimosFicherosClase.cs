using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using System.Windows.Controls.Ribbon;

namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// List of the 10 most recently opened .pnp files. Cuantos counts the filled slots at the start
    /// of the array.
    /// </summary>
    public class UltimosFicherosClase
    {
        public class UltimoElemento
        {
            public string RutaFichero { get; set; }
            public string RutaMostrar { get; set; }
            public UltimoElemento()
            {
                RutaFichero = string.Empty;
                RutaMostrar = string.Empty;
            }
        }
        public int Cuantos { get; set; }
        public UltimoElemento[] ListadoUltimosFicheros = new UltimoElemento[10];

        public UltimosFicherosClase()
        {
            Cuantos = 0;
        }

        private void GrabarFichero()
        {
            // All 10 slots are always written, one path per line. Null slots are filled with empty
            // entries first, so the file can end in blank lines and no slot is left null after
            // saving.
            StreamWriter sw = new(ConfiguracionPrograma.RutaUltimosFicheros);
            for (int i = 0; i < ListadoUltimosFicheros.Length; i++)
            {
                if (ListadoUltimosFicheros[i] == null)
                {
                    ListadoUltimosFicheros[i] = new UltimoElemento();
                }
                sw.WriteLine(ListadoUltimosFicheros[i].RutaFichero);
            }
            sw.Close();
        }

        public void LeeFichero()
        {
            // Missing or empty files give an empty list.
            ListadoUltimosFicheros = new UltimoElemento[10];
            if (!File.Exists(ConfiguracionPrograma.RutaUltimosFicheros))
            {
                Cuantos = 0;
                return;
            }

            string[] Lineas = File.ReadAllLines(ConfiguracionPrograma.RutaUltimosFicheros);
            if (Lineas.Length == 0)
            {
                Cuantos = 0;
            }
            else
            {
                int Indice = 0;
                int Cuantos_Aux = 0;

                do
                {
                    // Paths whose file no longer exists are skipped, and the remaining ones are
                    // packed from slot 0.
                    if (File.Exists(Lineas[Indice]))
                    {
                        ListadoUltimosFicheros[Cuantos_Aux] = new() { RutaFichero = Lineas[Indice] };
                        Cuantos_Aux++;
                    }
                    Indice++;
                } while (Indice < 10 && Indice < Lineas.Length && Lineas[Indice] != string.Empty);
                Cuantos = Cuantos_Aux;
            }
        }

        public void BorraElemento(int Indice)
        {
            // Later entries move up one slot and slot 9 gets an empty one. The entries themselves
            // move, so the empty slots LeeFichero leaves null move too.
            for (int i = Indice; i < 9; i++)
            {
                ListadoUltimosFicheros[i] = ListadoUltimosFicheros[i + 1];
            }
            ListadoUltimosFicheros[9] = new UltimoElemento();
            Cuantos--;
            GrabarFichero();
        }

        public void ReordenaElementos(int IndicePrimero)
        {
            bool StartReordenar = false;
            // Set before the loop so that IndicePrimero 0, which the loop never reaches, puts slot
            // 0 back unchanged.
            UltimoElemento AuxFichero = ListadoUltimosFicheros[IndicePrimero];
            //  Como solo mueve los campos centrales, no hay que tener en cuenta
            //  ni el primero ni el último.
            for (int i = 9; i > 0; i--)
            {
                // Moves the entry at IndicePrimero to the front. For example, with index 3, slots
                // 0–2 move to 1–3.
                if (i == IndicePrimero)
                {
                    StartReordenar = true;
                    AuxFichero = ListadoUltimosFicheros[i];
                }
                if (StartReordenar)
                {
                    ListadoUltimosFicheros[i] = ListadoUltimosFicheros[i - 1];
                }
            }
            ListadoUltimosFicheros[0] = AuxFichero;
            GrabarFichero();
        }

        private int YaEsta(string Fichero)
        {
            for (int i = 0; i < 10; i++)
            {
                UltimoElemento Aux = ListadoUltimosFicheros[i];
                if (Aux != null)
                {
                    if (Aux.RutaFichero == Fichero)
                    {
                        return i;
                    }
                }

            }
            return -1;
        }
        /// <summary>
        /// Añade el último fichero que el usuario ha abierto a la lista de últimos ficheros. Si el fichero no cumple los requisitos no lo añade y devuelve false,
        /// </summary>
        /// <returns>Devuelve false si el fichero no termina en .pnp</returns>
        public bool AnadeUltimo(string Fichero)
        {
            // The comparison is case-sensitive, so ".PNP" is rejected.
            if (Path.GetExtension(Fichero) != ".pnp")
            {
                return false;
            }
            int Indice = YaEsta(Fichero); //Indica si ya está en la lista de ficheros y en qué posición está.
            bool NuevoFichero = File.Exists(Fichero); //Indica si marcar el fichero como nuevo o quitárselo a uno viejo.
            // Three cases: an unlisted existing file goes to the front, a file that no longer
            // exists is removed if listed, and a listed existing file is moved to the front.
            if (Indice == -1 && NuevoFichero)
            {
                //  El fichero recién abierto no está incluido en la lista y sí ha sido creado.
                //  Aquí reordena la lista y pone el fichero nuevo al principio de la lista.
                for (int i = 9; i > 0; i--)
                {
                    ListadoUltimosFicheros[i] = ListadoUltimosFicheros[i - 1];
                }
                ListadoUltimosFicheros[0] = new UltimoElemento() { RutaFichero = Fichero };
                // The count is capped at 10 because the shift drops slot 9.
                if (Cuantos < 10)
                {
                    Cuantos += 1;
                }
            }
            else if (!NuevoFichero)
            {
                if (Indice != -1)
                {
                    BorraElemento(Indice);
                }
            }
            else
            {
                ReordenaElementos(Indice);
            }

            GrabarFichero();
            return true;
        }

        public string? DevuelveRuta(string Indice)
        {
            // A non-numeric Indice throws here, outside the try. Out-of-range or empty slots
            // return null.
            int X = Convert.ToInt32(Indice);
            try
            {
                return ListadoUltimosFicheros[X].RutaFichero;
            }
            catch
            {
                return null;
            }
        }
        public List<RibbonGalleryItem> ColeccionRibbonGalleryItem()
        {
            // Rereads the file each time, so the menu reflects files deleted since the last read.
            LeeFichero();

            List<RibbonGalleryItem> Renglones = new();
            for (int i = 0; i < Cuantos; i++)
            {
                string AuxMostrar = ListadoUltimosFicheros[i].RutaFichero;
                if (AuxMostrar.Length > 35)
                {
                    // Long paths keep the first 10 and last 25 characters, e.g. a 60-character
                    // path is shown as 41 characters.
                    AuxMostrar = AuxMostrar[..10] + "......" + AuxMostrar[(AuxMostrar.Length - 25)..];
                    ListadoUltimosFicheros[i].RutaMostrar = AuxMostrar;
                }
                // Tag holds the slot index that DevuelveRuta later receives as text.
                RibbonGalleryItem Aux = new() { Content = AuxMostrar, Tag = i };
                Renglones.Add(Aux);
            }
            return Renglones;
        }
    }
}
