/*
 * Print-layout settings kept as an XML-serializable class whose root element is named
 * DisposicionImpresion. XmlSerializer needs the public parameterless constructor, whose values
 * stay in place for any element missing from the stored XML.
 */
using ClasesGlobalesPNPTool.EspacioPapel;
using ClasesGlobalesPNPTool.Tipos.PuntosXY;
using static ClasesGlobalesPNPTool.Tipos.TiposGenerales;
using System.Xml.Serialization;

namespace ClasesGlobalesPNPTool.EspacioProyecto;
[XmlRootAttribute("DisposicionImpresion")]

public class DisposicionImpresionV0
{
    public int Filas { set; get; }
    public int Columnas { set; get; }
    public bool CalcularAutomaticamente { set; get; }
    public bool Horizontal { get; set; }

    public PuntoXUnit TamanoPapel { set; get; }
    public Papel.TiposPapel IndiceComboPapel { get; set; }

    public bool DobleCara { set; get; }
    public ImagenesTraseras ImagenTrasera { get; set; }

    public bool FoldBottom { get; set; }

    public DisposicionImpresionV0()
    {
        Filas = 0;
        Columnas = 0;
        CalcularAutomaticamente = false;
        DobleCara = false;
        ImagenTrasera = ImagenesTraseras.SinTrasera;
        TamanoPapel = new PuntoXUnit();
        Horizontal = false;
        IndiceComboPapel = Papel.TiposPapel.A4;
        // FoldBottom is the only flag that starts true; Horizontal, CalcularAutomaticamente and
        // DobleCara all begin false.
        FoldBottom = true;
}
}
