/*
 * Finds SpotColorDetail and CaliContainer pairs that appear more than once in TableName and
 * deletes the extra link rows one at a time. GetRelatedEntries lists the SpotColorDetail of each
 * duplicated pair, and Convert keeps deleting for that detail and Data.TargetID until a delete
 * removes nothing. Check passes once the duplicate query finds no pair.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class SpotColorDetailsCaliContainers_Duplicate_Removal : SpotColorDetailsCaliContainersController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            // Because the join is on ID, each row matches only itself when IDs are unique, so
            // COUNT(*) equals the number of rows for the pair. A pair stored three times gives 3
            // and is listed.
            String query =
                "SELECT SDCC1.[SpotColorDetail],SDCC1.[CaliContainer],COUNT(*) " +
                "FROM " + TableName + " SDCC1, " + TableName + " SDCC2 " +
                "WHERE SDCC1.ID = SDCC2.ID " +
                "AND SDCC1.SpotColorDetail = SDCC2.SpotColorDetail " +
                "AND SDCC1.CaliContainer = SDCC2.CaliContainer " +
                "GROUP BY SDCC1.SpotColorDetail, SDCC1.CaliContainer " +
                "HAVING COUNT(*) > 1";

            var result = ExecuteWithResult(query);
            var RelatedEntities = new List<Guid>();
            foreach (System.Data.DataRow dr in result.Tables[0].Rows)
            {
                var SC = new Guid(dr[0].ToString());
                var CC = new Guid(dr[1].ToString());

                RelatedEntities.Add(SC);
                // Duplicates for containers other than Data.TargetID are still listed, but only
                // warned about. Convert deletes only for Data.TargetID, so such pairs stay and
                // keep Check from passing.
                if (Data.TargetID != CC)
                {
                    TraceWarning("Unknown duplicate of SpotColorDetailsCaliContainers found!");
                }
            }
            if (RelatedEntities.Count == 0)
            {
                TraceVerbose("No duplicate of a SpotColorDetailsCaliContainer found");
            }
            return RelatedEntities;
        }

        protected override bool Convert(Guid entry)
        {
            bool first = true;

            bool deleting = true;
            while (deleting)
            {
                // The inner query groups the pair's rows by SDCC2.ID, so each ID's group counts
                // all n rows of the pair. While n > 1, TOP 1 picks one ID and it is deleted: 3
                // rows drop to 2, then to 1, and with a single row the HAVING fails and nothing is
                // deleted.
                string query =
                    "DELETE FROM " + TableName +
                    " WHERE [dbo].[SpotColorDetailsCaliContainer].ID IN (" +
                    "SELECT TOP 1 SDCC2.ID " +
                    "FROM " + TableName + " SDCC1, " + TableName + " SDCC2 " +
                    "WHERE SDCC1.SpotColorDetail = '" + entry.ToString() + "' " +
                    "AND SDCC1.CaliContainer = '" + Data.TargetID.ToString() + "' " +
                    "AND SDCC1.CaliContainer = SDCC2.CaliContainer " +
                    "AND SDCC1.SpotColorDetail = SDCC2.SpotColorDetail " +
                    "GROUP BY SDCC1.SpotColorDetail, SDCC1.CaliContainer, SDCC2.ID " +
                    "HAVING COUNT(SDCC1.CaliContainer) > 1 " +
                    ")";

                var lines = ExecuteNonQuery(query);
                // The loop stops at the first delete that removes nothing, so one row of each
                // duplicated pair remains.
                deleting = lines != 0;

                if (deleting)
                    Trace("SpotColorDetail: " + entry.ToString());
                if (first && lines == 0)
                {
                    Trace("No SpotColorDetailsCaliContainer deleted");
                }
                first = false;
            }
            // Convert returns true even when nothing was deleted; Check decides whether duplicates
            // remain.
            return true;
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Remove duplicate SpotColorDetailsCaliContainer";
        }
    }
}
