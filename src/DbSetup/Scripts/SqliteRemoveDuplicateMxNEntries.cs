/*
 * Deletes duplicate PaperSizeType rows, meaning rows that share one Size and Type. It runs two
 * DELETE statements in a fixed order, only on SQLite, and keeps any row that a Printer references
 * through its Paper column.
 */
using DBBraraNex5_0_0.DbAdaption;
using DbSetup.ScriptEngine;
using System;

namespace DbSetup.Scripts
{
  /// <summary>
  /// Removes duplicates after an update in _MxN tables to avoid errors 
  /// </summary>
  class SqliteRemoveDuplicateMxNEntries : ISriptMethodExecution
  {
    /// <summary>
    /// First pass: in each Size/Type group with more than one row, deletes every row except the
    /// smallest ID and spares any row referenced by Printer.Paper. COUNT(SIZE) skips NULL sizes, so
    /// groups with a NULL Size are never treated as duplicates.
    /// </summary>
    private string firstQuery = @"DELETE FROM PaperSizeType WHERE ID IN (SELECT T3.ID FROM (SELECT T1.* FROM PaperSizeType AS T1 
                                                                      INNER JOIN (SELECT Size, Type FROM PaperSizeType 
                                                                      GROUP BY Size, Type HAVING (COUNT(SIZE) > 1)) AS T2 
                                                                      ON T1.Size = T2.Size AND T1.Type = T2.Type) AS T3) AND ID NOT IN 
                                                                      (SELECT MIN(ID) FROM PaperSizeType GROUP BY Size, Type HAVING (COUNT(SIZE) >1)) 
                                                                      AND ID NOT IN (SELECT Paper FROM Printer)";

    /// <summary>
    /// Second pass: deletes every remaining member of a still-duplicate group unless a printer
    /// references it. E.g. rows A (smallest ID) and B share a Size and Type and a printer uses B:
    /// the first pass keeps both, and this pass deletes A. If neither is used, the first pass
    /// removes B and this pass finds nothing.
    /// </summary>
    private string secondQuery = @"DELETE FROM PaperSizeType WHERE ID IN (SELECT T3.ID FROM (SELECT T1.* FROM PaperSizeType AS T1 
                                                                       INNER JOIN (SELECT Size, Type FROM PaperSizeType 
                                                                       GROUP BY Size, Type HAVING (COUNT(SIZE) > 1)) AS T2 
                                                                       ON T1.Size = T2.Size AND T1.Type = T2.Type) AS T3) AND ID NOT IN 
                                                                       (SELECT Paper FROM Printer)";

    /// <summary>
    /// Removes duplicates
    /// </summary>
    /// <param name="theScript"></param>
    /// <param name="status"></param>
    /// <returns>true</returns>
    public bool Execute(Script theScript, SetupStatus status)
    {
      // Other providers get false and no queries run. The two queries must run in this order,
      // since the second assumes the first has already removed the unreferenced extras.
      if (theScript.DbEngineAccessor.Adaption.UsedProvider == DbProviderOption.SQLite)
      {
        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, firstQuery, null);
        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, secondQuery, null);
        return true;
      }
      return false;
    }
  }

}
