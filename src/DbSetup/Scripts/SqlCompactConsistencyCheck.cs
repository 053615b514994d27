/*
 * Runs a fixed sequence of SQL queries over the database to find duplicate pairs, rows with empty
 * keys, rows whose parent or child is missing, and entries tied to no job, appending one progress
 * line per check to the SetupStatus. Checks run through ExecuteCheck set the shared _result flag
 * to false on any hit, and Execute throws once all checks have run if the flag is false.
 * ExecuteCheckAndRepair and the inline blocks never touch _result. Instead, when GMGVAR(DBREPAIR)
 * equals "1", they delete or rename the offending rows. Execute must store the script and status
 * first, because every helper reads them from the fields.
 */
namespace DbSetup.Scripts
{
    using DbSetup.ScriptEngine;
    using System;
using System.Data;

    /// <summary>
    /// After any update on sql compact database this should be run to ensure database consistency.
    /// Reported inconsistency will not prevent the update to be performed, but it's really worth to
    /// fix them since the might be the reason for problems.
    /// </summary>
    class SqlCompactConsistencyCheck : ISriptMethodExecution
    {
        /// <summary>
        /// Set at the start of Execute and read by the helpers, so it is null until then.
        /// </summary>
        private Script _theScript;
        /// <summary>
        /// Starts true, and only ExecuteCheck sets it to false. Execute never resets it, so it
        /// carries over if the same instance runs again.
        /// </summary>
        private bool _result = true;
        private SetupStatus _status;
        /// <summary>
        /// A value from 0 to 999 drawn once per instance and shared by both rename passes in a run.
        /// For example, with 417 a duplicate "Red" becomes "Red 0-417".
        /// </summary>
        private int random = new Random().Next(1000);

