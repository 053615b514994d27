using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace QUARORIO.Shared.Measurement.Common
{
    /// <summary>
    /// Reads the template values of a chart page: ChartPageProperties holds, per template key
    /// (e.g. "fieldSize:"), the list of its value tokens as the template file gives them;
    /// PatchList the page's patches.
    /// </summary>
    public class QUARORIOTemplateWraper
    {
        public Hashtable ChartPageProperties { get; set; }

        public List<IChartPatch> PatchList { get; set; }

        /// <summary>
        /// First value of the key as a number ("." is the decimal separator); 0 when the key is
        /// missing.
        /// </summary>
        public double GetDoubleProperty(string key)
        {
            return GetToken(key, 0);
        }

        /// <summary>
        /// Patch width, first value of "fieldSize:".
        /// </summary>
        public double PatchSizeX
        {
            get { return GetToken("fieldSize:", 0); }
        }

        /// <summary>
        /// Patch height, second value of "fieldSize:".
        /// </summary>
        public double PatchSizeY
        {
            get { return GetToken("fieldSize:", 1); }
        }

        public double RefTopLeftX
        {
            get { return GetToken("refpointTopLeft:", 0); }
        }

        public double RefTopLeftY
        {
            get { return GetToken("refpointTopLeft:", 1); }
        }

        public double RefBottomLeftX
        {
            get { return GetToken("refpointBottomLeft:", 0); }
        }

        public double RefBottomLeftY
        {
            get { return GetToken("refpointBottomLeft:", 1); }
        }

        public double RefBottomRightX
        {
            get { return GetToken("refpointBottomRight:", 0); }
        }

        public double RefBottomRightY
        {
            get { return GetToken("refpointBottomRight:", 1); }
        }

        /// <summary>
        /// Number of distinct patch rows (Y positions) of PatchList.
        /// </summary>
        public int NoOfRows
        {
            get { return CountDistinct(p => p.Y); }
        }

        /// <summary>
        /// Number of distinct patch columns (X positions) of PatchList.
        /// </summary>
        public int NoOfColumns
        {
            get { return CountDistinct(p => p.X); }
        }

        private int CountDistinct(Func<IChartPatch, double> position)
        {
            if (PatchList == null)
            {
                return 0;
            }
            HashSet<double> positions = new HashSet<double>();
            foreach (IChartPatch patch in PatchList)
            {
                positions.Add(position(patch));
            }
            return positions.Count;
        }

        private double GetToken(string key, int index)
        {
            if (ChartPageProperties == null || !ChartPageProperties.ContainsKey(key))
            {
                return 0.0;
            }
            IList values = ChartPageProperties[key] as IList;
            if (values == null || values.Count <= index)
            {
                return 0.0;
            }
            return Convert.ToDouble(values[index], NumberFormatInfo.InvariantInfo);
        }
    }
}
