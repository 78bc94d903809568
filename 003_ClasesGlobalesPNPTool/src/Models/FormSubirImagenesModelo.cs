/*
 * Holds the add-images form's chosen output option and turns the file paths picked for it into two
 * equal-length arrays of front and back paths, where the same index pairs a front with its back.
 * DevolverMultiSelect gives the pair of multi-select flags for each option. GeneraRutasFinales is
 * the entry point: it picks one of three private helpers by option, lets it resize and refill both
 * arrays through ref, then reports the resulting pair count.
 */
using ClasesGlobalesPNPTool.EspacioProyecto;
using ClasesGlobalesPNPTool.Tipos;
using System;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;

namespace ClasesGlobalesPNPTool.Models
{
    public class FormSubirImagenesModelo
    {
        public TiposGenerales.TiposSalidasAnadirImagenes OpcionSeleccionada { get; set; }
        /// <summary>
        /// Starts every new form model on F1T1.
        /// </summary>
        public FormSubirImagenesModelo() 
        {
            OpcionSeleccionada = TiposGenerales.TiposSalidasAnadirImagenes.F1T1;
        }

        /// <summary>
        /// Devuelve las opciones de multiseleccion de archivos por opción de salida de formulario
        /// </summary>
        /// <param name="SalidaFormulario">Tipo que representa los posibles casos que el admin quiera asignar</param>
        public static (bool, bool) DevolverMultiSelect(TiposSalidasAnadirImagenes SalidaFormulario)
        {
            switch (SalidaFormulario)
            {
                case TiposSalidasAnadirImagenes.F1TN:
                    return (false, true);
                case TiposSalidasAnadirImagenes.F1T1:
                case TiposSalidasAnadirImagenes.FNTN:
                    return (true, true);
                case TiposSalidasAnadirImagenes.FNT1:
                    return (true, false);
                default:
                    return (false,false);
            }
        }

        /// <summary>
        /// Splits one interleaved list, with fronts at even indices and backs at odd ones, into the
        /// two arrays. The back array's incoming contents are all overwritten. Example: [a,b,c,d,e]
        /// gives fronts [a,c,e] and backs [b,d,""].
        /// </summary>
        private static void GeneraRuta11(ref string[] RutasFrontales, ref string[] RutasTraseras)
        {
            int TamañoParImparFamSyT = Convert.ToInt32(RutasFrontales.Length / 2);
            Array.Resize(ref RutasTraseras, TamañoParImparFamSyT);

            for (int i = 0; i < TamañoParImparFamSyT; i++)
            {
                // Compacting in place is sound because slot i+1 is written only after the higher
                // slots 2i+1 and 2i+2 have been read.
                RutasTraseras[i] = RutasFrontales[(i * 2) + 1];
                if (((i + 1) * 2) < RutasFrontales.Length)
                {
                    RutasFrontales[i + 1] = RutasFrontales[(i + 1) * 2];
                }
            }
            // An odd count leaves a last front with no back, so the back slot is filled with an
            // empty string to keep both lengths equal.
            if (RutasFrontales.Length % 2 == 1)
            {
                TamañoParImparFamSyT++;
                Array.Resize(ref RutasTraseras, TamañoParImparFamSyT);
                RutasTraseras[TamañoParImparFamSyT - 1] = string.Empty;
            }
            Array.Resize(ref RutasFrontales, TamañoParImparFamSyT);
        }
        /// <summary>
        /// Rutas1 must hold at least one element, or reading index 0 throws. Every copy is the same
        /// path, so filling before the sort cannot break the pairing.
        /// </summary>
        private static void GeneraRutaN1(ref string[] RutasN, ref string[] Rutas1) 
        {
            //Rutas1
            string RutaBaseA = Rutas1[0];
            Array.Resize(ref Rutas1, RutasN.Length);
            for (int i = 0; i < RutasN.Length; i++) 
            {
                Rutas1[i] = RutaBaseA;
            }

            //Rutas N se ordenan numéricamente

            NumericComparer comparador = new NumericComparer();
            // Only the N side is reordered, and the array passed in is sorted in place.
            Array.Sort(RutasN, comparador);
        }
        /// <summary>
        /// Builds every front-back combination, with the backs sorted and the fronts kept in their
        /// given order. Example: fronts [f1,f2] and backs [t1,t2,t3] give six pairs:
        /// (f1,t1),(f2,t1),(f1,t2),(f2,t2),(f1,t3),(f2,t3).
        /// </summary>
        private static void GeneraRutaNN(ref string[] RutasFrontales, ref string[] RutasTraseras)
        {
            string[] RutasFcopia = new string[RutasFrontales.Length * RutasTraseras.Length];
            string[] RutasTcopia = new string[RutasFcopia.Length];
            int cotaSuperForF = RutasFrontales.Length * RutasTraseras.Length;
            string[,] rutasrenombradas = new string[cotaSuperForF, 2];
            int veces = 0;
            int mIndicadorPasadas = 0;
            //Empezaremos por reordenar las rutas traseras numeramente
            NumericComparer comparador = new NumericComparer();
            Array.Sort(RutasTraseras, comparador);
            // Each back is repeated once per front before moving on to the next back.
            for (int i = 0; i < RutasTcopia.Length; i++)
            {
                rutasrenombradas[i, 1] = RutasTraseras[veces];
                mIndicadorPasadas++;
                if (mIndicadorPasadas == RutasFrontales.Length)
                {
                    veces++;
                    mIndicadorPasadas = 0;
                }
            }
            veces = 0;
            mIndicadorPasadas = 0;
            // The fronts cycle from start to end once per back, lining up with the back column
            // filled above.
            for (int i = 0; i < RutasFcopia.Length; i++)
            {
                rutasrenombradas[i, 0] = RutasFrontales[mIndicadorPasadas];
                mIndicadorPasadas++;
                if (mIndicadorPasadas == RutasFrontales.Length)
                {
                    veces++;
                    mIndicadorPasadas = 0;
                }
            }
            Array.Resize(ref RutasFrontales, cotaSuperForF);
            Array.Resize(ref RutasTraseras, cotaSuperForF);
            for (int i = 0; i < RutasFcopia.Length; i++) 
            {
                RutasTraseras[i] = rutasrenombradas[i, 1];
                RutasFrontales[i] = rutasrenombradas[i, 0];
            }
        }

        public static void GeneraRutasFinales(ref string[] RutasFrontales, ref string[] RutasTraseras,ref int NumeroImagenesAnadidas, TiposGenerales.TiposSalidasAnadirImagenes OpcionFormulario)
        {
            switch (OpcionFormulario)
            {
                case TiposSalidasAnadirImagenes.F1T1:
                    GeneraRuta11(ref RutasFrontales, ref RutasTraseras);
                    break;
                case TiposSalidasAnadirImagenes.FNT1:
                    GeneraRutaN1(ref RutasFrontales, ref RutasTraseras);
                    break;
                case TiposSalidasAnadirImagenes.F1TN:
                    // The arguments are swapped, so the backs are the sorted N side and the single
                    // front is repeated.
                    GeneraRutaN1(ref RutasTraseras, ref RutasFrontales);
                    break;
                case TiposSalidasAnadirImagenes.FNTN:
                    GeneraRutaNN(ref RutasFrontales, ref RutasTraseras);
                    break;
            }
            // Both arrays have equal length after any of the four options. An unlisted option
            // leaves the arrays as they were.
            NumeroImagenesAnadidas = RutasFrontales.Length;
        }

    }
}
