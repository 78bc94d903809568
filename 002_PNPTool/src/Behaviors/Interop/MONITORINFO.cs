using System.Runtime.InteropServices;

namespace PNPTool.Behaviors.Interop
{
    /// <summary>
    /// This is another object that is used to interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class MONITORINFO
    {
        /// <summary>
        /// Win32 reads cbSize to learn the structure size, so it is preset to the marshalled size.
        /// </summary>
        public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
        public RECT rcMonitor = new RECT();
        public RECT rcWork = new RECT();
        public int dwFlags = 0;
    }
}
