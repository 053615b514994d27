/*
 * Reconciles local printers with the cloud list by printerId and queues follow-up tasks rather
 * than changing anything itself. Local printers missing from the cloud go to a NewPrinterTask,
 * cloud printers missing locally go to a RemovePrinterIdsTask, and printers present in both but
 * unequal go to an UpdatePrintersTask. Printer updates are started afterwards whatever the
 * outcome.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class StartPrinterSyncTask : AmazonTaskBase
    {
        CPAmazonPrinterSync _printerEnv;

        public StartPrinterSyncTask(CPAmazonPrinterSync env)
            : base(env.AmazonTaskEnvironment)
        {
            _printerEnv = env;
        }
        protected override TaskResult ProcessInternal()
        {
            try
            {
                var awsPrinters = GetPrinters();
                // A null list means the first page could not be read; the task retries rather than
                // treating the cloud list as empty, which would queue every local printer as new.
                if (awsPrinters == null) return TaskResult.Retry;

                this.Trace(TraceLevels.Verbose, "Amazon Printer count " + awsPrinters.Count);

                var cpPrinters = _printerEnv.GetCpPrinters();

                //Add new
                var newJobs = cpPrinters.FindAll(cj => !awsPrinters.Exists(aj => aj.printerId == cj.printerId));
                if (newJobs.Count > 0)
                    _env.Dispatcher.AddTask(new NewPrinterTask(_printerEnv, newJobs));

                var removeJobs = awsPrinters
                    .FindAll(aj => !cpPrinters.Exists(cj => cj.printerId == aj.printerId))
                    .ConvertAll(aj => aj.printerId);
                if (removeJobs.Count > 0)
                    _env.Dispatcher.AddTask(new RemovePrinterIdsTask(_printerEnv, removeJobs));

                // A local printer counts as changed when a cloud printer has the same printerId
                // but cj.Equals(aj) is false.
                var updJobs = cpPrinters.FindAll(cj => awsPrinters.Exists(aj =>
                    cj.printerId == aj.printerId
                    && !cj.Equals(aj)));
                if (updJobs.Count > 0)
                    _env.Dispatcher.AddTask(new UpdatePrintersTask(_printerEnv, updJobs));

                this.Trace(TraceLevels.Verbose,
                    $"Sync new {newJobs.Count}, Removed {removeJobs.Count}, Changed {updJobs.Count} Jobs");
            }
            finally
            {
                // This runs in finally, so updates start even when the cloud read fails, returns
                // Retry or throws.
                _printerEnv.StartUpdates();
            }
            return base.ProcessInternal();
        }

        public List<AmazonPrinter> GetPrinters()
        {
            // Reads pages of 30 until nextToken is empty. A missing first page yields null.
            var result = GetPrinters(30, null);
            if (result == null || result.Items == null)
                return null;

            var list = new List<AmazonPrinter>(result.Items);

            while (!string.IsNullOrEmpty(result.nextToken))
            {
                result = GetPrinters(30, result.nextToken);
                // A failed later page ends paging and returns the printers read so far instead of
                // null.
                if (result == null || result.Items == null)
                    return list;
                list.AddRange(result.Items);
            }

            return list;
        }

        private AmazonPrinterList GetPrinters(int? limit, string nextToken = null)
        {
            var query = new GraphQListPrinterRequest(limit, nextToken);

            var result = _env.Auth.AppSyncQuery<AmazonRootObject>(query);

            // The wrapper is always non-null, so a failed query shows up as null Items, and that
            // is what the caller checks.
            return new AmazonPrinterList
            {
                Items = result?.Data?.ListCpPrinters?.Items,
                nextToken = result?.Data?.ListCpPrinters?.nextToken
            };
        }
        private class AmazonPrinterList
        {
            public List<AmazonPrinter> Items;
            public string nextToken;
        }
    }
}
