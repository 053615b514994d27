/*
 * Deletes every database record tied to two printer types, whose GUIDs are held in _oki9500Id and
 * _oki96X0Id, through an Entity Framework context opened on the setup's SQL CE database. Execute
 * runs three passes in a fixed order. First go the jobs of matching printers and their dependent
 * rows. Then the calibration containers, papers and calibrations linked to those types or printers
 * are removed, and last the printers, their statuses and the type rows. Each pass re-reads the
 * matching printers and commits with its own SaveChanges, so if a later pass fails, earlier
 * deletions stay committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DbSetup.EFModel;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    class RemoveOutdatedOkiPrinters_EF : ISriptMethodExecution
    {
        /// <summary>
        /// These type IDs are matched against Printer.Type, the PrinterType columns of bindings,
        /// papers and model statuses, and PrinterType.ID.
        /// </summary>
        private readonly Guid _oki9500Id = new Guid("46490510-8D86-49EF-AD99-D2D4D22F4F12");
        private readonly Guid _oki96X0Id = new Guid("C876DAAD-C12C-4900-8B36-BF25C83841D2");

        public bool Execute(Script theScript, SetupStatus status)
        {
            // A null accessor, or one not implementing IEFConfiguration, stops the script before
            // anything is deleted.
            var accessor = theScript.SetupSettings.ScriptEngineAccessor as IEFConfiguration;
            if (accessor == null)
                throw new InvalidOperationException("ScriptEngineAccessor does not implement IEFConfiguration");

            using (var db = new ColorProofDBEntities(accessor.GetSqlCeConnectionStringForEntityFramework(
                theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
                theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"),
                theScript.AccountName)))
            {
                // Jobs and calibrations reference printers, so both are removed before
                // DeletePrinters deletes the printers and type rows.
                DeleteAllJobs(db);
                DeletePrinterTypeCaliRelated(db);
                DeletePrinters(db);
            }

            // Also returns true when no matching printers exist and every pass deletes nothing.
            return true;
        }

        private void DeleteAllJobs(ColorProofDBEntities db)
        {
            var okiPrinterInstances = GetOkiPrinterInstances(db);
            var okiPrinterIds = okiPrinterInstances.Select(x => x.ID).ToList();
            // EF translates Contains on the in-memory ID list into an IN filter; with no matching
            // printers the list is empty and no rows match.
            var jobs = db.Job.Where(j => okiPrinterIds.Contains(j.Printer)).ToList();
            var jobIds = jobs.Select(x => x.ID).ToList();
            db.JobProtocol.Where(x => jobIds.Contains(x.Job)).ToList().ForEach(x => db.JobProtocol.Remove(x));
            // Frames are kept as a list because their IDs select measure results, file images and
            // evaluations before the frames themselves are removed.
            var frame = db.Frame.Where(x => jobIds.Contains(x.JobID)).ToList();
            var frameIds = frame.Select(y => y.ID).ToList();
            db.MeasureResult.Where(x => frameIds.Contains(x.FrameID)).ToList().ForEach(x => db.MeasureResult.Remove(x));
            db.FileImage.Where(x => frameIds.Contains(x.Image)).ToList().ForEach(x => db.FileImage.Remove(x));
            frame.ForEach(x => db.Frame.Remove(x));
            db.JobState.Where(x => jobIds.Contains(x.Job)).ToList().ForEach(x => db.JobState.Remove(x));
            db.SideJob.Where(x => jobIds.Contains(x.MainJobID)).ToList().ForEach(x => db.SideJob.Remove(x));
            db.JobAccounting.Where(x => jobIds.Contains(x.JobID)).ToList().ForEach(x => db.JobAccounting.Remove(x));
            // The null check runs before the cast, so evaluations without a frame are skipped.
            db.ProofControlEvaluation.Where(x => x.FrameID != null && frameIds.Contains((Guid)x.FrameID)).ToList().ForEach(x => db.ProofControlEvaluation.Remove(x));
            // Remove only marks entities; the SaveChanges below sends this pass's deletions
            // together.
            jobs.ForEach(x => db.Job.Remove(x));

            db.SaveChanges();
        }

        private void DeletePrinterTypeCaliRelated(ColorProofDBEntities db)
        {
            var okiPrinterInstances = GetOkiPrinterInstances(db);
            var okiPrinterIds = okiPrinterInstances.Select(x => x.ID).ToList();

            var printerCalis = db.PrinterCali.Where(x => okiPrinterIds.Contains(x.Printer)).ToList();

            // Containers, their details and their spot color and standard link rows are all
            // reached through navigation properties of these bindings, not by separate queries.
            var printerCaliContainerBindings = db.PrinterCaliContainerBindings
                .Where(x => x.PrinterType == _oki9500Id || x.PrinterType == _oki96X0Id).ToList();
            var printerCaliContainers = printerCaliContainerBindings.Select(x => x.PrinterCaliContainer).ToList();
            var printerCaliContainerDetails = printerCaliContainers.Select(x => x.PrinterCaliContainerDetails).ToList();

            var stdDetainsCaliContainers = printerCaliContainers.Select(x => x.StandardDetailsCaliContainers).ToList();
            stdDetainsCaliContainers.Select(x => x.Select(y => y.StandardDetails).Select(y => y.Standard1)).ToList();

            var spotColorDetailsCaliContainer = printerCaliContainers.Select(x => x.SpotColorDetailsCaliContainer).ToList();
            var spotColorDetails = spotColorDetailsCaliContainer.Select(x => x.Select(y => y.SpotColorDetails).ToList()).ToList();

            spotColorDetailsCaliContainer.ForEach(x => {
                // This loop runs over a copy because removing an entity can change the navigation
                // collection being enumerated.
                foreach (var spotContainer in x.ToList())
                {
                    db.SpotColorDetailsCaliContainer.Remove(spotContainer);
                }
            });

            spotColorDetails.ForEach(x => {
                foreach (var spotDetail in x.ToList())
                {
                    db.SpotColorDetails.Remove(spotDetail);
                }
            });

            stdDetainsCaliContainers.ForEach(x => {
                foreach (var stdContainer in x.ToList())
                {
                    // A standard link row may lack StandardDetails; then only the link row is
                    // removed.
                    if (stdContainer.StandardDetails != null)
                    {
                        db.StandardDetails.Remove(stdContainer.StandardDetails);
                    }

                    db.StandardDetailsCaliContainers.Remove(stdContainer);
                }
            });

            printerCaliContainerBindings.ForEach(x => db.PrinterCaliContainerBindings.Remove(x));

            printerCaliContainerDetails.ForEach(x =>
            {
                foreach (var detail in x.ToList())
                {
                    db.PrinterCaliContainerDetails.Remove(detail);
                }
            });

            printerCaliContainers.ForEach(x => db.PrinterCaliContainer.Remove(x));

            // Paper rows are matched by type ID directly, independent of printer instances.
            db.PrinterTypePaper.Where(x => x.PrinterType == _oki9500Id || x.PrinterType == _oki96X0Id).ToList().ForEach(x => db.PrinterTypePaper.Remove(x));
            printerCalis.ForEach(x => db.PrinterCali.Remove(x));

            db.SaveChanges();
        }

        private void DeletePrinters(ColorProofDBEntities db)
        {
            // The printers survived the earlier passes, so this returns the same printers those
            // passes used.
            var printerInstances = GetOkiPrinterInstances(db).ToList();

            printerInstances.Select(x => x.PrintStatus).ToList().ForEach(
                    x => {
                        foreach (var printStatus in x.ToList())
                        {
                            db.PrintStatus.Remove(printStatus);
                        }
                    });

            printerInstances.ForEach(x => db.Printer.Remove(x));
            // Model status and type rows are keyed by type ID, so they are removed even when no
            // printer of that type exists.
            db.PrinterModelStatus.Where(x => x.PrinterType == _oki9500Id || x.PrinterType == _oki96X0Id).ToList().ForEach(x => db.PrinterModelStatus.Remove(x));
            db.PrinterType.Where(x => x.ID == _oki9500Id || x.ID == _oki96X0Id).ToList().ForEach(x => db.PrinterType.Remove(x));

            db.SaveChanges();
        }

        private List<T> ExectureQuery<T>(IEnumerable<T> input)
        {
            return input.ToList();
        }        

        private IEnumerable<Printer> GetOkiPrinterInstances(ColorProofDBEntities db)
        {
            // ToList runs the query at once, so each caller gets a fresh list from the database.
            return db.Printer.Where(x => x.Type == _oki9500Id || x.Type == _oki96X0Id).ToList();
        }
    }
}
