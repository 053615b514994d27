using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Nesting
{
    /// <summary>
    /// This interface acts as a layer between Nesting and the tiler.
    /// </summary>
    [ComVisible(false)]
    public interface INestingFrameTiler
    {
        IQuarorioResult TileFrames(List<JobNestingInformation> jobInfos, List<KeyValuePair<IFrame, List<Guid>>> nestingCandidates);
        /// <summary>
        /// id is passed by reference and can be changed by the placement; placed tells whether the
        /// frame fitted.
        /// </summary>
        IQuarorioResult PlaceFrame(IFrame frame, ref Guid id, out bool placed);
    }
}
