using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Personalizados;
using System;
using System.IO;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool
{
	/// <summary>
	/// Clase Mazo que contiene una colección de cartas y funciones para manejarlas.
	/// </summary>
	public class Mazo
	{
        /// <summary>
        /// Gets or sets the cartas.
        /// </summary>
        /// <value>
        /// The cartas.
        /// </value>
        public Carta[] Cartas;


        /// <summary>
        /// Genera o obtiene el número total de cartas que contiene el mazo.
        /// </summary>
        /// <value>The numero de cartas.</value>
        /// <developers>2019-02-20 Creación de propiedad.</developers>
        public int NumeroDeCartas { get; set; }

        [XmlIgnore]
        public Action<double, string> ReportProgressDelegate { get; set; }

        /// <summary>
        /// Progress is sent with an empty message. Nothing is sent when no delegate is set.
        /// </summary>
        void OnProgressChanged(double Valor)
        {
            // If there are listeners, call the event method
            if (ReportProgressDelegate is not null) ReportProgressDelegate(Valor, string.Empty);
        }

        #region constructores

        public Mazo() : base()
		{
            // Array.Resize on the null field gives an empty array, so the other members can read
            // Cartas.Length without a null check.
            Array.Resize(ref Cartas, 0);
			NumeroDeCartas = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mazo"/> class.
		/// </summary>
		/// <param name="CartasEntrada">The cartas entrada.</param>
		/// <developers>2019-02-20 Creación de constructor.</developers>
		public Mazo(CartaPersonalizada[] CartasEntrada) : this()
		{
			for (int i = 0; i < CartasEntrada.Length; i++)
			{
				// Each input card becomes a single front-only card using its merged image path and
				// its own copy count.
				CaraDeCarta LaCara = new(CartasEntrada[i].RutaImagenFusion, CaraDeCarta.EnumTipoCara.Frontal, ImagenesGeneral.TiposImagenes.normal);
				Carta LaCarta = new()
				{
					NumerodeCopias = CartasEntrada[i].NumeroDeCopias,
					CaraFrontal = LaCara
				};
				AnadirCartaAMazo(LaCarta);
			}
		}

		#endregion constructores

		#region funciones mazo
		/// <summary>
		/// Copies the specified mazo entrada.
		/// </summary>
		/// <param name="MazoEntrada">The mazo entrada.</param>
		/// <developers>2019-02-20 Creación de función.</developers>
		public void Copiar(Mazo MazoEntrada)
		{
            // A deep copy: every card is a new Carta filled from the source, so the two decks do
            // not share card objects.
            Array.Resize(ref Cartas, MazoEntrada.Cartas.Length);
			NumeroDeCartas = MazoEntrada.NumeroDeCartas;
			for (int i = 0; i < MazoEntrada.Cartas.Length; i++)
			{
				Cartas[i] = new Carta();
				Cartas[i].Copiar(MazoEntrada.Cartas[i]);
			}
		}

		/// <summary>
		/// Añadirs the specified cara.
		/// </summary>
		/// <param name="NuevaCarta">The nueva carta.</param>
		/// <developers>2019-02-20 Creación de función.</developers>
		public void AnadirCartaAMazo(Carta NuevaCarta)
		{
			int posicion = Cartas.Length;
            Array.Resize(ref Cartas, posicion + 1);
            Cartas[posicion] = new Carta();
			// The card is stored as a copy, so later changes to NuevaCarta do not reach the deck.
			Cartas[posicion].Copiar(NuevaCarta);
			// NumeroDeCartas is the total of all copies, not the array length. For example, three
			// cards with 2 copies each give 6.
			NumeroDeCartas += NuevaCarta.NumerodeCopias;
		}

		/// <summary>
		/// Añadirs the cara a mazo.
		/// </summary>
		/// <param name="RutaFrontal">The ruta.</param>
		/// <param name="TipoFrontal">The tipo frontal.</param>
		/// <developers>2019-02-20 Creación de función.</developers>
		public void AnadirCartaAMazo(string RutaFrontal, ImagenesGeneral.TiposImagenes TipoFrontal)
		{
			// The back is left as an empty face.
			AnadirCartaAMazo(RutaFrontal, TipoFrontal, string.Empty, ImagenesGeneral.TiposImagenes.Vacia);
		}

        /// <summary>
        /// Adds the card to the deck.
        /// </summary>
        /// <param name="RutaFrontal">Path of the front image.</param>
        /// <param name="TipoFrontal">Type of the front image.</param>
        /// <param name="RutaTrasera">Path of the back image.</param>
        /// <param name="TipoTrasera">Type of the back image.</param>
        public void AnadirCartaAMazo(string RutaFrontal, ImagenesGeneral.TiposImagenes TipoFrontal, string RutaTrasera, ImagenesGeneral.TiposImagenes TipoTrasera)
		{
			int Posicion = 0;
			if (Cartas is not null)
			{
				Posicion = Cartas.Length;
			}
            // Array.Resize on a null array creates a new one, so this also works when Cartas has
            // not been set yet.
            Array.Resize(ref Cartas, Posicion + 1);
            Carta LaCarta = new()
            {
                CaraFrontal = new CaraDeCarta(RutaFrontal, CaraDeCarta.EnumTipoCara.Frontal, TipoFrontal),
                CaraTrasera = new CaraDeCarta(RutaTrasera, CaraDeCarta.EnumTipoCara.Trasera, TipoTrasera)
            };
            if (LaCarta.CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
            {
                // Copies of a "normal" front come from its file name. Any other face type counts
                // as a single copy.
                LaCarta.NumerodeCopias = ImagenesGeneral.DevuelveNumeroCopias(RutaFrontal);
            }
            else
            {
                LaCarta.NumerodeCopias = 1;
            }
            Cartas[Posicion] = LaCarta;
            NumeroDeCartas += LaCarta.NumerodeCopias;
		}

        /// <summary>
        /// Añadirs the cara a mazo.
        /// </summary>
        /// <param name="CaraFrontal">The cara frontal.</param>
        /// <param name="CaraTrasera">The cara trasera.</param>
        /// <param name="NumeroDeCopias">The numero de copias.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void AnadirCartaAMazo(CaraDeCarta CaraFrontal, CaraDeCarta CaraTrasera, int NumeroDeCopias)
        {
            AnadirCartaAMazo(CaraFrontal, NumeroDeCopias);
            // Cartas[^1] is the card the call above has just appended.
            Cartas[^1].CaraTrasera.Copiar(CaraTrasera);
        }

        /// <summary>
        /// Añadirs the cara a mazo.
        /// </summary>
        /// <param name="CaraFrontal">The cara frontal.</param>
        /// <param name="NumeroDeCopias">The numero de copias.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void AnadirCartaAMazo(CaraDeCarta CaraFrontal, int NumeroDeCopias)
		{
			int Posicion = 0;
			if (Cartas is not null)
			{
				Posicion = Cartas.Length;
			}
            Array.Resize(ref Cartas, Posicion + 1);
            Carta LaCarta = new();
            // The face is copied into the new card rather than shared with the caller.
            LaCarta.CaraFrontal.Copiar(CaraFrontal);
            LaCarta.NumerodeCopias = NumeroDeCopias;
            Cartas[Posicion] = LaCarta;
            NumeroDeCartas += NumeroDeCopias;
		}

		/// <summary>
		/// Quitars the todas las cartas.
		/// </summary>
		/// <developers>2019-02-20 Creación de función.</developers>
		public void QuitarTodasLasCartas()
		{
            Array.Resize(ref Cartas, 0);
			NumeroDeCartas = 0;
		}

        /// <summary>
        /// Quitars the carta de mazo.
        /// </summary>
        /// <param name="IndiceAQuitar">The indice a quitar.</param>
        /// <param name="ContadorCarasSeleccionadas">The contador caras seleccionadas.</param>
        /// <param name="ContadorPanelesSeleccionados">The contador paneles seleccionados.</param>
        /// <returns>True if the card was removed, false otherwise.</returns>
        /// <developers>2019-02-20 Creación de función.</developers>
        public bool QuitarCartaDeMazo(int IndiceAQuitar, ref int ContadorCarasSeleccionadas, ref int ContadorPanelesSeleccionados)
		{
			var tamano = Cartas.Length;
			var index = 0;
			bool resultado = false;

			// Compacts the array in place. Every entry after IndiceAQuitar moves down one slot,
			// and the last slot is dropped by the resize below.
			for (int i = 0; i < tamano; i++)
			{
				// If the current row equals the indexToDelete value, skip 
				// the code below and move on to the next item in the array.
				if (i != IndiceAQuitar)
				{
					// Copy the existing entries to a new array.
					// This code will not be hit if the indexToDelete value is met.
					Cartas[index] = Cartas[i];
					index++;
				}
				else
				{
					// NumeroDeCartas counts copies, so the removed card's whole copy count is
					// taken off, not 1.
					NumeroDeCartas -= Cartas[IndiceAQuitar].NumerodeCopias;
					if (Cartas[IndiceAQuitar].CaraFrontal.Seleccionada)
					{
						// The caller's selection counters are kept in step: each selected face
						// lowers the face counter, and a selected card lowers the panel counter.
						ContadorCarasSeleccionadas -= 1;
					}
					if (Cartas[IndiceAQuitar].CaraTrasera.Seleccionada)
					{
						ContadorCarasSeleccionadas -= 1;
					}
					if (Cartas[IndiceAQuitar].Seleccionada)
					{
						ContadorPanelesSeleccionados -= 1;
					}
                    // A face is deleted from disk only when it sits directly in the temporary
                    // folder and its path differs from RutaOriginal, so the user's source image is
                    // never removed.
                    if (Path.GetDirectoryName(Cartas[IndiceAQuitar].CaraFrontal.Ruta) + Path.DirectorySeparatorChar == ConfiguracionPrograma.RutaFicherosTemporales && Cartas[IndiceAQuitar].CaraFrontal.RutaOriginal != Cartas[IndiceAQuitar].CaraFrontal.Ruta)
                    {
                        FuncionesGenerales.BorrarFichero(Cartas[IndiceAQuitar].CaraFrontal.Ruta);
                    }

                    // Same rule for the back face, with the same check against the temporary
                    // folder and RutaOriginal.
                    if (Path.GetDirectoryName(Cartas[IndiceAQuitar].CaraTrasera.Ruta) + Path.DirectorySeparatorChar == ConfiguracionPrograma.RutaFicherosTemporales && Cartas[IndiceAQuitar].CaraTrasera.RutaOriginal != Cartas[IndiceAQuitar].CaraTrasera.Ruta)
                    {
                        FuncionesGenerales.BorrarFichero(Cartas[IndiceAQuitar].CaraTrasera.Ruta);
                    }
                    
					resultado = true;
				}
			}
			// The array shrinks only when the index was found. An out-of-range index leaves the
			// deck and the counters unchanged and returns false.
			if ((tamano > 0) & resultado)
			{
                Array.Resize(ref Cartas, tamano - 1);
			}
			return resultado;
		}

        /// <summary>
        /// Generars the desde carpeta.
        /// </summary>
        /// <param name="sortedrows">The sorted rows.</param>
        /// <param name="PanelDoble">If set to <c>true</c> [panel doble].</param>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="QuitarTodasLasCartas">If set to <c>true</c> [quitar todas las cartas].</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void GenerarDesdeCarpeta(string[] sortedrows, bool PanelDoble, CaraDeCarta CaraBlanca, bool QuitarTodasLasCartas)
		{
			if (QuitarTodasLasCartas)
			{
                this.QuitarTodasLasCartas();
			}
			// In double-sided mode each pass uses two files, front then back, because i is also
			// advanced inside the loop. With an odd file count the last card gets CaraBlanca as
			// its back. For example, 5 files give 3 cards.
			for (int i = 0; i < sortedrows.Length; i++)
			{
				string rutaimagen = sortedrows[i];
				// The copy count is read from the file name only, not from the full path.
				var NumCopias = Convert.ToInt32(ImagenesGeneral.DevuelveNumeroCopias(Path.GetFileName(rutaimagen) ?? string.Empty));
				var ImagenFrontal = ImagenesGeneral.ObtenerPropiedadesImagen(rutaimagen);
				if (PanelDoble)
				{
					CaraDeCarta ImgTrasera = new();
					if (i + 1 < sortedrows.Length)
					{
						i++;
						ImgTrasera = ImagenesGeneral.ObtenerPropiedadesImagen(sortedrows[i]);
					}
					else
					{
						ImgTrasera.Copiar(CaraBlanca);
					}
                    AnadirCartaAMazo(ImagenFrontal, ImgTrasera, NumCopias);
                }
				else
				{
                    AnadirCartaAMazo(ImagenFrontal, NumCopias);
                }
                // Progress is i out of the total, times 100, and is reported after the card is
                // added. With 10 single files the last report is 90, not 100.
                OnProgressChanged((i / (double)sortedrows.Length) * 100d);
            }
        }

        /// <summary>
        /// Desplazars the carta.
        /// </summary>
        /// <param name="CartaOrigen">The carta origen.</param>
        /// <param name="NuevaPosicion">The nueva posicion.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void DesplazarCarta(int CartaOrigen, int NuevaPosicion)
		{
            // -1 is treated as "move to the top".
            if (NuevaPosicion == -1)
            {
                NuevaPosicion = 0;
            }

            // Moving a card up shifts the cards between the two positions down by one. For
            // example, moving 5 to 2 moves the cards at 2..4 to 3..5 and puts the card from 5 at
            // 2.
            if (NuevaPosicion < CartaOrigen)
			{
				// Guardo la carta origen
				Carta CartaIntercambio = new();
				CartaIntercambio.Copiar(Cartas[CartaOrigen]);

				// Recoloco las cartas desde el origen hasta el destino
				for (int i = CartaOrigen; i > NuevaPosicion; i--)
				{
					Carta CartaAIntercambiar = new();
					CartaAIntercambiar.Copiar(Cartas[i - 1]);
  					Cartas[i] = CartaAIntercambiar;
				}
				// Coloco la carta origen en su posición correspondiente
				// del interfaz
				Cartas[NuevaPosicion] = CartaIntercambio;
			}
			else
			{
				// Guardo la carta origen
				Carta CartaIntercambio = new();
				// Moving a card down shifts the cards between the two positions up by one. For
				// example, moving 2 to 5 moves the cards at 3..5 to 2..4 and puts the card from 2
				// at 5.
				CartaIntercambio.Copiar(Cartas[CartaOrigen]);

				// Recoloco las cartas desde el origen hasta el destino
				for (int i = CartaOrigen; i < NuevaPosicion; i++)
				{
					Carta CartaAIntercambiar = new();
					CartaAIntercambiar.Copiar(Cartas[i + 1]);
					Cartas[i] = CartaAIntercambiar;
				}
				// Coloco la carta origen en su posición correspondiente
				// del interfaz
				Cartas[NuevaPosicion] = CartaIntercambio;
			}
		}
        #endregion

        /// <summary>
        /// Convertir a panel double.
        /// </summary>
        /// <param name="opcion">The opcion.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="ColorImagenBlanca">The color image blanca.</param>
        /// <param name="VieneTraseraIgual">If set to <c>true</c> [viene trasera igual].</param>
        /// <param name="CaraTraseraIgual">The cara trasera igual.</param>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="VienedeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        public void ConvertirAPanelDoble(Tipos.TiposGenerales.OpcionesSalidaCambioCara opcion, Mazo ElMazo, System.Windows.Media.Color ColorImagenBlanca, bool VieneTraseraIgual, CaraDeCarta CaraTraseraIgual, CaraDeCarta CaraBlanca, bool VienedeUndo)
		{
			// Rebuilds this deck from ElMazo. This instance is only appended to, so it is normally
			// empty on entry. An option with no case here, like igualar in ConvertirAPanelSimple,
			// adds nothing.
			switch (opcion)
			{
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.frontales:
					ConvertirPanelSimpleEnFrontales(ColorImagenBlanca, ElMazo, VienedeUndo);
					break;
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.traseras:
					ConvertirPanelSimpleEnTraseras(ColorImagenBlanca, ElMazo, VienedeUndo);
					break;
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.agrupar:
					ConvertirPanelSimpleAgrupar(VieneTraseraIgual, CaraTraseraIgual, CaraBlanca, ElMazo, VienedeUndo);
					break;
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.igualar:
					ConvertirPanelSimpleIgualar(ElMazo);
					break;
			}
		}

        /// <summary>
        /// Convertir a panel simple.
        /// </summary>
        /// <param name="opcion">The opcion.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="VieneTraseraIgual">If set to <c>true</c> [viene trasera igual].</param>
        /// <param name="VienedeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        public void ConvertirAPanelSimple(Tipos.TiposGenerales.OpcionesSalidaCambioCara opcion, Mazo ElMazo, CaraDeCarta CaraBlanca, bool VieneTraseraIgual, bool VienedeUndo)
		{
			switch (opcion)
			{
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.frontales:
					ConvertirPanelDobleEnFrontales(CaraBlanca, ElMazo);
					break;
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.traseras:
					ConvertirPanelDobleEnTraseras(CaraBlanca, ElMazo);
					break;
				case Tipos.TiposGenerales.OpcionesSalidaCambioCara.agrupar:
					ConvertirPanelDobleDesagrupar(CaraBlanca, ElMazo, VieneTraseraIgual, VienedeUndo);
					break;
			}
		}

        /// <summary>
        /// Convertir panel doble desagrupar.
        /// </summary>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="VieneTraseraIgual">If set to <c>true</c> [viene trasera igual].</param>
        /// <param name="VienedeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelDobleDesagrupar(CaraDeCarta CaraBlanca, Mazo ElMazo, bool VieneTraseraIgual, bool VienedeUndo)
		{
			if (VienedeUndo)
			{
				for (int i = 0; i < ElMazo.Cartas.Length; i++)
				{
					// Each source face becomes its own card with CaraBlanca as the back. The back
					// becomes a separate card unless every card shared the same back.
					AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
					if (!VieneTraseraIgual)
					{
                        AnadirCartaAMazo(ElMazo.Cartas[i].CaraTrasera, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
                    }
					// Only the last card appended is retyped, so with two cards per source only
					// the second one is retyped here.
					Cartas[^1].CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
					Cartas[^1].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
				}
			}
			else
			{
				for (int i = 0; i < ElMazo.Cartas.Length; i++)
				{
					AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
					if (!VieneTraseraIgual && !VienedeUndo)
					{
                        AnadirCartaAMazo(ElMazo.Cartas[i].CaraTrasera, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
					}
					Cartas[^1].CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
					Cartas[^1].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
				}
			}
		}

        /// <summary>
        /// Convertir panel simple agrupar.
        /// </summary>
        /// <param name="VieneTraseraIgual">If set to <c>true</c> [viene trasera igual].</param>
        /// <param name="CaraTraseraIgual">The cara trasera igual.</param>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="VieneDeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelSimpleAgrupar(bool VieneTraseraIgual, CaraDeCarta CaraTraseraIgual, CaraDeCarta CaraBlanca, Mazo ElMazo, bool VieneDeUndo)
		{
			if (VieneTraseraIgual)
			{
				for (int i = 0; i < ElMazo.Cartas.Length; i++)
				{
					AnadirCartaAMazo(ElMazo.Cartas[i]);
					// Index i points at the card just appended only when this deck is empty on
					// entry. Every card then gets the same shared back, CaraTrasera igual.
					Cartas[i].CaraTrasera.Copiar(CaraTraseraIgual);
				}
			}
			else
			{
				if (VieneDeUndo)
				{
					for (int i = 0; i < ElMazo.Cartas.Length; i++)
					{
                        // Each source card is split into two cards, one for its front and one for
                        // its back, each with CaraBlanca behind it and the source's copy count.
                        AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
                        AnadirCartaAMazo(ElMazo.Cartas[i].CaraTrasera, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
					}
				}
				else
				{
					// Pairs neighbouring cards: card i becomes the front and card i+1 becomes the
					// back of one card. The copy count comes from the front card only. An odd
					// leftover gets CaraBlanca as its back, so 5 cards become 3.
					for (int i = 0; i < ElMazo.Cartas.Length; i += 2)
					{
						if ((i + 1) < ElMazo.Cartas.Length)
						{
							AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, ElMazo.Cartas[i + 1].CaraFrontal, ElMazo.Cartas[i].NumerodeCopias);
						}
						else
						{
							AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
						}
						Cartas[^1].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
					}
				}
			}
		}

        /// <summary>
        /// Convertir panel simple igualar.
        /// </summary>
        /// <param name="ElMazo">El mazo.</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelSimpleIgualar(Mazo ElMazo)
		{
			for (int i = 0; i < ElMazo.Cartas.Length; i++)
			{
				Carta ACarta = new();
				ACarta.Copiar(ElMazo.Cartas[i]);
				// The back mirrors the front's path, original path, image type, rotation, flips
				// and size, so both sides print the same image.
				ACarta.CaraTrasera.Ruta = ACarta.CaraFrontal.Ruta;
                ACarta.CaraTrasera.RutaOriginal = ACarta.CaraFrontal.RutaOriginal;
                ACarta.CaraTrasera.TipoImagen = ACarta.CaraFrontal.TipoImagen;
				ACarta.CaraTrasera.PropiedadesRotacion.Angulo_Rotacion = ACarta.CaraFrontal.PropiedadesRotacion.Angulo_Rotacion;
				ACarta.CaraTrasera.PropiedadesRotacion.Voltear_Horizontal = ACarta.CaraFrontal.PropiedadesRotacion.Voltear_Horizontal;
				ACarta.CaraTrasera.PropiedadesRotacion.Voltear_Vertical = ACarta.CaraFrontal.PropiedadesRotacion.Voltear_Vertical;
				ACarta.CaraTrasera.Tamano.X = ACarta.CaraFrontal.Tamano.X;
				ACarta.CaraTrasera.Tamano.Y = ACarta.CaraFrontal.Tamano.Y;
                AnadirCartaAMazo(ACarta);
            }
		}

        /// <summary>
        /// Convertir panel doble en traseras.
        /// </summary>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelDobleEnTraseras(CaraDeCarta CaraBlanca, Mazo ElMazo)
		{
			for (int i = 0; i < ElMazo.Cartas.Length; i++)
			{
				// Only the back face is kept, now in the front position, with CaraBlanca added
				// behind it.
				AnadirCartaAMazo(ElMazo.Cartas[i].CaraTrasera, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
			}
		}

        /// <summary>
        /// Convertir panel simple en traseras.
        /// </summary>
        /// <param name="RutaBlanca">The ruta blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="VienedeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelSimpleEnTraseras(System.Windows.Media.Color RutaBlanca, Mazo ElMazo, bool VienedeUndo)
		{
			for (int i = 0; i < ElMazo.Cartas.Length; i++)
			{
				Carta ACarta = new();
				ACarta.Copiar(ElMazo.Cartas[i]);
				// An undo passes the cards through unchanged, because the faces are already in
				// their earlier layout.
				if (!VienedeUndo)
				{
					if (ElMazo.Cartas[i].CaraFrontal.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
					{
						// The old front moves to the back, and the front becomes a plain colour
						// face with no rotation, no flips and zero size.
						ACarta.CaraTrasera.Copiar(ElMazo.Cartas[i].CaraFrontal);
						ACarta.CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
						// For "blanca" faces, Ruta stores the colour as "A_R_G_B" rather than a
						// file path. For example, opaque white is "255_255_255_255".
						ACarta.CaraFrontal.Ruta = RutaBlanca.A.ToString() + "_" + RutaBlanca.R.ToString()  + "_" + RutaBlanca.G.ToString() + "_" + RutaBlanca.B.ToString();
						ACarta.CaraFrontal.TipoImagen = ImagenesGeneral.TiposImagenes.blanca;
					}
					else
					{
						// An empty front stays empty on both sides instead of getting a colour
						// face.
						ACarta.CaraTrasera.Ruta = string.Empty;
						ACarta.CaraTrasera.TipoImagen = ImagenesGeneral.TiposImagenes.Vacia;
					}
					ACarta.CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
					ACarta.CaraFrontal.PropiedadesRotacion.Angulo_Rotacion = 0;
					ACarta.CaraFrontal.PropiedadesRotacion.Voltear_Horizontal = false;
					ACarta.CaraFrontal.PropiedadesRotacion.Voltear_Vertical = false;
					ACarta.CaraFrontal.Tamano.X = XUnit.Zero;
					ACarta.CaraFrontal.Tamano.Y = XUnit.Zero;
				}
				AnadirCartaAMazo(ACarta);
			}
		}

        /// <summary>
        /// Convertir panel doble en frontales.
        /// </summary>
        /// <param name="CaraBlanca">The cara blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelDobleEnFrontales(CaraDeCarta CaraBlanca, Mazo ElMazo)
		{
			for (int i = 0; i < ElMazo.Cartas.Length; i++)
			{
				// Only the front face is kept, with CaraBlanca behind it. The old back is dropped.
				AnadirCartaAMazo(ElMazo.Cartas[i].CaraFrontal, CaraBlanca, ElMazo.Cartas[i].NumerodeCopias);
			}
		}

        /// <summary>
        /// Convertir panel simple en frontales.
        /// </summary>
        /// <param name="RutaBlanca">The ruta blanca.</param>
        /// <param name="ElMazo">El mazo.</param>
        /// <param name="VienedeUndo">If set to <c>true</c> [viene de undo].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        private void ConvertirPanelSimpleEnFrontales(System.Windows.Media.Color RutaBlanca, Mazo ElMazo, bool VienedeUndo)
		{
			for (int i = 0; i < ElMazo.Cartas.Length; i++)
			{
				Carta ACarta = new();
				ACarta.Copiar(ElMazo.Cartas[i]);
				if (!VienedeUndo)
				{
					if (ElMazo.Cartas[i].CaraFrontal.TipoImagen != ImagenesGeneral.TiposImagenes.Vacia)
					{
						// The back becomes a plain colour face encoded as "A_R_G_B", for example
						// "255_255_255_255", and its rotation, flips and size are reset below.
						ACarta.CaraTrasera.Ruta = RutaBlanca.A.ToString() + "_" + RutaBlanca.R.ToString()  + "_" + RutaBlanca.G.ToString() + "_" + RutaBlanca.B.ToString();
						ACarta.CaraTrasera.TipoImagen = ImagenesGeneral.TiposImagenes.blanca;
					}
					else
					{
						ACarta.CaraTrasera.Ruta = string.Empty;
						ACarta.CaraTrasera.TipoImagen = ImagenesGeneral.TiposImagenes.Vacia;
					}
					ACarta.CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
					ACarta.CaraTrasera.PropiedadesRotacion.Angulo_Rotacion = 0;
					ACarta.CaraTrasera.PropiedadesRotacion.Voltear_Horizontal = false;
					ACarta.CaraTrasera.PropiedadesRotacion.Voltear_Vertical = false;
					ACarta.CaraTrasera.Tamano.X = XUnit.Zero;
					ACarta.CaraTrasera.Tamano.Y = XUnit.Zero;
				}
				AnadirCartaAMazo(ACarta);
			}
		}

        /// <summary>
        /// Regenera ruta cara.
        /// </summary>
        /// <param name="CaraEntrada">The cara entrada.</param>
        /// <param name="Ruta">The ruta.</param>
        private static void RegeneraRutaCara(CaraDeCarta CaraEntrada, string Ruta)
		{
			string tipoc = CaraEntrada.TipoCara.ToString();
			FuncionesGenerales.InsertaLog("<" + tipoc + " > ", false);

            // Only "normal" faces hold file paths. Other types are logged and left unchanged.
            if (CaraEntrada.TipoImagen != ImagenesGeneral.TiposImagenes.normal)
            {
                FuncionesGenerales.InsertaLog("No Normal" + "</" + tipoc + " > ", false);
                return;
            }
            CaraEntrada.Ruta = FuncionesGenerales.DevuelveRelativePath(Ruta, CaraEntrada.Ruta);

			// An empty RutaOriginal takes the just-converted Ruta, so after this call both fields
			// always hold a value relative to Ruta.
			if (CaraEntrada.RutaOriginal != string.Empty)
			{
				CaraEntrada.RutaOriginal = FuncionesGenerales.DevuelveRelativePath(Ruta, CaraEntrada.RutaOriginal);
			}
			else
			{
				CaraEntrada.RutaOriginal = CaraEntrada.Ruta;
			}

            FuncionesGenerales.InsertaLog("<RutaOriginal>" + CaraEntrada.RutaOriginal + "</RutaOriginal>", false);
            FuncionesGenerales.InsertaLog("<RutaRelativa>" + CaraEntrada.Ruta + "</RutaRelativa>" + "</" + tipoc + ">", false);
		}

        /// <summary>
        /// Regenera the rutas relativas.
        /// </summary>
        /// <param name="Ruta">The ruta.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void RegeneraRutasRelativas(string Ruta)
		{
			FuncionesGenerales.LogEnter();
			for (int i = 0; i < Cartas.Length; i++)
			{
				Carta ACarta = Cartas[i];
				FuncionesGenerales.InsertaLog("<Carta>", false);
				FuncionesGenerales.InsertaLog("<Indice>" + i.ToString() + "</Indice>", false);

                RegeneraRutaCara(ACarta.CaraFrontal, Ruta);
				RegeneraRutaCara(ACarta.CaraTrasera, Ruta);

                FuncionesGenerales.InsertaLog("</Carta>", false);
			}
			FuncionesGenerales.LogExit();
		}

        /// <summary>
        /// Convertes the relativas cara.
        /// </summary>
        /// <param name="CaraEntrada">The cara entrada.</param>
        /// <param name="Indice">The indice.</param>
        /// <param name="Ruta">The ruta.</param>
        /// <param name="ColeccionRutasOriginales">The coleccion rutas originales.</param>
        /// <param name="ColeccionRutas">The coleccion rutas.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        private static void ConvierteRelativasCara(CaraDeCarta CaraEntrada, int Indice, string Ruta, ref string[,] ColeccionRutasOriginales, ref string[,] ColeccionRutas)
		{
			string tipoc = CaraEntrada.TipoCara.ToString();
			int col = 0;
			// Column 0 holds the front and column 1 holds the back. Both arrays need at least
			// Cartas.Length rows and two columns.
			if (tipoc == "Trasera")
			{
				col = 1;
			}
			FuncionesGenerales.InsertaLog("<" + tipoc + ">", false);
            // Only "normal" faces have file paths. Empty and colour faces keep their Ruta as it
            // is, and their array cells are not written.
            if (CaraEntrada.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
            {
                FuncionesGenerales.InsertaLog("<RutaOriginal>" + CaraEntrada.RutaOriginal + "</RutaOriginal>", false);
				FuncionesGenerales.InsertaLog("<RutaRelativa>" + CaraEntrada.Ruta + "</RutaRelativa>", false);
                // The absolute paths are saved before being made relative, so
                // DeshacerRelativasTodasLasRutas can put them back.
                ColeccionRutasOriginales[Indice, col] = CaraEntrada.RutaOriginal;
                CaraEntrada.RutaOriginal = FuncionesGenerales.GetRelativePath(Ruta, CaraEntrada.RutaOriginal);
                ColeccionRutas[Indice, col] = CaraEntrada.Ruta;
                CaraEntrada.Ruta = FuncionesGenerales.GetRelativePath(Ruta, CaraEntrada.Ruta);
            }

            FuncionesGenerales.InsertaLog("</" + tipoc + ">", false);
		}

        /// <summary>
        /// Converts the relativas todas las rutas.
        /// </summary>
        /// <param name="Ruta">The ruta.</param>
        /// <param name="ColeccionRutasOriginales">The coleccion rutas originales.</param>
        /// <param name="ColeccionRutas">The coleccion rutas.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void ConvierteRelativasTodasLasRutas(string Ruta, ref string[,] ColeccionRutasOriginales, ref string[,] ColeccionRutas)
		{
			FuncionesGenerales.LogEnter();
			for (int i = 0; i < Cartas.Length; i++)
			{
				Carta ACarta = Cartas[i];
				FuncionesGenerales.InsertaLog("<Carta>" + "<Indice>" + i.ToString() + "</Indice>", false);

				ConvierteRelativasCara(ACarta.CaraFrontal, i, Ruta, ref ColeccionRutasOriginales, ref ColeccionRutas);
				ConvierteRelativasCara(ACarta.CaraTrasera, i, Ruta, ref ColeccionRutasOriginales, ref ColeccionRutas);

                FuncionesGenerales.InsertaLog("</Carta>", false);
			}
			FuncionesGenerales.LogExit();
		}

        /// <summary>
        /// Deshacers the relativas todas las rutas.
        /// </summary>
        /// <param name="ColeccionRutasOriginales">The coleccion rutas originales.</param>
        /// <param name="ColeccionRutas">The coleccion rutas.</param>
        /// <developers>2019-02-20 Creación de función.</developers>
        public void DeshacerRelativasTodasLasRutas(string[,] ColeccionRutasOriginales, string[,] ColeccionRutas)
		{
			for (int i = 0; i < Cartas.Length; i++)
			{
				// Values are restored for each face that is "normal", matching the cells that
				// ConvierteRelativasCara filled.
				if (Cartas[i].CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
				{
					Cartas[i].CaraFrontal.RutaOriginal = ColeccionRutasOriginales[i, 0];
					Cartas[i].CaraFrontal.Ruta = ColeccionRutas[i, 0];
				}
				if (Cartas[i].CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
				{
					Cartas[i].CaraTrasera.RutaOriginal = ColeccionRutasOriginales[i, 1];
					Cartas[i].CaraTrasera.Ruta = ColeccionRutas[i, 1];
				}
			}
		}

        /// <summary>
        /// Localizars the cartas selecccionadas.
        /// </summary>
        /// <returns>An array of integers.</returns>
        /// <developers>2019-02-20 Creación de función.</developers>
        public int[] LocalizaCartasSeleccionadas()
		{
			int Contador = 0;
			var CoincidenciasEncontradas = Array.Empty<int>();

			if (Cartas.Length == 0)
			{
				return CoincidenciasEncontradas;
			}
			// Para las cartas que se mueven
			for (int i = 0; i < Cartas.Length; i++)
			{
				if (Cartas[i].Seleccionada)
				{
                    // The result grows one entry per match and lists the selected indices in
                    // ascending order.
                    Array.Resize(ref CoincidenciasEncontradas, Contador + 1);
                    CoincidenciasEncontradas[Contador] = i;
                    Contador++;
				}
			}
			return CoincidenciasEncontradas;
		}

        /// <summary>
        /// Localizars the caras marcadas.
        /// </summary>
        /// <param name="CarasEncontradas">The caras encontradas.</param>
        /// <param name="IndicesEncontrados">The indices encontrados.</param>
        /// <param name="PanelDoble">If set to <c>true</c> [panel doble].</param>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        public void LocalizaCarasMarcadas(ref CaraDeCarta[] CarasEncontradas, ref int[] IndicesEncontrados, bool PanelDoble)
		{
			int i = 0;
			int j = 0;
			// Scans until two selected faces are found or the cards run out. The do-while reads
			// Cartas[0] before any check, so the deck must hold at least one card, and the
			// caller's arrays must hold at least two entries. Back faces are looked at only when
			// PanelDoble is true.
			do
			{
				if (Cartas[i].CaraFrontal.Seleccionada)
				{
					CarasEncontradas[j] = Cartas[i].CaraFrontal;
					IndicesEncontrados[j] = i;
					j++;
				}
				if (PanelDoble)
				{
					if (Cartas[i].CaraTrasera.Seleccionada)
					{
						CarasEncontradas[j] = Cartas[i].CaraTrasera;
						IndicesEncontrados[j] = i;
						j++;
					}
				}
				i++;
			} while (i < Cartas.Length & j != 2);
			// En este momento tengo dos coincidencias para intercambiar
			// datos y propiedades de las mismas
			CaraDeCarta UnaCoincidencia = CarasEncontradas[0];
			// The slot keeps its own TipoCara after the copy, so swapping a front with a back
			// still leaves one front and one back on the two cards.
			if (CarasEncontradas[0].TipoCara == CaraDeCarta.EnumTipoCara.Frontal)
			{
				Cartas[IndicesEncontrados[0]].CaraFrontal = new CaraDeCarta();
				Cartas[IndicesEncontrados[0]].CaraFrontal.Copiar(CarasEncontradas[1]);
				Cartas[IndicesEncontrados[0]].CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
			}
			else
			{
				Cartas[IndicesEncontrados[0]].CaraTrasera = new CaraDeCarta();
				Cartas[IndicesEncontrados[0]].CaraTrasera.Copiar(CarasEncontradas[1]);
				Cartas[IndicesEncontrados[0]].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
			}

			if (CarasEncontradas[1].TipoCara == CaraDeCarta.EnumTipoCara.Frontal)
			{
				Cartas[IndicesEncontrados[1]].CaraFrontal = new CaraDeCarta();
				Cartas[IndicesEncontrados[1]].CaraFrontal.Copiar(UnaCoincidencia);
				Cartas[IndicesEncontrados[1]].CaraFrontal.TipoCara = CaraDeCarta.EnumTipoCara.Frontal;
			}
			else
			{
				Cartas[IndicesEncontrados[1]].CaraTrasera = new CaraDeCarta();
				Cartas[IndicesEncontrados[1]].CaraTrasera.Copiar(UnaCoincidencia);
				Cartas[IndicesEncontrados[1]].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
			}
		}

        /// <summary>
        /// Verificas the numero imagenes.
        /// </summary>
        /// <developers>
        /// 2019-02-20 Creación de función.
        /// </developers>
        public void VerificaNumeroImagenes()
		{
			int contador = 0;
			for (int i = 0; i < Cartas.Length; i++)
			{
				contador += Cartas[i].NumerodeCopias;
			}
			// Rebuilds the copy total from the cards themselves. For example, copies of 1, 3 and 2
			// give 6.
			NumeroDeCartas = contador;
		}

        /// <summary>
        /// Incongruencias the espacio color carta proyecto.
        /// </summary>
        /// <param name="Indice">The indice.</param>
        /// <param name="ColorSpaceEntrada">The color space entrada.</param>
        /// <returns>
        /// An Error object.
        /// </returns>
        /// <developers>2019-02-20 Creación de función.</developers>
        public Error IncongruenciaEspacioColorCartaProyecto(int Indice, ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorSpaceEntrada)
		{
			Error elerror = new();
			// The one-time flag is cleared as soon as it is used, so the warning fires only once
			// unless MostrarAvisoCMYK stays on. When no check runs, the returned Error has
			// HayError left at its default.
			if (ConfiguracionPrograma.MostrarAvisoCMYK | ConfiguracionPrograma.MostrarAvisoCMYK_1Vez)
			{
				ConfiguracionPrograma.MostrarAvisoCMYK_1Vez = false;
				if (ColorSpaceEntrada == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB)
				{
					// In an RGB project, any "normal" face marked CMYK is reported. Empty and
					// colour faces are ignored.
					if (Cartas[Indice].CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal && Cartas[Indice].CaraFrontal.Es_CMYK ||
						Cartas[Indice].CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal && Cartas[Indice].CaraTrasera.Es_CMYK)
					{
						elerror.HayError = true;
                        elerror.Message = FuncionesGenerales.DevuelveCadenaRecurso("CMYK_Not_supported");
					}
				}
				if (ColorSpaceEntrada == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
				{
                    // In a CMYK project, any "normal" face not marked CMYK is reported.
                    if (Cartas[Indice].CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal && !Cartas[Indice].CaraFrontal.Es_CMYK ||
						Cartas[Indice].CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal && !Cartas[Indice].CaraTrasera.Es_CMYK)
					{
						elerror.HayError = true;
                        elerror.Message = FuncionesGenerales.DevuelveCadenaRecurso("RGB_Not_supported");
					}
				}
			}
			return elerror;
		}
        public void InsertarCarasMasivo (CaraDeCarta[] CarasEntrada, CaraDeCarta.EnumTipoCara TipoCaraEntrada)
		{
			for (int i = 0; i < Cartas.Length; i++)
			{
				// CarasEntrada needs one entry per card. For fronts, the current front is moved to
				// the back first and then overwritten, so the old back is lost.
				if (TipoCaraEntrada == CaraDeCarta.EnumTipoCara.Frontal)
				{
					Cartas[i].CaraTrasera.Copiar(Cartas[i].CaraFrontal);
					Cartas[i].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
					Cartas[i].CaraFrontal.Copiar(CarasEntrada[i]);
				}
				else
				{
					Cartas[i].CaraTrasera.Copiar(CarasEntrada[i]);
					Cartas[i].CaraTrasera.TipoCara = CaraDeCarta.EnumTipoCara.Trasera;
				}
			}
		}

        /// <summary>
        /// Generars the mazo vacio.
        /// </summary>
        /// <param name="Filas">The filas.</param>
        /// <param name="Columnas">The columnas.</param>
        public void GeneraMazoVacio(int Filas, int Columnas)
        {
            for (int i = 0; i < Filas; i++)
            {
                for (int j = 0; j < Columnas; j++)
                {
                    // Adds Filas × Columnas cards, each showing the same blank image on both
                    // sides. For example, 3 × 3 gives 9 cards.
                    var ImagenVacia = $@"{ConfiguracionPrograma.RutaArchivosImagenes}CartaBlanca.jpg";
                    AnadirCartaAMazo(ImagenVacia, ImagenesGeneral.TiposImagenes.normal, ImagenVacia, ImagenesGeneral.TiposImagenes.normal);
                }
            }
        }
    }
}
