using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Provides detailed information about an AddressEntry that represents a Microsoft Exchange mailbox user.
    [Guid("000630E6-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface ExchangeUser
    {
        // Summary:
        //     Returns the primary Simple Mail Transfer Protocol (SMTP) address of the Exchange user.
        [DispId(64095)]
        string PrimarySmtpAddress { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(64095)] get; }
    }
}
