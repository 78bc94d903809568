using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.ConfiguracionesViejas;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.Personalizados;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool;

public static class FicherosXML
{
    private static readonly string sVersion = "Version";

    /// <summary>
    /// Version del fichero xml estilo, con esto nos aseguramos que la clase estatica es compatible con esta clase
    /// </summary>
    public static readonly int VersionFicheroXMLEstilo = 18;

    public static readonly int VersionFicheroXMLPrograma = 5;
    public static readonly int VersionFicheroXMLTicket = 1;
    public static readonly int VersionFicheroXMLPlantillaAvanzada = 2;
    public static readonly int VersionFicheroXMLMazoPersonalizado = 1;

    public readonly static string AtributoPDF_IDPDF = "IDPDF";
    public readonly static string AtributoPDF_NumeroCartas = "NumeroCartas";
    public readonly static string AtributoPDF_NumeroHojas = "NumeroHojas";
    public readonly static string AtributoPDF_TamanoHojaX = "TamanoHojaX";
    public readonly static string AtributoPDF_TamanoHojaY = "TamanoHojaY";
    public readonly static string AtributoPDF_TamanoCartaX = "TamanoCartaX";
    public readonly static string AtributoPDF_TamanoCartaY = "TamanoCartaY";
    public readonly static string AtributoPDF_SeparacionX = "SeparacionX";
    public readonly static string AtributoPDF_SeparacionY = "SeparacionY";
    public readonly static string AtributoPDF_Sangrado = "Sangrado";
    public readonly static string AtributoPDF_DobleCara = "DobleCara";
    public readonly static string AtributoPDF_Autor = "PNP Tool";
    public readonly static string AtributoPDF_IndiceGrupo = "IndiceGrupo";
    public readonly static string AtributoPDF_Version_Programa = "Version Programa";
    public readonly static string AtributoPDF_Hash = "Hash";

    /// <summary>
    /// Delegado para poder informar de la barra de progreso
    /// </summary>
    public static Action<bool, double, string>? ReportProgressDelegate { get; set; }

    /// <summary>
    /// Informa que hay progreso para que puedan escucharlo y actualizar la barra de progreso (Antes).
    /// </summary>
    /// <param name="muestra">Si es verdadero, muestra la barra de progreso con blink</param>
    private static void OnProgressChanged(bool muestra)
    {
        ReportProgressDelegate?.Invoke(muestra, 0, string.Empty);
    }

    /// <summary>
    /// Informa que hay progreso para que puedan escucharlo y actualizar la barra de progreso (Durante).
    /// </summary>
    /// <param name="Valor">Valor actual del progreso</param>
    /// <param name="Mensaje">Mensaje del progreso</param>
    private static void OnProgressChanged(double Valor, string Mensaje)
    {
        ReportProgressDelegate?.Invoke(true, Valor, Mensaje);
    }
    
    /// <summary>
    /// Estilos PNP Original
    /// </summary>
    /// <returns>Genera un warning, y actualiza Versión PNP >= 18.12</returns>
    private static Error VersionXMLEstiloNoSoportada()
    {
        // Returned for style files below version 14; the message points to older program versions
        // that can upgrade them.
        Error error = new()
        {
            HayError = true,
            Message = "PNP Files with version under 14 are not longer supported. Please use -> Version 18.12 to update to version 12 Version 20.6 to update to version 14"
        };
        return error;
    }

    public static string SerializeObjectToString(Proyecto ConfiguracionProyectoEntrada)
    {
        // Serializes with the runtime type of the project, so a derived type keeps its own
        // members.
        XmlSerializer serializer = new(ConfiguracionProyectoEntrada.GetType());
        StringWriter sw = new();

        serializer.Serialize(sw, ConfiguracionProyectoEntrada);
        return sw.ToString();
    }

