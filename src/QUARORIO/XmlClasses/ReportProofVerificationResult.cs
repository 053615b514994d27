namespace QUARORIO.XmlClasses
{
    /// <summary>
    /// Proof verification result of a strip as written into the proof report XML: the delta E
    /// figures, the message, passed ("true", "false" or "unknown"), and the single rules or spot
    /// colours.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReportProofVerificationResult
    {
        /// <remarks/>
        public double MaxDeltaE;

        /// <remarks/>
        public double MaxDeltaEInGamut;

        /// <remarks/>
        public double AverageDeltaE;

        /// <remarks/>
        public double AverageDeltaEInGamut;

        /// <remarks/>
        public string Message;

        /// <remarks/>
        public string Passed;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Rule")]
        public ReportProofVerificationResultRule[] Rule;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpotColor")]
        public ReportProofVerificationResultSpotColor[] SpotColor;
    }

    /// <summary>
    /// One rule of the verification.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReportProofVerificationResultRule
    {
        /// <remarks/>
        public bool Passed;

        /// <remarks/>
        public string Name;

        /// <remarks/>
        public string Metric;

        /// <remarks/>
        public string MaxValue;

        /// <remarks/>
        public string Value;

        /// <remarks/>
        public string Type;
    }

    /// <summary>
    /// One measured spot colour of the verification.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReportProofVerificationResultSpotColor
    {
        /// <remarks/>
        public string SpotColorName;

        /// <remarks/>
        public double Value;

        /// <remarks/>
        public bool IsOutOfPrinterGamut;
    }
}
