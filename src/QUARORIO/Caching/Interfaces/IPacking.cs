/*
 * Common packing contract: initialize, set the fixed element IDs, and pack a list of job elements
 * while updating the union rectangle passed by reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface IPacking
    {
        void Init();

        List<Guid> FixedElements { get; set; }

        IQuarorioResult PackFrames(IList<IJobElement> jobElementList, ref Rectangle currentUnionRect);

        SetInfoDelegate OperationInfo { get; set; }
    }
}
