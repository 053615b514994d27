/*
 * Polls the loaded-media information once a minute and records the tray in use as the current
 * paper status. The status object is created once and overwritten on each successful poll.
 * Available turns true after the first such poll.
 */
using System.Collections.Generic;

using QUARORIO.PrnService.Driver.CanoniPF;

using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwPaperTypeRequest : CnHwStatusRequest
    {
        /// <summary>
        /// 1000 * 60 = 60000 ms, one minute between polls.
        /// </summary>
        private const int PAPER_UPDATE_TIME_MS = (1000 * 60);

        private CnPrinterPaperStatus _paperStatus = new CnPrinterPaperStatus();
        private bool _isAvailable;

        public CnPrinterPaperStatus PaperStatus { get { return _paperStatus; } }

        protected override int UpdateInterval { get { return PAPER_UPDATE_TIME_MS; } }

        protected override bool DoUpdateStatus() {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            ICanonStatusServer statusServer = GetStatusServer();
            List<CanonTrayInfo> trayInfo = new List<CanonTrayInfo>();
            // The status server fills the list passed by reference; a false result ends the poll
            // without touching the stored status.
            bool result = statusServer.GetLoadedMediaInfo(ref trayInfo, ExecutionContext);
            if (!result) {
                return false;
            }
            // Only the first tray flagged IsInUse is taken; with none in use the poll counts as
            // failed and the previous status is kept.
            CanonTrayInfo currentTray = trayInfo.Find(tray => tray.IsInUse);
            if (currentTray == null) {
                return false;
            }

            _paperStatus.TrayAliasId = currentTray.TrayAlias;
            _paperStatus.PaperType = currentTray.MediumType;
            _paperStatus.PaperTypeEx = currentTray.MediumTypeEx;
            _paperStatus.PaperSizeWidth = currentTray.MediumSizeWidth;
            _paperStatus.PaperSizeHeight = currentTray.MediumSizeHeight;
            _paperStatus.Portrait = currentTray.IsPortrait;

            // Never set back to false, so after one good read Available stays true even when later
            // polls fail.
            _isAvailable = true;
            return true;
        }

        public bool Available {
            get { return _isAvailable; }
        }
    }
}
