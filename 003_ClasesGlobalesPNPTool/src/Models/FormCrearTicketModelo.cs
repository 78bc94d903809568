using ClasesGlobalesPNPTool.ConfiguracionesActuales;
using ClasesGlobalesPNPTool.EspacioCarta;
using ClasesGlobalesPNPTool.Imagenes;
using ClasesGlobalesPNPTool.Tipos;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using System;
using System.Drawing;
using System.Text;

namespace ClasesGlobalesPNPTool.Models;

/// <summary>
/// Lógica e validación de fichero para el Crear Ticket.
/// Aísla los cálculos de número de tickets que entran en la página,
/// validación de la imagen y validación de coord de líneas de perforación.
/// </summary>
public class FormCrearTicketModelo
{
    public ConfiguracionProyectoTicket Configuracion { get; set; }

    public FormCrearTicketModelo()
    {
        Configuracion = new ConfiguracionProyectoTicket();
    }

    public FormCrearTicketModelo(ConfiguracionProyectoTicket configuracionEntrada)
    {
        Configuracion = configuracionEntrada;
    }

    /// <summary>
    /// Calcula cuántos tickets entran en la página y el color del indicador
    /// (rojo si filas o columnas son 0, verde si ambas son más de 0).
    /// </summary>
    public (string Texto, Color Color) CuantosTicketsEntran()
    {
        string Texto;
        Color Color = Color.Red;

        // The size check avoids dividing by zero. A zero size gives "N/A" and red.
        if (Configuracion.TamanoTicket.X > 0 && Configuracion.TamanoTicket.Y > 0)
        {
            // Bleed is taken away from both edges, and partial tickets are dropped. For example,
            // paper 210, bleed 5 and ticket 50 give floor(200/50) = 4 columns.
            Configuracion.NumeroColumnasFilas.X = Convert.ToInt32(Math.Floor((Configuracion.TamanoPapel.X - 2 * Configuracion.Sangrado) / Configuracion.TamanoTicket.X));
            Configuracion.NumeroColumnasFilas.Y = Convert.ToInt32(Math.Floor((Configuracion.TamanoPapel.Y - 2 * Configuracion.Sangrado) / Configuracion.TamanoTicket.Y));

            Texto = "Filas:" + Configuracion.NumeroColumnasFilas.Y.ToString() + " - Columnas: " + Configuracion.NumeroColumnasFilas.X.ToString();
            if (Configuracion.NumeroColumnasFilas.X != 0 && Configuracion.NumeroColumnasFilas.Y != 0)
            {
                Color = Color.Green;
            }
        }
        else
        {
            Texto = "N/A";
        }

        return (Texto, Color);
    }

    /// <summary>
    /// Verifica la imagen del ticket: si está en CMYK con perfil correcto y
    /// si tiene resolución ≥ 300 dpi.
    /// </summary>
    public static (Error ErrorImagen, Error ErrorResolucion) ErrorEnImagenTicket(string Ruta)
    {
        Error ErrorImagen = new();
        Error ErrorResolucion = new();
        CaraDeCarta Imagen = ImagenesGeneral.ObtenerPropiedadesImagen(Ruta);

        // A non-CMYK image and a CMYK image without the expected profile description are flagged
        // the same way.
        if (!Imagen.Es_CMYK)
        {
            ErrorImagen.HayError = true;
        }
        else if (Imagen.PerfilCMYK == null || Imagen.PerfilCMYK.Description != ConfiguracionPrograma.NombrePerfilCMYKFenlarix)
        {
            ErrorImagen.HayError = true;
        }

        if (ErrorImagen.HayError)
        {
            string NombrePerfil = string.Empty;
            // The profile description is shown only when it exists. Otherwise the message has an
            // empty name.
            if (Imagen.PerfilCMYK != null && Imagen.PerfilCMYK.Description != null)
            {
                NombrePerfil = Imagen.PerfilCMYK.Description;
            }
            ErrorImagen.Message = $"Error en Imagen {NombrePerfil} se convertirá a CMYK con perfil {ConfiguracionPrograma.NombrePerfilCMYKFenlarix}";
        }

        if (Imagen.EsCorrupta)
        {
            ErrorResolucion.HayError = true;
            ErrorResolucion.Message += "Fichero corrupto";
        }

        // Resolution is checked only when the file is not marked corrupt.
        if (!ErrorResolucion.HayError)
        {
            PuntoXYUint ResolucionImagen = ImagenesGeneral.Comprueba_Modifica_Densidad(Ruta);
            // Each axis must reach 300 on its own.
            if (ResolucionImagen.X < 300 || ResolucionImagen.Y < 300)
            {
                ErrorResolucion.HayError = true;
                ErrorResolucion.Message += $"No se admiten resoluciones inferiores a 300dpi. Actual:{ResolucionImagen.X}x{ResolucionImagen.Y}";
            }
        }

        return (ErrorImagen, ErrorResolucion);
    }

