/*
 * Finds system-provided catalog rows that nothing references and sets their ActivationStatus to
 * 'Deactivated'. The rows are spot color details, standard details, printer calibration
 * containers, paper types and printer types. Execute first builds the referenced sets: GUIDs found
 * by regex in Workflow, Job and Frame XML, SpotDBSource file names resolved to SpotColorDetails
 * rows, and calibrations and papers tied to rows whose Creator differs from a fixed GUID. Each
 * Deactivate method then resets ActivationStatus and marks the unreferenced rows that IsCustomItem
 * reports as not custom. One counter is passed by ref through every scan to drive the progress
 * consumer, whose maximum comes from GetFullCounter.
 */
using DbSetup.Migration;
using DbSetup.Migration.UI;
using DbSetup.ScriptEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace DbSetup.Scripts
{
    /// <summary>
    /// Runs as a script method: the caller passes the Script, whose VariableManager supplies the
    /// database name and whose DbEngineAccessor runs every SQL statement.
    /// </summary>
    internal class RemoveUnusedItems : ISriptMethodExecution
    {
        /// <summary>
        /// Matches the 8-4-4-4-12 GUID layout but accepts any letter, not only hex digits, so a
        /// match with letters past 'f' makes the later Guid constructor throw FormatException.
        /// </summary>
        private const string _guidPattern = "[A-Za-z0-9]{8}-[A-Za-z0-9]{4}-[A-Za-z0-9]{4}-[A-Za-z0-9]{4}-[A-Za-z0-9]{12}";
        /// <summary>
        /// The non-greedy group captures at least one character up to the first closing tag, and
        /// '.' does not cross line breaks, so a tag whose value spans lines is not matched.
        /// </summary>
        private const string _spotDBSourcePattern = "<SpotDBSource>(.+?)</SpotDBSource>";

        /// <summary>
        /// Always returns true; exceptions from the queries or from Guid parsing propagate to the
        /// caller. The gathering steps must run before any Deactivate call, because those calls
        /// only read the lists built here.
        /// </summary>
        public bool Execute(Script theScript, SetupStatus status)
        {
            // Bracket-quotes the database name by doubling any ']', and this prefix is prepended
            // to every statement so each batch runs in that database.
            string useStatement = $"use [{theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)")?.Replace("]", "]]")}]\n";

            int counter = 0;
            // Both branches yield an IProgressConsumer, so the rest of the method reports progress
            // without checking whether a window exists.
            var progressDialog = SystemInformation.UserInteractive ? new ProgressDialog() : (IProgressConsumer)new ProgressDummy();
            if (SystemInformation.UserInteractive)
            {
                progressDialog.SetTitle("Deactivate unused non custom items");
                progressDialog.SetStatus("Gathering data ...");
                // Shows the dialog on a thread-pool thread through the Execute(object) overload,
                // so this thread continues with the queries while the dialog is up.
                ThreadPool.QueueUserWorkItem(Execute, progressDialog);
            }
            // The total is the combined row count of the eight tables whose rows the later loops
            // step through once each.
            int counterFull = GetFullCounter(theScript, useStatement);

            // A zero total leaves the consumer's maximum as it was.
            if (counterFull > 0)
            {
                progressDialog.SetMaximum(counterFull);
            }


            // get used ids
            Regex expr = new Regex(_guidPattern);

            // Shared by the workflow and job scans, so a SpotDBSource tag already resolved while
            // scanning workflows is not queried again for jobs.
            List<string> spotSetsInputPathsCache = new List<string>();
            // Each of these calls advances counter once per scanned row, so after the three calls
            // it equals the Workflow, Job and Frame row total.
            List<Guid> usedIDsFromWorkflows = GetUsedEntitiesFromWorkflows(theScript, useStatement, progressDialog, expr, spotSetsInputPathsCache, ref counter);
            List<Guid> usedIDsFromJobs = GetUsedEntitiesFromJobs(theScript, useStatement, progressDialog, expr, spotSetsInputPathsCache, ref counter);
            // Frames are scanned only for GUIDs; their XML is not checked for SpotDBSource tags.
            List<Guid> usedIDsFromFrames = GetUsedEntitiesFromFrames(theScript, useStatement, progressDialog, expr, ref counter);


            //Calibration used in non - system provided entities
            List<Guid> usedCalibrationFromCustomEntities = GetCalibrationUsedInCustomEntities(theScript, useStatement);
            // Takes the calibration list because paper types bound to those calibration containers
            // also count as used.
            List<Guid> usedPapersFromCustomEntities = GetPapersUsedInCustomEntities(theScript, useStatement, usedCalibrationFromCustomEntities);

            // Enumerable.Union drops duplicates, so an ID found in both workflows and jobs appears
            // once in the combined list.
            var UsedIDsFromFinal = usedIDsFromWorkflows.Union(usedIDsFromJobs).ToList();
            UsedIDsFromFinal = UsedIDsFromFinal.Union(usedIDsFromFrames).ToList();

            // The calls run in a fixed order. Each reuses UsedIDsFromFinal, which
            // GetCommaSeparatedStringFromList may extend with an all-zero entry when it is empty.
            DeactivateUnusedSpotColorDetails(theScript, useStatement, progressDialog, UsedIDsFromFinal, ref counter);
            DeactivateUnusedStandardDetails(theScript, useStatement, progressDialog, UsedIDsFromFinal, ref counter);
            DeactivateUnusedCaliContainers(theScript, useStatement, progressDialog, UsedIDsFromFinal, usedCalibrationFromCustomEntities, ref counter);
            DeactivateUnusedPaperTypes(theScript, useStatement, progressDialog, UsedIDsFromFinal, usedPapersFromCustomEntities, ref counter);
            DeactivateUnusedPrinterTypes(theScript, useStatement, progressDialog, UsedIDsFromFinal, ref counter);
            // Called once all five deactivation passes have finished.
            progressDialog.Stop();
            return true;
        }

        /// <summary>
        /// Returns 0 when the query yields no DataSet or no table.
        /// </summary>
        private int GetFullCounter(Script theScript, string useStatement)
        {
            int counterFull = 0;

            // The outer SUM runs over one COUNT per table. For example, 3 workflows, 2 jobs and 5
            // rows in each of the other six tables give 35.
            string getCount = @"select sum(counter) from
                                        (select count(*) as counter from Workflow
                                        union all
                                        select count(*) from Job
                                        union all
                                        select count(*) from Frame
                                        union all
                                        select count(*) from SpotColorDetails
                                        union all
                                        select count(*) from StandardDetails
                                        union all
                                        select count(*) from PrinterCaliContainer
                                        union all
                                        select count(*) from PaperType
                                        union all
                                        select count(*) from PrinterType
                                        ) t";

            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + getCount);
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    // Reads the unnamed SUM column as "column1" and keeps the value from the last
                    // row; the query returns a single row.
                    counterFull = Int32.Parse(resultRow["column1"].ToString());
                }
            }

            return counterFull;
        }

        /// <summary>
        /// Collects calibration containers linked to standard details and spot color details whose
        /// Creator is not the fixed GUID. These containers are then treated as used.
        /// </summary>
        private List<Guid> GetCalibrationUsedInCustomEntities(Script theScript, string useStatement)
        {
            // Under SQL three-valued logic, rows with a NULL Creator fail the != test, so their
            // linked containers are not collected.
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement +
                "SELECT DISTINCT CaliContainer FROM StandardDetailsCaliContainers WHERE StandardDetail IN (SELECT ID FROM StandardDetails WHERE Creator != 'bd1a98c5-4df2-4a41-a79b-553fb8938b34')");

            List<Guid> FoundCalibrationFromStandardDetails = new List<Guid>();

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    FoundCalibrationFromStandardDetails.Add(new Guid(resultRow["CaliContainer"].ToString()));
                }
            }

            // Same lookup as above, but through the spot color detail link table.
            result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement +
                "SELECT DISTINCT CaliContainer FROM SpotColorDetailsCaliContainer WHERE SpotColorDetail IN (SELECT ID FROM SpotColorDetails WHERE Creator != 'bd1a98c5-4df2-4a41-a79b-553fb8938b34')");

            List<Guid> FoundCalibrationFromSpotColorDetails = new List<Guid>();

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    FoundCalibrationFromSpotColorDetails.Add(new Guid(resultRow["CaliContainer"].ToString()));
                }
            }

            // Union keeps one copy of any container linked from both kinds of detail.
            return FoundCalibrationFromStandardDetails.Union(FoundCalibrationFromSpotColorDetails).ToList();
        }

        /// <summary>
        /// Returns paper types bound to containers whose Creator differs from the fixed GUID,
        /// together with paper types bound to the containers passed in.
        /// </summary>
        private List<Guid> GetPapersUsedInCustomEntities(Script theScript, string useStatement, List<Guid> calibrationsUsedInCustomEntities)
        {
            // As with calibrations, containers with a NULL Creator are left out by the !=
            // comparison.
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement +
                "SELECT DISTINCT PaperType FROM PrinterCaliContainerBindings WHERE Container IN (SELECT ID FROM PrinterCaliContainer WHERE Creator != 'bd1a98c5-4df2-4a41-a79b-553fb8938b34')");

            List<Guid> FoundPapersInCalibration = new List<Guid>();

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    FoundPapersInCalibration.Add(new Guid(resultRow["PaperType"].ToString()));
                }
            }

            // If the calibration list is empty, this call adds an all-zero GUID to that same list,
            // which is the list later passed to DeactivateUnusedCaliContainers.
            string calibrationIDsString = GetCommaSeparatedStringFromList(calibrationsUsedInCustomEntities);
            string cmdSelectPaperTypes = $"SELECT DISTINCT PaperType FROM PrinterCaliContainerBindings WHERE Container IN ({calibrationIDsString})";

            result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + cmdSelectPaperTypes);

            List<Guid> FoundPapersInCustomCalibration = new List<Guid>();

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    FoundPapersInCustomCalibration.Add(new Guid(resultRow["PaperType"].ToString()));
                }
            }

            return FoundPapersInCalibration.Union(FoundPapersInCustomCalibration).ToList();
        }

        /// <summary>
        /// Returns the distinct non-empty GUIDs found anywhere in each workflow's XML, plus the
        /// SpotColorDetails IDs whose InputPath ends with a SpotDBSource file name in that XML.
        /// </summary>
        private List<Guid> GetUsedEntitiesFromWorkflows(Script theScript, string useStatement, IProgressConsumer progressDialog, Regex expr, List<string> spotSetsInputPathsCache, ref int counter)
        {
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT WorkflowXml FROM dbo.Workflow");
            List<Guid> listIDs = new List<Guid>();
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    string xml = resultRow["WorkflowXml"].ToString();

                    // Every GUID-shaped substring counts, whatever element or attribute holds it,
                    // so an ID of any entity type can land in this list.
                    foreach (Match match in expr.Matches(xml))
                    {
                        // The all-zero GUID is skipped, and List.Contains keeps the list free of
                        // duplicates.
                        var id = new Guid(match.Value);
                        if (id != Guid.Empty && !listIDs.Contains(id))
                        {
                            listIDs.Add(id);
                        }
                    }

                    // Appends into listIDs directly and records each resolved tag in the shared
                    // cache.
                    GetSpotColorDetailIDsByDBSource(theScript, useStatement, xml, listIDs, spotSetsInputPathsCache);

                    // Progress advances once per workflow row, matching the Workflow count in
                    // GetFullCounter.
                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }
            return listIDs;
        }

        /// <summary>
        /// Scans both XML columns of each job for GUIDs into one list, then resolves SpotDBSource
        /// tags. Progress advances once per job.
        /// </summary>
        private List<Guid> GetUsedEntitiesFromJobs(Script theScript, string useStatement, IProgressConsumer progressDialog, Regex expr, List<string> spotSetsInputPathsCache, ref int counter)
        {
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT ColorProcessXml, SpotDbXml FROM dbo.Job");
            List<Guid> listIDs = new List<Guid>();
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    string xml = resultRow["ColorProcessXml"].ToString();

                    foreach (Match match in expr.Matches(xml))
                    {
                        Guid id = new Guid(match.Value);
                        if (id != Guid.Empty && !listIDs.Contains(id))
                        {
                            listIDs.Add(id);
                        }
                    }

                    // xml is reused here, so the SpotDBSource lookup below sees only SpotDbXml,
                    // not ColorProcessXml.
                    xml = resultRow["SpotDbXml"].ToString();

                    foreach (Match match in expr.Matches(xml))
                    {
                        Guid id = new Guid(match.Value);
                        if (id != Guid.Empty && !listIDs.Contains(id))
                        {
                            listIDs.Add(id);
                        }
                    }

                    // A tag value already resolved from a workflow is skipped here because of the
                    // shared cache.
                    GetSpotColorDetailIDsByDBSource(theScript, useStatement, xml, listIDs, spotSetsInputPathsCache);

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }
            return listIDs;
        }

        /// <summary>
        /// Collects distinct non-empty GUIDs from every frame's image definition XML, advancing
        /// progress once per frame.
        /// </summary>
        private List<Guid> GetUsedEntitiesFromFrames(Script theScript, string useStatement, IProgressConsumer progressDialog, Regex expr, ref int counter)
        {
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT ImageDefXml FROM dbo.Frame");
            List<Guid> listIDs = new List<Guid>();
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    string xml = resultRow["ImageDefXml"].ToString();

                    foreach (Match match in expr.Matches(xml))
                    {
                        Guid id = new Guid(match.Value);
                        if (id != Guid.Empty && !listIDs.Contains(id))
                        {
                            listIDs.Add(id);
                        }
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }
            return listIDs;
        }

        /// <summary>
        /// A detail counts as used only when its own ID is in usedEntityIds and it is linked to a
        /// calibration container whose ID is also in usedEntityIds. Every other detail that
        /// IsCustomItem reports as not custom is deactivated.
        /// </summary>
        private void DeactivateUnusedSpotColorDetails(Script theScript, string useStatement, IProgressConsumer progressDialog, List<Guid> usedEntityIds,
            ref int counter)
        {
            // The IN list is built from all used IDs, not only calibration IDs; the link table
            // narrows it to containers.
            string commaSeparatedCaliIDs = GetCommaSeparatedStringFromList(usedEntityIds);
            string sqlCmdSelectConnectedCaliIDs = $"SELECT [SpotColorDetail] FROM dbo.SpotColorDetailsCaliContainer WHERE [CaliContainer] IN ({commaSeparatedCaliIDs})";
            DataSet resultDetailIDs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT [ID] FROM dbo.SpotColorDetails");
            DataSet resultCaliIDs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + sqlCmdSelectConnectedCaliIDs);


            List<Guid> allConnectedDetailIDs = new List<Guid>();

            if (resultCaliIDs != null && resultCaliIDs.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultCaliIDs.Tables[0].Rows)
                {
                    allConnectedDetailIDs.Add(new Guid(resultRow["SpotColorDetail"].ToString()));
                }
            }

            // Example: detail D linked to used container C is kept only if D itself was also found
            // in the scanned XML. If D was found but C was not, D is still marked unused.
            List<Guid> usedDetailsIDs = allConnectedDetailIDs.Intersect(usedEntityIds).ToList();

            List<Guid> unusedItemIDs = new List<Guid>();
            if (resultDetailIDs != null && resultDetailIDs.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultDetailIDs.Tables[0].Rows)
                {
                    var curGuid = new Guid(resultRow["ID"].ToString());
                    // One progress step per SpotColorDetails row, whether or not the row is
                    // checked for custom status.
                    if (!usedDetailsIDs.Contains(curGuid))
                    {
                        // Runs one extra query per candidate row; rows whose Creator is neither
                        // fixed GUID, or that have no row at all, are kept.
                        if (!IsCustomItem(theScript, curGuid, "dbo.SpotColorDetails", theScript))
                        {
                            unusedItemIDs.Add(curGuid);
                        }
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }


            // The reset must come before the 'Deactivated' update so that update has the final say
            // for unused rows. Rows with the s_quarorioCreator GUID go to 'NotDownloaded' first.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + $"UPDATE [SpotColorDetails] SET [ActivationStatus] = 'NotDownloaded' WHERE [Creator] = '{s_quarorioCreator}'");
            // Rows with a NULL or all-zero Creator become 'Activated'. IsCustomItem treats these
            // rows as custom, so the later update never deactivates them.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + "UPDATE [SpotColorDetails] SET [ActivationStatus] = 'Activated' WHERE [Creator] IS NULL OR [Creator] = '00000000-0000-0000-0000-000000000000'");

            //Disable unused items
            string commaSeparatedUnusedIDs = GetCommaSeparatedStringFromList(unusedItemIDs);
            // Rows created by either fixed GUID and found unused end as 'Deactivated'. Rows with
            // s_assemblyCreator that are still used keep whatever status they had.
            string cmdDeactivateUnusedDetails = $"UPDATE [SpotColorDetails] SET [ActivationStatus] = 'Deactivated' WHERE ID IN ({commaSeparatedUnusedIDs})";
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + cmdDeactivateUnusedDetails);
        }

        /// <summary>
        /// Unlike spot color details, a standard detail counts as used only if its own ID is in
        /// usedEntityIds; its calibration links are not checked.
        /// </summary>
        private void DeactivateUnusedStandardDetails(Script theScript, string useStatement, IProgressConsumer progressDialog, List<Guid> usedEntityIds,
            ref int counter)
        {
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT id FROM dbo.StandardDetails");
            List<Guid> unusedItemIDs = new List<Guid>();
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    var curGuid = new Guid(resultRow["ID"].ToString());
                    // One progress step per StandardDetails row follows, whether or not this check
                    // passes.
                    if (!usedEntityIds.Contains(curGuid))
                    {
                        if (!IsCustomItem(theScript, curGuid, "dbo.StandardDetails", theScript))
                        {
                            unusedItemIDs.Add(curGuid);
                        }
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }


            // The same three-step order as for spot color details applies: reset by creator, mark
            // null-creator rows 'Activated', then mark unused rows 'Deactivated'.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + $"UPDATE [StandardDetails] SET [ActivationStatus] = 'NotDownloaded' WHERE [Creator] = '{s_quarorioCreator}'");
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + "UPDATE [StandardDetails] SET [ActivationStatus] = 'Activated' WHERE [Creator] IS NULL OR [Creator] = '00000000-0000-0000-0000-000000000000'");

            //Disable unused items
            string commaSeparatedUnusedIDs = GetCommaSeparatedStringFromList(unusedItemIDs);
            string cmdDeactivateUnusedDetails = $"UPDATE [StandardDetails] SET [ActivationStatus] = 'Deactivated' WHERE ID IN ({commaSeparatedUnusedIDs})";
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + cmdDeactivateUnusedDetails);
        }

        /// <summary>
        /// A container is kept if it appears in the scanned XML or is linked from a standard or
        /// spot color detail with a different creator. Otherwise it is deactivated when
        /// IsCustomItem reports it as not custom.
        /// </summary>
        private void DeactivateUnusedCaliContainers(Script theScript, string useStatement, IProgressConsumer progressDialog, List<Guid> usedEntityIds,
            List<Guid> calibrationsUsedInCustomEntities, ref int counter)
        {
            DataSet resultContainerIDs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT id FROM dbo.PrinterCaliContainer");

            List<Guid> unusedItemIDs = new List<Guid>();

            if (resultContainerIDs != null && resultContainerIDs.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultContainerIDs.Tables[0].Rows)
                {
                    var curContainerGuid = new Guid(resultRow["ID"].ToString());
                    // calibrationsUsedInCustomEntities may also hold the all-zero GUID added when
                    // it was empty.
                    if (!usedEntityIds.Contains(curContainerGuid) && !calibrationsUsedInCustomEntities.Contains(curContainerGuid))
                    {
                        if (!IsCustomItem(theScript, curContainerGuid, "dbo.PrinterCaliContainer", theScript))
                        {
                            unusedItemIDs.Add(curContainerGuid);
                        }
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }
            // The status reset and marking follow the same creator-based order as the detail
            // tables.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + $"UPDATE [PrinterCaliContainer] SET [ActivationStatus] = 'NotDownloaded' WHERE [Creator] = '{s_quarorioCreator}'");
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + "UPDATE [PrinterCaliContainer] SET [ActivationStatus] = 'Activated' WHERE [Creator] IS NULL OR [Creator] = '00000000-0000-0000-0000-000000000000'");


            //Disable unused items
            string commaSeparatedUnusedIDs = GetCommaSeparatedStringFromList(unusedItemIDs);
            string cmdDeactivateUnusedCaliContainers = $"UPDATE [PrinterCaliContainer] SET [ActivationStatus] = 'Deactivated' WHERE ID IN ({commaSeparatedUnusedIDs})";
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + cmdDeactivateUnusedCaliContainers);
        }

        /// <summary>
        /// A paper type counts as used if it appears in the scanned XML, is bound to a
        /// custom-related calibration container, or is the type of a paper size assigned to any
        /// printer.
        /// </summary>
        private void DeactivateUnusedPaperTypes(Script theScript, string useStatement, IProgressConsumer progressDialog, List<Guid> usedEntityIds,
            List<Guid> papersUsedInCustomEntities, ref int counter)
        {
            // This printer loop does not advance progress; only PaperType rows do, matching
            // GetFullCounter.
            DataSet resultPaperSizes = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT paper FROM dbo.Printer");

            List<Guid> usedPaperGuids = new List<Guid>();
            if (resultPaperSizes != null && resultPaperSizes.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultPaperSizes.Tables[0].Rows)
                {
                    Guid paperID = new Guid(resultRow["paper"].ToString());
                    // Runs one query per printer row; each printer's paper ID is looked up in
                    // PaperSizeType to find its type.
                    string cmdSelectTypes = $"SELECT type FROM dbo.PaperSizeType WHERE id='{paperID}'";
                    DataSet resultPaperTypes = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + cmdSelectTypes);
                    if (resultPaperTypes != null && resultPaperTypes.Tables.Count > 0)
                    {
                        foreach (DataRow resultPaperRow in resultPaperTypes.Tables[0].Rows)
                        {
                            Guid paperTypeID = new Guid(resultPaperRow["type"].ToString());

                            if (!usedPaperGuids.Contains(paperTypeID))
                            {
                                usedPaperGuids.Add(paperTypeID);
                            }
                        }
                    }
                }
            }

            DataSet resultPapertypeIDs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT id FROM dbo.PaperType");
            List<Guid> unusedItemIDs = new List<Guid>();
            if (resultPapertypeIDs != null && resultPapertypeIDs.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultPapertypeIDs.Tables[0].Rows)
                {
                    var curPaperGuid = new Guid(resultRow["ID"].ToString());
                    // All three exclusion lists are checked before the per-row creator lookup, so
                    // used rows cost no extra query.
                    if (!usedEntityIds.Contains(curPaperGuid) && !papersUsedInCustomEntities.Contains(curPaperGuid) && !usedPaperGuids.Contains(curPaperGuid))
                    {
                        if (!IsCustomItem(theScript, curPaperGuid, "dbo.PaperType", theScript))
                        {
                            unusedItemIDs.Add(curPaperGuid);
                        }
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }

            // Unlike the other tables, every paper type is reset to 'NotDownloaded' regardless of
            // creator, and none is set to 'Activated'. Afterwards each row ends as either
            // 'NotDownloaded' or 'Deactivated'.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + "UPDATE [PaperType] SET [ActivationStatus] = 'NotDownloaded'");


            //Disable unused items
            string commaSeparatedUnusedIDs = GetCommaSeparatedStringFromList(unusedItemIDs);
            string cmdDeactivateUnusedPaperTypes = $"UPDATE [PaperType] SET [ActivationStatus] = 'Deactivated' WHERE ID IN ({commaSeparatedUnusedIDs})";
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + cmdDeactivateUnusedPaperTypes);
        }

        /// <summary>
        /// A printer type is unused when its ID is neither in the scanned XML nor the Type of any
        /// printer row. Unlike the other passes, no creator check applies here.
        /// </summary>
        private void DeactivateUnusedPrinterTypes(Script theScript, string useStatement, IProgressConsumer progressDialog, List<Guid> usedEntityIds,
            ref int counter)
        {
            DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT type FROM dbo.Printer");
            List<Guid> usedIDs = new List<Guid>();
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    var curGuid = new Guid(resultRow["Type"].ToString());
                    usedIDs.Add(curGuid);
                }
            }

            DataSet resultPrinterTypeIds = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + @"SELECT id FROM dbo.PrinterType");
            List<Guid> unusedItemIDs = new List<Guid>();
            if (resultPrinterTypeIds != null && resultPrinterTypeIds.Tables.Count > 0)
            {
                foreach (DataRow resultRow in resultPrinterTypeIds.Tables[0].Rows)
                {
                    var curGuid = new Guid(resultRow["ID"].ToString());
                    // Every PrinterType row passing both checks is deactivated, including rows
                    // with a NULL or custom Creator.
                    if (!usedEntityIds.Contains(curGuid) && !usedIDs.Contains(curGuid))
                    {
                        unusedItemIDs.Add(curGuid);
                    }

                    progressDialog.SetProgress(++counter);
                    progressDialog.SetStatus("Check {0}/{1}");
                }
            }

            // All printer types are reset to 'NotDownloaded' first, so the rows that are not
            // deactivated end with that status.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + "UPDATE [PrinterType] SET [ActivationStatus] = 'NotDownloaded'");
            
            //Disable unused items
            string commaSeparatedUnusedIDs = GetCommaSeparatedStringFromList(unusedItemIDs);
            string cmdDeactivateUnusedPrinterTypes = $"UPDATE [PrinterType] SET [ActivationStatus] = 'Deactivated' WHERE ID IN ({commaSeparatedUnusedIDs})";
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, useStatement + cmdDeactivateUnusedPrinterTypes);
        }

        /// <summary>
        /// Runs on a thread-pool thread and blocks there while the modal dialog is open.
        /// </summary>
        private void Execute(object status)
        {
            try
            {
                // Only the interactive ProgressDialog is queued, so the cast fails only if another
                // object is passed.
                ProgressDialog progressDialog = status as ProgressDialog;
                if (progressDialog != null)
                {
                    progressDialog.ShowDialog();
                }
            }
            catch (ObjectDisposedException)
            {
                // the form was closed
            }
        }
        
        /// <summary>
        /// Rows with either of these two Creator GUIDs are treated as not custom by IsCustomItem.
        /// </summary>
        private static readonly Guid s_quarorioCreator = new Guid("{bd1a98c5-4df2-4a41-a79b-553fb8938b34}");
        private static readonly Guid s_assemblyCreator = new Guid("{72a2e4f9-2802-4c2a-9940-4928a13c4240}");

        /// <summary>
        /// Returns false only if a row with this id has a Creator equal to one of the two fixed
        /// GUIDs. A missing row, a NULL Creator or any other GUID returns true, so the row is
        /// protected from deactivation.
        /// </summary>
        private static bool IsCustomItem(Script theScript, Guid id, string tableName, Script script)
        {
            bool customItem = true;


            // Rebuilds the same database prefix that Execute builds, once per call.
            string useStatement = $"use [{script.VariableManager.GetVariableValue("GMGVAR(GMGDBName)")?.Replace("]", "]]")}]\n";
            
            // tableName is inserted as is into the FROM clause; callers pass fixed
            // schema-qualified names.
            string cmdSelectCreator = $"SELECT creator FROM {tableName} WHERE id='{id}'";

            DataSet result = script.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + cmdSelectCreator);
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    // A NULL Creator maps to Guid.Empty, which matches neither fixed GUID and so
                    // leaves customItem true.
                    var creatorGuid = resultRow.IsNull("creator") ? Guid.Empty : new Guid(resultRow["creator"].ToString());
                    if (creatorGuid.Equals(s_quarorioCreator) || creatorGuid.Equals(s_assemblyCreator))
                    {
                        customItem = false;
                    }
                }
            }
            return customItem;
        }

        /// <summary>
        /// Returns the GUIDs as single-quoted SQL literals joined by commas. For example, two IDs
        /// give "'id1','id2'".
        /// </summary>
        private static string GetCommaSeparatedStringFromList(List<Guid> list)
        {
            // An empty list gets one all-zero GUID so the IN clause never reads "IN ()", which SQL
            // Server rejects. This adds the entry to the caller's own list.
            if (list.Count == 0)
            {
                list.Add(Guid.Empty);
            }
            string commaSeparatedIDString = string.Empty;
            // The last item gets no trailing comma; every earlier item is followed by one.
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    commaSeparatedIDString += $"'{list[i]}'";
                }
                else
                {
                    commaSeparatedIDString += $"'{list[i]}'"+",";
                }
            }

            return commaSeparatedIDString;
        }

        /// <summary>
        /// Resolves each SpotDBSource tag in the XML to SpotColorDetails IDs by file name and adds
        /// new ones to foundSpotColorDetailIDs. Each tag's full text goes into matchesCache so it
        /// is looked up only once per run.
        /// </summary>
        private static void GetSpotColorDetailIDsByDBSource(Script theScript, string useStatement, string xml, List<Guid> foundSpotColorDetailIDs, List<string> matchesCache)
        {
            Regex expr = new Regex(_spotDBSourcePattern);
            foreach (Match match in expr.Matches(xml))
            {
                // The cache key is the full tag text, so the same file name under a different path
                // is queried again.
                if (matchesCache.Contains(match.Value))
                {
                    continue;
                }

                string curMatch = match.Value;
                matchesCache.Add(curMatch);
                // Strips the opening and closing tags, leaving the inner value. For example,
                // "<SpotDBSource>C:\sets\a.xml</SpotDBSource>" becomes "C:\sets\a.xml".
                curMatch = curMatch.Remove(0, "<SpotDBSource>".Length);
                curMatch = curMatch.Remove(curMatch.Length - "</SpotDBSource>".Length);

                if (String.IsNullOrEmpty(curMatch))
                {
                    continue;
                }

                try
                {
                    // Only the file name is compared. "a.xml" matches any InputPath ending in
                    // "a.xml", and single quotes are doubled for the SQL literal.
                    string cmdSelectSpotColorDetailViaInputPath = $"SELECT id FROM dbo.SpotColorDetails WHERE [InputPath] LIKE '%{Path.GetFileName(curMatch).Replace("'", "''")}'";
                    DataSet result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, useStatement + cmdSelectSpotColorDetailViaInputPath);
                    if (result != null && result.Tables.Count > 0)
                    {
                        foreach (DataRow resultRow in result.Tables[0].Rows)
                        {
                            // Any exception in this block, whether from Path.GetFileName, the
                            // query or Guid parsing, is swallowed and the loop moves to the next
                            // tag.
                            var curGuid = new Guid(resultRow["ID"].ToString());
                            if (!foundSpotColorDetailIDs.Contains(curGuid))
                            {
                                foundSpotColorDetailIDs.Add(curGuid);
                            }
                        }
                    }
                }
                catch
                {
                    // file not found
                }
            }
        }
    }
}
