using System;
using System.Globalization;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Tools;
using QUARORIO.XmlClasses.PrinterCali;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// An iteration of the pre-linearisation: the pre-lin chart is printed with the pre-lin
    /// profile and measured; the measured lightness errors decide whether the printer is already
    /// linear (OK) or a new linearisation is calculated for the next iteration. Saving an
    /// iteration hands its linearisation to the calibration profile.
    /// </summary>
    /// <remarks>The MX profiles keep the measured pre-lin values in their lightness module
    /// (PreLinType.Module_Measure), the only linearisation they calculate.</remarks>
    [Log("CaliWizard")]
    public class PreLinMeasureStep : MeasureStep
    {
        private readonly IProfile _mainProfile;
        private readonly IMeasureCondition _prelinThresholds;
        private readonly Guid _caliContainerID;
        private PreLinType _preLinType;
        private PreLinState _preLinState = PreLinState.NotStarted;
        /// <summary>
        /// The Lab values measured on the pre-lin chart, kept by CalculateError.
        /// </summary>
        private t_labResult[] _measuredLabs;

        public PreLinMeasureStep(IUserInterface measureControl, IProfile prelinProfile, IProfile profile, ICPSystem cpSystem,
            Guid printerID, Guid caliContainerID, PrinterCalibrations printerCaliXml, IMeasureCondition prelinThresholds)
            : base(measureControl, prelinProfile, cpSystem, printerID,
                caliContainerID == Guid.Empty ? null : cpSystem.SystemPools.CaliContainers.Get(caliContainerID), printerCaliXml)
        {
            _mainProfile = profile;
            _prelinThresholds = prelinThresholds;
            _caliContainerID = caliContainerID;
        }

        /// <summary>
        /// The calibration thresholds and the pre-linearisation the printer needs; the pre-lin chart
        /// job is made for that pre-linearisation.
        /// </summary>
        public void InitCaliJobCreationConstraints(IMeasureCondition thresholds, PreLinType preLinType)
        {
            InitCaliJobCreationConstraints(thresholds);
            _preLinType = preLinType;
            _printJobType = preLinType;
        }

        public override PreLinState PreLinStatus
        {
            get { return _preLinState; }
        }

        public override bool IsPreLinStep
        {
            get { return true; }
        }

        public override string PreLinResultProfileName
        {
            get { return _profile.FileName; }
        }

        private t_labResult[] GetMeasuredLabs()
        {
            t_labResult[] results;
            IQuarorioResult result = ((IProfileAccess)_profile).GetLabResultsFromChart(_chart, out results);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
            return results;
        }

        /// <summary>
        /// Writes the measured pre-lin chart into the pre-lin profile and judges its lightness
        /// errors against the pre-lin thresholds.
        /// </summary>
        public override void CalculateError()
        {
            _preLinState = PreLinState.InProgress;
            t_labResult[] results = GetMeasuredLabs();
            _measuredLabs = results;
            IProfileLinearizationAccess linearization = (IProfileLinearizationAccess)_profile;
            IQuarorioResult result = linearization.SetMeasurementResult(PreLinType.Module_Measure, results.Length, results);
            if (!result.Succeeded)
            {
                _preLinState = PreLinState.InError;
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
            _preLinState = linearization.IsResultOk(PreLinType.Module_Measure, _prelinThresholds)
                ? PreLinState.Finished : PreLinState.ThresholdsNotReached;
        }

        /// <summary>
        /// Calculates the new linearisation from the values measured by CalculateError.
        /// </summary>
        public override void Calculate()
        {
            if (_measuredLabs == null)
            {
                CalculateError();
            }
            t_labResult[] results = _measuredLabs;
            IQuarorioResult result = ((IProfileLinearizationAccess)_profile).CalcLinAndSetMeasurementResult(PreLinType.Module_Measure, results.Length, results);
            if (!result.Succeeded)
            {
                _preLinState = PreLinState.InError;
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
        }

        /// <summary>
        /// The next pre-lin iteration prints with the linearisation calculated from this one.
        /// </summary>
        public override IMeasureStep CreateNextStep()
        {
            Calculate();
            _profile.Save();
            IProfile nextProfile = _profile.CreateNew();
            if (nextProfile == null)
            {
                throw new QUARORIOMeasureStepException("The profile of the next iteration could not be created.");
            }
            _chart.Reset();

            PreLinMeasureStep next = new PreLinMeasureStep(_measureControl, nextProfile, _mainProfile, _cpSystem, _printerID,
                _caliContainerID, _printerCaliXml, _prelinThresholds);
            next.InitCaliJobCreationConstraints(_thresholds, _preLinType);
            return next;
        }

        /// <summary>
        /// The calibration profile takes over the linearisation of this iteration and becomes the
        /// printer's calibration, with the date of the pre-linearisation.
        /// </summary>
        public override void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults)
        {
            IQuarorioResult result = ((IProfileLinearizationAccess)_mainProfile).SetLinearizationFrom(_profile);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
            result = _mainProfile.SaveAs(outputProfile);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }

            var printerCali = _printerCaliXml.PrinterCalibration[0];
            printerCali.Calibration = outputProfile;
            printerCali.Properties.LastPrelinearizationDate = DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo);
            result = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(printerCali);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
        }
    }
}