    /// <summary>
    /// Funcionalidad para abrir configuraciones antiguas del programa
    /// </summary>
    /// <param name="stm">Memory stream con el fichero xml</param>
    /// <param name="version">Versión del fichero</param>
    /// <param name="ruta">Ruta del fichero</param>
    /// <param name="NombreElemento">Nombre del elemento (Según la versión)</param>
    /// <returns>Configuración actual</returns>
    private static ConfiguracionProyectoVActual AbrirXMLEstilo_Viejo(MemoryStream stm, int version, string ruta, string NombreElemento)
    {
        bool Actualizado = false;
        ConfiguracionProyectoVActual NuevaVersionConfiguracion = new();
        ConfiguracionProyectoV15 NuevaV15 = new();
        ConfiguracionProyectoV16 NuevaV16 = new();
        ConfiguracionProyectoV17 NuevaV17 = new();

        XmlDocument xmlDoc = new();

        // Version 17 files already use the current element name, so the name passed in is
        // overridden.
        if (version >= 17)
        {
            NombreElemento = "ConfiguracionProyectoVActual";
        }

        xmlDoc.Load(stm);
        XmlNode xmlNodo = xmlDoc.GetElementsByTagName(NombreElemento)[0];

        // Each step raises version by one so the next block runs, chaining 14 -> 15 -> 16 -> 17 ->
        // current. Actualizado tells each step whether to read the XML node (first step) or
        // convert the object made by the previous step.
        if (version == 14)
        {
            NuevaV15.CopiardeV14_V2(xmlNodo);
            version++;
            Actualizado = true;
        }

        if (version == 15)
        {
            if (Actualizado == false)
            {
                NuevaV16.CopiardeV15_V2(xmlNodo);
            }
            else
            {
                NuevaV16.CopiardeV15(NuevaV15);
            }

            version++;
            Actualizado = true;
        }

        if (version == 16)
        {
            if (Actualizado == false)
            {
                NuevaV17.CopiardeV16(xmlNodo);
            }
            else
            {
                NuevaV17.CopiardeV16(NuevaV16);
            }

            version++;
            Actualizado = true;
        }

        if (version == 17)
        {
            if (Actualizado == false)
            {
                NuevaVersionConfiguracion = NuevaV17.Abrir(xmlNodo);
            }
            else
            {
                NuevaVersionConfiguracion = ConfiguracionProyectoV17.ConvertirAV18(NuevaV17);
            }

            version++;
            Actualizado = true;
        }

        // Only .pnps and .xml style files are rewritten in the new format here, after copying the
        // original to "<name>_backup<ext>", e.g. "a.pnps" -> "a_backup.pnps".
        if (Path.GetExtension(ruta) == ".pnps" || Path.GetExtension(ruta) == ".xml")
        {
            string sNombreBackup = ruta[..^Path.GetExtension(ruta).Length] + "_backup" + Path.GetExtension(ruta);
            //Hacemos backup
            FuncionesGenerales.CopiaFichero(ruta, sNombreBackup, true);

            GuadarXMLEstilo(ruta, NuevaVersionConfiguracion);
        }

        return NuevaVersionConfiguracion;
    }

    /// <summary>
    /// Abre el fichero y devuelve la versión del xml para poder actualizar.
    /// </summary>
    /// <param name="ruta"></param>
    /// <returns></returns>
    public static (Error, int) AbrirXML_DevuelveNumeroVersion(string ruta)
    {
        XmlDocument xmlDoc = new();
        Error error = new();

        if (!File.Exists(ruta))
        {
            error.HayError = true;
            error.Message = ruta + " not found";
            return (error, 0);
        }

        xmlDoc.Load(ruta);
        XmlNodeList? xmlVersion = xmlDoc.GetElementsByTagName(sVersion);
        int version = 0;

        // A file with no Version element yields version 0; a non-numeric value makes
        // Convert.ToInt32 throw.
        if (xmlVersion != null)
        {
            XmlNode? xmlNodo = xmlVersion[0];
            if (xmlNodo != null)
            {
                version = Convert.ToInt32(xmlNodo.InnerText);
            }
        }
        return (error, version);
    }

    /// <summary>
    /// Procedimiento genérico para abrir el fichero XML
    /// </summary>
    /// <param name="ruta"></param>
    /// <param name="NombreVariable"></param>
    /// <returns></returns>
    public static (Error, MemoryStream?) AbrirXML_Generico(string ruta, string NombreVariable)
    {
        XmlDocument xmlDoc = new();
        Error error = new();

        xmlDoc.Load(ruta);
        // Only the first element with this name is taken; its outer XML is copied into a stream
        // positioned at 0 so an XmlSerializer for that type can read it alone.
        XmlNode xmlNodo = xmlDoc.GetElementsByTagName(NombreVariable)[0];

        // GetElementsByTagName returns an empty list when nothing matches, and indexing it gives
        // null, which is reported as an error with no message.
        if (xmlNodo != null)
        {
            MemoryStream stm = new();
            StreamWriter stw = new(stm);
            stw.Write(xmlNodo.OuterXml);
            stw.Flush();
            stm.Position = 0;
            return (error, stm);
        }
        else
        {
            error.HayError = true;
            return (error, null);
        }
    }

