/*
 * Canon maintenance job contract that combines the shared maintenance and job interfaces with head
 * alignment, calibration and disposal.
 */
using System;

namespace QUARORIO.PrnService.Driver.Canon.Api
{
    public interface ICnHwMaintenance : QUARORIO.PrnShared.Api.IHwMaintenance, QUARORIO.PrnShared.Api.IHwJob, IDisposable
    {
        void HeadAlign(QUARORIO.PrnShared.Canon.Ipf.HeadAlignType mode);
        void Calibration();
    }
}
