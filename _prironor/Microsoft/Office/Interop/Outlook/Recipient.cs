using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents a recipient in the Microsoft Outlook object model.
    [Guid("00063045-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Recipient
    {
        //
        // Summary:
        //     Gets or sets the AddressEntry associated with the recipient.
        [DispId(0x79)]
        AddressEntry AddressEntry { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x79)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x79)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

    }
}
