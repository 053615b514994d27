/*
 * Looks up the action that belongs to a print ticket.
 */
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.Db
{

    public interface IActionLoader
    {
        IcpAction GetActionByTicket(IcpTicket ticket);
    }
}
