using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents the window in which the contents of a folder are displayed.
    [Guid("00063003-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Explorer
    {
        // Summary:
        //     Returns the items selected in the explorer.
        [DispId(8194)]
        Selection Selection { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(8194)] get; }

        // Summary:
        //     Occurs when the user selects a different or additional item in the explorer.
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
    }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
}
