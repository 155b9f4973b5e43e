using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Provides the ability to create, get, set, and delete properties on objects.
    [Guid("0006302D-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface PropertyAccessor
    {
        // Summary:
        //     Returns the value of the property specified by SchemaName; binary properties come as
        //     byte arrays.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64267)]
        [return: MarshalAs(UnmanagedType.Struct)]
        dynamic GetProperty([In] [MarshalAs(UnmanagedType.BStr)] string SchemaName);
    }
}
