using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Inline proof verification of one strip of an image.
    /// </summary>
    public class CpProofVerificationResult
    {
        public Guid StripID { get; set; }

        public string StripName { get; set; }

        public ICollection<CpVerificationResult> VerificationResults { get; set; }

        public ICollection<CpSpotColorVerificationResult> SpotColorVerificationResults { get; set; }
    }

    /// <summary>
    /// One rule of a proof verification: what was expected, what was measured, passed or not.
    /// </summary>
    public class CpVerificationResult
    {
        /// <summary>Kind of rule: "avg", "max" or the rule type of a custom rule.</summary>
        public string Type { get; set; }

        /// <summary>Rule name by culture; one entry with the rule type for average and maximum.</summary>
        public Dictionary<string, string> RuleName { get; set; }

        public string Analysis { get; set; }

        public double Expected { get; set; }

        public double Gotten { get; set; }

        public bool Passed { get; set; }

        public static CpVerificationResult CreateAverage(string type, string analysis, double expected, double gotten, bool passed)
        {
            return Create(new Dictionary<string, string> { { string.Empty, type } }, type, analysis, expected, gotten, passed);
        }

        public static CpVerificationResult CreateMaximum(string type, string analysis, double expected, double gotten, bool passed)
        {
            return Create(new Dictionary<string, string> { { string.Empty, type } }, type, analysis, expected, gotten, passed);
        }

        public static CpVerificationResult CreateCustom(Dictionary<string, string> ruleName, string type, string analysis, double expected, double gotten, bool passed)
        {
            return Create(ruleName, type, analysis, expected, gotten, passed);
        }

        private static CpVerificationResult Create(Dictionary<string, string> ruleName, string type, string analysis, double expected, double gotten, bool passed)
        {
            return new CpVerificationResult
            {
                RuleName = ruleName,
                Type = type,
                Analysis = analysis,
                Expected = expected,
                Gotten = gotten,
                Passed = passed
            };
        }
    }

    /// <summary>
    /// Spot colour verification of one strip: the delta E figures and the single samples.
    /// </summary>
    public class CpSpotColorVerificationResult
    {
        public CpSpotColorVerificationResult(double maxDeltaEOverall, double maxDeltaEInGamut, double averageDeltaEInGamut, ICollection<CpSpotColorVerificationData> samples)
        {
            MaxDeltaEOverall = maxDeltaEOverall;
            MaxDeltaEInGamut = maxDeltaEInGamut;
            AverageDeltaEInGamut = averageDeltaEInGamut;
            Samples = samples;
        }

        public double MaxDeltaEOverall { get; private set; }

        public double MaxDeltaEInGamut { get; private set; }

        public double AverageDeltaEInGamut { get; private set; }

        public ICollection<CpSpotColorVerificationData> Samples { get; private set; }
    }

    /// <summary>
    /// One measured spot colour; DeltaE is -1 where the value could not be read.
    /// </summary>
    public class CpSpotColorVerificationData
    {
        public string SpotColorName { get; set; }

        public double DeltaE { get; set; }

        public bool IsOutOfPrinterGamut { get; set; }
    }
}
