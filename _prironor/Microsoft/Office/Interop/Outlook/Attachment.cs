using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents an attachment item in the Outlook Object Model.
    [Guid("00063007-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Attachment
    {
        // Summary:
        //     Returns the file name of the attachment.
        [DispId(0x3704)]
        string FileName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x3704)] get; }
        //
        // Summary:
        //     Returns an object that supports named properties on an attachment.
        [DispId(64253)]
        PropertyAccessor PropertyAccessor { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(64253)] get; }
    }
}
