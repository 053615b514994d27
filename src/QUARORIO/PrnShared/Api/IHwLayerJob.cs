/*
 * A print job that is initialised once for each layer of a multi-layer job.
 */
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  public interface IHwLayerJob : IHwPrintJob
  {


    void InitLayer(IcpLayerJob layerJob);
  }
}
