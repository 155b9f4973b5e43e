using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Defines the interface implemented by a custom property page added to the Outlook.FolderSite.
    [Guid("0006307E-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface PropertyPage
    {
        // Summary:
        //     Gets information about the custom property page.
        //
        // Parameters:
        //   HelpFile:
        //     HelpFile can be obtained from the custom property page.
        //
        //   HelpContext:
        //     HelpContext can be obtained from the custom property page.
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPageInfo([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string HelpFile, [In] [Out] ref int HelpContext);
        //
        // Summary:
        //     When this property returns TRUE, the Outlook object model queries the custom
        //     property page to determine whether or not the custom property page should be
        //     applied.
        [DispId(0x2101)]
        bool Dirty { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        //
        // Summary:
        //     Applies the changes made by the user. This method is called when the user chooses
        //     the OK or Apply button on the owner property sheet, or if the owner property
        //     sheet is closed.
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Apply();
    }
}
