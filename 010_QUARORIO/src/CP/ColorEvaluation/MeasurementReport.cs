using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.ColorEvaluation
{
    /// <summary>
    /// The result of a spot colour verification: what was measured against which reference, the
    /// measured samples with their differences, and the statistics derived from them. Stored in
    /// the proof control data as its Results element.
    /// </summary>
    [Serializable]
    public class MeasurementReport
    {
        private List<SpotColorEntry> _samples = new List<SpotColorEntry>();
        private List<ChannelEntry> _channels = new List<ChannelEntry>();

        public VerificationLabelType LabelType;

        /// <summary>
        /// The profile the reference (and the paper tint) comes from.
        /// </summary>
        public string StandardFile;

        public string GamutFile;

        public bool IsDotProof;

        public ColorDifferenceMetric Metric;

        public ColorDifferenceCalculationSpace DifferenceCalculationSpace;

        public CMYK PaperTintCMYK;

        public OverallStatistics DerivedStatistics = new OverallStatistics();

        /// <summary>
        /// The name of the difference metric, as the report texts show it.
        /// </summary>
        [XmlIgnore]
        public string DifferenceMetric
        {
            get { return Metric.ToString(); }
        }

        [XmlIgnore]
        public List<SpotColorEntry> SamplesCollection
        {
            get { return _samples; }
        }

        /// <summary>
        /// SamplesCollection as the XML holds it.
        /// </summary>
        [XmlArray("Samples")]
        [XmlArrayItem("Sample")]
        public SpotColorEntry[] SamplesArray
        {
            get { return _samples.ToArray(); }
            set { _samples = value == null ? new List<SpotColorEntry>() : new List<SpotColorEntry>(value); }
        }

        [XmlIgnore]
        public List<ChannelEntry> ChannelsCollection
        {
            get { return _channels; }
        }

        /// <summary>
        /// ChannelsCollection as the XML holds it.
        /// </summary>
        [XmlArray("Channels")]
        [XmlArrayItem("Channel")]
        public ChannelEntry[] ChannelsArray
        {
            get { return _channels.ToArray(); }
            set { _channels = value == null ? new List<ChannelEntry>() : new List<ChannelEntry>(value); }
        }

        /// <summary>
        /// Fills this report from the reference XML: the report stored there (its Results
        /// element, or a MeasurementReport element) gives the reference, label type, files,
        /// samples and channels. An error result when the XML holds no readable report.
        /// </summary>
        public IQuarorioResult SearchAndFillFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return QuarorioResultFactory.GetCustomError("No reference data.");
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode node = doc.SelectSingleNode("//Results") ?? doc.SelectSingleNode("//MeasurementReport");
                if (node == null)
                {
                    return QuarorioResultFactory.GetCustomError("The reference data holds no measurement report.");
                }

                XmlSerializer serializer = new XmlSerializer(typeof(MeasurementReport), new XmlRootAttribute(node.Name));
                MeasurementReport reference;
                using (StringReader reader = new StringReader(node.OuterXml))
                {
                    reference = (MeasurementReport)serializer.Deserialize(reader);
                }

                LabelType = reference.LabelType;
                StandardFile = reference.StandardFile;
                GamutFile = reference.GamutFile;
                IsDotProof = reference.IsDotProof;
                Metric = reference.Metric;
                DifferenceCalculationSpace = reference.DifferenceCalculationSpace;
                PaperTintCMYK = reference.PaperTintCMYK;
                _samples = reference._samples;
                _channels = reference._channels;
                return QuarorioResultFactory.GetSuccess();
            }
            catch (XmlException ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            catch (InvalidOperationException ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
    }
}
