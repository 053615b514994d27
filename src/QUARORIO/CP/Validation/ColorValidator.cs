using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ColorProcessing;
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.ProductInfo;
using static QUARORIO.CPTypes.WrapperFactorySingleton;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Validation
{
    using Settings = QUARORIO.CacheStructure.Properties.Settings;
    /// <summary>
    /// Validates colour settings for a job or image. Results are collected per element in
    /// valResults. Errors found in the data are added as messages, and a failed IQuarorioResult is
    /// returned only when the checking itself cannot proceed.
    /// </summary>
    internal sealed class ColorValidator : ValidatorBase<ColorValidator>, IValidator<IJobElement>
        {
            /// <summary>
            /// Carries the calibration container, printer type and paper type IDs of the job's
            /// colour process into StandardValidation; whether a value is passed at all tells
            /// StandardValidation that it runs inside the calibration check, which switches on the
            /// printer-support, standard-detail and calibration-definition checks there.
            /// </summary>
            private struct _caliInfo
            {
                public Guid caliContainerID;
                public Guid printerTypeID;
                public Guid paperTypeID;
            }

            #region Members

            /// <summary>
            /// The element the checks treat as the job root: ProofValidation runs, and
            /// CheckJobPrinterInputs succeeds, only when it is an IJob, and the job and printer are
            /// always read from it rather than from the element passed to Validate.
            /// </summary>
            private IJobElement _rootElement;
            /// <summary>
            /// Set only by the four-argument constructor and read back through Group; the
            /// three-argument constructor leaves it at its default value.
            /// </summary>
            private readonly Validatorgroup _group;
            /// <summary>
            /// Chooses the route through Validate: Image runs the frame-level standard check first,
            /// ColorProcess goes straight to the job checks, and any other value makes Validate
            /// return a not-implemented failure.
            /// </summary>
            UpdateGroup _updateGroup;
            /// <summary>
            /// Standards for the job's printer type, loaded on the first call to
            /// PrinterSupportsProofStandardValidation and then kept for the lifetime of this
            /// instance; nothing here resets it, not even setting RootElement, so a later job with
            /// another printer type reuses the first list.
            /// </summary>
            private IEnumerable<Standard.Standard> _standardsForSelectedPrinterType;
            /// <summary>
            /// Same caching rule as the field above, for the list from GetContextStandards; both
            /// lists are searched whether or not the job is embedded.
            /// </summary>
            private IEnumerable<Standard.Standard> _contextStandardsForSelectedPrinterType;
            /// <summary>
            /// Write-only hook for one more job-element validator; Validate calls it only on the
            /// Image route, after the standard check has succeeded, and a failed result from it
            /// ends Validate.
            /// </summary>
            internal IValidator<IJobElement> AdditionalValidator
            {
                set
                {
                    _additionalValidator = value;
                }
            }
            
            private IValidator<IJobElement> _additionalValidator;
            
            /// <summary>
            /// Printer type IDs compared with the job printer's type in ProofValidation; for these
            /// types a proof type of 1 with a valid MxC-extension calibration and no
            /// ColorOrDotProofing licence is reported as an error.
            /// </summary>
            private static readonly Guid Epson80600PrinterTypeId = new Guid("29694A1C-45B5-43D5-A812-C819C14773A8");

            private static readonly Guid Epson9100PrinterTypeId = new Guid("2A5A72CC-E011-4559-8FFF-3E74C5391221");

            #endregion

            #region Properties

            /// <summary>
            /// Lets the caller point an existing instance at another root; the cached standard
            /// lists are not cleared by this.
            /// </summary>
            internal IJobElement RootElement
            {
                set
                {
                    _rootElement = value;
                }
            }

            /// <summary>
            /// Changes the route Validate takes on its next call, using the same values as the
            /// constructor parameter.
            /// </summary>
            internal UpdateGroup UpdateGroup
            {
                set
                {
                    _updateGroup = value;
                }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Both constructors hand the validation system to the base class, whose _cpSystem then
            /// serves every pool, licence and service lookup in this class.
            /// </summary>
            public ColorValidator(IJobElement rootElement, IValidationSystem cpSystem, UpdateGroup ug)
                : base(cpSystem)
            {
                _rootElement = rootElement;
                _updateGroup = ug;
            }

            /// <summary>
            /// Same as the constructor above, but also records the validator group that Group
            /// returns.
            /// </summary>
            public ColorValidator(IJobElement rootElement, IValidationSystem cpSystem, UpdateGroup ug, Validatorgroup vg)
                : base(cpSystem)
            {
                _rootElement = rootElement;
                _updateGroup = ug;
                _group = vg;
            }

            #endregion

            #region Validation

            /// <summary>
            /// Runs the checks in a fixed order and appends one ValidationResult per checked
            /// element to valResults, so the caller's list grows even when problems are found; the
            /// first step that returns a failed result ends the method without running later steps.
            /// Example: Image group, root a job, element a frame: the frame's standard check runs
            /// without calibration info, then the calibration check runs on the root job and checks
            /// every frame again with calibration info, then the proof check runs.
            /// </summary>
            public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
            {
                // The verbose trace line is written only when the general trace switch is set to
                // Info.
                TraceIf(Caching.Globals.CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info,
                        TraceLevels.Verbose, ToString() + " Validate()");

                IQuarorioResult result = null;
                // Element handed to the calibration check; it starts as the validated element and
                // on the Image route is swapped for the root when the element is not a job itself.
                IJobElement calibrationElement = jobElement;

                // check for soft proofing validation
                if (_updateGroup == UpdateGroup.Image)
                {
                    // On the Image route no calibration info is passed, so StandardValidation
                    // skips the printer-support and standard-detail checks, and the printer colour
                    // space is CMYK from GetPrinterCS().
                    result = this.StandardValidation(jobElement, GetPrinterCS(), null, ref valResults);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                    //NOTE: This is just for UI editing validation. this will check if the printer suppotes standard. The same is also checked on backend.
                    // That is why additonal validator is mentioned here instead of in any activity class.
                    if (_additionalValidator != null)
                    {
                        result = _additionalValidator.Validate(jobElement, ref valResults);
                        if (!result.Succeeded)
                        {
                            return result;
                        }
                    }

                    // A frame or image validated on its own still gets the job-wide calibration
                    // checks through its root; if the root is not an IJob either, the calibration
                    // check below is skipped.
                    if (jobElement is IJob == false)
                    {
                        calibrationElement = _rootElement;
                    }
                }
                else if (_updateGroup != UpdateGroup.ColorProcess)
                {
                    // Only Image and ColorProcess are handled; every other update group returns a
                    // failed result without adding any validation entry.
                    return QuarorioResultFactory.GetErrorFromException(new NotImplementedException("ColorProcess Validation"));
                }

                // On the ColorProcess route this runs only when the element passed in is the job
                // itself.
                if (calibrationElement is IJob)
                {
                    // check also the printer/job settings        
                    // caliset = mx4 -> printer must be able to request the dotproof or the contone mxm
                    // caliset = mx3 -> printer must be able to request the mx3pro                    
                    result = CalibrationValidation(calibrationElement, ref valResults);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
                // The proof check depends on the root being a job, not on the element passed in;
                // otherwise validation ends in success with the messages already gathered.
                return _rootElement is IJob ? ProofValidation(jobElement, ref valResults) : QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Returns the group given to the four-argument constructor, or the default value when
            /// the three-argument one was used.
            /// </summary>
            public Validatorgroup Group
            {
                get
                {
                    return _group;
                }
            }

            #region Helper methods

            /// <summary>
            /// The Create helpers differ in rank and in the update group they attach; the
            /// compile-time type of the element picks the overload, so an IImage gets the Image
            /// group and an IJob gets the ColorProcess group.
            /// </summary>
            private static IError<IJobElement> CreateWarning(IImage element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.Image, MsgRank.Warning, desc);
            }

            private static IError<IJobElement> CreateWarning(IJob element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.ColorProcess, MsgRank.Warning, desc);
            }

            private static IError<IJobElement> CreateError(IImage element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.Image, MsgRank.Error, desc);
            }

            private static IError<IJobElement> CreateError(IJob element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.ColorProcess, MsgRank.Error, desc);
            }

            private static IError<IJobElement> CreateInfo(IImage element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.Image, MsgRank.Info, desc);
            }
            /// <summary>
            /// Info-rank message on the job in the ColorProcess group, used for hints and for a
            /// missing calibration file on non-custom jobs, where it does not count as an error.
            /// </summary>
            private static IError<IJobElement> CreateCPSInfo(IJob element, string desc)
            {
                return new ColorError<IJobElement>(element, UpdateGroup.ColorProcess, MsgRank.Info, desc);
            }

            /// <summary>
            /// Shared preamble of the proof and calibration checks: resolves the root as a job,
            /// looks up its printer in the printer pool and runs PrinterChecks, which writes into
            /// valRes.errors. job and printer come back through ref; a failed result means one of
            /// them could not be found or PrinterChecks threw, and the caller must stop because job
            /// or printer may then be null.
            /// </summary>
            private IQuarorioResult CheckJobPrinterInputs(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes,
                ref IJob job, ref PrinterBase printer)
            {
                job = _rootElement as IJob;
                if (job == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No job root"));
                }

                if (this._cpSystem == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("CPSystem"));
                }

                // The printer is found by the job's Printer key; the lookup needs the system,
                // which is why the null check on _cpSystem comes first.
                printer = this._cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
                if (printer == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No printer found"));
                }

                // Paper, hardware and calibration mismatches become messages; an exception inside
                // PrinterChecks is what turns into a failed result here.
                var res = PrinterChecks(job, printer, valRes.errors);

                return res;
            }

            #endregion

            #endregion Validation Job Element
            #region ProofValidation
            /// <summary>
            /// Job-wide proof check: collects each image's proof type and standard name and counts
            /// strips across all frames, then reports mixed proof types, the dot-proof licence case
            /// for two printer types, several standards spread over strips, and a custom process
            /// without the advanced licence. Its final result is whatever the proof-condition
            /// equality visitor returns; that visitor receives the same valResults list.
            /// </summary>
            private IQuarorioResult ProofValidation(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
            {
                // The entry is added before any check, so it stays in valResults even when
                // CheckJobPrinterInputs fails.
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(_rootElement, UpdateGroup.ColorProcess);
                valResults.Add(valRes);

                IJob job = null;
                PrinterBase printer = null;
                var res = CheckJobPrinterInputs(jobElement, ref valRes, ref job, ref printer);
                if (!res.Succeeded)
                {
                    return res;
                }

                // -1 marks that no image has been seen yet; it is replaced by the first image's
                // proof type, so a job without images skips both proof-type branches below.
                int proofTypeRef = -1;
                bool isMixedProofType = false;

                List<string> stdMxNames = new List<string>();
                int stripCount = 0;
                // Only images and strips that sit directly in a frame child of the job are
                // counted; deeper nesting is not searched.
                foreach (var o in job.ReadOnlyChildsList)
                {
                    IFrame frame = o as IFrame;
                    if (frame != null)
                    {
                        foreach (var o1 in frame.ReadOnlyChildsList)
                        {
                            if (o1 is IImage)
                            {
                                IImage image = o1 as IImage;
                                if (proofTypeRef == -1)
                                {
                                    proofTypeRef = image.ColorProcess.ProofType;
                                }

                                // Each later image is compared with the first image, not with its
                                // neighbour. Example: proof types 0, 0, 1 on a printer model that
                                // cannot mix contone and dot proof set the flag at the third
                                // image; if the model supports both, the flag is not set at all.
                                if (proofTypeRef != image.ColorProcess.ProofType && !printer.Model.IsContoneAndDotProofImageSupported())
                                {
                                    isMixedProofType = true;
                                }

                                // Names are kept with repeats, so the distinct count further down
                                // can be derived by sorting.
                                stdMxNames.Add(image.ColorProcess.StandardName);
                            }
                            else if (o1 is IJobStrip)
                            {
                                stripCount++;
                            }
                        }
                    }
                }

                // Mixed proof types take precedence: the proof-type-1 licence check below is
                // skipped when this error is reported.
                if (isMixedProofType)
                {
                    string tmp = Resources.ErrMsg_Printer_ContoneAndDPJob_NotAllowd;
                    valRes.errors.Add(CreateError(job, tmp));
                }
                else if (proofTypeRef == 1)
                {
                    // With proof type 1 on one of these two printer types, the error needs all of:
                    // no ColorOrDotProofing licence, readable profile info for the job
                    // calibration, and that calibration being a valid MxC-extension file.
                    if (printer.PrinterTypeID == Epson80600PrinterTypeId
                        || printer.PrinterTypeID == Epson9100PrinterTypeId)
                    {
                        MxProfileInfo mxInfo;
                        if (!this._cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ColorOrDotProofing)
                            && WrapperFactorySingleton.Factory.TryGetMxProfileInfo(job.ColorProcess.Calibration, out mxInfo)
                            && mxInfo != null && mxInfo.IsValidCali && mxInfo.IsMxCExt)
                        {
                            string tmp = Resources.ErrorMsg_80600DotProofPrintMode;
                            valRes.errors.Add(CreateError(job, tmp));
                        }
                    }
                }

                // Counts distinct standard names by sorting and counting changes between
                // neighbours. Example: names B, A, B sort to A, B, B; the change from A to B
                // raises count from 1 to 2 and the repeated B adds nothing, so count is 2.
                if (stdMxNames.Count > 1)
                {
                    stdMxNames.Sort();
                    int count = 1;
                    string tmpName = stdMxNames[0];
                    foreach (string name in stdMxNames)
                    {
                        if (tmpName != name)
                        {
                            count++;
                            tmpName = name;
                        }
                    }

                    // The info message needs at least two distinct standards and more than one
                    // strip; a single strip or a single standard gives no message.
                    if (count > 1 && stripCount > 1)
                    {
                        string errmsg = string.Format(Resources.InfoMsg_JobProofStrips, count);
                        valRes.errors.Add(CreateCPSInfo(job, errmsg));
                    }
                }

                // A custom colour process without the CanUseColorAdvanced licence is reported as
                // an error on the job.
                if (!this._cpSystem.ProductInfo.IsLicenseAvailable(Licenses.CanUseColorAdvanced) && job.ColorProcess.IsCustom)
                {
                    string tmp = Resources.ErrorMsg_NoCalibrationSet;
                    valRes.errors.Add(CreateError(job, tmp));
                }

                // The visitor gets the printer pool and the shared result list; its result is
                // returned as is, so a failure there becomes the failure of ProofValidation and of
                // Validate.
                var proofConditionEqualityValidationVisitor = new ProofConditionEqualityValidationVisitor(this._cpSystem.SystemPools.PrinterPool);
                return proofConditionEqualityValidationVisitor.Validate(job, ref valResults);
            }
            #endregion

            #region CalibrationValidation
            /// <summary>
            /// Job-wide calibration check: runs the printer checks, validates the calibration file
            /// (which also yields its colour spaces) and the printer ICC, and then runs
            /// StandardValidation for every frame of the job with the job's calibration IDs.
            /// Content problems go into messages; a failed result from any step, including any
            /// single frame, ends the method.
            /// </summary>
            private IQuarorioResult CalibrationValidation(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
            {
                // Added before the checks so the job entry is in the list even when a later step
                // fails.
                IValidatorResult<IJobElement> valRes_is = new ValidationResult<IJobElement>(_rootElement, UpdateGroup.ColorProcess);
                valResults.Add(valRes_is);
                IJob job = null;
                PrinterBase printer = null;
                var res = CheckJobPrinterInputs(jobElement, ref valRes_is, ref job, ref printer);
                if (!res.Succeeded)
                {
                    return res;
                }

                ColorSpace? inCS = null;
                ColorSpace? outCS = null;
                // For non-custom processes inCS stays null, which later means CheckColorSpaces
                // does no printer colour space comparison for any frame.
                res = ColorProcesCaliCS(job, printer, valRes_is.errors, out inCS, out outCS);
                if (!res.Succeeded)
                {
                    return res;
                }

                // Runs for custom processes only; for others it returns success at once.
                res = CheckPrinterICC(job, valRes_is.errors);
                if (!res.Succeeded)
                {
                    return res;
                }

                #region Standard Validation

                // Every direct frame child of the job is checked; other children such as strips
                // are skipped.
                foreach (IJobElement stdItem in job.ReadOnlyChildsList)
                {
                    if (stdItem is IFrame)
                    {
                        // Filled from the job's colour process for each frame; passing it, rather
                        // than null, switches on the calibration-related checks in
                        // StandardValidation.
                        _caliInfo caliInfo = new _caliInfo();
                        caliInfo.caliContainerID = job.ColorProcess.CaliContainerID;
                        caliInfo.printerTypeID = job.ColorProcess.PrinterTypeID;
                        caliInfo.paperTypeID = job.ColorProcess.PaperTypeID;
                        // The calibration's input colour space is passed as the printer colour
                        // space, so each standard's output must match what the calibration takes
                        // as input.
                        res = StandardValidation(stdItem, inCS, caliInfo, ref valResults);
                        if (!res.Succeeded)
                        {
                            return res;
                        }
                    }
                }
                #endregion

                // Ties the job entry to the root and the ColorProcess group whenever any message,
                // of any rank, was added.
                if (valRes_is.errors.Count > 0)
                {
                    valRes_is.relatedGroup = UpdateGroup.ColorProcess;
                    valRes_is.relatedItem = _rootElement;
                }

                return QuarorioResultFactory.GetSuccess();
            }
            #endregion

            #region PrinterChecks
            /// <summary>
            /// Paper types must match
            /// Get Hardware from device must match job settings.
            /// If custom = false then the calibration must exist in the caliset db.
            /// </summary>
            /// <param name="job"> job </param>
            private IQuarorioResult PrinterChecks(IJob job, PrinterBase printer, IList<IError<IJobElement>> errors)
            {
                // An exception in any of the three checks ends them with a failed result; messages
                // added before it stay in the list.
                try
                {
                    // paper
                    if (job.ColorProcess.PaperTypeID != printer.Media.PaperType)
                    {
                        // The paper mismatch is built directly rather than through CreateWarning,
                        // with priority 100 and no update group passed.
                        ColorError<IJobElement> pe = new ColorError<IJobElement>(job);
                        pe.Rank = MsgRank.Warning;

                        pe.Description = String.Format(Resources.ErrMsg_Printer_WrongPaper);
                        pe.Priority = 100;
                        errors.Add(pe);
                    }

                    // hardware
                    if (printer.GetHardwareXml() != job.ColorProcess.Hardware)
                    {
                        // The printer's current hardware description must equal the one stored in
                        // the job; a difference is an error, while the paper mismatch above is
                        // only a warning.
                        string tmp = String.Format(Resources.ErrMsg_Printer_Hardware);
                        errors.Add(CreateError(job, tmp));
                    }

                    // For non-custom processes the printer pool must hold the calibration for this
                    // printer; if not, the job gets a warning, not an error.
                    if (!job.ColorProcess.IsCustom)
                    {
                        if (!_cpSystem.SystemPools.PrinterPool.HasCalibration(job.ColorProcess, printer.PrinterID))
                        {
                            // calibration is defined but not calibrated
                            string tmp = String.Format(Resources.WarnMsg_Printer_NotCalibrated);
                            errors.Add(CreateWarning(job, tmp));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The original exception is kept as the inner exception of the wrapped one.
                    return QuarorioResultFactory.GetErrorFromException(new Exception("ColorProcess Printer Checks", ex));
                }
                return QuarorioResultFactory.GetSuccess();
            }
            #endregion

            #region ColorProcesCaliCS

            /// <summary>
            /// This Method will allways run and check the Color Process CaliContainer/CalisetBindings
            /// Access to the Printer Driver and Printer Factory should be checked in the CaliUI control.
            /// </summary>
            private IQuarorioResult ColorProcesCaliCS(IJob job, PrinterBase printer, IList<IError<IJobElement>> errors,
                out ColorSpace? inCS, out ColorSpace? outCS)
            {
                // Both outputs start as null and are set only at the end of the custom route,
                // after its early-return checks have passed.
                inCS = null;
                outCS = null;

                // Non-custom route: only the calibration file's presence and, for valid
                // MxC-extension files, the printer's ink colour domain are checked, and no colour
                // spaces are returned.
                if (!job.ColorProcess.IsCustom)
                {
                    MxProfileInfo mxinfo;
                    // An empty calibration path is not reported here; a set path whose file is
                    // missing gives an info message and ends the check.
                    if (!string.IsNullOrEmpty(job.ColorProcess.Calibration) && !File.Exists(job.ColorProcess.Calibration))
                    {
                        string tmp = String.Format(Resources.ErrMsg_CPCali_FileNotFound, job.ColorProcess.Calibration);
                        errors.Add(CreateCPSInfo(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }
                    // A failed lookup, null info, an invalid calibration or a file without the MxC
                    // extension all skip the ink check without a message.
                    if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(job.ColorProcess.Calibration, out mxinfo) && mxinfo != null && mxinfo.IsValidCali
                        && mxinfo.IsMxCExt)
                    {
                        // The printer type comes from a fresh pool lookup by the job's Printer
                        // key.
                        PrinterCalisetBinding printerCalisetBinding = PrinterUtil.BuildPrinterCalisetBinding(
                            _cpSystem.SystemPools.PrinterTypePool, this._cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer).PrinterTypeID, job.ColorProcess);

                        // Without a binding the check is skipped; otherwise the ink colour domain
                        // chosen for the current print mode must fit the calibration's MxC output
                        // colour space.
                        if (printerCalisetBinding != null && !printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.FitProfileInkColorDomain(mxinfo.MxcOutColorSpace))
                        {
                            string tmp = Resources.ErrMsg_Printer_CalibrationFileWithInksNotSupportedByPrinter;
                            errors.Add(CreateError(job, tmp));
                        }
                    }
                    // Non-custom jobs leave inCS and outCS null even when every check passed.
                    return QuarorioResultFactory.GetSuccess();
                }

                // Custom route: each failed calibration check adds a message and returns success,
                // so exceptions and a missing binding are what turn into failed results.
                try
                {
                    // Hint
                    string tmpHint = String.Format(Resources.InfoMsg_CaliStrip_Deactivated);
                    // These two info hints are added for every custom job before any check, so
                    // they appear even when the calibration turns out to be fine.
                    errors.Add(CreateCPSInfo(job, tmpHint));

                    // Standard not supported with caliset
                    foreach (IJobElement stdItem in job.ReadOnlyChildsList)
                    {
                        // The image that FrameUtil returns for each frame is warned about when it
                        // still carries a standard detail ID; frames without an image are skipped.
                        if (stdItem is IFrame)
                        {
                            IImage imageItem = FrameUtil.GetImageFromFrame(stdItem as IFrame);
                            if (imageItem != null)
                            {
                                if (imageItem.ColorProcess.StandardDetailID != Guid.Empty)
                                {
                                    string tmp = String.Format(Resources.WarnMsg_CaliSet_StandardsNotAvailable, imageItem.Name);
                                    errors.Add(CreateWarning(imageItem, tmp));
                                }
                            }
                        }
                    }

                    // Print mode advanced warning
                    string tmp1 = String.Format(Resources.InfoMsg_CaliSet_CheckPrinterAdvanced);
                    errors.Add(CreateCPSInfo(job, tmp1));

                    // The calibration must be defined.
                    if (String.IsNullOrEmpty(job.ColorProcess.Calibration))
                    {
                        // A missing path stops the calibration checks, leaving inCS and outCS
                        // null.
                        string tmp = String.Format(Resources.ErrMsg_CPCali_NotDefined);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // Unlike the non-custom route, a missing file here is an error, not an info
                    // message.
                    if (!File.Exists(job.ColorProcess.Calibration))
                    {
                        string tmp = String.Format(Resources.ErrMsg_CPCali_FileNotFound, job.ColorProcess.Calibration);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    MxProfileInfo mxinfo;
                    // Unreadable profile info is an error, and the checks after it need mxinfo, so
                    // the method stops here.
                    if (!WrapperFactorySingleton.Factory.TryGetMxProfileInfo(job.ColorProcess.Calibration, out mxinfo))
                    {
                        string tmp = string.Format(Resources.ErrMsg_CPCali_ProfileInfo, job.ColorProcess.Calibration);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }
                    Guid printerTypeId = this._cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(job.Printer);
                    PrinterCalisetBinding printerCalisetBinding = PrinterUtil.BuildPrinterCalisetBinding(_cpSystem.SystemPools.PrinterTypePool, printerTypeId, job.ColorProcess);
                    // Without a binding the required calibration type cannot be found, so a
                    // NullRef failed result is returned instead of a message.
                    if (printerCalisetBinding == null)
                    {
                        return QuarorioResultFactory.GetError(QuarorioResultType.NullRef);
                    }

                    CaliType caliType = default(CaliType);
                    // The current print mode configuration of the caliset decides which
                    // calibration type the file must be.
                    caliType = printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();
                    // Each extension flag that is set must match its calibration type. Example: an
                    // Mx3-extension file with MxM4 required fails the first test and produces an
                    // error naming MxM4's label; a file with none of the three flags set passes
                    // this check.
                    if ((mxinfo.IsMx3Ext && caliType != CaliType.Mx3ProCali) || 
                        mxinfo.IsMx4Ext && caliType != CaliType.MxM4 || 
                        (mxinfo.IsMxCExt && caliType != CaliType.ctMXC))
                    {
                        string name = QUARORIOLabelAttribute.GetLabelForEnumItem(caliType);
                        string tmp = String.Format(Resources.ErrMsg_Printer_WrongCalibrationFile, name);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // Validity is checked after the type match, so a file of the wrong type is
                    // reported as wrong type even if it is also invalid.
                    if (!mxinfo.IsValidCali)
                    {
                        string tmp = String.Format(Resources.ErrMsg_Printer_InValidCalibrationFile, Resources.JobImageDlg_Printer_Cali, job.ColorProcess.Calibration);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // The MxC ink check is done again here with a newly built binding; it adds an
                    // error but does not stop the method, so the colour spaces are still returned.
                    if (caliType == CaliType.ctMXC && mxinfo.IsValidCali && mxinfo.IsMxCExt)
                    {
                        PrinterCalisetBinding printerCalisetBindingWithCalibration = PrinterUtil.BuildPrinterCalisetBinding(
                       _cpSystem.SystemPools.PrinterTypePool, this._cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer).PrinterTypeID, job.ColorProcess);
                        if (!printerCalisetBindingWithCalibration.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.FitProfileInkColorDomain(mxinfo.MxcOutColorSpace))
                        {
                            string tmp = Resources.ErrMsg_Printer_CalibrationFileWithInksNotSupportedByPrinter;
                            errors.Add(CreateError(job, tmp));
                        }
                    }
                    
                    // These become the calibration colour spaces; inCS is then passed as the
                    // printer colour space to every frame's standard check.
                    inCS = mxinfo.InputCS;
                    outCS = mxinfo.OutputCS;
                }
                catch (Exception ex)
                {
                    // Exceptions are wrapped with a fixed description and the original as inner
                    // exception.
                    return QuarorioResultFactory.GetErrorFromException(new Exception("ColorProcessCalibration Validation", ex));
                }
                return QuarorioResultFactory.GetSuccess();
            }
            #endregion ColorProcesCaliCS

            #region CheckPrinterICC
            private IQuarorioResult CheckPrinterICC(IJob job, IList<IError<IJobElement>> errors)
            {
                // printer icc is needed when job is custom and 
                // the printer cali file is missing (old 3.1 jobs with direct calibration)

                if (!job.ColorProcess.IsCustom)
                {
                    // Non-custom processes need no printer ICC.
                    return QuarorioResultFactory.GetSuccess();
                }

                try
                {
                    // A custom process without a printer ICC gets a warning, whereas a set path
                    // whose file is missing or unreadable is an error.
                    if (String.IsNullOrEmpty(job.ColorProcess.PrinterICC))
                    {
                        string tmp = String.Format(Resources.ErrMsg_CPPrinterICC_NotDefined);
                        errors.Add(CreateWarning(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    if (!File.Exists(job.ColorProcess.PrinterICC))
                    {
                        string tmp = String.Format(Resources.ErrMsg_CPPrinterICC_FileNotFound, job.ColorProcess.PrinterICC);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    ICCProfileInfo iccinfo;
                    // Only whether profile info can be read is checked; the info itself is not
                    // inspected.
                    if (!WrapperFactorySingleton.Factory.TryGetIccProfileInfo(job.ColorProcess.PrinterICC, out iccinfo))
                    {
                        string tmp = string.Format(Resources.ErrMsg_CPPrinterICC_ProfileInfo, job.ColorProcess.PrinterICC);
                        errors.Add(CreateError(job, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }
                }
                catch (Exception ex)
                {
                    return QuarorioResultFactory.GetErrorFromException(new Exception("ColorProcessCalibration Validation", ex));
                }
                return QuarorioResultFactory.GetSuccess();
            }
            #endregion

            #region Standard Validation
            /// <summary>
            /// Per-frame standard check for the first image in a frame: OpenColor state, printer
            /// support and standard detail status (with calibration info), then, if nothing was
            /// reported yet, the colour spaces of the image, the CT and LW preprocessing and the
            /// standard, which CheckColorSpaces compares with outPrinterCS. It creates one
            /// ValidationResult for the image in the Image group; elements that are not frames, and
            /// frames without an image, return success without any entry.
            /// </summary>
            private IQuarorioResult StandardValidation(IJobElement jobElement, ColorSpace? outPrinterCS, _caliInfo? caliInfo, ref IList<IValidatorResult<IJobElement>> valResults)
            {
                IJob job = null;
                bool isEmbedded = false;
                // job and isEmbedded stay null and false when the root is not a job; job is read
                // only in the calibration context, which CalibrationValidation provides after
                // CheckJobPrinterInputs found a job, or after a null test in the mxn restriction
                // check.
                if(_rootElement is IJob)
                {
                    job = _rootElement as IJob;
                    isEmbedded = ((IJob)_rootElement).IsEmbedded;
                }

                IFrame jobFrame = jobElement as IFrame;
                if (jobFrame == null)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                #region find the image item from the visitor
                IImage image = null;
                IJobElement frame = null;
                // Only the first IImage child is used; later images in the same frame are not
                // checked.
                foreach (IJobElement ch in jobFrame.ReadOnlyChildsList)
                {
                    image = ch as IImage;
                    if (image != null)
                    {
                        // frame is set to the same child as image, so the later Channels and
                        // FilePathName reads come from that image element.
                        frame = ch;
                        break;
                    }
                }

                if (image == null || frame == null)
                {
                    return QuarorioResultFactory.GetSuccess();
                }
                #endregion

                // Added before the checks so the image entry is present whatever route the method
                // takes from here.
                IValidatorResult<IJobElement> valRes_is = new ValidationResult<IJobElement>(image, UpdateGroup.Image);
                valResults.Add(valRes_is);

                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                {
                    // An obsolete OpenColor standard ends the check with an error; no colour space
                    // checks follow.
                    if (IsObsoleteOpenColorStandard(image))
                    {
                        string tmp = Resources.ColorProcessUnsupportedOpenColorStandard;
                        valRes_is.errors.Add(CreateError(image, tmp));
                        return QuarorioResultFactory.GetSuccess();
                    }
                }

                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                {
                    try
                    {
                        string errors;
                        // A change of the OpenColor standard, or any error text from the service,
                        // ends the check with a warning; the service's own text is preferred over
                        // the generic changed-standard message.
                        if (_cpSystem.OpenColorService.IsThereLastChangeOfOpenColorStandard(image, out errors) ||
                            !string.IsNullOrEmpty(errors))
                        {
                            if (string.IsNullOrEmpty(errors))
                            {
                                errors = Resources.ColorProcessOpenColorStandardHasChanged;
                            }
                            valRes_is.errors.Add(CreateWarning(image, errors));
                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Here the exception is returned as is, not wrapped as in the other steps.
                        return QuarorioResultFactory.GetErrorFromException(ex);
                    }
                }


                var res = QuarorioResultFactory.GetSuccess();
                // Runs only in the calibration context with a job root; it adds its own error when
                // the standard is not supported, and only a failed result stops this method.
                if (caliInfo.HasValue && _rootElement is IJob)
                {
                    var printerSupportsStandard = false;
                    res = this.PrinterSupportsProofStandardValidation(image, job, valRes_is.errors, ref printerSupportsStandard);
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                }

                // Check the image background packging mode when image is in Job.
                if (_rootElement is IJob)
                {
                    // Proof type against background channels is checked only for images inside a
                    // job.
                    WhiteImageChannelContextValidator.ValidateProofTypeAndImageBackgroundChannelsContext(image, valRes_is);
                }
                // get some information from the pools
                var standardId = Guid.Empty;
                // These keep their defaults outside the calibration context and are filled from
                // the standard pool below otherwise.
                var standardName = String.Empty;
                var standardBitDepth = -1;
                var standardDefinition = String.Empty;
                ActivationStatus standardDetailStatus = ActivationStatus.Activated;

                // First throws when no profile of the requested type exists, so the colour process
                // must hold an MxStandard, an IccStandard and an MxdMxn entry even when only one
                // is used; the as casts give null for an entry with another interface.
                var icc = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxStandard) as IMX;
                var icc2 = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.IccStandard) as IICC;
                var mxn = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxdMxn) as IMXN;
                if (caliInfo.HasValue)
                {
                    // The standard detail is read from the context pool for embedded jobs and from
                    // the regular pool otherwise; a failed lookup ends the method.
                    if (job.IsEmbedded)
                    {
                        res = _cpSystem.SystemPools.StdPool.GetContextStandardDetailInfo(image.ColorProcess.StandardDetailID, out standardId, out standardName, out standardBitDepth, out standardDetailStatus, out standardDefinition);
                    }
                    else
                    {
                        res = _cpSystem.SystemPools.StdPool.GetStandardDetailInfo(image.ColorProcess.StandardDetailID, out standardId, out standardName, out standardBitDepth, out standardDetailStatus, out standardDefinition);
                    }
                    if (!res.Succeeded)
                    {
                        return res;
                    }

                    // A standard that is not activated is an error on the image, but checking
                    // continues.
                    if (standardDetailStatus != ActivationStatus.Activated)
                    {
                        string tmp = string.Format(Resources.ErrMsg_ActivateStandard, standardName, Resources.Dialogs_Image_Title, image.Name);
                        valRes_is.errors.Add(CreateError(image, tmp));
                    }

                    // isEmbedded was taken from the root, which is the same job as above.
                    bool hasCaliDefinition;
                    if (isEmbedded)
                    {
                        hasCaliDefinition = _cpSystem.SystemPools.StdPool.HasContextStandardCalibrationDefintion(standardId, caliInfo.Value.caliContainerID, caliInfo.Value.printerTypeID, caliInfo.Value.paperTypeID);
                    }
                    else
                    {
                        hasCaliDefinition = _cpSystem.SystemPools.StdPool.HasStandardCalibrationDefintion(standardId, caliInfo.Value.caliContainerID, caliInfo.Value.printerTypeID, caliInfo.Value.paperTypeID);
                    }
                    // An empty standard ID needs no calibration definition; otherwise the standard
                    // must define one for this calibration container, printer type and paper type.
                    if (standardId != Guid.Empty && !hasCaliDefinition)
                    {
                        string tmp = string.Format(Resources.ErrMsg_CPStd_NoStandard, standardName);
                        valRes_is.errors.Add(CreateError(image, tmp));
                    }
                    
                    // validate proof type here for dotproof image on 1bpp
                    if (image.SourceImageDescription.BitsPerChannel == 1 && image.ColorProcess != null && image.ColorProcess.ProofType == 0)
                    {
                        Guid printerTypeId = this._cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(job.Printer);
                        // For a 1-bit image with proof type 0, each in-use profile needs both its
                        // licence and a dot-proof profile, and the caliset must support dot proof.
                        // Example: an mxn profile in use with the ProofTextMxn licence but no
                        // dot-proof profile gives the error even when the caliset supports dot
                        // proof.
                        if ((icc.InUse && (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ProofTextIcc) == false || string.IsNullOrEmpty(icc.DotProofProfile))) ||
                            (mxn.InUse && (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ProofTextMxn) == false || string.IsNullOrEmpty(mxn.DotProofProfile)))
                            || !PrinterUtil.DotProofIsSupportedByCaliset(_cpSystem.SystemPools.PrinterTypePool, printerTypeId, job.ColorProcess))
                        {
                            string tmp = Resources.ErrMsg_CPStd_ProofType;
                            valRes_is.errors.Add(CreateError(image, tmp));
                        }
                    }
                }

                #region Image to cali space and profile checks
                // convert the image content
                // input: preproz in cs, src icc in cs, 
                // output: preproz, embedded, std output space
                if (valRes_is.errors.Count <= 0)
                {
                    // This block runs only when no message of any rank was added so far; the image
                    // colour space is derived from the channels, and an unrecognised channel set
                    // ends the method with an error.
                    var imageCS = ColorspaceFromChannels.GetColorSpace(frame.Channels, true);
                    if (imageCS == ColorSpace.Invalid)
                    {
                        string itemDescription = String.Format(Resources.ItemValueFormat, image.Name, Resources.ErrMsg_UnknownColourDomain);
                        valRes_is.errors.Add(CreateError(image, itemDescription));
                        return res;
                    }

                    // Starts true so a LAB image is treated as CMYK further down, unless the
                    // selected standard's profile is LAB.
                    bool mapImageCSToCMYK = true;
                    switch (image.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.IccStandard:
                            {
                                // For an ICC standard the lookup result itself is not checked; a
                                // readable LAB input profile is what turns the mapping off.
                                ICCProfileInfo inputIccInfo;
                                WrapperFactorySingleton.Factory.TryGetIccProfileInfo(icc2.InputProfile, out inputIccInfo);
                                if (inputIccInfo != null && inputIccInfo.CS == ColorSpace.csLAB)
                                {
                                    mapImageCSToCMYK = false;
                                }
                            }
                            break;
                        // For an mxn standard, proof type 0 selects the dot-proof profile and any
                        // other proof type the contone profile; each branch chain adds at most one
                        // error, the first matching condition winning.
                        case ProfileType.MxdMxn:
                            {
                                ICCProfileInfo mxnInfo = null;
                                if (image.ColorProcess.ProofType == 0)
                                {
                                    if (string.IsNullOrEmpty(mxn.DotProofProfile))
                                    {
                                        string tmp = Resources.WorkflowColorProcessProfileFileMissed;
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (!WrapperFactorySingleton.Factory.TryGetIccProfileInfo(mxn.DotProofProfile, out mxnInfo))
                                    {
                                        string tmp = string.Format(Resources.WorkflowColorProcessProfileProfileInfoError, mxn.DotProofProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (mxnInfo == null)
                                    {
                                        string tmp = string.Format(Resources.WorkflowColorProcessProfileNoMxdInfo, mxn.DotProofProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (!mxnInfo.IsMxn || !mxnInfo.IsMxd && image.ColorProcess.TypeOfStandardDefinition != StandardType.OpenColor)
                                    {
                                        // A dot-proof profile must be an mxn profile and also an
                                        // mxd one, except that OpenColor standards do not need the
                                        // mxd flag.
                                        string tmp = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxdProfileIsNotValidDotProofProfile, mxn.DotProofProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                }
                                else
                                {
                                    // A contone proof type with only a dot-proof profile set gets
                                    // the specific dot-proof-required error instead of the generic
                                    // missing-file one.
                                    if (string.IsNullOrEmpty(mxn.ContoneProfile) && !string.IsNullOrEmpty(mxn.DotProofProfile))
                                    {
                                        string tmp = Resources.MJMAndWorkflowValidationErrorMessage_DotProofRequired;
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (string.IsNullOrEmpty(mxn.ContoneProfile))
                                    {
                                        string tmp = Resources.WorkflowColorProcessProfileFileMissed;
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (!WrapperFactorySingleton.Factory.TryGetIccProfileInfo(mxn.ContoneProfile, out mxnInfo))
                                    {
                                        string tmp = string.Format(Resources.WorkflowColorProcessProfileProfileInfoError, mxn.ContoneProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (mxnInfo == null)
                                    {
                                        string tmp = string.Format(Resources.WorkflowColorProcessProfileNoMxdInfo, mxn.ContoneProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (!mxnInfo.IsMxn || mxnInfo.IsMxd)
                                    {
                                        // A contone profile must be an mxn profile that is not
                                        // mxd.
                                        string tmp = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileIsNotValidContoneProfile, mxn.ContoneProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                    else if (image.SourceImageDescription.BitsPerChannel == 1 && image.ColorProcess.ProofType != 2)
                                    {
                                        // A 1-bit image can use the contone mxn profile only with
                                        // proof type 2.
                                        string tmp = string.Format(Resources.MJMContoneNotPossible4Mxn, mxn.ContoneProfile);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                }

                                // Whichever profile was read, a LAB profile turns off the
                                // LAB-to-CMYK mapping of the image colour space.
                                if (mxnInfo != null && mxnInfo.CS == ColorSpace.csLAB)
                                {
                                    mapImageCSToCMYK = false;
                                }

                                // the mxn profile may be restricted to printer families, media and print modes
                                if (job != null && mxnInfo != null && mxnInfo.Printers.Count > 0 && mxnInfo.Media.Count > 0 && mxnInfo.PrintModes.Count > 0)
                                {
                                    // Restrictions apply only when the profile lists printers,
                                    // media and print modes alike, each list non-empty; each of
                                    // the three mismatches gets its own error listing the
                                    // supported values, and the
                                    // SupressMxnValidationOfPrinterMediaPrintmode setting switches
                                    // all three off.
                                    if (!mxnInfo.Printers.ContainsKey(job.ColorProcess.PrinterTypeID) && !Settings.Default.SupressMxnValidationOfPrinterMediaPrintmode)
                                    {
                                        string supportedPrinters = string.Join(", ", mxnInfo.Printers.Values);
                                        string tmp = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, supportedPrinters);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }

                                    if (!mxnInfo.Media.ContainsKey(job.ColorProcess.PaperTypeID) && !Settings.Default.SupressMxnValidationOfPrinterMediaPrintmode)
                                    {
                                        string supportedMedia = string.Join(", ", mxnInfo.Media.Values);
                                        string tmp = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, supportedMedia);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }

                                    // The print mode string comes from the job's cali container
                                    // binding; without a binding this check is skipped.
                                    var binding = _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(job.ColorProcess.CaliContainerBindingID);
                                    if (binding != null && !mxnInfo.PrintModes.ContainsKey(binding.GetPrintModeString()) && !Settings.Default.SupressMxnValidationOfPrinterMediaPrintmode)
                                    {
                                        string supportedPrintModes = string.Join(", ", mxnInfo.PrintModes.Values);
                                        string tmp = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, supportedPrintModes);
                                        valRes_is.errors.Add(CreateError(image, tmp));
                                    }
                                }
                            }
                            break;
                        case ProfileType.MxStandard:
                            break;
                    }

                    // Example: an image with LAB channels and an ICC standard whose input profile
                    // is CMYK is treated as CMYK from here on; with a LAB input profile it stays
                    // LAB.
                    if (mapImageCSToCMYK && imageCS == ColorSpace.csLAB)
                    {
                        imageCS = ColorSpace.csCMYK;
                    }

                    // for certain job types we need to check both conversions
                    ColorSpace? ctPreprozInCS = null, ctPreprozOutCS = null;
                    ColorSpace? lwPreprozInCS = null, lwPreprozOutCS = null;
                    ColorSpace? stdInCS = null, stdOutCS = null;

                    // Unlike the checks above, this one can end the method with a failed result.
                    res = WhiteImageChannelContextValidator.ValidatePreprocessAndImageBackgroundChannelsContext(image, valRes_is);
                    if (!res.Succeeded)
                    {
                        return res;
                    }

                    // check the setting on the image
                    int errorCount = GetErrorCount(valRes_is.errors);

                    #region COLOR PREPROC CT
                    // errorCount, taken just before, counts error-rank messages only, so warnings
                    // and info added by the following steps do not block the final colour space
                    // comparison.
                    res = SetPreprozCSForCT(image, frame.FilePathName, valRes_is.errors,
                        out ctPreprozInCS, out ctPreprozOutCS);
                    if (!res.Succeeded)
                    {
                        return res;
                    }

                    #endregion COLOR PREPROC CT

                    // SECOND CHECK THE LineWork

                    #region COLOR PREPROC LW
                    res = SetPreprozCSForLW(image, frame.FilePathName, valRes_is.errors,
                        out lwPreprozInCS, out lwPreprozOutCS);
                    // An LW chain problem is a message; a failed result here comes from a caught
                    // exception.
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                    #endregion COLOR PREPROC LW

                    #region PLUGIN STANDARD CS out
                    // Standard profile colour spaces; a missing, unreadable or mismatching profile
                    // here is an error that, like errors from the preprocessing steps, blocks
                    // CheckColorSpaces.
                    res = ColorProcessStdCS(image, frame.FilePathName, valRes_is.errors,
                        out stdInCS, out stdOutCS, isEmbedded);
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                    #endregion PLUGIN STANDARD CS

                    #region PDFX Preproz
                    // PDFX-Prozess. Wird eine RGB PDFX Prozesskette verwendet, die einen NativePDF befielt, dann wird angezeigt, dass PDFX nicht möglich ist. --> Info!
                    res = ColorProcessStdPdfX(image, valRes_is.errors);
                    // Adds at most one info message and returns success.
                    if (!res.Succeeded)
                    {
                        return res;
                    }

                    // For IsRipCandidate images the standard's input colour space replaces the
                    // input of both preprocessing chains, so where a chain has an output colour
                    // space the image is compared against the standard input instead.
                    if (ImageTool.IsRipCandidate(image))
                    {
                        ctPreprozInCS = stdInCS;
                        lwPreprozInCS = stdInCS;
                    }
                    #endregion PDFX Preproz

                    // A gray standard input is an error whatever the image colour space is.
                    if (stdInCS == ColorSpace.csGray)
                    {
                        valRes_is.errors.Add(CreateError(image, Resources.ErrMsg_GrayStandard));
                    }

                    // if an OpenColor standard is used and there is a custom message, display it
                    if (image.ColorProcess != null
                        && image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor
                        && !string.IsNullOrEmpty(image.LastOpenColorMessage))
                    {
                        string lastOpenColorMessage = image.LastOpenColorMessage;
                        valRes_is.errors.Add(CreateWarning(image, lastOpenColorMessage));
                    }

                    // The comparison runs only if none of the steps since errorCount was taken
                    // added an error-rank message. CT values are checked for every image; PDF and
                    // PostScript sources also check the LW values, and the second result replaces
                    // the first.
                    if (errorCount == GetErrorCount(valRes_is.errors))
                    {
                        res = CheckColorSpaces(image, imageCS,
                            ctPreprozInCS, ctPreprozOutCS, stdInCS, stdOutCS,
                            outPrinterCS,
                            valRes_is.errors);
                        // PDF support same pipleline LW/CT for PX-Conversion
                        if (image.SourceImageDescription.FileTypeEnum == FileType.PDFDocument ||
                            image.SourceImageDescription.FileTypeEnum == FileType.PostscriptDocument)
                        {
                            res = CheckColorSpaces(image, imageCS,
                                lwPreprozInCS, lwPreprozOutCS, stdInCS, stdOutCS,
                                outPrinterCS,
                                valRes_is.errors);
                        }
                        if (!res.Succeeded)
                        {
                            return res;
                        }
                    }
                }
                #endregion

                // Ties the image entry to the Image group and the image whenever any message was
                // added.
                if (valRes_is.errors.Count > 0)
                {
                    valRes_is.relatedGroup = UpdateGroup.Image;
                    valRes_is.relatedItem = image;
                }

                return res;
            }

            #region StandardValidationHelperMethods
            /// <summary>
            /// True only for an OpenColor image whose standard detail names an MXN that
            /// StandardTools reports as obsolete; an empty standard detail ID is not obsolete.
            /// </summary>
            private bool IsObsoleteOpenColorStandard(IImage image)
            {
                var stdid = image.ColorProcess.StandardDetailID;

                if (stdid.Equals(Guid.Empty))
                {
                    return false;
                }

                var standardDetail = _cpSystem.SystemPools.StdPool.GetStandardDetail(stdid);
                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor
                    && !string.IsNullOrEmpty(standardDetail.MXN)
                    && StandardTools.IsObsoleteOpenColorStandard(standardDetail.MXN))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Looks for the image's standard among the standards of the job's printer type that
            /// have at least one activated detail, in both the regular and the context list; if
            /// found the flag is true, otherwise an error is added to validationList. Failed
            /// results come from null arguments, a failed detail lookup or a missing standard list.
            /// </summary>
            private IQuarorioResult PrinterSupportsProofStandardValidation(IImage image, IJob job, IList<IError<IJobElement>> validationList, ref bool printerSupportsProofStandard)
            {
                TraceIf(Caching.Globals.CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, TraceLevels.Verbose, "PrinterSupportsProofStandardValidation");

                if (image == null 
                    || job == null 
                    || validationList == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
                }

                // Reset before any lookup, so the caller's value does not survive a call that gets
                // this far.
                printerSupportsProofStandard = false;
                var result = QuarorioResultFactory.GetSuccess();

                // An image without a standard detail ID counts as supported.
                if (Guid.Empty == image.ColorProcess.StandardDetailID)
                {
                    printerSupportsProofStandard = true;
                    return result;
                }

                var standardId = Guid.Empty;
                var standardName = string.Empty;
                var bitDepth = -1;
                var standardStatus = string.Empty;
                // Embedded jobs read the standard ID from the context pool, others from the
                // regular pool; only standardId is used below.
                if (job.IsEmbedded)
                {
                    result = _cpSystem.SystemPools.StdPool.GetContextStandardDetailInfo(image.ColorProcess.StandardDetailID, out standardId,
                                                                        out standardName, out bitDepth);
                }
                else
                {
                    result = _cpSystem.SystemPools.StdPool.GetStandardDetailInfo(image.ColorProcess.StandardDetailID, out standardId,
                                                                            out standardName, out bitDepth, out standardStatus);
                }

                if(!result.Succeeded)
                {
                    return result;
                }

                var selectedPrinterTypeId = job.ColorProcess.PrinterTypeID;

                // The lists are fetched on the first call and then reused without regard to the
                // printer type, so the printer type of the first job decides them for this
                // instance.
                if (this._standardsForSelectedPrinterType == null)
                {
                    this._standardsForSelectedPrinterType = _cpSystem.SystemPools.StdPool.GetStandards(selectedPrinterTypeId);
                }

                if (this._standardsForSelectedPrinterType == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
                }

                if (this._contextStandardsForSelectedPrinterType == null)
                {
                    this._contextStandardsForSelectedPrinterType = _cpSystem.SystemPools.StdPool.GetContextStandards(selectedPrinterTypeId);
                }

                if (this._contextStandardsForSelectedPrinterType == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
                }

                // A standard matches when GetDetails for the printer type returns details, at
                // least one of them activated, and its ID equals the image's standard ID. Example:
                // the image's standard with only deactivated details for this printer type is
                // skipped, and unless the context list has an active match the error below is
                // added.
                foreach (var standard in this._standardsForSelectedPrinterType)
                {
                    var standardDetails = standard.GetDetails(selectedPrinterTypeId, Guid.Empty);
                    if (standardDetails == null)
                    {
                        continue;
                    }

                    var standardDetailsHaveActiveStatus = standardDetails.Any(x => x.ActivationStatus == ActivationStatus.Activated);

                    if (!standardDetailsHaveActiveStatus)
                    {
                        continue;
                    }

                    if (standard.ID != standardId)
                    {
                        continue;
                    }

                    printerSupportsProofStandard = true;
                    break;
                }

                // The context list is searched even when the regular list already matched; a match
                // in either list is enough.
                foreach (var standard in this._contextStandardsForSelectedPrinterType)
                {
                    var standardDetails = standard.GetDetails(selectedPrinterTypeId, Guid.Empty);
                    if (standardDetails == null)
                    {
                        continue;
                    }

                    var standardDetailsHaveActiveStatus = standardDetails.Any(x => x.ActivationStatus == ActivationStatus.Activated);

                    if (!standardDetailsHaveActiveStatus)
                    {
                        continue;
                    }

                    if (standard.ID != standardId)
                    {
                        continue;
                    }

                    printerSupportsProofStandard = true;
                    break;
                }

                // One error per image, naming the image, when neither list matched.
                if (! printerSupportsProofStandard)
                {
                    var tmp = string.Format(Resources.ErrMsg_ProofStandardIsNotSupportedByPrinter, image.Name);
                    validationList.Add(CreateError(image, tmp));
                }

                return result;
            }

            /// <summary>
            /// Counts error-rank messages only. Example: Error, Warning, Error gives 2.
            /// </summary>
            private int GetErrorCount(IList<IError<IJobElement>> errorList)
            {
                int errorCount = 0;
                foreach (IError<IJobElement> error in errorList)
                {
                    if (error.Rank == MsgRank.Error)
                    {
                        ++errorCount;
                    }
                }
                return errorCount;
            }

            /// <summary>
            /// Checks the CT preprocessing chain of the image and returns its colour spaces: the
            /// head item is checked here and following items through SetOtherPreprozCSForCT, each
            /// of which may overwrite the colour spaces, so the values of the last item that set
            /// them are returned. Problems become error or info messages; a caught exception gives
            /// the failed result.
            /// </summary>
            private IQuarorioResult SetPreprozCSForCT(IImage image,
                                                    string imgFileName,
                                                    IList<IError<IJobElement>> errors,
                                                    out ColorSpace? preprozInCS,
                                                    out ColorSpace? preprozOutCS)
            {
                // Both stay null when the chain is not in use, which CheckColorSpaces treats as no
                // preprocessing.
                preprozInCS = null;
                preprozOutCS = null;
                
                // first check the preprocessing CT backwards compatibility to v31
                try
                {

                    // 1 check the main/core items
                    if (image.ColorPreprocess != null && image.ColorPreprocess.InUse)
                    {
                        // Label used in messages: CT, followed by the colour space display string
                        // when the preprocess has a key.
                        string colorSpaceDisplay = Resources.Dialogs_Image_ColorMange_CT;
                        if (!string.IsNullOrEmpty(image.ColorPreprocess.Key))
                        {
                            colorSpaceDisplay = string.Format(Resources.ValueGtValueFormat,
                                                                colorSpaceDisplay,
                                                                image.ColorPreprocess.GetColorSpaceDisplayStr());
                        }

                        switch (image.ColorPreprocess.TypeOfProfile)
                        {
                            case ProfileType.MxStandard:
                                {
                                    var tmp = "";

                                    // An MX preprocess stops the check here with one error, not
                                    // defined when no input MX profile is set and wrong profile
                                    // type otherwise; the colour spaces remain null.
                                    if (image.ColorPreprocess.TypeOfProfile == ProfileType.MxStandard)
                                    {
                                        if (string.IsNullOrEmpty(image.ColorPreprocess.InputProfileMX))
                                        {
                                            tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                            errors.Add(CreateError(image, tmp));
                                            return QuarorioResultFactory.GetSuccess();
                                        }

                                        tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    MxProfileInfo mxinfo = null;
                                    if (string.IsNullOrEmpty(image.ColorPreprocess.InputProfileMX))
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (File.Exists(image.ColorPreprocess.InputProfileMX) == false)
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            image.ColorPreprocess.InputProfileMX, out mxinfo) == false)
                                    {
                                        tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //
                                    // if the MX profile was defined we must check if it a valid mx profile.
                                    if (mxinfo == null)
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (!mxinfo.UsePrinterCalibration)
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_CTPrinterCaliNotUsed, image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //InCS
                                    preprozInCS = mxinfo.InputCS;
                                    if (ColorSpaceDefinitionCheck(preprozInCS, image.ColorPreprocess.Key))
                                    {
                                        tmp = String.Format(Resources.ErrMsg_PreProz_InvalidCS, String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, colorSpaceDisplay, Resources.IccOutput), image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //OutCS
                                    preprozOutCS = mxinfo.OutputCS;
                                }
                                break;
                            case ProfileType.IccStandard:
                                // Validation of the input ICC is skipped for PS and PDF sources
                                // that take their embedded profile when one is defined.
                                bool avoidIccValidationForPdfPS = image.SourceImageDescription.FileTypeEnum == FileType.iftPS
                                                                     ||
                                                                     image.SourceImageDescription.FileTypeEnum == FileType.iftPDF;
                                avoidIccValidationForPdfPS = avoidIccValidationForPdfPS &&
                                                              image.ColorPreprocess.UseEmbedded ==
                                                              EmbeddedICCProfile.EmbeddedIfDefined;

                                string strIccProfile = string.Empty;
                                string strIccEnbedded = string.Empty;
                                // The input check sets preprozInCS and the input profile name; the
                                // output check sets preprozOutCS and its name. Both add messages
                                // for problems and return success.
                                IQuarorioResult innerRes = CheckInputICCProfile(image.ColorPreprocess, imgFileName, errors,
                                                                                    ref preprozInCS, image, colorSpaceDisplay,
                                                                                    avoidIccValidationForPdfPS, image, ref strIccProfile);
                                if (!innerRes.Succeeded)
                                {
                                    return innerRes;
                                }

                                innerRes = CheckOutputICCProfile(image.ColorPreprocess,ref errors,
                                                                                    ref preprozOutCS, image, colorSpaceDisplay,
                                                                                    ref strIccEnbedded);
                                if (!innerRes.Succeeded)
                                {
                                    return innerRes;
                                }

                                // The same name for input and output adds an info message and
                                // returns at once, so later chain items are not checked in that
                                // case.
                                if (!string.IsNullOrEmpty(strIccProfile) && !string.IsNullOrEmpty(strIccEnbedded) && strIccProfile == strIccEnbedded)
                                {
                                    var profile = Resources.IccProfileType;
                                    var tmp = string.Format(Resources.ErrorMsg_SameICC, profile, colorSpaceDisplay);
                                    errors.Add(CreateInfo(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                break;
                        }
                    }
                    else if (image.ProcessPDF == PDFProcessing.XoneXthree && System.IO.File.Exists(image.ColorPreprocess.OutputProfileICC))
                    {
                        // When the chain is not in use but PDF processing is XoneXthree and the
                        // output ICC exists, a conversion forced for CT or LW gets info messages:
                        // one when the output profile name differs from the embedded profile name,
                        // one when the source is not PdfX conform.
                        if (image.ConversionTypeForCt == ConversionType.AlwaysConvert || image.ConversionTypeForLw == ConversionType.AlwaysConvert)
                        {
                            string preprozICCProfilName = GetIccProfileName(image.ColorPreprocess.OutputProfileICC);

                            string embeddedICCProfilName = GetIccProfileName(image.SourceImageDescription.EmbeddedProfileName);


                            // Names come from GetIccProfileName, so the internal profile names are
                            // compared when readable and file names otherwise.
                            if (preprozICCProfilName != embeddedICCProfilName)
                            {
                                var sourceImgInfo = System.IO.Path.GetFileName(image.SourceImageDescription.FileName) + string.Format(Resources.InfoMsg_MJMPDFPageNo, image.SourceImageDescription.PageNo);
                                var iccProfile = Resources.IccProfileType;
                                var tmpMsgGroup = string.Format(Resources.InfoMsg_MJMPDFConversion, Resources.Conversion_CT_LW, embeddedICCProfilName, sourceImgInfo, iccProfile, preprozICCProfilName);
                                errors.Add(CreateInfo(image, tmpMsgGroup));
                            }


                            if (!image.SourceImageDescription.IsPdfXConform)
                            {
                                var tmpMsgOutputIntent = string.Format(Resources.InfoMsg_MJMPDFOutputIntentConversionUsedWithoutPDFX);
                                errors.Add(CreateInfo(image, tmpMsgOutputIntent));
                            }
                        }
                    }

                    // Later chain items are checked even when the head item is not in use.
                    if (image.ColorPreprocess.nextItem != null)
                    {
                        SetOtherPreprozCSForCT(image, image.ColorPreprocess.nextItem, imgFileName,
                                                  errors, ref preprozInCS, ref preprozOutCS);
                    }

                }
                catch (Exception exc)
                {
                    return QuarorioResultFactory.GetErrorFromException(new Exception("Preprocessing Validation", exc));
                }

                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Returns the profile's internal name when the profile info can be read and the name
            /// is set, otherwise the file name part of the path; for an unreadable C:\p\a.icc that
            /// is a.icc.
            /// </summary>
            private string GetIccProfileName(string profile)
            {
                ICCProfileInfo iccInfo;
                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(profile, out iccInfo))
                {
                    if (iccInfo != null && !string.IsNullOrEmpty(iccInfo.ProfileName))
                    {
                        return iccInfo.ProfileName;
                    }
                }
                return System.IO.Path.GetFileName(profile);
            }

            /// <summary>
            /// Checks the input ICC of one preprocess item; preprozInCS is set once the profile
            /// info is read and profileName once the colour space also fits the item's key. Each
            /// problem adds one message and returns success, leaving the remaining ref values as
            /// they were.
            /// </summary>
            private IQuarorioResult CheckInputICCProfile(IColorPreprocess colorPreprocess,
                string imgFileName,
                IList<IError<IJobElement>> errors,
                ref ColorSpace? preprozInCS, IImage image, string errInfo, bool avoidIccValidationForPdfPS, IImage elem, ref string profileName)
            {
                string inputProfileICC = colorPreprocess.InputProfileICC;
                // With EmbeddedIfDefined the image file itself is read as the profile source; for
                // PS and PDF that case returns at once and leaves preprozInCS unchanged.
                if (colorPreprocess.UseEmbedded == EmbeddedICCProfile.EmbeddedIfDefined)
                {
                    inputProfileICC = imgFileName;
                    if (avoidIccValidationForPdfPS)
                    {
                        return QuarorioResultFactory.GetSuccess();
                    }
                }

                if (string.IsNullOrEmpty(inputProfileICC))
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, errInfo, Resources.IccInput));
                    errors.Add(CreateError(elem, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                // replace file system tag
                string basePath = this._cpSystem.SystemDB.GetInstalationPath();
                // The *FileSystem* token in stored paths stands for the installation path.
                inputProfileICC = inputProfileICC.Replace("*FileSystem*", basePath);
                // this is in some wiered UNC path name conventions
                if (inputProfileICC.Contains(@"\\"))
                {
                    // Doubled backslashes are collapsed. Example: \\server\\share\a.icc first
                    // becomes \server\share\a.icc and then gets one backslash back in front,
                    // giving \\server\share\a.icc; C:\\dir\a.icc becomes C:\dir\a.icc.
                    if (inputProfileICC.StartsWith(@"\\"))
                    {
                        // special UNC starts with \\
                        // so we ignore all following \\ !!
                        inputProfileICC = @"\" + inputProfileICC.Replace(@"\\", @"\");
                    }
                    else
                    {
                        inputProfileICC = inputProfileICC.Replace(@"\\", @"\");
                    }
                }


                ICCProfileInfo iccinfo = null;
                // Existence is checked before the profile info is read, so a missing file and an
                // unreadable one get different messages.
                if (File.Exists(inputProfileICC) == false)
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, inputProfileICC);
                    errors.Add(CreateError(elem, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(inputProfileICC, out iccinfo) == false)
                {
                    var tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, inputProfileICC);
                    errors.Add(CreateError(elem, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                // A device link profile only adds an info message; checking continues.
                if (iccinfo != null && iccinfo.IsDeviceLink)
                {
                    string profile = Resources.IccProfileType;
                    string tmp = string.Format(Resources.InfoMsg_Preproz_NoRdInt4DevLink, profile);
                    errors.Add(CreateInfo(elem, tmp));

                }

                if (iccinfo == null)
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, colorPreprocess.OutputProfileICC);
                    errors.Add(CreateError(elem, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                // incs
                preprozInCS = iccinfo.CS;
                // The colour space is stored before this check, so a mismatch is reported while
                // the caller still sees the profile's colour space.
                if (ColorSpaceDefinitionCheck(preprozInCS, colorPreprocess.Key))
                {
                    var tmp = String.Format(Resources.ErrMsg_PreProz_InvalidCS,
                                            String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, errInfo,
                                                          Resources.IccOutput), inputProfileICC);
                    errors.Add(CreateError(elem, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }
                // Reached only when every check passed; the name is later compared with the output
                // profile's name.
                profileName = GetICCProfileName(inputProfileICC, iccinfo);
                return QuarorioResultFactory.GetSuccess();

            }

            /// <summary>
            /// Prefers the internal profile name, otherwise takes the text after the last
            /// backslash. Example: C:\p\a.icc gives a.icc, and a path without backslashes comes
            /// back unchanged.
            /// </summary>
            private string GetICCProfileName(string filepathname, ICCProfileInfo iCCProfileInfo)
            {
                if (!string.IsNullOrEmpty(iCCProfileInfo.ProfileName))
                {
                    return iCCProfileInfo.ProfileName;
                }

                if (string.IsNullOrEmpty(filepathname))
                {
                    //profileName remains string.Empty
                    return string.Empty;
                }

                string[] fileNameElements = filepathname.Split('\\');
                return fileNameElements[fileNameElements.Length - 1];
            }

            /// <summary>
            /// Checks the output ICC of a preprocess item the way the input is checked, without the
            /// embedded-profile, path-rewriting and key checks; preprozOutCS and profileName are
            /// set only when the profile info is read.
            /// </summary>
            private IQuarorioResult CheckOutputICCProfile(IColorPreprocess colorPreprocess,
                
                ref IList<IError<IJobElement>> errors,
                ref ColorSpace? preprozOutCS, IImage image, string errInfo, ref string profileName)
            {

                ICCProfileInfo iccinfo = null;
                if (string.IsNullOrEmpty(colorPreprocess.OutputProfileICC))
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, errInfo, Resources.IccOutput));
                    errors.Add(CreateError(image, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                if (!File.Exists(colorPreprocess.OutputProfileICC))
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, colorPreprocess.OutputProfileICC);
                    errors.Add(CreateError(image, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(colorPreprocess.OutputProfileICC, out iccinfo) == false)
                {
                    var tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, colorPreprocess.OutputProfileICC);
                    errors.Add(CreateError(image, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                // validate
                if (iccinfo == null)
                {
                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, colorPreprocess.OutputProfileICC);
                    errors.Add(CreateError(image, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }

                preprozOutCS = iccinfo.CS;
                profileName = GetICCProfileName(colorPreprocess.OutputProfileICC, iccinfo);
                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Returns true on a mismatch between the colour space and the item's key, that is when
            /// an error must be reported; a missing colour space or key is not a mismatch.
            /// </summary>
            private bool ColorSpaceDefinitionCheck(ColorSpace? preprozInCS, string key)
            {
                if (!preprozInCS.HasValue || string.IsNullOrEmpty(key))
                {
                    return false;
                }

                // The enum name is lowercased and compared with cs plus the lowercased key.
                // Example: csCMYK with key CMYK gives cscmyk on both sides and passes; csLAB with
                // key CMYK gives cslab against cscmyk and fails; a CMYK profile is also accepted
                // for key Gray.
                string csActual = preprozInCS.ToString().ToLower();
                string csExpected = "cs" + key.ToLower();
                if (csActual == csExpected || (csActual == "cscmyk" && csExpected == "csgray"))
                {
                    return false;
                }

                return true;
            }


            /// <summary>
            /// Checks one later item of the CT chain and recurses into its successor; colour spaces
            /// set here overwrite those of earlier items, and an MX item ends the recursion with
            /// its message.
            /// </summary>
            private IQuarorioResult SetOtherPreprozCSForCT(IImage image,
                                                              IColorPreprocess preprocess,
                                                              string imgFileName,
                                                              IList<IError<IJobElement>> errors,
                                                              ref ColorSpace? preprozInCS,
                                                              ref ColorSpace? preprozOutCS)
            {
                if (preprocess.InUse)
                {
                    string colorSpaceDisplay = Resources.Dialogs_Image_ColorMange_CT;
                    if (!string.IsNullOrEmpty(preprocess.Key))
                    {
                        colorSpaceDisplay = string.Format(Resources.ValueGtValueFormat,
                                                            colorSpaceDisplay,
                                                            preprocess.GetColorSpaceDisplayStr());
                    }

                    switch (preprocess.TypeOfProfile)
                    {
                        case ProfileType.MxStandard:
                            {
                                // As in SetPreprozCSForCT, an MX item adds one error, not defined
                                // or wrong profile type, and returns.
                                if (preprocess.TypeOfProfile == ProfileType.MxStandard)
                                {
                                    if (string.IsNullOrEmpty(preprocess.InputProfileMX))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }
                                    else
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }
                                }
                                else
                                {
                                    MxProfileInfo mxinfo = null;
                                    if (string.IsNullOrEmpty(preprocess.InputProfileMX))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (File.Exists(preprocess.InputProfileMX) == false)
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            preprocess.InputProfileMX, out mxinfo) == false)
                                    {
                                        var tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //
                                    // if the MX profile was defined we must check if it a valid mx profile.
                                    if (mxinfo == null)
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    // incs
                                    preprozInCS = mxinfo.InputCS;
                                    if (ColorSpaceDefinitionCheck(preprozInCS, preprocess.Key))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_PreProz_InvalidCS,
                                                                    String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, colorSpaceDisplay, Resources.IccOutput),
                                                                    preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    // outcs
                                    preprozOutCS = mxinfo.OutputCS;
                                }
                            }
                            break;
                        // ICC items get the same input and output checks as the head item, but
                        // identical input and output names are not reported here.
                        case ProfileType.IccStandard:
                            bool avoidIccValidationForPdfPS = image.SourceImageDescription.FileTypeEnum == FileType.iftPS
                                                              ||
                                                              image.SourceImageDescription.FileTypeEnum == FileType.iftPDF;
                            avoidIccValidationForPdfPS = avoidIccValidationForPdfPS &&
                                                          preprocess.UseEmbedded == EmbeddedICCProfile.EmbeddedIfDefined;


                            string strIccProfile = string.Empty;
                            string icc = string.Empty;
                            IQuarorioResult res = CheckInputICCProfile(preprocess, imgFileName, errors,
                                                                                ref preprozInCS, image, colorSpaceDisplay,
                                                                                avoidIccValidationForPdfPS, image, ref strIccProfile);
                            if (!res.Succeeded)
                            {
                                return res;
                            }

                            //resOut
                            res = CheckOutputICCProfile(preprocess, ref errors,
                                                       ref preprozOutCS, image, colorSpaceDisplay, ref icc);
                            if (!res.Succeeded)
                            {
                                return res;
                            }
                            break;
                    }
                }

                // The successor is checked whether or not this item is in use, and its result
                // becomes this method's result.
                if (preprocess.nextItem != null)
                {
                    return SetOtherPreprozCSForCT(image, preprocess.nextItem, imgFileName, errors, ref preprozInCS, ref preprozOutCS);
                }

                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// LW counterpart of SetPreprozCSForCT with the same checks on ColorPreprocessForLW and
            /// its chain; here the chain's result is returned, and the whole LW chain is skipped
            /// when the image reuses the CT preprocessing for LW.
            /// </summary>
            private IQuarorioResult SetPreprozCSForLW(IImage image,
                                                    string imgFileName,
                                                    IList<IError<IJobElement>> errors,
                                                    out ColorSpace? preprozInCS,
                                                    out ColorSpace? preprozOutCS)
            {
                preprozInCS = null;
                preprozOutCS = null;

                // With the CT preprocessing reused for LW, both colour spaces stay null, so the LW
                // comparison in StandardValidation runs as if there were no preprocessing.
                if (image.UseCTColorPreprocessForLW)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                // first check the preprocessing LW backwards compatibility to v31
                try
                {

                    // 1 check the main/core items
                    if (image.ColorPreprocessForLW != null && image.ColorPreprocessForLW.InUse)
                    {
                        // Label used in messages: LW, followed by the colour space display string
                        // when the preprocess has a key.
                        string colorSpaceDisplay = Resources.Dialogs_Image_ColorMange_LW;
                        if (!string.IsNullOrEmpty(image.ColorPreprocessForLW.Key))
                        {
                            colorSpaceDisplay = string.Format(Resources.ValueGtValueFormat,
                                                                colorSpaceDisplay,
                                                                image.ColorPreprocessForLW.GetColorSpaceDisplayStr());
                        }

                        switch (image.ColorPreprocessForLW.TypeOfProfile)
                        {
                            case ProfileType.MxStandard:
                                {
                                    var tmp = "";

                                    // An MX item ends the LW check with one error, as in the CT
                                    // chain.
                                    if (image.ColorPreprocessForLW.TypeOfProfile == ProfileType.MxStandard)
                                    {
                                        if (string.IsNullOrEmpty(image.ColorPreprocessForLW.InputProfileMX))
                                        {
                                            tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                            errors.Add(CreateError(image, tmp));
                                            return QuarorioResultFactory.GetSuccess();
                                        }

                                        tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocessForLW.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    MxProfileInfo mxinfo = null;
                                    if (string.IsNullOrEmpty(image.ColorPreprocessForLW.InputProfileMX))
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (File.Exists(image.ColorPreprocessForLW.InputProfileMX) == false)
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, image.ColorPreprocessForLW.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            image.ColorPreprocessForLW.InputProfileMX, out mxinfo) == false)
                                    {
                                        tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, image.ColorPreprocessForLW.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //
                                    // if the MX profile was defined we must check if it a valid mx profile.
                                    if (mxinfo == null)
                                    {
                                        tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocessForLW.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //InCS
                                    preprozInCS = mxinfo.InputCS;
                                    if (ColorSpaceDefinitionCheck(preprozInCS, image.ColorPreprocess.Key))
                                    {
                                        tmp = String.Format(Resources.ErrMsg_PreProz_InvalidCS, String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, colorSpaceDisplay, Resources.IccOutput), image.ColorPreprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //OutCS
                                    preprozOutCS = mxinfo.OutputCS;
                                }
                                break;
                            case ProfileType.IccStandard:
                                // ICC items get the input and output checks, and identical names
                                // add an info message and return, as for CT.
                                bool avoidIccValidationForPdfPS = image.SourceImageDescription.FileTypeEnum == FileType.iftPS
                                                                     ||
                                                                     image.SourceImageDescription.FileTypeEnum == FileType.iftPDF;
                                avoidIccValidationForPdfPS = avoidIccValidationForPdfPS &&
                                                              image.ColorPreprocessForLW.UseEmbedded ==
                                                              EmbeddedICCProfile.EmbeddedIfDefined;

                                string strIccProfile = string.Empty;
                                string strIccEmbedded = string.Empty;
                                IQuarorioResult innerRes = CheckInputICCProfile(image.ColorPreprocessForLW, imgFileName, errors,
                                                                                    ref preprozInCS, image, colorSpaceDisplay,
                                                                                    avoidIccValidationForPdfPS, image, ref strIccProfile);
                                if (!innerRes.Succeeded)
                                {
                                    return innerRes;
                                }

                                innerRes = CheckOutputICCProfile(image.ColorPreprocessForLW, ref errors,
                                                                                   ref preprozOutCS, image, colorSpaceDisplay,
                                                                                   ref strIccEmbedded);
                                
                            
                                if (!innerRes.Succeeded)
                                {
                                    return innerRes;
                                }
                            

                                if (!string.IsNullOrEmpty(strIccProfile) && !string.IsNullOrEmpty(strIccEmbedded) && strIccProfile == strIccEmbedded)
                                {
                                    var strIccType = Resources.IccProfileType;
                                    var tmp = string.Format (Resources.ErrorMsg_SameICC, strIccType, colorSpaceDisplay);
                                    errors.Add(CreateInfo(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                break;
                        }
                    }

                    // next items are part of the tree
                    if (image.ColorPreprocessForLW.nextItem != null)
                    {
                        // Unlike the CT chain, the successor's result is returned here.
                        return SetOtherPreprozCSForLW(image, image.ColorPreprocessForLW.nextItem,
                                                        imgFileName, errors,
                                                        ref preprozInCS, ref preprozOutCS);
                    }
                }
                catch (Exception exc)
                {
                    return QuarorioResultFactory.GetErrorFromException(new Exception("Preprocessing Validation", exc));
                }

                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Checks one later item of the LW chain and recurses into its successor like
            /// SetOtherPreprozCSForCT; unlike that method, identical input and output ICC names
            /// here add an info message and return.
            /// </summary>
            private IQuarorioResult SetOtherPreprozCSForLW(IImage image,
                                                                IColorPreprocess preprocess,
                                                                string imgFileName,
                                                                IList<IError<IJobElement>> errors,
                                                                ref ColorSpace? preprozInCS,
                                                                ref ColorSpace? preprozOutCS)
            {
                if (preprocess.InUse)
                {
                    string colorSpaceDisplay = Resources.Dialogs_Image_ColorMange_LW;
                    if (!string.IsNullOrEmpty(preprocess.Key))
                    {
                        colorSpaceDisplay = string.Format(Resources.ValueGtValueFormat,
                                                            colorSpaceDisplay,
                                                            preprocess.GetColorSpaceDisplayStr());
                    }

                    switch (preprocess.TypeOfProfile)
                    {
                        case ProfileType.MxStandard:
                            {
                                // MX items end the recursion with one error.
                                if (preprocess.TypeOfProfile == ProfileType.MxStandard)
                                {
                                    if (string.IsNullOrEmpty(preprocess.InputProfileMX))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }
                                    else
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }
                                }
                                else
                                {
                                    MxProfileInfo mxinfo = null;
                                    if (string.IsNullOrEmpty(preprocess.InputProfileMX))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_NotDefinded, colorSpaceDisplay);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (File.Exists(preprocess.InputProfileMX) == false)
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_FileNotFound, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            preprocess.InputProfileMX, out mxinfo) == false)
                                    {
                                        var tmp = string.Format(Resources.ErrMsg_Preproz_ProfileInfo, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    //
                                    // if the MX profile was defined we must check if it a valid mx profile.
                                    if (mxinfo == null)
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    // incs
                                    preprozInCS = mxinfo.InputCS;
                                    if (ColorSpaceDefinitionCheck(preprozInCS, preprocess.Key))
                                    {
                                        string tmp = String.Format(Resources.ErrMsg_PreProz_InvalidCS,
                                                                    String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, colorSpaceDisplay, Resources.IccOutput),
                                                                    preprocess.InputProfileMX);
                                        errors.Add(CreateError(image, tmp));
                                        return QuarorioResultFactory.GetSuccess();
                                    }

                                    // outcs
                                    preprozOutCS = mxinfo.OutputCS;
                                }
                            }
                            break;
                        case ProfileType.IccStandard:
                            bool avoidIccValidationForPdfPS = image.SourceImageDescription.FileTypeEnum == FileType.iftPS
                                                              ||
                                                              image.SourceImageDescription.FileTypeEnum == FileType.iftPDF;
                            avoidIccValidationForPdfPS = avoidIccValidationForPdfPS &&
                                                          preprocess.UseEmbedded == EmbeddedICCProfile.EmbeddedIfDefined;

                            string strIccProfile = string.Empty;
                            string strIccEmdedded = string.Empty;

                            IQuarorioResult res = CheckInputICCProfile(preprocess, imgFileName, errors,
                                                                                ref preprozInCS, image, colorSpaceDisplay,
                                                                                avoidIccValidationForPdfPS, image, ref strIccProfile);
                            if (!res.Succeeded)
                            {
                                return res;
                            }

                            res = CheckOutputICCProfile(preprocess, ref errors,
                                                        ref preprozOutCS, image, colorSpaceDisplay,
                                                        ref strIccEmdedded);
                            if (!res.Succeeded)
                            {
                                return res;
                            }
                            if (!string.IsNullOrEmpty(strIccProfile) && !string.IsNullOrEmpty(strIccEmdedded) && strIccProfile == strIccEmdedded)
                            {
                                var strIccType = Resources.IccProfileType;
                                var tmp = string.Format(Resources.ErrorMsg_SameICC, strIccType, colorSpaceDisplay);
                                errors.Add(CreateInfo(image, tmp));
                                return QuarorioResultFactory.GetSuccess();
                            }
                            break;
                    }
                }

                // next items are part of the tree
                if (preprocess.nextItem != null)
                {
                    // The successor is checked whether or not this item is in use.
                    return SetOtherPreprozCSForLW(image, preprocess.nextItem,
                                                    imgFileName, errors,
                                                    ref preprozInCS, ref preprozOutCS);
                }

                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Adds an info message when an IsRipCandidate image uses an RGB monitor MX standard
            /// with XoneXthree PDF processing, and returns success in every case.
            /// </summary>
            private IQuarorioResult ColorProcessStdPdfX(IImage image, IList<IError<IJobElement>> errors)
            {
                if (ImageTool.IsRipCandidate(image))
                {
                    if (ImageTool.GetStandardMxProfileType(image.ColorProcess) ==
                        MxProfileType.RGBMonitorStandard)
                    {
                        if (image.ProcessPDF == PDFProcessing.XoneXthree)
                        {
                            string tmp = Resources.InfoMsg_PDFXprozNotAvailableForRgbStandard;
                            errors.Add(CreateInfo(image, tmp));
                        }
                    }
                }
                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Reads the input and output colour spaces of the standard profile chosen by the
            /// image's profile type, checking that its files exist, can be read and match the
            /// checksums stored with the standard. Each problem adds one message and returns
            /// success with the colour spaces still null; exceptions, including a UsedProfile of
            /// another type than the case casts to, give a failed result.
            /// </summary>
            private IQuarorioResult ColorProcessStdCS(IImage image,
                                                string imgFileName,
                                                IList<IError<IJobElement>> errors,
                                                out ColorSpace? inCS,
                                                out ColorSpace? outCS,bool isEmbedded)
            {
                inCS = null;
                outCS = null;
                try
                {

                    #region Fill ICC standard info

                    // Profile types without a case here leave both colour spaces null.
                    switch (image.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxStandard:
                            {
                                IMX icc = (IMX)image.ColorProcess.UsedProfile;
                                bool dpInStdFile = true;
                                // The dot-proof profile is preferred and the contone profile is
                                // used when no dot-proof profile is set; dpInStdFile records which
                                // one was taken so the matching stored checksum is compared.
                                string profileName = icc.DotProofProfile;
                                if (string.IsNullOrEmpty(profileName))
                                {
                                    dpInStdFile = false;
                                    profileName = icc.ContoneProfile;
                                }

                                MxProfileInfo mxinfo = null;
                                if (string.IsNullOrEmpty(profileName))
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_NotDefined, "Mx");
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (File.Exists(profileName) == false)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_FileNotFound, profileName);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(profileName, out mxinfo) == false)
                                {
                                    var tmp = string.Format(Resources.ErrMsg_CPStd_ProfileInfo, profileName);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                //
                                // if the MX profile was defined we must check if it a valid mx profile.
                                if (mxinfo == null)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.InputProfileMX);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (!mxinfo.UsePrinterCalibration)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_Preproz_PrinterCaliNotUsed,
                                                            profileName);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // Compared against the standard's stored dot-proof or contone
                                // checksum according to dpInStdFile; a failed pool lookup stops
                                // here, a mismatch is a message.
                                IQuarorioResult res = CheckCheckSum(image, errors, dpInStdFile, profileName, mxinfo.Checksum,isEmbedded);
                                if (!res.Succeeded)
                                {
                                    return res;
                                }
                                string secondProfileName = icc.ContoneProfile;
                                if (!dpInStdFile)
                                {
                                    secondProfileName = icc.DotProofProfile;
                                }
                                MxProfileInfo mxinfo1;
                                // The other profile is checked too when it differs from the first
                                // and its info can be read; its mismatch messages are added, but
                                // its result does not end the method.
                                if (profileName != secondProfileName && WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            secondProfileName, out mxinfo1) == true && mxinfo1 != null)
                                {
                                    // we try to check the other profile
                                    CheckCheckSum(image, errors, !dpInStdFile, secondProfileName, mxinfo1.Checksum,isEmbedded);
                                }

                                // A dot-proof profile with the Mx4 extension on proof type 0 gives
                                // an info message and returns before the colour spaces are set.
                                if (dpInStdFile == true && mxinfo.IsMx4Ext && image.ColorProcess.ProofType == 0)
                                {
                                    string tmp = String.Format(Resources.Dialog_Standard_DotProofWrongTypeTip, profileName);
                                    errors.Add(CreateInfo(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // incs
                                inCS = mxinfo.InputCS;
                                outCS = mxinfo.OutputCS;
                            }
                            break;
                        case ProfileType.IccStandard:
                            {
                                // The input profile can be swapped for an embedded one: with
                                // XoneXthree processing and an available definition, the embedded
                                // profile file is used when it exists, otherwise the configured
                                // input profile stays; in every other case the image file itself
                                // is read.
                                IICC icc = (IICC)image.ColorProcess.UsedProfile;
                                string inputProfileICC = icc.InputProfile;
                                // special call because it could be a standard
                                if (icc.UseEmbeddedICC)
                                {
                                    if (image.SourceImageDescription.XoneXthreeDefinitionAvailable &&
                                        image.ProcessPDF == PDFProcessing.XoneXthree)
                                    {
                                        if (File.Exists(image.SourceImageDescription.EmbeddedProfileName))
                                        {
                                            inputProfileICC = image.SourceImageDescription.EmbeddedProfileName;
                                        }
                                    }
                                    else
                                    {
                                        inputProfileICC = imgFileName;
                                    }
                                }

                                ICCProfileInfo iccinfo = null;
                                if (string.IsNullOrEmpty(inputProfileICC))
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_NotDefined, "ICC Input");
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (File.Exists(inputProfileICC) == false)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_FileNotFound, inputProfileICC);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(inputProfileICC, out iccinfo) == false)
                                {
                                    var tmp = string.Format(Resources.ErrMsg_CPStd_ProfileInfo, inputProfileICC);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // validate
                                if (iccinfo == null)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.OutputProfileICC);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // incs
                                inCS = iccinfo.CS;


                                // The output profile gets the same four checks as the input
                                // profile.
                                if (string.IsNullOrEmpty(icc.OutputProfile))
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_NotDefined, "ICC Output");
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (File.Exists(icc.OutputProfile) == false)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_FileNotFound, icc.OutputProfile);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(icc.OutputProfile,
                                                out iccinfo) == false)
                                {
                                    var tmp = string.Format(Resources.ErrMsg_CPStd_ProfileInfo, icc.OutputProfile);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (iccinfo == null)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.OutputProfileICC);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // outcs
                                outCS = iccinfo.CS;
                            }
                            break;
                        case ProfileType.MxdMxn:
                            {
                                IMXN mxn = (IMXN)image.ColorProcess.UsedProfile;
                                // The dot-proof profile is used only for proof type 0 when one is
                                // set; every other case uses the contone profile. Example: proof
                                // type 0 with an empty dot-proof profile falls back to contone.
                                bool isContone = image.ColorProcess.ProofType == 0 && !string.IsNullOrEmpty(mxn.DotProofProfile) ? false : true;
                                string profileName = isContone ? mxn.ContoneProfile : mxn.DotProofProfile;

                                ICCProfileInfo iccinfo = null;
                                if (string.IsNullOrEmpty(profileName))
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_NotDefined, "Mxn");
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (File.Exists(profileName) == false)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_CPStd_FileNotFound, profileName);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                if (WrapperFactorySingleton.Factory.TryGetIccProfileInfo(profileName, out iccinfo) == false)
                                {
                                    var tmp = string.Format(Resources.ErrMsg_CPStd_ProfileInfo, profileName);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // validate
                                if (iccinfo == null)
                                {
                                    var tmp = String.Format(Resources.ErrMsg_Preproz_WrongProfileType, image.ColorPreprocess.OutputProfileICC);
                                    errors.Add(CreateError(image, tmp));
                                    return QuarorioResultFactory.GetSuccess();
                                }

                                // incs
                                inCS = iccinfo.CS;
                                // The output colour space of an mxn standard is fixed to CMYK
                                // rather than read from the profile.
                                outCS = ColorSpace.csCMYK;

                                // The first profile is checked against the dot-proof checksum when
                                // it is the dot-proof profile, hence !isContone.
                                IQuarorioResult res = CheckCheckSum(image, errors, !isContone, profileName, iccinfo.Checksum,isEmbedded);
                                if (!res.Succeeded)
                                {
                                    return res;
                                }

                                // The other profile's checksum is checked when it can be read as
                                // MX profile info; a failed lookup here does not end the method.
                                string secondProfileName = isContone ? mxn.DotProofProfile : mxn.ContoneProfile;
                                MxProfileInfo mxinfo1;
                                if (WrapperFactorySingleton.Factory.TryGetMxProfileInfo(
                                            secondProfileName, out mxinfo1) == true && mxinfo1 != null)
                                {
                                    var tmp = CheckCheckSum(image, errors, isContone, secondProfileName, mxinfo1.Checksum,isEmbedded);
                                }
                            }
                            break;
                    }
                    #endregion
                }
                catch (Exception exc)
                {
                    return QuarorioResultFactory.GetErrorFromException(new Exception("ColorProcessStandard Validation", exc));
                }
                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Compares a profile checksum with the one stored for the image's standard detail,
            /// choosing the dot-proof or contone entry and the context or regular pool. A mismatch
            /// adds one error and still returns success; only a failed pool lookup gives a failed
            /// result.
            /// </summary>
            private IQuarorioResult CheckCheckSum(IImage image, IList<IError<IJobElement>> errors, bool checkDotProofProfile, string profile, uint profileCheckSum ,bool isEmbedded)
            {
                uint stdProfileCheckSum = 0;
                IQuarorioResult res;
                if (isEmbedded)
                {
                    res = _cpSystem.SystemPools.StdPool.GetContextStandardProfileInfo(image.ColorProcess.StandardDetailID, checkDotProofProfile,
                                                                                                  out stdProfileCheckSum);
                }
                else
                {
                    res = _cpSystem.SystemPools.StdPool.GetStandardProfileInfo(image.ColorProcess.StandardDetailID, checkDotProofProfile,
                                                                                              out stdProfileCheckSum);
                }
                if (!res.Succeeded)
                {
                    return res;
                }

                // A stored checksum of 0 means nothing to compare. Example: stored 0 skips the
                // check whatever the file's checksum; stored 17 against file 18 gives the mismatch
                // error.
                if (stdProfileCheckSum != 0 && profileCheckSum != stdProfileCheckSum)
                {
                    string tmp = String.Format(Resources.ErrMsg_CPStd_ChechsumMismatch, profile);
                    errors.Add(CreateError(image, tmp));
                    return QuarorioResultFactory.GetSuccess();
                }
                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// Compares the colour space chain image, preprocessing, standard, printer and adds at
            /// most one error for the first break it finds; it returns success in every case.
            /// </summary>
            private IQuarorioResult CheckColorSpaces(IImage image,
                                                        ColorSpace imageCS,
                                                        ColorSpace? preprozInCS, ColorSpace? preprozOutCS,
                                                        ColorSpace? inCS, ColorSpace? outCS,
                                                        ColorSpace? outPrinterCS,
                                                        IList<IError<IJobElement>> errors)
            {
                // A gray image in front of a CMYK standard input is accepted, so the image-side
                // comparisons skip it.
                bool imageIsK = imageCS == ColorSpace.csGray && inCS == ColorSpace.csCMYK;

                // first validate the complete chain
                string groupMsg;
                // With no complete preprocessing (either colour space missing) the image is
                // compared with the standard input through IsCSDifferent, which lets CMYK and LAB
                // pass for each other. Example: a CMYK image, a LAB standard input and a CMYK
                // standard output with a CMYK printer space give no error.
                if (!preprozInCS.HasValue || !preprozOutCS.HasValue)
                {
                    // overwritten job param
                    if (IsCSDifferent(imageCS, inCS) && imageIsK == false)
                    {
                        groupMsg = String.Format(Resources.ErrMsg_CP_ColorSpaceVal);
                        errors.Add(CreateError(image, groupMsg));
                    }
                    else if (outPrinterCS.HasValue)
                    {
                        // the output cs should be the same as the printer cs or output cs of cali file
                        if (outCS != outPrinterCS)
                        {
                            groupMsg = String.Format(Resources.ErrMsg_CP_ColorSpaceVal);
                            errors.Add(CreateError(image, groupMsg));
                        }
                    }
                }
                else
                {
                     // image: imageCS
                    // preproz: preprozInCS -> preprozOutCS
                    // Standard: standardInCS -> standardOutCS
                    // Printer: printerCalibrationCS
                    if (imageCS != preprozInCS && imageIsK == false)
                    {
                        // With preprocessing, the image must match the preprocessing input
                        // exactly, without the CMYK and LAB allowance used above. Example: a CMYK
                        // image in front of a LAB to CMYK preprocessing is reported here.
                        groupMsg = String.Format(Resources.ErrMsg_CP_ColorSpaceVal);
                        errors.Add(CreateError(image, groupMsg));
                    }
                    else if (preprozOutCS != inCS)
                    {
                        // Next the preprocessing output must equal the standard input; the printer
                        // comparison follows only when both earlier steps passed.
                        groupMsg = String.Format(Resources.ErrMsg_CP_ColorSpaceVal);
                        errors.Add(CreateError(image, groupMsg));
                    }
                    else if (outPrinterCS.HasValue)
                    {
                        // the output cs should be the same as the printer cs or output cs of cali file
                        if (outCS != outPrinterCS)
                        {
                            groupMsg = String.Format(Resources.ErrMsg_CP_ColorSpaceVal);
                            errors.Add(CreateError(image, groupMsg));
                        }
                    }
                }

                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// True when the colour spaces differ, except that CMYK and LAB in either order count
            /// as the same; a null inCS always differs.
            /// </summary>
            private bool IsCSDifferent(ColorSpace imageCS, ColorSpace? inCS)
            {
                if (imageCS != inCS
                    && !(imageCS == ColorSpace.csCMYK && inCS == ColorSpace.csLAB)
                    && !(imageCS == ColorSpace.csLAB && inCS == ColorSpace.csCMYK))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Treats a printer whose ink colour domain has members other than CMYK as a LAB
            /// device, and any other printer as CMYK.
            /// </summary>
            private ColorSpace GetPrinterCS(PrinterBase printer)
            {
                if (printer.Model.InkColorDomain.HasInkColorDomainNonCMYKMembers())
                {
                    return ColorSpace.csLAB;
                }

                return ColorSpace.csCMYK;
            }

            /// <summary>
            /// Printer colour space for the Image route, where no printer is looked up; it is CMYK
            /// in every case.
            /// </summary>
            private ColorSpace GetPrinterCS()
            {
                return ColorSpace.csCMYK;
            }
            #endregion StandardValidationHelperMethods

            #endregion StandardValidation
        }
}
