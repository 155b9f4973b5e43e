/*
 * Declares the ribbon's shell view model, readonly, so only construction sets it.
 */
using pelranor.Outlook.Common.ViewModels;

namespace pelranor.Outlook.AddIn
{
    public partial class OutlookRibbon
    {
        private readonly IShellViewModel shellViewModel;
    }
}