    /// <summary>
    /// Abrir las configuraciones del programa
    /// </summary>
    public static Error AbrirXMLAPPSettings_V2()
    {
        Error error = AbrirXML_DevuelveNumeroVersion(ConfiguracionPrograma.NombreFicheroConfiguracionAPP).Item1;

        if (error.HayError == false)
        {
            (Error, MemoryStream?) valor = AbrirXML_Generico(ConfiguracionPrograma.NombreFicheroConfiguracionAPP, "ConfiguracionProgramaNoEstatica");

            error = valor.Item1;
            MemoryStream? stm = valor.Item2;

            if (error.HayError == false)
            {
                XmlSerializer? xmlSerializer = new(typeof(ConfiguracionProgramaNoEstatica));

                var ConfiguracionProgramaNoEstatica = xmlSerializer.Deserialize(stm) as ConfiguracionProgramaNoEstatica ?? new();

                ConfiguracionProgramaNoEstatica.CopiarAConfiguracionPrograma();

                // Sólo cambiamos el idioma en el caso de que haya que actualizar el objeto estático con el resto de configuración
                ConfiguracionPrograma.CambiaIdioma(ConfiguracionPrograma.IdiomaActual);
            }
        }

        return error;
    }

    /// <summary>
    /// Abre los datos necesarios para los mazos personalizados deportivos
    /// </summary>
    /// <param name="ruta"></param>
    /// <returns></returns>
    public static (Error, MazoDeportivo) AbrirXML_MazoPersonalizadoDeporte(string ruta, string tipo)
    {
        (Error, MemoryStream) resultado = AbrirXML_Generico(ruta, tipo);
        Error error;
        MemoryStream? stm;

        (error, stm) = resultado;

        if (error.HayError == false)
        {
            XmlSerializer xmlSerializer = new(typeof(MazoDeportivo));
            object? mazoDeportivo = xmlSerializer.Deserialize(stm);
            return (error, (MazoDeportivo)mazoDeportivo);
        }
        else
        {
            return (error, null);
        }
    }

    /// <summary>
    /// Lectura de mazo personalizado en ningún formato
    /// </summary>
    /// <param name="ruta"></param>
    /// <param name="ElMazo"></param>
    /// <returns></returns>
    public static Error AbrirXML_MazoPersonalizado(string ruta, ref MazoPersonalizado ElMazo)
    {
        (Error, MemoryStream) resultado = AbrirXML_Generico(ruta, ElMazo.GetType().Name);
        Error error;
        MemoryStream? stm;

        (error, stm) = resultado;
        if (error.HayError == false)
        {
            XmlSerializer xmlSerializer = new(typeof(MazoPersonalizado));
            object? mazoPersonalizado = xmlSerializer.Deserialize(stm);
            ElMazo = (MazoPersonalizado)mazoPersonalizado;
        }
        return error;
    }

    /// <summary>
    /// Actualizar las plantillas que todavía están en el formato antiguo
    /// </summary>
    /// <param name="stm"></param>
    private static PlantillaAvanzada AbrirPlantillaAvanzada_Vieja(MemoryStream stm, int version)
    {
        PlantillaAvanzada NuevaPlantilla = new();
        PlantillaAvanzadaV1 ConfiguracionProyectoV1 = new();
        XmlSerializer xmlSerializer = new(ConfiguracionProyectoV1.GetType());

        if (xmlSerializer.Deserialize(stm) is PlantillaAvanzadaV1 valor)
        {
            NuevaPlantilla = valor.Actualizar();
        }

        // Any version below the current template version is saved again in the new format right
        // after the upgrade.
        if (version < VersionFicheroXMLPlantillaAvanzada)
        {
            NuevaPlantilla.GuardaPlantilla();
        }

        return NuevaPlantilla;
    }

    public static Error AbrirPlantillaAvanzada(string FicheroXmlEntrada, ref PlantillaAvanzada configuracion)
    {
        /* Comprobamos que la versión no sea superior a la que tenemos en el programa*/
        (Error, int) resultado = AbrirXML_DevuelveNumeroVersion(FicheroXmlEntrada);
        Error error = resultado.Item1;
        int version = resultado.Item2;

        if (error.HayError == false)
        {
            (Error, MemoryStream?) Completo = AbrirXML_Generico(FicheroXmlEntrada, configuracion.GetType().Name);
            error = Completo.Item1;
            MemoryStream? stm = Completo.Item2;

            if (error.HayError == true)
            {
                return error;
            }

            if (version < VersionFicheroXMLPlantillaAvanzada)
            {
                configuracion = AbrirPlantillaAvanzada_Vieja(stm, version);
            }
            else
            {
                XmlSerializer xmlSerializer = new(configuracion.GetType());
                object? configuracionAvanzadaEntrada = xmlSerializer.Deserialize(stm);
                configuracion = (PlantillaAvanzada)configuracionAvanzadaEntrada;
            }
        }

        return error;
    }

