using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents an account that is defined for the current profile.
    [Guid("00063045-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Account
    {
        // Summary:
        //     Returns the Simple Mail Transfer Protocol (SMTP) address for the Account.
        [DispId(64436)]
        string SmtpAddress { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(64436)] get; }
    }
}
