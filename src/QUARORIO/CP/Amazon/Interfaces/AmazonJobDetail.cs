using System.Collections.Generic;
using Newtonsoft.Json;
using QUARORIO.CPTypes.Job;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A job detail (one image of a job) as kept in the cloud: the database detail plus the
    /// measurements, verification results and the size in the default length unit.
    /// </summary>
    public class AmazonJobDetail : AmazonJobDetailBase
    {
        /// <summary>
        /// Verification of one strip: its device and the rule results.
        /// </summary>
        public class VerficationResult
        {
            public class Rule
            {
                public string RuleName;
                public string AnalysisType;
                public string AnalysisValue;
                public string AnalysisResult;
            }

            public string StripName;
            public string DeviceType;
            public string DeviceFilter;
            public List<Rule> Rules;
        }

        public List<MeasurementResult> measurementResults;
        public string Workflow;
        public string Dimension;
        public List<VerficationResult> VerficationResults;

        [JsonProperty("width")]
        public double normalizedWidth;

        [JsonProperty("height")]
        public double normalizedHeight;

        public AmazonJobDetail()
        {
        }

        /// <summary>
        /// Copies the database fields; from another AmazonJobDetail the cloud fields too.
        /// </summary>
        public AmazonJobDetail(AmazonJobDetailBase d) : base(d)
        {
            cpId = d.cpId;
            var jd = d as AmazonJobDetail;
            if (jd == null)
                return;
            measurementResults = jd.measurementResults;
            Workflow = jd.Workflow;
            Dimension = jd.Dimension;
            VerficationResults = jd.VerficationResults;
            normalizedWidth = jd.normalizedWidth;
            normalizedHeight = jd.normalizedHeight;
        }
    }
}
