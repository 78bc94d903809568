/*
 * Holds watermark settings, a type and a Ruta string, starting with no watermark and an empty
 * Ruta. Copiar assigns both fields from another instance.
 */
namespace ClasesGlobalesPNPTool.EspacioProyecto
{
    public class MarcaDeAgua
    {
        public enum TiposMarcaAgua
        {
            SinMarcaAgua, AImagen, APagina
        }

        public TiposMarcaAgua Tipo { get; set; }
        public string Ruta { get; set; }


        public MarcaDeAgua()
        {
            Tipo = TiposMarcaAgua.SinMarcaAgua;
            Ruta = string.Empty;
        }
        public void Copiar(MarcaDeAgua MarcaDeAguaEntrada)
        {
            Ruta = MarcaDeAguaEntrada.Ruta;
            Tipo = MarcaDeAguaEntrada.Tipo;
        }



    }

}
