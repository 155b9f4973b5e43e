using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents the window in which an Outlook item is displayed.
    [Guid("00063005-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Inspector
    {
        // Summary:
        //     Returns the item displayed in the inspector.
        [DispId(8450)]
        object CurrentItem { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(8450)] get; }
    }
}