    /// <summary>
    /// Abrir fichero de configuracion del estilo antiguo
    /// </summary>
    /// <param name="ruta">Ruta del fichero</param>
    /// <param name="NuevaConfiguracion">Configuración en formato ConfiguracionProyectoVActual</param>
    /// <returns>Devuelve caso de éxito</returns>
    public static (Error, bool) AbrirXMLEstilo(string ruta, ref ConfiguracionProyectoVActual NuevaConfiguracion)
    {
        Error error;
        int version;
        bool bLeidoEnAntiguaVersion = false;
        /* Comprobamos que la versión no sea superior a la que tenemos en el programa*/
        (Error, int) resultado = AbrirXML_DevuelveNumeroVersion(ruta);
        error = resultado.Item1;
        version = resultado.Item2;

        if (error.HayError == true)
        {
            return (error, false);
        }

        if (version < 14)
        {
            error = VersionXMLEstiloNoSoportada();
            error.HayError = true;
            return (error, bLeidoEnAntiguaVersion);
        }

        // Versions 14 to 16 keep the settings under an element named after their own version, e.g.
        // version 15 -> "ConfiguracionProyectoV15"; from 17 on the element is
        // "ConfiguracionProyectoVActual".
        string sNombreSuperTipo = (version <= 16) ? "ConfiguracionProyectoV" + version.ToString() : "ConfiguracionProyectoVActual";

        MemoryStream? stm;
        (Error, MemoryStream?) Completo = AbrirXML_Generico(ruta, sNombreSuperTipo);
        error = Completo.Item1;
        stm = Completo.Item2;

        if (error.HayError == true)
        {
            return (error, false);
        }

        // Any version from 14 up to one below VersionFicheroXMLEstilo goes through the upgrade
        // chain; the result reports that the file was read in an older format so the caller can
        // resave it.
        if (version < VersionFicheroXMLEstilo)
        {
            NuevaConfiguracion = AbrirXMLEstilo_Viejo(stm, version, ruta, sNombreSuperTipo);
            bLeidoEnAntiguaVersion = true;
        }
        else
        {
            NuevaConfiguracion = AbrirXMLEstilo_UltimaVersion(stm);
        }

        /* Actualizamos las rutas */
        if (NuevaConfiguracion.CaraTraseraIgual.RutaOriginal != null && NuevaConfiguracion.CaraTraseraIgual.RutaOriginal != string.Empty)
        {
            // A style saved from the current configuration keeps absolute paths; only relative ones
            // are re-based on the style's folder.
            if (NuevaConfiguracion.OtrosParametrosProyecto.TipoRutaImagenes == ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas && !Path.IsPathRooted(NuevaConfiguracion.CaraTraseraIgual.RutaOriginal))
            {
                NuevaConfiguracion.CaraTraseraIgual.RutaOriginal = FuncionesGenerales.DevuelveRelativePath(Path.GetDirectoryName(ruta), NuevaConfiguracion.CaraTraseraIgual.RutaOriginal);
            }

            NuevaConfiguracion.CaraTraseraIgual.Ruta = NuevaConfiguracion.CaraTraseraIgual.RutaOriginal;
        }

        /* Error al cargar el perfil de CMYK */
        if (NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor != null && NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor != string.Empty)
        {
            if (NuevaConfiguracion.OtrosParametrosProyecto.TipoRutaImagenes == ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas && !Path.IsPathRooted(NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor))
            {
                NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor = FuncionesGenerales.DevuelveRelativePath(Path.GetDirectoryName(ruta), NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor);
            }

            // A missing colour profile sets HayError but the loaded configuration is still
            // returned through the ref parameter.
            if (!File.Exists(NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor))
            {
                error.HayError = true;
                error.Message = "CMYK -> " + NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor + " Not found";
            }
            else
            {
                // Only the path is saved; the profile object is rebuilt from it.
                NuevaConfiguracion.OtrosParametrosProyecto.PefilDeColor = new ImageMagick.ColorProfile(NuevaConfiguracion.OtrosParametrosProyecto.sPefilDeColor);
            }
        }
        return (error, bLeidoEnAntiguaVersion);
    }

    /// <summary>
    /// Abre la última versión del xml soportada
    /// </summary>
    /// <param name="MemoryStreamEntrada"></param>
    /// <returns></returns>
    private static ConfiguracionProyectoVActual AbrirXMLEstilo_UltimaVersion(MemoryStream MemoryStreamEntrada)
    {

        ConfiguracionProyectoVActual NuevaVersion = new();

        XmlSerializer xmlSerializer = new(NuevaVersion.GetType());

        object? mazo = xmlSerializer.Deserialize(MemoryStreamEntrada);
        if (mazo is ConfiguracionProyectoVActual valor)
        {
            NuevaVersion = valor;
        }

        return NuevaVersion;
    }

