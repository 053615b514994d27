/*
 * Defines a serializable action that is both a CpActionBase and an IcpStatusRequest and adds no
 * members of its own.
 */
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.CpAction;
using System;
using QUARORIO.PrnShared.Epson.SCS.Capabilities;

namespace QUARORIO.PrnShared.Epson.SCS
{
    [Serializable]
    public class EpDashboardRequest : CpActionBase, IcpStatusRequest
    {
        public EpDashboardRequest()
            : base() { }

    }
}
