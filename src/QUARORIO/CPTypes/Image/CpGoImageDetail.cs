/*
 * Holds one image's details within a job: identifiers, job metadata, page number, colours and
 * per-strip verification rule results. Serialize and Deserialize round-trip it through
 * Newtonsoft.Json. FrameId, WorkflowId and EnabledStrips are JsonIgnore, so they are absent from
 * the JSON and come back as Guid.Empty or null after Deserialize. Color has value equality over
 * its name and RGB channels.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QUARORIO.CPTypes.Image
{
    public class CpGoImageDetail
    {
        public Guid JobId;
        public Guid ImageId;

        public string Order;
        public string ImageName;
        public string JobTicketIdentifier;
        public string ProofStandard;
        public string Workflow;
        public string Dimension;
        public string FileFormat;
        public int PageNo;
        public List<Color> Colors;
        public List<VerficationResult> VerficationResults;

        [JsonIgnore]
        public Guid FrameId;
        [JsonIgnore]
        public Guid WorkflowId;
        
        [JsonIgnore]
        public List<Guid> EnabledStrips;
        
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static CpGoImageDetail Deserialize(string cpGoImageDetail)
        {
            return JsonConvert.DeserializeObject<CpGoImageDetail>(cpGoImageDetail);
        }

        public class Color
        {
            public string ColorName;
            public int R;
            public int G;
            public int B;

            public override int GetHashCode()
            {
                // XOR-combines the four field hashes, with a null name counting as 0, so colours
                // that are equal under Equals always hash alike. Swapped channels collide, for
                // example R=1,G=2 and R=2,G=1.
                return (ColorName == null ? 0 : ColorName.GetHashCode()) ^ R.GetHashCode() ^ G.GetHashCode() ^ B.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var other = obj as Color;

                // A null or non-Color argument fails the cast and yields false; two null names
                // compare equal.
                return other != null && ColorName == other.ColorName && R == other.R && G == other.G && B == other.B;
            }
        }

        public class VerficationResult
        {
            public string StripName;
            public List<Rule> Rules;
            public string DeviceType;
            public string DeviceFilter;

            public class Rule
            {
                 public string RuleName;
                 public string AnalysisType;
                 public string AnalysisValue;
                 public string AnalysisResult;
            }
        }
    }
}
