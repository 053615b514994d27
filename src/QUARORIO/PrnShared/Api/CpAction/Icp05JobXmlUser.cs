/*
 * Lets an implementer update itself from an ICp05PrintJobXml instance.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface Icp05JobXmlUser
  {
    void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings);
  }
}
