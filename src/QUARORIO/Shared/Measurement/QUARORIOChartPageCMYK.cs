using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using QUARORIO.ColorDomain;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A chart page whose patches are CMYK values, read from its template file (.ref): every
    /// "field: X Y C M Y K" line is a patch at that position (the unit of the reference points)
    /// with that CMYK position colour, sized by "fieldSize:"; every other "key: values" line goes
    /// into TemplateProperties
    /// (key with its colon, values as strings). Lines starting with % are comments.
    /// The page counts as measured once all its patches are measured.
    /// </summary>
    public class QUARORIOChartPageCMYK : IChartPage, IChartPageRelation
    {
        private const string _fieldKey = "field:";
        private const string _fieldSizeKey = "fieldSize:";

        private bool _measured;
        private Hashtable _templateProperties = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private List<IChartPatch> _patches = new List<IChartPatch>();

        /// <summary>
        /// A page without template, for patches given directly.
        /// </summary>
        public QUARORIOChartPageCMYK()
        {
        }

        /// <param name="template">Full path of the template file.</param>
        /// <param name="chartFileName">Full path of the test chart image printed for this page.</param>
        public QUARORIOChartPageCMYK(string template, string chartFileName)
        {
            Template = template;
            ChartFileName = chartFileName;
            Name = Path.GetFileNameWithoutExtension(template);
        }

        #region IChartPageBase

        public string Name { get; set; }

        public string Template { get; set; }

        public string ChartFileName { get; set; }

        public bool Measured
        {
            get { return _measured; }
            set
            {
                if (_measured != value)
                {
                    _measured = value;
                    if (OnMeasuredChanged != null)
                    {
                        OnMeasuredChanged(this, new ChartPageChangedEventArgs(this));
                    }
                }
            }
        }

        #endregion

        #region IChartPage

        public Hashtable TemplateProperties
        {
            get { return _templateProperties; }
            set { _templateProperties = value; }
        }

        public List<IChartPatch> Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }

        public bool InMeasurement { get; set; }

        public MeasurementConstants.Illumination Illumination { get; set; }

        public MeasurementConstants.Observer Observer { get; set; }

        public int Filter { get; set; }

        public DeviceType MeasurementDeviceType { get; set; }

        public string DeviceName { get; set; }

        /// <summary>
        /// Reads the template file into TemplateProperties and Patches; a missing file leaves the
        /// page without patches.
        /// </summary>
        public void Init()
        {
            Hashtable properties = new Hashtable(StringComparer.OrdinalIgnoreCase);
            List<string[]> fields = new List<string[]>();

            if (File.Exists(Template))
            {
                foreach (string fileLine in File.ReadAllLines(Template))
                {
                    string line = fileLine.Trim();
                    if (line.Length == 0 || line.StartsWith("%"))
                        continue;

                    string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (string.Equals(tokens[0], _fieldKey, StringComparison.OrdinalIgnoreCase))
                    {
                        fields.Add(tokens);
                    }
                    else if (tokens.Length > 1 && !properties.ContainsKey(tokens[0]))
                    {
                        // the first occurrence of a key wins
                        ArrayList values = new ArrayList(tokens);
                        values.RemoveAt(0);
                        properties.Add(tokens[0], values);
                    }
                }
            }

            _templateProperties = properties;
            double width = GetTemplateValue(_fieldSizeKey, 0);
            double height = GetTemplateValue(_fieldSizeKey, 1);

            List<IChartPatch> patches = new List<IChartPatch>();
            foreach (string[] field in fields)
            {
                if (field.Length != 7)
                    throw new FormatException(string.Format("{0}: bad patch line '{1}'", Template, string.Join(" ", field)));

                double[] v = new double[6];
                for (int i = 0; i < 6; i++)
                    v[i] = Convert.ToDouble(field[i + 1], NumberFormatInfo.InvariantInfo);

                QUARORIOChartPatch patch = new QUARORIOChartPatch(new BraraNexCMYK(v[2], v[3], v[4], v[5]), false, v[0], v[1], width, height);
                patch.OnMeasuredChanged += new EventHandler<ChartPatchChangedEventArgs>(Patch_OnMeasuredChanged);
                patches.Add(patch);
            }
            _patches = patches;
            Measured = false;
        }

        /// <summary>
        /// Clears all measured values of the page.
        /// </summary>
        public void Reset()
        {
            foreach (IChartPatch patch in _patches)
            {
                patch.Reset();
            }
            InMeasurement = false;
            Measured = false;
        }

        public event EventHandler<ChartPagePatchChangedEventArgs> OnPatchMeasured;

        public event EventHandler<ChartPageChangedEventArgs> OnMeasuredChanged;

        #endregion

        #region IChartPageRelation

        public LinkedList<IChartPage> AllRelatedChartPagesForCalibration { get; set; }

        public bool AreMultipleChartsPerJobAllowed { get; set; }

        /// <summary>
        /// The related pages other than this one.
        /// </summary>
        public IList<IChartPage> GetSiblings()
        {
            List<IChartPage> siblings = new List<IChartPage>();
            if (AllRelatedChartPagesForCalibration != null)
            {
                foreach (IChartPage page in AllRelatedChartPagesForCalibration)
                {
                    if (page != this)
                        siblings.Add(page);
                }
            }
            return siblings;
        }

        #endregion

        private void Patch_OnMeasuredChanged(object sender, ChartPatchChangedEventArgs e)
        {
            if (e.ChangedPatch.Measured && OnPatchMeasured != null)
            {
                OnPatchMeasured(this, new ChartPagePatchChangedEventArgs(this, e.ChangedPatch));
            }
            Measured = _patches.Count > 0 && _patches.TrueForAll(p => p.Measured);
        }

        private double GetTemplateValue(string key, int index)
        {
            IList values = _templateProperties[key] as IList;
            if (values == null || values.Count <= index)
                return 0.0;
            return Convert.ToDouble(values[index], NumberFormatInfo.InvariantInfo);
        }
    }
}
