/*
 * Groups general enumerations as nested types of one static class, so they are referred to as
 * TiposGenerales.Name. Some set explicit integer values, which keeps cast or stored numbers tied
 * to fixed members. ImagenesTraseras also carries XmlEnum names, so XmlSerializer writes and reads
 * those strings for its first three members, and the remaining members use their own names. The
 * other enums number from zero in declaration order, so inserting or reordering members changes
 * their values.
 */
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.Tipos
{
    public static class TiposGenerales
    {
        public enum EfectosMarcoExterior
        {
            ColorSolido = 0,
            Espejo = 1
        }

        /// <summary>
        /// Values run contiguously from 0 to 31; C# still accepts a cast of any other integer, but
        /// it matches no member.
        /// </summary>
        public enum GruposConfiguracion
        {
            Cartas= 0,
            Libros= 1,
            Tokens= 2,
            Tabletop= 3,
            Personalizado= 4,
            Fenlarix= 5,
            EstilosPersonalizados=6,
            Dados=7,
            Tickets= 8,
            Dice7Pixel = 9,
            EstilosAvanzados = 10,
            BarajaEspanola =11,
            IMPOSICIONES = 12,
            REGRUPACIONES = 13,
            SIMPLE = 14,
            PUNTO_ACUMULATIVO = 15,
            OPENPNP = 16,
            Versus = 17,
            Miniatura = 18,
            Nativo = 19,
            PDF = 20,
            ImagenLibre = 21,
            MarcasCorte = 22,
            Gutter = 23,
            Cajas = 24,
            TarotVertical = 25,
            Deck = 26,
            Dorsos = 27,
            ListadoImagenes = 28,
            Grid = 29,
            Configuracion8 = 30,
            Avanzado_Local = 31
        }

        /// <summary>
        /// XmlSerializer writes TraseraIgual as "Trasera_igual"; changing an attribute string stops
        /// XML written with the old text from being read.
        /// </summary>
        public enum ImagenesTraseras
        {
            [XmlEnum("Sin_trasera")]
            SinTrasera = 0,
            [XmlEnum("Trasera_igual")]
            TraseraIgual =1,
            [XmlEnum("Trasera_diferente")]
            TraseraDiferente =2,
            Ninguna=3,
            SoloUna=4,
			Patron = 5
		}

        /// <summary>
        /// cancelar has the implicit value 4.
        /// </summary>
        public enum OpcionesSalidaCambioCara
        {
            frontales, //'Poner Soporte1 y Soporte2 todas frontales en Soporte1
            traseras,  //'Poner todas las imágenes de Soporte1 en Soporte2
            agrupar,   //'Poner Soporte1 y Soporte2 todas las imágenes en Soporte1
            igualar,   //'Poner Soporte1 y Soporte2 todas las imágenes en Soporte2
            cancelar
        }

        public enum SalidasMenuArchivo
        {
            Nuevo,
            Guardar,
            GuardarComo,
            Crear,
            Cerrar,
            Abrir,
            Configuracion,
            Cuenta
        }

        /// <summary>
        /// Ninguna is 3 here, as in ImagenesTraseras; the two are told apart by their enum type.
        /// </summary>
        public enum TiposActualizaciones
        {
            Mayor, Menor, Tester,Ninguna
        }

        public enum TiposFondoCarta
        {
            ColorSolido, ColorUnico
        }

        /// <summary>
        /// Implicit numbering: Invalido is 13, rising_sun 14 and board_size_inch 15.
        /// </summary>
        public enum TiposProyectos
        {
            Carta, 
            Libro, 
            Pocketmod, 
            Pocketfold, 
            Gutterfold , 
            Tabletop, 
            Ticket, 
            Dice7Pixel,
            EstilosAvanzados, 
            BarajaEspanola,
            Libreto,
            Imposicion,
            Regrupacion,
            Invalido,
            rising_sun,
            board_size_inch
        }

        public enum TiposResolucionImagen
        {
            SmallBitmap,
            MediumBitmap,
            LargeBitmap,
            ExtraLargeBitmap,
            Original
        }

        /// <summary>
        /// Ask is 4 and has no descriptive comment like the others.
        /// </summary>
        public enum TiposSalidasAnadirImagenes
        {
            FNT1, //'Sólo da salida a la última opción indicada
            FNTN, //'Salidas Todas las selecciones
            F1TN, //'1 x Frontal para todas las traseras
            F1T1, //'1 x Frontal 1 x Trasera
            Ask
        }

        /// <summary>
        /// mm is 0, inch 1, pt 2, an order unlike XGraphicsUnit, where Point is 0, so casting
        /// between the two enums does not keep the unit.
        /// </summary>
        public enum TiposUnidades
        {
            mm, inch, pt
        }
    }
}
