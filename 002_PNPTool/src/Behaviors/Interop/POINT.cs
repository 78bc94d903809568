namespace PNPTool.Behaviors.Interop
{
    /// <summary>
    /// This is the base object used to interop the other structures to query the maximized window size.
    /// </summary>
    public struct POINT
    {
        /// <summary>
        /// X coordinate of the point.
        /// </summary>
        public int x;
        /// <summary>
        /// Y coordinate of the point.
        /// </summary>
        public int y;

        /// <summary>
        /// Fields must stay in x, y order. Structs marshal sequentially by default, and reordering
        /// them breaks the native layout.
        /// </summary>
        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

    }
}
