using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    // Summary:
    //     Describes the type of the UserProperty object.
    public enum OlUserPropertyType
    {
        //
        // Summary:
        //     The property type is defined internally within Outlook
        olOutlookInternal = 0,
        //
        // Summary:
        //     A text value
        olText = 1,
        //
        // Summary:
        //     A numeric value.
        olNumber = 3,
        //
        // Summary:
        //     A date and time value.
        olDateTime = 5,
        //
        // Summary:
        //     A bit field.
        olYesNo = 6,
        //
        // Summary:
        //     A time span value expressed in minutes.
        olDuration = 7,
        //
        // Summary:
        //     A list of text strings.
        olKeywords = 11,
        //
        // Summary:
        //     A percentage value.
        olPercent = 12,
        //
        // Summary:
        //     Currency value.
        olCurrency = 14,
        //
        // Summary:
        //     Formular for a column.
        olFormula = 18,
        //
        // Summary:
        //     Not supported.
        olCombination = 19,
        //
        // Summary:
        //     Whole number.
        olInteger = 20,
        //
        // Summary:
        //     Enumeration value.
        olEnumeration = 21,
        //
        // Summary:
        //     Not supported
        olSmartFrom = 22,
    }
}
