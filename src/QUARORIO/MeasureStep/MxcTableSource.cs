/*
 * Colours cell text red when a row's error values exceed thresholds from the measure condition,
 * checking a prelinearization limit before the regular ΔE and luminance limits.
 */
using System;
using System.Drawing;
using QUARORIO.Shared.Measurement;
using BasicTools;


namespace QUARORIO.MeasureStep
{
    [Serializable]
    public class MxcTableSource : BaseTableSource
    {
        public MxcTableSource(IMeasureCondition thresholds) 
            : base(thresholds) 
        {
            
        }

        protected override Color GetCellForeColor(int colIndex, object[] row)
        {
            // Non-null cells must hold boxed doubles; any other type makes the cast below throw.
            if (row[colIndex] == null)
                return Color.Black;

            double val = (double)row[colIndex];

            // The fourth-from-last column, index 7 in an eleven-value row, turns red above the
            // prelinearization limit or, for non-black rows, above the maximum ΔE.
            if (colIndex == row.Length - 4) 
            {
                double max;
                if (_thresholds.CurrentThresholds.TryGetValue("CaliWizardMaxPreLinErrorKey", out max) && max < val)
                {
                    return Color.Red; 
                }

                //// Is a regular table
                if (!IsBlackValue(row))
                {
                    if (_thresholds.CurrentThresholds.TryGetValue("CaliWizardMaxDeltaErrorKey", out max) && max < val)
                        return Color.Red;
                }
            }
            else if (colIndex == row.Length - 3 && !_thresholds.CurrentThresholds.ContainsKey("CaliWizardMaxPreLinErrorKey")) 
            {
                //// Is a regular table
                if (IsBlackValue(row))
                    if (_thresholds.CurrentThresholds["CaliWizardMaxLuminanceDeltaErrorKey"] < val)
                        return Color.Red;
            }

            return Color.Black;
        }
    }
}
