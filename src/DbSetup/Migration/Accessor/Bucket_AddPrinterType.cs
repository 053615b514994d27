/*
 * Appends the sorted names of printer types bound to a bucket's converted calibration containers
 * to the Version column of the bucket's reference item. GetRelatedEntries admits the reference
 * only when its Creator differs from BucketItem.QuarorioCreator. Convert then compares two strings
 * built by the same formatter. One comes from the containers the bucket was converted from, plus
 * those reached through EntityConversionRelation. The other comes from the containers currently
 * linked to the reference. The Version is rewritten only when the two differ and the Version text
 * does not already contain the new string.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace DbSetup.Migration.Accessor
{
    class Bucket_AddPrinterType : BucketController
    {
        /// <summary>
        /// Returns the reference ItemID when its row exists in the reference table and was not
        /// created by BucketItem.QuarorioCreator. Otherwise the list is empty.
        /// </summary>
        protected override List<Guid> GetRelatedEntries()
        {
            EntityConversionItem reference = (this.Data as Bucket).Reference as EntityConversionItem;

            string sql = "SELECT ID FROM " + reference.Table + " WHERE ID = '" + reference.ItemID.ToString() + "' AND Creator != '"+BucketItem.QuarorioCreator.ToString()+"'";

            return this.ExecuteGuids(sql);
        }

        protected override bool Convert(Guid entry)
        {
            Bucket bucket = this.Data as Bucket;

            // Both helpers key their queries on the bucket's reference ItemID, not on entry. Both
            // go through GetPrinterTypeString, so equal sets of names give equal text whatever the
            // row order.
            string newPrinterTypes = GetPrinterTypesFromConverted(entry);
            string currentPrinterType = GetCurrentPrinterTypes(entry);

            // An empty current string means no printer type is linked to the reference, and that
            // counts as nothing to do.
            if (newPrinterTypes == currentPrinterType || string.IsNullOrEmpty(currentPrinterType))
            {
                Trace(bucket.Reference.ItemID.ToString() + ": No change needed for"+ newPrinterTypes);
                return true; // nothing to change
            }

            //get the version information from the user entry 
            string sql = "SELECT Version from " + EntityRelations.Table(bucket.EntityType) + " WHERE ID = '" + bucket.Reference.ItemID.ToString() + "'";
            
            DataSet ds = this.ExecuteWithResult(sql);

            if(ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                TraceError(bucket.Reference.ItemID.ToString() + " Version entry not found");
                return false;
            }

            // The Version is later extended by appending, e.g. "4.2" + " (A, B)" becomes "4.2 (A,
            // B)". A later run finds " (A, B)" inside it at the Contains check and stops there.
            string version = ds.Tables[0].Rows[0]["Version"].ToString();

            // This check runs before the empty check. When newPrinterTypes is empty, Contains("")
            // is true, so Convert returns true with the version untouched, even when the version
            // is empty.
            if (version.Contains(newPrinterTypes))
            {
                Trace(bucket.Reference.ItemID.ToString() + " Printer type already in version: " + version);
                return true;
            }

            // Reached only with a non-empty newPrinterTypes, so an empty Version fails instead of
            // becoming just the suffix.
            if (string.IsNullOrEmpty(version))
            {                
                TraceError(bucket.Reference.ItemID.ToString() + " Version not found");
                return false;
            }

            // update the entry 
            if (UpdateEntry(bucket.Reference.ItemID, "Version", version + newPrinterTypes))
            {
                Trace(bucket.Reference.ItemID.ToString() + " version:" + currentPrinterType + " -> " + newPrinterTypes);
                return true;
            }
            else
            {
                TraceError(bucket.Reference.ItemID.ToString() + " adding printer type failed.");
            }
            
            
            // Reached only when UpdateEntry reports failure.
            return false;

        }

        private string GetPrinterTypesFromConverted(Guid entry)
        {
            Bucket bucket = this.Data as Bucket;

            // get converted context
            string sqlSources = string.Empty;

            // Each bucket item is cast to EntityConversionItem, and its RelatedSourceID becomes
            // one OR term. For example, two items give "CCB.Container = 'a' OR CCB.Container =
            // 'b'".
            foreach (BucketItem ec_convert in bucket.GetAll())
            {
                if (!string.IsNullOrEmpty(sqlSources))
                {
                    sqlSources += " OR ";
                }

                sqlSources += "CCB.Container = '" + (ec_convert as EntityConversionItem).RelatedSourceID + "'";
            }

            // get all converted printer types
            string sql =
                "SELECT PT.Name FROM PrinterCaliContainerBindings AS CCB, PrinterType AS PT WHERE PT.ID = CCB.PrinterType AND ("+sqlSources+
            	" OR CCB.Container IN (SELECT CCB.Container FROM " + EntityRelations.LinkTable(bucket.EntityType) +" as SDC, PrinterCaliContainerBindings as CCB, PaperType AS PPT, PrinterType AS PT" +
                " WHERE SDC." + EntityRelations.LinkTableColumn(bucket.EntityType) + " = '" + bucket.Reference.ItemID + "'" +
                " AND CCB.Container = SDC.CaliContainer AND PT.ID = CCB.PrinterType AND PPT.ID = CCB.PaperType AND CCB.Container NOT IN (SELECT TargetID from EntityConversion))) GROUP BY PT.Name";

            List<string> types = new List<string>();
            // Matches printer types bound to any source container. It also matches containers
            // linked to the reference through the entity's link table, as long as they are not the
            // TargetID of an EntityConversion row.
            DataSet ds = this.ExecuteWithResult(sql);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // GROUP BY removes duplicates within one query; this Contains check removes
                    // duplicates across the two queries.
                    if (!types.Contains(row["Name"].ToString()))
                    {
                        types.Add(row["Name"].ToString());
                    }
                }
            }

            // read all the used printertypes if the conversionitem was marked as a complex conversion
            // means not depending on SourceEntries
            sql = "SELECT PT.Name FROM PrinterCaliContainerBindings as CCB, EntityConversion as EC, " +  
            "EntityConversionRelation as ECR, PrinterType as PT WHERE PT.ID = CCB.PrinterType AND CCB.Container = EC.SourceID AND ECR.RelatedConversionID = EC.ID AND ECR.TargetID = '"+
            (this.Data as Bucket).Reference.ItemID + "' GROUP BY PT.Name";
            
            // Adds printer types of the source containers of conversions that an
            // EntityConversionRelation row ties to the reference as its TargetID.
            ds = this.ExecuteWithResult(sql);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (!types.Contains(row["Name"].ToString()))
                    {
                        types.Add(row["Name"].ToString());
                    }
                }
            }


            return GetPrinterTypeString(types);    
        }

        /// <summary>
        /// Names of printer types bound to the containers the link table currently ties to the
        /// reference. GROUP BY already makes them distinct, so no Contains check is needed.
        /// </summary>
        private string GetCurrentPrinterTypes(Guid entry)
        {
            // alle alten printer types read current and save with the new generation 
            List<string> types = new List<string>();

            Bucket bucket = this.Data as Bucket;

            string sql =
            "SELECT PT.Name FROM " + EntityRelations.LinkTable(bucket.EntityType) + " AS SDCC, PrinterCaliContainerBindings AS CCB, PrinterType AS PT" +
            " WHERE CCB.Container = SDCC.CaliContainer AND SDCC." + EntityRelations.LinkTableColumn(bucket.EntityType) + " = '" +
            bucket.Reference.ItemID.ToString() + "' AND PT.ID = CCB.PrinterType GROUP BY PT.Name";
            
            DataSet ds = this.ExecuteWithResult(sql);
            
            if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach(DataRow row in ds.Tables[0].Rows)
                {
                    types.Add(row["Name"].ToString());
                }
            }
            return GetPrinterTypeString(types);
        }

        /// <summary>
        /// Bulit a string of PrinterTypes starting with space
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        private string GetPrinterTypeString(List<string> types)
        {
            string result = string.Empty;

            // Sorts the caller's list in place with the default string comparison. For example,
            // ["B", "A"] becomes " (A, B)", and an empty list gives string.Empty with no
            // parentheses.
            types.Sort();

            foreach (string type in types)
            {
                if (!string.IsNullOrEmpty(result))
                {
                    result += ", ";
                }

                result += type;
            }

            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }

            return " (" + result + ")";
        }

        #region IConversion Members

        


        /// <summary>
        /// Queries nothing and always returns true.
        /// </summary>
        public override bool Check()
        {
            return true;
        }

        public override string ToString()
        {
            return "Add PrinterType to Version";
        }

        #endregion


        /// <summary>
        /// Taken from the reference item, so the table follows the bucket's entity instead of being
        /// a fixed name.
        /// </summary>
        protected override string TableName
        {
            get {
                return ((this.Data as Bucket).Reference as EntityConversionItem).Table;
            }
        }
    }
}
