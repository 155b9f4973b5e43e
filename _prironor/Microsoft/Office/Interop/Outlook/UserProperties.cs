using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents a Microsoft Outlook UserProperties collection.
    [Guid("0006303D-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface UserProperties : IEnumerable
    {
        //
        // Summary:
        //     Returns a UserProperty item in the collection.
        //
        // Returns:
        //     The UserProperty specified by the Index.
        //
        // Parameters:
        //   Index:
        //     The index number that specifies a single UserProperty. Index can either be numeric
        //     or a string value that specifies the Name of a UserProperty.
        [DispId(0)]
        UserProperty this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Adds a new custom property to a collection.
        //
        // Returns:
        //     Returns the UserProperty object for the added property.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(102)]
        UserProperty Add([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] OlUserPropertyType Type, [In][MarshalAs(UnmanagedType.Struct)][Optional] object AddToFolderFields, [In][MarshalAs(UnmanagedType.Struct)][Optional] object DisplayFormat);
    }
}
