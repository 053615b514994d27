/*
 * Adds local printers to the cloud side one at a time as an AmazonEntityTaskBase over
 * AmazonPrinter. Each printer is sent as a GraphQLPrinterAdd message, and printers whose request
 * succeeded are removed, so a retry resends only the rest. Equals compares printerId sets so that
 * the dispatcher can spot a task already covering the same printers.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewPrinterTask : AmazonEntityTaskBase<AmazonPrinter>
    {
        public NewPrinterTask(CPAmazonPrinterSync env, List<AmazonPrinter> printers)
            : base(env, printers)
        {
        }

        public override string ToString()
        {
            return "NewPrintersTask " + _entities.Count;
        }
        protected override bool ProcessItem(AmazonPrinter item)
        {
            var query = new GraphQLPrinterAdd(item);
            return _env.Auth.AppSyncRequest(query).Succeeded;
        }
        public override bool Equals(object other)
        {
            var a = other as NewPrinterTask;
            if (a == null)
                return base.Equals(other);

            var printerIDs = new List<Guid>();
            if (a is NewPrinterIdsTask)
                printerIDs = (a as NewPrinterIdsTask).PrinterIds;

            if (a._entities != null)
                printerIDs = a._entities.ConvertAll(j => j.printerId);

            if (printerIDs.Count == 0) return false;

            foreach (var id in printerIDs)
            {
                // Containment is one-way: printers {A, B} here match a task for {A} but not one
                // for {A, C}.
                if (!_entities.ConvertAll(j => j.printerId).Contains(id))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
