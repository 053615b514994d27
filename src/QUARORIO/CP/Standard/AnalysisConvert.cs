/*
 * Translates between the analysis type enum, the display text held in the CPTypes resources, and
 * the color difference metric enum. ToString and ToEnum form a round trip: ToString yields the
 * resource text for a member, and ToEnum accepts either that text or the member's enum name and
 * returns the member. ToColorDifferenceMetric maps only the members that have a counterpart metric
 * and throws ArgumentException for the rest.
 */
using System;

namespace QUARORIO.CP.Standard
{
    public class AnalysisConvert
    {
        /// <summary>
        /// Maps each member to its own resource entry, for example dE00 to the DeltaE2000 text; the
        /// result is display text and is the form ToEnum reads back.
        /// </summary>
        public static string ToString(QUARORIO.Types.Enums.AnalysisType analysis)
        {
            string analysisVar = string.Empty;

            switch (analysis)
            {
                case QUARORIO.Types.Enums.AnalysisType.None:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_None;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dE:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dCMC:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaECMC21;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dE94_GRAPH:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE94;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dE00:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE2000;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dH:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaH;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dCMC_11:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaECMC11;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dCh:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaCH;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.wdCh:
                    analysisVar = CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltawCH;
                    break;
                // Any value not listed above, such as an integer cast to the enum, falls through
                // with analysisVar still empty, so the caller gets an empty string rather than an
                // exception.
                default:
                    break;
            }

            return analysisVar;
        }

        /// <summary>
        /// Tests the input against the enum name and then the resource text of each member, in a
        /// fixed order, and returns the first member that matches; for example "dE00" matches the
        /// name check for dE00 and returns it. String equality here is ordinal and case sensitive,
        /// so "de00" matches nothing.
        /// </summary>
        public static QUARORIO.Types.Enums.AnalysisType ToEnum(string var)
        {
            if (var == QUARORIO.Types.Enums.AnalysisType.None.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_None)
            {
                return QUARORIO.Types.Enums.AnalysisType.None;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dE.ToString()
               || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE)
            {
                return QUARORIO.Types.Enums.AnalysisType.dE;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dCMC.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaECMC21)
            {
                return QUARORIO.Types.Enums.AnalysisType.dCMC;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dE94_GRAPH.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE94)
            {
                return QUARORIO.Types.Enums.AnalysisType.dE94_GRAPH;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dE00.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaE2000)
            {
                return QUARORIO.Types.Enums.AnalysisType.dE00;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dH.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaH)
            {
                return QUARORIO.Types.Enums.AnalysisType.dH;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dCMC_11.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaECMC11)
            {
                return QUARORIO.Types.Enums.AnalysisType.dCMC_11;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.dCh.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltaCH)
            {
                return QUARORIO.Types.Enums.AnalysisType.dCh;
            }
            if (var == QUARORIO.Types.Enums.AnalysisType.wdCh.ToString()
                || var == CPTypes.Properties.Resources.ProofControlAddOnProcessingMode_DeltawCH)
            {
                return QUARORIO.Types.Enums.AnalysisType.wdCh;
            }

            // Any input that matches no member, including null, falls back to dE rather than
            // throwing, so the caller cannot tell unknown text from a genuine dE.
            return QUARORIO.Types.Enums.AnalysisType.dE;
        }

        /// <summary>
        /// Converts the <see cref="QUARORIO.Types.Enums.AnalysisType"/> into a <see cref="QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric"/>
        /// </summary>
        public static QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric ToColorDifferenceMetric(QUARORIO.Types.Enums.AnalysisType analysis)
        {
            // The initial DeltaE76 is overwritten on every path that reaches the return, since all
            // cases that do not assign a metric throw.
            QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE76;
            // Five members map to a metric: dE to DeltaE76, dCMC to DeltaECMC_21, dE94_GRAPH to
            // DeltaE94, dE00 to DeltaE2000 and dCMC_11 to DeltaECMC_11; None, dH, dCh and wdCh
            // throw ArgumentException, so callers should check the type before converting.
            switch (analysis)
            {
                // None throws too, so a value that ToEnum produced from the None name or text
                // cannot be passed here without a prior check.
                case QUARORIO.Types.Enums.AnalysisType.None:
                    throw new ArgumentException("No conversion for None");

                case QUARORIO.Types.Enums.AnalysisType.dE:
                    deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE76;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dCMC:
                    deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaECMC_21;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dE94_GRAPH:
                    deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE94;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dE00:
                    deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE2000;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dH:
                    throw new ArgumentException("No conversion for dH");

                case QUARORIO.Types.Enums.AnalysisType.dCMC_11:
                    deltaEMode = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaECMC_11;
                    break;
                case QUARORIO.Types.Enums.AnalysisType.dCh:
                    throw new ArgumentException("No conversion for dCh");

                case QUARORIO.Types.Enums.AnalysisType.wdCh:
                    throw new ArgumentException("No conversion for wDCh");

                // Values outside the declared members also throw, with a message distinct from the
                // per-member ones.
                default:
                    throw new ArgumentException("No conversion => Not Implemented");
            }
            return deltaEMode;
        }
    }
}
