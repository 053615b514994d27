using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// MXC calibration profile; the MX engine opens it like MX3 and MX4 profiles.
    /// </summary>
    public class MXC : MXBase<MXC>
    {
        /// <summary>
        /// Static factory method; the gamut file is the one the profile names.
        /// </summary>
        public static IQuarorioResult Create(string inputProfile, IMeasureCondition thresholds, out IProfile profile)
        {
            return Create(inputProfile, string.Empty, thresholds, out profile);
        }

        /// <summary>
        /// Runs the base initialization first and then sets the type to MxcProfile, as MX4 does for MPP4.
        /// </summary>
        protected override IQuarorioResult Init(string inputProfile, string orgGammutPath, IMeasureCondition thresholds)
        {
            IQuarorioResult rv = base.Init(inputProfile, orgGammutPath, thresholds);
            this._ProfileType = ProfileType.MxcProfile;
            return rv;
        }
    }
}
