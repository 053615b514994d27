/*
 * MX4 reuses the base profile initialisation and then marks the profile as an Mx4 profile.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep
{
    public class MX4 : MXBase<MX4>
    {
        protected override IQuarorioResult Init(string inputProfile, string orgGammutPath, IMeasureCondition thresholds)
        {
            IQuarorioResult rv = base.Init(inputProfile, orgGammutPath, thresholds);
            // Assigned after base Init, so it replaces any type the base set.
            this._ProfileType = ProfileType.Mx4Profile;
            return rv;
        }
    }
}
