using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents an Address Book entry in the Outlook object model. An AddressEntry
    //     object can be an Outlook contact, private distribution list, a private or public
    //     folder, an LDAP or SMTP entry or a Microsoft Exchange entry.
    [Guid("0006304B-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface AddressEntry
    {
        //
        // Summary:
        //     Returns or sets the primary SMTP address of the selected address entry for
        //     display in the address book or other controls. Read/write BSTR.
        [DispId(0x3003)]
        string Address { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x3003)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x3003)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        //
        // Summary:
        //     Represents the address type of the address entry as a string output, for example,
        //     SMTP for Internet addresses or EX for X.400 and Exchange Server objects.
        [DispId(0x3002)]
        string Type { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x3002)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x3002)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        // Summary:
        //     Returns the ExchangeUser object that corresponds to the AddressEntry object.
        //
        // Returns:
        //     The ExchangeUser object that corresponds to the AddressEntry object.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xfaf1)]
        ExchangeUser GetExchangeUser();
        //
        // Summary:
        //     Returns the entry type of the AddressEntry object, for example, a Microsoft
        //     Exchange entry or a Microsoft Outlook contact.
        //
        // Returns:
        //     One of the OlAddressEntryUserType constants.
        [DispId(64242)]
        OlAddressEntryUserType AddressEntryUserType { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(64242)] get; }
        //
        // Summary:
        //     Returns an object that supports named properties on an address entry.
        [DispId(64253)]
        PropertyAccessor PropertyAccessor { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(64253)] get; }
    }
}
