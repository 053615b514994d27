/*
 * Read-only parameters for creating a spot color iteration job. It extends the job creator and
 * measurable image parameters with header files keyed by string, spot color definitions, a chart
 * ID, dot proof mode, the current iteration, a detail Guid, and screen frequency and angle.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CPTypes.SpotColorIteration
{
    public interface ISpotColorIterationJobCreatorParams : IJobCreatorParams, IMeasureableImageParams
    {
        Dictionary<string, IPageSelectionInfo> HeaderFileList { get; }

        List<IColorDefinitionAdmin> SpotColorItems { get; }

        int ChartID { get; }

        bool IsDotProofMode { get; }

        int CurrentIteration { get; }

        Guid SpotColorDetail { get; }

        double SpotColorScreenFreq { get; }

        double SpotColorScreenAngle { get; }
    }
}
