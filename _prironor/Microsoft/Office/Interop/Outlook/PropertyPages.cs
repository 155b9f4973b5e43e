using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     The pages of the Options dialog box.
    [Guid("00063080-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface PropertyPages
    {
        // Summary:
        //     Adds a page, a PropertyPage control, under the given tab title.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(95)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object Page, [In, MarshalAs(UnmanagedType.BStr)] string Title);
    }
}
