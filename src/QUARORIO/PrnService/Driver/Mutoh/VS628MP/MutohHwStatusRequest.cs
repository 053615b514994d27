/*
 * Ink set request that hands the status server a fixed ink mapping before the inherited status
 * read.
 */
using QUARORIO.PrnService.Driver.Mutoh.Status;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    internal class MutohHwStatusRequest : MutohHwInkSetStatusRequest
    {
        /// <summary>
        /// The mapping is set before base.DoUpdateStatus reads status, so the ink list is built
        /// with it. Unlike the base, this fetches the server even when disconnected or cancelled,
        /// and GetStatusServer then returns the local server.
        /// </summary>
        protected override bool DoUpdateStatus()
        {
            IMutohStatusServer statusServer = (ExecutingOn as MutohHwDevice).GetStatusServer(this.ExecutionContext);
            var ink_mapping = new int[] { 6, 1, 5, 2, 3, 4, 0, 7};
            statusServer.SetInkMappings(ink_mapping);
            return base.DoUpdateStatus();
        }
    }
}
