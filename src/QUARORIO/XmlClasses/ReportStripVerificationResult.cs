namespace QUARORIO.XmlClasses
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReportStripVerificationResult : ReportProofVerificationResult
    {

        public const string PCRPASSED = "true";
        public const string PCRFAILED = "false";
        public const string PCRUNKNOWN = "unknown";

        /// <remarks/>
        public ReportStripVerificationResult()
        {
            this.MaxDeltaE = -1;
            this.MaxDeltaEInGamut = -1;
            this.AverageDeltaE = -1;
            this.AverageDeltaEInGamut = -1;
            this.MaxDeltaE = -1;
            this.MaxDeltaEInGamut = -1;
            this.Message = string.Empty;
            this.Passed = string.Empty;
            this.Rule = null;
            this.SpotColor = null;
        }

        public void Fill(QUARORIO.CPTypes.ProofControlAddOn.ProofControlResult result)
        {
            if (result.IsSpotReport)
            {
                FillSpotResult(result);
                return;
            };

            FillStandardResult(result);
        }

        public void FillSpotResult(QUARORIO.CPTypes.ProofControlAddOn.ProofControlResult result)
        {
            this.MaxDeltaE = System.Math.Round(result.MeasurementReport.DerivedStatistics.MaxDeltaEOverall, 2);
            this.MaxDeltaEInGamut = System.Math.Round(result.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut, 2);
            this.AverageDeltaEInGamut = System.Math.Round(result.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut, 2);
            this.Message = result.ErrorMessage;
            this.Passed = ReportStripVerificationResult.PCRUNKNOWN;

            if (result.MeasurementReport.SamplesArray != null)
            {
                this.SpotColor = new ReportProofVerificationResultSpotColor[result.MeasurementReport.SamplesArray.Length];

                for (int i = 0; i < result.MeasurementReport.SamplesArray.Length; i++)
                {
                    this.SpotColor[i] = new ReportProofVerificationResultSpotColor();
                    this.SpotColor[i].SpotColorName = result.MeasurementReport.SamplesArray[i].SpotName;
                    this.SpotColor[i].Value = System.Math.Round(result.MeasurementReport.SamplesArray[i].DeltaE, 2);
                    this.SpotColor[i].IsOutOfPrinterGamut = result.MeasurementReport.SamplesArray[i].IsOutOfPrinterGamut;
                }
            }
        }


        public void FillStandardResult(QUARORIO.CPTypes.ProofControlAddOn.ProofControlResult result)
        {
            this.MaxDeltaE = System.Math.Round(result.MaximumResult, 2);
            this.AverageDeltaE = System.Math.Round(result.AverageResult, 2);
            this.Message = result.ErrorMessage;
            this.Passed = ReportStripVerificationResult.PCRPASSED;

            if (result.Passed == false)
            {
                this.Passed = ReportStripVerificationResult.PCRFAILED;
            }

            if (result.Rules != null)
            {
                this.Rule = new ReportProofVerificationResultRule[result.Rules.Length];

                for (int i = 0; i < result.Rules.Length; i += 1)
                {
                    this.Rule[i] = new ReportProofVerificationResultRule();
                    this.Rule[i].Passed = result.Rules[i].Passed;
                    this.Rule[i].Name = result.Rules[i].RuleName;
                    this.Rule[i].Metric = result.Rules[i].RuleAnalysis;
                    this.Rule[i].MaxValue = result.Rules[i].RuleCriteria;
                    this.Rule[i].Value = System.Math.Round(double.Parse(result.Rules[i].RuleResult, System.Globalization.CultureInfo.InvariantCulture), 2).ToString();
                    this.Rule[i].Type = result.Rules[i].RuleType;

                    if (result.Rules[i].Passed == false)
                    {
                        this.Passed = ReportStripVerificationResult.PCRFAILED;
                    }
                }
            }
        }
    }
}
