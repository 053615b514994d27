/*
 * Repoints PrinterCali entries whose CaliContainerDetail equals Data.Source to Data.Target, one
 * entry per Convert call. Check reruns the selection, so it passes only when no entry still refers
 * to the source.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class PrinterCali_Convertor : PrinterCaliController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            return SelectEntries("CaliContainerDetail", Data.Source);
        }

        protected override bool Convert(Guid entry)
        {
            Trace(entry.ToString());
            return UpdateEntry(entry, "CaliContainerDetail", Data.Target);
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert PrinterCali";
        }
    }
}
