using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Contains a collection of Recipient objects for an Outlook item.
    [Guid("0006303B-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Recipients : IEnumerable
    {
    }
}
