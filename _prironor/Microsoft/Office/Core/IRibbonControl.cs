/*
 * Declares the COM ribbon control interface under its fixed GUID. Its one read-only Context
 * property is marshaled as an IDispatch object.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Core
{
    [ComImport]
    [Guid("000C0395-0000-0000-C000-000000000046")]
    public interface IRibbonControl
    {
        [DispId(2)]
        object Context
        {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
