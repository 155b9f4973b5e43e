using System.Drawing;
using System.Threading.Tasks;
using pelranor.Outlook.Common.ViewModels;

namespace pelranor.Outlook.Common.Services
{
    public interface IDnsLookupService
    {
        /// <summary>
        /// The settings location that the DNS SRV record names, or null.
        /// </summary>
        string LookupSettingsLocation();
    }

    public interface IGetResourceService
    {
        string GetString(string resourceName);

        Bitmap GetBitmap(string resourceName);
    }

    public interface IEmailArchiveService
    {
        Task<IEmailArchiveResult> ArchiveEmailMessage(IMailItemViewModel mailItem);
    }

    public interface IEmailArchiveResult
    {
        bool IsSuccessful { get; }

        string ArchiveReference { get; set; }

        string ErrorMessage { get; set; }

        /// <summary>
        /// The link to the record the service already holds.
        /// </summary>
        string ErrorReference { get; set; }
    }
}
