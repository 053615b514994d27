/*
 * XML-serializable model of a chart repository. The root holds rules and charts, and rules nest;
 * each rule restricts by chart group, chart type and device, written as elements or attributes,
 * and points to a chart either by name or inline. RepositoryRoot.Normalize must run after
 * deserialization: it moves inline charts into the root list under generated names, folds
 * attribute restrictions into the element arrays, indexes charts by name, and throws if any
 * reference is undefined. ChartFilter.CWCreate separately builds a lookup filter from a
 * pre-linearization type.
 */
namespace QUARORIO.MeasureStep.ChartRepository {
using System.Xml.Serialization;
using System;
using System.Collections.Generic;


public class ChartFilter {
    
    public string chartGroup;
    
    public AvailChartType type;
    
    public AvailFileFormat fileFormat;
    
    public AvailMeasurementDevice device;

    /// <summary>
    /// Construct ChartFilter
    /// </summary>
    public static ChartFilter CWCreate(QUARORIO.BasicTypes.States.PreLinType preLinType, string chartGroup, AvailMeasurementDevice availdev)
    {
        // The type defaults to Linearization, and only the Calibration case changes it.
        ChartFilter reval = new ChartFilter();

        reval.type = AvailChartType.Linearization;
    
        switch(preLinType)
        {
            case QUARORIO.BasicTypes.States.PreLinType.Calibration:
                reval.type = AvailChartType.Calibration;
                // For Calibration the caller must pass a non-null, non-empty group; an empty one
                // throws. The other cases ignore the argument and use fixed group names.
                if (chartGroup.Equals(String.Empty)) throw new System.Exception();
                reval.chartGroup = chartGroup;
                break;
            case QUARORIO.BasicTypes.States.PreLinType.ToneCurve:
                reval.chartGroup = "OG_Prelin";
                break;
            case QUARORIO.BasicTypes.States.PreLinType.Xps2ColorTint:
                reval.chartGroup = "OR_Prelin";
                break;
            case QUARORIO.BasicTypes.States.PreLinType.ToneCurve4Color:
                reval.chartGroup = "OGV_Prelin";
                break;
            case QUARORIO.BasicTypes.States.PreLinType.LargeFormat:
                reval.chartGroup = "RGB_Prelin";
                break;
            case QUARORIO.BasicTypes.States.PreLinType.White:
                reval.chartGroup = "White_Prelin";
                break;
            // Any other pre-linearization type is rejected with an exception.
            default:
                throw new System.Exception();
        }
        
        // Every filter asks for the Tiff format.
        reval.fileFormat = AvailFileFormat.Tiff;
        reval.device = availdev;

        return reval;
    }
}

public class ChartPage {
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TiffImage;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Template;
}

public class ChartDefinition : INormalizeable4Chart {
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name;

    [System.Xml.Serialization.XmlElementAttribute("ChartPage")]
    public ChartPage[] Pages;
    
    public void Normalize(RepositoryRoot rt) {
    }
}

    /// <summary>
    /// Serialized with the chart name as the element's text.
    /// </summary>
    public class ChartReference {
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Name;
    }

public class RuleDefinitionCore {
    
    [System.Xml.Serialization.XmlElementAttribute("ChartGroup")]
    public string[] RestrictionChartGroup;
    
    [System.Xml.Serialization.XmlElementAttribute("ChartType")]
    public AvailChartType[] RestrictionChartType;
    
    [System.Xml.Serialization.XmlElementAttribute("Device")]
    public AvailMeasurementDevice[] RestrictionDevice;

    [System.Xml.Serialization.XmlElementAttribute("Rule")]
    public RuleDefinition[] Rules;
    
    public ChartReference UseChart;

}
    public class RuleDefinition : RuleDefinitionCore, INormalizeable4Chart{
        
        public ChartDefinition Chart;
        
        /// <summary>
        /// Backing fields for the attribute form of the restrictions; Normalize moves them into the
        /// matching arrays and clears them.
        /// </summary>
        internal string _restrictionChartGroupAttr;
        
        internal System.Nullable<AvailChartType> _restrictionChartTypeAttr;
        
        internal System.Nullable<AvailMeasurementDevice> _restrictionDeviceAttr;
        
