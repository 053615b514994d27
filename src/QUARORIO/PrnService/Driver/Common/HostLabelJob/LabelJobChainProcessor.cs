/*
 * Builds the chain processor that both label executors create once per page, sharing one chain ID
 * and status sink; it differs from its base only in how the output height is set.
 */
using QUARORIO.CPInterop;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Common.HostRip;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Common.HostLabelJob
{
  internal class LabelJobChainProcessor : ChainProcessor
  {

    /// <summary>
    /// All arguments go unchanged to the base; each instance lives only for one page's using block.
    /// </summary>
    public LabelJobChainProcessor(ChainInfo chainInfo, ExecutionContextDual ctx, IcpPage page, Cp05PrintJobStatusSink statusSink)
      : base(chainInfo, ctx, page, statusSink)
    {
    }

    /// <summary>
    /// The label output height is the rendered image height, with no scaling.
    /// </summary>
    protected override void MakePrinterWriteChain()
    {
      this._outputHeight = this._imageInfo.Height;
    }

  }
}
