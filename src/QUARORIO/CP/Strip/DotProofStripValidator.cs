/*
 * Checks the settings of a custom dot-proof strip dialog every time they change and publishes the
 * result as a list of warnings and errors. The constructor builds the warning objects once and
 * then subscribes to the dialog's ParamsChange event. Each change runs UpdateWarningDisplay, which
 * builds a new list from several checks: the strip name, duplicate names on the same measurement
 * device, clashes of screening angle or frequency between channels, the number of external input
 * files, and whether the device has any contone strips. The list goes to subscribers inside
 * DotProofValidationMessagesChangedEventArgs.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Types;
using System.Xml;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Strip
{
    /// <summary>
    /// Holds no validation state between updates apart from the shared warning objects; each update
    /// recomputes everything from the dialog.
    /// </summary>
    class DotProofStripValidator
    {
        #region MEMBERS

        /// <summary>
        /// The warning objects are created once and reused; every update adds the same instances to
        /// a new list.
        /// </summary>
        private QuarorioWarningDescription _noStripNameWarning;

        private QuarorioWarningDescription _stripNameExistsWarning;

        private QuarorioWarningDescription _maybeMoireWarning;

        private QuarorioWarningDescription _maybeNoPrintWarning;

        /// <summary>
        /// Its text is rewritten on each update where the count check fails, so the message shows
        /// the channel count that was expected then.
        /// </summary>
        private QuarorioWarningDescription _incorectNumberOfInputFiles;

        private QuarorioWarningDescription _noContoneStripsForDevice;

        private CustomDotProofStripDialog _customStripDialog;

        private const double MIN_IMPERIAL_FREQUENCY = 12;

        private const double MAX_IMPERIAL_FREQUENCY = 300;

        private const double MIN_ANGLE = 0;

        private const double MAX_ANGLE = 89.5;

        /// <summary>
        /// Half-width in degrees of each channel's angle window, so a channel at 15° gives the
        /// window 5° to 25°.
        /// </summary>
        private const double ANGLE_TOLERANCE = 10;

        /// <summary>
        /// Half-width of each channel's frequency window as a fraction of its frequency, so 150 lpi
        /// gives 127.5 to 172.5.
        /// </summary>
        private const double FREQUENCY_TOLERANCE_FACTOR = 0.15;

        /// <summary>
        /// Frequencies in lines per centimetre are multiplied by this value to get lines per inch
        /// before comparing. For example, 60 lines/cm becomes about 152.4.
        /// </summary>
        private const double CM_TO_INCH_RATIO = 2.54;

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised once per parameter change with a new list; an empty list means no problems were
        /// found.
        /// </summary>
        public event EventHandler<DotProofValidationMessagesChangedEventArgs> ValidatorWarningMessagesChanged;

        #endregion

        #region CONSTRUCTOR

        public DotProofStripValidator(CustomDotProofStripDialog customStripDialog)
        {
            if (customStripDialog == null)
            {
                throw new ArgumentNullException("customStripDialog");
            }

            // The warnings are built before the handler is attached, so the first ParamsChange
            // always finds them. Nothing is validated here; the first list is published only when
            // the dialog first raises ParamsChange.
            CreateWarnings();

            _customStripDialog = customStripDialog;
            _customStripDialog.ParamsChange += _customStripDialog_ParamsChange;
        }

        private void _customStripDialog_ParamsChange(object sender, EventArgs e)
        {
            UpdateWarningDisplay();
        }

        #endregion
        
        #region ERROR MANAGEMENT

        /// <summary>
        /// Fills each warning's Description and TooltipText with the same text and sets its
        /// severity. Name, file-count and device problems are errors; screening problems are only
        /// warnings.
        /// </summary>
        private void CreateWarnings()
        {
            _noStripNameWarning = new QuarorioWarningDescription();
            _noStripNameWarning.Description = Resources.Dialogs_Strip_Import_NoNameTip;
            _noStripNameWarning.TooltipText = Resources.Dialogs_Strip_Import_NoNameTip;
            _noStripNameWarning.Type = WarningType.Error;

            _stripNameExistsWarning = new QuarorioWarningDescription();
            _stripNameExistsWarning.Description = Resources.Dialogs_Strip_Import_SameNameTip;
            _stripNameExistsWarning.TooltipText = Resources.Dialogs_Strip_Import_SameNameTip;
            _stripNameExistsWarning.Type = WarningType.Error;

            _maybeMoireWarning = new QuarorioWarningDescription();
            _maybeMoireWarning.Description = string.Format(Resources.SentenceFormat, Resources.SimilarScreeningChannels, Resources.MaybeMoire);
            _maybeMoireWarning.TooltipText = string.Format(Resources.SentenceFormat, Resources.SimilarScreeningChannels, Resources.MaybeMoire);
            _maybeMoireWarning.Type = WarningType.Warning;

            _maybeNoPrintWarning = new QuarorioWarningDescription();
            _maybeNoPrintWarning.Description = string.Format(Resources.SentenceFormat, Resources.ScreeningRulesDiffer, Resources.MaybeNoPrintPossible);
            _maybeNoPrintWarning.TooltipText = string.Format(Resources.SentenceFormat, Resources.ScreeningRulesDiffer, Resources.MaybeNoPrintPossible);
            _maybeNoPrintWarning.Type = WarningType.Warning;

            _incorectNumberOfInputFiles = new QuarorioWarningDescription();
            // The "4" here is only the starting text; UpdateWarningDisplay replaces it with the
            // real channel count before it adds this warning.
            _incorectNumberOfInputFiles.Description = string.Format(Resources.DPStripDialog_Validator_IncorectNoOfImputFiles, "4");
            _incorectNumberOfInputFiles.TooltipText = string.Format(Resources.DPStripDialog_Validator_IncorectNoOfImputFiles, "4");
            _incorectNumberOfInputFiles.Type = WarningType.Error;

            _noContoneStripsForDevice = new QuarorioWarningDescription();
            _noContoneStripsForDevice.Description = Resources.DPStripDialog_Validator_NoContoneStripForDevice;
            _noContoneStripsForDevice.TooltipText = Resources.DPStripDialog_Validator_NoContoneStripForDevice;
            _noContoneStripsForDevice.Type = WarningType.Error;
        }

        /// <summary>
        /// The list order is name problems, then moiré, then screening-rule mismatch, then
        /// input-file count, then missing contone strips.
        /// </summary>
        private void UpdateWarningDisplay()
        {
            IList<QuarorioWarningDescription> warningsList = new List<QuarorioWarningDescription>();

            // A name that is only whitespace counts as empty, and then the duplicate check is
            // skipped.
            if (_customStripDialog.StripName.Trim().Equals(string.Empty, StringComparison.InvariantCultureIgnoreCase))
            {
                warningsList.Add(_noStripNameWarning);
            }
            else
            {
                // Duplicate names are looked for only when not in edit mode.
                if (!_customStripDialog.ParamsStrip.IsEditMode)
                {
                    foreach (GUIControlingElement templateStrip in _customStripDialog.StripPool.GetStrips())
                    {
                        // Compares the trimmed dialog name, ignoring case, with the stored strip
                        // name as stored (untrimmed). A name match alone is not enough; the device
                        // must match too.
                        if (templateStrip.name.Equals(_customStripDialog.StripName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // check same device

                            Guid currentDeviceID = _customStripDialog.ParamsStrip.MeasurementDeviceID;
                            // A description that cannot be read gives Guid.Empty, so such a strip
                            // only matches when the current device ID is also Guid.Empty.
                            Guid existingStripDeviceID = GetDeviceID(templateStrip.description);

                            if (currentDeviceID == existingStripDeviceID)
                            {
                                warningsList.Add(_stripNameExistsWarning);
                                // Stops after the first match, so the duplicate warning appears at
                                // most once.
                                break;
                            }
                        }
                    }
                }
            }

            bool AngleError;
            bool ScreenError;

            ValidateScreeningProperties(out AngleError, out ScreenError);

            if (AngleError)
            {
                warningsList.Add(_maybeMoireWarning);
            }
            if (ScreenError)
            {
                warningsList.Add(_maybeNoPrintWarning);
            }

            if (_customStripDialog.ScreeningChoice == CustomDotProofStripDialog.ScreeningSource.External)
            {
                // The expected number of input files comes from the selected contone strip's
                // channel count, or 4 when the pool returns no info for it.
                StripCacheItem stripInfo = _customStripDialog.StripPool.GetStripInfo(_customStripDialog.GetSelectedContoneStripID());

                int nrRips = (stripInfo == null ? 4 : stripInfo.ChannelCount);
                if (_customStripDialog.ExternalRipImageDescriptions.Count != nrRips)
                {
                    // The warning instance is shared, so its text is formatted again here with the
                    // actual count. For example, a three-channel strip with four files gives a
                    // message that asks for 3.
                    _incorectNumberOfInputFiles.Description = string.Format(Resources.DPStripDialog_Validator_IncorectNoOfImputFiles, nrRips);
                    _incorectNumberOfInputFiles.TooltipText = string.Format(Resources.DPStripDialog_Validator_IncorectNoOfImputFiles, nrRips);
                    warningsList.Add(_incorectNumberOfInputFiles);
                }
            }

            // Runs whatever the screening source is, independent of the checks above.
            if (_customStripDialog.ContoneStripsCountForSelectedDevice == 0)
            {
                warningsList.Add(_noContoneStripsForDevice);
            }

            OnValidatorWarningMessagesChanged(warningsList);
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        private void OnValidatorWarningMessagesChanged(IList<QuarorioWarningDescription> newWarningsList)
        {
            if (ValidatorWarningMessagesChanged != null)
            {
                ValidatorWarningMessagesChanged(this, new DotProofValidationMessagesChangedEventArgs(newWarningsList));
            }
        }
        /// <summary>
        /// Works in two passes. The first pass builds an angle window and a frequency window per
        /// channel, both in lines per inch. The second pass tests each channel against the windows
        /// of every other channel by index. An angle inside another channel's window sets
        /// AngleError. A frequency outside another channel's window sets ScreenError. Example:
        /// 15°/150 lpi against 20°/60 lines/cm. 20 lies in 5..25, so AngleError. 60×2.54 = 152.4
        /// lies in 127.5..172.5, so no ScreenError. With any other screening source both flags stay
        /// false.
        /// </summary>
        private void ValidateScreeningProperties(out bool AngleError, out bool ScreenError)
        {
            List<double> angleMins = new List<double>();
            
            List<double> angleMaxs = new List<double>();
            
            List<double> freqMins = new List<double>();
            
            List<double> freqMaxs = new List<double>();

            if (_customStripDialog.ScreeningChoice == CustomDotProofStripDialog.ScreeningSource.RIP)
            {
                foreach (IScreenSetChannel screenChannel in _customStripDialog.StripRipProperties.RipChannels)
                {
                    angleMins.Add(screenChannel.ScreenAngle - ANGLE_TOLERANCE);
                    angleMaxs.Add(screenChannel.ScreenAngle + ANGLE_TOLERANCE);

                    double frequency = screenChannel.ScreenFrequency;
                    if (screenChannel.Unit == ScreenSizeUnit.CentimeterPerProcessInch)
                    {
                        frequency *= CM_TO_INCH_RATIO;
                    }

                    freqMins.Add(frequency - frequency * FREQUENCY_TOLERANCE_FACTOR);
                    freqMaxs.Add(frequency + frequency * FREQUENCY_TOLERANCE_FACTOR);
                }
            }
            else if (_customStripDialog.ScreeningChoice == CustomDotProofStripDialog.ScreeningSource.External)
            {
                // The External branch relies on both passes enumerating the same dictionary in the
                // same order, so that currentIndex lines up with the window lists.
                Dictionary<Guid, SourceImageDescription> rips = _customStripDialog.ExternalRipImageDescriptions;
                foreach (KeyValuePair<Guid, SourceImageDescription> pair in rips)
                {
                    SourceImageDescription properties = pair.Value;
                    angleMins.Add(properties.RasterAngle - ANGLE_TOLERANCE);
                    angleMaxs.Add(properties.RasterAngle + ANGLE_TOLERANCE);

                    double frequency = properties.RasterSize;
                    if (properties.RasterSizeUnit == ScreenSizeUnit.CentimeterPerProcessInch)
                    {
                        frequency *= CM_TO_INCH_RATIO;
                    }

                    freqMins.Add(frequency - frequency * FREQUENCY_TOLERANCE_FACTOR);
                    freqMaxs.Add(frequency + frequency * FREQUENCY_TOLERANCE_FACTOR);
                }
            }
            
            // Counts the channel being tested so it is not compared with its own window, which it
            // would always hit.
            int currentIndex = 0;

            bool angleError = false;
            bool screenError = false;

            if (_customStripDialog.ScreeningChoice == CustomDotProofStripDialog.ScreeningSource.RIP)
            {
                foreach (IScreenSetChannel screenChannel in _customStripDialog.StripRipProperties.RipChannels)
                {
                    for (int i = 0; i < angleMins.Count; i++)
                    {
                        if (currentIndex != i)
                        {
                            if (screenChannel.ScreenAngle >= angleMins[i] && screenChannel.ScreenAngle <= angleMaxs[i])
                            {
                                angleError = true;
                            }

                            // The frequency is converted to lines per inch again so it is on the
                            // same scale as the stored windows.
                            double frequency = screenChannel.ScreenFrequency;
                            if (screenChannel.Unit == ScreenSizeUnit.CentimeterPerProcessInch)
                            {
                                frequency *= CM_TO_INCH_RATIO;
                            }

                            // The frequency test is relative to the other channel. With 150 and
                            // 100 lpi, 150 is outside 85..115, so the mismatch is caught from
                            // either side.
                            if (frequency < freqMins[i] || frequency > freqMaxs[i])
                            {
                                screenError = true;
                            }
                        }
                    }
                    currentIndex++;
                }
            }
            else if (_customStripDialog.ScreeningChoice == CustomDotProofStripDialog.ScreeningSource.External)
            {
                Dictionary<Guid, SourceImageDescription> rips = _customStripDialog.ExternalRipImageDescriptions;
                foreach (KeyValuePair<Guid, SourceImageDescription> pair in rips)
                {
                    SourceImageDescription properties = pair.Value;
                    for (int i = 0; i < angleMins.Count; i++)
                    {
                        if (currentIndex != i)
                        {
                            if (properties.RasterAngle >= angleMins[i] && properties.RasterAngle <= angleMaxs[i])
                            {
                                angleError = true;
                            }

                            double frequency = properties.RasterSize;
                            if (properties.RasterSizeUnit == ScreenSizeUnit.CentimeterPerProcessInch)
                            {
                                frequency *= CM_TO_INCH_RATIO;
                            }

                            if (frequency < freqMins[i] || frequency > freqMaxs[i])
                            {
                                screenError = true;
                            }
                        }
                    }
                    currentIndex++;
                }
            }

            // The results are kept in locals and copied to the out parameters only at the end.
            AngleError = angleError;
            ScreenError = screenError;
        }

        /// <summary>
        /// Parses the XML string and reads the Params/MeasurementDeviceID node under the root
        /// element. A null or empty string gives Guid.Empty, and so does any exception from
        /// malformed XML, a missing node or an invalid Guid.
        /// </summary>
        private Guid GetDeviceID(string paramsStrip)
        {
            Guid deviceID = Guid.Empty;
            if (!string.IsNullOrEmpty(paramsStrip))
            {
                try
                {
                    XmlDocument xdCurrent = new XmlDocument();
                    xdCurrent.LoadXml(paramsStrip);
                    XmlElement theProfile = xdCurrent.DocumentElement;
                    String varMeasurementDeviceID = XmlTool.ReadXmlNode(theProfile, @"Params/MeasurementDeviceID");

                    deviceID = XmlConvert.ToGuid(varMeasurementDeviceID);
                }
                catch
                {
                }
            }

            return deviceID;
        }
        #endregion
    }

    /// <summary>
    /// Carries the warnings list to ValidatorWarningMessagesChanged subscribers. It stores the
    /// reference passed in and exposes it read-only through WarningsList.
    /// </summary>
    class DotProofValidationMessagesChangedEventArgs : EventArgs
    {
        #region Members

        private IList<QuarorioWarningDescription> _warningsList;

        #endregion

        #region Properties

        public IList<QuarorioWarningDescription> WarningsList
        {
            get { return _warningsList; }
        }

        #endregion

        #region CONSTRUCTORS
       
        public DotProofValidationMessagesChangedEventArgs(IList<QuarorioWarningDescription> warningsList)
        {
            _warningsList = warningsList;
        }
        #endregion
    }
}
