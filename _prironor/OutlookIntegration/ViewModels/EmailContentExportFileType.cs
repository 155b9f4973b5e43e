namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Describes the file types of content representation of an <see cref="IMailItemViewModelBase{TAttachementViewModel}" />.
    /// </summary>
    public enum EmailContentExportFileType
    {
        /// <summary>
        ///     Saves the item as a text file.
        /// </summary>
        olTXT = 0,

        /// <summary>
        ///     Saves the item in Microsoft Outlook rich-text format.
        /// </summary>
        olRTF = 1,

        /// <summary>
        ///     Saves the item in Microsoft Outlook template format.
        /// </summary>
        olTemplate = 2,

        /// <summary>
        ///     Saves the item in Microsoft Outlook message format.
        /// </summary>
        olMSG = 3,

        /// <summary>
        ///     Saves the item as a Microsoft Word file.
        /// </summary>
        olDoc = 4,

        /// <summary>
        ///     Saves the item as an HTML file.
        /// </summary>
        olHTML = 5,

        /// <summary>
        ///     Saves the item as a VCard file.
        /// </summary>
        olVCard = 6,

        /// <summary>
        ///     Saves the item as a VCalendar file.
        /// </summary>
        olVCal = 7,

        /// <summary>
        ///     Saves the item as an ICalendar file.
        /// </summary>
        olICal = 8,

        /// <summary>
        ///     Saves the item in Microsoft Outlook MSG file format with Unicode encoding.
        /// </summary>
        olMSGUnicode = 9,

        /// <summary>
        ///     Saves an item to the specified directory in MIME HTML format.
        /// </summary>
        olMHTML = 10
    }
}
