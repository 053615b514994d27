using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using System.Diagnostics.Contracts;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// Ready to wrap for setter and getter (and events) properties.
    /// </summary>
    public sealed class HPDJZxManaged : HpBaseManaged
    {

    }
}
