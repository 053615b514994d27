/*
 * Holds the ink entries of the last parsed status in two lists, cartridges and maintenance items,
 * so each can be cleared and refilled on its own. InkList merges them with cartridges first.
 */
using System.Collections.Generic;

using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    public class EpStatusInkStatus
    {
        private List<IInkStatus> _inkCartridgeList = new List<IInkStatus>();
        private List<IInkStatus> _maintenanceList = new List<IInkStatus>();

        public List<IInkStatus> InkList
        {
            get
            {
                // Each get builds a new list, so callers can change it without touching the stored
                // lists. The item objects themselves are shared.
                var newList = new List<IInkStatus>(_inkCartridgeList);
                newList.AddRange(_maintenanceList);

                return newList;
            }
        }

        public void AddInkItem(IInkStatus item)
        {
            _inkCartridgeList.Add(item);
        }

        public void AddMaintenanceItem(IInkStatus item)
        {
            _maintenanceList.Add(item);
        }

        public void ResetInkList()
        {
            _inkCartridgeList.Clear();
        }

        public void ResetMaintenanceList()
        {
            _maintenanceList.Clear();
        }
    }
}
