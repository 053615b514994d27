using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace QUARORIO.PrnService.Driver.Epson.SCPxBase
{
    /// <summary>
    /// Ready to wrap for setter and getter (and events) properties.
    /// </summary>
    public sealed class EpsonX500Managed : EpsonBaseManaged
    {
    }
}
