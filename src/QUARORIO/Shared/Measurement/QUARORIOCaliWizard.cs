using System;

using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// The controller of the cali wizard that calibrates (and pre-linearizes) a printer with a
    /// calibration set. The first measure step is created with the pre-linearization the
    /// calibration needs and its thresholds.
    /// </summary>
    [CLSCompliant(false)]
    public class QUARORIOCaliWizard : CaliWizardBaseController, ICaliWizard
    {
        public QUARORIOCaliWizard(ICPSystem cpSystem)
            : base(cpSystem)
        {
        }

        public ProfileType CaliProfileType { get; set; }

        public Boolean ReadOnlyMode { get; set; }

        public IMeasureCondition PrelinCondition { get; set; }

        public PreLinType PreLinNeeded { get; set; }

        public Boolean IsCustomCalibration { get; set; }

        public Boolean IsWhiteLinearization { get; set; }

        public Boolean IsCaliWhite { get; set; }

        protected override IMeasureStep CreateInitialMeasureStep(string inputProfile)
        {
            return Factory.CreateMeasureStep(this.MeasureDevice, inputProfile, this.Condition, PreLinNeeded, PrelinCondition);
        }
    }
}
