using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.ComboboxItems;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using ImageMagick;
using ImageMagick.Factories;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Principal;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace ClasesGlobalesPNPTool.Imagenes
{
	public static class ImagenesGeneral
	{
		#region Variables constantes de uso general
		const int DensidadDefecto = 96;
		const string Mascara = "Mascara.png";
		#endregion

		#region Métodos ImageMagick

		public static MagickImage AplicaEfecto(MagickImage Imagen, TiposEfectos EfectoAAplicar, int Tamano, Color ColorFondo, ConfiguracionProyectoVActual configuracion, CaraDeCarta.EnumTipoCara CaraActual)
		{
			Error Error = new();
			#region			Comprobaciones
			// With no density set, it is given the target DPI before any size is worked out from
			// it.
			if (Imagen.Density.X <= 0 | Imagen.Density.Y <= 0)
			{
				Error = SubirDPI(ref Imagen, ConfiguracionPrograma.DPIObjetivo);
			}

			// If setting the DPI fails, the image is returned with no effect applied.
			if (Error.HayError)
			{
				return Imagen;
			}

			if (ComboboxItemEfectosImagenes.EfectoTieneTamano(EfectoAAplicar))
			{
				// Sized effects first scale the image to the grid card size, so Tamano is measured
				// on that size.
				ResizeMagicImage(ref Imagen, configuracion.CuadriculaProyecto.TamanoCarta);
			}
			#endregion
			switch (EfectoAAplicar)
			{
				case TiposEfectos.Esquinas_Redondeadas:
				case TiposEfectos.TokenCircular:
				case TiposEfectos.TokenHexagono:
				case TiposEfectos.TokenPentagono:
					AplicaEfectoMascara(EfectoAAplicar, ref Imagen, Tamano, ColorFondo);
					break;
				case TiposEfectos.Espejo:
					Imagen = EfectoEspejoImageMagick_V1_5(Imagen, configuracion, CaraActual);
					break;
				case TiposEfectos.Blur:
				case TiposEfectos.Autolevel:
				case TiposEfectos.Contraste:
					EfectoSencilloImageMagick_V2(ref Imagen, Tamano, Tamano, EfectoAAplicar);
					break;
			}
			return Imagen;
		}

		/// <summary>
		/// Cambia el Perfil de una imagen
		/// </summary>		
		public static void CambiarPerfilCMYK(CaraDeCarta CaraEntrada, IColorProfile Perfil)
		{
			if (!CaraEntrada.Es_CMYK)
			{
				return;
			}
			MagickImage Imagen = new(CaraEntrada.Ruta);
			Imagen.ResetPage();
			Imagen.SetProfile(Perfil);
			string RutaTemporal = string.Empty;
			// Format.ToString() gives the enum name, such as "Jpeg", and that becomes the
			// temporary file's extension.
			DevuelveNombreUnico(CaraEntrada.Ruta, ref RutaTemporal, Imagen.Format.ToString());
			CaraEntrada.Ruta = RutaTemporal;
			Imagen.Write(RutaTemporal);
			Imagen.Dispose();
		}

		/// <summary>
		/// Compruebo exif de rotación de la imagen
		/// </summary>        
		public static PropiedadesRotacion ComprobarRotacionExif_V3(string Ruta)
		{
			PropiedadesRotacion Propiedades = new();
			// A null, empty or missing path gives the no-change rotation instead of an exception.
			if (Ruta == null || Ruta == string.Empty)
			{
				return Propiedades;
			}

			if (!File.Exists(Ruta))
			{
				return Propiedades;
			}
			MagickImageInfo Imagen = new(Ruta);
			Propiedades = ComprobarRotacionExif_V3(Imagen.Orientation);
			return Propiedades;
		}

		public static PropiedadesRotacion ComprobarRotacionExif_V3(Orientation RotacionEntrada)
		{
			// EXIF orientation maps to (angle, horizontal flip, vertical flip). Any value not
			// listed, including undefined, gives no change.
			PropiedadesRotacion Propiedades = RotacionEntrada switch
			{
				Orientation.TopLeft => new(0, false, false),
				Orientation.TopRight => new(0, true, false),
				Orientation.BottomRight => new(180, false, false),
				Orientation.BottomLeft => new(180, true, false),
				Orientation.LeftTop => new(270, false, true),
				Orientation.RightTop => new(90, false, false),
				Orientation.RightBottom => new(90, true, true),
				Orientation.LeftBottom => new(270, false, false),
				_ => new(0, false, false),
			};
			return Propiedades;
		}

		/// <summary>
		/// Fenlarix utiliza CMYK y este programa funciona en RGB, cambio el colorspace y en caso de no ser CMYK src color profile no es posible convertir.
		/// </summary>
		public static void ConvertirCMYKaRGB(ref MagickImage ImagenEntrada)
		{
			// The round trip through a System.Drawing bitmap produces a new image, and ResetPage
			// clears any page offset carried over.
			Bitmap ImagenACambiar = ImagenEntrada.ToBitmap();
			MagickFactory Factory = new();
			ImagenEntrada = new MagickImage(Factory.Image.Create(ImagenACambiar));
			ImagenEntrada.ResetPage();
		}

		public static string ConvertirCMYKaRGB(string Ruta)
		{
			MagickImage Imagen = new(Ruta);
			Imagen.ResetPage();
			string Extension = Imagen.Format.ToString();
			var ImagenACambiar = Imagen.ToBitmap();
			MagickFactory Factory = new();
			MagickImage ImagenDestino = new(Factory.Image.Create(ImagenACambiar));
			ImagenDestino.ResetPage();
			string RutaTemporal = string.Empty;
			DevuelveNombreUnico(Ruta, ref RutaTemporal, Extension);
			ImagenDestino.Write(RutaTemporal);
			return RutaTemporal;
		}

		/// <summary>
		/// Convierte la imagen al espacio de color CMYK y le aplica el perfil de color indicado.
		/// </summary>
		/// <param name="ImagenEntrada">MagickImage por Referencia</param>
		public static void ConvertirRGBaCMYK(ref MagickImage ImagenEntrada, IColorProfile PerfilColor)
		{
			ImagenEntrada.ColorSpace = ColorSpace.CMYK;
			ImagenEntrada.SetProfile(PerfilColor);
		}

		#endregion Métodos ImageMagick

		#region Métodos System.Drawing.Image

		/// <summary>
		/// Corta y rota una imagen
		/// </summary>
		/// <param name="ImagenEntrada">La imagen a editar</param>
		/// <param name="Ancho">Ancho del mapa de bits resultante</param>
		/// <param name="Alto">Alto del mapa de bits resultante</param>
		/// <param name="ZonaACortar">Region de la imagen a cortar</param>
		/// <param name="AnguloARotar">Angulo al que se rotara la carta acabado el corte</param>
		/// <returns>Image con el corte y rotado del fichero de entrada</returns>
		public static Image CortayRotaImage(Image ImagenEntrada, int Ancho, int Alto, Rectangle ZonaACortar, RotateFlipType AnguloARotar)
		{
			Bitmap _Image = new(Ancho, Alto, ImagenEntrada.PixelFormat);
			_Image.SetResolution(ImagenEntrada.HorizontalResolution, ImagenEntrada.VerticalResolution);
			for (int IndexPropiedad = 0; IndexPropiedad < ImagenEntrada.PropertyItems.Length; IndexPropiedad++)
			{
				PropertyItem PropiedadImagenActual = ImagenEntrada.GetPropertyItem(ImagenEntrada.PropertyItems[IndexPropiedad].Id);
				if (PropiedadImagenActual != null)
				{
					_Image.SetPropertyItem(PropiedadImagenActual);
				}
			}
			using (Graphics _Grafico = Graphics.FromImage(_Image))
			{
				_Grafico.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				_Grafico.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				_Grafico.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				_Grafico.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				_Grafico.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				Rectangle _CajaRectangulo = new(0, 0, Ancho, Alto);
				_Grafico.DrawImage(ImagenEntrada, _CajaRectangulo, ZonaACortar, GraphicsUnit.Pixel);
			}
			_Image.RotateFlip(AnguloARotar);
			return _Image;
		}

		/// <summary>
		/// Crea un mapa de bits con la resolución y tamaño establecidos por parámetros
		/// </summary>
		/// <param name="Tamano">Tamaño del mapa de bits en pixeles</param>
		/// <param name="Resolucion">Resolución del mapa de bits</param>
		/// <returns>Bitmap</returns>
		public static Bitmap CreaMapadeBits(Size Tamano, int Resolucion)
		{
			Bitmap Mapa = new(Tamano.Width, Tamano.Height);
			Mapa.SetResolution(Resolucion, Resolucion);
			return Mapa;
		}

		/// <summary>
		/// Crea un mapa de bits con la resolución, tamaño y color establecido por parámetros
		/// </summary>
		/// <param name="Tamano">Tamaño del mapa de bits en pixeles</param>
		/// <param name="Resolucion">Resolución del mapa de bits</param>
		/// <returns>Bitmap</returns>
		public static Image CreaMapadeBitsAImagen(Size Tamano, int Resolucion)
		{
			Bitmap Mapa = CreaMapadeBits(Tamano, Resolucion);
			Graphics.FromImage(Mapa).Clear(ConfiguracionPrograma.Color_Blanco.DevuelveColor_WinForm());
			return Mapa;
		}

		#endregion Métodos System.Drawing.Image

		/// <summary>
		/// Devuelve la ruta de la imagen del hexágono del dado
		/// </summary>
		public static string CreaHexagonoDado()
		{
			return ConfiguracionPrograma.RutaArchivosImagenes + "hexa.png";
		}

		/// <summary>
		/// Crea el patrón de la trasera en una sola imagen, acelera mucho el proceso en vez de introducir una a una todas las tiles para cada 100 cartas (10 columnas x 15 filas = 1500 imagenes a medio mega cada una, que son más de 700 megas), 50 veces más rápido y usando 0 megas adicionales cuando uso este sistema de creación de imagen.
		/// </summary>
		/// <returns>String con la ruta del fichero creado</returns>
		public static string CreaPatronTrasera(ConfiguracionProyectoVActual Configuracion)
		{
			string RutaPatron = ConfiguracionPrograma.RutaFicherosTemporales + "Imagen_Patron_temp.jpg";
			// The pattern always uses this one fixed temporary file, so each call replaces the
			// previous one.
			FuncionesGenerales.BorrarFichero(RutaPatron);
			Image PatronTrasera = Image.FromFile(Configuracion.CaraTraseraIgual.Ruta);
			PuntoXYDoble DatosTrasera = new() { X = Configuracion.ConfiguracionCaraTrasera.Tamano.X.Inch, Y = Configuracion.ConfiguracionCaraTrasera.Tamano.Y.Inch };

			//calculo tamaño de hoja
			PuntoXYDoble HojaConDecimales = new() { X = Configuracion.DisposicionImpresionProyecto.Papel.Tamano.X.Inch / DatosTrasera.X, Y = Configuracion.DisposicionImpresionProyecto.Papel.Tamano.Y.Inch / DatosTrasera.Y };
			// Math.Floor gives the number of whole tiles drawn in the loop. The leftover fraction
			// is filled from copies below.
			PuntoXY HojaEnteros = new() { X = Convert.ToInt32(Math.Floor(HojaConDecimales.X)), Y = Convert.ToInt32(Math.Floor(HojaConDecimales.Y)) };
			// Each tile is scaled by the fractional number of backs that fit on the sheet.
			// Example: an 8.5 in sheet with a 2.5 in back fits 3.4 columns, so a 750 px tile gives
			// a 2550 px wide pattern with 3 full columns.
			PuntoXY TamanoOriginal = new() { X = Convert.ToInt32(Math.Round(PatronTrasera.Size.Width * HojaConDecimales.X)), Y = Convert.ToInt32(Math.Round(PatronTrasera.Size.Height * HojaConDecimales.Y)) };
			Rectangle _CajaRectangulo;
			Image ImagenRotada;
			Bitmap _Bitmap = new(TamanoOriginal.X, TamanoOriginal.Y);
			_Bitmap.SetResolution(PatronTrasera.HorizontalResolution, PatronTrasera.VerticalResolution);
			using (Graphics _Grafico = Graphics.FromImage(_Bitmap))
			{
				for (int i = 0; i < HojaEnteros.X; i++)//Dibujamos las cartas en horizontal
				{
					for (int j = 0; j < HojaEnteros.Y; j++)//Dibujamos las cartas en vertical
					{
						PuntoXY MarcoCarta = new(i * PatronTrasera.Size.Width, j * PatronTrasera.Size.Height);
						_Grafico.DrawImage(PatronTrasera, MarcoCarta.X, MarcoCarta.Y);
					}
				}

				//Columna restante, Estimo que siempre sobrara la última columna ya que por ahora se trabaja siempre al límite.
				_CajaRectangulo = new Rectangle(0, 0, TamanoOriginal.X - PatronTrasera.Size.Width, TamanoOriginal.Y);
				ImagenRotada = CortayRotaImage(_Bitmap, TamanoOriginal.X - PatronTrasera.Size.Width, TamanoOriginal.Y, _CajaRectangulo, RotateFlipType.RotateNoneFlipNone);
				_Grafico.DrawImage(ImagenRotada, HojaEnteros.X * PatronTrasera.Size.Width, 0);

				//Fila restante, Estimo que siempre sobrara la última fila ya que por ahora se trabaja siempre al límite.
				_CajaRectangulo = new Rectangle(0, 0, TamanoOriginal.X, TamanoOriginal.Y - PatronTrasera.Size.Height);
				// Same for rows: the drawn pattern less one tile height is pasted below the last
				// full row. Columns come first, so the bottom strip also carries the partial
				// column.
				ImagenRotada = CortayRotaImage(_Bitmap, TamanoOriginal.X, TamanoOriginal.Y - PatronTrasera.Size.Height, _CajaRectangulo, RotateFlipType.RotateNoneFlipNone);
				_Grafico.DrawImage(ImagenRotada, 0, HojaEnteros.Y * PatronTrasera.Size.Height);
				ImagenRotada.Dispose();
			}
			// Save with no format argument falls back to PNG data, even though the file name ends
			// in .jpg.
			_Bitmap.Save(RutaPatron);
			PatronTrasera.Dispose();
			return RutaPatron;
		}

		public static MagickFormat DevuelveMagickFormatImagen(string Extension)
		{
			string NombreExtension = Extension;
			if (Extension[0] == '.')
			{
				// A leading dot is removed. Example: ".jpg" becomes "jpg", then "Jpg" once the
				// first letter is upper-cased and the rest lower-cased.
				NombreExtension = NombreExtension[^(Extension.Length - 1)..];
			}
			string ExtensionSinPunto = NombreExtension[1..];
			NombreExtension = char.ToUpper(NombreExtension[0]) + ExtensionSinPunto.ToLower();
			// The title-casing would give "Webp", but the enum member is "WebP".
			if (NombreExtension == "Webp")
			{
				NombreExtension = "WebP";
			}
			// Enum.Parse throws for any extension with no matching MagickFormat member. An empty
			// string also fails at index 0 above.
			MagickFormat FormatoImagen = (MagickFormat)Enum.Parse(typeof(MagickFormat), NombreExtension);
			return FormatoImagen;
		}

		/// <summary>
		/// Establece el formato de imagen según la extensión pasada como parámetro
		/// </summary>
		/// <param name="Extension">Extensión del fichero de imagen</param>
		/// <returns>System.Drawing.Imaging.ImageFormat</returns>
		public static ImageFormat DevuelveImageFormat(string Extension)
		{
			return Extension.ToLower() switch
			{
				".bmp" or ".bmp3" => ImageFormat.Bmp,
				".exif" => ImageFormat.Exif,
				".gif" => ImageFormat.Gif,
				".jpg" or ".jpeg" => ImageFormat.Jpeg,
				".png" => ImageFormat.Png,
				".tif" or ".tiff" => ImageFormat.Tiff,
				_ => ImageFormat.Jpeg,
			};
		}

		/// <summary>
		/// Devuelve la posición en la cadena en la que tiene que comenzar por la derecha el número de cartas
		/// </summary>
		private static int DevuelveNumeroCopias_EstableceInicioNumero(string nombre)
		{
			string NombreSinExtension = Path.GetFileNameWithoutExtension(nombre);
			int j = NombreSinExtension.Length;
			do
			{
				// The scan goes back from the last character over digits and stops on the first
				// non-digit or at index 0. Example: "Orco_x12" stops on the 'x' at index 5.
				j--;
			} while (char.IsDigit(NombreSinExtension[j]) && j > 0);	// END While char.IsDigit							
			return j;
		}

		/// <summary>
		/// Si el nombre del fichero termina con la sintaxis "x52" devuelve ese número, ojo solo funciona con la extensión xnúmero, si es "x1" devuelve 1, Si el número no es parcial la función devuelve 1.
		/// </summary>
		/// <param name="Nombre">Ruta del fichero</param>
		/// <returns>Valor entero y establece el valor como multiplicador de cartas (no de fichero, es decir, si el nombre es "1xESCO.jpg" -> 1, si es "1xESCO5.jpg" -> 1, por lo tanto "ESCO.jpg" -> 1, "ESCO5.jpg" -> 1 , "Pepe.jpg" -> 1)</returns>
		public static int DevuelveNumeroCopias(string nombre)
		{
			// A null or empty name returns 0, while every other non-matching name returns 1.
			if (nombre == null || nombre == string.Empty)
			{
				return 0;
			}
			string NombreSinExtension = Path.GetFileNameWithoutExtension(nombre);
			int j = DevuelveNumeroCopias_EstableceInicioNumero(nombre);
			// The last character is not a digit, so there is no count suffix.
			if (j + 1 == NombreSinExtension.Length)
			{
				return 1;
			}
			// The digits count only when they come right after an 'x' or 'X'. "ESCO5" stops on 'O'
			// and gives 1.
			if (char.ToLower(NombreSinExtension[j]) != 'x')
			{
				return 1;
			}
			// These are the characters after the 'x'. Example: "Orco_x12" has length 8 and j 5, so
			// the last 2 characters give "12".
			string nCopiasTemp = NombreSinExtension[^(NombreSinExtension.Length - j - 1)..];
			if (nCopiasTemp == string.Empty)
			{
				return 1;
			}
			else
			{
				try
				{
					j = Convert.ToInt32(nCopiasTemp);
				}
				catch
				{
					// Digits too long for an int give 1.
					j = 1;
				}
			}
			return j;
		}

		/// <summary>
		/// Comprueba si la imagen pertenece al espacio de color CMYK
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static Error EsCMYK_ImageMagick(string source)
		{
			Error Errores = new();
			MagickImageInfo Imagen = new(source);
			Errores.HayError = (Imagen.ColorSpace == ColorSpace.CMYK);
			return Errores;
		}

		/// <summary>
		/// Utilizo ImageMagick para comprobar si un fichero es imagen válida o corrupta
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static Error EsCorrupta(string source)
		{
			Error Errordevolver = new();
			try
			{
				MagickImageInfo Imagen = new(source);
				// The info object is only read to check that the file parses. Any exception marks
				// the file as corrupt.
				FuncionesGenerales.LimpiarGC();
				
				Errordevolver.HayError = false;
			}
			catch
			{
				Errordevolver.Message = source + " - " + FuncionesGenerales.DevuelveCadenaRecurso("Imagen_Corrupta");
				Errordevolver.HayError = true;
			}
			return Errordevolver;
		}

		/// <summary>
		/// Realiza el espejeado para obtener una portada de libro válida, de tipo portada o lomo (no contempla contraportada de momento)
		/// </summary>
		/// <param name="ImagenEntrada">El objeto imagen que trabaja</param>
		/// <returns></returns>
		public static Image EfectoEspejoImage_Libro(Image ImagenEntrada, ConfiguracionPortadaLibro Configuracion, FormPortadaLibroModelo.RutasImagenes CaraActual)
		{
			//https://stackoverflow.com/a/15018498	
			int Ancho = ImagenEntrada.Size.Width;
			int Alto = ImagenEntrada.Size.Height;

			//calcular tamanio mayorResiduo
			PuntoXUnit TamanioFinal = new() { X = Configuracion.TamanoPortada.X + Configuracion.Sangrado, Y = Configuracion.TamanoPortada.Y + (2 * Configuracion.Sangrado) };

			if (CaraActual == FormPortadaLibroModelo.RutasImagenes.Lomo)
			{

				TamanioFinal.X -= Configuracion.Sangrado;

			}

			// Pixel size is scaled by the inch ratio. Example: 1800 × 2700 px gives 1800 × 6.125 /
			// 6 = 1837.5, rounded to 1838, and 2700 × 9.25 / 9 = 2775.
			int ImagenMayorAncho = Convert.ToInt32(ImagenEntrada.Size.Width * (TamanioFinal.X.Inch / Configuracion.TamanoPortada.X.Inch));
			int ImagenMayorAlto = Convert.ToInt32(ImagenEntrada.Size.Height * (TamanioFinal.Y.Inch / Configuracion.TamanoPortada.Y.Inch));

			//crear imagen blanca mayorResidual
			Bitmap _Image = new(ImagenMayorAncho, ImagenMayorAlto, ImagenEntrada.PixelFormat);
			_Image.SetResolution(ImagenEntrada.HorizontalResolution, ImagenEntrada.VerticalResolution);

			//capturar aspecto de la imagen
			using (Graphics _Grafico = Graphics.FromImage(_Image))
			{
				_Grafico.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				_Grafico.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				_Grafico.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				_Grafico.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				_Grafico.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				// CentroAncho is the whole extra width, all on one side. CentroAlto is half the
				// extra height. With the numbers above that is 38 and 37.
				int CentroAncho = ImagenMayorAncho - Ancho;
				int CentroAlto = Convert.ToInt32((ImagenMayorAlto - Alto) / 2);

				// The left face is drawn right-aligned so its bleed is on the left. The other
				// faces are drawn at x 0 so any bleed is on the right.
				if (CaraActual == FormPortadaLibroModelo.RutasImagenes.Izquierda)
				{
					_Grafico.DrawImage(ImagenEntrada, CentroAncho, CentroAlto);
				}
				else
				{
					_Grafico.DrawImage(ImagenEntrada, 0, CentroAlto);
				}
				Rectangle _CajaRectangulo;
				Image ImagenEspejada;
				if (CaraActual == FormPortadaLibroModelo.RutasImagenes.Izquierda)
				{
					//lateralIzquierda espejada en L
					_CajaRectangulo = new Rectangle(CentroAncho, CentroAlto, CentroAncho, Alto);
					ImagenEspejada = CortayRotaImage(_Image, CentroAncho, Alto, _CajaRectangulo, RotateFlipType.RotateNoneFlipX);

					_Grafico.DrawImage(ImagenEspejada, 0, CentroAlto);
				}

				if (CaraActual == FormPortadaLibroModelo.RutasImagenes.Derecha)
				{
					//lateralDerecha espejada en L
					int PosicionXCortar = Ancho - CentroAncho;
					// The strip is taken from the right edge of the drawn image and mirrored into
					// the area just past it.
					_CajaRectangulo = new Rectangle(PosicionXCortar, CentroAlto, CentroAncho, Alto);
					ImagenEspejada = CortayRotaImage(_Image, CentroAncho, Alto, _CajaRectangulo, RotateFlipType.RotateNoneFlipX);

					_Grafico.DrawImage(ImagenEspejada, Ancho, CentroAlto);
				}

				//superior Espejada
				_CajaRectangulo = new Rectangle(0, CentroAlto, ImagenMayorAncho, CentroAlto);
				// The first image rows, just below the top band, are flipped into the band. The
				// bottom band mirrors the last image rows the same way.
				ImagenEspejada = CortayRotaImage(_Image, ImagenMayorAncho, CentroAlto, _CajaRectangulo, RotateFlipType.RotateNoneFlipY);
				_Grafico.DrawImage(ImagenEspejada, 0, 0);

				//inferior Espejada
				_CajaRectangulo = new Rectangle(0, Alto, ImagenMayorAncho, CentroAlto);
				ImagenEspejada = CortayRotaImage(_Image, ImagenMayorAncho, CentroAlto, _CajaRectangulo, RotateFlipType.RotateNoneFlipY);
				_Grafico.DrawImage(ImagenEspejada, 0, ImagenMayorAlto - CentroAlto);
				ImagenEspejada.Dispose();
			}
			return _Image;
		}

		/// <summary>
		/// Convierte un BitmapSource en un MagickImage
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static MagickImage FromBitmapSource(BitmapSource source)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));

			// The image goes through PNG in memory so Magick gets full pixel data with alpha.
			PngBitmapEncoder pngEncoder = new();
			pngEncoder.Frames.Add(BitmapFrame.Create(source));
			MemoryStream stream = new();
			pngEncoder.Save(stream);
			stream.Position = 0;
			return new MagickImage(stream);
		}

		public static MagickImage EfectoEspejo_MarcoImagen(string Ruta, XUnit TamanoMarcoExterior)
		{
			MagickImage ImagenEntrada = new(Ruta);
			ImagenEntrada.ResetPage();
			PuntoXY ImagenOriginalTamano = new() { X = Convert.ToInt32(ImagenEntrada.Width), Y = Convert.ToInt32(ImagenEntrada.Height) };
			//Calculamos el nuevo tamaño añadiendo el marco exterior a cada lado.
			PuntoXY Imagen_TamanoFinal = EscalaAAplicar_PorTamano(TamanoMarcoExterior, ImagenOriginalTamano, ImagenEntrada.Density);
			return EfectoEspejoImageMagick_CMYK(ImagenEntrada, Imagen_TamanoFinal, true);
		}

		/// <summary>
		/// Comprueba si el fichero es de extensión de imagen válida para este programa
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static bool EsImagen(string source)
		{
			bool DevolverValor = false;
			// The comparison ignores case because the path is lower-cased first.
			source = source.ToLower();
			for (int Extension = 0; Extension < ImagenesSoportadas.CuantasExtensiones_Extendidas; Extension++)
			{
				if (source.EndsWith(ImagenesSoportadas.ListadoExtensionesImagenes[Extension, 1]))
				{
					return true;
				}
			}
			return DevolverValor;
		}

		/// <summary>
		/// Aplica un efecto de tipo "corrección de color" a las imágenes utilizando la librería ImageMagick
		/// </summary>
		/// <param name="ImagenEntrada">La imagen a editar</param>
		/// <param name="RadioLocal">Radio de aplicación del blur</param>
		/// <param name="SigmaLocal">Intensidad del worked pixel neighborhood</param>
		/// <param name="IDEfecto">El efecto que queremos aplicar, tipo inteno</param>
		/// <returns>MagickImage</returns>
		public static void EfectoSencilloImageMagick_V2(ref MagickImage ImagenEntrada, double RadioLocal, double SigmaLocal, TiposEfectos IDEfecto)
		{
			switch (IDEfecto)
			{
				case TiposEfectos.Blur:
					// With no size given, Magick's own default blur is used, since Blur(0, 0) blurs nothing.
					if (RadioLocal == 0 && SigmaLocal == 0)
						ImagenEntrada.Blur();
					else
						ImagenEntrada.Blur(RadioLocal, SigmaLocal);
					break;
				case TiposEfectos.Contraste:
					ImagenEntrada.Contrast();
					break;
				case TiposEfectos.Autolevel:
					ImagenEntrada.AutoLevel();
					break;
			};//solo 3 efectos de ImageMagick aprobados.
		}

		/// <summary>
		/// Calcula el nuevo tamaño de la imagen en función del tamaño del marco exterior.
		/// </summary>
		/// <param name="Configuracion"></param>
		/// <param name="Imagen_TamanoOriginal"></param>
		/// <returns></returns>
		private static PuntoXY EscalaAAplicar_PorTamano(XUnit TamanoMarcoExterior, PuntoXY Imagen_TamanoOriginal, Density Densidad)
		{
			PuntoXY Imagen_TamanoFinal = new() { X = Imagen_TamanoOriginal.X, Y = Imagen_TamanoOriginal.Y };
			// The frame is added on both sides. Example: 0.125 in at 300 ppi is 37.5,
			// Convert.ToInt32 rounds it to 38, and the width grows by 76 px.
			Imagen_TamanoFinal.X += 2 * Convert.ToInt32(TamanoMarcoExterior.Inch * Densidad.X);
			Imagen_TamanoFinal.Y += 2 * Convert.ToInt32(TamanoMarcoExterior.Inch * Densidad.Y);
			return Imagen_TamanoFinal;
		}

		/// <summary>
		/// Calcula el nuevo tamaño de la imagen en función del tamaño base de carta en la apalicación
		/// </summary>
		/// <param name="Configuracion"></param>
		/// <param name="Imagen_TamanoOriginal"></param>
		/// <returns></returns>
		private static PuntoXY EscalaAAplicar(ConfiguracionProyectoVActual Configuracion, CaraDeCarta.EnumTipoCara CaraActual, PuntoXY Imagen_TamanoOriginal)
		{
			//Calculamos la escala a aplicar, que será la contraria a la que hemos tenido para bajar el tamaño de la misma. 
			PuntoXUnit CaraTamanoReferencia = new() { X = Configuracion.ConfiguracionCaraFrontal.Tamano.X, Y = Configuracion.ConfiguracionCaraFrontal.Tamano.Y };
			// Back faces use the back-face size, and every other face type uses the front size.
			if (CaraActual == CaraDeCarta.EnumTipoCara.Trasera)
			{
				CaraTamanoReferencia.X = Configuracion.ConfiguracionCaraTrasera.Tamano.X;
				CaraTamanoReferencia.Y = Configuracion.ConfiguracionCaraTrasera.Tamano.Y;
			}

			// The grid size is scaled back by the ratio of face size to grid card size. Example:
			// face 69 mm, grid card 63 mm, 630 px wide gives 630 × 69 / 63 = 690 px.
			return new PuntoXY() { X = Convert.ToInt32(Imagen_TamanoOriginal.X * (CaraTamanoReferencia.X.Millimeter / Configuracion.CuadriculaProyecto.TamanoCarta.X.Millimeter)), Y = Convert.ToInt32(Imagen_TamanoOriginal.Y * (CaraTamanoReferencia.Y.Millimeter / Configuracion.CuadriculaProyecto.TamanoCarta.Y.Millimeter)) };
		}

		/// <summary>
		/// Convierte un Mapa de bits en un IMagickImage V1,5 (Nueva). La trae de nuevo a su tamaño original
		/// </summary>
		/// <param name="ImagenEntrada"></param>
		/// <returns></returns>
		public static MagickImage EfectoEspejoImageMagick_V1_5(MagickImage ImagenEntrada, ConfiguracionProyectoVActual Configuracion, CaraDeCarta.EnumTipoCara CaraActual)
		{
			PuntoXY ImagenOriginalTamano = new() { X = Convert.ToInt32(ImagenEntrada.Width), Y = Convert.ToInt32(ImagenEntrada.Height) };
			PuntoXY Imagen_TamanoFinal = EscalaAAplicar(Configuracion, CaraActual, ImagenOriginalTamano);
			return EfectoEspejoImageMagick_CMYK(ImagenEntrada, Imagen_TamanoFinal, false);
		}

		/// <summary>
		/// Para Magick las imágenes se prepara a partir de su tamaño Minimo.
		/// </summary>
		private static PuntoXYUint EfectoEspejoImageMagick_CMYK_ColocarEnCentro(ref MagickImage NuevaImagen, MagickImage ImagenEntrada, PuntoXYUint ImagenMenor, PuntoXYUint ImagenMayor)
		{
			//Se introduce la imagen del tamaño inicial a bajar de tamaño en el escalado para tener unos márgenes en los que trabajar. 
			MagickGeometry GeometriaImagenEntrada = new() { Width = ImagenMenor.X, Height = ImagenMenor.Y, X = 0, Y = 0, IgnoreAspectRatio = true };
			// Scale with IgnoreAspectRatio sets both sides exactly, so the proportions may change
			// slightly.
			ImagenEntrada.Scale(GeometriaImagenEntrada);
			//Actualizamos los datos para aprovechar el cálculo, hasta ahora los datos sin referenciados en el programa.
			PuntoXYUint DondeCentro = new() { X = (ImagenMayor.X - ImagenMenor.X) / 2, Y = (ImagenMayor.Y - ImagenMenor.Y) / 2 };
			//Aplica que Imagen se aplica en que posición.
			NuevaImagen.Composite(ImagenEntrada, Convert.ToInt32(DondeCentro.X), Convert.ToInt32(DondeCentro.Y));
			return DondeCentro;
		}

		/// <summary>
		/// Para Magick las imágenes se prepara a partir de su tamaño Minimo. 
		/// </summary>
		private static MagickImage EfectoEspejoImageMagick_CMYK_InicializaImagen(MagickImage ImagenEntrada, PuntoXYUint ImagenMayor)
		{
			//Se carga una imagen que representa el 0-0 de la imagen.
			MagickImage NuevaImagen = new(ConfiguracionPrograma.RutaArchivosImagenes + "blanco.jpg");
			// The profile is copied before ColorSpace is set, so the canvas matches the input's
			// profile and colour space before anything is composited onto it.
			var CP = ImagenEntrada.GetColorProfile();
			if (CP != null)
				NuevaImagen.SetProfile(CP);
			NuevaImagen.ColorSpace = ImagenEntrada.ColorSpace;
			//Se aplica la escala a la imagen
			MagickGeometry GeometriaNuevaImagen = new() { Width = ImagenMayor.X, Height = ImagenMayor.Y, X = 0, Y = 0, IgnoreAspectRatio = true };
			NuevaImagen.Resize(GeometriaNuevaImagen);
			// The density is copied last, because Resize may leave the stock image's own density
			// in place.
			NuevaImagen.Density = new Density(ImagenEntrada.Density.X, ImagenEntrada.Density.Y, ImagenEntrada.Density.Units);
			return NuevaImagen;
		}

		private static void EfectoEspejoImageMagick_CMYK_Superior(ref MagickImage NuevaImagen, uint DondeCentroY)
		{
			// A band of 0 px (no bleed) has nothing to fill; Crop would read the 0 as the whole image.
			if (DondeCentroY == 0) return;
			//Se crea un espejo del contenido de a imagen que estamos aplicando al encontrarnos dentro de los márgenes marcados por la nueva imagen.
			MagickImage ImagenMenor = (MagickImage)NuevaImagen.Clone();
			// Only the top 2 × DondeCentroY rows are kept: the empty top band plus the same number
			// of image rows. After Flip, the first DondeCentroY rows are those image rows
			// reversed, and they fill the top band.
			ImagenMenor.Crop(NuevaImagen.Width, 2 * DondeCentroY);
			//Tomamos el primer cuadrante para invertirlo
			MagickGeometry GeometriaNuevaImagen = new() { Width = ImagenMenor.Width, Height = DondeCentroY, X = 0, Y = 0, IgnoreAspectRatio = true };
			//Se invierte la imagen pequeña
			ImagenMenor.Flip();
			NuevaImagen.CopyPixels(ImagenMenor, GeometriaNuevaImagen, 0, 0);
			//Listo este cuadrante ahora hacemo lo mismo para el resto  
		}

		private static void EfectoEspejoImageMagick_CMYK_LateralDerecho(MagickImage ImagenEntrada, ref MagickImage NuevaImagen, PuntoXYUint DondeCentro)
		{
			//Se crea un espejo del contenido de a imagen que estamos aplicando al encontrarnos dentro de los márgenes marcados por la nueva imagen.
			MagickImage ImagenMenor = (MagickImage)ImagenEntrada.Clone();
			// Flop comes before Crop, so the crop keeps the mirrored right edge of the image, not
			// its left edge.
			ImagenMenor.Flop();
			//Se corrige un píxel de ancho cuando la diferencia de tamaños es impar
			int CorreccionAncho = 0;
			// This is the same odd-difference case for the width: the right band needs one more
			// column than DondeCentro.X. Example: canvas 1001 wide, image 900, DondeCentro.X 50;
			// 900 differs from 901, so 51 columns are copied at x = 1001 - 51 = 950.
			if (ImagenEntrada.Width != NuevaImagen.Width - (2 * DondeCentro.X))
			{
				CorreccionAncho++;
			}
			if (DondeCentro.X + CorreccionAncho == 0) return;
			ImagenMenor.Crop(Convert.ToUInt32(DondeCentro.X + CorreccionAncho), ImagenEntrada.Height);
			MagickGeometry GeometriaImagenMenor = new() { Width = ImagenMenor.Width, Height = Convert.ToUInt32(ImagenEntrada.Height + CorreccionAncho), X = 0, Y = 0, IgnoreAspectRatio = true };
			NuevaImagen.CopyPixels(ImagenMenor, GeometriaImagenMenor, Convert.ToInt32((NuevaImagen.Width - ImagenMenor.Width)), Convert.ToInt32(DondeCentro.Y));
		}

		private static void EfectoEspejoImageMagick_CMYK_LateralIzquierdo(MagickImage ImagenEntrada, ref MagickImage NuevaImagen, PuntoXYUint DondeCentro)
		{
			if (DondeCentro.X == 0) return;
			//Se crea un espejo del contenido de a imagen que estamos aplicando al encontrarnos dentro de los márgenes marcados por la nueva imagen.
			MagickImage ImagenMenor = (MagickImage)ImagenEntrada.Clone();
			// The left side crops first and flops after, so the band is the image's own left edge
			// mirrored against it.
			ImagenMenor.Crop(DondeCentro.X, ImagenEntrada.Height);
			ImagenMenor.Flop();
			MagickGeometry GeometriaImagenMenor = new() { Width = ImagenMenor.Width, Height = ImagenEntrada.Height, X = 0, Y = 0, IgnoreAspectRatio = true };
			NuevaImagen.CopyPixels(ImagenMenor, GeometriaImagenMenor, 0, Convert.ToInt32(DondeCentro.Y));
		}

		private static void EfectoEspejoImageMagick_CMYK_Inferior(ref MagickImage NuevaImagen, uint DondeCentroY,uint ImagenEntradaHeight)
		{
			//se calcula donde aplicar la Imagen_2, y el cálculo es igual que superior.
			uint AlturaCorrecta = DondeCentroY + ((NuevaImagen.Height - ImagenEntradaHeight) % 2);//si el rest es 1 (impar) le sumo 1 o si es 0(par) le sumo 0.
			if (AlturaCorrecta == 0) return;
			MagickImage ImagenMenor = (MagickImage)NuevaImagen.Clone();
			ImagenMenor.Flip();
			// After Flip the canvas bottom is at the top, so these 2 × AlturaCorrecta rows are the
			// bottom band plus the same number of image rows, upside down.
			ImagenMenor.Crop(NuevaImagen.Width, Convert.ToUInt32(2 * AlturaCorrecta));
			// Y = AlturaCorrecta takes the second half of the flipped strip, which is the last
			// image rows mirrored, and pastes them right under the image.
			MagickGeometry GeometriaNuevaImagen = new() { Width = ImagenMenor.Width, Height = AlturaCorrecta, X = 0, Y = Convert.ToInt32(AlturaCorrecta), IgnoreAspectRatio = true };
			NuevaImagen.CopyPixels(ImagenMenor, GeometriaNuevaImagen, 0, Convert.ToInt32(ImagenEntradaHeight + DondeCentroY));
		}

		/// <summary>
		/// Aplica el efecto espejo a la imagen colocándola en el centro de una imagen de mayor tamaño
		/// </summary>
		/// <param name="ImagenEntrada"></param>
		/// <param name="EsMayor">Verdadero si el nuevo tamaño es el mayor de los dos</param>
		/// <returns></returns>
		private static MagickImage EfectoEspejoImageMagick_CMYK(MagickImage ImagenEntrada, PuntoXY Imagen_NuevoTamano, bool EsMayor)
		{
			PuntoXYUint ImagenMenor = new(ImagenEntrada.Width, ImagenEntrada.Height);
			PuntoXYUint ImagenMayor = new(Convert.ToUInt32(Imagen_NuevoTamano.X), Convert.ToUInt32(Imagen_NuevoTamano.Y));
			//Si el nuevo tamaño es el menor se intercambian los tamaños.
			if (!EsMayor)
			{
				PuntoXYUint Intercambio = ImagenMayor;
				ImagenMayor = ImagenMenor;
				ImagenMenor = Intercambio;
			}
			//Para Magick las imágenes se preparan a partir de su tamaño Minimo.
			//Se carga una imagen que representa el 0-0 de la imagen.
			MagickImage NuevaImagen = EfectoEspejoImageMagick_CMYK_InicializaImagen(ImagenEntrada, ImagenMayor);
			//Se introduce la imagen del tamaño inicial a bajar de tamaño en el escalado para tener unos márgenes en los que trabajar. 
			PuntoXYUint DondeCentro = EfectoEspejoImageMagick_CMYK_ColocarEnCentro(ref NuevaImagen, ImagenEntrada, ImagenMenor, ImagenMayor);
			//Proceso para Magick las imágenes se preparan a partir de su tamaño Minimo.
			EfectoEspejoImageMagick_CMYK_LateralIzquierdo(ImagenEntrada, ref NuevaImagen, DondeCentro);
			EfectoEspejoImageMagick_CMYK_LateralDerecho(ImagenEntrada, ref NuevaImagen, DondeCentro);
			EfectoEspejoImageMagick_CMYK_Superior(ref NuevaImagen, DondeCentro.Y);
			// The sides run before top and bottom, so the corner areas get mirrored copies of the
			// already-filled side bands.
			EfectoEspejoImageMagick_CMYK_Inferior(ref NuevaImagen, DondeCentro.Y,ImagenEntrada.Height);
			return NuevaImagen;
		}

		/// <summary>
		/// Realiza el espejeado para obtener una portada de libro válida, de tipo portada o lomo (no contempla contraportada de momento)
		/// </summary>
		/// <param name="ImagenEntrada">El objeto imagen que trabaja</param>
		/// <returns></returns>
		public static void EfectoEspejoImageMagick_Libro(ref MagickImage ImagenEntrada, ConfiguracionPortadaLibro Configuracion, FormPortadaLibroModelo.RutasImagenes CaraActual)
		{
			//Actualizamos los datos para modificarlos.
			Bitmap MapaDeBits = ImagenEntrada.ToBitmap();
			//Si la imagen es correcta no hay ninguna operación
			PuntoXYUint Densidad = Comprueba_Modifica_Densidad(ImagenEntrada.Density);			
			MapaDeBits.SetResolution(Densidad.X, Densidad.Y);
			//Aplico el algoritmo que posee el resto del programa, ya que valora. 1. El reescalado, 2. La densidad de la imagen.
			Image Imagen = EfectoEspejoImage_Libro(MapaDeBits, Configuracion, CaraActual);
			ImagenEntrada = ConvertirImageAMagickImage(Imagen);
			MapaDeBits.Dispose();
			Imagen.Dispose();
		}

		public static Color RGB_Color_A_Borrar(Color BackgroundColor, ref MagickColor IColor_A_Borrar)
		{
			//Se toma un color una unidad por debajo del color de fondo, esto permite aplicar los efectos Y tener un color que borrar.
			int Red = BackgroundColor.R - 1;
			int Green = BackgroundColor.G - 1;
			int Blue = BackgroundColor.B - 1;
			if (Red < 0)
			{
				Red = 0;
			}

			if (Green < 0)
			{
				Green = 0;
			}

			if (Blue < 0)
			{
				Blue = 0;
			}

			// Pure black would come out as 0,0,0, so blue is set to 1. The result is never 0,0,0.
			if (Red == 0 && Green == 0 && Blue == 0)
			{
				Blue = 1;
			}

			// Both return paths carry the same RGB values, one as a MagickColor through the ref
			// parameter and one as a System.Drawing colour.
			IColor_A_Borrar = MagickColor.FromRgb
				(
					Convert.ToByte(Red),
					Convert.ToByte(Green),
					Convert.ToByte(Blue)
				);
			return Color.FromArgb(Red, Green, Blue);
		}

		/// <summary>
		/// Aplica los efectos de mascara a las cartas
		/// </summary>
		/// <param name="EfectoAAplicar"></param>
		/// <param name="ImagenEntrada"></param>
		/// <param name="Parametro"></param>
		private static void AplicaEfectoMascara(TiposEfectos EfectoAAplicar, ref MagickImage ImagenEntrada, int Parametro, Color BackgroundColor)
		{			
			Size Tamano = new(Convert.ToInt32(ImagenEntrada.Width), Convert.ToInt32(ImagenEntrada.Height));
			PuntoXY Dpis = new(Convert.ToInt32(ImagenEntrada.Density.X), Convert.ToInt32(ImagenEntrada.Density.Y));
			MagickColor IColorABorrar = new();
			Color Color_a_Borrar = RGB_Color_A_Borrar(BackgroundColor, ref IColorABorrar);
			switch (EfectoAAplicar)
			{
				case TiposEfectos.Esquinas_Redondeadas:
					// AddArc takes the bounding box, which is the diameter, so doubling makes
					// Tamano act as the corner radius in pixels. Example: 20 becomes a 40 px box.
					Parametro *= 2;//Para hacer más notoria la diferencia entre el tamaño de la esquinas
					CreaImagenEsquinasRedondeadas(Tamano, Dpis, Parametro, Color_a_Borrar);
					break;
				case TiposEfectos.TokenCircular:
					CreaImagenMascaraCircular(Tamano, Dpis, Color_a_Borrar);
					break;
				case TiposEfectos.TokenHexagono or TiposEfectos.TokenPentagono:
					int Lados = 6;
					if (EfectoAAplicar == TiposEfectos.TokenPentagono)
					{
						Lados = 5;
					}
					CreaImagenMascaraHexagonal(Tamano, Dpis, Parametro, Lados, Color_a_Borrar);
					break;
			}
			// The mask is read from the file the Crea… method just wrote, so the switch must run
			// first. With any other effect value no mask is written here, and whatever file is
			// already there gets used.
			MagickImage Mask = new(ConfiguracionPrograma.RutaTemporalenApp + Mascara);
			// Over leaves the card visible where the mask is transparent and paints the opaque
			// corner or outer area in the near-background colour.
			ImagenEntrada.Composite(Mask, CompositeOperator.Over);						
			Mask.Dispose();
		}

		/// <summary>
		/// Añade las esquinas redondeadas a la carta.
		/// </summary>
		/// <param name="CornerRadius">el radion en PX de las esquinas redondeadas</param>
		private static void CreaImagenEsquinasRedondeadas(Size Tamano, PuntoXY DPIs, int CornerRadius, Color BackgroundColor)
		{
			Bitmap MaskBitmap = new(Tamano.Width, Tamano.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			MaskBitmap.SetResolution(DPIs.X, DPIs.Y);
			using (Graphics Graphics = Graphics.FromImage(MaskBitmap))
			{
				Graphics.Clear(BackgroundColor);
				Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				Brush Brush = new SolidBrush(System.Drawing.Color.Wheat);
				System.Drawing.Drawing2D.GraphicsPath GPath = new();

				// The arcs at the left and top edges start at -1, one pixel outside the bitmap, so
				// the curve reaches the first row and column.
				GPath.AddArc(0 - 1, 0 - 1, CornerRadius, CornerRadius, 180, 90);
				GPath.AddArc(MaskBitmap.Width - CornerRadius, 0 - 1, CornerRadius, CornerRadius, 270, 90);
				GPath.AddArc(MaskBitmap.Width - CornerRadius, MaskBitmap.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
				GPath.AddArc(0 - 1, MaskBitmap.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);

				// The inside is filled with Wheat and the outside stays the near-background
				// colour. Wheat is made transparent after this, so only the four corners stay
				// opaque when the mask is laid over the card.
				Graphics.FillPath(Brush, GPath);
				Graphics.Flush();
			}
			MaskBitmap.MakeTransparent(System.Drawing.Color.Wheat);
			// Every mask effect writes to and reads from this one file. Creating the mask and
			// compositing it must happen one after the other, and a later call overwrites it.
			MaskBitmap.Save(ConfiguracionPrograma.RutaTemporalenApp + Mascara, System.Drawing.Imaging.ImageFormat.Png);
		}

		private static Point RotatePoint(Point pointToRotate, Point centerPoint, double angleInDegrees)
		{
			//https://stackoverflow.com/questions/13695317/rotate-a-point-around-another-point
			double angleInRadians = angleInDegrees * (Math.PI / 180);
			double cosTheta = Math.Cos(angleInRadians);
			double sinTheta = Math.Sin(angleInRadians);
			return new Point
			{
				X = (int)(cosTheta * (pointToRotate.X - centerPoint.X) - sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X),
				Y = (int)(sinTheta * (pointToRotate.X - centerPoint.X) + cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y)
			};
		}

		private static void CreaImagenMascaraHexagonal(Size Tamano, PuntoXY DPIs, int TamanoCirculo, int NumeroLados, Color BackgroundColor)
		{
			Bitmap MaskBitmap = new(Tamano.Width, Tamano.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			MaskBitmap.SetResolution(DPIs.X, DPIs.Y);
			// At theta 0 the first vertex sits straight below the centre, because y grows
			// downward. A 270° turn moves it to the right of the centre, giving a hexagon with
			// vertices at left and right. The pentagon uses 180°, which puts one vertex at the
			// top.
			double Angulo = 180 + 90;
			if (NumeroLados == 5)
			{
				Angulo = 180;
			}

			Color ColorValido = BackgroundColor.DevuelveColor_Mascara();
			// If the mask colour matches the background, filling with it and then making it
			// transparent would clear the whole mask. White is used so the fill stays different
			// from the background.
			if (ColorValido == BackgroundColor)
			{
				ColorValido = Color.FromArgb(255, 255, 255, 255);
			}

			using (Graphics Graphics = Graphics.FromImage(MaskBitmap))
			{
				Graphics.Clear(BackgroundColor);
				Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				Brush Brush = new SolidBrush(ColorValido);
				Point center = new(MaskBitmap.Width / 2, MaskBitmap.Height / 2);
				Point[] points = new Point[NumeroLados];

				for (int i = 0; i < NumeroLados; i++)
				{
					double theta = 2 * Math.PI * i / NumeroLados;
					// TamanoCirculo is the distance from the centre to each vertex in pixels, and
					// is not scaled to the bitmap.
					PointF pointF = new(center.X + TamanoCirculo * (float)Math.Sin(theta), center.Y + TamanoCirculo * (float)Math.Cos(theta));

					//https://stackoverflow.com/questions/13695317/rotate-a-point-around-another-point
					points[i] = RotatePoint(Point.Round(pointF), center, Angulo);
				}

				Graphics.FillPolygon(Brush, points);
			}
			// Only the polygon becomes transparent. Outside it the background stays opaque and
			// covers the card.
			MaskBitmap.MakeTransparent(ColorValido);
			MaskBitmap.Save(ConfiguracionPrograma.RutaTemporalenApp + Mascara, System.Drawing.Imaging.ImageFormat.Png);
		}

		/// <summary>
		/// Añade crea la forma circular a las cartas
		/// </summary>		
		private static void CreaImagenMascaraCircular(Size Tamano, PuntoXY DPIs, Color BackgroundColor)
		{
			Bitmap MaskBitmap = new(Tamano.Width, Tamano.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			MaskBitmap.SetResolution(DPIs.X, DPIs.Y);

			Color ColorValido = BackgroundColor.DevuelveColor_Mascara();

			if (ColorValido == BackgroundColor)
			{
				ColorValido = Color.FromArgb(255, 255, 255, 255);
			}

			using (Graphics Graphics = Graphics.FromImage(MaskBitmap))
			{
				Graphics.Clear(BackgroundColor);
				Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				Brush Brush = new SolidBrush(ColorValido);
				System.Drawing.Drawing2D.GraphicsPath GPath = new();
				// The ellipse fills the whole bitmap, so a non-square card gives an oval token.
				GPath.AddArc(0, 0, MaskBitmap.Width, MaskBitmap.Height, 0, 360);

				Graphics.FillPath(Brush, GPath);
				Graphics.Flush();
			}
			MaskBitmap.MakeTransparent(ColorValido);
			MaskBitmap.Save(ConfiguracionPrograma.RutaTemporalenApp + Mascara, System.Drawing.Imaging.ImageFormat.Png);
		}

		public static IColorProfile GetColorProfile(string Ruta)
		{
			MagickImage Imagen = new(Ruta);
			Imagen.ResetPage();
			IColorProfile Perfil = Imagen.GetColorProfile();
			Imagen.Dispose();
			FuncionesGenerales.LimpiarGC();
			return Perfil;
		}

		public static PuntoXYUint Comprueba_Modifica_Densidad(string Ruta)
		{
			return Comprueba_Modifica_Densidad(new MagickImageInfo(Ruta).Density);
		}

		public static PuntoXYUint Comprueba_Modifica_Densidad(Density DensidadEntrada)
		{
			// A null density gives 96 × 96. A zero on either axis also becomes 96.
			if (DensidadEntrada == null)
				return new PuntoXYUint(DensidadDefecto, DensidadDefecto);

			PuntoXYUint Densidad = new(Convert.ToUInt32(DensidadEntrada.X), Convert.ToUInt32(DensidadEntrada.Y));
			//Si la densidad es 0 se establece el valor por defecto para evitar errores.
			if (Densidad.X == 0)
			{
				Densidad.X = DensidadDefecto;
			}
			if (Densidad.Y==0)
			{
				Densidad.Y = DensidadDefecto;
			}
			return Densidad;
		}

		public static PuntoXUnit AjustaTamanoXDensidad(string Ruta)
		{
			return AjustaTamanoXDensidad(new MagickImageInfo(Ruta));
		}

		public static PuntoXUnit AjustaTamanoXDensidad(Density InformacionEntrada, uint Ancho, uint Alto)
		{
			PuntoXUnit Tamano = new();
			if (InformacionEntrada == null)
			{
				Tamano.X = DensidadDefecto;
				Tamano.Y = DensidadDefecto;
				return Tamano;
			}
			int Resolucion = Convert.ToInt32(InformacionEntrada.X);
			if (Resolucion == 0)
			{
				Resolucion = DensidadDefecto;
			}
			// Size in inches is pixels divided by density, with 0 treated as 96. Example: 750 px
			// at 300 ppi is 2.5 in.
			Tamano.X = XUnit.FromInch((double)Ancho / Resolucion);
			Resolucion = Convert.ToInt32(InformacionEntrada.Y);
			if (Resolucion == 0)
			{
				Resolucion = DensidadDefecto;
			}
			Tamano.Y = XUnit.FromInch((double)Alto / Resolucion);
			return Tamano;
		}

		public static PuntoXUnit AjustaTamanoXDensidad(MagickImageInfo InformacionEntrada)
		{
			return AjustaTamanoXDensidad(InformacionEntrada.Density, InformacionEntrada.Width, InformacionEntrada.Height);
		}

		public static CaraDeCarta ObtenerPropiedadesImagen(string Ruta)
		{
			return ObtenerPropiedadesImagen(Ruta, null);
		}

		public static CaraDeCarta ObtenerPropiedadesImagen(string Ruta, CaraDeCarta? CaraEntrada)
		{
			CaraDeCarta Carta = CaraEntrada ?? new();
			//comprobamos si la imagen está dañada
			if (EsCorrupta(Ruta).HayError)
			{
				// For a corrupt file only RutaOriginal is set, and Ruta and the other fields are
				// left as they came in.
				Carta.RutaOriginal = Ruta;
				Carta.EsCorrupta = true;
				return Carta;
			}

			Carta.EsCorrupta = false;
			//comprobamos si es CMYK
			Error Errores = EsCMYK_ImageMagick(Ruta);
			// For EsCMYK_ImageMagick, HayError true means the file is CMYK and not a failure.
			Carta.Es_CMYK = Errores.HayError;
			//Obtenemos la información de la imagen
			MagickImageInfo InformacionImagen = new(Ruta);
			if (Carta.Es_CMYK)//Es_CMYK=verdadero Carga Perfil
			{
				Carta.PerfilCMYK = GetColorProfile(Ruta);
			}
			//Si no tiene perfil y no es Png se le aplica por defecto el perfil RGB.
			if (Carta.PerfilCMYK == null && InformacionImagen.Format!=MagickFormat.Png)
			{
				Carta.PerfilCMYK = GestionDelColor.CargaPerfilColorRGB();
			}
			Carta.Ruta = Ruta;
			Carta.RutaOriginal = Ruta;
			//Parte General para obtener los propiedades de rotación de la imagen exif,
			Carta.PropiedadesRotacion = ComprobarRotacionExif_V3(InformacionImagen.Orientation);
			Carta.Tamano = AjustaTamanoXDensidad(InformacionImagen);
			int Angulo = Carta.PropiedadesRotacion.Angulo_Rotacion;
			bool EsRotadaImagen;
			// A 90° or 270° turn swaps width and height, so the stored size matches the image as
			// shown.
			if (Angulo == 90 || Angulo == 270)
			{
				EsRotadaImagen = true;
			}
			else
			{
				EsRotadaImagen = false;
			}
			if (EsRotadaImagen)
			{
				(Carta.Tamano.X, Carta.Tamano.Y) = (Carta.Tamano.Y, Carta.Tamano.X);
			}
			FuncionesGenerales.LimpiarGC();
			return Carta;
		}

		/// <summary>
		/// Carga una imagen al programa
		/// </summary>
		/// <param name="RutaImagen">La ruta del fichero</param>
		/// <param name="Ancho">El ancho de la imagen</param>
		/// <param name="Alto">El alto de la imagen</param>
		/// <param name="Escala">Verdadero para aplicar la escala acorde a la densidad y el ancho y alto de la imagen</param>
		/// <param name="Tamano">Altura y anchura de la imagen para reajustar su tamaño</param>
		/// <returns>Image</returns>
		public static Image CargarImagenAImage(CaraDeCarta CaraDeEntrada, ref int Ancho, ref int Alto, bool Escala, PuntoXUnit TamanoEscala)
		{			
			return Image.FromStream(CargarImagenAMemoryStream(CaraDeEntrada, ref Ancho, ref Alto, Escala, TamanoEscala, null));
		}

		public static System.IO.MemoryStream CargarImagenAMemoryStream(ListadoImagenes ImagenEntrada, PuntoXUnit TamanoEscala, Nullable<double> NewDPI)
		{
			//el ancho y el alto no se usan porque el reescalado se hace por la función de ajuste bajo la densidad elegida por el usuario.
			int Ancho = 0;
			int Alto = 0;
			CaraDeCarta CaraTemp = new() {Ruta = ImagenEntrada.Ruta };
			CaraTemp.CambiaDatosRotacion(ImagenEntrada.ListadoImagenes_PropiedadesRotacion);
			return CargarImagenAMemoryStream(CaraTemp, ref Ancho, ref Alto, true, TamanoEscala, NewDPI);
		}

		/// <summary>
		/// Carga una imagen al programa
		/// </summary>
		/// <param name="RutaImagen">La ruta del fichero</param>
		/// <param name="Ancho">El ancho de la imagen</param>
		/// <param name="Alto">El alto de la imagen</param>
		/// <param name="Escala">Verdadero para aplicar la escala acorde a la densidad y el ancho y alto de la imagen</param>
		/// <param name="Tamano">Altura y anchura de la imagen para reajustar su tamaño</param>
		/// <returns>Image</returns>
		public static System.IO.MemoryStream CargarImagenAMemoryStream(CaraDeCarta CaraDeEntrada, ref int Ancho, ref int Alto, bool Escala, PuntoXUnit TamanoEscala, Nullable<double> NewDPI)
		{
			System.IO.MemoryStream ImagenMemory = new();
			MagickFormat FormatoImagen = DevuelveMagickFormatImagen(Path.GetExtension(CaraDeEntrada.Ruta));
			MagickImage Imagen = new(CaraDeEntrada.Ruta);
			Imagen.ResetPage();
			if (!NewDPI.HasValue)
			{
				// Without a DPI value the density is set to 96 ppi before scaling. With one, the
				// file's own density is kept.
				Imagen.Density = new Density(96, 96);
			}
			//Parte del WEBP: la librería ImageMagick que uso no soporta WEBP, utilizo el código buscado, convierto el fichero a Jpg y posteriormente cario la imagen.
			if (FormatoImagen == MagickFormat.WebP)
			{
				// The WebP image is cloned as JPEG at quality 80, and the stream is later written
				// as JPEG too.
				Imagen = ConvertirWebp_Jpg(Imagen);
				FormatoImagen = MagickFormat.Jpg;
			}
			// Width and height are read before rotation, so for 90° or 270° they are the
			// pre-rotation sizes.
			Ancho = Convert.ToInt32(Imagen.Width);
			Alto = Convert.ToInt32(Imagen.Height);
			// Rotation comes before resizing, so TamanoEscala applies to the image as it will
			// appear.
			Imagen = RotarMagickImage(Imagen, CaraDeEntrada.PropiedadesRotacion);
			//Parte General NO WEBP
			if (Escala)
			{
				ResizeMagicImage(ref Imagen, TamanoEscala);
			}
			Imagen.Write(ImagenMemory, FormatoImagen);
			Imagen.Dispose();			
			return ImagenMemory;
		}
				
		/// <summary>
		/// Convierte una imagen en un MagickImage object
		/// </summary>
		/// <param name="ImagenEntrada"></param>
		/// <returns>MagickImage()</returns>
		public static MagickImage ConvertirImageAMagickImage(Image ImagenEntrada)
		{
			byte[] ImagenOKJpg;
			// The using block disposes the caller's image, so it must not be used after this call.
			using (ImagenEntrada)
			{
				System.IO.MemoryStream Stream = new();
				ImagenEntrada.Save(Stream, ImageFormat.Jpeg);
				// The bytes are JPEG data, so any transparency in the input is lost.
				ImagenOKJpg = Stream.GetBuffer();
				Stream.Dispose();
			}
			ImagenEntrada.Dispose();
			return new MagickImage(ImagenOKJpg);
		}

		/// <summary>
		/// Convierte la imagen de formato WebP a formato Jpg. Utilizo este código porque no hay nada en internet que pueda solucionar el problema de WebP, es lo más simple, crear un fichero nuevo en Jpg.
		/// </summary>
		/// <param name="Imagen">El objeto MagickImage a editar</param>
		/// <returns>MagickImage object.</returns>
		public static MagickImage ConvertirWebp_Jpg(MagickImage Imagen)
		{
			//Para no confundir
			MagickImage ImagenNueva = (MagickImage)Imagen.Clone();

			//Fijamos la calidad y el formato.
			ImagenNueva.Format = MagickFormat.Jpeg;
			ImagenNueva.Quality = 80;
			return ImagenNueva;
		}

		/// <summary>
		/// Convierte un objeto MagickImage en un MemoryStream para utilizar con PDF
		/// </summary>
		/// <param name="Imagen">Objeto MagickImage</param>
		/// <returns></returns>
		public static byte[] ConvertirMagickImageAItextImage(MagickImage Imagen)
		{
			//Vamos a crear un nuevo object memory stram.
			if (Imagen.Format==MagickFormat.WebP || Imagen.Format == MagickFormat.Avif || (Imagen.Format == MagickFormat.Png && Imagen.ColorSpace == ColorSpace.CMYK))
			{
				// WebP and AVIF are turned into JPEG before the bytes are taken, and so is a CMYK
				// PNG, since PNG cannot hold CMYK.
				Imagen = ConvertirWebp_Jpg(Imagen);
			}
			var Stream = new System.IO.MemoryStream();
			//Establecemos el tamaño de buffer a 0
			Stream.SetLength(0);
			Stream.Position = 0;
			//indicamos el format de la imagen
			Imagen.Write(Stream, Imagen.Format);
			byte[] ImagenDePDF = Imagen.ToByteArray();
			//Liberamos memoria
			Imagen.Dispose();
			//Devolvemos el objeto por valor.
			return ImagenDePDF;
		}

		/// <summary>
		/// Convierte un objeto MagickIMage en una imagen
		/// </summary>
		/// <param name="Imagen">Aporta datos a aplicar methodo</param>
		/// <returns></returns>
		public static Image ConvertirMagickImageAImagen(MagickImage Imagen)
		{
			// Only WebP is converted here. AVIF is written in its own format before
			// Image.FromStream reads it.
			if (Imagen.Format == MagickFormat.WebP)
			{
				Imagen = ConvertirWebp_Jpg(Imagen);
			}
			System.IO.MemoryStream Stream = new();
			Imagen.Write(Stream, Imagen.Format);
			return Image.FromStream(Stream);
		}

		/// <summary>
		/// Transforma una imagen con formato index a pixel, formatos incompatibles con Pdf, el único valor válido es pixel.
		/// </summary>
		/// <param name="ImagenEntrada"></param>
		private static Bitmap TransformaImagenNoIndexPixel(Bitmap ImagenEntrada)
		{
			Bitmap ImagenACambiar = new(ImagenEntrada.Width, ImagenEntrada.Height);
			using (Graphics Grafico = Graphics.FromImage(ImagenACambiar))
			{
				Grafico.DrawImage(ImagenEntrada, 0, 0);
			}
			return ImagenACambiar;
		}

		/// <summary>
		/// Rescala una imagen
		/// </summary>
		/// <param name="image">La imagen a cambiar</param>
		/// <param name="DefaultTamano">Tamaño de la nueva imagen</param>
		/// <returns>Image</returns>
		public static Image EscalaImagen(Image image, Size tamano, bool CalcularRatio)
		{
			float heightratio = 1f;
			float widthratio = 1f;
			if (CalcularRatio)
			{
				widthratio = Convert.ToSingle(tamano.Width) / Convert.ToSingle(image.Width);
				heightratio = Convert.ToSingle(tamano.Height) / Convert.ToSingle(image.Height);
			}
			Rectangle CajaRectangulo = new(0, 0, tamano.Width, tamano.Height);
			Bitmap Mapabits = new(tamano.Width, tamano.Height, image.PixelFormat);
			Mapabits.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			Error Errores = new();
			try
			{
				// The bitmap is redrawn into a new 32-bit ARGB bitmap, because Graphics.FromImage
				// cannot draw on indexed pixel formats.
				Mapabits = TransformaImagenNoIndexPixel(Mapabits);
				using (Graphics Grafico = Graphics.FromImage(Mapabits))
				{
					Grafico.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
					Grafico.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					Grafico.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					Grafico.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
					Grafico.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					using (ImageAttributes _AtribsImagen = new())
					{
						//set wrap mode to ensure no white edges
						_AtribsImagen.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
						Grafico.DrawImage(image, CajaRectangulo, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, _AtribsImagen);
					}
					Grafico.ScaleTransform(widthratio, heightratio);
				}
				// Resolution is set again because the redrawn bitmap starts at the default
				// resolution.
				Mapabits.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				return Mapabits;
			}
			catch (Exception ex)
			{
				Errores.Message = ex.Message;
				return Mapabits;
			}
		}

		/// <summary>
		/// Reescala una imagen MagickImage, en este caso le estamos ordenando un tamaño en píxeles concreto.
		/// </summary>
		/// <param name="ImagenEntrada">El objeto imagen a escalar</param>
		/// <param name="Tamano">El tamaño que le queremos dar</param>
		public static void EscalaMagickImage(ref MagickImage ImagenEntrada, Size Tamano)
		{
			uint Ancho = Convert.ToUInt32(Tamano.Width);
			uint Alto = Convert.ToUInt32(Tamano.Height);
			ImagenEntrada.Resize(Ancho, Alto);
		}

		/// <summary>
		/// Reescala una imagen MagickImage, en este caso le estamos ordenando un tamaño en milímetros, convertidos en píxeles, ya que la imagen respetará la densidad de la misma.
		/// </summary>
		/// <param name="ImagenEntrada">El objeto imagen a escalar</param>
		/// <param name="TamanoDestino">El tamaño que le queremos dar</param>
		public static void ResizeMagicImage(ref MagickImage ImagenEntrada, PuntoXUnit TamanoDestino)
		{
			//Instanciamos la información original.
			PuntoXUnit InformacionImagen = AjustaTamanoXDensidad(ImagenEntrada.Density, ImagenEntrada.Width, ImagenEntrada.Height);
			PuntoXYUint Densidad = Comprueba_Modifica_Densidad(ImagenEntrada.Density);
			bool Cambios = false;
			uint Ancho = 0;
			uint Alto = 0;

			switch (ImagenEntrada.Density.Units)
			{				
				case DensityUnit.PixelsPerCentimeter:
					//Miro la diferencia de tamaño entre la imagen actual y la objetivo
					Densidad = Comprueba_Modifica_Densidad(ImagenEntrada.Density);
					if (TamanoDestino.X.Centimeter != InformacionImagen.X.Centimeter | TamanoDestino.Y.Centimeter != InformacionImagen.Y.Centimeter)
					{
						// Target pixels are size times density, truncated, plus one. Example: 2.5
						// in at 300 ppi gives 750 + 1 = 751 px. Scaling runs only when a size
						// differs exactly as a double.
						Ancho = (uint)(TamanoDestino.X.Centimeter * Densidad.X) + 1;
						Alto = (uint)(TamanoDestino.Y.Centimeter * Densidad.Y) + 1;
						Cambios = true;
					}
					break;
				default:
				case DensityUnit.PixelsPerInch:
					//Miro si esta definido sino le impongo la propia del programa.
					if (ImagenEntrada.Density.Units == DensityUnit.Undefined)
					{
                            ImagenEntrada.Density = new Density(96, DensityUnit.PixelsPerInch);
						InformacionImagen.X = XUnit.FromInch((double)InformacionImagen.X.Inch / 96);
						InformacionImagen.Y = XUnit.FromInch((double)InformacionImagen.Y.Inch / 96);
						Densidad.X = 96;
						Densidad.Y = 96;
					}
					//Miro la diferencia de tamaño entre la imagen actual y la objetivo
					if (TamanoDestino.X.Inch != InformacionImagen.X.Inch | TamanoDestino.Y.Inch != InformacionImagen.Y.Inch)
					{
						Ancho = (uint)(TamanoDestino.X.Inch * Densidad.X) + 1;
						Alto = (uint)(TamanoDestino.Y.Inch * Densidad.Y) + 1;
						Cambios = true;
					}
					break;
			}
			
			
			//Si es necesario, reescalo, en este caso estamos reduciendo la imagen de su tamaño original al calculado para esa densidad. 
			//Por lo tanto es muy improbable que la imagen se amplie mejorando su calidad. 
			if (Cambios)
			{
				MagickGeometry CargaGeoImagenEntrada = new() { Width = Ancho, Height = Alto, X = 0, Y = 0, IgnoreAspectRatio = true };
				// Scale with IgnoreAspectRatio sets both sides exactly and can change the aspect.
				ImagenEntrada.Scale(CargaGeoImagenEntrada);
			}
		}

		/// <summary>
		/// Rota una imagen segun los parametros pasados.
		/// </summary>
		public static Image RotarImage(Image ImagenEntrada, PropiedadesRotacion PropiedadesRotacionEntrada)
		{
			if (PropiedadesRotacionEntrada.Angulo_Rotacion != 0)
			{
				//este ifelse y el string es necesario porque el rotateXXXXX tiene los XXXXX del 0 al 270 sin contemplar el -90, o sea, que en vez de utilizar -90 y el 270 solo puedo utilizar el 270. 
				//Lo soluciono poniendo el 270 y no el -90.
				string NumeroAngulo;
				if (PropiedadesRotacionEntrada.Angulo_Rotacion == -90)
				{
					NumeroAngulo = "270";
				}
				else
				{
					NumeroAngulo = PropiedadesRotacionEntrada.Angulo_Rotacion.ToString();
				}

				// The enum name is built from the angle, such as "Rotate90FlipNone". Only 90, 180,
				// 270 and -90 (changed to 270) match a member, and any other angle makes
				// Enum.Parse throw.
				RotateFlipType TipoAngulo = (RotateFlipType)Enum.Parse(typeof(RotateFlipType), "Rotate" + NumeroAngulo + "FlipNone");
				ImagenEntrada.RotateFlip(TipoAngulo);
			}
			// The order is rotation, then horizontal flip, then vertical flip. The Magick version
			// below uses the same order, so both give the same result.
			if (PropiedadesRotacionEntrada.Voltear_Horizontal)
			{
				ImagenEntrada.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			if (PropiedadesRotacionEntrada.Voltear_Vertical)
			{
				ImagenEntrada.RotateFlip(RotateFlipType.RotateNoneFlipY);
			}
			return ImagenEntrada;
		}

		/// <summary>
		/// Rota una imagen segun los parametros pasados.
		/// </summary>
		public static MagickImage RotarMagickImage(MagickImage ImagenEntrada, PropiedadesRotacion PropiedadesRotacionEntrada)
		{
			if (PropiedadesRotacionEntrada.Angulo_Rotacion != 0)
			{
				ImagenEntrada.Rotate(PropiedadesRotacionEntrada.Angulo_Rotacion);
			}
			if (PropiedadesRotacionEntrada.Voltear_Horizontal)
			{
				ImagenEntrada.Flop();				
			}
			if (PropiedadesRotacionEntrada.Voltear_Vertical)
			{
				ImagenEntrada.Flip();				
			}
			return ImagenEntrada;
		}

		/// <summary>
		/// Calcula el tamaño de una imagen para que se ajuste a los márgenes del panel manteniendo su proporción.
		/// </summary>
		/// <param name="ImagenAncho">Ancho de la imagen</param>
		/// <param name="ImagenAlto">Alto de la imagen</param>
		/// <param name="PanelAncho">Ancho del panel</param>
		/// <param name="PanelAlto">Alto del panel</param>
		/// <returns>Size</returns>
		public static Size CalcularTamanoPanel(int ImagenAncho, int ImagenAlto, int PanelAncho, int PanelAlto)
		{
			double Escala;
			double RatioAncho = (double)PanelAncho / ImagenAncho;
			double RatioAlto = (double)PanelAlto / ImagenAlto;
			// The smaller ratio is used so both sides fit. Example: 600 × 900 in a 300 × 300 panel
			// gives ratios 0.5 and 0.333, so the result is 200 × 300.
			if (RatioAlto < RatioAncho)
			{
				Escala = RatioAlto;
			}
			else
			{
				Escala = RatioAncho;
			}
			ImagenAncho = Convert.ToInt32(ImagenAncho * Escala);
			ImagenAlto = Convert.ToInt32(ImagenAlto * Escala);
			// This clamps rounding overshoot to the panel size.
			if (ImagenAncho > PanelAncho)
			{
				ImagenAncho = PanelAncho;
			}
			if (ImagenAlto > PanelAlto)
			{
				ImagenAlto = PanelAlto;
			}

			return new Size(ImagenAncho, ImagenAlto);
		}

		/// <summary>
		/// Devuelve la resolución de una imagen soportada.
		/// </summary>
		/// <param name="Ruta">Ruta del fichero</param>
		/// <returns>Un punto con el valor de la resolución en PPP</returns>
		public static PuntoXYDoble DevuelveDPIImagen(string Ruta)
		{
			MagickImageInfo Imagen = new(Ruta);
			return new PuntoXYDoble(Imagen.Density.X, Imagen.Density.Y);
		}

		/// <summary>
		/// Baja el valor del DPI de una imagen, en el caso de que sea necesario 
		/// </summary>
		/// <param name="Ruta">Ruta completa del fichero</param>
		/// <param name="RutaTemporal">Ruta del fichero que ha sido modificado el dpi, si no se realiza ningún cambio en la imagen origen esta variable es igual a la ruta</param>
		/// <param name="forzar">si es true fuerza a actualizar el fichero a su dpi mínimo aunque sea menor que el dpi de la imagen</param>
		/// <param name="Dpilocal">el valor de Dpi al que debería estar la imagen</param>
		public static Error BajarDPI(string Ruta, ref string RutaTemporal, bool forzar, int Dpilocal)
		{
			double DPI_Imagen = DevuelveDPIImagen(Ruta).X;
			int dpi = Dpilocal;
			//Si la imagen es peor que la minima la actualizamos siempre a la minima
			if (forzar)
			{
				// When forced, a density that is unknown (0 or less) or above the target becomes
				// 50. Otherwise the image's own density is kept.
				if (DPI_Imagen <= 0 || DPI_Imagen > dpi)
				{
					dpi = 50;
				}
				else
				{
					dpi = Convert.ToInt32(DPI_Imagen);
				}
			}
			return CambiarDPI(Ruta, ref RutaTemporal, dpi);
		}

		public static bool DevuelveNombreUnico(string Ruta, ref string RutaTemporal, string Formato)
		{
			int intfichero = 0;
			bool Ocupado;
			bool CorreoValido = true;
			do
			{
				string[] _RutaDividida = Ruta.Split(Path.DirectorySeparatorChar);
				// The source path is flattened into one file name in the temp folder: only the
				// first character of the first segment is kept, then each folder, then the file
				// name, joined with '_', plus an index and the format name. Example:
				// C:\Cartas\a.jpg becomes "C_Cartas_a_0.Jpeg".
				System.Text.StringBuilder _Ruta = new(_RutaDividida[0][0] + "_");//añadido un carater extra inicial en el caso de ser una *A: que daría error no soporta Directory.Separator Char
				for (int _Ruta_RutaDividida = 1; _Ruta_RutaDividida < _RutaDividida.Length - 1; _Ruta_RutaDividida++)
				{
					_Ruta.Append(_RutaDividida[_Ruta_RutaDividida] + "_");
				}
				_Ruta.Append(Path.GetFileNameWithoutExtension(Ruta) + "_");

				RutaTemporal = ConfiguracionPrograma.RutaFicherosTemporales + _Ruta.ToString() + intfichero.ToString() + "." + Formato;

				//Si existe el fichero significa que ya lo he creado otra vez, y que en realidad no necesito crearlo otra vez.
				if (File.Exists(RutaTemporal))
				{
					Ocupado = true;
					FileInfo info = new(RutaTemporal);
					TimeSpan diferenciahoraria = DateTime.Now.Subtract(info.LastAccessTime);
					// An existing file used in the last 50 seconds stops the search and returns
					// false, and RutaTemporal keeps that file's path. An older one moves on to the
					// next index.
					if (diferenciahoraria.TotalSeconds < 50)
					{
						CorreoValido = false;
					}
				}
				else
				{
					Ocupado = false;
				}
				intfichero++;
			} while (Ocupado & CorreoValido);
			return CorreoValido;
		}

        /// <summary>
		/// Cambia la resolución de una imagen
		/// </summary>
		/// <param name="Ruta">Ruta de la imagen a cambiar la resolución</param>
		/// <param name="RutaTemporal">Ruta de la imagen ya con su resolución cambiada</param>
		/// <param name="DPIObjetivo">DPI al que debería estar la imagen</param>		
		public static Error CambiarDPI(string Ruta, ref string RutaTemporal, int DPIObjetivo)
		{
			Error Errordevolver = new();
			try
			{
				MagickImageInfo Imagen = new(Ruta);
				//Busco un nombre disponible
				if (DevuelveNombreUnico(Ruta, ref RutaTemporal, Imagen.Format.ToString()))
				{
					//Aplico la resolución y guardo el fichero
					MagickImage dpiImagen = new(Ruta)
					{
						Density = new Density(DPIObjetivo)
					};
					dpiImagen.ResetPage();
					dpiImagen.Write(RutaTemporal);
					dpiImagen.Dispose();
				}
				// The error is raised only when the target file is missing after the write.
				if (!File.Exists(RutaTemporal))
				{
					Errordevolver.HayError = true;
					Errordevolver.Message = "Fichero creado no existe - " + RutaTemporal;
				}
			}
			catch
			{
				Errordevolver.HayError = true;
				Errordevolver.Message = "error while upscaling dpi";
			}
			return Errordevolver;
		}

        /// <summary>
        /// Sube la calidad de la imagen cuando la trabaja
        /// </summary>
        /// <param name="Ruta">Ruta de la imagen</param>
        /// <param name="RutaTemporal">Modifica la ruta de la imagen temporal guardada</param>
        /// <param name="forzar">sube la calidad al valor objetivo del DPI</param>
        /// <returns></returns>
        public static Error SubirDPI(string Ruta, ref string RutaTemporal, bool forzar, int Dpilocal)
		{
			double DPI_imagen = DevuelveDPIImagen(Ruta).X;
			int dpi = Dpilocal;
			//Si la imagen es mayor a X la actualizamos siempre a X
			if (forzar)
			{
				// When forced, a density below Dpilocal becomes the program's target DPI, which
				// may differ from Dpilocal. Otherwise the image's own density is kept.
				if (DPI_imagen < dpi)
				{
					dpi = ConfiguracionPrograma.DPIObjetivo;
				}
				else
				{
					dpi = Convert.ToInt32(DPI_imagen);
				}
			}
			return CambiarDPI(Ruta, ref RutaTemporal, dpi);
		}

		/// <summary>
		/// Sube la calidad de la imagen cuando la trabaja
		/// </summary>
		/// <param name="ImagenEntrada">El objeto imagen que queremos cambiar su calidad</param>
		/// <param name="DpiDestino">Número que establece la alta de alguna manera.</param>
		public static Error SubirDPI(ref MagickImage ImagenEntrada, int DpiDestino)
		{
			Error Errordevolver = new();
			try
			{
				int dpi = DpiDestino;

				// The density is raised to DpiDestino only when lower. A higher density is kept as
				// an integer.
				if (ImagenEntrada.Density.X < dpi)
				{
					dpi = DpiDestino;
				}
				else
				{
					dpi = Convert.ToInt32(ImagenEntrada.Density.X);
				}
				ImagenEntrada.Density = new Density(dpi);
			}
			catch
			{
				Errordevolver.HayError = true;
				Errordevolver.Message = "error while upscaling dpi";
			}
			return Errordevolver;
		}

		/// <summary>
		/// Comprueba que la imagen tiene suficiente resolución para ser impresa sin problemas en la tienda en la que se quiere imprimir, y en caso de no ser así, devuelve el fichero que hay que cambiar de resolución
		/// </summary>
		/// <param name="Directorio">El directorio que contiene el listado de imágenes que se introducirán en el proyecto</param>
		/// <returns>Detmore de tipo String con la ruta completa del fichero ya reajustado</returns>
		public static DataRow[] ValidarFormatoImagenes(string Directorio, bool ForzarDPI)
		{
			DataTable TablaNombre = new("Tabla_Ficheros");
			TablaNombre.Columns.Add("FileName");
			//Vamos cargando los valores de las extensiones en la combobox de tipo ficheros
			string[] Ficheros = FuncionesGenerales.DevuelveListadoImagenesEnDirectorio(Directorio);
			for (int j = 0; j < Ficheros.Length; j++)
			{
				Error Errores = new();
				ValidarFormatoImagen(Ficheros[j], ref Errores);
				if (Errores.HayError)
				{
					Console.WriteLine("Warning:" + Ficheros[j] + " bad/low quality image");
					if (ForzarDPI)
					{
						try
						{
							// Ficheros[j] is replaced by reference with the temporary file path,
							// so the row stores the new file.
							SubirDPI(Ficheros[j], ref Ficheros[j], true, ConfiguracionPrograma.DPIObjetivo);
							Console.WriteLine("DPI Scaling succeed: " + Ficheros[j]);
						}
						catch
						{
							Console.WriteLine("DPI Scaling Failure:" + Ficheros[j] + " bad/low quality image");
						}
					}
				}
				DataRow TablasTemp = TablaNombre.NewRow();
				TablasTemp[0] = Ficheros[j];
				TablaNombre.Rows.Add(TablasTemp);
			};
			//Cremamos un data row para aplicar el orderby en el mismo.
			return TablaNombre.Select(string.Empty, "FileName");
		}

		/// <summary>
		/// Busca errores sobre el formato de las cartas y sobre su DPI.
		/// </summary>
		/// <param name="Ruta">Ruta del fichero a comprobar</param>
		/// <param name="Errores">Detmore del programa a actualizar el estado de la comprobación.</param>
		public static void ValidarFormatoImagen(string Ruta, ref Error Errores)
		{
			MagickImageInfo ImagenEntrada = new(Ruta);
			// The density is changed to pixels per inch before it is compared, so images stored in
			// pixels per centimetre are judged on the same scale.
			PuntoXY Resolucion = new(Convert.ToInt32(ImagenEntrada.Density.ChangeUnits(DensityUnit.PixelsPerInch).X), Convert.ToInt32(ImagenEntrada.Density.ChangeUnits(DensityUnit.PixelsPerInch).Y));
			//Comprueba si el DPI es menor que el minimo que podemos sacar buena calidad
			if (Resolucion.X < ConfiguracionPrograma.DPIMinimo || Resolucion.Y < ConfiguracionPrograma.DPIMinimo)
			{
				//Si es menor que el mínimo da error y se tratra.
				Errores.Message += "_1";
				Errores.HayError = true;
			}
			if (Resolucion.X > ConfiguracionPrograma.DPIMaximo || Resolucion.Y > ConfiguracionPrograma.DPIMaximo)
			{
				//Si es mayor que el máximo da error y se trata
				Errores.Message += "_2";
				Errores.HayError = true;
			}
			// Message builds on whatever the caller passed in. Any text already there also adds
			// the "_3" part and sets the error.
			if (Errores.Message != string.Empty)
			{
				Errores.Message += "_3 " + Resolucion.X.ToString() + "X -- " + Resolucion.Y.ToString() + "Y";
				Errores.HayError = true;
			}
		}

		/// <summary>
		/// Superpone una imagen Png sobre un jpg, en este caso una imagen con logo de CMYK en las imágenes CMYK que se han convertido en RGB (quiero decir en caso de aplicaciones de imprenta similares a esta, no van a saber que estamos trabajando en realidad con RGB, vamos a camuflar las imágenes convertidas de CMYK a RGB).
		/// </summary>
		/// <param name="ImagenEntrada">La imagen de fondo en la que queremos que se superponga la Png</param>
		/// <param name="MarcaAgua">La imagen que se va a superponer, en este caso, el logo de CMYK convertido a Image</param>
		/// <param name="Escala">Escala que vamos a aplicar a la Png para relacionar el tamaño de la misma al de la imagen de fondo</param>
		/// <returns></returns>
		public static MagickImage SuperponMarcaAgua_v2(MagickImage ImagenEntrada, MagickImage MarcaAgua, double Escala)
		{
			// Example: a 750 × 1050 card with scale 0.35 gives a 263 × 368 watermark.
			// Convert.ToUInt32 rounds 262.5 to the even 262, and 367.5 to 368.
			return SuperponMarcaAgua_v2(ImagenEntrada, MarcaAgua, Convert.ToUInt32(ImagenEntrada.Width * Escala), Convert.ToUInt32(ImagenEntrada.Height * Escala));
		}

		/// <summary>
		/// Superpone una imagen Png sobre un jpg, en este caso una imagen con logo de CMYK en las imágenes CMYK que se han convertido en RGB
		/// </summary>
		/// <param name="ImagenEntrada">La imagen de fondo en la que queremos que se superponga la Png</param>
		/// <param name="MarcaAgua">La imagen que se va a superponer, en este caso, el logo de CMYK convertido a Image</param>
		/// <returns></returns>
		public static MagickImage SuperponMarcaAgua_v2(MagickImage ImagenEntrada, MagickImage MarcaAgua)
		{
			return SuperponMarcaAgua_v2(ImagenEntrada, MarcaAgua, ImagenEntrada.Width, ImagenEntrada.Height);
		}

		/// <summary>
		/// Superpone una imagen Png sobre un jpg, en este caso una imagen con logo de CMYK en las imágenes CMYK que se han convertido en RGB
		/// </summary>
		/// <param name="ImagenEntrada">La imagen de fondo en la que queremos que se superponga la Png</param>
		/// <param name="MarcaAgua">La imagen que se va a superponer, en este caso, el logo de CMYK convertido a Image</param>
		/// <param name="TamanoMarcaAguaAncho">El tamaño objetivo en píxeles</param>
		/// <param name="TamanoMarcaAguaAlto">El tamaño objetivo en píxeles</param>
		/// <returns></returns>
		public static MagickImage SuperponMarcaAgua_v2(MagickImage ImagenEntrada, MagickImage MarcaAgua, uint TamanoMarcaAguaAncho, uint TamanoMarcaAguaAlto)
		{
			// The watermark is resized in place, so the caller's MarcaAgua object changes.
			// Composite with no position puts it at the top-left corner.
			MarcaAgua.Resize(TamanoMarcaAguaAncho, TamanoMarcaAguaAlto);						
			ImagenEntrada.Composite(MarcaAgua, CompositeOperator.Over);			
			return ImagenEntrada;
		}
		/// <summary>
		/// Superpone un png de logo de CMYK sobre una image, en este caso, y en todos, una carta.
		/// </summary>
		/// <param name="ImagenEntrada">Image de la carta</param>
		/// <returns></returns>
		public static Image SuperponIconoCMYK(Image ImagenEntrada)
		{
			MagickImage IconoCMYK = new(ConfiguracionPrograma.RutaArchivosImagenes + "CMYK.png");
			Image imagen = ConvertirMagickImageAImagen(SuperponMarcaAgua_v2(ConvertirImageAMagickImage(ImagenEntrada), IconoCMYK, 0.35));
			IconoCMYK.Dispose();
			return imagen;
		}


		#region Otras Clases

		/// <summary>
		/// Convierte una imagen a un array de bytes, en desuso por ya no usar OpenCV, se utilizaba para la versión 3
		/// </summary>
		/// <param name="imageIn"></param>
		/// <returns>Array de tipo bytes[]</returns>
		public static byte[] ImageToByteArray(Image imageIn)
		{
			ImageConverter Conversor = new();
			object? Convertido = Conversor.ConvertTo(imageIn, typeof(byte[]));
			if (Convertido != null)
			{
				return (byte[])Convertido;
			}
			// If conversion gives null, a single zero byte is returned instead of null.
			return new byte[] { 0 };
		}

		/// <summary>
		/// Cambia la imagen que se va a visualizar en caso de que no exista, con la imagen del logo de PNPtool indicándonos que ese fichero no está disponible
		/// </summary>
		/// <param name="Ruta">Ruta de la imagen a comprobar</param>
		/// <returns></returns>
		public static (string, Error) CambiaRutaSiNoExiste(string Ruta)
		{
			Error Errordevolver = new();
			if (!File.Exists(Ruta))
			{
				Errordevolver.HayError = true;
				// A missing file is swapped for the stock not-found image and marked with
				// HayError. The returned path is always an image path.
				Ruta = ConfiguracionPrograma.RutaArchivosImagenes + "Image_NotFound.png";
			}
			return (Ruta, Errordevolver);
		}

		/// <summary>
		/// Pinta un color en un Bitmap
		/// </summary>
		/// <param name="Color">El color a pintar en hex</param>
		/// <param name="Tamano">Tamaño original del Bitmap completo</param>
		/// <param name="Resolucion">Resolución del mapa de bits</param>
		/// <returns></returns>
		public static Bitmap PintaBitmapColor(string Color, Size Tamano, int Resolucion)
		{
			Bitmap bit = CreaMapadeBits(Tamano, Resolucion);
			Graphics graphics = Graphics.FromImage(bit);
			SolidBrush colorsolido = new(Color.DevuelveColor_WinForm());
			graphics.FillRectangle(colorsolido, 0, 0, Tamano.Width, Tamano.Height);
			return bit;
		}

		/// <summary>
		/// Utilizo ésta clase para comprobar que todas los cartas tiene el mismo perfil CMYK, ya que ne el caso de que no sea así, Imagemagick no puede aplicar los efectos sobre todas las cartas, solo con las 100 primeras, esto produce que alguna imagen solo obtenga algún efecto.
		/// </summary>
		/// <param name="ListadoImagenes">El listado de las imágenes a comprobar</param>
		public static Error ComprobarPerfilCMYK_Fenlarix(ListadoImagenes[] ListadoImagenes)
		{
			Error Errordevoler = new();
			int contador = 0;
			do
			{
				string NombrePerfil = string.Empty;
				if (ListadoImagenes[contador].Es_CMYK)
				{
					IColorProfile Perfil = GetColorProfile(ListadoImagenes[contador].Ruta);
					if (Perfil != null)
					{
						NombrePerfil = Perfil.Description ?? string.Empty;						
					}
				}
				// The loop stops at the first CMYK image whose profile name does not match. The
				// do-while reads index 0 before testing the length, so the array must not be
				// empty.
				if (ListadoImagenes[contador].Es_CMYK & NombrePerfil != ConfiguracionPrograma.NombrePerfilCMYKFenlarix)
				{
					Errordevoler.HayError = true;
					Errordevoler.Message = FuncionesGenerales.DevuelveCadenaRecurso("CMYK_Fenlarix");
				}
				contador++;
			} while (contador < ListadoImagenes.Length & !Errordevoler.HayError);
			return Errordevoler;
		}
		/// <summary>
		/// Comprueba si el profile de imagemagick es distinto a el assignado en el Mazo. si es así le assigna el perfil del mazo.
		/// </summary>
		/// <param name="CaraEntrada">La cara a comprobar</param>
		/// <param name="NombrePerfil">El perfil CMYK del profile de la carta, assignado por imagemagick.</param>
		/// <param name="Indice">El indice para informar en resultado del fichero</param>
		/// <returns></returns>		
		private static Error DisparidadPerfilesCMYK_Cara(CaraDeCarta CaraEntrada, string NombrePerfil, int Indice)
		{
			Error Errordevolver = new();
			System.Text.StringBuilder Texto = new();
			if (CaraEntrada.Es_CMYK)
			{
				// A CMYK face with no profile counts as a mismatch. Non-CMYK faces never do.
				if (CaraEntrada.PerfilCMYK == null || CaraEntrada.PerfilCMYK.Description != NombrePerfil)
				{
					Errordevolver.HayError = true;					
					string? Descripcion=string.Empty;
					if (CaraEntrada.PerfilCMYK!=null && CaraEntrada.PerfilCMYK.Description!=null)
					{
						Descripcion = CaraEntrada.PerfilCMYK.Description;
					}
					Texto.AppendLine("#" + Indice.ToString() + " (" + Descripcion + ") " + CaraEntrada.RutaOriginal);
				}
			}
			if (Errordevolver.HayError)
			{
				Errordevolver.Message = Texto.ToString();
			}
			return Errordevolver;
		}

		/// <summary>
		/// Comprueba si el profile de imagemagick es distinto a el assignado en el Mazo. si es así le assigna el perfil del mazo.
		/// </summary>
		/// <param name="ElMazo">El mazo que queremos Forzar el perfil</param>
		/// <param name="Perfil">El perfil CMYK a aplicar.</param>
		/// <param name="PanelDoble">Se aplica a todo el mazo o está activo el doble panel</param>
		/// <returns></returns>
		public static Error DisparidadPerfilesCMYK(Mazo ElMazo, IColorProfile Perfil, bool PanelDoble)
		{
			Error Errordevolver = new();
			System.Text.StringBuilder Texto = new();
			for (int f = 0; f < ElMazo.Cartas.Length; f++)
			{
				Error ErroresDelecto = DisparidadPerfilesCMYK_Cara(ElMazo.Cartas[f].CaraFrontal, Perfil.Description, f);
				if (ErroresDelecto.HayError)
				{
					Texto.AppendLine(ErroresDelecto.Message);
					// CambiarPerfilCMYK writes the profile to a temporary copy and points the
					// face's Ruta at it, while RutaOriginal stays as it was.
					CambiarPerfilCMYK(ElMazo.Cartas[f].CaraFrontal, Perfil);
				}

				// Back faces are checked only in double-panel mode.
				if (PanelDoble)
				{
					ErroresDelecto = DisparidadPerfilesCMYK_Cara(ElMazo.Cartas[f].CaraTrasera, Perfil.Description, f);
					if (ErroresDelecto.HayError)
					{
						Texto.AppendLine(ErroresDelecto.Message);
						CambiarPerfilCMYK(ElMazo.Cartas[f].CaraTrasera, Perfil);
					}
				}
			}
			if (Texto.Length != 0)
			{
				Errordevolver.HayError = true;
				Errordevolver.Message = FuncionesGenerales.DevuelveCadenaRecurso("CMYK_Distintos_Perfiles") + " " + Perfil.Description + " -> "+ Texto;
			}
			return Errordevolver;
		}

		/// <summary>
		/// Clase de almacenamiento de datos de la rotación de las imágenes
		/// </summary>
		public class PropiedadesRotacion
		{
			public int Angulo_Rotacion { get; set; }
			public bool Voltear_Vertical { get; set; }
			public bool Voltear_Horizontal { get; set; }

			public PropiedadesRotacion()
			{
				Angulo_Rotacion = 0;
				Voltear_Horizontal = false;
				Voltear_Vertical = false;
			}

			public PropiedadesRotacion(int angulo, bool VH, bool VV)
			{
				Angulo_Rotacion = angulo;
				Voltear_Horizontal = VH;
				Voltear_Vertical = VV;
			}

			public void Copiar(PropiedadesRotacion PropiedadesEntrada)
			{
				Angulo_Rotacion = PropiedadesEntrada.Angulo_Rotacion;
				Voltear_Vertical = PropiedadesEntrada.Voltear_Vertical;
				Voltear_Horizontal = PropiedadesEntrada.Voltear_Horizontal;
			}

			public void CambiaDatosRotacionSoloAngulo(int AnguloEntrada)
			{
				// A single correction is applied, which keeps the angle in 0..359 as long as the
				// current angle and the input are each within one turn.
				Angulo_Rotacion += AnguloEntrada;
				//de esta manera siempre va a estar entre 0 y 360 grados.
				if (Angulo_Rotacion >= 360)
				{
					Angulo_Rotacion -= 360;
				}

				if (Angulo_Rotacion < 0)
				{
					Angulo_Rotacion += 360;
				}
			}

			public void CambiaDatosRotacionVVVH(bool VV, bool VH)
			{				
				// XOR toggles: passing true twice brings a flip back to off.
				Voltear_Horizontal ^= VH;
				Voltear_Vertical ^= VV;
			}

			public bool EsIgual(PropiedadesRotacion PropiedadesEntrada)
			{
				if (Angulo_Rotacion != PropiedadesEntrada.Angulo_Rotacion)
				{
					return false;
				}
				if (Voltear_Vertical != PropiedadesEntrada.Voltear_Vertical)
				{
					return false;
				}
				if (Voltear_Horizontal != PropiedadesEntrada.Voltear_Horizontal)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Enumerado de los tipos de efectos, en un futuro muy posible que movamos este enumerado al archivo de "ConfiguracionPrograma", es decir, que le daremos más visibilidad por coherencia.
		/// </summary>
		public enum TiposEfectos { Sin_Efecto = 0, Esquinas_Redondeadas, Espejo, Blur, Autolevel, Contraste, TokenCircular, TokenHexagono, TokenPentagono };

		/// <summary>
		/// Clase que almacena el tipo de imagen. Nos permite representar en panel de portada del modelo de libro una imagen personalizada o una imagen genérica, en este caso, blanca
		/// </summary>
		public enum TiposImagenes { normal, blanca, Vacia, Error };

		#endregion Otras clases
	}
}
