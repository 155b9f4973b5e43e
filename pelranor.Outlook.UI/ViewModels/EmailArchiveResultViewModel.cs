/*
 * Pairs one mail with the outcome of archiving it, as one row of the archive progress list. Both
 * setters raise change notifications so that a bound row updates when its result arrives.
 */
namespace pelranor.Outlook.UI.ViewModels
{
    using _prironor.WpfExtensions.ViewModels;

    using pelranor.Outlook.Common.Services;
    using pelranor.Outlook.Common.ViewModels;

    public class EmailArchiveResultViewModel : BaseViewModel
    {
        private MailItemViewModel mailItem;

        private IEmailArchiveResult result;

        public MailItemViewModel MailItem
        {
            get
            {
                return this.mailItem;
            }

            set
            {
                this.mailItem = value;
                this.RaisePropertyChanged(() => this.MailItem);
            }
        }

        /// <summary>
        /// Stays null from the row's creation until the awaited archive call for this mail returns.
        /// </summary>
        public IEmailArchiveResult Result
        {
            get
            {
                return this.result;
            }

            set
            {
                this.result = value;
                this.RaisePropertyChanged(() => this.Result);
            }
        }
    }
}
