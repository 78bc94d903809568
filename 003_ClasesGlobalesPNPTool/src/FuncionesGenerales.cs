/*
 * Static helpers shared across the program: resource-string lookup, path and file utilities,
 * hashing, numeric-aware sorting, checks run before PDF generation, update and blacklist checks
 * against downloaded text files, and an append-only log. Most checks return an Error whose
 * HayError flag and Message collect problems instead of throwing, and callers read both. The
 * update and blacklist paths first call DescargaFichero, then parse the saved file line by line,
 * turning dotted versions into integers with DevuelveValorVersion. LogEnter and LogExit read the
 * caller's name from the stack trace and wrap it in tag-like markers, and InsertaLog appends each
 * line to the file that CreaLog recreates.
 */
using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Models;
using ClasesGlobalesPNPTool.Tipos;
using PuntosXY = ClasesGlobalesPNPTool.Tipos.PuntosXY;
using iText.Kernel.Exceptions;
using iText.Kernel.Pdf;
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static ClasesGlobalesPNPTool.EspacioProyecto.ConfiguracionOtrosParametrosVActual;
using static ClasesGlobalesPNPTool.Models.FormDice7PixelsModelo;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using NumericComparer = ClasesGlobalesPNPTool.EspacioProyecto.NumericComparer;

namespace ClasesGlobalesPNPTool
{
    public static class FuncionesGenerales
    {


        /// <summary>
        /// Looks up a localized string for the current UI culture. A key with no resource entry
        /// gives an empty string because GetString returns null. Any exception from the resource
        /// manager gives the key prefixed with "Need Translation " so the caller still has text to
        /// show.
        /// </summary>
        public static string DevuelveCadenaRecurso(string CadenaEntrada)
        {
            try
            {


                return ClasesGlobalesPNPTool.Resources.Resources.ResourceManager.GetString(CadenaEntrada, CultureInfo.CurrentCulture) ?? string.Empty;


            }
            catch
            {

                return "Need Translation " + CadenaEntrada;
            }
        }




        /// <summary>
        /// Extension used as Value.In(A, B) and relying on Enumerable.Contains with default
        /// equality. An empty argument list always gives false.
        /// </summary>
        public static bool In<T>(this T obj, params T[] args) => args.Contains(obj);

        /// <summary>
        /// Negation of In over the same argument list, so an empty list always gives true.
        /// </summary>
        public static bool NotIn<T>(this T obj, params T[] args) => !In(obj, args);






        /// <summary>
        /// Maps a configuration group and a subgroup name to a style file path. The subgroup is
        /// joined to the base paths by plain concatenation, so any separator between the custom or
        /// advanced base path and the subgroup has to be part of the configured base path already.
        /// </summary>
        public static string RutasEstilosDefecto(TiposGenerales.GruposConfiguracion GrupoEntrada, string RutaSubGrupoEntrada)
        {
            string RutaSalida; ;
            switch (GrupoEntrada)
            {
                case TiposGenerales.GruposConfiguracion.Fenlarix:
                    RutaSalida = ConfiguracionPrograma.RutaArchivosEstilos + "fenlarix" + Path.DirectorySeparatorChar + RutaSubGrupoEntrada;
                    break;
                case TiposGenerales.GruposConfiguracion.Tabletop:
                    // Uses the default style folder but with "_4" added to the subgroup, so
                    // subgroup "x" becomes "...defecto/x_4" rather than "...defecto/x".
                    RutaSalida = ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + RutaSubGrupoEntrada + "_4";
                    break;
                case TiposGenerales.GruposConfiguracion.Dice7Pixel:
                    // This group has no style folder, so callers receive an empty path and must
                    // handle it.
                    RutaSalida = string.Empty;
                    break;
                case TiposGenerales.GruposConfiguracion.EstilosPersonalizados:
                    RutaSalida = ConfiguracionPrograma.RutaArchivosEstilosPersonalizados + RutaSubGrupoEntrada;
                    break;
                case TiposGenerales.GruposConfiguracion.EstilosAvanzados:
                    RutaSalida = ConfiguracionPrograma.RutaArchivosEstilosAvanzados + RutaSubGrupoEntrada;
                    break;
                default:
                    // Any group not listed above, including values added to the enum later, falls
                    // back to the default style folder with the subgroup unchanged.
                    RutaSalida = ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + RutaSubGrupoEntrada;
                    break;
            }

            return RutaSalida;

        }


        public static void ShowOpenWithDialog(string path)
        {

            // Builds the rundll32 argument "<System32>\shell32.dll,OpenAs_RunDLL <path>", which
            // makes Windows show its "Open with" chooser for that file. This works only on
            // Windows.
            string argument = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "shell32.dll");
            // The path is appended with no quoting, so rundll32 receives it exactly as given.
            argument += ",OpenAs_RunDLL " + path;

            Process.Start("rundll32.exe", argument);
        }


        /// <summary>
        /// Returns a new array one item shorter without the element at index, and leaves the source
        /// untouched. For example, [a,b,c] with index 1 copies a into slot 0 and then c into slot
        /// 1, giving [a,c]. The index has to lie within 0..Length-1.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] source, int index)
        {
            T[] dest = new T[source.Length - 1];
            // With index 0 there is no leading part to copy, so this copy is skipped.
            if (index > 0)
                Array.Copy(source, 0, dest, 0, index);

            // With the last index there is no trailing part, so only the leading copy runs.
            if (index < source.Length - 1)
                Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

            return dest;
        }



        public static void AbreWebFenlarix(int Probabilidad)
        {
            // Now and then opens the configured shop page. Random.Next(1, Probabilidad) returns
            // 1..Probabilidad-1, so the chance is 1 in Probabilidad-1. For example, 100 gives 1 in
            // 99, and a value of 1 opens the page every time.
            System.Random rndm = new Random();
            // Sessions not in Spanish are forced to a 1 in 9999 chance whatever the caller passed.
            if (ConfiguracionPrograma.IdiomaActual.ValorIdioma != "es") { Probabilidad = 10000; }
            // The page never opens while a debugger is attached.
            if (rndm.Next(1, Probabilidad) == 1 && !Debugger.IsAttached)
            {
                EjecutaArchivo(ConfiguracionPrograma.RutaCopisteriaFenlarix);
            }

        }

        public static string GeneraIDDocumento(string semilla)
        {
            DateTime YourDate = System.DateTime.Now;
            string salida = string.Empty;


            if (semilla != string.Empty) { salida = semilla; }
            // Date and time parts are joined with no padding or separators, so the length of the
            // ID changes with the moment it is generated. A non-empty seed is put in front of
            // them.
            salida = salida + YourDate.Year.ToString() + YourDate.Month.ToString() + YourDate.Day.ToString() + YourDate.Hour.ToString() + YourDate.Minute.ToString() + YourDate.Second.ToString() + YourDate.Millisecond.ToString();
            return salida;
        }



