/*
 * Reports whether any Job row references the given printer, by selecting the IDs of jobs whose
 * Printer equals it and returning true if one or more rows come back.
 */
#pragma warning disable 0618 // for .NET 1.1

using System;
using System.Data;
using System.Data.SqlClient;


namespace QUARORIO.Db.JobTree {
internal class JobDbUtilLight {
    public static bool IsPrinterUsed(IDbReadonly selector, Guid printerID) {
        QUARORIOTable JobTable = new QUARORIOTable("Job");
        JobTable.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
        JobTable.AddStringColumn("ID");
        
        DataSet res = selector.Select(JobTable);
        
        // A null data set counts as no jobs, so the printer is reported unused.
        if (res == null || res.Tables[0].Rows.Count == 0) {
            return false;
        }
        
        return true;
    }
} 

} // end of namespace QUARORIO.Db.JobTree
