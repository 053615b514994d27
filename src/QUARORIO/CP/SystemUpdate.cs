/*
 * Brings stored data up to date when the database version differs from the version recorded at the
 * last startup. StartUpdate is the only public entry point. It reads both versions and runs the
 * version-gated repairs in Update. It then records the current version so the next start sees no
 * change. After that it activates entities and adjusts calibration target values. Last, it reloads
 * a fixed list of profile and spot color files from the update source folder. IsUpdated reports
 * whether Update ran its repairs. Any exception along the way is logged and ends the rest of the
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.CP.Labels;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using CPTools.Pools.Updates;
using QUARORIO.ColorManagement.Profile;

namespace QUARORIO.CP
{
    public class SystemUpdate
    {
        /// <summary>
        /// Outcome for one calibration: Nothing when the files are not eligible, ExchangeFile to
        /// replace the whole file, and ExchangeValues when only the target values were copied in
        /// place.
        /// </summary>
        private enum TargetValuesToDo
        {
            Nothing,
            ExchangeFile,
            ExchangeValues
        }

        /// <summary>
        /// Set only at the end of Update, so it stays false when there was no previous version or
        /// the versions are equal.
        /// </summary>
        private bool _doUpdateScenario;
        public bool IsUpdated
        {
            get { return _doUpdateScenario; }
        }

        private EntityUpdateSystem _entityUpdate;
        private ICPSystem _system;

        public SystemUpdate(ICPSystem system, EntityUpdateSystem entityUpdate)
        {
            _system = system;
            _entityUpdate = entityUpdate;
        }

        public void StartUpdate()
        {
            try
            {
                // A missing database version stops the whole startup update, including entity
                // activation and file loading.
                Version dbVer = _system.SystemDB.Entities.DbInfo.DbVersion;
                if (dbVer == null)
                    return;

                Version oldWfSyncVer = _system.SystemDB.Entities.DbInfo.DbWfSyncVersion;
                // With no recorded previous version, as on a first start, the version-gated
                // repairs are skipped.
                if (oldWfSyncVer != null)
                    Update(dbVer, oldWfSyncVer);
                // The current version is written before the remaining steps, so the next start
                // compares equal and Update does nothing again.
                _system.SystemPools.InfoTablePool.WriteInfo("VersionInfo", "DbVersionWfSync", dbVer.ToString());

                ActivateEntities();

                // Passing the same version twice makes both calibration branches fail, because no
                // version can be at most minor 6 and at least minor 7 at once. The result is a
                // no-op.
                if (oldWfSyncVer == null)
                    UpdateCalibrationTargetValues(dbVer, dbVer);
                else
                    UpdateCalibrationTargetValues(dbVer, oldWfSyncVer);

                // Check System Files
                List<string> fileList = CheckSystemFiles();

                // Check spot color files when Imposition Proofer is active
                if (_system.ProductInfo.IsImpositionProoferLicenseAvailable())
                {
                    // These paths are appended to the system file list, so both are reloaded in
                    // one call.
                    List<string> missingSpotColorFiles = CheckSpotColorFilesForImpositionProofer();
                    fileList.AddRange(missingSpotColorFiles);
                }

                //File Reset 
                FileLoadDirectFile directprofileLoad = new FileLoadDirectFile(_system.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder, _entityUpdate, false);
                // The same list of files is loaded on every start, whether or not the versions
                // changed.
                directprofileLoad.LoadFilesDirect(fileList, false, 1);
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }

        /// <summary>
        /// Runs ordered repairs keyed on the old major.minor version. Each gate is independent. For
        /// example, an old 5.5 runs paper cleanup, strip fixes, label filter conversion and the
        /// checksum update. An old 5.8 runs only the checksum update. An old 5.10 runs none of the
        /// gated steps.
        /// </summary>
        private void Update(Version newVersion, Version oldVersion)
        {
            if (newVersion == null && oldVersion == null)
                return;

            // System.Version overloads ==, so equal versions compare by value and skip all
            // repairs.
            if (oldVersion == newVersion)
                return;

            // The old version is stored under this key before any repair runs.
            _system.SystemPools.InfoTablePool.WriteInfo("VersionInfo", "NotifyUserAbout", oldVersion.ToString());

            Trace.WriteLine("OperationProgress" + Resources.OperationProgress_UpdateColorProof);
            _system.SystemPools.WorkflowPool.FixWorkflowsAfterUpdate();
            Trace.WriteLine("OperationProgress" + Resources.OperationProgress_UpdateColorProof);

            // This label conversion is decided by the converter from the defaults, not by the
            // version number.
            if (LabelTemplatesConverter551To552.IsConversionRequired(_system.SystemDefaults))
                ConvertLabels();

            if (oldVersion.Major == 5 && oldVersion.Minor < 6)
                RemoveUnusedAssemblyPapers();

            // This gate includes minor 6 itself, unlike the paper cleanup above it.
            if ((oldVersion.Major == 5 && oldVersion.Minor <= 6))
            {
                _system.SystemPools.StripPool.FixStrips(_system.Interop.HFTools);
                AddFilterLabelElementToLabelTemplates();
            }

            if (oldVersion.Major == 5 && oldVersion.Minor < 10)
                ChecksumUpdate();

            // Reached only when the versions differ, after every applicable repair has returned
            // without throwing.
            _doUpdateScenario = true;
        }

        /// <summary>
        /// Details without an MXN profile are skipped. Every other profile is re-parsed, has both
        /// checksum variants computed, and is written back as XML before the detail is saved.
        /// </summary>
        private void ChecksumUpdate()
        {
            // Fill MXN profile properties to calculate the checksum
            foreach (StandardDetail detail in _system.SystemPools.StdPool.GetDetail())
            {
                if (string.IsNullOrEmpty(detail.MXNProfile))
                    continue;
                MxnProperties mxnProperties = new MxnProperties(detail.MXNProfile);
                mxnProperties.GetChecksum(true);
                mxnProperties.GetChecksum(false);
                detail.MXNProfile = mxnProperties.GetXml();
                _system.SystemPools.StdPool.UpdateStandardDetail(detail, false);
            }
        }

        /// <summary>
        /// The two branches are exclusive. An old 5.6 moving to 5.9 matches only the first branch,
        /// so only the first list of calibration detail IDs is processed.
        /// </summary>
        private void UpdateCalibrationTargetValues(Version newVersion, Version oldVersion)
        {
            if ((oldVersion.Major == 5 && oldVersion.Minor <= 6) && (newVersion.Major == 5 && newVersion.Minor >= 7))
            {
                //Update cali targets for CC 5.6 and older - new calis for M-Sorb and KIDO
                PrinterCaliColection calis = _system.SystemPools.PrinterCalibrationPool.Get();
                // A missing calibration collection leaves the targets unchanged.
                if (calis != null)
                {
                    List<Guid> caliContainerDetails = new List<Guid>();
                    // KIDO 38.12.3.7.2(3) NEOGRAF      - Neograf Forte
                    caliContainerDetails.Add(new Guid("12e7dd4c-54c4-4cd4-8574-b6f6e9bc3c50"));
                    // KIDO 38.12.3.7.2(3) PrintMax     - Print Max
                    caliContainerDetails.Add(new Guid("3283887e-74f6-49ba-9e9a-b5d6c1c94f78"));
                    // KIDO 38.12.3.7.2(3) NEOPULSE     - Neopulse
                    caliContainerDetails.Add(new Guid("ee2c1a2e-48d1-42fe-b25a-1ba9d4c5f7e4"));
                    // KIDO 38.12.3.7.2(2) NEOGRAF      - Neograf Forte
                    caliContainerDetails.Add(new Guid("9897f555-b8dd-4789-9f55-472bae8aae31"));
                    // KIDO 38.12.3.7.2(2) PrintMax     - Print Max
                    caliContainerDetails.Add(new Guid("259ec041-b9df-43c9-9e5b-86e43f3cdc9c"));
                    // KIDO 38.12.3.7.2(2) NEOPULSE     - Neopulse
                    caliContainerDetails.Add(new Guid("5b23af9e-e91c-4237-bcde-28d30853f543"));

                    // Only printer calibrations whose container detail ID is in this list are
                    // examined.
                    ExchangeTargetValuesForCalibration(calis, caliContainerDetails);
                }
            }
            else if ((oldVersion.Major == 5 && oldVersion.Minor <= 8) && (newVersion.Major == 5 && newVersion.Minor >= 9))
            {
                //Update cali targets for CC 5.8 and older for CC 5.9
                PrinterCaliColection calis = _system.SystemPools.PrinterCalibrationPool.Get();
                if (calis != null)
                {
                    List<Guid> caliContainerDetails = new List<Guid>();
                    //NEOGRAF" KIDO 38.16.2.29.3(2)      - Neograf Forte
                    caliContainerDetails.Add(new Guid("29c7b6fe-103a-4020-b9b6-53f44314f817"));
                    //NEOGRAF" KIDO 38.16.2.29.3(3)      - Neograf Forte
                    caliContainerDetails.Add(new Guid("589824e5-6ba4-403a-8bde-0c71ed3d09ab"));
                    //NEOGRAF" KIDO 38.16.2.17.4(2)      - Neograf Forte
                    caliContainerDetails.Add(new Guid("56fb3d78-dfdc-4cb9-8c14-0b0d5bdfe438"));
                    //NEOPULSE" KIDO 38.16.2.17.4(3)     - Neopulse
                    caliContainerDetails.Add(new Guid("61578aa2-5a1d-4a59-aeb1-751099c95aab"));
                    //NEOPULSE" KIDO 38.16.2.29.6(3)     - Neopulse
                    caliContainerDetails.Add(new Guid("d4d9ce46-7357-4882-b3fe-de5b8b428a5b"));
                    //NEOPULSE" KIDO 38.16.2.29.6(2)     - Neopulse
                    caliContainerDetails.Add(new Guid("3d234bc2-ba3d-43aa-91b7-ebaac77ad78b"));
                    //NEOPULSE" KIDO 38.16.2.17.4(2)     - Neopulse
                    caliContainerDetails.Add(new Guid("0556e0cc-cfae-4c02-8992-d6f6317a09c7"));
                    //PrintMax KIDO 38.16.2.29.2(3)      - Print Max
                    caliContainerDetails.Add(new Guid("c2290a00-ecc2-4335-9cef-7fcd1aaedd5b"));
                    //PrintMax KIDO 38.16.2.17.2(3)      - Print Max
                    caliContainerDetails.Add(new Guid("01e75859-a308-4717-87df-ba078a109072"));
                    //PrintMax KIDO 38.16.2.29.2(2)      - Print Max
                    caliContainerDetails.Add(new Guid("04a05012-d9ad-4dc2-bb67-b6c4842a01d9"));
                    //PrintMax KIDO 38.16.2.17.2(2)      - Print Max
                    caliContainerDetails.Add(new Guid("e8889638-377d-4317-afeb-a1b09fdfb61b"));
                    //NEOGRAF" KIDO 38.16.2.17.4(2)      - Neograf Forte
                    caliContainerDetails.Add(new Guid("eef971d8-f787-4fbf-ab43-6a3e6b96cc64"));

                    ExchangeTargetValuesForCalibration(calis, caliContainerDetails);
                }
            }
        }

        /// <summary>
        /// For each matching printer calibration, the new path is the initial calibration of the
        /// container detail with the same ID. Nothing happens unless both paths are non-empty, both
        /// files exist and the paths differ. For .mxc files, targets are copied in place when the
        /// structure matches; otherwise the file is replaced. Mixed extensions, such as .mxc
        /// against .mx3, are left unchanged.
        /// </summary>
        private void ExchangeTargetValuesForCalibration(PrinterCaliColection calis, List<Guid> caliContainerDetails)
        {
            foreach (PrinterCali printerCali in calis)
            {
                if (caliContainerDetails.Contains(printerCali.CaliContainerDetail))
                {
                    TargetValuesToDo targetValuesToDo = TargetValuesToDo.Nothing;

                    //find updated calibration file
                    string oldCaliFilePath = printerCali.Calibration;
                    string newCaliFilePath = string.Empty;

                    CaliContainer container = _system.SystemPools.CaliContainers.GetCaliContainerDetail(printerCali.CaliContainerDetail);
                    // If the container is not found, newCaliFilePath stays empty and the existence
                    // check below skips this calibration.
                    if (container != null)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<Guid, CaliContainerDetail> keyValuePair in container.DetailList)
                        {
                            if (keyValuePair.Key == printerCali.CaliContainerDetail)
                            {
                                newCaliFilePath = keyValuePair.Value.InitialCalibration;
                                break;
                            }
                        }

                        //if both calibration files exist and differ, exchange target values
                        if (!string.IsNullOrEmpty(oldCaliFilePath) && !string.IsNullOrEmpty(newCaliFilePath) && File.Exists(oldCaliFilePath) && File.Exists(newCaliFilePath) && (oldCaliFilePath != newCaliFilePath))
                        {
                            // Extensions are lowercased, so ".MXC" and ".mxc" both take this path.
                            if (Path.GetExtension(oldCaliFilePath).ToLower() == ".mxc" && Path.GetExtension(newCaliFilePath).ToLower() == ".mxc")
                            {
                                //only target values can be changed, rest must be equal
                                targetValuesToDo = TargetValuesToDo.ExchangeFile;

                                ProfileSerializer oldSerializer = new ProfileSerializer();
                                ProfileSerializer newSerializer = new ProfileSerializer();

                                Profile oldProfile = oldSerializer.ReadProfile(oldCaliFilePath);
                                Profile newProfile = newSerializer.ReadProfile(newCaliFilePath);

                                if (oldProfile != null && newProfile != null)
                                {
                                    try
                                    {
                                        //grid fulcra count, indices and black fulcra count and indices are unimportant
                                        if ((oldProfile.Grid.AllFulcrums.Count() == newProfile.Grid.AllFulcrums.Count()) &&
                                            (oldProfile.CalBlack.AllFulcrums.Count() == newProfile.CalBlack.AllFulcrums.Count()))
                                        {
                                            targetValuesToDo = TargetValuesToDo.ExchangeValues;
                                            for (int i = 0; i < oldProfile.Grid.AllFulcrums.Count(); i++)
                                            {
                                                // Fulcrums are paired by position, so a differing
                                                // index at any position means the layouts differ.
                                                // The partly changed profile is then discarded in
                                                // favour of replacing the file.
                                                if (oldProfile.Grid.AllFulcrums[i].Index == newProfile.Grid.AllFulcrums[i].Index)
                                                    oldProfile.Grid.AllFulcrums[i].Target = newProfile.Grid.AllFulcrums[i].Target;
                                                else
                                                {
                                                    targetValuesToDo = TargetValuesToDo.ExchangeFile;
                                                    break;
                                                }
                                            }

                                            // The black curve is only processed when every grid
                                            // fulcrum matched.
                                            if (targetValuesToDo == TargetValuesToDo.ExchangeValues)
                                            {
                                                for (int i = 0; i < oldProfile.CalBlack.AllFulcrums.Count(); i++)
                                                {
                                                    if (oldProfile.CalBlack.AllFulcrums[i].Index == newProfile.CalBlack.AllFulcrums[i].Index)
                                                        oldProfile.CalBlack.AllFulcrums[i].Target = newProfile.CalBlack.AllFulcrums[i].Target;
                                                    else
                                                    {
                                                        targetValuesToDo = TargetValuesToDo.ExchangeFile;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (targetValuesToDo == TargetValuesToDo.ExchangeValues)
                                            {
                                                // The gamut values are taken from the new profile
                                                // together with the targets before the old file is
                                                // saved in place.
                                                oldProfile.GamutCMYB = newProfile.GamutCMYB;
                                                oldProfile.GamutCMYG = newProfile.GamutCMYG;
                                                oldProfile.GamutCMYO = newProfile.GamutCMYO;
                                                oldProfile.GamutCMYR = newProfile.GamutCMYR;

                                                //only target values have changed, save changes to file
                                                oldSerializer.SaveProfile(oldCaliFilePath, oldProfile);
                                            }
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        Logging.LogException(exc);
                                        // Any failure while comparing or saving falls back to a
                                        // full file exchange.
                                        targetValuesToDo = TargetValuesToDo.ExchangeFile;
                                    }
                                }
                                if (targetValuesToDo == TargetValuesToDo.ExchangeFile)
                                {
                                    //file must be exchanged
                                    ExchangeCalibrationFile(oldCaliFilePath, newCaliFilePath, printerCali);
                                }
                            }
                            else if ((Path.GetExtension(oldCaliFilePath).ToLower() == ".mx3" && Path.GetExtension(newCaliFilePath).ToLower() == ".mx3") ||
                                     (Path.GetExtension(oldCaliFilePath).ToLower() == ".mx3x" && Path.GetExtension(newCaliFilePath).ToLower() == ".mx3x"))
                            {
                                //try to update the target values of the mx3 file, otherwise exchange the file
                                if (!new PrinterProfileAccess().UpdateMx3TargetValuesForCalibration(oldCaliFilePath, newCaliFilePath))
                                {
                                    //file must be exchanged
                                    ExchangeCalibrationFile(oldCaliFilePath, newCaliFilePath, printerCali);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the old file with a copy of the new one at the old path. The calibration keeps
        /// pointing at the same path but is reset to the initial calibration date and marked
        /// outdated.
        /// </summary>
        private void ExchangeCalibrationFile(string oldTargets, string newTargets, PrinterCali cali)
        {
            // This repeats the caller's check, so a file is never deleted and then copied onto
            // itself.
            if (oldTargets != newTargets)
            {
                File.Delete(oldTargets);
                File.Copy(newTargets, oldTargets);

                //Make file writable    
                FileInfo info = new FileInfo(oldTargets);
                // File.Copy carries over the source file's attributes, so a read-only source would
                // otherwise give a read-only calibration file.
                info.IsReadOnly = false;

                cali.LastCalibrationDate = PrinterCali.InitialCalibrationDate;
                cali.CalibrationOutdated = true;
                // The changed date and outdated flag exist only in memory until they are written
                // back through the pool.
                _system.SystemPools.PrinterCalibrationPool.SetPrinterCali(cali);
            }
        }

        /// <summary>
        /// Calls ActivateNotDownloaded for printer type settings, paper types, calibration
        /// containers, standard details and spot color details. It runs on every start, after the
        /// version has been recorded.
        /// </summary>
        private void ActivateEntities()
        {
            Trace.WriteLine("OperationProgress" + Resources.OperationProgress_ActivateUpdates);

            _entityUpdate.Activation.ActivateNotDownloaded<PrinterTypeSettings>();
            _entityUpdate.Activation.ActivateNotDownloaded<PaperTypeClass>();
            _entityUpdate.Activation.ActivateNotDownloaded<CaliContainer>();
            _entityUpdate.Activation.ActivateNotDownloaded<StandardDetail>();

            _entityUpdate.Activation.ActivateNotDownloaded<SpotColorDetail>();
        }

        /// <summary>
        /// Converts labels of CC prior 5.5.2 for CC 5.5.2
        /// </summary>
        private void ConvertLabels()
        {
            // Templates are converted first, then labels in workflows, then labels in printers,
            // all against the same template store.
            LabelTemplatesConverter551To552.DoConversion(
                _system.SystemDB.Entities.LabelTemplates,
                _system.SystemDefaults);

            LabelTemplatesConverter551To552.DoWfsImageLabelConversion(
                _system.SystemPools.WorkflowPool,
                _system.SystemDB.Entities.LabelTemplates);

            LabelTemplatesConverter551To552.DoWfJobLabelConversion(
                _system.SystemPools.PrinterPool,
                _system.SystemDB.Entities.LabelTemplates);
        }

        /// <summary>
        /// Converts labels of CC version prior 5.7 for CC 5.7
        /// </summary>
        private void AddFilterLabelElementToLabelTemplates()
        {
            // The same three-stage order applies here, without the defaults argument.
            LabelTemplatesConverter56To57.DoConversion(
                _system.SystemDB.Entities.LabelTemplates);

            LabelTemplatesConverter56To57.DoWfsImageLabelConversion(
                _system.SystemPools.WorkflowPool,
                _system.SystemDB.Entities.LabelTemplates);

            LabelTemplatesConverter56To57.DoWfJobLabelConversion(
                _system.SystemPools.PrinterPool,
                _system.SystemDB.Entities.LabelTemplates);
        }

        /// <summary>
        /// Removes all unreferenced assembly papers.
        /// </summary>
        private void RemoveUnusedAssemblyPapers()
        {
            // Collects unused papers to deactivate and used native papers that only need a creator
            // ID. Both groups are saved in one UpdatePapers call.
            List<PaperTypeClass> unusedAssemblyPapers = new List<PaperTypeClass>();

            PaperTypeClass[] papers = _system.SystemPools.PaperPool.GetPaperTypesArray();
            // This list gathers media IDs from jobs, workflows and installed printers; a paper in
            // it counts as used.
            List<Guid> mediaUsedInJobs = _system.SystemDB.DBCommon.GetMediaUsedInJobs();
            mediaUsedInJobs.AddRange(_system.SystemDB.DBCommon.GetMediaUsedInWorkflows());
            mediaUsedInJobs.AddRange(_system.SystemPools.PrinterPool.GetAllPapersInInstalledPrinters());

            // Collect former assembly papers
            for (int i = 0; i < papers.Length; i++)
            {
                // A paper counts as unused only when no printer reports it in use and its ID is in
                // none of the collected lists.
                if (  _system.SystemPools.PrinterPool.InUsePaper(papers[i].ID).Count == 0
                    && mediaUsedInJobs.Contains(papers[i].ID) == false)
                {
                    unusedAssemblyPapers.Add(papers[i]);
                }
            }

            // update creator id for common used imposition proofer papers
            List<string> nativePapersNames = _system.SystemPools.PrinterTypePool.GetNativePapers(_system);
            foreach (PaperTypeClass paper in unusedAssemblyPapers)
            {
                // An unused native paper with an empty creator is first given the assembly creator
                // ID. The deactivation loop below then picks it up.
                if (nativePapersNames.Contains(paper.Name) 
                    && paper.Creator == Guid.Empty)
                {
                    paper.Creator = PaperTypeClass.AssemblyCreatorID;
                }
            }

            List<PaperTypeClass> updatedImpositionProoferPapers = new List<PaperTypeClass>();
            // Except works on the same array instances, so this walks exactly the papers still in
            // use.
            foreach (PaperTypeClass paper in papers.Except(unusedAssemblyPapers).ToList())
            {
                if (nativePapersNames.Contains(paper.Name) == true 
                    && paper.Creator == Guid.Empty)
                {
                    paper.Creator = PaperTypeClass.AssemblyCreatorID;
                    updatedImpositionProoferPapers.Add(paper);
                }
            }

            // When nothing was found or changed, the pool is not written at all.
            if (unusedAssemblyPapers.Count == 0 && updatedImpositionProoferPapers.Count == 0)
            {
                // No unreferenced assembly papers
                return;
            }

            // deactivate unreferenced assembly papers
            foreach (PaperTypeClass paper in unusedAssemblyPapers)
            {
                // Only papers created by the system or the assembly creator are deactivated.
                // Unused papers from other creators are still passed to UpdatePapers unchanged.
                if (paper.Creator.Equals(PaperTypeClass.QuarorioCreatorID) ||
                    paper.Creator.Equals(PaperTypeClass.AssemblyCreatorID))
                {
                    paper.ActivationStatus = ActivationStatus.notActiveAssemblyPaper;
                }
            }

            //update imposition proofer papers to get the right creator id
            if (updatedImpositionProoferPapers.Count > 0)
                unusedAssemblyPapers.AddRange(updatedImpositionProoferPapers);

            // One call saves the deactivated unused papers and the used papers whose creator ID
            // was set.
            _system.SystemPools.PaperPool.UpdatePapers(unusedAssemblyPapers);
        }

        /// <summary>
        /// Returns four relative paths to the default RGB, CMYK, gray and LAB ICC profiles. It does
        /// not test whether the files exist; StartUpdate hands them to the direct file load.
        /// </summary>
        private List<string> CheckSystemFiles()
        {
            List<string> fileList = new List<string>
            {
                @"Profiles_ICC\" + "Default RGB" + ".icm",
                @"Profiles_ICC\" + "Default CMYK" + ".icm",
                @"Profiles_ICC\" + "Default Gray" + ".icm",
                @"Profiles_ICC\" + "Default LAB" + ".icm",
            };

            return fileList;
        }

        private List<string> CheckSpotColorFilesForImpositionProofer()
        {
            // Returns twenty spot color library paths from the imposition proofer constants. As
            // with the system files, existence is not tested here.
            List<string> colorPaths = new List<string>
            {
                ImpositionProoferConstants.SPOT_COLOR_PATH_HKS_N,
                ImpositionProoferConstants.SPOT_COLOR_PATH_HKS_K,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Pastels_Neons_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_PLUS_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_PLUS_336New_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_DIC19thEdition,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_GoeBridge_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_PREMIUM_METALLICS_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_PLUS_336New_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Pastel_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Metallic_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Pastels_Neons_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_GOE_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Solid_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_GOE_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_DIC,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Pastel_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_PLUS_uncoated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Solid_coated,
                ImpositionProoferConstants.SPOT_COLOR_PATH_Pantone_Solid_matte
            };

            return colorPaths;
        }
    }
}
