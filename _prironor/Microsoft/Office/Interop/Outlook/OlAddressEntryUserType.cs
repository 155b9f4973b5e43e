using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Indicates the type of address entry.
    public enum OlAddressEntryUserType
    {
        //
        // Summary:
        //     Indicates a Microsoft Exchange user object.
        olExchangeUserAddressEntry = 0,
        //
        // Summary:
        //     Indicates a Microsoft Exchange distribution list object.
        olExchangeDistributionListAddressEntry = 1,
        //
        // Summary:
        //     Indicates a Microsoft Exchange public folder object.
        olExchangePublicFolderAddressEntry = 2,
        //
        // Summary:
        //     Indicates a Microsoft Exchange agent object.
        olExchangeAgentAddressEntry = 3,
        //
        // Summary:
        //     Indicates a Microsoft Exchange ORG object.
        olExchangeOrganizationAddressEntry = 4,
        //
        // Summary:
        //     Indicates a Microsoft Exchange remote user object.
        olExchangeRemoteUserAddressEntry = 5,
        //
        // Summary:
        //     Indicates an Outlook Contact object.
        olOutlookContactAddressEntry = 10,
        //
        // Summary:
        //     Indicates an Outlook distribution list object.
        olOutlookDistributionListAddressEntry = 11,
        //
        // Summary:
        //     Indicates a user in an LDAP Address Book.
        olLdapAddressEntry = 20,
        //
        // Summary:
        //     Indicates a one-off SMTP address.
        olSmtpAddressEntry = 30,
        //
        // Summary:
        //     Indicates a custom entry or MAPI entry type other than the types listed above.
        olOtherAddressEntry = 40,
    }
}
