namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Clase que dirá si hay errores
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Valor booleano que indica si hay un error
        /// </summary>
        public bool HayError { get; set; }
        /// <summary>
        /// Mensaje del error. Si no hay error está vacío
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Error()
        {
            // The default instance means success with an empty message.
            HayError = false;
            Message = string.Empty;
        }
    }
}
