/*
 * Imports an MX3, MX4 or MXC calibration profile for one printer calibration entry and makes it
 * that entry's current calibration. Instances are built only through Create, which stores the
 * system object that every later step uses for pools, interop and loggers. Validation runs through
 * the private IsCaliProfileValid, which reads the profile header via interop and then parses the
 * file with the matching MX reader. The public print-mode and compatibility checks build on that
 * validation. The interface import checks the file against the entry's current calibration, copies
 * it under a printer-specific name, updates and saves the entry, then writes statistics and
 * optionally mails them.
 */
namespace QUARORIO.DeviceCalibration
{
    #region Public Classes

        internal class CalibrationImport : ICalibrationImport
        {
                #region Members
                /// <summary>
                /// Assigned only in Create right after construction; all pool, interop and logging
                /// access below goes through it.
                /// </summary>
                QUARORIO.CPTypes.System.ICPSystem _cpSystem = null;
                #endregion Members

                #region constructor/destructor
        		/// <summary>
        		/// Private, so Create is the only way to get an instance, and Create is what
        		/// assigns the system object.
        		/// </summary>
        		CalibrationImport()
        		{
        		}
            #endregion constructor/destructor

                #region Public
            /// <summary>
            /// Returns the interface type, so callers holding the result see only
            /// ICalibrationImport members unless they cast.
            /// </summary>
            static public ICalibrationImport Create(QUARORIO.CPTypes.System.ICPSystem cpSystem)
            {
                var db = new QUARORIO.DeviceCalibration.CalibrationImport();
                db._cpSystem = cpSystem;

                return db;
            }

            /// <summary>
            /// Validates in two stages: the interop header check, then a full parse with the reader
            /// that matches the extension flag. profileParams is cleared first, so an empty path
            /// leaves it null; after a header failure it may still hold the rejected parameters,
            /// and every caller checks the result before touching them.
            /// </summary>
            private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IsCaliProfileValid(/*in*/string profileStr,
                                                                        out QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams profileParams)
            {
                profileParams = null;

                // A null or empty path fails before any interop call; an empty reference
                // calibration name from the import path is rejected here too.
                if(string.IsNullOrEmpty(profileStr))
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("profile not found");
                }

                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.InputParams inputParams = new QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.InputParams()
                {
                    FilePathName = profileStr,
                };

                // The returned parameters carry the validity, profile type and MX extension
                // details that all later checks read.
                profileParams = _cpSystem.Interop.HFTools.ProfileAccess.GetProfileParams(inputParams);

                // Must be a valid ICC profile
                // MX or MXC file
                if(null == profileParams ||
                    !profileParams.IsValid ||
                    QUARORIO.CPTypes.ColorProcessing.ProfileType.InputProfile != profileParams.TypeOfProfile ||
                    null == profileParams.MxInfo ||
                    !profileParams.MxInfo.IsValidCali)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("Calibration profile is not valid");
                }

