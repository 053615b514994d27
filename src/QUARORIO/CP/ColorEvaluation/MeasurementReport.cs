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
    public class MeasurementReport : QUARORIO.Caching.Interfaces.IMeasureInternal
    {
        private List<SpotColorEntry> _samples = new List<SpotColorEntry>();
        private List<ChannelEntry> _channels = new List<ChannelEntry>();
        private bool _measureInternal;
        private string _chartIdString;
        private QUARORIO.CPTypes.ProofControlAddOnProcessingMode _labelPrintMode;
        private QUARORIO.CPTypes.ProofControlAddOnProcessingMode _externalPrinter;
        private QUARORIO.CPTypes.Types.StandardProofControlFilter _preferedSoftwareFilter;
        private ICollection<QUARORIO.Caching.Interfaces.ISpotMeasure> _spotMeasure = new List<QUARORIO.Caching.Interfaces.ISpotMeasure>();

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
        /// The gamut check: a sample whose distance to the printer gamut lies between the lower
        /// and the upper boundary is near the gamut border, above the upper one out of gamut.
        /// </summary>
        public double OutOfGamutLowerBoundary;

        public double OutOfGamutUpperBoundary;

        /// <summary>
        /// The name of the difference metric, as the report texts show it.
        /// </summary>
        [XmlIgnore]
        public string DifferenceMetric
        {
            get { return Metric.ToString(); }
        }

        #region IMeasureInternal

        bool QUARORIO.Caching.Interfaces.IMeasureInternal.MeasureInternal
        {
            get { return _measureInternal; }
            set { _measureInternal = value; }
        }

        string QUARORIO.Caching.Interfaces.IMeasureInternal.ChartIDString
        {
            get { return _chartIdString; }
            set { _chartIdString = value; }
        }

        ColorDifferenceMetric QUARORIO.Caching.Interfaces.IMeasureInternal.DifferenceMetric
        {
            get { return Metric; }
            set { Metric = value; }
        }

        ColorDifferenceCalculationSpace QUARORIO.Caching.Interfaces.IMeasureInternal.DifferenceCalculationSpace
        {
            get { return DifferenceCalculationSpace; }
            set { DifferenceCalculationSpace = value; }
        }

        double QUARORIO.Caching.Interfaces.IMeasureInternal.OutOfGamutLowerBoundary
        {
            get { return OutOfGamutLowerBoundary; }
            set { OutOfGamutLowerBoundary = value; }
        }

        double QUARORIO.Caching.Interfaces.IMeasureInternal.OutOfGamutUpperBoundary
        {
            get { return OutOfGamutUpperBoundary; }
            set { OutOfGamutUpperBoundary = value; }
        }

        string QUARORIO.Caching.Interfaces.IMeasureInternal.GamutFile
        {
            get { return GamutFile; }
            set { GamutFile = value; }
        }

        QUARORIO.CPTypes.ProofControlAddOnProcessingMode QUARORIO.Caching.Interfaces.IMeasureInternal.MeasureReportLabelPrintMode
        {
            get { return _labelPrintMode; }
            set { _labelPrintMode = value; }
        }

        QUARORIO.CPTypes.ProofControlAddOnProcessingMode QUARORIO.Caching.Interfaces.IMeasureInternal.MeasureReportExternalPrinter
        {
            get { return _externalPrinter; }
            set { _externalPrinter = value; }
        }

        QUARORIO.CPTypes.Types.StandardProofControlFilter QUARORIO.Caching.Interfaces.IMeasureInternal.PreferedSoftwareFilter
        {
            get { return _preferedSoftwareFilter; }
            set { _preferedSoftwareFilter = value; }
        }

        ICollection<QUARORIO.Caching.Interfaces.ISpotMeasure> QUARORIO.Caching.Interfaces.IMeasureInternal.SpotMeasure
        {
            get { return _spotMeasure; }
            set { _spotMeasure = value; }
        }

        #endregion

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
                OutOfGamutLowerBoundary = reference.OutOfGamutLowerBoundary;
                OutOfGamutUpperBoundary = reference.OutOfGamutUpperBoundary;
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
