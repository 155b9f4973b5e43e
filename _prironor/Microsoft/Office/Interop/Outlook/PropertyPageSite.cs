using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Defines a method implemented by an Outlook instance to support the custom property
    //     page extension model.
    [Guid("0006307F-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface PropertyPageSite
    {
        // Summary:
        //     Causes PropertyPageSite to notify the owning PropertyTabsControl that the custom
        //     property page has changes that need to be applied. This method is called exclusively
        //     by the custom property page when its value of Outlook.PropertyPage.Dirty changes.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2100)]
        void OnStatusChange();
    }
}