        public static string DevuelveNombreUnico(string Ruta)
        {
            int i = 0;
            string RutaSalida = string.Empty;
            // A path that is free is returned unchanged, so no suffix is added unless there is a
            // clash.
            if (File.Exists(Ruta) == false) { return Ruta; }

            //comprobar existencia
            bool Existe;
            string RutaSinExtension = Path.GetFileNameWithoutExtension(Ruta);
            // Tries name_0.ext, name_1.ext and so on in the same folder until one does not exist.
            // For example, if a.pdf and a_0.pdf exist, the result is a_1.pdf.
            do
            {
                string RutaCompa = Path.GetDirectoryName(Ruta) +
                                   Path.DirectorySeparatorChar + RutaSinExtension + "_" + i + Path.GetExtension(Ruta);
                if (File.Exists(RutaCompa)) { Existe = true; }
                else
                {
                    Existe = false;
                    RutaSalida = RutaCompa;
                }

                i++;
            } while (Existe);

            return RutaSalida;

        }


        public static Error EsPosibleIniciarPrograma()
        {

            // Runs the full startup file and permission check. On failure the detailed message is
            // replaced by a fixed English sentence, so the specific paths are not passed on to the
            // caller.
            Error ErrorValoraDevolver = CompruebaPermisosArchivos();

            if (ErrorValoraDevolver.HayError == true) { ErrorValoraDevolver.Message = "There´s a problem with program files / Files don´t exist or Write is not allowed"; }
            return ErrorValoraDevolver;
        }



        // deuvuevle el camino desde "path" hasta la ruta relativa
        public static string DevuelveRelativePath(string relativeFrom, string path)
        {
            // Resolves a path with leading ".." segments against relativeFrom. Example: path
            // "..\x\y" and relativeFrom "C:\a\b\c". The loop stops with i=1 at "x", i becomes 2,
            // segments 0..2 of relativeFrom give "C:\a\b", and "\x\y" is added, so the result is
            // "C:\a\b\x\y". Each ".." removes one trailing segment of relativeFrom.
            string[] a = path.Split(Path.DirectorySeparatorChar);
            string[] b = relativeFrom.Split(Path.DirectorySeparatorChar);
            int i = -1;
            // Leaves i on the first segment of path that is not "..", so i equals the number of
            // leading ".." segments.
            while (a[++i] == "..")
            {
            }
            i++;
            StringBuilder sb = new StringBuilder();
            // Copies the first b.Length-i+1 segments of relativeFrom. With no ".." at all, i is 1
            // here, so every segment is kept.
            for (int j = 0; j <= b.Length - i; j++)
            {
                if (j > 0)
                {
                    sb.Append(Path.DirectorySeparatorChar);
                }

                sb.Append(b[j]);
            }

            // i is 1 only when path had no leading "..", and then the whole path is added after
            // relativeFrom. For example, "x" relative to "C:\a" gives "C:\a\x".
            if (i <= 1)
            {
                sb.Append(Path.DirectorySeparatorChar + path);
            }
            else
            {
                for (int j = i - 1; j < a.Length; j++)
                {
                    sb.Append(Path.DirectorySeparatorChar + a[j]);
                }
            }

            return sb.ToString();
        }





        //https://stackoverflow.com/questions/275689/how-to-get-relative-path-from-absolute-path
        //https://stackoverflow.com/questions/9042183/c-sharp-absolute-to-relative-windows-path
        // devuelve el camino desde relativeTo hasta la ruta relativa (a.k.a. "subtract" (sustraer))
        public static string GetRelativePath(string relativeTo, string path)
        {

            // Null or empty targets give an empty string before any Uri is built. Both arguments
            // must be absolute paths, or the Uri constructor throws.
            if (path == null || path == string.Empty) { return string.Empty; }

            Uri _relativeTo = new Uri(relativeTo);
            Uri _targetFile = new Uri(path);

            // MakeRelativeUri treats the last segment of relativeTo as a file unless it ends with
            // a separator. For example, relativeTo "C:\proj\file.pnp" and path "C:\proj\img\a.png"
            // give "img/a.png". Unescaping turns sequences like %20 back into spaces, and the
            // forward slashes are then changed to the platform separator.
            string OutPut = Uri.UnescapeDataString(_relativeTo.MakeRelativeUri(_targetFile).ToString()).
                Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);//linux/mac

            // A result with no separator means the target is in the same folder, for example
            // "a.png". It becomes ".\a.png" so it is written explicitly as relative.
            if (!OutPut.Contains(Path.DirectorySeparatorChar.ToString()))
            {
                OutPut = $".{Path.DirectorySeparatorChar}{OutPut}";
            }

