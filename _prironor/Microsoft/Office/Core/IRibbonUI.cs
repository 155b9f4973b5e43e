using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Local COM declaration of the loaded ribbon, handed to the onLoad callback.
    /// </summary>
    [ComImport]
    [Guid("000C03A7-0000-0000-C000-000000000046")]
    public interface IRibbonUI
    {
        /// <summary>
        /// Makes Office query every callback of the custom UI again.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Invalidate();
    }
}
