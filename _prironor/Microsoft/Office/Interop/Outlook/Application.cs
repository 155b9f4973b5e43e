using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Represents the entire Outlook application.
    [Guid("00063001-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface Application
    {
        // Summary:
        //     Returns the topmost Outlook window on the desktop, an Explorer or an Inspector;
        //     null when none is open.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(273)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object ActiveWindow();

        // Summary:
        //     Occurs when the Options dialog box is opened; add-ins add their pages to Pages.
        event ApplicationEvents_11_OptionsPagesAddEventHandler OptionsPagesAdd;
    }

    public delegate void ApplicationEvents_11_OptionsPagesAddEventHandler(PropertyPages Pages);
}
