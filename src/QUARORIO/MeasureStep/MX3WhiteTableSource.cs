/*
 * Tints only the first column from three Lab values near each row's end and never reports a row as
 * black.
 */
using System;
using BasicTools;
using System.Drawing;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep
{
	[Serializable]
	public class MX3WhiteTableSource : MX3TableSource
	{
		public MX3WhiteTableSource(IMeasureCondition thresholds, int nRows)
			: base(thresholds, nRows)
		{

		}


		protected override Color GetCellBackColor(int colIndex, object[] row)
		{
			if (colIndex == 0)
			{
				// With 20 cells, the Lab values come from indexes 10, 11 and 12.
				double twithCMYK = (double)row[row.Length - 4 - 3 - 3];
				double twithLab_a = (double)row[row.Length - 4 - 3 - 2];
				double twithLab_b = (double)row[row.Length - 4 - 3 - 1];

				return ColorTool.Lab2Color(twithCMYK, twithLab_a, twithLab_b);
			}
			else
			{
				return Color.Empty;
			}

		}
		protected override bool IsBlackValue(object[] row)
		{
			return false;
		}

	}
}
