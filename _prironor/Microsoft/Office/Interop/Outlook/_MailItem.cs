using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents a mail item in an Outlook folder.
    [Guid("00063034-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface _MailItem
    {
        // Summary:
        //     Returns an Attachments object that represents all of the Outlook attachments
        //     for the object.
        [DispId(63509)]
        Attachments Attachments { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(63509)] get; }
        //
        // Summary:
        //     The message text.
        [DispId(0x9100)]
        string Body { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x9100)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x9100)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        //
        // Summary:
        //     The class of the item.
        [DispId(26)]
        string MessageClass { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(26)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(26)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        //
        // Summary:
        //     The subject of the message.
        [DispId(55)]
        string Subject { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(55)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(55)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        //
        // Summary:
        //     Returns a UserProperties collection that represents all of the user-defined properties
        //     for a customizable form associated with the mail item.
        //
        // Returns:
        //     A UserProperties object representing all of the user-defined properties for
        //     a customizable form associated with the mail item.
        [DispId(63510)]
        UserProperties UserProperties { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(63510)] get; }
        // Summary:
        //     Saves a MailItem object to the current folder or to a folder specified when
        //     the item was first created.
        //
        // Remarks:
        //     If MailItem object is new (unsaved), this method saves the MailItem object
        //     to the default Outlook folder Outbox.
        [DispId(61512)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Save();
        //
        // Summary:
        //     Saves a MailItem object to the specified path and file location in the specified
        //     format.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61521)]
        void SaveAs([In][MarshalAs(UnmanagedType.BStr)] string Path, [In][MarshalAs(UnmanagedType.Struct)][Optional] object Type);
        //
        // Summary:
        //     Returns the name of the person who received the mail item.
        [DispId(64)]
        string ReceivedByName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(64)] get; }
        //
        // Summary:
        //     Returns a Recipients collection representing all the recipients for the message.
        //
        // Returns:
        //     A Recipients collection representing all the recipients for a MailItem objects.
        [DispId(63508)]
        Recipients Recipients { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(63508)] get; }
        //
        // Summary:
        //     Returns the time and date the item was sent. Read-only DateTime.
        [DispId(57)]
        DateTime SentOn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(57)] get; }
        //
        // Summary:
        //     Returns the unique Entry ID of the object.
        [DispId(61470)]
        string EntryID { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(61470)] get; }
        //
        // Summary:
        //     The Account under which the mail item is to be sent.
        [DispId(64209)]
        Account SendUsingAccount { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(64209)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(64209)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }
        //
        // Summary:
        //     The AddressEntry of the item sender.
        [DispId(64635)]
        AddressEntry Sender { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(64635)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(64635)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

    }
}
