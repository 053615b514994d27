/*
 * Checks an image frame's strips and crop marks, along with the print settings around them, and
 * reports the problems it finds as warnings and errors. Validate takes the image and its strips
 * from the frame. It then runs the label, strip, internal-filter and marker checks in that order,
 * and stops at the first step whose result is not a success. Each step appends entries to the
 * shared valResults list, and most problems become entries rather than failed results. The pools
 * handed to Create supply printer, paper, strip-cache, device and licence data. The root element
 * set at construction decides which job the printer and paper come from.
 */
namespace QUARORIO.CP.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.CacheStructure.Utilities;
    using QUARORIO.CacheStructure.Validator;
    using QUARORIO.Caching.Globals;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CP.Printer;
    using QUARORIO.CP.Validation.Interfaces;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.ColorDefinition;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.ProductInfo;
    using QUARORIO.CPTypes.StaticFct;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Types.Enums;
    using QUARORIO.UIErrorUpdater;
    using StripCacheChannel = QUARORIO.CPTypes.Types.StripCacheItem.StripCacheChannel;
    using StripCacheItem = QUARORIO.CPTypes.Types.StripCacheItem;

    /// <summary>
    /// Validator for the add-ons of one image frame in the job navigator. It fills the fields it
    /// shares with StripsValidatorBase in Create and supplies the base class with its error-message
    /// texts and its device lookup through the overrides near the end.
    /// </summary>
    public class ImageAddOnsValidator : StripsValidatorBase, IValidator<IJobElement>
    {
        #region fields

        /// <summary>
        /// Set by SetJobRootElement only when the root element is a job. A later root that is not a
        /// job leaves the previous value in place.
        /// </summary>
        IJob _rootJobElement;

        /// <summary>
        /// Paper pool, used only to ask whether the job's paper size is a roll.
        /// </summary>
        IPaperPool _paperPool;

        /// <summary>
        /// Printer pool, used to look up the job's printer by its Guid for the measurement-device
        /// and filter checks.
        /// </summary>
        IPrinterPool _printerPool;

        /// <summary>
        /// Supplies the licence check for OpenColor strips under a BraraNex profile.
        /// </summary>
        IProductInfo _productInfo;

        /// <summary>
        /// Exact strip name that the ISO-norm check compares, case-sensitively, with ordinal string
        /// equality. A strip with this name that is enabled after (or together with) a spot-color
        /// strip suppresses the missing-spot-strip warning for device-link profiles.
        /// </summary>
        private static string QUARORIO_SPOTCOLOR_CONTROL_STRIP_V2 = "QUARORIO Spot Color Control Strip V2.0";

        #endregion

        #region properties

        /// <summary>
        /// Write-only property. It replaces the root element and runs the job-root caching again,
        /// so the job lookups that follow use the new root.
        /// </summary>
        internal IJobElement RootElement
        {
            set
            {
                _rootElement = value;
                SetJobRootElement();
            }
        }

        #endregion

        #region construction

        /// <summary>
        /// Private so that instances come only from Create, which fills the pools after this
        /// constructor has run.
        /// </summary>
        private ImageAddOnsValidator(IJobElement rootElement)
        {
            _rootElement = rootElement;
            SetJobRootElement();
        }

        /// <summary>
        /// Factory that builds the validator around the root element and sets the pools through an
        /// object initializer. The initializer runs after the constructor, so no pool may be used
        /// in the constructor or in SetJobRootElement.
        /// </summary>
        public static ImageAddOnsValidator Create(IJobElement rootElement, IStripPool stripPool, IPaperPool paperPool,
            IPrinterPool printerPool, IStandardPool standardPool, IMeasurementDevicePool devPool, IProductInfo productInfo)
        {
            return new ImageAddOnsValidator(rootElement)
            {
                _paperPool = paperPool,
                _printerPool = printerPool,
                _standardPool = standardPool,
                _productInfo = productInfo,
                _stripPool = stripPool,
                _devicePool = devPool
            };
        }

        #endregion

        #region methods

        /// <summary>
        /// Entry point per job element. It returns success at once for elements that FrameUtil does
        /// not resolve to an image with strips. Otherwise it chains the four checks, and each one
        /// adds its own result entries to valResults. The returned result turns into a failure only
        /// when a check returns one, for example a caught exception or an unreadable profile.
        /// Ordinary validation problems are reported through valResults while the return value
        /// stays a success.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // The trace line is written only when the general trace switch is at exactly Info. A
            // switch at Verbose writes nothing here.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + "Validate()");

            IImage image = null;
            List<IStrip> nakedStrips =null;
            // The out parameters receive the frame's image and its strips. A false return means
            // the element is not an image frame this validator handles, so the remaining steps
            // would have nothing to check.
            if (FrameUtil.GetImageAndStripsFromImageFrame(jobElement, out image, out nakedStrips) == false)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            
            // The cast relies on the FrameUtil call having accepted the element as an image frame.
            // A null element passes the cast as null, and MarkerValidate guards against that null
            // frame.
            IFrame frame  = (IFrame) jobElement;
            // The steps run in a fixed order. A failure in an earlier step skips every later one,
            // so, for example, an unreadable profile in StripValidate means the filter and marker
            // checks add no entries.
            var result = LabelValidate(frame, ref valResults);
            if (result.Succeeded == false)
            {
                return result;
            }

            // nakedStrips may be null. StripValidate then works with an empty description list,
            // but it still runs the ISO-norm check against the image channels.
            result = StripValidate(image, nakedStrips, ref valResults);
            if (result.Succeeded == false)
            {
                return result;
            }

            // Passes the frame so that the job-wide filter comparison can skip this frame's own
            // strips, which were already scanned for the reference filter.
            result = InternalStripFilters(frame, nakedStrips, ref valResults);
            if (result.Succeeded == false)
            {
                return result;
            }

            // Marker problems are added only as warnings. This step always returns success.
            result = MarkerValidate(frame, image, ref valResults);
            if (result.Succeeded == false)
            {
                return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Validation group this validator belongs to.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.JOBNAVIGATOR; }
        }

        /// <summary>
        /// A cast with "as" keeps non-job roots, such as a frame, from throwing here. Those roots
        /// reach their job later through ProxyUtil.ExtractParent in the checks that need a job.
        /// </summary>
        private void SetJobRootElement()
        {
            var j = _rootElement as IJob;
            if (j != null)
            {
                _rootJobElement = j;
            }
        }

        #region MarkerValidate

        /// <summary>
        /// Adds one MARKDIMENSION result keyed to the root element, even when it stays empty. It
        /// then fills the result with crop-mark warnings.
        /// </summary>
        private IQuarorioResult MarkerValidate(IFrame frame, IImage image, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // The result is added to the list before any check, so the caller sees an entry for
            // the marker group even when no warning is raised.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(_rootElement, UpdateGroup.MARKDIMENSION);
            valResults.Add(valRes);

            if (frame != null)
            {
                Caching.JobElements.Clip paperTintArea = frame.PaperTintArea;
                INettoMarker nettoMarker = frame.NettoMark;
                MarkerType markType = nettoMarker.Appear;

                // A coordinate of zero or less on any edge of the paper tint area counts as no
                // tint area. Only cross-style marks are then affected.
                if (paperTintArea.X0 <= 0 || paperTintArea.X1 <= 0 || paperTintArea.Y0 <= 0 || paperTintArea.Y1 <= 0)
                {
                    // The warning is raised once when any of the netto, middle or brutto marks is
                    // Cross or CropCross. Other mark types pass without a tint area.
                    if (markType == MarkerType.Cross || markType == MarkerType.CropCross
                        || frame.MiddleMark.Appear == MarkerType.Cross || frame.MiddleMark.Appear == MarkerType.CropCross
                        || frame.BruttoMark.Appear == MarkerType.Cross || frame.BruttoMark.Appear == MarkerType.CropCross)
                    {
                        MarkerError<IJobElement> error = new MarkerError<IJobElement>(_rootElement)
                        {
                            Rank = MsgRank.Warning,
                            Description = String.Format(Resources.WarnMsg_Marker_PaperTint)
                        };
                        valRes.errors.Add(error);
                    }
                }

                // The overlap check uses only the netto mark's four offsets and applies only when
                // that mark is shown, that is, when it is not markNo.
                if (image != null)
                {
                    if (markType != MarkerType.markNo)
                    {
                        // The mark offsets fill the image when their sum reaches or passes the
                        // layout size. For example, with a width of 100, Left 40 and Right 60 add
                        // up to 100, and 100 >= 100 gives the overlap warning. Left 40 with Right
                        // 59 does not.
                        if (nettoMarker.Left + nettoMarker.Right >= image.Layout.Width ||
                            nettoMarker.Top + nettoMarker.Bottom >= image.Layout.Height)
                        {
                            MarkerError<IJobElement> error = new MarkerError<IJobElement>(_rootElement)
                            {
                                Rank = MsgRank.Warning,
                                Description = String.Format(Resources.WarnMsg_Marker_Overlapped)
                            };
                            valRes.errors.Add(error);
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region LabelValidate

        /// <summary>
        /// Returns success without looking at the frame or adding any result entry, so Validate
        /// always goes on to the strip checks.
        /// </summary>
        private IQuarorioResult LabelValidate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region InternalStripFilters

        /// <summary>
        /// Finds the software filter preferred by this frame's strips and passes it to the job-wide
        /// check. That check warns when other frames' internally measured strips ask for a
        /// different filter. This method always returns success.
        /// </summary>
        private IQuarorioResult InternalStripFilters(IFrame frame, List<IStrip> strips, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // The trace text says ".Validate()" and does not name this method.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Validate()");


            // NotDefined stays as the reference when no strip in this frame qualifies. The
            // job-wide check then takes the first defined filter it meets in another frame as the
            // reference.
            StandardProofControlFilter prefFilter = StandardProofControlFilter.NotDefined;
            // Get the prefered sw filter for the frame
            if (strips != null)
            {
                // A MEASUREMENTSTRIP result entry is added for each strip only up to the first
                // qualifying one. The break below stops the loop, so later strips in this frame
                // get no entry here.
                foreach (IStrip strip in strips)
                {
                    IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(strip, UpdateGroup.MEASUREMENTSTRIP);
                    valResults.Add(valRes);

                    // Only an enabled, internally measured strip with a defined preferred filter
                    // can set the reference. The first one in list order wins.
                    if (strip.Enable && strip.MeasureInternal && strip.PreferedSoftwareFilter != StandardProofControlFilter.NotDefined)
                    {
                        prefFilter = strip.PreferedSoftwareFilter;
                        break;
                    }
                }
            }

            // Check for other imposition layout with different sw filters - Just when the internal measurement is performed
            IJob job = null;
            // Resolves the job from the root element. A job root is used directly. A frame root is
            // asked for its proxy parent, and anything other than a job leaves job null, which
            // makes the following check return without doing anything.
            if (_rootElement is IJob)
            {
                job = _rootElement as IJob;
            }
            else if (_rootElement is IFrame)
            {
                object parent = CP.Proxy.ProxyUtil.ExtractParent(_rootElement);
                if (parent != null)
                {
                    job = parent as IJob;
                }
            }
            // The current frame is passed as the frame to exclude, so its strips are not compared
            // against their own filter.
            CheckForDifferentSoftwareFiltersInJob(job, frame, prefFilter, ref valResults);

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region StripValidate

        /// <summary>
        /// Checks each strip of the image against the image's color process, its proof type, its
        /// profile, the printer's measurement device, the paper and licences. Each strip gets its
        /// own MEASUREMENTSTRIP result. Several checks add an error and then return success
        /// straight away, which leaves the remaining strips of the image unchecked. Any exception
        /// thrown inside is caught and turned into a failed result, which stops Validate.
        /// </summary>
        private IQuarorioResult StripValidate(IImage image, List<IStrip> nakedStrips, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            try
            {
                Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Validate()");


                // Each strip is wrapped with the image so that the base-class device checks and
                // the ISO-norm check can reach both the strip and the image's standard.
                List<StripDesc> descs = nakedStrips != null
                    ? nakedStrips.ConvertAll(s => new StripDesc(image, s))
                    : new List<StripDesc>();

                // Get additional data
                Guid defStandardGuidFound = Guid.Empty;
                // Defaults apply when the image has no color process. A device-link profile means
                // no profile checks, and proof type 0 is the value the one-bit dot-proof checks
                // below look for.
                ProfileType profileType = ProfileType.QUARORIODeviceLinkProfile;
                int proofType = 0;

                // A null image throws here, and the catch block below turns the exception into a
                // failed result.
                IColorProcessStandard colorProcess = image.ColorProcess;
                if (colorProcess != null)
                {
                    defStandardGuidFound = colorProcess.StandardDetailID;
                    profileType = colorProcess.TypeOfProfile;
                    proofType = colorProcess.ProofType;
                }

                int stripsCount = 0;
                
                // Runs once per image before the per-strip loop, and adds its own result entry
                // keyed to the last strip in the list.
                ValidateISONormVersioning(image, colorProcess, descs, ref valResults);

                // Strips are checked in list order. An early return for one strip skips all strips
                // after it.
                foreach (StripDesc descInfo in descs)
                {
                    IStrip strip = (IStrip)descInfo.Strip;

                    IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(strip, UpdateGroup.MEASUREMENTSTRIP);
                    valResults.Add(valRes);

                    // Base-class device validation runs for every strip, including disabled ones,
                    // before any of the skipping below.
                    ValidateIlsMeasurementDevices(descInfo, ref valRes);
                    
                    // Disabled strips, and images without a color process, get only the existence
                    // check. That check adds nothing for disabled strips, plus the warning below.
                    // The continue then moves on to the next strip.
                    if (strip.Enable == false || image == null || colorProcess == null)
                    {
                        GetStripEntityAndValidateExistence(strip, ref valRes);
                        // The warning applies to a strip the user enabled that is not a default
                        // strip while the color process has no standard detail id (an empty Guid),
                        // including the case where there is no color process at all.
                        if (strip.UserEnabledStrip && strip.StripDefaultType == StripDefaultType.NoneDefault &&
                            defStandardGuidFound == Guid.Empty)
                        {
                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                            {
                                Rank = MsgRank.Warning,
                                Description = String.Format("{0} - {1}", image.Name, Resources.WrnMsg_WFImageStripsCustomStandardHasNotDefaultStrip)
                            };
                            valRes.errors.Add(error);
                        }

                        continue;
                    }

                    StripType stripType = strip.TypeOfStrip;

                    #region Check if strip is null and assign error

                    stripsCount++;

                    // For an internally measured strip, the device chosen on the strip must match
                    // the measurement device installed in the job's printer. When the device id is
                    // not found in the pool, the check is skipped.
                    if (strip.MeasureInternal)
                    {
                        MeasurementDeviceInfo a = _devicePool.GetMeasurementDevice(strip.MeasurementDevice);

                        if (a != null)
                        {
                            IJob job = null;
                            // Same job resolution as in InternalStripFilters. Without a job the
                            // device comparison is skipped.
                            if (_rootElement is IJob)
                            {
                                job = _rootElement as IJob;
                            }
                            else if (_rootElement is IFrame)
                            {
                                object parent = CP.Proxy.ProxyUtil.ExtractParent(_rootElement);
                                if (parent != null)
                                {
                                    job = parent as IJob;
                                }
                            }

                            if (job != null)
                            {
                                Guid printerId = job.Printer;

                            // The printer from the pool is used without a null check, so an
                            // unknown printer id throws and is reported as a failed result by the
                            // catch block.
                            var printer = _printerPool.GetPrinter(printerId);

                            CaliContainers.MeasurementDeviceType printerInstanceMeasurementDevice =
                                    printer.PrinterInstanceMeasDev;

                                // Unequal device types give an error unless the pair is
                                // SpectroProScan and KonicaMinolta FDC, in either order. For
                                // example, a SpectroProScan printer with a KonicaMinolta FDC strip
                                // device makes the first bracket false, so no error is added.
                                if (printerInstanceMeasurementDevice != a.DevType)
                                {
                                    if ((printerInstanceMeasurementDevice != CaliContainers.MeasurementDeviceType.nstSpectroProScanIntegratedMeasureDevice || a.DevType != CaliContainers.MeasurementDeviceType.nstKonicaMinoltaFDCIntegratedMeasureDevice) && 
                                        (printerInstanceMeasurementDevice != CaliContainers.MeasurementDeviceType.nstKonicaMinoltaFDCIntegratedMeasureDevice || a.DevType != CaliContainers.MeasurementDeviceType.nstSpectroProScanIntegratedMeasureDevice))
                                    {
                                        StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                        {
                                            Rank = MsgRank.Error,
                                            Description = String.Format("{0} - {1}", image.Name, Resources.ErrorMsg_StripValidator)
                                        };
                                        valRes.errors.Add(error);
                                    }
                                }
                            }
                        }
                    }

                    // OpenColor strips are tied to BraraNex profiles. With such a profile the
                    // strip also needs the OpenColor licence, and with any other profile the strip
                    // is not allowed at all.
                    if (profileType == ProfileType.BraraNexICCProfile)
                    {
                        // A missing licence adds an error and ends the whole strip loop with
                        // success.
                        if (stripType == StripType.OpenColorProof &&
                            !_productInfo.IsLicenseAvailable(Licenses.OpenColor_Prttst))
                        {
                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                            {
                                Rank = MsgRank.Error,
                                Description = String.Format(Resources.MJMStripErrorLicenceForOpenColorMissingChangeStrip, image != null? image.Name: String.Empty)
                            };
                            valRes.errors.Add(error);

                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                    // OpenColor Simulation strip only possible with OpenColor profile
                    else if (stripType == StripType.OpenColorProof)
                    {
                        // Reached for an OpenColorProof strip under any profile type other than
                        // BraraNex. It also ends the strip loop.
                        StripError<IJobElement> error = new StripError<IJobElement>(strip)
                        {
                            Rank = MsgRank.Error,
                            Description = String.Format(Resources.MJMOpenColorProofProfileRequiredForThisStripType, image != null ? image.Name : String.Empty)
                        };
                        valRes.errors.Add(error);

                        return QuarorioResultFactory.GetSuccess();
                    }

                    // Proof type 1 is matched with contone strips. A one-bit strip under it is an
                    // error that ends the loop.
                    if (proofType == 1 && strip.IsOneBit)
                    {
                        StripError<IJobElement> error = new StripError<IJobElement>(strip)
                        {
                            Rank = MsgRank.Error,
                            Description = Resources.ErrMsg_Contone4Contone_Strip_NotExist
                        };
                        valRes.errors.Add(error);

                        return QuarorioResultFactory.GetSuccess();
                    }

                    // Proof type 0 is matched with one-bit strips. A strip that is not one-bit is
                    // an error. A one-bit strip goes on to the screening comparison.
                    if (proofType == 0)
                    {
                        if (!strip.IsOneBit)
                        {
                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                            {
                                Rank = MsgRank.Error,
                                Description = Resources.ErrMsg_OneBit4Dotproof_Strip_NotExist
                            };
                            valRes.errors.Add(error);

                            return QuarorioResultFactory.GetSuccess();
                        }
                        
                        // Looks up the strip in the strip cache and adds an error when it is
                        // missing. A missing entry skips the screening comparison. The same lookup
                        // runs again at the end of the loop body.
                        StripCacheItem sb = GetStripEntityAndValidateExistence(strip, ref valRes);

                        // check screening and angle match for 1 bit strip
                        if (sb != null)
                        {


                            // Compares the screening of each enabled, screened image channel with
                            // the strip's cache channels that carry the same process color. Only
                            // cyan, magenta, yellow and black channels are compared.
                            foreach (IChannel imgChan in image.Channels)
                            {
                                if (imgChan.Enabled && imgChan.ScreenInfo != null)
                                {
                                    foreach (StripCacheChannel stripChan in sb.Channels)
                                    {
                                        // Every strip channel must be a screened channel. The
                                        // first unscreened one adds a warning that names the
                                        // strip, and ends the whole strip loop.
                                        if (stripChan is StripCacheItem.ScreenedStripCacheChannel)
                                        {
                                            StripCacheItem.ScreenedStripCacheChannel stripChanScreened = stripChan as StripCacheItem.ScreenedStripCacheChannel;
                                            // A strip channel is compared only with the image
                                            // channel of the same process color. Channels of other
                                            // colors are passed over without a warning.
                                            if ((stripChanScreened.ChannelType == ChannelType.Cyan
                                                || stripChanScreened.ChannelType == ChannelType.Magenta
                                                || stripChanScreened.ChannelType == ChannelType.Yellow
                                                || stripChanScreened.ChannelType == ChannelType.Black)
                                                && stripChanScreened.ChannelType == imgChan.ColorDefinition.ChannelColor)
                                            {
                                                // The angles may differ by at most 0.5 in the units
                                                // the two ScreenAngle properties use. A difference
                                                // of 0.6 gives a warning.
                                                if (Math.Abs(stripChanScreened.ScreenAngle - imgChan.ScreenInfo.ScreenAngle) > 0.5)
                                                {
                                                    StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                                    {
                                                        Rank = MsgRank.Warning,
                                                        Description = String.Format(Resources.WrnMsg_1bitStrips_ScreeningAngleDiffers,
                                                                    image.Name,
                                                                    String.IsNullOrEmpty(imgChan.MultiICCChannelName)
                                                                        ? imgChan.ChannelName
                                                                        : imgChan.MultiICCChannelName, strip.Name)
                                                    };
                                                    valRes.errors.Add(error);
                                                }

                                                // Despite its name, imgFreq holds the strip
                                                // channel's frequency. Both frequencies are
                                                // converted to lpi so that different unit settings
                                                // compare correctly.
                                                double imgFreq = UnitConverter.Convert(stripChanScreened.ScreenFreq, stripChanScreened.FreqUnitType, ScreenSizeUnit.lpi);
                                                double imgScreenFreq = UnitConverter.Convert(imgChan.ScreenInfo.ScreenFreq, imgChan.ScreenInfo.FreqUnit, ScreenSizeUnit.lpi);
                                                // The tolerance is 10 % of the image's frequency.
                                                // With 150 lpi in the image, a strip at 170 lpi
                                                // differs by 20, which is more than 15 and gives a
                                                // warning. A strip at 160 lpi differs by 10 and
                                                // passes.
                                                if (Math.Abs(imgFreq - imgScreenFreq) > 0.1 * imgScreenFreq)
                                                {
                                                    StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                                    {
                                                        Rank = MsgRank.Warning,
                                                        Description = System.String.Format(Resources.WrnMsg_1bitStrips_ScreeningRuleDiffers,
                                                                image.Name,
                                                                String.IsNullOrEmpty(imgChan.MultiICCChannelName)
                                                                    ? imgChan.ChannelName
                                                                    : imgChan.MultiICCChannelName, strip.Name)
                                                    };
                                                    valRes.errors.Add(error);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Joining a one-item list with the comma delimiter
                                            // yields just the strip name.
                                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                            {
                                                Rank = MsgRank.Warning,
                                                Description = System.String.Format(
                                                    Resources.DotproofStripsWithoutScreens,
                                                    System.String.Join(
                                                        System.String.Format(Resources.CommaDelimiterFormat, String.Empty, " "), new List<String> {strip.Name}))
                                            };
                                            valRes.errors.Add(error);
                                            // Returning here also stops the screening comparison
                                            // for the remaining channels of this strip.
                                            return QuarorioResultFactory.GetSuccess();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #region Check MXN strip contone and dotproof color

                    // Checks that the strip's color space fits the profile actually used. Only ICC
                    // and BraraNex profiles are read, and device-link profiles skip the check.
                    switch (profileType)
                    {
                        case ProfileType.ICCProfile:
                            {
                                // The used profile is assumed to be an IICC for this profile type.
                                // Any other object makes mxn null, and the access below throws
                                // into the catch block.
                                IICC mxn = colorProcess.UsedProfile as IICC;

                                // no validation when we have only rgb based profiles for mxn strips
                                if (!String.IsNullOrEmpty(mxn.InputProfile) &&
                                    (mxn.UseEmbeddedICC == false))
                                {
                                    // Profile information is read through the COM wrapper created
                                    // by the factory singleton, once for each strip that reaches
                                    // this point.
                                    ProfileCOMInfo comInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                                    // Any failure to read the profile, or an incomplete answer, is
                                    // treated as a hard failure. The catch block is not involved,
                                    // and the ArgumentNullException only carries the error into
                                    // the result.
                                    if (!comInfo.GetProfileInfo(mxn.InputProfile) ||
                                        comInfo.OutParams == null ||
                                        comInfo.OutParams.IsValid == false ||
                                        comInfo.OutParams.IccInfo == null)
                                    {
                                        // This failed result stops Validate, so the filter and
                                        // marker steps are skipped for this frame.
                                        return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
                                    }

                                    // Only multi-color profiles restrict strips. For other color
                                    // spaces every strip passes this block.
                                    if (comInfo.OutParams.IccInfo.CS == ColorSpace.csMulti)
                                    {
                                        // A strip in a single color space must be one of the color
                                        // spaces contained in the multi-color profile. A strip
                                        // that is itself multi-color skips this test and goes on
                                        // to the process-color test.
                                        if (strip.StripColorspace != ColorSpace.csMulti &&
                                            comInfo.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(strip.StripColorspace) == false)
                                        {
                                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                            {
                                                Rank = MsgRank.Error,
                                                Description = Resources.ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC
                                            };
                                            valRes.errors.Add(error);

                                            return QuarorioResultFactory.GetSuccess();
                                        }
                                        else if (comInfo.OutParams.IccInfo.CS == ColorSpace.csMulti &&
                                                 stripType != StripType.QUARORIOSpotColor &&
                                                 stripType != StripType.OpenColorProof)
                                        {
                                            // Collects the distinct process-color names among the
                                            // profile's input colors, lowercased, so that "Cyan"
                                            // and "cyan" count once. Spot and OpenColor strips are
                                            // exempt from this test.
                                            HashSet<String> chanColors = new HashSet<String>();
                                            foreach (var pair in comInfo.OutParams.IccInfo.ICCInputColorsCollection)
                                            {
                                                // Convert.ToString turns a null value into an empty
                                                // string, so a missing name is simply not counted.
                                                String colorName = Convert.ToString(pair.Value).ToLower();

                                                if (colorName == "cyan" || colorName == "magenta" ||
                                                    colorName == "yellow" || colorName == "black")
                                                {
                                                    chanColors.Add(colorName);
                                                }
                                            }

                                            // All four of cyan, magenta, yellow and black must
                                            // appear. For example, input colors Cyan, Magenta,
                                            // Yellow and Orange give a count of 3 and an error
                                            // that ends the loop.
                                            if (chanColors.Count < 4)
                                            {
                                                StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                                {
                                                    Rank = MsgRank.Error,
                                                    Description =
                                                        Resources.ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC
                                                };
                                                valRes.errors.Add(error);

                                                return QuarorioResultFactory.GetSuccess();
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case ProfileType.BraraNexICCProfile:
                            {
                                // Uses the same checks as the ICC case, applied to the BraraNex
                                // profile file chosen below.
                                IMXN mxn = colorProcess.UsedProfile as IMXN;
                                string colorProfilePath = string.Empty;

                                // The dot-proof profile is used only when it is set and the proof
                                // type is 0. In every other case the contone profile is used, even
                                // when it is empty, and an empty path skips the check.
                                if (!string.IsNullOrEmpty(mxn.DotProofProfile) && colorProcess.ProofType == 0)
                                {
                                    colorProfilePath = mxn.DotProofProfile;
                                }
                                else
                                {
                                    colorProfilePath = mxn.ContoneProfile;
                                }

                                // no validation when we have only rgb based profiles for mxn strips
                                if (!String.IsNullOrEmpty(colorProfilePath))
                                {
                                    // An unreadable profile again gives a failed result, which
                                    // ends Validate.
                                    ProfileCOMInfo comInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                                    if (!comInfo.GetProfileInfo(colorProfilePath) ||
                                        comInfo.OutParams == null ||
                                        comInfo.OutParams.IsValid == false ||
                                        comInfo.OutParams.IccInfo == null)
                                    {
                                        return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
                                    }

                                    if (comInfo.OutParams.IccInfo.CS == ColorSpace.csMulti)
                                    {
                                        if (strip.StripColorspace != ColorSpace.csMulti &&
                                            comInfo.OutParams.IccInfo.ColorSpaceInMultiColourICCProfile(strip.StripColorspace) == false)
                                        {
                                            StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                            {
                                                Rank = MsgRank.Error,
                                                Description = Resources.ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC
                                            };
                                            valRes.errors.Add(error);

                                            return QuarorioResultFactory.GetSuccess();
                                        }
                                        else if (comInfo.OutParams.IccInfo.CS == ColorSpace.csMulti &&
                                                 stripType != StripType.QUARORIOSpotColor &&
                                                 stripType != StripType.OpenColorProof)
                                        {
                                            HashSet<String> chanColors = new HashSet<String>();
                                            foreach (var pair in comInfo.OutParams.IccInfo.ICCInputColorsCollection)
                                            {
                                                String colorName = Convert.ToString(pair.Value).ToLower();

                                                if (colorName == "cyan" || colorName == "magenta" ||
                                                    colorName == "yellow" || colorName == "black")
                                                {
                                                    chanColors.Add(colorName);
                                                }
                                            }

                                            if (chanColors.Count < 4)
                                            {
                                                StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                                {
                                                    Rank = MsgRank.Error,
                                                    Description =
                                                        Resources.ErrorMsg_ManualJobImageStripsNotAllowedForThisMultiColourICC
                                                };
                                                valRes.errors.Add(error);

                                                return QuarorioResultFactory.GetSuccess();
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // Device-link profiles are accepted for every strip here.
                        case ProfileType.QUARORIODeviceLinkProfile:
                            // no validation for strips
                            break;
                    }

                    #endregion

                    // Iln strip not on paper without paper roll
                    if (strip.MeasureInternal)
                    {
                        // For an internally measured strip, the job is needed to find the printer
                        // and the paper size for the sheet-media check.
                        IJob job = null;
                        if (_rootElement is IJob)
                        {
                            job = _rootElement as IJob;
                        }
                        else if (_rootElement is IFrame)
                        {
                            object parent = CP.Proxy.ProxyUtil.ExtractParent(_rootElement);
                            if (parent != null)
                            {
                                job = parent as IJob;
                            }
                        }

                        if (job != null)
                        {
                            Guid printer = job.Printer;
                            Guid paperSizeID = job.PaperSizeID;

                            // As above, the printer lookup is not null-checked, so an unknown id
                            // ends in the catch block.
                            PrinterBase printerBase = _printerPool.GetPrinter(printer);
                            // The sheet-media restriction is checked only when the printer model's
                            // integrated device type is SpectroProScan.
                            if (printerBase.Model.PrinterTypeMeasDev == CaliContainers.MeasurementDeviceType.nstSpectroProScanIntegratedMeasureDevice)
                            {
                                global::QUARORIO.Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints constraints = printerBase.Model.MeasureDeviceConstraints;
                                // Sheet media are refused only when the model has constraints that
                                // say sheets are not supported, the paper size is not a roll, and
                                // the installed device is not the spectral device. A spectral
                                // device lifts the restriction.
                                if (constraints != null && constraints.SheetSupported == false && !_paperPool.IsPaperSizeRoll(paperSizeID)
                                    && printerBase.PrinterInstanceMeasDev != global::QUARORIO.CP.CaliContainers.MeasurementDeviceType.nstSpectralMeasurementDevice // Spectral scan no limitation
                                    )
                                {
                                    StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                    {
                                        Rank = MsgRank.Error,
                                        Description = string.Format(Resources.ErrorMsg_ImageAddOnsValidator_InternalMeasurementStripNotSupportedWithSheetMedia, image.Name, strip.Name, Resources.ErrorMsg_InternalMeasurementStripNotSupportedWithSheetMedia)
                                    };
                                    valRes.errors.Add(error);

                                    return QuarorioResultFactory.GetSuccess();
                                }
                            }
                        }
                    }

                    // Spot-color and OpenColor strips need something in the image to measure: a
                    // spot channel, a multi-ICC channel, or a BraraNex profile without contone and
                    // dot-proof profiles.
                    if (stripType == StripType.QUARORIOSpotColor || stripType == StripType.OpenColorProof)
                    {
                        // Always true at this point, because disabled strips already continued at
                        // the top of the loop.
                        if (strip.Enable)
                        {
                            bool hasSpot = false;
                            // Takes the first enabled spot channel whose FoundInDB is not false.
                            foreach (IChannel chan in image.Channels)
                            {
                               
                                // The comparison with "!= false" only lets through a FoundInDB
                                // that is not explicitly false.
                                if (chan.ColorDefinition.ChannelColor == ChannelType.Spot
                                    && chan.Enabled && chan.ColorDefinition.FoundInDB != false)
                                {
                                    hasSpot = true;
                                    break;
                                }
                            }

                            bool hasMultiChannel = false;
                            bool missingMultiItems = false;

                            // get the icc with spot, multichannel or without profile and missing dotproof / contone info
                            if (profileType == ProfileType.BraraNexICCProfile)
                            {
                                // Multi-ICC channels count only under a BraraNex profile, which is
                                // also the only case where the missing-profiles exception applies.
                                foreach (IChannel chan in image.Channels)
                                {
                                    if (chan.IsMultiICC && chan.Enabled)
                                    {
                                        hasMultiChannel = true;
                                        break;
                                    }
                                }

                                // With both the contone and the dot-proof profile empty, the
                                // warning is not raised.
                                IMXN mxn = colorProcess.UsedProfile as IMXN;
                                if (string.IsNullOrEmpty(mxn.ContoneProfile) && string.IsNullOrEmpty(mxn.DotProofProfile))
                                {
                                    missingMultiItems = true;
                                }
                            }

                            // Warning only: the strip stays valid, and the loop goes on with the
                            // final existence check.
                            if (!(hasSpot || hasMultiChannel || missingMultiItems))
                            {
                                StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                {
                                    Rank = MsgRank.Warning,
                                    Description = String.Format(Resources.ErrMsg_SpotStrip_Requires_SpotColorsInImage,
                                        image.Name)
                                };
                                valRes.errors.Add(error);
                            }
                        }
                    }

                    // Final cache-existence check for strips that passed every early return. For
                    // one-bit strips under proof type 0, this is the second lookup, after the one
                    // at the screening comparison.
                    GetStripEntityAndValidateExistence(strip, ref valRes);

                    #endregion
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {

                // Any exception in the strip checks becomes a failed result, and Validate stops at
                // the strip step.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Case-insensitive substring match on the strip name.
        /// </summary>
        private bool IsSpotColorStrip(IStrip strip)
        {
            if (strip.Name.ToLower().Contains("quarorio spot color control strip"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Warns when the image's channels call for a control strip that none of the enabled strips
        /// provides. It checks for a CMYK strip when multi channels are present, and for a spot or
        /// OpenColor strip when process channels are present. All warnings go into one result keyed
        /// to the last strip in the list.
        /// </summary>
        private void ValidateISONormVersioning(IImage image, QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorProcess, List<StripDesc> strips, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // -1 marks an image without a color process. In that case no warning is produced at
            // all.
            ISONormVersionEnum isoNormVersion = (ISONormVersionEnum)(-1);
            ProfileType profileType = ProfileType.QUARORIODeviceLinkProfile;

            bool hasCMYK = false;
            bool hasSpot = false;
            bool hasMultiChannel = false;

            bool showCMYK = true;
            bool showSpot = true;
            bool showMultiChannel = true;

            if (colorProcess != null)
            {
                isoNormVersion = colorProcess.ISONormVersion;
                profileType = colorProcess.TypeOfProfile;
            }

            bool checkSpot = false;
            bool checkMC = false;
            // checkSpot is set by any process-type channel and checkMC by any multi-type channel.
            // The names do not match the channel types they react to.
            foreach (IChannel imgChan in image.Channels)
            {
                ColorDefinition.colorType colorType = imgChan.ColorDefinition.ColorType;
                // A channel of any other color type sets neither flag.
                if (colorType == ColorDefinition.colorType.process)
                {
                    checkSpot = true;
                }
                else if (colorType == ColorDefinition.colorType.Multi)
                {
                    checkMC = true;
                }
            }

            // Only images whose color process was found reach the strip scan and the warnings.
            if (isoNormVersion != (ISONormVersionEnum)(-1))
            {
                IStrip stripBase = null;
                // stripBase ends as the last strip in the list, whether or not it is enabled. It
                // is the element the warnings are attached to.
                foreach (StripDesc descInfo in strips)
                {
                    stripBase = (IStrip)descInfo.Strip;

                    if (stripBase.Enable)
                    {
                        // Any enabled CMYK control strip counts. Once found, it also clears
                        // showCMYK whenever multi channels are present, so the CMYK warning is not
                        // raised.
                        if (!hasCMYK && descInfo.TypeOfStrip == StripType.CMYKControlStrip)
                        {
                            hasCMYK = true;
                        }

                        // The CMYK test does not depend on checkSpot, so it runs for every enabled
                        // strip.
                        if (checkMC)
                        {
                            if (hasCMYK)
                            {
                                showCMYK = false;
                            }
                        }
                        if (checkSpot)
                        {
                            // Spot strips count only while process channels exist.
                            if (!hasSpot && descInfo.TypeOfStrip == StripType.QUARORIOSpotColor)
                            {
                                hasSpot = true;
                            }

                            // The spot warning is suppressed only by a strip named exactly like
                            // the V2 constant, seen when a spot strip has already been found, or
                            // when that strip is itself the spot strip, and only under a
                            // device-link profile. A spot strip with another name leaves the
                            // warning on.
                            if (hasSpot && profileType == ProfileType.QUARORIODeviceLinkProfile
                                && stripBase.Name == QUARORIO_SPOTCOLOR_CONTROL_STRIP_V2)
                            {
                                showSpot = false;
                            }

                            // An enabled OpenColorProof strip counts as the multi-channel strip,
                            // but only under the checkSpot condition.
                            if (!hasMultiChannel && descInfo.TypeOfStrip == StripType.OpenColorProof)
                            {
                                hasMultiChannel = true;
                            }
                            if (hasMultiChannel && profileType == ProfileType.BraraNexICCProfile)
                            {
                                showMultiChannel = false;
                            }
                        }
                    }
                }

                // An empty strip list leaves stripBase null, so no result entry and no warning are
                // added.
                if (stripBase != null)
                {
                    // This entry is separate from the per-strip entries that StripValidate adds
                    // later for the same strip.
                    IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(stripBase, UpdateGroup.MEASUREMENTSTRIP);
                    valResults.Add(valRes);

                    // Raised when multi channels exist and no enabled CMYK control strip was
                    // found.
                    if (!hasCMYK && checkMC && showCMYK)
                    {
                        StripError<IJobElement> error = new StripError<IJobElement>(stripBase)
                        {
                            Rank = MsgRank.Warning,
                            Description = String.Format("{0} - {1}", image.Name, Resources.WrnMsg_CmykControlStripNotEnabled)
                        };
                        valRes.errors.Add(error);
                        showCMYK = false;
                    }

                    // hasSpot is not tested here. The only thing that stops this warning under a
                    // device-link profile is the V2-named strip described above.
                    if (checkSpot && showSpot && profileType == ProfileType.QUARORIODeviceLinkProfile)
                    {
                        StripError<IJobElement> error = new StripError<IJobElement>(stripBase)
                        {
                            Rank = MsgRank.Warning,
                            Description = String.Format("{0} - {1}", image.Name, Resources.WrnMsg_SpotColorControlStripNotEnabled)
                        };
                        
                        valRes.errors.Add(error);
                        showSpot = false;
                    }

                    // Under a BraraNex profile with process channels, an enabled OpenColorProof
                    // strip stops this warning.
                    if (!hasMultiChannel && checkSpot && showMultiChannel && profileType == ProfileType.BraraNexICCProfile)
                    {
                        StripError<IJobElement> error = new StripError<IJobElement>(stripBase)
                        {
                            Rank = MsgRank.Warning,
                            Description = String.Format("{0} - {1}", image.Name, Resources.WrnMsg_OpenColorControlStripNotEnabled)
                        };
                        valRes.errors.Add(error);
                        showMultiChannel = false;
                    }
                }
            }
        }

        #region helper

        /// <summary>
        /// Looks up an enabled strip in the strip cache and adds an error to valRes when it is
        /// missing. It returns the cache item, or null when the strip is missing or disabled.
        /// Disabled strips never get an error here.
        /// </summary>
        private StripCacheItem GetStripEntityAndValidateExistence(IStrip strip, ref IValidatorResult<IJobElement> valRes)
        {
            if (strip.Enable)
            {
                StripCacheItem retEntity = null;
                // A non-empty context id selects the context strip lookup. Both lookups use the
                // strip's type id as the key.
                if (strip.ContextID != Guid.Empty)
                {
                    retEntity = _stripPool.GetContextStripInfo(strip.StripTypeID);
                }
                else
                {
                    retEntity = _stripPool.GetStripInfo(strip.StripTypeID);
                }

                // The error uses a fixed message without the image or strip name. It is attached
                // to the strip itself.
                if (retEntity == null)
                {
                    StripError<IJobElement> error = new StripError<IJobElement>(strip)
                    {
                        Rank = MsgRank.Error,
                        Description = string.Format(Resources.ErrorMsg_ImageStrips)
                    };
                    valRes.errors.Add(error);
                }

                return retEntity;
            }

            // Disabled strips return null without a lookup. Callers treat this the same way as a
            // missing entry, except that no error is added.
            return null;
        }

        /// <summary>
        /// Compares the preferred software filters of internally measured strips in every other
        /// frame of the job with the current frame's filter. It warns on the first strip that
        /// differs and then stops. The check applies only to printers with an integrated
        /// SpectroProScan or KonicaMinolta FDC device.
        /// </summary>
        private void CheckForDifferentSoftwareFiltersInJob(IJob job, IFrame excludeFrame, StandardProofControlFilter currentFrameFilter, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // With no job or no frame to exclude, no result entries are added.
            if (job == null || excludeFrame == null)
            {
                return;
            }

            Guid printer = job.Printer;
            // An unknown printer id leaves printerBase null, and the model access below throws.
            // InternalStripFilters does not catch that.
            PrinterBase printerBase = _printerPool.GetPrinter(printer);
            // Other printer types measure without this shared integrated device, so mixed filters
            // are not reported for them.
            if (printerBase.Model.PrinterTypeMeasDev != CaliContainers.MeasurementDeviceType.nstSpectroProScanIntegratedMeasureDevice
                && printerBase.Model.PrinterTypeMeasDev != CaliContainers.MeasurementDeviceType.nstKonicaMinoltaFDCIntegratedMeasureDevice)
            {
                return;
            }

            // Each child of the job is cast to IFrame, so every child of the job must be a frame,
            // or the cast throws.
            foreach (IJobElement frameBase in job.ReadOnlyChildsList)
            {
                if (frameBase != excludeFrame)
                {
                    // Only children that implement IStrip are considered. Other frame children are
                    // skipped without a result entry.
                    foreach (IJobElement stripBase in ((IFrame)frameBase).ReadOnlyChildsList)
                    {
                        // Every strip visited gets a MEASUREMENTSTRIP entry, even one that is
                        // disabled or has no filter.
                        if (typeof(IStrip).IsAssignableFrom(stripBase.GetType()))
                        {
                            IStrip strip = (IStrip)stripBase;
                            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(strip, UpdateGroup.MEASUREMENTSTRIP);
                            valResults.Add(valRes);

                            // Only enabled, internally measured strips with a defined filter take
                            // part in the comparison.
                            if (strip.Enable && strip.MeasureInternal)
                            {
                                StandardProofControlFilter prefFilter = strip.PreferedSoftwareFilter;
                                if (prefFilter != StandardProofControlFilter.NotDefined)
                                {
                                    // With no reference yet, the first defined filter becomes the
                                    // reference for all later frames. For example, filters A, A
                                    // and B across three frames warn on the strip with B.
                                    if (currentFrameFilter == StandardProofControlFilter.NotDefined)
                                    {
                                        currentFrameFilter = prefFilter;
                                    }
                                    else if (prefFilter != currentFrameFilter)
                                    {
                                        // The warning is attached to the strip whose filter
                                        // differs, not to the frame being validated.
                                        StripError<IJobElement> error = new StripError<IJobElement>(strip)
                                        {
                                            Rank = MsgRank.Warning,
                                            Description = Resources.WrnMsg_ImageStripsDifferentFiltersDetected
                                        };
                                        valRes.errors.Add(error);

                                        // Only the first mismatch is reported, and strips after it
                                        // get no result entries.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Error message setting methods

        /// <summary>
        /// Same warning text as SetIncompatibleStripErrorMessage. The image name comes from the
        /// StripDesc cast, so stripDesc must be this class's StripDesc.
        /// </summary>
        protected override void SetIncompatibleMeasuringDeviceErrorMessage(StripsValidatorBase.StripDescBase stripDesc, ref IValidatorResult<IJobElement> valRes)
        {
            StripError<IJobElement> error = new StripError<IJobElement>(stripDesc.Strip) { Rank = MsgRank.Warning };
            String innerMessage = String.Format(Resources.ErrorMsg_ImageStrip_Prefix,
            string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix, Resources.ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching));
            // Descriptions follow the "image name - message" pattern used by the strip checks
            // above.
            error.Description = String.Format("{0} - {1}", ((StripDesc)stripDesc).Image.Name, innerMessage);
            // Priority 2 is set on all four base-class messages in this region.
            error.Priority = 2;
            valRes.errors.Add(error);
        }

        /// <summary>
        /// The condition part passed in by the base class is wrapped in the verification prefix and
        /// then the image-strip prefix, and finally prefixed with the image name.
        /// </summary>
        protected override void SetIncompatibleFilterErrorMessage(string measurementConditionErrorMessagePart,
            StripsValidatorBase.StripDescBase stripDesc, ref IValidatorResult<IJobElement> valRes)
        {
            StripError<IJobElement> error = new StripError<IJobElement>(stripDesc.Strip) { Rank = MsgRank.Warning };
            String innerMessage = String.Format(Resources.ErrorMsg_ImageStrip_Prefix,
                string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix, measurementConditionErrorMessagePart));
            error.Description = String.Format("{0} - {1}", ((StripDesc)stripDesc).Image.Name, innerMessage);
            error.Priority = 2;
            valRes.errors.Add(error);
        }

        /// <summary>
        /// Lets the base-class device checks run only for enabled, internally measured strips. It
        /// also stores the strip's measurement device in _selectedStripDevice for the base class to
        /// use.
        /// </summary>
        protected override bool CheckStripAndSetDeviceInfo(IJobElement strip)
        {
            // The cast to IStrip requires the job element to be a strip.
            if (!((IStrip)strip).Enable || !((IStrip)strip).MeasureInternal)
            {
                return false;
            }

            // Set before the null check, so a missing device leaves _selectedStripDevice null
            // instead of keeping the previous strip's device.
            _selectedStripDevice = _devicePool.GetMeasurementDevice(((IStrip)strip).MeasurementDevice);
            
            // An unknown device id is logged with the id and the strip is skipped. No validation
            // error is added.
            if (_selectedStripDevice == null)
            {
                global::BasicTools.Logging.Logging.LogMessage($"deviceInfo is null for id: {((IStrip)strip).MeasurementDevice}");
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same resource texts as the incompatible-measuring-device message, so the two
        /// cases read alike to the user.
        /// </summary>
        protected override void SetIncompatibleStripErrorMessage(StripsValidatorBase.StripDescBase stripDesc, ref IValidatorResult<IJobElement> valRes)
        {
            StripError<IJobElement> error = new StripError<IJobElement>(stripDesc.Strip) { Rank = MsgRank.Warning };
            String innerMessage = String.Format(Resources.ErrorMsg_ImageStrip_Prefix,
            string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix, Resources.ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching));
            error.Description = String.Format("{0} - {1}", ((StripDesc)stripDesc).Image.Name, innerMessage);
            error.Priority = 2;
            valRes.errors.Add(error);
        }

        /// <summary>
        /// Reports that the proof standard has no PCI standard definitions, using the same
        /// prefixes, image-name pattern and priority as the other messages.
        /// </summary>
        protected override void SetNoCompatiblePCIXmlsErrorMessage(StripsValidatorBase.StripDescBase stripDesc, ref IValidatorResult<IJobElement> valRes)
        {
            StripError<IJobElement> error = new StripError<IJobElement>(stripDesc.Strip) { Rank = MsgRank.Warning };
            String innerMessage = String.Format(Resources.ErrorMsg_ImageStrip_Prefix,
                string.Format(Resources.ErrorMsg_ProofVerification_MJM_Prefix,Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_NoPCIStandardsDefinitionsInProofStandard));
            error.Description = String.Format("{0} - {1}", ((StripDesc)stripDesc).Image.Name, innerMessage);
            error.Priority = 2;
            valRes.errors.Add(error);
        }

        #endregion

        #endregion

        #region Inner classes

        /// <summary>
        /// Pairs a strip with its image so that the base class can read the strip's type and the
        /// image's standard, and so that the error messages can name the image.
        /// </summary>
        protected class StripDesc : StripDescBase
        {
            private IImage _image;
            private IStrip _strip;

            public StripDesc(IImage image, IStrip strip)
            {
                _image = image;
                _strip = strip;
            }

            public override IJobElement Strip
            {
                get { return _strip; }
            }

            public override Guid StripTypeID
            {
                // Casts the strip to the concrete Caching.JobElements.Strip, so a StripDesc only
                // works for strips of that class.
                get { return ((Caching.JobElements.Strip)_strip).StripTypeID; }
            }

            public override StripType TypeOfStrip
            {
                get { return ((Caching.JobElements.Strip)_strip).TypeOfStrip; }
            }

            public IImage Image
            {
                get { return _image; }
            }

            /// <summary>
            /// Returns the standard name of the image's color process. An image without a color
            /// process throws here.
            /// </summary>
            public override string GetRelatedStandard()
            {
                return _image.ColorProcess.StandardName;
            }
        }

        #endregion
    }
}
