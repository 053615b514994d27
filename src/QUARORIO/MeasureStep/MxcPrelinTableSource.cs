/*
 * Table source for prelinearization results. The first column's background comes from Lab values
 * near the end of the row's filled entries, and no row ever counts as black.
 */
using System;
using System.Drawing;
using QUARORIO.Shared.Measurement;
using BasicTools;

using System.Linq;

namespace QUARORIO.MeasureStep
{
    [Serializable]
    public class MxcPrelinTableSource : MxcTableSource
    {
        public MxcPrelinTableSource(IMeasureCondition thresholds) 
            : base(thresholds) 
        {
        }

        protected override Color GetCellBackColor(int colIndex, object[] row)
        {
            if (colIndex == 0)
            {
                // Counts non-null entries and reads the three Lab values nine to seven places
                // before that count. For example, 14 non-null entries give indexes 5, 6 and 7;
                // fewer than 10 give white.
                int cnt = row.Where(x => x != null).Count();
                if (cnt < 10)
                {
                    return Color.White;
                }

                double Cyan = (double)row[cnt - 9];
                double Magenta = (double)row[cnt - 8];
                double Yellow = (double)row[cnt - 7];
                return ColorTool.Lab2Color(Cyan, Magenta, Yellow);
            }

            return Color.Empty;
        }

        /// <summary>
        /// Returning false means the ΔE limit check in MxcTableSource applies to every row, and the
        /// luminance branch never colours red.
        /// </summary>
        protected override bool IsBlackValue(object[] row)
        {
            //// Is a prelinearization table; always return false
            return false;
        }


    }
}
