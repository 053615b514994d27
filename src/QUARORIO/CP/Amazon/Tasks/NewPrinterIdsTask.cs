/*
 * Queues new printers by id and looks them up only when the task runs. ProcessInternal resolves
 * each id through the printer sync, drops ids with no local printer, and hands the list to
 * NewPrinterTask's add processing. Equals treats another new-printer task as a duplicate when
 * every printer id it carries is in this task's id list.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewPrinterIdsTask : NewPrinterTask
    {
        private List<Guid> _printerIds;
        public List<Guid> PrinterIds
        {
            get { return _printerIds; }
        }
        public NewPrinterIdsTask(CPAmazonPrinterSync env, List<Guid> ids)
            : base(env, null)
        {
            _printerIds = ids;
        }

        public override string ToString()
        {
            return "NewJobIdsTask " + _printerIds.Count;
        }
        protected override TaskResult ProcessInternal()
        {
            // A lookup happens on every run, so ids {A, B} with only A found locally send A alone.
            _entities = _printerIds.ConvertAll(id => (_entityEnv as CPAmazonPrinterSync).GetCpPrinter(id)).FindAll(j => j != null);
            return base.ProcessInternal();
        }
        public override bool Equals(object other)
        {
            var a = other as NewPrinterTask;
            if (a == null)
                return base.Equals(other);

            var printerIDs = new List<Guid>();
            if (a is NewPrinterIdsTask)
                printerIDs = (a as NewPrinterIdsTask).PrinterIds;

            if (a.Entities != null)
                printerIDs = a.Entities.ConvertAll(j => j.printerId);

            // An empty id set never matches, so another task with no printers is never treated as
            // a duplicate.
            if (printerIDs.Count == 0) return false;

            foreach (var id in printerIDs)
            {
                if (!_printerIds.Contains(id))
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
