/*
 * Builds a plain-text conversion report for a bucket's reference item into ReportText.
 * GetRelatedEntries yields only the reference ItemID, so Convert runs for that one entry. Convert
 * lists the reference detail and the bindings of every source container. It then resolves the
 * conversion target through EntityConversionRelation and lists the target's detail and bindings.
 * When the target differs, it also adds the entry's own detail and bindings. GetDetailReport and
 * GetBindingReport turn query rows into lines.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;
using System.Data;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Accessor
{
    class Bucket_Report_Writer : BucketController
    {
        /// <summary>
        /// Holds the report built by the last Convert. It stays null, or keeps an earlier value,
        /// when the first detail query returns nothing.
        /// </summary>
        private string _reportText;
        public string ReportText
        {
            get
            {
                return _reportText;
            }
        }

        protected override List<Guid> GetRelatedEntries()
        {
            EntityConversionItem reference = (this.Data as Bucket).Reference as EntityConversionItem;
            
            return new List<Guid>() { reference.ItemID };
        }


        protected override bool Convert(Guid entry)
        {
            Bucket bucket = this.Data as Bucket;
            EntityConversionItem reference = bucket.Reference as EntityConversionItem;

            // Joins the detail to its parent row to get a name. Rows whose Creator is
            // BucketItem.QuarorioCreator are left out.
            string sql = "SELECT * FROM " + reference.Table + " AS SD, " +			
                            reference.ParentTable + " AS ST WHERE SD.ID = '" + reference.ItemID.ToString() +"' AND ST.ID = SD." + reference.ParentColumn +
                         " AND SD.Creator != '" + BucketItem.QuarorioCreator.ToString() + "'";
   
            string sd_report = this.GetDetailReport(sql);
            
            if(!string.IsNullOrEmpty(sd_report))
            {
                // Assignment, not append, so each report starts fresh here.
                _reportText = "Converted from: " + Environment.NewLine;
                _reportText += sd_report;
            }
            else
            {
                // An empty first report returns true without touching _reportText.
                return true;
            }
            // display all standard xxxxDetails converted from
            foreach (BucketItem item in bucket.GetAll())
            {
                EntityConversionItem old = item as EntityConversionItem;

                // Lists the bindings of each item's RelatedSourceID container, one row per
                // binding, printer type and paper type combination. A container counts only if it
                // has a PrinterCaliContainerDetails row.
                sql = "SELECT CCB.Name AS Binding, PT.Name as PrinterType, PPT.Name as PaperType, CCB.Container FROM PrinterCaliContainerDetails AS CCD, PaperType AS PPT, PrinterType AS PT, PrinterCaliContainerBindings AS CCB " +
                    "WHERE CCB.Container = '" + old.RelatedSourceID.ToString() + "' AND PT.ID = CCB.PrinterType AND PPT.ID = CCB.PaperType AND CCD.Container = CCB.Container GROUP BY CCB.Name, PT.Name, PPT.Name, CCB.Container";
                
                _reportText += GetBindingReport(sql);
            }

            //get the orginal used CaliContainer from the user 
            sql = "SELECT CCB.Name AS Binding, PT.Name as PrinterType, PPT.Name as PaperType, CCB.Container FROM "+ reference.LinkTable+
                " as sdc, PrinterCaliContainerBindings as CCB, PaperType AS PPT, PrinterType AS PT " + 
                " WHERE sdc." + reference.LinkTableColumn + " = '" + entry.ToString() + "' AND CCB.Container = sdc.CaliContainer " +
                "AND PT.ID = CCB.PrinterType AND PPT.ID = CCB.PaperType " +
                "AND CCB.Container NOT IN (SELECT TargetID FROM EntityConversion)";
          

            // Adds the bindings the entry still links that are not the TargetID of any
            // EntityConversion row.
            _reportText += GetBindingReport(sql);

            // get the converted target with use of the usaeer entered entry id 
            sql = "SELECT TargetID FROM EntityConversionRelation WHERE SourceID ='" + reference.ItemID.ToString() + "'";
            List<Guid> list = this.ExecuteGuids(sql);

            Guid target;

            // The first TargetID of a relation whose SourceID is the reference becomes the target.
            // With no relation, the entry is its own target and the block comparing target with
            // entry is skipped.
            if(list.Count > 0)
            {                
                target = list[0];
            }
            else
            {
                target = entry;
            }

            // display the converted entries
            _reportText += "Converted to: " + Environment.NewLine;

            // display the converted entry (StandardDetails)
            sql = "SELECT TOP 1 ST.Name, SD.* FROM " + reference.Table + " AS SD, " +
                reference.ParentTable + " AS ST, EntityConversionRelation As ECR WHERE SD.ID = '" +
                target.ToString() + "' AND ST.ID = SD." + reference.ParentColumn;
            // TOP 1 keeps a single row. EntityConversionRelation is joined without a condition and
            // would repeat the detail per relation row. An empty relation table gives no row at
            // all.
            _reportText += GetDetailReport(sql);

            //get the converted CaliContainer
            sql = "SELECT CCB.Name AS Binding, PT.Name as PrinterType, PPT.Name as PaperType, CCB.Container FROM " + reference.LinkTable +
                " as sdc, PrinterCaliContainerBindings as CCB, PaperType AS PPT, PrinterType AS PT" + 
                " WHERE sdc." + reference.LinkTableColumn + " = '" + target.ToString() + "' AND CCB.Container = sdc.CaliContainer " +
                "AND PT.ID = CCB.PrinterType AND PPT.ID = CCB.PaperType";
            _reportText += GetBindingReport(sql);

            if(target != entry)
            {
                // get the converted CaliContainer
                sql = "SELECT CCB.Name AS Binding, PT.Name as PrinterType, PPT.Name as PaperType, CCB.Container FROM " + reference.LinkTable +
                    " as sdc, PrinterCaliContainerBindings as CCB, PaperType AS PPT, PrinterType AS PT WHERE sdc." + reference.LinkTableColumn + " = '" + entry.ToString() + "' AND CCB.Container = sdc.CaliContainer " +
                    "AND PT.ID = CCB.PrinterType AND PPT.ID = CCB.PaperType";

                string convertedBindings = GetBindingReport(sql);
                // The entry's detail and bindings are appended after the target's only when the
                // entry still has bindings of its own.
                if(!string.IsNullOrEmpty(convertedBindings))
                {
                    // display the converted entry (StandardDetails)
                    sql = "SELECT TOP 1 ST.Name, SD.* FROM " + reference.Table + " AS SD, " +
                        reference.ParentTable + " AS ST, EntityConversionRelation As ECR WHERE SD.ID = '" +
                        entry.ToString() + "' AND ST.ID = SD." + reference.ParentColumn;
                    _reportText += GetDetailReport(sql);

                    _reportText += convertedBindings;
                }
            }

            return true;
        }

        /// <summary>
        /// Expects ID, Name and Version columns. Each row is wrapped as a StandardDetailItem for
        /// StandardDetails and as a SpotColorDetailItem for any other entity type. Only the third
        /// GetProfileInfo value is printed, e.g. " Name, Version, v3 (ID)". An ID that is not Guid
        /// text makes new Guid throw.
        /// </summary>
        private string GetDetailReport(string sql)
        {
            string report = string.Empty;

            DataSet ds = this.ExecuteWithResult(sql); 
            
            if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {                
                foreach(DataRow row in ds.Tables[0].Rows)
                {
                    String v1, v2, v3;                    

                    if(this.Data.EntityType == EntityType.StandardDetails)
                    {
                        StandardDetailItem item = new StandardDetailItem(new Guid(row["ID"].ToString()), row, Guid.Empty, 0, 0);
                        item.GetProfileInfo(out v1, out v2, out v3);
                    }
                    else
                    {                        
                        SpotColorDetailItem item = new SpotColorDetailItem(new Guid(row["ID"].ToString()), row, Guid.Empty, 0, 0);
                        item.GetProfileInfo(out v1, out v2, out v3);
                    }
                    report += " "+row["Name"].ToString()+", " + row["Version"].ToString() + ", "+v3+" (" + row["ID"].ToString() + ")" + Environment.NewLine;
                }
            }
            return report;
        }

        /// <summary>
        /// Writes one four-space-indented line per row as "Binding, PrinterType, PaperType
        /// (Container)". No rows give an empty string, which Convert uses to decide whether to
        /// print the entry's own section.
        /// </summary>
        private string GetBindingReport(string sql)
        {
            string report = string.Empty;

            DataSet ds = this.ExecuteWithResult(sql);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    report += "    " + row["Binding"].ToString() + ", " + row["PrinterType"].ToString() + ", " + row["PaperType"].ToString() + " (" + row["Container"].ToString() + ")" + Environment.NewLine;                    
                }
            }
            return report;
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
            return "Report Conversion";
        }

        #endregion
    }
}
