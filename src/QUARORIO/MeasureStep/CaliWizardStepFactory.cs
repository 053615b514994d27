/*
 * Builds the calibration-wizard measure step for one chosen printer, printer calibration and
 * calibration container, all fixed in the constructor. CreateMeasureStep checks its input, loads
 * the input profile, creates a measurement control for the profile's chart group and returns a
 * PreLinMeasureStep (with a derived pre-linearization profile) or a plain MeasureStep. It raises
 * started, progress and finished events as it goes. GetProfileNames works out the input and output
 * profile paths from the printer-calibration XML and the container detail, naming the output after
 * printer, caliset and media. Both reuse _printerCaliXmlClass, filled by GetPrinterCaliXml, and
 * the factory keeps the last control so its device can be disposed when a new one is made.
 */
using BasicTools;
using BasicTools.Logging;
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Dialogs.CaliWizard.Resources;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using System.IO;
using System.Windows.Forms;
using QUARORIO.MeasureStep.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools;
using QUARORIO.XmlClasses.PrinterCali;
using IMeasureStep = QUARORIO.Shared.Measurement.IMeasureStep;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Keeps the wizard's selection and the objects derived from it between calls, so one instance
    /// serves GetProfileNames and CreateMeasureStep for the same printer and calibration.
    /// </summary>
    [Log("CaliWizard")]
    public class CaliWizardStepFactory : TraceBase<CaliWizardStepFactory>, IMeasureStepFactory
    {
        #region Fields

        /// <summary>
        /// Key for PrinterCalibrationPool.GetPrinterCaliOrCustom, which loads _printerCaliXmlClass.
        /// </summary>
        protected Guid _selPrinterCali;
        /// <summary>
        /// Printer key for every printer pool lookup: paper sizes, printer and media names, and the
        /// printer model's pre-linearization type.
        /// </summary>
        protected Guid _selPrinter;
        protected ICPSystem _cpSystem;
        /// <summary>
        /// Guid.Empty means no container, and the plain MeasureStep then gets null instead of a
        /// container.
        /// </summary>
        protected Guid _caliContainerID;
        /// <summary>
        /// Loaded by GetPrinterCaliXml. CreateMeasureStep loads it only while it is null, whereas
        /// GetProfileNames reloads it on every call.
        /// </summary>
        protected PrinterCalibrations _printerCaliXmlClass;
        /// <summary>
        /// Set from the input profile's extension on each CreateMeasureStep call and passed on to
        /// CreatePreLinProfile.
        /// </summary>
        protected ProfileType _profileType;
        /// <summary>
        /// When true, ink selection is limited to the white ink and the pre-linearization type is
        /// forced to PreLinStripsAndMain.
        /// </summary>
        protected bool _isWhiteLinearization;

        /// <summary>
        /// Caption used by GetMsgBoxCaption only when no system object is set.
        /// </summary>
        private const string DEFAULT_MSGBOX_CAPTION = "QUARORIO Software";

        /// <summary>
        /// Backing delegates for the explicitly implemented IMeasureStepFactory events below.
        /// </summary>
        private EventHandler<LoadFinishedEventArgs> m_CreateMeasureStepFinished;
        private EventHandler<LoadProgressEventArgs> m_CreateMeasureStepProgress;
        private EventHandler<LoadStartedEventArgs> m_CreateMeasureStepStarted;
        /// <summary>
        /// Last control made by CreateMeasureControl, kept so its device can be disposed before the
        /// next control is created.
        /// </summary>
        private IUserInterface MeasureControl;

        #endregion Fields

        #region ctor

        /// <summary>
        /// Leaves every field at its default, so a derived class must set the selection and system
        /// object itself.
        /// </summary>
        protected CaliWizardStepFactory() {}

        /// <summary>
        /// Stores the arguments without checking them; nearly every method dereferences cpSystem,
        /// so it must not be null.
        /// </summary>
        public CaliWizardStepFactory(Guid selPrinterCali, Guid selPrinter, ICPSystem cpSystem, Guid caliContainerID, bool isWhiteLinearization)
        {
            _cpSystem = cpSystem;
            _isWhiteLinearization = isWhiteLinearization;
            _selPrinter = selPrinter;
            _selPrinterCali = selPrinterCali;
            _caliContainerID = caliContainerID;
        }

        #endregion ctor

        #region IMeasureStepFactory members

        #region CreateMeasureStep(...)

        /// <summary>
        /// Progress is reported at 33, 66 and 99 percent, with the first two fired back to back
        /// before the control is created. Failures throw instead of returning a result.
        /// </summary>
        IMeasureStep IMeasureStepFactory.CreateMeasureStep(MeasDeviceTagInfo measDeviceTagInfo, string inputProfile, IMeasureCondition thresholds, PreLinType preLinType, IMeasureCondition prelinThresholds)
        {
            Trace(TraceLevels.Verbose, "CreateMeasureStep " + preLinType + ": " + inputProfile);

            if (measDeviceTagInfo == null) {
                throw new ArgumentNullException("measDeviceTagInfo");
            }
            if (string.IsNullOrEmpty(inputProfile)) {
                throw new ArgumentException("no input profile file name passed to MeasureStepFactory", "inputProfile");
            }

            // raise started event:
            EventsHelper.FireAsync(m_CreateMeasureStepStarted, this, new LoadStartedEventArgs());

            // The type comes from the extension alone, e.g. "cal.MX4X" gives Mx4Profile; it is
            // needed later by CreatePreLinProfile.
            _profileType = GetProfileType(inputProfile);

            IQuarorioResult ir = QuarorioResultFactory.GetSuccess();

            // create the profile; needed for ChartGroup
            IProfile profile;
            // The profile is created with the main thresholds; on failure its user message becomes
            // the exception text.
            ir = MxProfileFactory.Create(inputProfile, thresholds, out profile);
            if (!ir.Succeeded) {
                throw new QUARORIOMeasureStepException(ir.UserMessage);
            }

			// Stays empty when the profile does not implement IProfileAccess, and is passed on as
			// the chart group for the control.
			string sChart = string.Empty;
            if (profile is IProfileAccess)
                sChart = (profile as IProfileAccess).GetChartGroup();

            //raise progress event:
            EventsHelper.FireAsync(m_CreateMeasureStepProgress, this, new LoadProgressEventArgs(33));

            // prepare measurement
            EventsHelper.FireAsync(m_CreateMeasureStepProgress, this, new LoadProgressEventArgs(66));

            // CreateMeasureControl also stores this control in the field, disposing the device of
            // any control from an earlier call.
            IUserInterface MeasureControl = CreateMeasureControl(measDeviceTagInfo, preLinType, sChart);

            //raise progress event:
            EventsHelper.FireAsync(m_CreateMeasureStepProgress, this, new LoadProgressEventArgs(99));

            //Attention: as the printer and the paper may always been new defined in the calibration WIZARD
            //   we do not check the  printer or paper conflict here as it is done in the CalibrationManagementImp.
            //   If measuring from a previously choosen printer then take care about that!
            PaperSizeSettings ps = GetPaperDims();

            // If GetProfileNames already ran, the XML object it loaded and updated is reused; the
            // conflict flag is not used here.
            if (_printerCaliXmlClass == null) {
                // fill xmlclass:
                bool conflict = false;
                GetPrinterCaliXml(measDeviceTagInfo, ref conflict);
            }

            IMeasureStep MeasureStep;
            // Any pre-linearization type other than None builds a pre-linearization step on a
            // second profile derived from the input one.
            if (preLinType != PreLinType.None)
            {
                IProfile prelinProfile;
                // Returns an error result rather than throwing, so the result is turned into an
                // exception here.
                ir = CreatePreLinProfile(inputProfile, prelinThresholds, _profileType, out prelinProfile);
                if (!ir.Succeeded)
                    throw new QUARORIOMeasureStepException(ir.UserMessage);

                // Adjusts the control's chart patches for the chosen pre-linearization type before
                // the step is built on the control.
                ChartPatchesColorHelper.TipexAndCrayonChart(MeasureControl, preLinType);
                // The pre-linearization step gets both profiles and the pre-linearization
                // thresholds; the main thresholds are handed over in the next call.
                MeasureStep = new PreLinMeasureStep(MeasureControl, prelinProfile, profile, _cpSystem, _selPrinter,
                    _caliContainerID, _printerCaliXmlClass, prelinThresholds);
                ((PreLinMeasureStep)MeasureStep).InitCaliJobCreationConstraints(thresholds, preLinType);
            }
            else
            {
                CaliContainer caliContainer = null;
                // The container is only looked up for a non-empty ID; otherwise the step receives
                // null.
                if (_caliContainerID != Guid.Empty)
                    caliContainer = _cpSystem.SystemPools.CaliContainers.Get(_caliContainerID);

                GetInksToCalibrate();
                MeasureStep = new MeasureStep(MeasureControl, profile, _cpSystem, _selPrinter, caliContainer, _printerCaliXmlClass);
                ((MeasureStep)MeasureStep).InitCaliJobCreationConstraints(thresholds);
            } 

            // raise started event:
            EventsHelper.FireAsync(m_CreateMeasureStepFinished, this, new LoadFinishedEventArgs());
            return MeasureStep;
        }

        /// <summary>
        /// Returns null when the printer is null or its current ink domain has only CMYK members.
        /// Otherwise, normal linearization keeps the members left after removing "c", "m", "y", "k"
        /// and "devu::white", e.g. {c, m, y, k, o, g} gives {o, g}, and null if nothing is left;
        /// white linearization yields a domain holding only "devu::white".
        /// </summary>
        private IInkColorDomain GetInksToLinearize(PrinterBase printer)
        {
            IInkColorDomain icdForLinerarisation = null;
            if (printer != null)
            {
                IInkColorDomain currentInkColorDomainOnPrinter = printer.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain;

                if (currentInkColorDomainOnPrinter.HasInkColorDomainNonCMYKMembers())
                {
                    if (!_isWhiteLinearization)
                    {
                        IList<string> inkColorDomainMemberCollection = currentInkColorDomainOnPrinter.InkColorDomainMemberCollection;

                        inkColorDomainMemberCollection.Remove("c");
                        inkColorDomainMemberCollection.Remove("m");
                        inkColorDomainMemberCollection.Remove("y");
                        inkColorDomainMemberCollection.Remove("k");
                        inkColorDomainMemberCollection.Remove("devu::white");

                        if (inkColorDomainMemberCollection.Count > 0)
                            icdForLinerarisation = InkColorDomainFactory.CreateSimpleColorDomain(inkColorDomainMemberCollection);
                    }
                    else
                    {
                        List<string> inkColorDomain = new List<string>();
                        inkColorDomain.Add("devu::white");
                        icdForLinerarisation = InkColorDomainFactory.CreateSimpleColorDomain(inkColorDomain);
                    }
                }
            }
            return icdForLinerarisation;
        }

        /// <summary>
        /// Builds a domain from an empty name array.
        /// </summary>
        private IInkColorDomain GetInksToCalibrate()
        {
            return InkColorDomainFactory.Create(new string[0]);
        }

        #endregion CreateMeasureStep(...)

        #region GetProfileNames(...)
        /// <summary>
        /// returns output profile path name and input profile path name
        ///  for calibration if a calischeckpage has been run or not;
        ///  We need a special handling if the user initial has chosen a mx-File as inputfile and we
        ///  open a lastcalibration.mx. In this case we create a file someting like:
        ///    outputProfile = PathName\lastcalibration[Printer]Caliset.mx and inputProfile = lastcalibration.mx
        ///  which has the right chartgroup/chart beeing defined in measuringpage.
        ///  
        /// </summary>
        /// <param name="inputProfile"></param>
        /// <param name="outputProfile"></param>
        /// <param name="ct">defines if we take print or tm-values</param>
        /// <param name="measDeviceTagInfo"></param>
        void IMeasureStepFactory.GetProfileNames(out string inputProfile, out string outputProfile, CaliType ct,
            MeasDeviceTagInfo measDeviceTagInfo)
        {
            // Checked before the trace line, which reads the detail ID.
            if (measDeviceTagInfo == null) {
                throw new ArgumentNullException("measDeviceTagInfo");
            }

            Trace(TraceLevels.Verbose, "GetProfileNames: " + measDeviceTagInfo.CaliContainerDetailID.ToString());

            inputProfile = string.Empty;
            outputProfile = string.Empty;

            bool conflict = false;
            // Reloading also sets conflict when the stored detail ID differs from the one passed
            // in; that flag decides the final input profile below.
            GetPrinterCaliXml(measDeviceTagInfo, ref conflict);             // ensures that _printerCaliXmlclass will be filled

            // Without a container detail both names are the stored calibration path, returned
            // without the file or name checks below.
            if (Guid.Empty == measDeviceTagInfo.CaliContainerDetailID)
            {
                inputProfile = _printerCaliXmlClass.PrinterCalibration[0].Calibration;
                outputProfile = _printerCaliXmlClass.PrinterCalibration[0].Calibration;
                return;
            }

            //  we handle correctly if we have a mx-file as input e.g 3rd party without corresponding xml 
            //  Check if corresponding xml exist, if not use input profile and create outputProfileName 
            string inputStepOneProfile = string.Empty;
            string outputStepTwoProfile = string.Empty;
            string caliContName = string.Empty;

            //detail without linearisation
            CaliContainer detailsCaliContainer =
                _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(measDeviceTagInfo.CaliContainerDetailID);
            // A missing container or one without details is treated as a corrupt database.
            if (null == detailsCaliContainer || detailsCaliContainer.Details.Length == 0)
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_PrinterCaliContainerFromDB + Strings.ERROR_DBCorrupted);
            }

            //save before linerarisation
            foreach (var caliContainerDetail in detailsCaliContainer.Details)
            {
                // Takes the initial calibration of the detail with the requested ID; if none
                // matches, the step-one profile stays empty.
                if (caliContainerDetail.ID.Equals(measDeviceTagInfo.CaliContainerDetailID))
                {
                    inputStepOneProfile = caliContainerDetail.InitialCalibration;
                    break;
                }
            }

            //get it from printercaliibrations.xml
            if (!string.IsNullOrEmpty(_printerCaliXmlClass.PrinterCalibration[0].Calibration) && File.Exists(_printerCaliXmlClass.PrinterCalibration[0].Calibration))
            {
                // The stored calibration path is used only if it is set and the file exists.
                inputProfile = _printerCaliXmlClass.PrinterCalibration[0].Calibration;
            }
            else
            {
                // Otherwise the user is warned, conflict is set and the initial calibration is
                // used, which also forces the final input choice below.
                MessageBox.Show(Strings.WARNING_CaliReset, GetMsgBoxCaption(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                conflict = true;
                inputProfile = inputStepOneProfile;
            }

            caliContName = detailsCaliContainer.Name;

            // The output name keeps the input profile's extension.
            string fileExt = Path.GetExtension(inputProfile);

            //generate correct filename
            {
                string printerName = string.Empty;
                string caliSetName = string.Empty;
                string mediaDisplayName = string.Empty;

                // Throws when the printer, its name, the container name or the media name is
                // missing.
                GetProfileNameParts(caliContName, out printerName, out caliSetName, out mediaDisplayName);

                outputStepTwoProfile = GenerateCalibrationName.GetGenerateCalibrationName(printerName, mediaDisplayName,
                    caliSetName, fileExt);
            }

            //we have to remove specific invalid filename chars - for simplicity we decode them
            char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();
            if (InvalidFileNameChars != null)
            {
                // Each invalid character is replaced by its code between percent signs, e.g. ':'
                // (58) becomes "%58%". The search restarts at the same index, which now holds '%',
                // so it moves past the replacement and ends when IndexOfAny returns -1.
                int resultIndex = 0;
                do
                {
                    resultIndex = outputStepTwoProfile.IndexOfAny(InvalidFileNameChars, resultIndex);
                    if (resultIndex >= 0)
                    {
                        int ichar = Convert.ToInt16(outputStepTwoProfile[resultIndex]);
                        outputStepTwoProfile = outputStepTwoProfile.Remove(resultIndex, 1); //remove invalid char
                        outputStepTwoProfile = outputStepTwoProfile.Insert(resultIndex, "%" + ichar.ToString() + "%"); //replace by a valid one
                    }
                } while (resultIndex >= 0);
            }

            // complete path to calibration (with file name)
            outputStepTwoProfile = string.Format("{0}\\{1}", Path.GetDirectoryName(inputProfile), outputStepTwoProfile);

            // The output sits in the input profile's directory, joined with a backslash.
            outputProfile = outputStepTwoProfile;

            // Compared without extension against the printer pool's default calibration name.
            string currentGammutFile = Path.GetFileNameWithoutExtension(inputProfile);
            // The non-short-circuit | evaluates both sides; a match with the default name or a
            // conflict switches the input back to the initial calibration while the generated
            // output name is kept.
            if (_cpSystem.SystemPools.PrinterPool.GetDefaultCaliFilePathName().Equals(currentGammutFile) | conflict)
            {
                inputProfile = inputStepOneProfile;
            }
        }

        /// <summary>
        /// Collects the three name parts for the output file name and throws a
        /// QUARORIOMeasureStepException instead of returning an empty part.
        /// </summary>
        private void GetProfileNameParts(string caliContName, out string printerName, out string caliSetName, out string mediaDisplayName)
        {
            printerName = string.Empty;
            caliSetName = string.Empty;
            mediaDisplayName = string.Empty;

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_selPrinter);
            if (printer == null)
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_PrinterFromDB);
            }
            //printer name
            if (string.IsNullOrEmpty(printer.PrinterName))
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_PrinterFromDB);
            }
            printerName = printer.PrinterName;

            //caliset name
            if (!string.IsNullOrEmpty(caliContName))
            {
                caliSetName = caliContName;
            }
            else
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_ProcCaliContainerData);
            }

            //media display name
            string pName = printer.Media.GetPaperTypeName();
            if (!string.IsNullOrEmpty(pName))
            {
                mediaDisplayName = pName;
            }
            else
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_ProcCaliContainerData);
            }
        }

        #endregion GetProfileNames(...)

        #endregion IMeasureStepFactory members

        #region Events

        /// <summary>
        /// Explicit interface events that only add to or remove from the private delegates fired in
        /// CreateMeasureStep.
        /// </summary>
        event EventHandler<LoadFinishedEventArgs> IMeasureStepFactory.OnCreateMeasureStepFinished
        {
            add { m_CreateMeasureStepFinished += value; }
            remove { m_CreateMeasureStepFinished -= value; }
        }

        event EventHandler<LoadProgressEventArgs> IMeasureStepFactory.OnCreateMeasureStepProgress
        {
            add { m_CreateMeasureStepProgress += value; }
            remove { m_CreateMeasureStepProgress -= value; }
        }

        event EventHandler<LoadStartedEventArgs> IMeasureStepFactory.OnCreateMeasureStepStarted
        {
            add { m_CreateMeasureStepStarted += value; }
            remove { m_CreateMeasureStepStarted -= value; }
        }

        #endregion Events

        #region privat/protected part

        /// <summary>
        /// Virtual so a derived factory can supply its own control.
        /// </summary>
        protected virtual IUserInterface CreateMeasureControl(MeasDeviceTagInfo MeasureDevice, PreLinType preLinType, string chartGroup)
        {
            if (this.MeasureControl != null)
            {
                // Releases the device of the previous control before it is replaced.
                this.MeasureControl.Device.Dispose();
            }
            // The control factory is given the system's calibration-wizard chart pool and an empty
            // string.
            MeasureControlFactory MCFactory = new MeasureControlFactory(_cpSystem,
                _cpSystem.SystemPools.CaliWizardCharts, string.Empty);
            this.MeasureControl = MCFactory.CreateMeasureControl(MeasureDevice, preLinType, chartGroup);
            return this.MeasureControl;
        }

        /// <summary>
        /// Ignores both arguments and returns an empty string.
        /// </summary>
        protected string GetChartInitSettings(object MeasureDevice, PreLinType preLinType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Always reloads _printerCaliXmlClass, replacing any earlier object, and throws when
        /// loading fails. It sets conflict when the first entry's stored detail ID differs from the
        /// tag info, then writes the tag info's detail ID and measurement properties into that
        /// entry. The Guid constructor throws if the stored ID is not a valid GUID string.
        /// </summary>
        private void GetPrinterCaliXml(MeasDeviceTagInfo measDeviceTagInfo, ref bool conflict)
        {
            conflict = false;
            IQuarorioResult rv = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(_selPrinterCali, out _printerCaliXmlClass);
            if (rv.Succeeded == false || _printerCaliXmlClass == null)
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_PrinterCalibrationFromDB + Strings.ERROR_DBCorrupted);
            }

            if (_printerCaliXmlClass == null)
            {
                throw new QUARORIOMeasureStepException(Strings.ERROR_InternalErrorPrefix + Strings.ERROR_ProcCalibrationData + Strings.ERROR_DBCorrupted);
            }

            // check if detail is the same in printercali.xml
            // if not and in this state we will step later on to
            // caliresultpage we know that we have created a new
            // calibration and we have to reset the pathname of step2
            // to the default path name or file name.
            // if we will return to checkresultpage the choosen gammut
            // will then be wrong and we have to reset it
            if (!(new Guid(_printerCaliXmlClass.PrinterCalibration[0].CaliContainerDetailID)).Equals(measDeviceTagInfo.CaliContainerDetailID))
                conflict = true;

            //update  details from measDeviceTagInfo
            _printerCaliXmlClass.PrinterCalibration[0].CaliContainerDetailID = measDeviceTagInfo.CaliContainerDetailID.ToString();
            _printerCaliXmlClass.PrinterCalibration[0].MeasurementProperties = measDeviceTagInfo.MeasurementProperties;
        }

        /// <summary>
        /// Only the paper sizes are returned; the printer type and the spot and fluorescent flags
        /// filled by the call are dropped.
        /// </summary>
        private PaperSizeSettings GetPaperDims()
        {
            PaperSizeSettings paperSizeSettings = new PaperSizeSettings();
            PrinterTypeSettings printerType = new PrinterTypeSettings();
            bool useSpotColor = false;
            bool useFluorescentColor = false;
            _cpSystem.SystemPools.PrinterPool.GetPaperSizes(_selPrinter, ref paperSizeSettings, ref printerType, ref useSpotColor, ref useFluorescentColor);
            return paperSizeSettings;
        }

        /// <summary>
        /// Finds the pre-linearization chart file for the container and input profile, creates a
        /// profile from it, bases it on the input profile and sets it linear, then saves it.
        /// Failures before saving come back as error results with preLinProfile left null.
        /// </summary>
        private IQuarorioResult CreatePreLinProfile(string inputProfile, IMeasureCondition thresholds, ProfileType profileType, out IProfile preLinProfile)
        {
            preLinProfile = null;

            PrinterBase p = _cpSystem.SystemPools.PrinterPool.GetPrinter(_selPrinter);
            if (p == null)
                return QuarorioResultFactory.GetError(QuarorioResultType.NO_PRINTER_FOUND_FOR_PRELIN);

            // The printer model decides the type, but white linearization always uses
            // PreLinStripsAndMain.
            PreLinType preLinType = p.Model.PrinterTypeNeedsPreLinForCalibration;
            if (_isWhiteLinearization)
                preLinType = PreLinType.PreLinStripsAndMain;

            var caliContainer = _cpSystem.SystemPools.CaliContainers.Get(_caliContainerID);

            string filenameChart;
            // The error message shows whatever path the failed lookup returned.
            if (!PreLinearizationSupport.TryGetPreLinProfileFilePathName(caliContainer, inputProfile, preLinType, out filenameChart))
                return QuarorioResultFactory.GetCustomError(string.Format(Resources.CaliWizard_NoPreLinFile, filenameChart));

            IProfile profile;
            IQuarorioResult rv = MxProfileFactory.Create(filenameChart, thresholds, out profile);
            if (!rv.Succeeded)
                return rv;

            IProfileAccess pa = (IProfileAccess)profile;
            // Bases the pre-linearization profile on the input profile's path.
            rv = pa.setBaseLin(inputProfile);
            if (!rv.Succeeded)
                return rv;

            // White linearization marks the strips-and-main part linear; otherwise the RGB part is
            // set linear.
            if (_isWhiteLinearization)
            {
                (pa as IProfilePrelinAccess).CurrentPrelinType = PreLinType.PreLinStripsAndMain;
                rv = (pa as IProfilePrelinAccess).SetPrelinPartLinear();
            }
            else
                rv = pa.setRGBLinear();

            // Saved even if the linear step failed; the result of that step is what the method
            // returns.
            profile.Save();
            preLinProfile = profile;
            return rv;
        }

        /// <summary>
        /// Compares extensions case-insensitively: .mx3 and .mx3x give Mx3Profile, .mx4 and .mx4x
        /// give Mx4Profile, .mxc gives MxcProfile, and anything else, including no extension, gives
        /// UnknownProfile.
        /// </summary>
        public static ProfileType GetProfileType(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            if (ext.Equals(".mx3", StringComparison.InvariantCultureIgnoreCase))
                return ProfileType.Mx3Profile;

            if (ext.Equals(".mx3x", StringComparison.InvariantCultureIgnoreCase))
                return ProfileType.Mx3Profile;

            if (ext.Equals(".mx4", StringComparison.InvariantCultureIgnoreCase))
                return ProfileType.Mx4Profile;

            if (ext.Equals(".mx4x", StringComparison.InvariantCultureIgnoreCase))
                return ProfileType.Mx4Profile;

            if (ext.Equals(".mxc", StringComparison.InvariantCultureIgnoreCase))
                return ProfileType.MxcProfile;

            return ProfileType.UnknownProfile;
        }

        /// <summary>
        /// Uses the product caption when a system object is set, else the default caption.
        /// </summary>
        private string GetMsgBoxCaption()
        {
            if (_cpSystem == null)
                return DEFAULT_MSGBOX_CAPTION;

            return _cpSystem.ProductInfo.ProductCaption;
        }

        #endregion privat/protected part
    }
}
