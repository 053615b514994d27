/*
 * Runs a fixed sequence of SQL integrity checks over the printer, paper, calibration container,
 * standard and spot color tables, and appends each check's label and outcome to the status text.
 * Execute stores the script and status in fields that the private helpers read, so the helpers can
 * only run after those two assignments. Plain checks go through ExecuteCheck, which clears the
 * shared _result flag on any hit. Repairable checks delete, rename or remove rows only when
 * GMGVAR(DBREPAIR) equals "1", and they never touch _result. After all checks, a cleared _result
 * makes Execute throw; otherwise it returns true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
  class SQLiteConsistencyCheck : ISriptMethodExecution
  {
    /// <summary>
    /// Set at the start of Execute and read by the helper methods, which take no script argument of
    /// their own.
    /// </summary>
    Script _theScript;
    /// <summary>
    /// Drawn once per instance in the range 0..999 and appended to every name made by the
    /// duplicate-name repairs of one run, e.g. i=0 and random=42 turn "Red" into "Red 0-42".
    /// </summary>
    int random = new Random().Next(1000);
    /// <summary>
    /// Receives every ExtendLastInfo call; each check starts a new line with Environment.NewLine
    /// and then appends its result to that line.
    /// </summary>
    SetupStatus _status;
    /// <summary>
    /// Starts true and is only ever set to false, by ExecuteCheck; Execute never resets it, so a
    /// failure carries over between calls on the same instance.
    /// </summary>
    private bool _result = true;

    public bool Execute(Script theScript, SetupStatus status)
    {
      _theScript = theScript;
      _status = status;
      // Self-joining on both key columns gives n×n rows for a pair stored n times, so COUNT(*) > 1
      // holds exactly when n ≥ 2: a pair stored once gives 1 row, twice gives 4. LIMIT 1000 caps
      // the reported count at 1000.
      ExecuteCheck("Check PrinterTypePaper duplicates...",
        "SELECT P1.PrinterType, P1.PaperType FROM PrinterTypePaper AS P1 INNER JOIN PrinterTypePaper AS P2 ON P1.PaperType = P2.PaperType AND P1.PrinterType = P2.PrinterType GROUP BY P1.PrinterType, P1.PaperType HAVING COUNT(*) > 1 LIMIT 1000",
        null, "Duplicate PrinterTypePaper found");

      // Guid.Empty is the empty reference value; the single @param is compared against both
      // columns, so a row is reported if either column holds it.
      ExecuteCheck("Check empty PrinterTypePaper...",
        "SELECT ID FROM [PrinterTypePaper] WHERE PrinterType = @param OR PaperType = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "Empty PrinterTypePaper found");

      ExecuteCheck("Check PrinterPaper duplicates...",
        "SELECT P1.PrinterTypePaper, P1.Printer FROM PrinterPaper AS P1 INNER JOIN PrinterPaper AS P2 ON P1.PrinterTypePaper = P2.PrinterTypePaper AND P1.Printer = P2.Printer GROUP BY P1.Printer, P1.PrinterTypePaper HAVING COUNT(*) > 1 LIMIT 1000",
        null, "Duplicate PrinterPaper found");

      ExecuteCheck("Check empty PrinterPaper...",
        "SELECT ID FROM [PrinterPaper] WHERE Printer = @param OR PrinterTypePaper = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "Empty PrinterPaper found");

      ExecuteCheck("Check empty PaperType...", "SELECT ID FROM PaperType WHERE ID = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) }, "Empty PaperType found");

      // Lists PaperType rows that no PaperSizeType row references through its Type column.
      ExecuteCheck("Check PaperTypes for PaperSize...",
        "SELECT ID, Name FROM PaperType WHERE ID NOT IN (SELECT TYPE FROM PaperSizeType) LIMIT 1000",
        null, "PaperSize without PaperType found");

      ExecuteCheck("Check PaperSizeType duplicates...",
        "SELECT P1.Size, P1.Type FROM PaperSizeType AS P1 INNER JOIN PaperSizeType AS P2 ON P1.Size = P2.Size AND P1.Type = P2.Type GROUP BY P1.Size, P1.Type HAVING COUNT(*) > 1 LIMIT 1000",
        null, "PaperSizeType duplicates found");

      // A NULL PaperType is allowed and skipped; only non-null references to a missing PaperType
      // count. The repair DELETE reuses the same condition, so it removes exactly the rows the
      // check counted, and neither statement has a 1000-row limit.
      ExecuteCheckAndRepair("Check PrinterCali PaperType child...",
        "Select * FROM PrinterCali WHERE PaperType IS NOT NULL AND PaperType NOT IN (SELECT ID FROM PaperType)",
        null, "PrinterCali without PaperType found",
        "DELETE FROM PrinterCali WHERE ID IN (Select ID from PrinterCali WHERE PaperType IS NOT NULL AND PaperType NOT IN (SELECT ID FROM PaperType))", null);

      // Rows whose CaliContainerDetail is Guid.Empty are excluded, and a NULL value also fails the
      // != comparison. Only rows that point at a missing PrinterCaliContainerDetails ID are
      // therefore reported and deleted.
      ExecuteCheckAndRepair("Check PrinterCali PrinterCaliContainerDetail child...",
        "SELECT * FROM PrinterCali WHERE CaliContainerDetail != @param AND CaliContainerDetail NOT IN (SELECT ID FROM PrinterCaliContainerDetails)",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "PrinterCali without PrinterCaliContainerDetail found",
        "DELETE FROM PrinterCali WHERE ID IN (SELECT ID FROM [PrinterCali] WHERE CaliContainerDetail != @param AND CaliContainerDetail NOT IN (SELECT ID FROM PrinterCaliContainerDetails))",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) });

      // A Container of Guid.Empty marks a binding without a parent container.
      ExecuteCheck("Check PrinterCaliContainerBindings parent...",
        "SELECT ID FROM PrinterCaliContainerBindings WHERE Container = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "PrinterCaliContainerBindings without parent found");

      // Inline check-and-repair: a hit is reported but does not clear _result, so childless
      // containers never make Execute throw, whether repaired or not.
      _status.ExtendLastInfo(Environment.NewLine + "Check CaliContainer childs...");
      var select = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
        "SELECT ID FROM PrinterCaliContainer WHERE ID NOT IN (SELECT Container FROM PrinterCaliContainerBindings) LIMIT 1000",
        null);

      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo("PrinterCaliContainer without child found. ");
        // The repair runs only when GMGVAR(DBREPAIR) equals "1", ignoring case; any other value
        // just leaves the finding in the status text.
        if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)")
          .Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo("Repairing...");
          // LIMIT 1000 sits inside the subquery, so one run deletes at most 1000 childless
          // containers.
          theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
            "DELETE FROM PrinterCaliContainer WHERE ID IN (SELECT ID FROM PrinterCaliContainer WHERE ID NOT IN (SELECT Container FROM PrinterCaliContainerBindings) LIMIT 1000)",
            null);
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }

      ExecuteCheck("Check PrinterCaliContainerBindings hardware...",
        "SELECT ID FROM PrinterCaliContainerBindings WHERE HARDWARE is NULL LIMIT 1000",
        null, "PrinterCaliContainerBindings without hardware found");

      // Groups on Container, PrinterType, PaperType and the TEXT forms of Hardware and Settings.
      // Because COUNT(column) skips NULLs, a group is reported only when it has two or more rows
      // and none of those five values is NULL.
      ExecuteCheck("Check duplicate PrinterCaliContainerBindings...",
        "SELECT PrinterType, PaperType, Container, CAST(Hardware AS TEXT), COUNT(PrinterType), COUNT(PaperType) , COUNT(Container), COUNT(CAST(Hardware AS TEXT)), COUNT(CAST(Settings AS TEXT)) FROM PrinterCaliContainerBindings GROUP BY Container, PrinterType, PaperType , CAST(Hardware AS TEXT) , CAST(Settings AS TEXT) HAVING COUNT(PrinterType) > 1 AND COUNT(PaperType) > 1 AND COUNT(Container) > 1 AND COUNT(CAST(Hardware AS TEXT)) > 1 AND COUNT(CAST(Settings AS TEXT)) > 1 LIMIT 1000",
        null, "Duplicate PrinterCaliContainerBindings found");

      // Each group is one StandardDetail/CaliContainer pair; both COUNT conditions equal the group
      // size when neither column is NULL, so a pair is reported when it occurs at least twice.
      ExecuteCheck("Check duplicate StandardDetailsCaliContainers...",
        "SELECT StandardDetail, CaliContainer, COUNT(StandardDetail), COUNT(CaliContainer) FROM StandardDetailsCaliContainers GROUP BY StandardDetail, CaliContainer HAVING COUNT(StandardDetail) > 1 AND COUNT(CaliContainer) > 1 LIMIT 1000",
        null, "Duplicate StandardDetailsCaliContainers found");

      ExecuteCheck("Check duplicate SpotColorDetailsCaliContainer...",
        "SELECT SpotColorDetail , CaliContainer, COUNT(SpotColorDetail), COUNT(CaliContainer) FROM SpotColorDetailsCaliContainer GROUP BY SpotColorDetail, CaliContainer HAVING COUNT(SpotColorDetail) > 1 AND COUNT(CaliContainer) > 1 LIMIT 1000",
        null, "Duplicate SpotColorDetailsCaliContainer found");


      // A Standard of Guid.Empty means the detail has no parent Standard.
      ExecuteCheck("Check StandardDetails parent...",
        "SELECT ID FROM StandardDetails WHERE [Standard] = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "StandardDetails without parent found");

      // Reports details that no StandardDetailsCaliContainers row links to any calibration
      // container.
      ExecuteCheck("Check StandardDetails CaliContainer...",
        "SELECT ID FROM StandardDetails WHERE ID NOT IN (SELECT StandardDetail from StandardDetailsCaliContainers GROUP BY StandardDetail) LIMIT 1000",
        null, "StandardDetails without Calibration found");

      // Standards with no StandardDetails row are reported and, with repair on, up to 1000 of them
      // are deleted. This runs before the duplicate Standard check, so deleted rows no longer
      // count there.
      _status.ExtendLastInfo(Environment.NewLine + "Check Standard childs...");
      select = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
        "SELECT ID FROM Standard WHERE ID NOT IN (SELECT Standard FROM StandardDetails) LIMIT 1000",
        null);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo("Standard without childs found. ");
        if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)")
          .Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo("Repairing...");
          theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
            "DELETE FROM Standard WHERE ID IN (SELECT ID FROM Standard WHERE ID NOT IN (SELECT Standard FROM StandardDetails) LIMIT 1000)",
            null);
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }

      ExecuteCheck("Check SpotColorDetails parents...",
        "SELECT ID FROM SpotColorDetails WHERE SpotColor = @param LIMIT 1000",
        new[] { theScript.DbEngineAccessor.Adaption.CreateParameter("param", Guid.Empty) },
        "SpotColorDetails without parent found");

      ExecuteCheck("Check SpotDetails CaliContainer...",
        "SELECT ID FROM SpotColorDetails WHERE ID NOT IN (SELECT SpotColorDetail FROM SpotColorDetailsCaliContainer GROUP BY SpotColorDetail) LIMIT 1000",
        null, "SpotColorDetails without Calibration found");

      // Same pattern as the Standard block: with repair on, childless SpotColor rows are deleted
      // up to 1000 at a time, and _result is left unchanged.
      _status.ExtendLastInfo(Environment.NewLine + "Check SpotColor childs...");
      select = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
          "SELECT ID FROM SpotColor WHERE ID NOT IN (SELECT SpotColor FROM SpotColorDetails) LIMIT 1000",
          null);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo("SpotColor without childs found. ");
        if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)")
          .Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo("Repairing...");
          theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
            "DELETE FROM SpotColor WHERE ID IN (SELECT ID FROM SpotColor WHERE ID NOT IN (SELECT SpotColor FROM SpotColorDetails) LIMIT 1000)",
            null);
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }


      // Joins each detail-to-container link back to its detail, so a group is one spot color,
      // version and container. More than one link for that triple is reported, e.g. two distinct
      // version-1 details of one spot color both bound to the same container.
      ExecuteCheck("Check duplicate SpotColorDetails...",
        @"SELECT detail.SpotColor, detail.Version, detailCali.CaliContainer
          FROM SpotColorDetailsCaliContainer AS detailCali
          INNER JOIN SpotColorDetails AS detail
          ON detailCali.SpotColorDetail = detail.ID
          GROUP BY detail.SpotColor, detail.Version, detailCali.CaliContainer
          HAVING COUNT(*) > 1 LIMIT 1000",
        null, "Duplicate SpotColorDetails found");

      // Same rule for Standards: two links with the same Standard, Version and container count as
      // a duplicate.
      ExecuteCheck("Check duplicate StandardDetails...",
        "SELECT detail.Standard, detail.Version, detailCali.CaliContainer " +
        "FROM StandardDetailsCaliContainers AS detailCali " +
        "INNER JOIN StandardDetails AS detail " +
        "ON detailCali.StandardDetail = detail.ID " +
        "GROUP BY detail.Standard, detail.Version, detailCali.CaliContainer " +
        "HAVING COUNT(*) > 1 LIMIT 1000",
        null, "Duplicate StandardDetails found");

      _status.ExtendLastInfo(Environment.NewLine + $"Check duplicate SpotColor...");
      // The inner query self-joins context-free SpotColor rows (ContextID NULL or Guid.Empty) on
      // Name. Each row matches itself, so COUNT > 1 means another context-free spot color shares
      // its name; e.g. two such rows named "Red" each count 2, and both IDs are returned. The
      // outer query then returns one row per detail of those colors whose Creator differs from
      // @paramCreator.
      var sql = "SELECT SCD.SpotColor, SpotColor.Name FROM SpotColorDetails as SCD"
                + " INNER JOIN SpotColor ON SCD.SpotColor = SpotColor.ID"
                + " WHERE SCD.Creator != @paramCreator"
                + " AND SCD.SpotColor IN ( SELECT A.ID FROM SpotColor AS A INNER JOIN SpotColor AS B ON A.Name = B.Name" +
                " WHERE (A.ContextID IS NULL OR A.ContextID = @guidEmpty ) AND (B.ContextID IS NULL OR B.ContextID = @guidEmpty )" +
                " GROUP BY A.Name, A.ID" +
                " HAVING COUNT(A.Name) > 1 LIMIT 1000)";

      // @paramCreator holds a fixed Guid; a detail created with that value never selects its spot
      // color for renaming here.
      var param = new DbParameter[]
      {
        theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("BD1A98C5-4DF2-4A41-A79B-553FB8938B34")),
        theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty)
      };
      select = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql, param);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo($"Duplicate found. ");
        if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo($"Repairing...");
          // Counter i numbers the renames in this block so that duplicates get distinct names,
          // e.g. two rows named "Red" with random 42 become "Red 0-42" and "Red 1-42". The select
          // returns one row per qualifying detail, so a spot color with several such details is
          // updated once per row and keeps the last name.
          var i = 0;
          foreach (DataRow xx in select.Tables[0].Rows)
          {
            var spotColorId = new Guid(xx[0].ToString());
            var spotColorName = xx[1].ToString();
            // The WHERE repeats the context-free test, so a row is renamed only if it still has no
            // context.
            var repairSql = @"UPDATE SpotColor SET Name = @paramName WHERE (ID = @paramSpotColorId AND (ContextID IS NULL OR ContextID = @guidEmpty))";

            var repairParam = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramName", System.Data.SqlDbType.NVarChar, $"{spotColorName} {i++}-{random}"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramSpotColorId", spotColorId),
                theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty)
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, repairSql, repairParam);
          }
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }
      _status.ExtendLastInfo(Environment.NewLine + $"Check duplicate Standards...");
      // Same duplicate-name search as the spot color block, applied to Standard and
      // StandardDetails with the same Creator exclusion.
      sql = "SELECT SCD.Standard, Standard.Name FROM StandardDetails AS SCD"
            + " INNER JOIN Standard ON SCD.Standard = Standard.ID"
            + " WHERE SCD.Creator != @paramCreator"
            + " AND SCD.Standard IN ( SELECT A.ID FROM Standard AS A INNER JOIN Standard AS B ON A.Name = B.Name" +
            " WHERE  (A.ContextID IS NULL OR A.ContextID = @guidEmpty ) AND (B.ContextID IS NULL OR B.ContextID = @guidEmpty )" +
            " GROUP BY A.Name, A.ID" +
            " HAVING COUNT(A.Name) > 1 LIMIT 1000)";

      param = new DbParameter[]
      {
        theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("BD1A98C5-4DF2-4A41-A79B-553FB8938B34")),
        theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty)
      };
      select = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql, param);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo($"Duplicate found. ");
        if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo($"Repairing... ");
          // The name suffix combines a fresh counter with the instance's random value, so names
          // are distinct within this block, and a clash with names from another run is less
          // likely.
          var i = 0;
          foreach (DataRow xx in select.Tables[0].Rows)
          {
            var standardId = new Guid(xx[0].ToString());
            var standardName = xx[1].ToString();
            var repairSql = @"UPDATE Standard SET Name = @paramName WHERE (ID = @paramstandardId AND (ContextID IS NULL OR ContextID = @guidEmpty))";

            var repairParam = new[]
            {
               theScript.DbEngineAccessor.Adaption.CreateParameter("paramName", System.Data.SqlDbType.NVarChar, $"{standardName} {i++}-{random}"),
               theScript.DbEngineAccessor.Adaption.CreateParameter("paramstandardId", standardId),
               theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty)
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, repairSql, repairParam);
          }
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }

      _status.ExtendLastInfo(Environment.NewLine + "Check redundant standard entries...");
      // Finds Standards whose ContextID no Job row carries; rows with a NULL or Guid.Empty
      // ContextID are left out.
      var selectString = "SELECT ID FROM Standard WHERE ContextID IS NOT NULL "
                      + "AND ContextID != @guidEmpty "
                      + "AND ContextID NOT IN (SELECT Job.ContextID FROM Job)";
      var parameters = new DbParameter[] { theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty) };
      select = theScript.DbEngineAccessor.ExecuteWithResults(_theScript, selectString, parameters);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo("Redundant Data found. ");
        if (_theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo("Removing... ");
          var removedRows = 0;
          foreach (DataRow dataRow in select.Tables[0].Rows)
          {
            var id = new Guid(dataRow[0].ToString());
            var deleteParameter = new DbParameter[] { theScript.DbEngineAccessor.Adaption.CreateParameter("standardId", id) };
            // Deletes from child to parent: the container links of the standard's details, then
            // the details, the proof-control rows, and finally the Standard itself, so no
            // remaining row refers to a deleted one. All four statements share one parameter
            // array.
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript,
              "DELETE FROM StandardDetailsCaliContainers WHERE StandardDetail in (Select ID FROM StandardDetails WHERE Standard = @standardId )",
              deleteParameter);
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, "DELETE FROM StandardDetails where Standard = @standardId",
              deleteParameter);
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, "DELETE FROM StandardProofControl where Standard = @standardId",
              deleteParameter);
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, "DELETE FROM Standard where ID = @standardId",
              deleteParameter);
            removedRows++;
          }
          // removedRows counts removed Standards, not the total number of rows the four deletes
          // removed.
          _status.ExtendLastInfo("Removed " + removedRows.ToString() + " number of rows...");
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }

      _status.ExtendLastInfo(Environment.NewLine + "Check redundant SpotColor entries...");
      selectString = "SELECT ID FROM SpotColor WHERE ContextID IS NOT NULL "
                      + "AND ContextID != @guidEmpty "
                      + "AND ContextID NOT IN (SELECT Job.ContextID FROM Job)";
      parameters = new DbParameter[] { theScript.DbEngineAccessor.Adaption.CreateParameter("guidEmpty", Guid.Empty) };
      select = theScript.DbEngineAccessor.ExecuteWithResults(_theScript, selectString, parameters);
      if (select.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo("Redundant Data found. ");
        if (_theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
        {
          _status.ExtendLastInfo("Removing... ");
          var removedRows = 0;
          foreach (DataRow dataRow in select.Tables[0].Rows)
          {
            var id = new Guid(dataRow[0].ToString());
            var deleteParameter = new DbParameter[] { theScript.DbEngineAccessor.Adaption.CreateParameter("spotColorId", id) };
            // Same child-to-parent removal for a SpotColor: container links, then details, then
            // the SpotColor row.
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript,
              "DELETE FROM SpotColorDetailsCaliContainer WHERE SpotColorDetail IN (Select ID FROM SpotColorDetails WHERE SpotColor = @spotColorId )",
              deleteParameter);
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript,
              "DELETE FROM SpotColorDetails WHERE SpotColor = @spotColorId",
              deleteParameter);
            _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript,
              "DELETE FROM SpotColor WHERE ID = @spotColorId",
              deleteParameter);
            removedRows++;
          }
          _status.ExtendLastInfo("Removed " + removedRows.ToString() + " number of rows...");
        }
      }
      else
      {
        _status.ExtendLastInfo("OK");
      }
      _status.ExtendLastInfo(" ");
      // Only ExecuteCheck failures reach this point; Execute signals them with the exception, not
      // with a false return.
      if (!_result)
      {
        throw new Exception("SQL compact database is inconsistent");
      }
      return true;
    }

    /// <summary>
    /// Runs the check and, on a hit, executes deleteSql when repairOverride is true or
    /// GMGVAR(DBREPAIR) equals "1". It returns true in every path and never changes _result, so
    /// these findings never make Execute throw.
    /// </summary>
    private bool ExecuteCheckAndRepair(string info, string sql, IEnumerable<DbParameter> parameters, string errorinfo, string deleteSql, IEnumerable<DbParameter> deleteParams, bool repairOverride = false)
    {
      if (ExecuteCheckIntern(info, sql, parameters, errorinfo))
      {
        return true;
      }

      if (repairOverride
          || _theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)")
            .Equals("1", StringComparison.InvariantCultureIgnoreCase))
      {
        _status.ExtendLastInfo(" Repairing...");
        _theScript.DbEngineAccessor.ExecuteWithResults(_theScript, deleteSql, deleteParams);
        _status.ExtendLastInfo(" OK");
        return true;
      }
      return true;
    }

    /// <summary>
    /// Appends the label on a new line, runs the query, and reports either "OK" or the row count
    /// followed by errorinfo, e.g. "3 Duplicate PrinterPaper found". Returns true only when the
    /// first result table is empty; for queries with LIMIT 1000 the count is at most 1000.
    /// </summary>
    private bool ExecuteCheckIntern(string info, string sql, IEnumerable<DbParameter> parameters, string errorinfo)
    {
      _status.ExtendLastInfo(Environment.NewLine + info + " ");
      var result = _theScript.DbEngineAccessor.ExecuteWithResults(_theScript, sql, parameters);
      if (result.Tables[0].Rows.Count > 0)
      {
        _status.ExtendLastInfo(result.Tables[0].Rows.Count + " " + errorinfo);
        return false;
      }

      _status.ExtendLastInfo("OK");
      return true;
    }

    /// <summary>
    /// Wraps ExecuteCheckIntern and records a failure in _result, which later makes Execute throw.
    /// </summary>
    private bool ExecuteCheck(string info, string sql, IEnumerable<DbParameter> parameters, string errorinfo)
    {
      if (!ExecuteCheckIntern(info, sql, parameters, errorinfo))
      {
        _result = false;
        return false;
      }

      return true;
    }
  }
}
