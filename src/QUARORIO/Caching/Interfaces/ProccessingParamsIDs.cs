/*
 * Bundles a job name, three Guid IDs and a color process standard as public fields with empty
 * defaults.
 */
using System;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.Caching.Interfaces
{
    public class ProccessingParamsIDs
    {
        public string JobName = string.Empty;
        public Guid StandardDetailID = Guid.Empty;
        public Guid PrinterID = Guid.Empty;
        public Guid CaliContainerID = Guid.Empty;
        public IColorProcessStandard Standard;
    }
}
