/*
 * Polls the printer's ink data every five minutes and keeps it as a list of CnInkStatus entries,
 * one per ink id reported by the status server.
 */
using System.Collections.Generic;

using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwInkStatusRequest : CnHwStatusRequest
    {
        /// <summary>
        /// 1000 * 60 * 5 = 300000 ms, five minutes between polls.
        /// </summary>
        protected const int INK_UPDATE_TIME_MS = (1000 * 60 * 5);
        private List<IInkStatus> _inkList;

        protected override int UpdateInterval { get { return INK_UPDATE_TIME_MS; } }

        /// <summary>
        /// Null until the first successful read.
        /// </summary>
        public List<IInkStatus> InkList
        {
            get { return _inkList; }
        }

        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            ICanonStatusServer statusServer = GetStatusServer();
            bool result = statusServer.ReadInkStatus(ExecutionContext);

            // On a failed read the previous list stays and no StatusChanged is raised.
            if (!result)
                return false;

            IDictionary<int, int> ink = statusServer.InkSet;
            if (_inkList == null) _inkList = new List<IInkStatus>();

            // The list is rebuilt in place, so holders of the reference see the new contents.
            _inkList.Clear();
            foreach (int id in ink.Keys) {
                // Each dictionary key becomes an ink id, paired with its value from the same
                // dictionary.
                IInkStatus inkStatus = new CnInkStatus(id, ink[id]);
                _inkList.Add(inkStatus);
            }

            return true;
        }
    }
}
