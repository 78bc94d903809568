using System.Runtime.InteropServices;

namespace PNPTool.Behaviors.Interop
{
    /// <summary>
    /// Rectángulo Win32 (left, top, right, bottom) que usa MONITORINFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
