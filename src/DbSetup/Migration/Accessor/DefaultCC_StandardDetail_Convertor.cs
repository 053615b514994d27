/*
 * Moves StandardDetail rows whose DefaultCaliContainerID equals Data.Source over to Data.Target,
 * one entry per Convert call. Check reruns the same selection and passes only when no row still
 * points at the source.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class DefaultCC_StandardDetail_Convertor : StandardDetailController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            return SelectEntries("DefaultCaliContainerID", Data.Source);
        }

        protected override bool Convert(Guid entry)
        {
            Trace(entry.ToString());
            return UpdateEntry(entry, "DefaultCaliContainerID", Data.Target);
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert StandardDetail.DefaultContainer";
        }
    }
}
