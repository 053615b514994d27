/*
 * Read-only result for one spot color after iteration: its name, gamut state and patches; current
 * and target L, a and b deltas; average, maximum and single delta-E; and its list of
 * SpotColorEntry values.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.Wizard.SpotColorIteration
{
    public interface ISpotColorResultItem
    {
        string ColorName { get; }

        InGamut IsInGamut { get; }

        string Patches { get; }
        Double CurrentDeltaL { get; }
        Double CurrentDeltaA { get; }
        Double CurrentDeltaB { get; }
        Double TargetDeltaL { get; }
        Double TargetDeltaA { get; }
        Double TargetDeltaB { get; }
        Double  AverageDeltaE { get; }
        Double  MaximumDeltaE { get; }
        Double  DeltaE { get; }
        List<SpotColorEntry> SpotColorResultEntries { get; }
    }
}
