using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Specifies the format in which the item will be saved.
    public enum OlSaveAsType
    {
        //
        // Summary:
        //     Saves the item as a text file.
        olTXT = 0,
        //
        // Summary:
        //     Saves the item in Microsoft Outlook rich-text format.
        olRTF = 1,
        //
        // Summary:
        //     Saves the item in Microsoft Outlook template format.
        olTemplate = 2,
        //
        // Summary:
        //     Saves the item in Microsoft Outlook message format.
        olMSG = 3,
        //
        // Summary:
        //     Saves the item as a Microsoft Word file.
        olDoc = 4,
        //
        // Summary:
        //     Saves the item as an HTML file.
        olHTML = 5,
        //
        // Summary:
        //     Saves the item as a VCard file.
        olVCard = 6,
        //
        // Summary:
        //     Saves the item as a VCalendar file.
        olVCal = 7,
        //
        // Summary:
        //     Saves the item as an ICalendar file.
        olICal = 8,
        //
        // Summary:
        //     Saves the item in Microsoft Outlook MSG file format with Unicode encoding.
        olMSGUnicode = 9,
        //
        // Summary:
        //     Saves an item to the specified directory in MIME HTML format.
        olMHTML = 10,
    }
}