        [System.Xml.Serialization.XmlAttributeAttribute("ChartGroup")]
        public string RestrictionChartGroupAttr {
            get {
                return this._restrictionChartGroupAttr;
            }
            set {
                this._restrictionChartGroupAttr = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("ChartType")]
        public AvailChartType RestrictionChartTypeAttr {
            get {
                return this._restrictionChartTypeAttr.Value;
            }
            set {
                this._restrictionChartTypeAttr = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("Device")]
        public AvailMeasurementDevice RestrictionDeviceAttr {
            get {
                return this._restrictionDeviceAttr.Value;
            }
            set {
                this._restrictionDeviceAttr = value;
            }
        }	

        /// <summary>
        /// An inline chart gets a new GUID name, is replaced by a reference to that name, and is
        /// appended to rt.Charts, which must already be non-null. Clearing Chart afterwards keeps
        /// the chart under the root only.
        /// </summary>
        public void Normalize(RepositoryRoot rt) {
            if (Chart != null)
            {
                Chart.Name = System.Guid.NewGuid().ToString();
                UseChart = new ChartReference();
                UseChart.Name = Chart.Name;
                Array.Resize(ref rt.Charts, rt.Charts.Length+1);
                rt.Charts[rt.Charts.Length-1] = Chart;
                Chart = null;
            }

            
			// Each attribute restriction is appended to its element array, so later code only
			// needs to read the arrays.
			MergeAndDropDefaults(ref this.RestrictionChartGroup, ref this._restrictionChartGroupAttr);
            MergeAndDropDefaults(ref this.RestrictionChartType, ref this._restrictionChartTypeAttr);
            MergeAndDropDefaults(ref this.RestrictionDevice, ref this._restrictionDeviceAttr);   
            
            // Nested rules are normalized depth-first against the same root, so their inline
            // charts are also moved there.
            if (Rules != null)
            {
                foreach(RuleDefinition rd in Rules)
                    rd.Normalize(rt);
            }
        }

		/// <summary>
		/// OPtional items are either null or consist from the single default item. In such case we do not want to store anything in the
		/// xml
		/// </summary>
		private static void MergeAndDropDefaults<T>(ref T[] a, ref T? b) where T: struct
        {
            // Example: a = [Calibration] and b = Linearization gives a = [Calibration,
            // Linearization] with b null. When b is unset, nothing changes, including a null a.
            if (b.HasValue)
            {
                System.Collections.Generic.List<T> nl = new System.Collections.Generic.List<T>();
                if (a != null)
                    nl.AddRange(a);
                nl.Add(b.Value);
                a = nl.ToArray();
                b = null;
            }
        }
        
		/// <summary>
		/// OPtional items are either null or consist from the single default item. In such case we do not want to store anything in the
		/// xml
		/// </summary>
		private static void MergeAndDropDefaults<T>(ref T[] a, ref T b) where T : class 
        {
            // Reference-type variant used for the chart-group string; the object cast makes the
            // null test compare references.
            if ((object)b != null)
            {
                System.Collections.Generic.List<T> nl = new System.Collections.Generic.List<T>();
                if (a != null)
                    nl.AddRange(a);
                nl.Add(b);
                a = nl.ToArray();
                b = null;
            }
        }
    }


    [System.Xml.Serialization.XmlRootAttribute(ElementName="Repository", Namespace="http://www.chartschemas.example/ChartRepository", IsNullable=false)]
    public class RepositoryRoot : INormalizeable4Chart {
        
        [System.Xml.Serialization.XmlElementAttribute("Rule")]
        public RuleDefinition[] Rules;
        
        [System.Xml.Serialization.XmlElementAttribute("Chart")]
        public ChartDefinition[] Charts;

        /// <summary>
        /// Excluded from XML; Normalize fills it from Charts.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.Dictionary<string,ChartDefinition> _indexedCharts;

        public void Normalize(RepositoryRoot rt) {
            // Rules are normalized first so that inline charts are already in Charts when the
            // index is built. Both arrays must be non-null.
            foreach(var rule in Rules) {
                rule.Normalize(rt);
            }
            
            foreach(var chart in Charts) {
                chart.Normalize(rt);
            }

            _indexedCharts = new System.Collections.Generic.Dictionary<string, ChartDefinition>();

            foreach(var chart in Charts) {
                // Dictionary.Add throws on a duplicate chart name, so names must be unique, and
                // the generated GUID names keep inline charts apart.
                _indexedCharts.Add(chart.Name, chart);
            }

            ValidateReferences(this.Rules);
        }

        /// <summary>
        /// Walks nested rules recursively and throws ApplicationException naming the first
        /// reference that has no indexed chart.
        /// </summary>
        private void ValidateReferences(RuleDefinitionCore[] rules) {
            if (rules == null)
                return;

            foreach(var rule in rules) {
                if (rule.UseChart != null && !_indexedCharts.ContainsKey(rule.UseChart.Name))
                    throw new System.ApplicationException(string.Format("Referenced chart {0} is undefined.", rule.UseChart.Name));

                ValidateReferences(rule.Rules);
            }
        }
    }
}
