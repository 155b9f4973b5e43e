using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Contains the set of Outlook items currently selected in an explorer.
    [Guid("00063087-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Selection : IEnumerable
    {
        // Summary:
        //     Returns the number of selected items.
        [DispId(80)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(80)] get; }
    }
}
