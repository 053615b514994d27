/*
 * Data types for spot-colour channels and proof-control reports. `ChannelEntry` wraps a
 * `SpotColorEntry`, and `SpotColorEntry` holds target and measured Lab values per tint, along with
 * gamut state and difference results. `SetStatistics` builds its reference, measured and index
 * arrays from measurement statistics. `ProofControlSpotColorData` maps a report whose root is
 * `ProofControlData` and whose child is `Results`. `IsSpotColorReport` checks that same path
 * before a caller deserializes it.
 */
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPInterop;
using QUARORIO.MeasureStep;

namespace QUARORIO.CP.ColorEvaluation
{
    /// <summary>
    /// For instance "Gold"
    /// </summary>
    public class ChannelEntry
    {
        public string ChannelId;
        public string ChannelType;
        public SpotColorEntry SpotColor;

        /// <summary>
        /// Creates an empty `SpotColorEntry`, so `SpotColor` is never null after this constructor.
        /// The other constructor stores whatever it is given, null included.
        /// </summary>
        public ChannelEntry()
        {
            SpotColor = new SpotColorEntry();
        }
        public ChannelEntry(SpotColorEntry theSpotColor)
        {
            SpotColor = theSpotColor;
        }
    }

    [System.Serializable]
    public class SpotColorEntry
    {
        public string SpotName;
        public string SetName;
        public string DbName;
        public string SpotGamut;

        public bool HasReferenceData;

        public double[] Index;
        public Lab[] Reference;
        public Lab[] Measured;
        public int[] Tints;
        public Lab TargetLab;
        public Lab CurrentLab;
        public CMYK TargetCMYK;
        public int MaxDeltaEFulcrumTint;
        public double MaxDeltaE;
        public double StaticMaxDeltaE2000;
        public double DeltaETargetCurrent;
        public double DeltaECurrentMeasured;
        public int MaxDetlaEFulcrumIndex;
        public double FulltoneDeltaE;
        public double DeltaE;
        public Lab AverageLab;
        /// <summary>
        /// Serialized as a `Differences` element containing one `Difference` element per item.
        /// </summary>
        [XmlArray("Differences")]
        [XmlArrayItem(ElementName = "Difference", Type = typeof(t_AvgStatistic))]
        public t_AvgStatistic[] Differences;
        public InGamut InPrinterGamut;

        /// <summary>
        /// Is out of printer gamut?
        /// </summary>
        public bool IsOutOfPrinterGamut
        {
            // Any state other than `Yes` counts as out of gamut.
            get => InPrinterGamut != InGamut.Yes;
            set
            {
                // Only setting the property to false has an effect, and that forces the state to
                // `Yes`. Setting it to true changes nothing.
                if(!value && InPrinterGamut != InGamut.Yes)
                {
                    InPrinterGamut = InGamut.Yes;
                }
            }
        }
        public CMYK PaperTint;

        /// <summary>
        /// Sets the statistics.
        /// </summary>
        /// <param name="statistics">The statistics.</param>
        public void SetStatistics(t_StatisticEx[] statistics, bool dotProof)
        {
            // All three arrays are replaced and sized to `statistics`. A null argument throws at
            // `statistics.Length`, and an empty one leaves three empty arrays.
            Reference = new Lab[statistics.Length];
            Measured = new Lab[statistics.Length];
            Index = new double[statistics.Length];
            // The last statistic is treated as the full tone. For an empty array this is -1 and
            // the loop does not run.
            int fulltonePosition = statistics.Length - 1;
            for (int c = 0; c < statistics.Length; c++)
            {
                t_StatisticEx ts = statistics[c];

                // For dot proofs, every tint except the full tone gets a zero Lab reference, and
                // only the full tone keeps its target values. Measured values and indexes are
                // copied in every case.
                if (dotProof && c != fulltonePosition)
                {
                    Reference[c] = new Lab(0, 0, 0);
                }
                else
                {
                    Reference[c] = new Lab(ts.tar_l, ts.tar_a, ts.tar_b);
                }
                


                Measured[c] = new Lab(ts.cur_l, ts.cur_a, ts.cur_b);
                Index[c] = ts.i_x;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("ProofControlData")]
    public class ProofControlSpotColorData
    {

        private MeasurementReport _measurementReport;

        /// <summary>
        /// Parses the whole string, so malformed XML makes `LoadXml` throw rather than return
        /// false. A missing `LabelType` node returns false.
        /// </summary>
        public static bool IsSpotColorReport(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode node = doc.SelectSingleNode("ProofControlData/Results/LabelType");
            if (node == null) return false;
            // Compares the node text with five enum names exactly. `Process` and `MxN` count as
            // matches along with the three spot label types.
            if (node.InnerText == VerificationLabelType.SpotIterationFulltone.ToString()
                || node.InnerText == VerificationLabelType.SpotIterationGradient.ToString()
                || node.InnerText == VerificationLabelType.SpotStripFulltone.ToString()
                || node.InnerText == VerificationLabelType.Process.ToString() 
                || node.InnerText == VerificationLabelType.MxN.ToString() ) return true;
            return false;
        }
        
  
        /// <summary>
        /// The element name `Results` matches the path queried in `IsSpotColorReport`.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Results")]
        public MeasurementReport MeasurementReport
        {
            get => _measurementReport;
            set => _measurementReport = value;
        }
    }
}