        /// <summary>
        ///  Main implementation to fullfill the interface..
        /// <para>Execute a database command.</para>
        /// </summary>
        /// <param name="theScript"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool Execute(Script theScript, SetupStatus status)
        {
            // The helpers below depend on these two fields, so they must be assigned before the
            // first check.
            this._theScript = theScript;
            this._status = status;
            // -------------------------------------------------------------
            // Check Printertype paper consistency...
            ExecuteCheck("Check PrinterTypePaper duplicates...",
                "SELECT TOP 1000 P1.[PrinterType], P1.[PaperType] FROM [PrinterTypePaper] AS P1, [PrinterTypePaper] AS P2 WHERE P1.PaperType = P2.PaperType AND P1.PrinterType = P2.PrinterType GROUP BY P1.[PrinterType], P1.[PaperType] HAVING COUNT(*) > 1",
                "Duplicate PrinterTypePaper found");

            // Like the rest of the ExecuteCheck calls, a hit here makes Execute throw at the end,
            // but only after every later check and repair has run.
            ExecuteCheck("Check empty PrinterTypePaper...",
                "SELECT TOP 1000 ID FROM [PrinterTypePaper] WHERE PrinterType = '00000000-0000-0000-0000-000000000000' OR PaperType = '00000000-0000-0000-0000-000000000000'",
                "Empty PrinterTypePaper found");

            // Check PrinterPaper consistency...
            ExecuteCheck("Check PrinterPaper duplicates...",
                "SELECT TOP 1000 P1.[PrinterTypePaper],P1.[Printer] FROM [PrinterPaper] AS P1, [PrinterPaper] AS P2 WHERE P1.PrinterTypePaper = P2.PrinterTypePaper AND P1.Printer = P2.Printer GROUP BY P1.[Printer], P1.[PrinterTypePaper] HAVING COUNT(*) > 1",
                "Duplicate PrinterPaper found");

            ExecuteCheck("Check empty PrinterPaper...",
                "SELECT TOP 1000 ID FROM [PrinterPaper] WHERE Printer = '00000000-0000-0000-0000-000000000000' OR PrinterTypePaper = '00000000-0000-0000-0000-000000000000'",
                "Empty PrinterPaper found");

            // -------------------------------------------------------------
            // Check Papertype PaperSize consistency...
            ExecuteCheck("Check empty PaperType...",
                "SELECT TOP 1000 ID FROM [PaperType] WHERE ID = '00000000-0000-0000-0000-000000000000'",
                "Empty PaperType found");
            // Finds PaperType rows whose ID no PaperSizeType row lists in its [TYPE] column.
            ExecuteCheck("Check PaperTypes for PaperSize...",
                "SELECT TOP 1000 [ID], [Name] FROM [PaperType] WHERE ID NOT IN (SELECT [TYPE] FROM [PaperSizeType])",
                "PaperSize without PaperType found");
            // This self-join counts duplicates. A (Size, Type) pair stored n times produces n*n
            // joined rows, so COUNT(*) > 1 exactly when n >= 2. A pair stored twice gives 4 rows
            // and is reported, and a pair stored once gives 1 row and is not.
            ExecuteCheck("Check PaperSizeType duplicates...",
                "SELECT TOP 1000 P1.[Size],P1.[Type] FROM [PaperSizeType] AS P1, [PaperSizeType] AS P2 WHERE P1.Size = P2.Size AND P1.Type = P2.Type GROUP BY P1.[Size], P1.[Type] HAVING COUNT(*) > 1",
                "PaperSizeType duplicates found");

            // -------------------------------------------------------------
            // -------------------------------------------------------------
            // Check Calibration
            ExecuteCheckAndRepair("Check PrinterCali PaperType child...",
                "Select * from [PrinterCali] WHERE PaperType IS NOT NULL AND PaperType NOT IN (SELECT ID FROM PaperType)",
                "PrinterCali without PaperType found",
                "DELETE FROM [dbo].[PrinterCali] WHERE ID IN (Select ID from [PrinterCali] WHERE PaperType IS NOT NULL AND PaperType NOT IN (SELECT ID FROM PaperType))");

            // These two checks delete the same set their query found, with no TOP limit, but only
            // when repair is enabled. They never affect _result, so rows found here can't make
            // Execute throw.
            ExecuteCheckAndRepair("Check PrinterCali PrinterCaliContainerDetail child...",
                "SELECT * FROM [PrinterCali] WHERE CaliContainerDetail != '00000000-0000-0000-0000-000000000000' AND CaliContainerDetail NOT IN (SELECT ID FROM PrinterCaliContainerDetails)",
                "PrinterCali without PrinterCaliContainerDetail found",
                "DELETE FROM [PrinterCali] WHERE ID IN (SELECT ID FROM [PrinterCali] WHERE CaliContainerDetail != '00000000-0000-0000-0000-000000000000' AND CaliContainerDetail NOT IN (SELECT ID FROM PrinterCaliContainerDetails))");
            // Reports bindings whose [Container] holds the all-zero GUID literal.
            ExecuteCheck("Check PrinterCaliContainerBindings parent...",
                "SELECT TOP 1000 ID FROM PrinterCaliContainerBindings WHERE [Container] = '00000000-0000-0000-0000-000000000000'",
                "PrinterCaliContainerBindings without parent found");

            #region PrinterCali Childs
            // This inline block reports only a message, not a count, and leaves _result untouched,
            // so orphaned containers never make Execute throw.
            _status.ExtendLastInfo(Environment.NewLine + "Check CaliContainer childs...");
            DataSet cali2 = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
                "SELECT TOP 1000 ID FROM PrinterCaliContainer WHERE ID NOT IN (SELECT Container FROM PrinterCaliContainerBindings)", null);
            // Assumes the result has at least one table. Zero rows means nothing was found.
            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("PrinterCaliContainer without child found. ");

