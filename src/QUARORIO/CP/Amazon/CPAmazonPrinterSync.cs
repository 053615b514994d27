using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Printer;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Syncs the installed printers with the cloud: a full comparison at start, then printer
    /// changes as new, update or remove tasks, and a timer that pushes changed printer states.
    /// </summary>
    public class CPAmazonPrinterSync : AmazonAppSyncEntityBase
    {
        private PrinterStatusTimerTask _statusTask;

        public CPAmazonPrinterSync(CpAmazonAppService cpAppSyncService) : base(cpAppSyncService)
        {
        }

        protected override void StartInternal()
        {
            _cpAppSyncService.Dispatcher.AddTask(new StartPrinterSyncTask(this));
        }

        protected override void StopInternal()
        {
            _cpAppSyncService.System.UpdatesCollector.UpdatesPrinterEvent -= UpdatesCollector_UpdatesPrinterEvent;
            if (_statusTask != null)
                _cpAppSyncService.Dispatcher.UnregisterTask(_statusTask);
            AmazonCachedEntityTaskBase<AmazonPrinter>.ClearCache();
        }

        /// <summary>
        /// Called once the first comparison ran: follows printer changes and starts the status timer.
        /// </summary>
        public void StartUpdates()
        {
            Trace(TraceLevels.Verbose, "StartUpdates");
            _cpAppSyncService.System.UpdatesCollector.UpdatesPrinterEvent -= UpdatesCollector_UpdatesPrinterEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesPrinterEvent += UpdatesCollector_UpdatesPrinterEvent;
            if (_statusTask == null)
                _statusTask = new PrinterStatusTimerTask(this);
            _cpAppSyncService.Dispatcher.RegisterTask(_statusTask);
        }

        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            UpdateEntities(updateIDs);
        }

        /// <summary>
        /// Queues an update of every installed printer; printers whose cloud copy is unchanged are
        /// skipped by the update task's cache.
        /// </summary>
        public void UpdatePrinterStatus()
        {
            var printers = GetCpPrinters();
            if (printers.Count > 0)
                _cpAppSyncService.Dispatcher.AddTask(new UpdatePrintersTask(this, printers));
        }

        public List<AmazonPrinter> GetCpPrinters()
        {
            return _cpAppSyncService.System.SystemPools.PrinterPool.GetAllInstalledPrinters()
                .ConvertAll(Convert)
                .FindAll(p => p != null);
        }

        /// <summary>
        /// The cloud form of a local printer; null when there is no such printer.
        /// </summary>
        public AmazonPrinter GetCpPrinter(Guid printerId)
        {
            return Convert(_cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(printerId));
        }

        private AmazonPrinter Convert(PrinterBase printer)
        {
            if (printer == null)
                return null;
            return new AmazonPrinter
            {
                cpId = _cpAppSyncService.Auth.AwsUserId,
                printerId = printer.PrinterID,
                name = printer.PrinterName ?? string.Empty,
                site = Environment.GetEnvironmentVariable("COMPUTERNAME") ?? Environment.MachineName,
                status = printer.PrinterStatus.ToString(),
                media = printer.PrinterMedium ?? string.Empty,
                mediaSize = printer.PrinterMediumSize ?? string.Empty,
                printerType = printer.PrinterTypeName,
                errorMessage = printer.PrinterErrorMessagesString
            };
        }

        protected override List<Task> CreateNewEntityTask(List<Guid> ids)
        {
            return new List<Task> { new NewPrinterIdsTask(this, ids) };
        }

        public override List<Task> CreateRemoveEntityTask(List<Guid> ids)
        {
            return new List<Task> { new RemovePrinterIdsTask(this, ids) };
        }

        protected override List<Task> CreateUpdateEntityTask(List<Guid> ids)
        {
            return new List<Task> { new UpdatePrinterIdsTask(this, ids) };
        }

        public override string ToString()
        {
            return "PrinterSync";
        }
    }
}
