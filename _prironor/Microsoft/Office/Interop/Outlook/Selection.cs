using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Contains the set of Outlook items currently selected in an explorer.
    [Guid("00063087-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Selection : IEnumerable
    {
    }
}
