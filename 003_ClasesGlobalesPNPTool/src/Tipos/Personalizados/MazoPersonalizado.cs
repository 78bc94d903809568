using ClasesGlobalesPNPTool.BloqueImagenes;

namespace ClasesGlobalesPNPTool.Tipos.Personalizados;

public class MazoPersonalizado
{

    #region Constructor

    public MazoPersonalizado()
    {
        // The list starts empty, never null, so Anadir can always read Length. ListadoCartas is a
        // field so Array.Resize can take it by ref.
        ListadoCartas = Array.Empty<CartaPersonalizada>();
        RutaFicheroMazo = string.Empty;
        Estilo = string.Empty;
        RutaTrasera = string.Empty;
    }
    #endregion Constructor

    #region Definición de Propiedades

    /// <summary>
    /// Listado de cartas que componen el mazo
    /// </summary>
    public CartaPersonalizada[] ListadoCartas;
    /// <summary>
    /// Nombre que ha seleccionado el usuario para el mazo
    /// </summary>
    public string NombreMazo { get; set; }

    /// <summary>
    /// Parametro que define la ruta donde se guardara el mazo una vez finalizado todo el trabajo
    /// </summary>
    public string RutaFicheroMazo { get; set; }

    /// <summary>
    /// Estilo seleccionado para el mazo
    /// </summary>
    public string Estilo { get; set; }

    /// <summary>
    /// Ruta del fichero que contiene la imágen de la parte de atras
    /// </summary>
    public string RutaTrasera { get; set; }
    #endregion Definición de Propiedades


    #region Funciones Publicas

    /// <summary>
    /// Método que añade una copia de la carta al listado de cartas del mazo
    /// </summary>
    /// <param name="CartaEntrada">Parametro de tipo CartaPersonalizada a añadir al mazo actual</param>
    public void Anadir(CartaPersonalizada CartaEntrada)
    {
        // Each call grows the array by one and copies it, so adding n cards costs O(n²) in total.
        // The deck stores its own copy, so later changes to CartaEntrada do not reach it.
        int Tamano = ListadoCartas.Length;

        Array.Resize<CartaPersonalizada>(ref ListadoCartas, Tamano + 1);

        ListadoCartas[Tamano] = new CartaPersonalizada();
        ListadoCartas[Tamano].Copiar(CartaEntrada);
    }
    #endregion Funciones Publicas

}