    /// <summary>
    /// Comprueba que se puede abrir el PNP Tool V2
    /// </summary>
    /// <param name="Ruta"></param>
    /// <returns></returns>
    private static Error Comprobar_AbrirXML_V2(string Ruta)
    {
        (Error Error, int numero) = AbrirXML_DevuelveNumeroVersion(Ruta);

        if (Error.HayError == true)
        {
            return Error;
        }

        int version = numero;

        // Versions up to 12 are rejected; 13 up to one below the current one are accepted with an
        // informational message and a copy to "<name>_back.pnp"; newer versions than the program's
        // are rejected.
        if (version <= 12)
        {
            Error.Message = "PNP Files with version under 12 are not longer supported. Please use Version from 18.12 to update to version 12";
            Error.HayError = true;
            return Error;
        }
        else if (version >= 13 && version < VersionFicheroXMLEstilo)
        {
            Error.Message = "Version" + ":" + version.ToString() + "->" + VersionFicheroXMLEstilo.ToString() + " " + FuncionesGenerales.DevuelveCadenaRecurso("XML_Not_supported");
            Error.HayError = false;
            string sNombreFichero = Path.GetDirectoryName(Ruta) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(Ruta) + "_back.pnp";
            FuncionesGenerales.CopiaFichero(Ruta, sNombreFichero, true);
        }
        else if (version > VersionFicheroXMLEstilo)
        {
            Error.Message = FuncionesGenerales.DevuelveCadenaRecurso("FicheroXML_MasModerno");
            Error.HayError = true;
            return Error;
        }

        return Error;
    }

    /// <summary>
    /// Fix para la versión 20.6.1.7
    /// </summary>
    /// <param name="Ruta"></param>
    /// <returns></returns>
    private static bool CompruebaCambioV20117(string Ruta)
    {
        // The first line holds the comment written by GuardarXMLGenerico; the program version is
        // read from position 34 up to the first '-'. Any failure to parse counts as an old file
        // and returns true.
        string firstLine = File.ReadLines(Ruta).First();

        bool correcto = false;

        // Buscamos la versión
        try
        {
            var subs = firstLine.Substring(34, firstLine.Length - 34);
            var chunks = subs.Split('-');
            var numVersion = chunks[0];

            // Files written by a program version whose value is below 200300 get their group reset
            // to custom in AbrirXML_V2.
            if (FuncionesGenerales.DevuelveValorVersion(numVersion) < 200300)
            {
                correcto = true;
            }
        }
        catch
        {
            correcto = true;
        }
        return correcto;
    }

    /// <summary>
    /// Abrir PNP Tool V2
    /// </summary>
    /// <param name="Ruta"></param>
    /// <returns></returns>
    public static (Error, Proyecto) AbrirXML_V2(string Ruta)
    {
        Error Error = Comprobar_AbrirXML_V2(Ruta);
        bool Actualizado;
        Proyecto Elproyecto = new();

        if (Error.HayError == true)
        {
            return (Error, Elproyecto);
        }

        OnProgressChanged(true);
        OnProgressChanged(10, "open style");

        (Error, Actualizado) = AbrirXMLEstilo(Ruta, ref Elproyecto.Configuracion);

        if (Error.HayError == true)
        {
            return (Error, Elproyecto);
        }

        System.Diagnostics.Debug.WriteLine("AbrirArchivoP2AbrirXML Open Style");

        // Advanced-style projects store their template in the same file, so it is read from Ruta
        // and the group is forced to custom.
        if (Elproyecto.Configuracion.GrupoProyectoGeneral.TipoProyecto == TiposProyectos.EstilosAvanzados)
        {
            // Cambiamos el grupo a Personalizados porque es un estilo avanzado
            Elproyecto.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo = GruposConfiguracion.Personalizado;
            AbrirPlantillaAvanzada(Ruta, ref Elproyecto.PlantillAvanzada);
        }

        System.Diagnostics.Debug.WriteLine("AbrirArchivoP2AbrirXML ConfiguracionPrograma.ConfiguracionActual.XML Entrada -> " + Error.Message);
        OnProgressChanged(30, "open deck");

        AbrirXMLMazo(Ruta, ref Elproyecto.ElMazo, Elproyecto.Configuracion.OtrosParametrosProyecto.TipoRutaImagenes);

        // After an upgrade the original file is moved to "<name>_back.pnp" and the project is
        // resaved in the current format at the same path.
        if (Actualizado == true)
        {
            if (CompruebaCambioV20117(Ruta))
            {
                Elproyecto.Configuracion.GrupoProyectoGeneral.IndiceComboGrupo = GruposConfiguracion.Personalizado;
                Elproyecto.Configuracion.GrupoProyectoGeneral.IndiceComboSubgrupo = 0;
            }

            string sNombreFichero = Path.GetDirectoryName(Ruta) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(Ruta) + "_back.pnp";
            FuncionesGenerales.MueveFichero(Ruta, sNombreFichero, true);
            GuardarXML_V2(Ruta, Elproyecto);
        }

        OnProgressChanged(80, "last check");
        OnProgressChanged(false);

        System.Diagnostics.Debug.WriteLine("AbrirArchivoP2AbrirXML Abrir XML Fin con Error " + Error.HayError);

        return (Error, Elproyecto);
    }

