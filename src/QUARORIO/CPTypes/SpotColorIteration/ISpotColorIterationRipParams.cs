/*
 * Read-only parameters for ripping a spot color iteration. It shares the chart ID, dot proof mode,
 * spot colors and screen settings with the job creator parameters, and adds a 1-bit pattern Guid,
 * a proof type, a header image and a channel name.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.SpotColorIteration
{
    public interface ISpotColorIterationRipParams
    {
        int ChartID { get; }

        bool IsDotProofMode { get; }

        List<IColorDefinitionAdmin> SpotColorItems { get; }

        Guid Genetic1BitPattern { get; }

        OneBitProofType ProofType { get; }

        string HeaderImage { get; }

        string SpotColorChannelName { get; }

        double SpotColorScreenFreq { get; }

        double SpotColorScreenAngle { get; }
    }
}
