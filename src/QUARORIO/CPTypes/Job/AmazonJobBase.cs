/*
 * Plain data classes for jobs and job details exchanged as JSON through Newtonsoft.Json.
 * AmazonJobDetailBase builds on AmazonEntityBase and keeps nested Color and Strip lists. Its copy
 * constructor makes new Color and Strip objects for every list entry. Equals compares scalar
 * fields and only the size of Colors. Fields marked JsonIgnore are left out of the JSON.
 */
using QUARORIO.CP.Amazon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Job
{
    public class AmazonJobBase
    {
        public Guid Id { get; set; }

        public string Name;
        public Guid PrinterID;
        public string State;
        public string UserAction;
        public string UserActionMessage;


        public DateTime Created;
        public int? Copies;

        public string WidthInMM;
        public string HeightInMM;
        public string MediaName;
    }

    public class AmazonJobDetailBase : AmazonEntityBase
    {
        public string Name;
        public Guid jobId;
        public string order;
        public string ProofStandard;
        public int? PageNo;
        public string FileFormat;
        /// <summary>
        /// Two colors are equal when the name and all three channels match; the string comparison
        /// also handles null names.
        /// </summary>
        public class Color
        {
            public string ColorName;
            public int R;
            public int G;
            public int B;
            public Color() { }
            public Color(Color c)
            {
                ColorName = c.ColorName;
                R = c.R;
                G = c.G;
                B = c.B;
            }
            public override bool Equals(object obj)
            {
                // The type test also rejects null, so Equals(null) returns false rather than
                // throwing.
                if (!(obj is Color))
                {
                    return false;
                }
                Color c = obj as Color;
                if (ColorName != c.ColorName ||
                        R != c.R ||
                        G != c.G ||
                        B != c.B)
                {
                    return false;
                }

                return true;
            }

            public override int GetHashCode()
            {
                // An int's hash is its own value, so the hash is name-hash ^ R ^ G ^ B. Channels
                // with equal values cancel out: R=G=7 adds 0. A null ColorName throws here even
                // though Equals accepts it.
                return ColorName.GetHashCode() ^ R.GetHashCode() ^ G.GetHashCode() ^ B.GetHashCode();
            }
        }

        public List<Color> Colors;

        public class Strip
        {
            public string Name;
            public Guid Id;

            public Strip()
            {

            }

            public Strip(Strip s)
            {
                Name = s.Name;
                Id = s.Id;
            }

        }
        [JsonIgnore]
        public Guid WorkflowId;//this is only needed when adding to db but ot to be used in request


        /// <summary>
        /// This and the other JsonIgnore fields below are left out when Newtonsoft.Json writes the
        /// detail.
        /// </summary>
        [JsonIgnore]
        public Guid FrameId;
        [JsonIgnore]
        public List<Strip> Strips;
        [JsonIgnore]
        public double width;
        [JsonIgnore]
        public double height;

        [JsonIgnore]
        public BasicTypes.Types.LengthUnit widthUnit;

        [JsonIgnore]
        public BasicTypes.Types.LengthUnit heightUnit;
        /// <summary>
        /// Starts both lists empty, so a new detail never has null Colors or Strips.
        /// </summary>
        public AmazonJobDetailBase()
        {
            Colors = new List<Color>();
            Strips = new List<Strip>();
        }

        /// <summary>
        /// Id comes from AmazonEntityBase. Colors and Strips get new element objects, so editing
        /// the copy does not touch the source; when the source lists are null, the empty lists made
        /// by this() are kept.
        /// </summary>
        public AmazonJobDetailBase(AmazonJobDetailBase d) : this()
        {
            Id = d.Id;
            Name = d.Name;
            order = d.order;
            WorkflowId = d.WorkflowId;
            jobId = d.jobId;
            ProofStandard = d.ProofStandard;
            FileFormat = d.FileFormat;
            PageNo = d.PageNo;
            if (d.Colors != null)
            {
                Colors = d.Colors.ConvertAll<Color>(c => new Color(c));
            }
            if (d.Strips != null)
            {
                Strips = d.Strips.ConvertAll<Strip>(c => new Strip(c));
            }

            FrameId = d.FrameId;
            width = d.width;
            height = d.height;
            widthUnit = d.widthUnit;
            heightUnit = d.heightUnit;

        }

        /// <summary>
        /// Colors are compared only by whether they are null and by their count, never by content.
        /// Strips, WorkflowId, FrameId and the size fields are not compared. Two details that
        /// differ only in one color's RGB are therefore equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AmazonJobDetailBase))
            {
                return false;
            }

            AmazonJobDetailBase jd = obj as AmazonJobDetailBase;

            if (Id != jd.Id ||
                    Name != jd.Name
                    || ProofStandard != jd.ProofStandard
                    || order != jd.order
                    || PageNo != jd.PageNo
                    || FileFormat != jd.FileFormat)
            {
                return false;
            }

            if ((this.Colors != null && jd.Colors == null) ||
                    (this.Colors == null && jd.Colors != null) ||
                    (this.Colors != null && this.Colors.Count != jd.Colors.Count))
            {

                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Delegates hashing to AmazonEntityBase instead of combining the fields that Equals
            // compares.
            return base.GetHashCode();
        }


    }
    public class AmazonDbJob : AmazonJobBase
    {
        public List<AmazonDbJobDetail> Details;

        /// <summary>
        /// Stores the caller's list itself, so later changes to that list show up in Details.
        /// </summary>
        public AmazonDbJob(List<AmazonDbJobDetail> details)

        {
            Details = details;
        }

        public class AmazonDbJobDetail
        {
            public Guid Id;
            public string Name;
            public Guid WorkflowId;
        }
    }

}