    /// <summary>
    /// Abrir el fichero de configuración de ticket
    /// </summary>
    /// <param name="FicheroXmlEntrada"></param>
    /// <param name="configuracion"></param>
    /// <returns></returns>
    public static Error AbrirXMLTicket(string FicheroXmlEntrada, ref ConfiguracionProyectoTicket configuracion)
    {

        /* Comprobamos que la versión no sea superior a la que tenemos en el programa*/
        (Error, int) resultado = AbrirXML_DevuelveNumeroVersion(FicheroXmlEntrada);
        Error error = resultado.Item1;
        int version = resultado.Item2;

        // A newer ticket file sets the error, but the fetch below overwrites error, so only the
        // result of AbrirXML_Generico decides whether deserialization runs.
        if (version > VersionFicheroXMLTicket)
        {
            error.Message = FuncionesGenerales.DevuelveCadenaRecurso("FicheroXML_MasModerno");
            error.HayError = true;
        }

        // Si el fichero XML es de una versión anterior, añadimos un error par que se pueda actualizar a la última versión en MainWindow
        if (error.HayError == false && version < VersionFicheroXMLTicket)
        {
            error.Message = sVersion + ":" + version.ToString() + "->" + VersionFicheroXMLTicket.ToString() + " " + FuncionesGenerales.DevuelveCadenaRecurso("XML_Not_supported");
            string sNombreFichero = Path.GetDirectoryName(FicheroXmlEntrada) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(FicheroXmlEntrada) + "_back.pnp";
            FuncionesGenerales.CopiaFichero(FicheroXmlEntrada, sNombreFichero, true);
        }

        MemoryStream stm;
        (Error, MemoryStream?) Completo = AbrirXML_Generico(FicheroXmlEntrada, configuracion.GetType().Name);
        error = Completo.Item1;
        stm = Completo.Item2;

        if (error.HayError == false)
        {
            XmlSerializer xmlSerializer = new(configuracion.GetType());
            object? mazo = xmlSerializer.Deserialize(stm);
            configuracion = (ConfiguracionProyectoTicket)mazo;
        }

        return error;
    }

    //La propiedad TipoRutaImagenes es necesaria para cambiar la ruta al perfil del CMYK si es necesario.
    public static void AbrirXMLMazo(string ruta, ref Mazo ElMazo, ConfiguracionOtrosParametrosVActual.TiposRutasImagenes TipoRutaImagenes)
    {
        FuncionesGenerales.LogEnter();
        /* Los ficheros .xml que se abrirán, son los que tienen el mismo nombre que los guardados*/

        (Error, MemoryStream?) Completo = AbrirXML_Generico(ruta, ElMazo.GetType().Name);
        Error error = Completo.Item1;
        MemoryStream? stm = Completo.Item2;

        if (error.HayError == false)
        {
            XmlSerializer xmlSerializer = new(typeof(Mazo));
            ElMazo = (Mazo)xmlSerializer.Deserialize(stm);
        }
        else
        {
            error.HayError = true;
            error.Message = "unknow error";
            FuncionesGenerales.LogExit(error.Message);
            return;
        }

        /* Convertimos las Rutas */
        if (TipoRutaImagenes == ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas)
        {
            string CarpetaFichero = Path.GetDirectoryName(ruta) ?? string.Empty;
            ElMazo.RegeneraRutasRelativas(CarpetaFichero);
        }

        OnProgressChanged(45, "redo path");
        for (int i = 0; i < ElMazo.Cartas.Length; i++)
        {
            Carta UnaCarta = ElMazo.Cartas[i];
            CaraDeCarta DosCaras;

            // EXIF rotation is recomputed for both faces of every card on each load instead of
            // trusting stored values.
            ImagenesGeneral.PropiedadesRotacion Datos = ImagenesGeneral.ComprobarRotacionExif_V3(UnaCarta.CaraFrontal.RutaOriginal);
            UnaCarta.CaraFrontal.CambiaDatosRotacion(Datos);
            Datos = ImagenesGeneral.ComprobarRotacionExif_V3(UnaCarta.CaraTrasera.RutaOriginal);
            UnaCarta.CaraTrasera.CambiaDatosRotacion(Datos);

            // Only manual CMYK images have their embedded profile reread; a null profile means the
            // image had none.
            if (UnaCarta.CaraFrontal.TipoImagen == ImagenesGeneral.TiposImagenes.normal && UnaCarta.CaraFrontal.Es_CMYK == true)
            {
                DosCaras = ImagenesGeneral.ObtenerPropiedadesImagen(UnaCarta.CaraFrontal.RutaOriginal);
                // Si es null es que no habia Perfil
                UnaCarta.CaraFrontal.PerfilCMYK =  DosCaras.PerfilCMYK;
            }
            if (UnaCarta.CaraTrasera.TipoImagen == ImagenesGeneral.TiposImagenes.normal && UnaCarta.CaraTrasera.Es_CMYK == true)
            {
                DosCaras = ImagenesGeneral.ObtenerPropiedadesImagen(UnaCarta.CaraTrasera.RutaOriginal);
                UnaCarta.CaraTrasera.PerfilCMYK = DosCaras.PerfilCMYK;
            }

            // Called once per card with the loop index, so memory is released as the deck grows.
            FuncionesGenerales.LimpiarGC(i);
        }
        FuncionesGenerales.LogExit();
    }

