using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents a mail item in an Outlook folder (the coclass interface of _MailItem).
    [Guid("00063034-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface MailItem : _MailItem
    {

    }
}
