/*
 * Saves projects, keeps the recent-files list and manages the temporary project file at startup
 * and shutdown. At startup, ProgramaMalCerrado decides which project to open: the default style
 * project, or the temporary file if it still exists and the user accepts it. CierraPrograma
 * deletes that same temporary file, so a normal exit leaves nothing behind. Guardar writes the
 * project to disk and adds the file to UltimosFicheros, except when the target is the temporary
 * file.
 */
using ClasesGlobalesPNPTool;
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using PNPTool.Models;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls.Ribbon;
using ConfiguracionesActuales = ClasesGlobalesPNPTool.ConfiguracionesActuales;

namespace PNPTool.Ventanas_WPF.VentanaPrincipal
{
    public class Ficheros
    {
        /// <summary>
        /// Built once, when the class is first used, from the configured temp folder, so later
        /// changes to RutaTemporalenApp do not move it.
        /// </summary>
        public static readonly string FicheroTemporal = ConfiguracionesActuales.ConfiguracionPrograma.RutaTemporalenApp + "tempro.pnp";
        public UltimosFicherosClase UltimosFicheros;

        public Ficheros()
        {
            UltimosFicheros = new UltimosFicherosClase();
        }

        public List<RibbonGalleryItem> CargaUltimosFicheros()
        {
            return UltimosFicheros.ColeccionRibbonGalleryItem();
        }

        public static void CierraPrograma()
        {
            FuncionesGenerales.BorrarFichero(FicheroTemporal);
            // Writes the closing log tag before the settings are saved.
            FuncionesGenerales.InsertaLog("</Log>", true);
            FicherosXML.GuardarXMLAPPSettings();
        }
        public static string ProgramaMalCerrado()
        {
            //se comprueba si el proyecto temporal esta vigente , si se cierra correctamente el programa no tendria que existir.Si existe se pregunta si se quiere abrir el proyecto temporal
            //en caso de tener el archivo y no querer abrirlo lo borro y empiezo un proyecto nuevo.
            string Proyectobase = ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosEstilos + "defecto" + Path.DirectorySeparatorChar + "Cartas_Standar.pnps";
            if (File.Exists(FicheroTemporal))
            {
                var Resultado = Dialogos.DialogoSinoCancelar(FuncionesGenerales.DevuelveCadenaRecurso("Proyecto_Temporal"));
                if (Resultado == MessageBoxResult.Yes)
                {
                    // Only Yes keeps the temporary file; No and Cancel both delete it and fall
                    // back to the default style project.
                    Proyectobase = FicheroTemporal;
                }
                else
                {
                    FuncionesGenerales.BorrarFichero(FicheroTemporal);
                }
            }
            return Proyectobase;
        }

        public bool Guardar(string Fichero, bool PreguntarRuta, Proyecto ProyectoEntrada)
        {
            bool Aceptar = true;
            // The dialog opens when no name is given or when PreguntarRuta forces it. Fichero is
            // cleared so the dialog starts blank.
            if ((Fichero == string.Empty || Fichero == null) | PreguntarRuta)
            {
                Fichero = string.Empty;
                var FicheroFinal = Dialogos.DialogoSalvar(Fichero, Dialogos.TiposFicherosSalvar.PNP);
                // An empty result leaves Fichero empty, so Guardar returns false.
                if (FicheroFinal != string.Empty)
                {
                    ///si el fichero es con extension .pnps se guarda como estilo de proyecto
                    if (Path.GetExtension(FicheroFinal) == ".pnps")
                    {
                        // Only the file name is kept and the style goes to the custom styles
                        // folder. Fichero stays empty, so the project XML below is not written and
                        // Guardar returns false.
                        FicheroFinal = ConfiguracionesActuales.ConfiguracionPrograma.RutaArchivosEstilosPersonalizados + Path.GetFileName(FicheroFinal);
                        FicherosXML.GuadarXMLEstilo(FicheroFinal, ProyectoEntrada.Configuracion);
                    }
                    else
                    {
                        ConfiguracionesActuales.ConfiguracionPrograma.FicheroPNPAbierto = FicheroFinal;
                        Fichero = FicheroFinal;
                    }
                }
            }
            if (!string.IsNullOrEmpty(Fichero))
            {
                // If the file reports a read-only error, nothing is written and Guardar returns
                // false.
                if (!FuncionesGenerales.ReadOnlyFichero(Fichero).HayError)
                {
                    FicherosXML.GuardarXML_V2(Fichero, ProyectoEntrada);

                    // Keeps the temporary file out of the recent-files list.
                    if (Fichero != FicheroTemporal)
                    {
                        UltimosFicheros.AnadeUltimo(Fichero);
                    }
                }
                else
                {
                    Aceptar = false;
                }
            }
            else
            {
                Aceptar = false;
            }
            return Aceptar;
        }
    }
}
