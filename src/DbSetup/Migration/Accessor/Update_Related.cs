/*
 * Holds four update steps that move references from the source to the target. Job_Convertor and
 * Workflow_Convertor replace Data.SourceID inside stored XML through the base class's XML helpers.
 * The two CaliContainer convertors change the CaliContainer column from Data.Source to Data.Target
 * in the SpotColorDetails and StandardDetails link tables. Check in each class reruns
 * GetRelatedEntries and passes only when nothing still refers to the source, so an entry that
 * failed to convert shows up as a failed check.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class Job_Convertor : JobColorProcessXmlController
    {
        protected override bool Convert(Guid entry)
        {
            // Conversion is left entirely to the base class's ConvertIdWithinXml, and its result
            // is returned unchanged.
            return ConvertIdWithinXml(entry);
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return GetForIdWithinXml(Data.SourceID);
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert Job " + Data.Type;
        }
    }

    class CaliContainer_SCCC_Convertor : SpotColorDetailsCaliContainersController
    {
        /// <summary>
        /// The entry is traced before the update runs, so an entry whose update fails can still be
        /// found in the log.
        /// </summary>
        protected override bool Convert(Guid entry)
        {
            Trace(entry.ToString());
            return UpdateEntry(entry, "CaliContainer", Data.Target);
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return SelectEntries("CaliContainer", Data.Source);
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            // The label uses TableName, so the log names the table this instance updates.
            return "Convert " + TableName;
        }
    }

    class CaliContainer_SDCC_Convertor : StandardDetailsCaliContainerController
    {
        /// <summary>
        /// Performs the same CaliContainer update as the SpotColorDetails variant, on the table
        /// given by this base class's TableName.
        /// </summary>
        protected override bool Convert(Guid entry)
        {
            Trace(entry.ToString());
            return UpdateEntry(entry, "CaliContainer", Data.Target);
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return SelectEntries("CaliContainer", Data.Source);
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert " + TableName;
        }
    }

    class Workflow_Convertor : WorkflowXmlController
    {
        protected override bool Convert(Guid entry)
        {
            return ConvertIdWithinXml(entry);
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return GetForIdWithinXml(Data.SourceID);
        }

        public override bool Check()
        {
            // The rerun selection must come back empty for the check to pass.
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert Workflow";
        }
    }
}
