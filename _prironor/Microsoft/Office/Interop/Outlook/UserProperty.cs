using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents a custom property in the Microsoft Outlook object model.
    [Guid("00063042-0000-0000-C000-000000000046")]
    [DefaultMember("Value")]
    [ComImport()]
    public interface UserProperty
    {
        // Summary:
        //     Returns or sets the value of the custom property. Read/write Variant.
        [DispId(0)]
        object Value { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.Struct)] set; }
    }
}