    /// <summary>
    /// Modificacion de GuardarXML para crear método de guardar genérico
    /// </summary>
    /// <param name="ASerializar"></param>
    /// <param name="Ruta"></param>
    /// <param name="Titulo"></param>
    /// <param name="ElementoInicial"></param>
    /// <param name="Parametros"></param>
    public static void GuardarXMLGenerico(object ASerializar, string Ruta, string Titulo, string ElementoInicial, params object[] Parametros)
    {
        XmlSerializer xmlSerializer = new(ASerializar.GetType());

        // Encoding.Unicode writes UTF-16; FileMode.Create truncates an existing file at Ruta.
        XmlTextWriter w = new(new FileStream(Ruta, FileMode.Create), Encoding.Unicode)
        {
            Formatting = Formatting.Indented
        };

        w.WriteComment(Titulo +  " " + ConfiguracionPrograma.VersionPrograma);
        w.WriteStartElement(ElementoInicial);

        w.WriteStartElement(sVersion);
        // Every file saved through here is stamped with the style version, including tickets,
        // templates and app settings, even though each has its own version constant that the
        // readers compare against.
        w.WriteString(VersionFicheroXMLEstilo.ToString());
        w.WriteEndElement();

        XmlWriter writer = w;
        // The main object and each extra parameter are serialized one after another inside the
        // same root element, so readers extract each by element name with AbrirXML_Generico.
        xmlSerializer.Serialize(writer, ASerializar);

        for (int i = 0; i < Parametros.Length; i++)
        {

            object? ValorUnitario = Parametros[i];

            if (ValorUnitario != null)
            {
                /* Serializacion de cada parámetro*/
                XmlSerializer xmlSerializeraux = new(ValorUnitario.GetType());
                writer = w;
                xmlSerializeraux.Serialize(writer, ValorUnitario);
            }
        }

        // Closing the writer also closes the underlying FileStream; the file is only complete
        // after this call.
        w.WriteEndElement();
        writer.Close();
    }

    /// <summary>
    /// Guardar la configuración del programa
    /// </summary>
    public static void GuardarXMLAPPSettings()
    {
        ConfiguracionProgramaNoEstatica SoloParaGuardarXML = new();
        SoloParaGuardarXML.CopiarDeConfiguracionPrograma();

        GuardarXMLGenerico(SoloParaGuardarXML, ConfiguracionPrograma.NombreFicheroConfiguracionAPP, "Fichero del programa PNP Tool - APP Settings", "PNP_Tool_ConfiguracionPrograma");
    }

    /// <summary>
    /// Guarda el fichero de estilo y/o proyecto
    /// </summary>
    public static void GuadarXMLEstilo(string ruta, ConfiguracionProyectoVActual ConfiguracionProyectoEntrada)
    {
        GuardarXMLGenerico(ConfiguracionProyectoEntrada, ruta, "Fichero del programa PNP Tool", "PNP_Tool_Estilo");
    }

    /// <summary>
    /// Guarda un mazo personalizado
    /// </summary>
    public static void GuadarXML_MazoPersonalizado(string ruta, object MazoEntrada)
    {
        GuardarXMLGenerico(MazoEntrada, ruta, "Fichero del programa PNP Tool", "PNP_Tool_Mazo");
    }

