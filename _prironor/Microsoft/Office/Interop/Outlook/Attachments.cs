using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Contains a set of Attachment objects that represent the attachments in an Outlook item.
    [Guid("0006303C-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Attachments : IEnumerable
    {
    }
}