    public void AsignaConfiguracion(ConfiguracionProyectoTicket ConfiguracionEntrada)
    {
        Configuracion = ConfiguracionEntrada;
    }

    /// <summary>
    /// Valida todo antes del proceso: imagen presente, fila/columna &gt; 0, líneas
    /// de perforación con posición asignada si hay más de 1 cupón por ticket.
    /// </summary>
    public Error CompruebaTodoOk()
    {
        Error Error = new();
        StringBuilder Mensaje = new();
        if (Configuracion.RutaImagen == string.Empty || Configuracion.RutaImagen == null)
        {
            Mensaje.Append("Falta la imagen del ticket ");
        }
        if (Configuracion.NumeroColumnasFilas.X <= 0 || Configuracion.NumeroColumnasFilas.Y <= 0)
        {
            Mensaje.Append(" Numero Filas / Columnas Erroneo ");
        }
        // N coupons need N-1 perforation lines. The list must hold at least that many entries.
        if (Configuracion.CuponesPorTicket > 1)
        {
            for (int Cupon = 0; Cupon < Configuracion.CuponesPorTicket - 1; Cupon++)
            {
                // A position of exactly 0 mm counts as unset.
                if (Configuracion.LineasPerforacion_PosicionMetricaX[Cupon].PosicionMetrico.X.Millimeter == 0)
                {
                    Mensaje.Append($" Linea Cupón #{Cupon + 1} no tiene posición definida");
                }
            }
        }
        if (Mensaje.Length > 0)
        {
            Error.HayError = true;
            Error.Message = Mensaje.ToString();
        }
        return Error;
    }

    /// <summary>
    /// Calcula el tamaño de visualización del ticket en el PictureBox en píxels
    /// (escalado por factor de ampliación + DPI del monitor físico).
    /// </summary>
    public PuntoXY TamanoEscalaPictureBox(Rectangle RectanguloPantalla)
    {
        PuntoXY TamEscala = new PuntoXY();
        double Escala = Configuracion.FactorEscala / 100d;

        PuntoXUnit MedidasTicket = new PuntoXUnit()
        {
            X = Configuracion.TamanoTicket.X,
            Y = Configuracion.TamanoTicket.Y,
        };

        // Pixels per unit of the monitor's physical size. For example, 1920 px over 480 gives 4
        // px/mm.
        PuntoXYDoble Resolucion = new PuntoXYDoble()
        {
            X = RectanguloPantalla.Width / Convert.ToDouble(ConfiguracionPrograma.TamanoFisicoMonitor.X),
            Y = RectanguloPantalla.Height / Convert.ToDouble(ConfiguracionPrograma.TamanoFisicoMonitor.Y),
        };

        // For example, a 50 mm ticket at 4 px/mm with a factor of 150 gives 300 px.
        double TamPantallaX = MedidasTicket.X.Millimeter * Resolucion.X;
        double TamPantallaY = MedidasTicket.Y.Millimeter * Resolucion.Y;

        TamEscala.X = Convert.ToInt32(TamPantallaX * Escala);
        TamEscala.Y = Convert.ToInt32(TamPantallaY * Escala);

        return TamEscala;
    }
}