                // The variable must be "1" to repair. Any other value, such as "0" or "yes", only
                // reports the problem.
                if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Repairing...");
                    // The TOP 1000 in the subquery limits each run to deleting at most 1000
                    // containers. Any beyond that are found again by the next run.
                    theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
                        "DELETE FROM PrinterCaliContainer WHERE ID IN (SELECT TOP 1000 ID FROM PrinterCaliContainer WHERE ID NOT IN (SELECT Container FROM PrinterCaliContainerBindings))",
                        null);
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }

            // Bindings with a NULL [HARDWARE] count as a failure that sets _result.
            ExecuteCheck("Check PrinterCaliContainerBindings hardware...",
                "SELECT TOP 1000 ID FROM PrinterCaliContainerBindings WHERE [HARDWARE] is NULL",
                "PrinterCaliContainerBindings without hardware found");

            // Check for duplicate entries...
            ExecuteCheck("Check duplicate PrinterCaliContainerBindings...",
                "SELECT TOP 1000 [PrinterType], [PaperType], [Container], CAST([Hardware] AS nvarchar(1000)) ,COUNT([PrinterType]) ,COUNT(PaperType) ,COUNT([Container]) ,COUNT(CAST([Hardware] AS nvarchar(1000))) ,COUNT(CAST([Settings] AS nvarchar(1000))) FROM PrinterCaliContainerBindings GROUP BY [Container], [PrinterType], [PaperType] , CAST([Hardware] AS nvarchar(1000)) , CAST([Settings] AS nvarchar(1000)) HAVING COUNT([PrinterType]) > 1 AND COUNT([PaperType]) > 1 AND  COUNT([Container]) > 1 AND COUNT(CAST([Hardware] AS nvarchar(1000))) > 1 AND COUNT(CAST([Settings] AS nvarchar(1000))) > 1",
                "Duplicate PrinterCaliContainerBindings found");
            #endregion

            // -------------------------------------------------------------
            // -------------------------------------------------------------

            #region SpotColor related tables
            ExecuteCheck("Check duplicate StandardDetailsCaliContainers...",
                "SELECT TOP 1000 [StandardDetail], [CaliContainer], COUNT([StandardDetail]), COUNT([CaliContainer]) FROM [StandardDetailsCaliContainers] GROUP BY [StandardDetail],[CaliContainer] HAVING COUNT([StandardDetail]) > 1 AND COUNT([CaliContainer]) > 1",
                "Duplicate StandardDetailsCaliContainers found");
            // COUNT(column) counts only non-NULL values. A (SpotColorDetail, CaliContainer) pair
            // stored twice gives counts of 2 and 2 and is reported. A group whose key is NULL
            // gives counts of 0 and is not.
            ExecuteCheck("Check duplicate SpotColorDetailsCaliContainer...",
                "SELECT TOP 1000 [SpotColorDetail] ,[CaliContainer], COUNT([SpotColorDetail]), COUNT([CaliContainer]) FROM [SpotColorDetailsCaliContainer] GROUP BY [SpotColorDetail], [CaliContainer] HAVING COUNT([SpotColorDetail]) > 1 AND COUNT([CaliContainer]) > 1",
                "Duplicate SpotColorDetailsCaliContainer found");

            // Reports StandardDetails rows whose [Standard] holds the all-zero GUID literal.
            ExecuteCheck("Check StandardDetails parent...",
                "SELECT TOP 1000 [ID] FROM [StandardDetails] WHERE [Standard] = '00000000-0000-0000-0000-000000000000'",
                "StandardDetails without parent found");
            // The GROUP BY in the subquery only makes the list of referenced StandardDetail values
            // distinct. A detail missing from the list has no calibration link.
            ExecuteCheck("Check StandardDetails CaliContainer...",
                "SELECT TOP 1000 [ID] FROM [StandardDetails] WHERE [ID] NOT IN (SELECT StandardDetail from StandardDetailsCaliContainers group by StandardDetail)",
                "StandardDetails without Calibration found");

            #region Standard Childs
            // Finds Standard rows that no StandardDetails row refers to. With repair enabled, it
            // deletes up to 1000 of them per run without changing _result.
            _status.ExtendLastInfo(Environment.NewLine + "Check Standard childs...");
            // cali2 is reused for each inline check, and each assignment replaces the previous
            // result.
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
                "SELECT TOP 1000 [ID] FROM [Standard] WHERE ID NOT IN (SELECT Standard FROM StandardDetails)", null);
            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("Standard without childs found. ");

                // Same repair switch as above: only the value "1" enables the delete.
                if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Repairing...");
                    theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
                        "DELETE FROM [Standard] WHERE ID IN (SELECT TOP 1000 [ID] FROM [Standard] WHERE ID NOT IN (SELECT Standard FROM StandardDetails))",
                        null);
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion

            // Reports SpotColorDetails rows whose [SpotColor] holds the all-zero GUID literal.
            ExecuteCheck("Check SpotColorDetails parents...",
               "SELECT TOP 1000 [ID] FROM SpotColorDetails WHERE [SpotColor] = '00000000-0000-0000-0000-000000000000'",
               "SpotColorDetails without parent found");
            // Same pattern as the StandardDetails check: reports details that no
            // SpotColorDetailsCaliContainer row links to.
            ExecuteCheck("Check SpotDetails CaliContainer...",
                "SELECT TOP 1000 [ID] FROM [SpotColorDetails] WHERE [ID] NOT IN (SELECT SpotColorDetail from SpotColorDetailsCaliContainer group by SpotColorDetail)",
                "SpotColorDetails without Calibration found");

            #region SpotColor Childs
            // Finds SpotColor rows that have no SpotColorDetails. With repair enabled, it deletes
            // up to 1000 per run and never changes _result.
            _status.ExtendLastInfo(Environment.NewLine + "Check SpotColor childs...");
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
                "SELECT TOP 1000 [ID] FROM [SpotColor] WHERE ID NOT IN (SELECT SpotColor FROM SpotColorDetails)", null);

            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("SpotColor without childs found. ");
                if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Repairing...");
                    theScript.DbEngineAccessor.ExecuteNonQuery(theScript,
                        "DELETE FROM [SpotColor] WHERE ID IN (SELECT TOP 1000 [ID] FROM [SpotColor] WHERE ID NOT IN (SELECT SpotColor FROM SpotColorDetails))",
                        null);
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion
            #endregion

            #region Check Duplicate SpotColor... (After Loacl Color Format cration)
            // Joins each detail to its calibration links and reports any (SpotColor, Version,
            // CaliContainer) triple that occurs more than once. The StandardDetails check below
            // does the same.
            ExecuteCheck("Check duplicate SpotColorDetails...",
                "SELECT TOP 1000 detail.SpotColor, detail.Version, detailCali.CaliContainer FROM [SpotColorDetailsCaliContainer] as detailCali, SpotColorDetails as detail  WHERE detailCali.SpotColorDetail = detail.ID  GROUP BY detail.SpotColor, detail.Version, detailCali.CaliContainer HAVING COUNT(*) > 1",
                "Duplicate SpotColorDetails found");
            ExecuteCheck("Check duplicate StandardDetails...",
                "SELECT TOP 1000 detail.Standard, detail.Version, detailCali.CaliContainer FROM [StandardDetailsCaliContainers] as detailCali, StandardDetails as detail  WHERE detailCali.StandardDetail = detail.ID  GROUP BY detail.Standard, detail.Version, detailCali.CaliContainer HAVING COUNT(*) > 1",
                "Duplicate StandardDetails found");

            #region Check Duplicate SpotColor...
            // The inner query self-joins SpotColor on Name among rows whose ContextID is NULL or
            // all-zero. Any ID with at least one namesake has COUNT > 1 and qualifies. The outer
            // query returns one row per detail of those colors whose Creator differs from the
            // fixed value in the query, so a color with three such details appears three times. A
            // color whose details all have that Creator is not returned and keeps its name.
            _status.ExtendLastInfo(Environment.NewLine + "Check duplicate SpotColor...");
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
               "SELECT SCD.SpotColor, SpotColor.Name FROM SpotColorDetails as SCD INNER JOIN SpotColor ON SCD.SpotColor = SpotColor.ID WHERE SCD.Creator != 'BD1A98C5-4DF2-4A41-A79B-553FB8938B34' AND SCD.SpotColor IN ( SELECT TOP 1000 A.ID FROM [SpotColor] AS A, [SpotColor] AS B WHERE A.Name = B.Name and (A.ContextID IS NULL or A.ContextID = '00000000-0000-0000-0000-000000000000' ) and (B.ContextID IS NULL or B.ContextID = '00000000-0000-0000-0000-000000000000' ) GROUP BY A.Name, A.ID HAVING COUNT(A.Name) > 1)",
                null);

            // A hit is only reported and, with repair enabled, renamed. It does not set _result.
            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("Duplicate found. ");

                if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Repairing...");
                    // i numbers the rows within this pass and is used as the first part of the
                    // suffix.
                    int i = 0;
                    foreach (DataRow row in cali2.Tables[0].Rows)
                    {
                        // new Guid throws FormatException if the column text is not a GUID.
                        Guid spotID = new Guid(row[0].ToString());
                        string spotName = row[1].ToString();

                        // Names come from the result read before any update. If two "Red" rows
                        // each have one detail and random is 417, they become "Red 0-417" and "Red
                        // 1-417". A color listed twice is renamed twice, and the later suffix
                        // wins.
                        string sql = string.Format("UPDATE [SpotColor] SET [Name] = '{0} {1}-{2}' WHERE (ID = '{3}' and (ContextID IS NULL or ContextID = '00000000-0000-0000-0000-000000000000'))",
                            spotName.Replace("'", "''"), i++, random, spotID);
                        // Doubling single quotes lets the name sit inside the SQL literal.
                        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sql, null);
                    }
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion Check Duplicate SpotColor...

            #region Check Duplicate Standards...
            // Same as the SpotColor pass above but on Standard/StandardDetails. It reuses the same
            // random suffix, so names in both tables end with the same number.
            _status.ExtendLastInfo(Environment.NewLine + "Check duplicate Standards...");
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(theScript,
               "SELECT SCD.Standard, Standard.Name FROM StandardDetails as SCD INNER JOIN Standard ON SCD.Standard = Standard.ID WHERE SCD.Creator != 'BD1A98C5-4DF2-4A41-A79B-553FB8938B34' AND SCD.Standard IN ( SELECT TOP 1000 A.ID FROM [Standard] AS A, [Standard] AS B WHERE A.Name = B.Name and (A.ContextID IS NULL or A.ContextID = '00000000-0000-0000-0000-000000000000' ) and (B.ContextID IS NULL or B.ContextID = '00000000-0000-0000-0000-000000000000' ) GROUP BY A.Name, A.ID HAVING COUNT(A.Name) > 1)",
                null);

            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("Duplicate found. ");

                if (theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Repairing... ");
                    int i = 0;

                    foreach (DataRow row in cali2.Tables[0].Rows)
                    {
                        Guid stdID = new Guid(row[0].ToString());
                        string stdName = row[1].ToString();

                        // For example, a standard "ISO" at i = 2 with random 417 becomes "ISO
                        // 2-417".
                        string sql = string.Format("UPDATE [Standard] SET [Name] = '{0} {1}-{2}' WHERE (ID = '{3}' and (ContextID IS NULL or ContextID = '00000000-0000-0000-0000-000000000000'))",
                            stdName.Replace("'", "''"), i++, random, stdID);
                        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sql, null);
                    }
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion Check Duplicate Standards...
            #endregion

            // -------------------------------------------------------------

            #region Check Redundant Standard entries...
            _status.ExtendLastInfo(Environment.NewLine + "Check redundant standard entries...");
            // Finds standards whose ContextID is set, neither NULL nor all-zero, but matches no
            // Job.ContextID.
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(_theScript,
                "SELECT [ID] FROM [Standard] where [ContextID] is not NULL and [ContextID] != '00000000-0000-0000-0000-000000000000'and [ContextID] not in (Select Job.[ContextID] from [Job])", null);

            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("Redundant Data found. ");

                if (_theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Removing... ");
                    int i = 0;
                    // For each standard, the rows that point at it are deleted first: calibration
                    // links of its details, then its details, then its StandardProofControl rows.
                    // The Standard row itself goes last.
                    foreach (DataRow row in cali2.Tables[0].Rows)
                    {
                        Guid stdID = new Guid(row[0].ToString());

                        string sql = string.Format("DELETE FROM [StandardDetailsCaliContainers] where [StandardDetail] in (Select [ID] FROM [StandardDetails] Where [Standard] = '{0}' )", stdID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        sql = string.Format("DELETE FROM [StandardDetails] where [Standard] = '{0}'", stdID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        sql = string.Format("DELETE FROM [StandardProofControl] where [Standard] = '{0}'", stdID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        sql = string.Format("DELETE FROM [Standard] where [ID] = '{0}'", stdID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        i++;

                    }

                    // i counts standards, not table rows. Removing 3 standards prints "Removed 3
                    // number of rows..." even though many more child rows were deleted.
                    _status.ExtendLastInfo("Removed " + i + " number of rows...");
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion Check Redundant Standard entris...

            #region Check Redundant SpotColor entries...
            _status.ExtendLastInfo(Environment.NewLine + "Check redundant SpotColor entries...");
            // Same rule for SpotColor: a set ContextID that no Job carries marks the color as
            // redundant.
            cali2 = theScript.DbEngineAccessor.ExecuteWithResults(_theScript,
                "SELECT [ID] FROM [SpotColor] where [ContextID] is not NULL and [ContextID] != '00000000-0000-0000-0000-000000000000'and [ContextID] not in (Select Job.[ContextID] from [Job])", null);

            if (cali2.Tables[0].Rows.Count > 0)
            {
                _status.ExtendLastInfo("Redundant Data found. ");

                if (_theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo("Removing... ");
                    int i = 0;
                    // Deletes the color's calibration links, then its details, then the color
                    // itself.
                    foreach (DataRow row in cali2.Tables[0].Rows)
                    {
                        Guid spotID = new Guid(row[0].ToString());

                        string sql = string.Format("DELETE FROM [SpotColorDetailsCaliContainer] where [SpotColorDetail] in (Select [ID] FROM [SpotColorDetails] Where [SpotColor] = '{0}' )", spotID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        sql = string.Format("DELETE FROM [SpotColorDetails] where [SpotColor] = '{0}'", spotID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        sql = string.Format("DELETE FROM [SpotColor] where [ID] = '{0}'", spotID);
                        _theScript.DbEngineAccessor.ExecuteNonQuery(_theScript, sql, null);
                        i++;

                    }

                    // As above, the number is the count of colors removed.
                    _status.ExtendLastInfo("Removed " + i + " number of rows...");
                }
            }
            else
            {
                _status.ExtendLastInfo("OK");
            }
            #endregion Check Redundant SpotColor entris...
            // Ends the last info entry with a space before the final verdict.
            _status.ExtendLastInfo(" ");
            // -------------------------------------------------------------
            if (!_result)
            {
                // Thrown only after every check and repair above has run, so any deletes and
                // renames stay applied. Only ExecuteCheck failures lead here.
                throw new Exception("SQL compact database is inconsistent");
            }

            // Execute never returns false. An inconsistency shows up only as the exception above.
            return true;
        }


        /// <summary>
        /// Executes the check and check if deletion shoul be done. If so, repair is done.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sql"></param>
        /// <param name="errorinfo"></param>
        /// <param name="deleteSql"></param>
        /// <param name="repairOverride">override to force repair</param>
        /// <returns></returns>
        private bool ExecuteCheckAndRepair(string info, string sql, string errorinfo, string deleteSql, bool repairOverride = false)
        {
            // Returns true on every path, and a hit never marks _result. Neither call in this
            // class passes repairOverride, so the repair depends only on GMGVAR(DBREPAIR).
            if (this.ExecuteCheckIntern(info, sql, errorinfo) == false)
            {
                if (repairOverride || _theScript.VariableManager.GetVariableValue("GMGVAR(DBREPAIR)").Equals("1", StringComparison.InvariantCultureIgnoreCase))
                {
                    _status.ExtendLastInfo(" Repairing...");
                    // The delete is sent through ExecuteWithResults and its result is discarded. "
                    // OK" is appended without re-checking the rows.
                    _theScript.DbEngineAccessor.ExecuteWithResults(_theScript, deleteSql, null);
                    _status.ExtendLastInfo(" OK");
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// This actual implementation of consistency check
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sql"></param>
        /// <param name="errorinfo"></param>
        /// <returns></returns>
        private bool ExecuteCheckIntern(string info, string sql, string errorinfo)
        {
            // Each check starts a new line in the last info entry, and "OK" or the count is
            // appended to it.
            _status.ExtendLastInfo(Environment.NewLine + info + " ");
            DataSet ds = _theScript.DbEngineAccessor.ExecuteWithResults(_theScript, sql, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // For example, "3 Duplicate PrinterPaper found". Queries with TOP 1000 cap the
                // count, so 1000 can mean more rows. The SELECT * queries used by
                // ExecuteCheckAndRepair are not capped.
                _status.ExtendLastInfo(ds.Tables[0].Rows.Count + " " + errorinfo );
                return false;
            }
            _status.ExtendLastInfo("OK");
            return true;
        }

        /// <summary>
        /// Audits the consisatency and store the state. If inconsistent (false) an exception will be thrown at end of script execution.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sql"></param>
        /// <param name="errorinfo"></param>
        /// <returns></returns>
        private bool ExecuteCheck(string info, string sql, string errorinfo)
        {
            // Once a check fails, _result stays false for the rest of the run, and Execute throws
            // at its end.
            if (this.ExecuteCheckIntern(info, sql, errorinfo) == false)
            {
                _result = false;
                return false;
            }
            return true;
        }


    }

}