    /// <summary>
    /// Guardar un proyecto
    /// </summary>
    /// <param name="ruta"></param>
    /// <param name="Elproyecto"></param>
    public static void GuardarXML_V2(string ruta, Proyecto Elproyecto)
    {
        string sFicheroMemoria = string.Empty;
        string sRutaOriginalMemoria = string.Empty;
        // Temporary path swaps the last character of the extension for "~", e.g. "deck.pnp" ->
        // "deck.pn~"; the project is written there first and only then moved over the real file,
        // so a failed write leaves the previous file intact.
        string sFicheroTemporal = ruta[0..^1] + "~";
        string[,] MascaraOriginal = new string[Elproyecto.ElMazo.Cartas.Length, 2];
        string[,] MascaraGrupo = new string[Elproyecto.ElMazo.Cartas.Length, 2];
        string sRutaPerfilCMYK = Elproyecto.Configuracion.OtrosParametrosProyecto.sPefilDeColor;

        /* Guardamos las rutas en temporal para poder deshacerla */
        if (Elproyecto.Configuracion.OtrosParametrosProyecto.TipoRutaImagenes == ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas)
        {
            Elproyecto.Configuracion.OtrosParametrosProyecto.sPefilDeColor = FuncionesGenerales.GetRelativePath(ruta, Elproyecto.Configuracion.OtrosParametrosProyecto.sPefilDeColor);
            Elproyecto.ElMazo.ConvierteRelativasTodasLasRutas(ruta, ref MascaraOriginal, ref MascaraGrupo);

            // Convertimos si está seleccionado imagen trasera igual a en relativas
            if (Elproyecto.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual)
            {
                sFicheroMemoria = Elproyecto.Configuracion.CaraTraseraIgual.Ruta;
                sRutaOriginalMemoria = Elproyecto.Configuracion.CaraTraseraIgual.RutaOriginal;
                if (Elproyecto.Configuracion.CaraTraseraIgual.TipoImagen == ImagenesGeneral.TiposImagenes.normal)
                {
                    Elproyecto.Configuracion.CaraTraseraIgual.Ruta = FuncionesGenerales.GetRelativePath(ruta, Elproyecto.Configuracion.CaraTraseraIgual.Ruta);
                    Elproyecto.Configuracion.CaraTraseraIgual.RutaOriginal = Elproyecto.Configuracion.CaraTraseraIgual.Ruta;
                }
            }
        }

        // Slot 0 is the advanced template or null, slot 1 the deck; GuardarXMLGenerico skips null
        // entries, so non-advanced projects get no template element.
        object[] Parametros2 = new object[2];

        if (Elproyecto.Configuracion.GrupoProyectoGeneral.TipoProyecto != TiposProyectos.EstilosAvanzados)
        {
            /* Si es un estilo avanzado, guardamos la plantilla en la variable [0], null para el resto de estilos */
            Parametros2[0] = null;
        }
        else
        {
            Parametros2[0] = Elproyecto.PlantillAvanzada;
        }

        /* Guardamos el Mazo y la configuración en el fichero */
        Parametros2[1] = Elproyecto.ElMazo;

        GuardarXMLGenerico(Elproyecto.Configuracion, sFicheroTemporal, "Fichero del programa PNP Tool", "PNP_Tool_Proyecto", Parametros2);
        FuncionesGenerales.MueveFichero(sFicheroTemporal, ruta, false);

        /* Deshacemos las rutas que habíamos guardado*/
        if (Elproyecto.Configuracion.OtrosParametrosProyecto.TipoRutaImagenes == ConfiguracionOtrosParametrosVActual.TiposRutasImagenes.Relativas)
        {
            Elproyecto.Configuracion.OtrosParametrosProyecto.sPefilDeColor = sRutaPerfilCMYK;
            Elproyecto.ElMazo.DeshacerRelativasTodasLasRutas(MascaraOriginal, MascaraGrupo);

            // Convertimos si está seleccionado imagen trasera igual a en relativas
            if (Elproyecto.Configuracion.DisposicionImpresionProyecto.ImagenTrasera == ImagenesTraseras.TraseraIgual)
            {
                Elproyecto.Configuracion.CaraTraseraIgual.Ruta = sFicheroMemoria;
                Elproyecto.Configuracion.CaraTraseraIgual.RutaOriginal = sRutaOriginalMemoria;
            }
        }
    }

    /// <summary>
    /// Guarda una plantilla personalizada
    /// </summary>
    /// <param name="PlantillaEntrada"></param>
    public static void GuardarXMLPlantillaAvanzada(PlantillaAvanzada PlantillaEntrada)
    {
        GuardarXMLGenerico(PlantillaEntrada, ConfiguracionPrograma.RutaArchivosEstilosAvanzados + PlantillaEntrada.Ruta, "PNP_Tool_Plantilla_Avanzada", "PNP_Tool_Plantilla_Avanzada");
    }

    /// <summary>
    /// Guardar datos ticket
    /// </summary>
    /// <param name="FicheroXmlSalida"></param>
    /// <param name="ConfiguracionProyectoEntrada"></param>
    public static void GuardarXMLTicket(string FicheroXmlSalida, ConfiguracionProyectoTicket ConfiguracionProyectoEntrada)
    {
        GuardarXMLGenerico(ConfiguracionProyectoEntrada, FicheroXmlSalida, "PNP_Tool_Ticket", "PNP_Tool_Ticket");
    }
}
