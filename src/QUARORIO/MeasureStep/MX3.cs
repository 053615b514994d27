using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep
{
    public class MX3 : MXBase<MX3>
    {
        /// <summary>
        /// Runs the base initialization first and then sets the type to MPP3, as MX4 does for MPP4.
        /// </summary>
        protected override IQuarorioResult Init(string inputProfile, string orgGammutPath, IMeasureCondition thresholds)
        {
            IQuarorioResult rv = base.Init(inputProfile, orgGammutPath, thresholds);
            this._ProfileType = ProfileType.Mx3Profile;
            return rv;
        }
    }
}