                // calc MX Measurements
                QUARORIO.Shared.Measurement.IProfile caliProfile = null;
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = null;
                // The flags are tested in the order MX3, MX4, MXC and only the first one set is
                // used; if none is set, result stays null and is returned as it is. The parsed
                // caliProfile is discarded, so the parse only proves the file can be read as
                // measurements, and the reader's result is what the caller gets.
                if(profileParams.MxInfo.IsMx3Ext)
                {
                    result = QUARORIO.MeasureStep.MXBase<QUARORIO.MeasureStep.MX3>.Create(profileStr,
                                                                                string.Empty,
                                                                                new QUARORIO.Dialogs.CaliWizard.QuarorioCustomCondition(),
                                                                                out caliProfile);
                }
                else if(profileParams.MxInfo.IsMx4Ext)
                {
                    result = QUARORIO.MeasureStep.MXBase<QUARORIO.MeasureStep.MX4>.Create(profileStr,
                                                                                string.Empty,
                                                                                new QUARORIO.Dialogs.CaliWizard.QuarorioCustomCondition(),
                                                                                out caliProfile);
                }
                else if(profileParams.MxInfo.IsMxCExt)
                {
                    result = QUARORIO.MeasureStep.MXC.Create(profileStr,
                                                        new QUARORIO.Dialogs.CaliWizard.QuarorioCustomCondition(),
                                                        out caliProfile);
                }
                return result;
            }
            /// <summary>
            /// For callers that need only pass or fail; the interop parameters are dropped.
            /// </summary>
            public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IsCaliProfileValid(/*in*/string profile)
            {
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams outParams = null;
                return IsCaliProfileValid(profile, out outParams);
            }
            /// <summary>
            /// Adds two print-mode checks to basic validity: the file's extension must suit the
            /// calibration type the print mode requires, and for MXC the chosen ink color domain
            /// must fit the profile's output color space.
            /// </summary>
            public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IsCaliProfileValidForPrintMode(/*in*/string profile,
                                                                                    /*in*/QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset pmConfig)
            {
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams profilesDir = null;
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = IsCaliProfileValid(profile, out profilesDir);
                if(!result.Succeeded)
                {
                    return result;
                }

                QUARORIO.CP.Printer.CaliType caliType = pmConfig.GetRequiredCalibrationType();
                // Required pairings: MX3 with Cali0_9, MX4 with Cali1_10, MXC with ctMXC. For
                // example, an MX4 file under a print mode that requires Cali0_9 fails here.
                if((profilesDir.MxInfo.IsMx3Ext && QUARORIO.CP.Printer.CaliType.Cali0_9 != caliType) ||
                    (profilesDir.MxInfo.IsMx4Ext && QUARORIO.CP.Printer.CaliType.Cali1_10 != caliType) ||
                    (profilesDir.MxInfo.IsMxCExt && QUARORIO.CP.Printer.CaliType.ctMXC != caliType))
                {
                    // A mismatch gives a generic invalid-data error that does not say which
                    // pairing failed.
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.IO.InvalidDataException());
                }

                // Check current InkColorDomain against the profile's color space
                if(profilesDir.MxInfo.IsMxCExt)
                {
                    // The fit is checked in both directions, domain to profile and profile to
                    // domain, and failing either gives the same invalid-data error.
                    if(!pmConfig.CurrentChoosenInkColorDomain.FitProfileInkColorDomain(profilesDir.MxInfo.MxcOutColorSpace))
                    {
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.IO.InvalidDataException());
                    }
                    if(!pmConfig.CurrentChoosenInkColorDomain.FitInkColorDomainProfile(profilesDir.MxInfo.MxcOutColorSpace))
                    {
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.IO.InvalidDataException());
                    }
                }
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }
            // checks <profile> to <refProfile> if same ext (and ColorspaceId for mxc)
            public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IsProfileCompatible(/*in*/string profile, /*in*/string refProfile)
            {
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams profileParams = null;
                // Both files get the full validity check first, so an empty or unreadable
                // reference path fails here before any comparison.
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = IsCaliProfileValid(profile, out profileParams);
                if(!result.Succeeded)
                {
                    return result;
                }

                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams refProfileParams = null;
                result = IsCaliProfileValid(refProfile, out refProfileParams);
                if(!result.Succeeded)
                {
                    return result;
                }

                // extension equal
                if(profileParams.MxInfo.Extension != refProfileParams.MxInfo.Extension)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("internal message: type is not identical");
                }

                // For MXC the extension alone is not enough and the output color space must match
                // too, so two MXC files with different output spaces are rejected. MX3 and MX4
                // files need only equal extensions.
                if(profileParams.MxInfo.IsMxCExt && 
                    profileParams.MxInfo.MxcOutColorSpace != refProfileParams.MxInfo.MxcOutColorSpace)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("internal message: type is not identical");
                }

                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();          
            }

            /// <summary>
            /// Copies the file into the same directory under a name built from the printer name and
            /// the calibration name, and returns the new full path. Double quotes are removed from
            /// the printer name and underscores become spaces, so "Line_A" becomes Line A.
            /// </summary>
            public string CopyCaliFile(/*in*/string calibrationForImportFileName, /*in*/QUARORIO.CP.Printer.PrinterBase printer)
            {
                string printerName = printer.PrinterName.Replace("\"", "").Replace("_", " ");
                string extension = System.IO.Path.GetExtension(calibrationForImportFileName);
                string caliName = System.IO.Path.GetFileNameWithoutExtension(calibrationForImportFileName);

                // Removing the {0}_{1} placeholder text from the localized prefix resource leaves
                // its fixed text. A name that starts with that text is treated as already prefixed
                // and is stripped back, so importing again does not stack prefixes.
                string caliCustomPrefix = QUARORIO.Localized.Resources.Properties.Resources.Custom_Cali_Prefix.Replace("{0}_{1}", "");
                if(caliName.StartsWith(caliCustomPrefix))
                {
                    caliName = caliName.Replace(caliCustomPrefix, "");
                    // Everything up to and including the first underscore is dropped, so a
                    // remainder "Line A_base" becomes "base". With no underscore IndexOf gives -1,
                    // so Remove(0, 0) leaves the name unchanged.
                    caliName = caliName.Remove(0, caliName.IndexOf('_') + 1);
                }

                string caliPrefix = QUARORIO.Localized.Resources.Properties.Resources.Custom_Cali_PrefixFormat(printerName, caliName);

                string newFileName = string.Format("{0}\\{1}{2}", System.IO.Path.GetDirectoryName(calibrationForImportFileName), caliPrefix, extension);
                int index = 1;
                // The plain name is tried first, then _1, _2 and so on until a name is free. For
                // example, with prefix.mx4 and prefix_1.mx4 present, the copy goes to
                // prefix_2.mx4.
                while(System.IO.File.Exists(newFileName))
                {
                    newFileName = string.Format("{0}\\{1}_{2}{3}", System.IO.Path.GetDirectoryName(calibrationForImportFileName), caliPrefix, index++, extension);
                }
                // Overwrite is allowed, but the loop above has already picked an unused name.
                System.IO.File.Copy(calibrationForImportFileName, newFileName, true);
                System.IO.FileInfo f = new System.IO.FileInfo(newFileName);
                // The read-only flag is cleared on the copy, so a read-only source does not leave
                // a copy that later updates cannot write to.
                f.IsReadOnly = false;

                return newFileName;
            }
            #endregion Publics

                #region ICalibrationImport implementation

            /// <summary>
            /// Any exception from the worker becomes a failed result, and any failure is logged in
            /// detail but returned to the caller as a single localized import-failed message. The
            /// call resolves to the private method with the same signature, because an explicit
            /// interface member cannot be reached by its plain name.
            /// </summary>
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult ICalibrationImport.
                                        CalibrationImportFromNewFile(/*in*/System.Guid printerId,
                                                                    /*in*/System.Guid caliSet,
                                                                    /*in*/System.Guid printerCali,
                                                                    /*in*/string calibrationForImportFileName)
            {
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = null;
                try
                {
                    result = this.CalibrationImportFromNewFile(printerId,
                                                                caliSet,
                                                                printerCali,
                                                                calibrationForImportFileName);
                }
                catch(System.Exception ex)
                {
                    result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(ex);
                }
                if(!result.Succeeded)
                {
                    global::BasicTools.Logging.Logging.Log(result);
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_CalibrationImportFailed);
                }
                return result;
            }

            /// <summary>
            /// Returns at the first failed step. The file copy and the changes to the entry happen
            /// only after every check has passed.
            /// </summary>
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CalibrationImportFromNewFile(/*in*/System.Guid printerId,
                                                                          /*in*/System.Guid caliSet,
                                                                          /*in*/System.Guid printerCali,
                                                                          /*in*/string calibrationForImportFileName)
            {
                // caliSet is not checked and may be empty; it only feeds the collection lookup and
                // the set name in the statistics.
                if(System.Guid.Empty == printerId ||
                    System.Guid.Empty == printerCali)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.ArgumentException());
                }

                QUARORIO.CP.Printer.PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
                if(null == printer)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException());
                }

                QUARORIO.CP.Printer.PrinterCaliColection pcs;
                // Gets the printer's calibration collection for the given set. A succeeded lookup
                // that yields a null collection is still treated as a failure below.
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliByCaliDetailAndPrinter(
                                                                                                            caliSet,
                                                                                                            printer.PrinterID,
                                                                                                            out pcs);
                if(!result.Succeeded)
                {
                    return result;
                }

                if(null == pcs)
                {
                    return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException());
                }

                string refCaliName = string.Empty;
                // If no entry has the requested ID, refCaliName stays empty and the compatibility
                // check fails with the not-found error, so selectedPrinterCali is non-null from
                // that check on.
                QUARORIO.CP.Printer.PrinterCali selectedPrinterCali = pcs.Find(c => c.ID == printerCali);
                if(null != selectedPrinterCali)
                {
                    refCaliName = selectedPrinterCali.Calibration;
                }

                // The imported file must share the extension, and for MXC the output color space,
                // of the entry's current calibration file.
                result = this.IsProfileCompatible(calibrationForImportFileName, refCaliName);
                if(!result.Succeeded)
                {
                    return result;
                }

                // Delta values are reset only when the entry belongs to a calibration container.
                // The container's rules are used, with default rules from the factory when the
                // container has none.
                if(System.Guid.Empty != selectedPrinterCali.CaliContainerDetail)
                {
                    QUARORIO.CP.CaliContainers.CaliContainer cc = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(selectedPrinterCali.CaliContainerDetail);
                    QUARORIO.DeviceCalibration.ICalibrationRules rules = cc.GetCalibrationRules();
                    if(null == rules)
                    {
                        QUARORIO.DeviceCalibration.ICalibrationRules r = QUARORIO.DeviceCalibration.CalibrationRulesFactory.CreateEx();
                        if(null == r)
                        {
                            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException());
                        }
                        // Measured and target values are both set to the rule limits, so measured
                        // equals target for every delta.
                        selectedPrinterCali.DeltaEAverageMeasured = r.AverageDeltaE;
                        selectedPrinterCali.DeltaEAverageTarget = r.AverageDeltaE;
                        selectedPrinterCali.DeltaEPeakMeasured = r.MaxDeltaE;
                        selectedPrinterCali.DeltaEPeakTarget = r.MaxDeltaE;
                        selectedPrinterCali.DeltaLAverageMeasured = r.AverageDeltaL;
                        selectedPrinterCali.DeltaLAverageTarget = r.AverageDeltaL;
                        selectedPrinterCali.DeltaLPeakMeasured = r.MaxDeltaL;
                        selectedPrinterCali.DeltaLPeakTarget = r.MaxDeltaL;
                    }
                    else
                    {
                        selectedPrinterCali.DeltaEAverageMeasured = rules.AverageDeltaE;
                        selectedPrinterCali.DeltaEAverageTarget = rules.AverageDeltaE;
                        selectedPrinterCali.DeltaEPeakMeasured = rules.MaxDeltaE;
                        selectedPrinterCali.DeltaEPeakTarget = rules.MaxDeltaE;
                        selectedPrinterCali.DeltaLAverageMeasured = rules.AverageDeltaL;
                        selectedPrinterCali.DeltaLAverageTarget = rules.AverageDeltaL;
                        selectedPrinterCali.DeltaLPeakMeasured = rules.MaxDeltaL;
                        selectedPrinterCali.DeltaLPeakTarget = rules.MaxDeltaL;
                    }
                }

                // The entry now points at the copied file rather than the import source, is marked
                // current, and its results index is reset to zero.
                selectedPrinterCali.Calibration = this.CopyCaliFile(calibrationForImportFileName, printer);
                selectedPrinterCali.CalibrationOutdated = false;
                selectedPrinterCali.LastCalibrationDate = System.DateTime.Now;
                selectedPrinterCali.LastResultsIndex = 0;

                // Saves the entry. On failure the copied file stays on disk and no statistics are
                // written.
                result = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(selectedPrinterCali);
                if(!result.Succeeded)
                {
                    return result;
                }

                // write calibration statistics log
                string printerType = printer.PrinterTypeName;
                string printerName = printer.PrinterName;
                string mediaType = printer.Media.GetPaperTypeName();
                // An empty set ID gives an empty set name without a container lookup.
                string setname = (System.Guid.Empty == caliSet) ? string.Empty : _cpSystem.SystemPools.CaliContainers.Get(caliSet).Name;
                string caliStatus = string.Empty;
                // An import brings no measurement, so the statistics record zeros and an empty
                // status under the RestoreCali label.
                double DeltaEAverageMeasured = 0;
                double DeltaEPeakMeasured = 0;
                double DeltaLAverageTarget = 0;
                double DeltaLPeakMeasured = 0;

                // current DateTime for stat mail
                System.DateTime firstCaliTime = System.DateTime.Now;

                // The log and the mail get the same timestamp, so both records match.
                _cpSystem.CaliStatLogger.WriteCaliLog(firstCaliTime,
                                                        printerName,
                                                        printerType,
                                                        mediaType,
                                                        setname,
                                                        "RestoreCali",
                                                        caliStatus,
                                                        DeltaEAverageMeasured,
                                                        DeltaEPeakMeasured,
                                                        DeltaLAverageTarget,
                                                        DeltaLPeakMeasured,
                                                        true);

                // The mail goes out only when calibration statistics mailing is enabled; the log
                // entry above is written either way.
                if(_cpSystem.SystemAlertEmail.CalibrationStatistics)
                {
                    _cpSystem.CaliStatMailer.SendCalibrationStatisticsEmail(firstCaliTime,
                                                                            printerName,
                                                                            printerType,
                                                                            mediaType,
                                                                            setname,
                                                                            "RestoreCali",
                                                                            caliStatus,
                                                                            DeltaEAverageMeasured,
                                                                            DeltaEPeakMeasured,
                                                                            DeltaLAverageTarget,
                                                                            DeltaLPeakMeasured,
                                                                            true,
                                                                            false,
                                                                            string.Empty);
                }

                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            #endregion ICalibrationImport implementation
        }

    #endregion Public Classes
}
