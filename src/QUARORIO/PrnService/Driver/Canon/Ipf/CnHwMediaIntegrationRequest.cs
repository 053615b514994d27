/*
 * Keeps trying to sync the printer's media with the application's media until one attempt
 * succeeds, then exposes the result. The base status request calls DoUpdateStatus, and this class
 * supplies a 180000 ms interval for those calls. The first successful sync releases the timer and
 * fetches the printer's media list. Every attempt that reaches the media server overwrites
 * IntegrationStatus, so it reflects the latest attempt. PrinterMediaList is filled only by a
 * successful attempt.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwMediaIntegrationRequest : CnHwStatusRequest
    {
        private const int MediaUpdateTime = 180 * 1000;      // Update Interval => 3 minutes
        private LoadedMediaStatus _integrationStatus;
        private List<ICanonMediaInformation> _printerMediaList = new List<ICanonMediaInformation>();

        public LoadedMediaStatus IntegrationStatus { get { return _integrationStatus; } }

        public List<ICanonMediaInformation> PrinterMediaList { get { return _printerMediaList; } }
        protected override int UpdateInterval
        {
            get { return MediaUpdateTime; }
        }
        protected override bool DoUpdateStatus()
        {
            // When the printer is disconnected or the context is cancelled, it returns false
            // before any call is made, and both the status and the media list keep their previous
            // values.
            if (!(ExecutingOn.IsConnected && !ExecutionContext.IsCancelled()))
            {
                return false;
            }
            var errorCode = GetMediaServer().SyncQuarorioMedia(ExecutionContext);
            if (errorCode == CanonMitStatus.Success)
            {   //Sync media was ok, disable the timer
                // The timer is released before the list is read, so no further sync runs after a
                // success, even if reading the list fails.
                ReleaseTimer();
                // This replaces the list only on success; after failed attempts it stays as it
                // was, which at first is the empty list from the field initializer.
                _printerMediaList = GetMediaServer().GetMediaInformationList(ExecutionContext);
            }
            // A failed attempt also updates the status; for example, kNoConnection becomes
            // SoftwareUnAvailable.
            _integrationStatus = ConvertErrorCode(errorCode);
            return true;
        }
        /// <summary>
        /// Convert match media error codes with LoadedMediaStatus.
        /// </summary>
        private LoadedMediaStatus ConvertErrorCode(CanonMitStatus errorCode)
        {
            // kPrinterOffline and any code not listed here both become Unknown.
            switch (errorCode)
            {
                case CanonMitStatus.Success:
                    return LoadedMediaStatus.Mit_Ok;
                case CanonMitStatus.kNoConnection:
                    return LoadedMediaStatus.SoftwareUnAvailable;
                case CanonMitStatus.kPrinterOffline:
                    return LoadedMediaStatus.Unknown;
                case CanonMitStatus.kNotSync:
                    return LoadedMediaStatus.Mit_Synchronized;
                default:
                    return LoadedMediaStatus.Unknown;
            }
        }
    }
}