            return OutPut;


        }


        public static string CreaHash(byte[] SecuenciaBytes)
        {
            // SHA-256 always produces 32 bytes, so the returned string is always 64 uppercase
            // hexadecimal characters.
            byte[] salida = SHA256.HashData(SecuenciaBytes);

            var builder = new StringBuilder(salida.Length * 2);
            for (int i = 0; i < salida.Length; i++)
            {
                builder.Append(salida[i].ToString("X2"));
            }

            return builder.ToString();
        }


        public static bool SetupEsGlutter(bool DobleCara, ImagenesTraseras ImagenTrasera)
        {
            // True only for a single-sided setup that still has a back image, meaning one shared
            // back is used. A double-sided setup is never treated this way.
            if (DobleCara == false && ImagenTrasera != ImagenesTraseras.SinTrasera) { return true; }
            return false;
        }


        public static int CompruebaHash(ListaImagenesExtraccion[] Listado_Imagenes, string Hashentrada)
        {
            // Returns the index of the first entry whose Hash equals the input by ordinal string
            // comparison, or -1 when there is no match or the list is empty.
            if (Listado_Imagenes.Length == 0) { return -1; }
            for (int i = 0; i < Listado_Imagenes.Length; i++)
            {
                if (Listado_Imagenes[i].Hash == Hashentrada)
                {
                    return i;
                }
            }

            return -1;
        }


        //poner un cero a la izquierda numero para que ordene bien
        //pagina 2 - Copy debe ir tras pagina2 - copy (2) y no detrás de página 20
        private static string PadNumbers(string input)
        {
            // Left-pads each run of digits to 10 characters to make the sort key. For example,
            // "pagina 2" becomes "pagina 0000000002" and so sorts before "pagina 0000000020".
            // Digit runs longer than 10 are left as they are. The key is used only for ordering
            // and is never returned.
            return Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(10, '0'));
        }



        public static string[] DataRowaString(DataRow[] DataRowEntrada)
        {
            // Takes the first column of each row as a string. A null row leaves its slot null, so
            // the result always has the same length as the input.
            string[] salida = new string[DataRowEntrada.Length];
            for (int i = 0; i < DataRowEntrada.Length; i++)
            {
                DataRow VarEntrada = DataRowEntrada[i];
                if (VarEntrada != null)
                {
                    string VarSalida = VarEntrada[0].ToString() ?? string.Empty;
                    salida[i] = VarSalida;
                }
            }

            return salida;
        }



        public static string[] OrdenaAlfabeticamente(string[] CadenasEntrada)
        {
            // Sorts by the padded key. OrderBy reads the whole source before it yields the first
            // item, so writing the results back into the same array in the loop below does not
            // disturb the sort.
            var numeric = from x in CadenasEntrada
                          orderby PadNumbers(x)
                          select x;

            int i = 0;
            foreach (var item in numeric)
            {
                CadenasEntrada[i] = item; i++;

            }

            // The input array is reordered in place, and the same array is returned.
            return CadenasEntrada;

        }


        /// <summary>
        /// Lists normal images whose CMYK flag does not match the project colour space. In an RGB
        /// project, CMYK images are listed; in a CMYK project, images that are not CMYK are listed.
        /// Null entries and other image types are skipped. Each line is "#index-&gt;path", using
        /// the array index.
        /// </summary>
        public static Error DisparidadCMYK_RGB(ListadoImagenes[] Listado_Imagenes, ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorSpaceLocal, string NombrePerfil)
        {
            Error ErrorValorSalida = new();
            StringBuilder SB = new StringBuilder();
            // The header for a CMYK project names the target profile. The RGB header on the next
            // line replaces it without a profile name.
            string MensajeInicial = DevuelveCadenaRecurso("Ficheros_RGB_EnCMYK") + " " + NombrePerfil;
            if (ColorSpaceLocal == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB) { MensajeInicial = DevuelveCadenaRecurso("Ficheros_CMYK_EnRGB"); }
            SB.AppendLine(MensajeInicial);

            //BUCLE
            for (int i = 0; i < Listado_Imagenes.Length; i++)
            {
                if (Listado_Imagenes[i] != null)
                    if (Listado_Imagenes[i].TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                    {
                        if (ColorSpaceLocal == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.RGB && Listado_Imagenes[i].Es_CMYK == true)
                        {
                            ErrorValorSalida.HayError = true; SB.AppendLine("#" + i + "->" + Listado_Imagenes[i].Ruta);
                        }

                        if (ColorSpaceLocal == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK && Listado_Imagenes[i].Es_CMYK == false)
                        {
                            ErrorValorSalida.HayError = true; SB.AppendLine("#" + i + "->" + Listado_Imagenes[i].Ruta);
                        }
                    }
            }

            // Message is set only when at least one image was listed. Otherwise the header stays
            // unused and the Error comes back empty.
            if (ErrorValorSalida.HayError) { ErrorValorSalida.Message = SB.ToString(); }
            return ErrorValorSalida;

        }

        public static string[] CompruebaPaginasDoblesLibro(Mazo ElMazo)
        {


            // Statistics are computed as if there were no back image, so only the front sizes
            // drive the mean.
            DatosEstadisticos Dat = new();

            Dat.ActualizaDatosEstadisticos(ElMazo, ImagenesTraseras.SinTrasera);
            PuntosXY.PuntoXUnit Media = Dat.Media;

            //BUCLE
            string[] PaginasDobles = Array.Empty<string>();
            for (int i = 0; i < ElMazo.Cartas.Length; i++)
            {
                Carta CartaInspeccion = ElMazo.Cartas[i];
                // A card is flagged as a double page when its front is wider than 1.5 times the
                // mean width. For example, with a 63 mm mean the limit is 94.5 mm, so a 126 mm
                // spread is listed by its front path.
                if (CartaInspeccion.CaraFrontal.Tamano.X.Millimeter > 1.5 * Media.X.Millimeter)
                {
                    Array.Resize(ref PaginasDobles, PaginasDobles.Length + 1);
                    PaginasDobles[^1] = CartaInspeccion.CaraFrontal.Ruta;
                }
            }

            return PaginasDobles;
        }


        public static bool TransformaboolIsChecked(this bool? IsChecked)
        {
            // A nullable checkbox state is true only when explicitly true. Null, the indeterminate
            // state, counts as false.
            if (IsChecked == false || IsChecked == null) { return false; }
            return true;
        }





        private static string Warnings_GenerarPDF_Fenlarix(ConfiguracionOtrosParametrosVActual.ColorspaceProyecto ColorspaceProyecto, TiposGenerales.GruposConfiguracion IndiceComboGrupo, ListadoImagenes[] ListadoImagenesEntrada)
        {
            // The disclaimer and the profile check only apply to Spanish-language sessions using
            // the Fenlarix group; otherwise it contributes an empty line.
            if (ConfiguracionPrograma.IdiomaActual.ValorIdioma != "es" || IndiceComboGrupo != TiposGenerales.GruposConfiguracion.Fenlarix) { return string.Empty; }
            StringBuilder SB = new();

            SB.AppendLine(DevuelveCadenaRecurso("Disclaimer_Fenlarix"));
            // The disclaimer is always added once the language and group conditions pass. The
            // embedded-profile check is added only for CMYK projects.
            if (ColorspaceProyecto == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
            {
                Error ErrorLocal = ImagenesGeneral.ComprobarPerfilCMYK_Fenlarix(ListadoImagenesEntrada);
                if (ErrorLocal.HayError) { SB.AppendLine(ErrorLocal.Message); }
            }


            return SB.ToString();
        }

        private static Error Warnigs_GenerarPDF_Dados(TiposGenerales.GruposConfiguracion GrupoEntrada, int TamanoListadoImagenesEntrada, int IndiceComboSubgrupo)
        {
            Error Salida = new();
            // Defaults are six images per die for the plain dice group. Other groups take the die
            // type from the subgroup index and the image count per die from Item2 of the block
            // sizes.
            int ValorSalida = 6;
            TiposDadosD7Pixels TipoDado = TiposDadosD7Pixels.D6;

            if (GrupoEntrada != TiposGenerales.GruposConfiguracion.Dados)
            {
                TipoDado = DevuelveTipo(IndiceComboSubgrupo);
                ValorSalida = DevuelveTamanosBloque(TipoDado).Item2;

            }

            //hacer las comprobaciones en este caso
            int Sobrante = TamanoListadoImagenesEntrada % ValorSalida;
            if (Sobrante != 0)
            {
                int Cociente = TamanoListadoImagenesEntrada / ValorSalida;
                Salida.HayError = true;
                Salida.Message = TipoDado.ToString() + "=>" + TamanoListadoImagenesEntrada.ToString() + " = " + Cociente.ToString() + " Dices +" + Sobrante.ToString() + " Images";

            }

            return Salida;
        }



        public static Error Warnings_GenerarPDF(ConfiguracionProyectoVActual ConfiguracionEntrada, ListadoImagenes[] ListadoImagenesEntrada, Mazo ElMazo)
        {

            Error ErrorSalida = new Error();
            StringBuilder SB = new StringBuilder();

            // The disclaimer and the bleed notice below are written into the builder but do not
            // set HayError. They reach the caller only when a later check fails and Message is
            // filled from the builder.
            SB.AppendLine(Warnings_GenerarPDF_Fenlarix(ConfiguracionEntrada.OtrosParametrosProyecto.Colorspace, ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboGrupo, ListadoImagenesEntrada));
            // Warns about the visible card size once bleed is cut away, except for advanced-style
            // projects. For example, a 69 x 94 mm card with 3 mm bleed gives 63 x 88 mm.
            if (ConfiguracionEntrada.CuadriculaProyecto.Sangrado.Millimeter > 0 && ConfiguracionEntrada.GrupoProyectoGeneral.TipoProyecto != TiposGenerales.TiposProyectos.EstilosAvanzados)
            {
                SB.AppendLine(DevuelveCadenaRecurso("Form_Setup_Disposicion_AvisoTamano"));
                SB.Append(DevuelveCadenaRecurso("Ancho") + ": " + Math.Round(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.X.Millimeter - (2 * ConfiguracionEntrada.CuadriculaProyecto.Sangrado.Millimeter), 2).ToString() + ConfiguracionPrograma.TerminoSistemaMetrico);
                SB.AppendLine(" " + DevuelveCadenaRecurso("Alto") + ": " + Math.Round(ConfiguracionEntrada.CuadriculaProyecto.TamanoCarta.Y.Millimeter - (2 * ConfiguracionEntrada.CuadriculaProyecto.Sangrado.Millimeter), 2).ToString() + ConfiguracionPrograma.TerminoSistemaMetrico);
                SB.AppendLine("Entiendo y acepto");
            }

            // The dice-count check runs only for the two dice groups, and uses the deck's card
            // count as the image count.
            if (ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboGrupo.In(TiposGenerales.GruposConfiguracion.Dice7Pixel, TiposGenerales.GruposConfiguracion.Dados))
            {
                Error ErrorLocal = Warnigs_GenerarPDF_Dados(ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboGrupo, ElMazo.NumeroDeCartas, ConfiguracionEntrada.GrupoProyectoGeneral.IndiceComboSubgrupo);

                if (ErrorLocal.HayError)
                {
                    ErrorSalida.HayError = true;
                    SB.AppendLine(DevuelveCadenaRecurso("Ficheros_RGB_EnCMYK"));
                    SB.AppendLine(ErrorLocal.Message);
                }
            }

            //para imagenes sin etiquetar, piensa que están en CMYK, aunque si es RGB, en modo curioso sale parche con 3 colores en CMYK
            //comprueba las imágenes, que no estén en rgb y que el perfil de color no falle
            if (ConfiguracionEntrada.OtrosParametrosProyecto.Colorspace == ConfiguracionOtrosParametrosVActual.ColorspaceProyecto.CMYK)
            {
                Error ErrorLocal = ImagenesGeneral.DisparidadPerfilesCMYK(ElMazo, ConfiguracionEntrada.OtrosParametrosProyecto.PefilDeColor, ConfiguracionEntrada.PanelDoble);
                if (ErrorLocal.HayError)
                {
                    ErrorSalida.HayError = true;
                    SB.AppendLine(DevuelveCadenaRecurso("Ficheros_RGB_EnCMYK"));
                    SB.AppendLine(ErrorLocal.Message);
                }
            }

            // The colour-space mismatch check runs for every project, whichever colour space is
            // chosen.
            Error ErrorLocal2 = DisparidadCMYK_RGB(ListadoImagenesEntrada, ConfiguracionEntrada.OtrosParametrosProyecto.Colorspace, ConfiguracionEntrada.OtrosParametrosProyecto.PefilDeColor.Description);
            if (ErrorLocal2.HayError)
            {
                ErrorSalida.HayError = true;
                SB.AppendLine(ErrorLocal2.Message);
            }

            if (ErrorSalida.HayError) { ErrorSalida.Message = SB.ToString(); }
            return ErrorSalida;
        }




        public static void LimpiarGC(int NumeroImagenes)
        {
            // Forces a collection on every fifteenth image count, including a count of 0. Other
            // counts do nothing.
            if (NumeroImagenes % 15 == 0) { LimpiarGC(); }
        }

        public static void LimpiarGC()
        {
            // Requests a blocking, compacting collection of every generation, then waits for
            // finalizers so that resources they release, such as file handles, are freed before
            // the caller continues.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
            GC.WaitForPendingFinalizers();
        }





        private static async Task<(string, bool, bool)> DescargaFicheroVesionActualizacion()
        {
            // The version file is saved in the program folder and overwritten on each check.
            string NombreFichero = ConfiguracionPrograma.RutaPrograma + "version.txt";
            string Salida = await DescargaFichero(ConfiguracionPrograma.RutaCopisteriaFenlarixVersion, NombreFichero);
            bool MostrarNews = false; bool EnviaAnalitica = false;

            // An empty path from DescargaFichero means the download failed. In that case an empty
            // version and both flags set to false are returned.
            if (Salida != string.Empty)
            {
                StreamReader Fichero = new(NombreFichero);
                string? VersionActualizacion = await Fichero.ReadLineAsync();
                // The first line is the published version, and a missing line falls back to
                // "0_0_0". The second and third lines turn on the news flag and the analytics flag
                // only when they are exactly "1".
                Salida = VersionActualizacion ?? "0_0_0";

                VersionActualizacion = await Fichero.ReadLineAsync();
                if (VersionActualizacion != null && VersionActualizacion == "1") { MostrarNews = true; }

                VersionActualizacion = await Fichero.ReadLineAsync();
                if (VersionActualizacion != null && VersionActualizacion == "1") { EnviaAnalitica = true; }

                Fichero.Close();
            }

            return (Salida, MostrarNews, EnviaAnalitica);
        }


        private static async Task<string> DescargaFichero(string URLOrigen, string NombreFichero)
        {
            // Logging is forced on with SaltaCreaLog true, so these download messages are written
            // even when logging is disabled in the configuration.
            LogEnter("Descarga fichero:" + URLOrigen + " - " + NombreFichero, true);

            //probar que esté vivo
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                LogExit("Descarga fichero Network error", true);
                return string.Empty;
            }


            try
            {
                // The old copy is removed first, so a failed download never leaves a stale file
                // that looks fresh.
                File.Delete(NombreFichero);//comprobar si está bloqueado, No se bloquea
                HttpClientDownloadWithProgress DescargaExterna = new(URLOrigen, NombreFichero);
                InsertaLog("Descarga fichero start", true);
                await DescargaExterna.StartDownload();


                // A non-empty StringSalida from the downloader means an error, and the method
                // reports failure with an empty string.
                if (DescargaExterna.StringSalida != string.Empty)
                {
                    LogExit("Error Descarga", true);
                    return string.Empty;
                }

                DescargaExterna.Dispose();
                LogExit(null, true);
                // On success the saved file path is returned, so callers can treat a non-empty
                // result as the file to read.
                return NombreFichero;
            }
            catch
            {
                LogExit("Error Desconocido", true);
                return string.Empty;
            }
        }


        public static int DevuelveValorVersion(string VersionEntrada)
        {
            // Packs "major.minor.patch" into one integer. For example, "2.5.13" becomes 2*10000 +
            // 5*100 + 13 = 20513. Order holds only while minor and patch stay below 100. Fewer
            // than three parts or non-numeric parts throw.
            string[] texto = VersionEntrada.Split('.');
            return Convert.ToInt32(texto[0]) * 10000 +
                   Convert.ToInt32(texto[1]) * 100 +
                   Convert.ToInt32(texto[2]);
        }



        public static async Task<Error> CompruebaListaNegra()
        {
            LogEnter(null, true);

            //secuencia de bloqueo
            const string FicheroBanderaBloqueo = "core.dll";//que no se detecte la bandera
            // The flag file marks this installation as blocked, and the text file holds the
            // downloaded list of blocked versions, one per line.
            const string NombreFicheroBlackList = "core.txt";



            //crear fichero de bloqueo
            string NombreDll = ConfiguracionPrograma.RutaAconfiguracion + FicheroBanderaBloqueo;
            string RutaDescompresionBlacklist = ConfiguracionPrograma.RutaAconfiguracion + NombreFicheroBlackList;

            Error Bloquea = new Error();

            // If the flag from an earlier run exists, the program is blocked without going online,
            // and Message carries the current version string.
            if (File.Exists(NombreDll))
            {
                LogExit(ConfiguracionPrograma.VersionPrograma + " Versión bloqueada por Blacklist", true);
                Bloquea.HayError = true; Bloquea.Message = ConfiguracionPrograma.VersionPrograma;//version no actualizada es la inicial
                return Bloquea; ;
            }



            InsertaLog("Descarga Blacklist", true);
            string SalidaDescargaBlacklist = await DescargaFichero(ConfiguracionPrograma.RutaCopisteriaFenlarixVersionBlackList, RutaDescompresionBlacklist);


            //comprobar version actual online
            int VersionLocal = DevuelveValorVersion(ConfiguracionPrograma.VersionPrograma.Split(' ')[0]);
            // A failed download leaves the program unblocked.
            if (SalidaDescargaBlacklist == string.Empty)
            {
                LogExit("Fin Blacklist fichero no leido", true);
                return Bloquea;
            }



            try
            {
                FileStream ElFichero = File.OpenRead(SalidaDescargaBlacklist);
                StreamReader LineaFichero = new(ElFichero, Encoding.UTF8, true, 128);
                String? NuevaLinea;
                // Every line is read, and a line equal to the local version sets HayError. Later
                // lines do not clear a match.
                while ((NuevaLinea = await LineaFichero.ReadLineAsync()) != null)
                {
                    int VersionLEida = DevuelveValorVersion(NuevaLinea);
                    if (VersionLocal == VersionLEida) { Bloquea.HayError = true; }

                }
            }
            catch
            {
                // A line that cannot be parsed ends the scan. The flag file is removed, and the
                // Error is returned as built so far, with no message.
                LogExit("Error en try catch", true);
                File.Delete(NombreDll);
                return Bloquea;
            }

            InsertaLog("fin lee Blacklist", true);

            // With no match the flag is removed, so a version taken off the list is unblocked on
            // the next start.
            if (Bloquea.HayError == false) { LogExit(null, true); File.Delete(NombreDll); return Bloquea; }
            else
            {
                Bloquea.Message = DevuelveCadenaRecurso("Version_Bloqueada"); LogExit(Bloquea.Message, true);
                // On a match the flag file is created, so later starts are blocked at the check
                // above without a download.
                File.Create(NombreDll);
            }//fichero bandera

            return Bloquea;

        }


        private static (Error, bool, bool) Hay_Actualizacion_Mayor(string[] versionado_local, string[] versionado_online, bool MostrarNews, bool EnviarAnalitica, string version)
        {

            Error HayActualizacion = new();
            // Compares only the first version component. For example, local 2.9.0 and online 3.0.0
            // give 20000 against 30000 and report an update, but 2.9 against 2.10 does not.
            int versionado_local_Mayor = Convert.ToInt32(versionado_local[0]) * 10000;
            int versionado_online_Mayor = Convert.ToInt32(versionado_online[0]) * 10000;

            if (versionado_online_Mayor > versionado_local_Mayor)
            {//sale mensaje y acaba
                // Message carries the full online version line for display.
                HayActualizacion.HayError = true; HayActualizacion.Message = version;//"Hay una versión mayor de descarga en la web";
            }

            return (HayActualizacion, MostrarNews, EnviarAnalitica);
        }




        private static (Error, bool, bool) Hay_Actualizacion_Menor(string[] versionado_local, string[] versionado_online, bool MostrarNews, bool EnviarAnalitica, string version)
        {
            Error HayActualizacion = new();

            int versionado_local_Mayor = Convert.ToInt32(versionado_local[0]) * 10000;
            int versionado_online_Mayor = Convert.ToInt32(versionado_online[0]) * 10000;

            int versionado_local_Menor = Convert.ToInt32(versionado_local[1]) * 100;
            int versionado_online_Menor = Convert.ToInt32(versionado_online[1]) * 100;

            // Patch numbers are ignored. For example, local 2.4.9 and online 2.5.0 give 20400
            // against 20500 and report an update, while 2.5.0 against 2.5.3 does not.
            int Local = versionado_local_Mayor + versionado_local_Menor;
            int OnLine = versionado_online_Mayor + versionado_online_Menor;

            if (OnLine > Local)
            {
                //sale mensaje y acaba
                HayActualizacion.HayError = true; HayActualizacion.Message = version;//"Hay una versión mayor de descarga en la web";
            }

            return (HayActualizacion, MostrarNews, EnviarAnalitica);
        }


        private static (Error, bool, bool) Hay_Actualizacion_Tester(bool MostrarNews, bool EnviarAnalitica, string version)
        {
            Error HayActualizacion = new();

            // Compares the whole version value. The local version is cut at the first '-', while
            // the online one is cut at the first space, so each side must have exactly three
            // dotted numbers at that point.
            int versionado_local = DevuelveValorVersion(ConfiguracionPrograma.VersionPrograma.Split('-')[0]);
            int versionado_online = DevuelveValorVersion(version.Split(' ')[0]);


            if (versionado_online > versionado_local)
            {
                //sale mensaje y acaba
                HayActualizacion.HayError = true; HayActualizacion.Message = version;//"Hay una versión mayor de descarga en la web";
            }

            return (HayActualizacion, MostrarNews, EnviarAnalitica);
        }


        public static async Task<(Error, bool, bool)> Hay_Actualizacion_V2(bool forzar)
        {
            LogEnter(null, true);

            //si lees esta línea, no esta forzada la actualizacion comprueba si está acactualizado
            TiposActualizaciones Actualizacionlocal = ConfiguracionPrograma.AvisarActualizaciones;//No Salta //Mayor //Menor //Siempre
            Error HayActualizacion = new();
            bool MostrarNews = false; bool EnviarAnalitica = false;



            //si está forzada la actualizacion
            if (forzar) { Actualizacionlocal = TiposActualizaciones.Tester; }

            // With notifications off, nothing is downloaded and an empty Error with both flags
            // false is returned.
            if (Actualizacionlocal == TiposActualizaciones.Ninguna)
            {//No hay que hacer nada
                LogExit("forzar", true);
                return (HayActualizacion, MostrarNews, EnviarAnalitica);
            }


            //guarda la version actual a descargar
            (string, bool, bool) VersionDescargada = await DescargaFicheroVesionActualizacion();
            string version = VersionDescargada.Item1;
            // The news and analytics flags from the file are returned even when no update is
            // found.
            MostrarNews = VersionDescargada.Item2; EnviarAnalitica = VersionDescargada.Item3;
            if (version == string.Empty) { LogExit("version empty", true); return (HayActualizacion, MostrarNews, EnviarAnalitica); }
            string[] versionado_online = version.Split(' ')[0].Split('.');


            //comprueba datos válidos
            string[] versionado_local = ConfiguracionPrograma.VersionPrograma.Split(' ')[0].Split('.');
            // Only the online version is checked for three parts. The local string is trusted to
            // parse in the comparison helpers.
            if (versionado_online.Length != 3) { LogExit("versionado_online.Length != 3", true); return (HayActualizacion, MostrarNews, EnviarAnalitica); }


            LogExit(Actualizacionlocal.ToString(), true);
            switch (Actualizacionlocal)
            {
                case TiposGenerales.TiposActualizaciones.Mayor:
                    return Hay_Actualizacion_Mayor(versionado_local, versionado_online, MostrarNews, EnviarAnalitica, version);

                case TiposGenerales.TiposActualizaciones.Menor:
                    return Hay_Actualizacion_Menor(versionado_local, versionado_online, MostrarNews, EnviarAnalitica, version);

                // Any mode not matched above, including Tester, uses the full major.minor.patch
                // comparison.
                default://caso TiposActualizaciones.Tester:
                    return Hay_Actualizacion_Tester(MostrarNews, EnviarAnalitica, version);

            }


        }


        public static string DevuelveValorDobleAString(double UnidadEntrada)
        {
            // Formats with the current culture and replaces the first character of its decimal
            // separator with '.'. For example, 2.5 in a comma-decimal culture becomes "2.5". Group
            // separators are not touched.
            return UnidadEntrada.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0], '.');
        }



        public static int Convertir_TagAInt(object TagEntrada, int ReturnDefecto = 0)
        {
            // Turns any tag object into text and parses it as an integer, falling back to
            // ReturnDefecto.
            return Convertir_StringAInt(TagEntrada.ToString() ?? string.Empty, ReturnDefecto);
        }

        public static int Convertir_StringAInt(this string Cadena, int ReturnDefecto = 0)
        {
            try
            {
                // Convert.ToInt32 on a null string returns 0. Text that is not a valid Int32, or
                // that overflows, throws and gives ReturnDefecto instead.
                return Convert.ToInt32(Cadena);
            }
            catch
            {
                return ReturnDefecto;
            }
        }




        public static double Convertir_ADoble(string Cadena)
        {
            // Null, empty and "0" all give 0 without parsing.
            if (Cadena == null || Cadena == string.Empty || Cadena == "0") { return 0; }
            // Maps '.' to the current culture's decimal separator before parsing, the reverse of
            // DevuelveValorDobleAString. For example, "2.5" in a comma-decimal culture parses as
            // 2,5. Bad text throws.
            return Convert.ToDouble(Cadena.Replace('.', CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]));
        }



        /// <summary>
        /// Reads the attributes of the path, so a path that does not exist throws instead of
        /// returning false.
        /// </summary>
        public static bool EsDirectorio(string Ruta) { return (File.GetAttributes(Ruta) & FileAttributes.Directory) == FileAttributes.Directory; }

        public static void BorrarDirectorio(string Ruta, bool BorrarDirectorioE, string Extension)
        {

            DirectoryInfo directory = new DirectoryInfo(Ruta);

            // Extension is a search pattern such as "*.*" or "*.png", not a bare extension.
            FileInfo[] files = directory.GetFiles(Extension);


            // Takes the parent folder of the in-app temporary path. When Ruta is exactly that
            // folder, no file is deleted.
            string RutaRelTemp = Path.GetDirectoryName(ConfiguracionPrograma.RutaTemporalenApp) ?? string.Empty;
            string RutaExtension;
            foreach (var fileInfo in files.Select(x => x.FullName))
            {
                //ver si la extension es pnp configuracion / es lo único que querríamos borrar
                RutaExtension = Path.GetExtension(fileInfo);

                // .pnp project files are always kept. BorrarFichero hides failures, so locked
                // files stay without an error.
                if (RutaRelTemp != Ruta && RutaExtension != ".pnp") { BorrarFichero(fileInfo); }

            }

            if (BorrarDirectorioE)
            {
                // Directory.Delete without the recursive flag throws if anything is still inside,
                // for example kept .pnp files.
                Directory.Delete(Ruta);
            }

        }

        public static void BorrarDirectorio(string Ruta, bool BorrarDirectorioE)
        {
            BorrarDirectorio(Ruta, BorrarDirectorioE, "*.*");
        }



        public static void CreaFichero(string ruta)
        {
            // Creates or truncates the file to zero bytes, and closes the handle so later opens do
            // not hit a sharing error.
            File.Create(ruta).Close();

        }

        public static bool BorrarFichero(string FicheroABorrar)
        {
            try
            {
                // File.Delete does not throw for a missing file, so a path that does not exist
                // still returns true. Only exceptions, such as a locked file or missing rights,
                // give false.
                File.Delete(FicheroABorrar);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void CopiaFichero(string Origen, string Destino, bool sobrescribir)
        {
            // With sobrescribir false, an existing destination makes File.Copy throw, and the
            // exception reaches the caller.
            File.Copy(Origen, Destino, sobrescribir);
        }

        public static string[] DevuelveListadoDirectorio(string Ruta, string Extension)
        {
            string[] Listado = Array.Empty<string>();
            DirectoryInfo directory = new DirectoryInfo(Ruta);
            FileInfo[] files = directory.GetFiles();


            foreach (var fileInfo in files.Select(x => x.FullName))
            {
                string Extion = Path.GetExtension(fileInfo);
                // Compares with the extension including its dot, for example ".pnp", using exact
                // case-sensitive string equality.
                if (Extion == Extension)
                {
                    Array.Resize(ref Listado, Listado.Length + 1);
                    Listado[^1] = fileInfo;
                }
            }

            NumericComparer vc = new NumericComparer();

            // The matching paths are ordered with NumericComparer before being returned.
            Array.Sort(Listado, vc);

            return Listado;

        }



        public static string[] DevuelveListadoImagenesEnDirectorio(string Ruta)
        {
            string[] Listado = Array.Empty<string>();
            DirectoryInfo directory = new DirectoryInfo(Ruta);
            FileInfo[] files = directory.GetFiles();


            foreach (var fileInfo in files.Select(x => x.FullName))
            {
                // Keeps the files that ImagenesGeneral.EsImagen accepts, then sorts them with the
                // same comparer as DevuelveListadoDirectorio.
                if (ImagenesGeneral.EsImagen(fileInfo))
                {
                    Array.Resize(ref Listado, Listado.Length + 1);
                    Listado[^1] = fileInfo;
                }
            }

            NumericComparer vc = new NumericComparer();

            Array.Sort(Listado, vc);

            return Listado;
        }



        public static Error CompruebaPermisosPDF(string Ruta)
        {
            Error Salida = new Error();
            try
            {
                // Opening with iText throws BadPasswordException when a password is needed to read
                // the file. That case is caught below and reported separately.
                using (PdfReader reader = new PdfReader(Ruta))
                {
                    PdfDocument pdfDoc = new PdfDocument(reader);

                    // Check whether the document permissions allow copying and/or modifying the content
                    var permissions = reader.GetPermissions();
                    // Only encrypted files can restrict editing. An unencrypted PDF always passes,
                    // and an encrypted one fails when its permission bits do not allow modifying
                    // contents.
                    if (reader.IsEncrypted() && !PdfEncryptor.IsModifyContentsAllowed((int)permissions))
                    {
                        Salida.HayError = true;
                        Salida.Message = "File modify is not allowed";
                    }
                    // Close the PdfDocument and release resources
                    pdfDoc.Close();
                }
            }
            catch (BadPasswordException)
            {
                Salida.HayError = true;
                Salida.Message = "File password protected";
            }
            catch (Exception ex)
            {
                Salida.HayError = true;
                Salida.Message = "Error checking PDF: " + ex.Message;
            }

            return Salida;

        }

        public static void AbreExplorer(string argumento)
        {
            // The /select switch opens Explorer on the folder that contains the item and
            // highlights it there. The path is quoted so spaces survive.
            string Parametros = string.Format("/select,\"{0}\"", argumento);

            Process.Start(new ProcessStartInfo("explorer.exe", Parametros));
        }

        /// <summary>
        /// Ejecutar este comando externo
        /// </summary>
        public static void EjecutaArchivo(string atributo)
        {
            // Null or empty input is ignored, so callers can pass an unset configuration value.
            if (atributo == null || atributo == string.Empty) { return; }

            // UseShellExecute lets the shell open documents and URLs with their default handler,
            // not only executables.
            Process.Start(new ProcessStartInfo(atributo)
            {
                UseShellExecute = true
            });
        }

        public static void EjecutaPrograma(string atributo)
        {
            // Process.Start with a bare string does not use the shell on .NET Core, so this needs
            // a real executable path and cannot open documents or URLs.
            _ = Process.Start(atributo);
        }


        public static bool FicheroBloqueado(string ruta)
        {
            try
            {
                FileInfo file = new FileInfo(ruta);
                // Tries an exclusive read open. Any failure counts as locked. Because of
                // FileMode.OpenOrCreate, a missing file in an existing folder is created empty and
                // reported as not locked.
                using (FileStream stream = file.Open(FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }

            //file is not locked
            return false;
        }



        public static void CreaDirectorio(string CreaDirectorio)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(CreaDirectorio)) { Directory.CreateDirectory(CreaDirectorio); }

        }


        /// <summary>
        /// Comprueba que existe cada ruta de las imagenes, sino son eliminadas y pasa a ser una imagen vacía
        /// </summary>
        public static (Error, ListadoImagenes[]) ExistenTodosLosFicheros(ListadoImagenes[] LEntrada)
        {
            // Builds an output array holding the same entries. Normal images whose file no longer
            // exists are marked Vacia, so later steps treat them as blank. Each missing path is
            // logged and added to the message with its index.
            Error ErrorSalida = new Error();
            ListadoImagenes[] VariableDeSalida = new ListadoImagenes[LEntrada.Length];
            LogEnter(null, false);


            //BUCLE EN ESTA CLASE CUIDADO
            for (int i = 0; i < LEntrada.Length; i++)
            {
                VariableDeSalida[i] = LEntrada[i];
                if (LEntrada[i] != null)
                    if (LEntrada[i].TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                        if (!File.Exists(LEntrada[i].Ruta))
                        {
                            InsertaLog(Environment.NewLine + i + " " + LEntrada[i].Ruta, false);
                            ErrorSalida.HayError = true;
                            ErrorSalida.Message += Environment.NewLine + "#" + i + " Path not found: " + LEntrada[i].Ruta; ;
                            VariableDeSalida[i].TipoImagen = ImagenesGeneral.TiposImagenes.Vacia;
                        }
            }


            LogExit(null, false);
            return (ErrorSalida, VariableDeSalida);
        }




        public static void BorrarFicherosTamanoPequeno(string Ruta)
        {

            string[] Listado = DevuelveListadoImagenesEnDirectorio(Ruta);
            for (int i = 0; i < Listado.Length; i++)
            {
                var file = new FileInfo(Listado[i]);
                // Integer division truncates, so files under 5120 bytes count as less than 5 KB
                // and are deleted. For example, 5119 bytes gives 4 and is deleted, while 5120
                // gives 5 and is kept.
                long RutaKB = file.Length / 1024;
                if (RutaKB < 5) { BorrarFichero(Listado[i]); }
            }


        }



        public static void MueveFichero(string Origen, string Destino, bool BorraOrigen)
        {
            // Any existing destination is removed first, because File.Move throws when the target
            // already exists.
            if (File.Exists(Destino)) { File.Delete(Destino); }
            // A missing source is skipped silently, so the destination may end up deleted but not
            // replaced.
            if (File.Exists(Origen)) { File.Move(Origen, Destino); }
            if (BorraOrigen) { File.Delete(Origen); }

        }


        // existe y  comprobar si esta readonly
        public static Error ReadOnlyFichero(string Cadena)
        {
            // A file that does not exist is not an error. Only an existing read-only file is
            // reported.
            Error Salida = new Error();
            FileInfo Fichero = new FileInfo(Cadena);
            if (!Fichero.Exists) { return Salida; }

            if (Fichero.IsReadOnly) { Salida.Message = "Error " + Cadena + " ReadOnly"; Salida.HayError = true; }

            return Salida;
        }

        /// <summary>
        /// tmp/SistemaPNP
        /// </summary>
        private static Error CompruebaPermisosArchivos_TemporalSistema()
        {
            // Reads the access rules of the program's temporary folder. Only rules whose identity
            // name equals the current user are checked, and a rule is reported when it denies
            // exactly Write rights. Rules for groups are not checked. Any exception, such as a
            // missing folder or an access-control call failing on a non-Windows system, is
            // reported as an error.
            Error ErrorSalida = new Error();


            //comprueba en temporal programa
            DirectoryInfo dInfo = new DirectoryInfo(ConfiguracionPrograma.RutaFicherosTemporales);
            try
            {
                AuthorizationRuleCollection rules = dInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                WindowsIdentity loUsuario = WindowsIdentity.GetCurrent();
                foreach (AuthorizationRule rule in rules)
                {
                    if (rule.IdentityReference.Value == loUsuario.Name)
                    {
                        FileSystemAccessRule fsAccessRule = (FileSystemAccessRule)rule;

                        if (fsAccessRule.FileSystemRights == FileSystemRights.Write && fsAccessRule.AccessControlType == AccessControlType.Deny)
                        {
                            ErrorSalida.HayError = true;
                            ErrorSalida.Message += " " + ConfiguracionPrograma.RutaFicherosTemporales + " " + fsAccessRule.FileSystemRights + " " + AccessControlType.Deny;
                        }
                    }

                }
            }
            catch
            {
                ErrorSalida.HayError = true; ErrorSalida.Message += ConfiguracionPrograma.RutaFicherosTemporales + " not found  / problems";
            }

            return ErrorSalida;
        }





        private static Error CompruebaPermisosArchivos_Configuracion()
        {
            LogEnter(null, true);
            Error ErrorSalida = new Error();
            // A missing configuration folder is the only case that stops the startup checks early.
            // CompruebaPermisosArchivos returns this Error straight away.
            if (!Directory.Exists(ConfiguracionPrograma.RutaAconfiguracion))
            {

                ErrorSalida.HayError = true; ErrorSalida.Message = "Config folder does not exists. Please Reinstall the software";
            }

            LogExit(ErrorSalida.Message, true);
            return ErrorSalida;
        }

        public static Error CompruebaPermisosArchivos()
        {
            LogEnter(null, true);

            // ini definir variables
            bool HayError = false;
            string MensajeSalida = string.Empty;

            //comprobar directorios chetados
            Error Errores = CompruebaPermisosArchivos_Configuracion();
            // Stops before creating anything, since the configuration folder is needed for every
            // later step.
            if (Errores.HayError) { LogExit(Errores.Message, true); return Errores; }

            // Creates the temporary folders and the recent-files and custom-colours files first,
            // so the read-only and access checks below find them in place.
            CreaDirectorio(ConfiguracionPrograma.RutaTemporalenApp);
            CreaDirectorio(ConfiguracionPrograma.RutaFicherosTemporales);
            if (!File.Exists(ConfiguracionPrograma.RutaUltimosFicheros)) { CreaFichero(ConfiguracionPrograma.RutaUltimosFicheros); }
            if (!File.Exists(ConfiguracionPrograma.RutaColoresPersonalizados)) { CreaFichero(ConfiguracionPrograma.RutaColoresPersonalizados); }


            Errores = ReadOnlyFichero(ConfiguracionPrograma.RutaUltimosFicheros);
            if (Errores.HayError)
            {
                HayError = true; MensajeSalida = MensajeSalida + " " + Errores.Message;
            }

            if (!Directory.Exists(ConfiguracionPrograma.RutaArchivosEstilos))
            {
                HayError = true; MensajeSalida = MensajeSalida + " " + ConfiguracionPrograma.RutaArchivosEstilos + " not exist";
            }


            Errores = CompruebaPermisosArchivos_TemporalSistema();
            if (Errores.HayError)
            {
                HayError = true; MensajeSalida = MensajeSalida + " " + Errores.Message;
            }

            // The Error from the last check is reused and overwritten with the combined flag and
            // message. Messages are joined with spaces in the order of the checks.
            Errores.HayError = HayError; Errores.Message = MensajeSalida;

            LogExit(Errores.Message, true);
            return Errores;

        }




        public static void CreaLog()
        {
            // Deletes and recreates the log file on each call, then writes the header and the
            // opening Log marker. SaltaCreaLog true means the header is written even when logging
            // is disabled.
            BorrarFichero(ConfiguracionPrograma.RutaCreaLogs);
            CreaFichero(ConfiguracionPrograma.RutaCreaLogs);
            InsertaLog("<!--Fichero de logs programa PNP Tool-->" + Environment.NewLine + "<Log>", true);
        }


        private static string ModificaLog(string Texto)
        {

            // Removes '<', '>' and spaces, so a type name containing them cannot break the
            // tag-like markers built by LogEnter and LogExit.
            return Texto.Replace("<", string.Empty)
                         .Replace(">", string.Empty)
                         .Replace(" ", string.Empty)
                         ;

        }


        /// <summary>
        /// Generar las variables que entran en comprobación
        /// </summary>
        /// <remarks>Si el SaltaCreaLog es true, nunca escribe en log</remarks>
        public static void LogEnter(string? ValorVariable = null, bool SaltaCreaLog = false)
        {
            // Frame 1 is the method that called LogEnter. If its frame, method or declaring type
            // cannot be read, nothing is logged. The entry line looks like
            // "<Namespace-Class-Method>value".
            StackTrace st = new StackTrace();
            if (st.FrameCount > 1) //comprobar si hay log
            {
                StackFrame? Marco = st.GetFrame(1);
                if (Marco == null) { return; }

                MethodBase? Metodo = Marco.GetMethod();
                if (Metodo == null || Metodo.DeclaringType == null) { return; }

                string NamespaceCompleto = Metodo.DeclaringType.Namespace ?? string.Empty;
                string NombreSoloClase = Metodo.DeclaringType.Name;
                NombreSoloClase = ModificaLog(NombreSoloClase);

                string NombreMetodo = Metodo.Name;
                // A caller method named MoveNext is logged with an empty method name, leaving only
                // the namespace and class.
                if (NombreMetodo == "MoveNext") { NombreMetodo = ""; }

                string TextoPartida = "<" + NamespaceCompleto + "-" + NombreSoloClase + "-" + NombreMetodo + ">";

                if (ValorVariable != null)
                {
                    TextoPartida += ValorVariable;
                }

                // The line is written when SaltaCreaLog is true or logging is enabled in the
                // configuration.
                InsertaLog(TextoPartida, SaltaCreaLog);
            }

        }




        /// <summary>
        /// Generar las variables que entran en comprobación
        /// </summary>
        public static void LogExit(string? ValorVariable = null, bool SaltaCreaLog = false)
        {
            // Mirrors LogEnter but puts the value before a closing marker, for example
            // "value</Namespace-Class-Method>", so entry and exit lines pair up in the log.
            StackTrace st = new StackTrace();
            if (st.FrameCount > 1) //comprobar si hay log
            {
                string NamespaceCompleto = st.GetFrame(1).GetMethod().DeclaringType.Namespace;
                string NombreSoloClase = st.GetFrame(1).GetMethod().DeclaringType.Name;
                NombreSoloClase = ModificaLog(NombreSoloClase);
                string NombreMetodo = st.GetFrame(1).GetMethod().Name;
                if (NombreMetodo == "MoveNext") { NombreMetodo = ""; }

                string TextoPartida = string.Empty;

                if (ValorVariable != null)
                {
                    TextoPartida += ValorVariable;
                }

                TextoPartida = TextoPartida + "</" + NamespaceCompleto + "-" + NombreSoloClase + "-" + NombreMetodo + ">";

                InsertaLog(TextoPartida, SaltaCreaLog);
            }

        }


        public static void InsertaLog(string Frase, bool SaltaCreaLog = false)
        {
            // Opens the log in append mode on every call and closes it before returning. Opening
            // creates the file if it is missing, even when the line is then skipped.
            TextWriter LogEscrito = new StreamWriter(ConfiguracionPrograma.RutaCreaLogs, true); //usa uno solo
            // Writing is skipped only when SaltaCreaLog is false and logging is disabled in the
            // configuration.
            if (SaltaCreaLog || ConfiguracionPrograma.CreaLogs)
            {
                LogEscrito.WriteLine(Frase);
            }

            LogEscrito.Close();
        }



    }
}
