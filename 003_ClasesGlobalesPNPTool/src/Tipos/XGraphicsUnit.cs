namespace ClasesGlobalesPNPTool.Tipos
{
    /// <summary>
    /// Specifies the unit of measure for the given data.
    /// </summary>
    /// <remarks>
    /// <para>graphicsunit is used to specify the unit of measure used when rendering on a device context.</para>
    /// </remarks>
    public enum XGraphicsUnit
    {
        /// <summary>
        /// 1 point = 1/72 inch.
        /// </summary>
        Point = 0,

        /// <summary>
        /// Inch (1 inch = 25,4 mm)
        /// </summary>
        Inch = 1,

        Millimeter = 2,

        Centimeter = 3,

        /// <summary>
        /// Presentation has no conversion factor defined here.
        /// </summary>
        Presentation = 4
    }

}
