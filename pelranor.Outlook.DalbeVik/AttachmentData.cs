/*
 * Holds one attachment's payload, file name and MIME type for import.
 */
namespace pelranor.Outlook.DalbeVik
{
  public struct AttachmentData
  {
    public byte[] data;
    public string filename;
    public string mimetype;
  }
}
