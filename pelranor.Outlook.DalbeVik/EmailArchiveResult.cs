/*
 * Carries the outcome of one archive run; success means only that ErrorMessage is null, empty or
 * whitespace, whatever the other properties hold.
 */
using pelranor.Outlook.Common.Services;

namespace pelranor.Outlook.DalbeVik
{
  public class EmailArchiveResult : IEmailArchiveResult
  {
    public EmailArchiveResult()
    {
    }

    public bool IsSuccessful
    {
      get { return string.IsNullOrWhiteSpace(this.ErrorMessage); }
    }

    public string ArchiveReference { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorReference { get; set; }
  }
}
