/*
 * A print job for labels: gets label XML, checks whether a job contains a label, and runs dummy
 * labels.
 */
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  public interface IHwLabelJob : IHwPrintJob
  {
    string GetLabelJobXml(IcpPrintJob job);

    bool IsLabelContainedInJob(IcpPrintJob job);

    void ExecuteDummyLabel();

    void StartPageDummy(IcpPage page);

  }
}
