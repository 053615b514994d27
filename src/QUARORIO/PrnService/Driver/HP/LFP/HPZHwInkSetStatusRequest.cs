using System.Collections.Generic;

using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Common;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;


using BasicTools.Util;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// Request status information from a HP Z6200 printer
    /// </summary>
    public class HPZHwInkSetStatusRequest : HwStatusRequest
    {
        /// <summary>
        /// Milliseconds: ink status is refreshed at most once a minute.
        /// </summary>
        private const int _updateInterval = 60000;

        private List<IInkStatus> _inkSet;

        #region Overridden methods from HwStatusRequest

        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        #endregion

        #region Properties

        public List<IInkStatus> InkSet
        {
            get { return _inkSet; }
            set { _inkSet = value; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// This method is only called when UpdateInterval elapsed.
        /// </summary>
        /// <returns>Returns true in case of successful update</returns>
        protected override bool DoUpdateStatus()
        {
            // Returns false without updating when disconnected or cancelled; otherwise it reports
            // success without reading any ink data, so InkSet stays as it was set from outside.
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            return true;
        }
        #endregion
    }
}
