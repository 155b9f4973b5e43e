/*
 * Builds the SOAP import proxy pointed at one target service setting.
 */
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.DalbeVik.EmailImportV2;


namespace pelranor.Outlook.DalbeVik
{
  public interface IPelranorWebServiceFactory
  {
    PelranorSOAPEmailImportV2HandlerService Create(PelranorServiceSetting targetService);
  }
}
