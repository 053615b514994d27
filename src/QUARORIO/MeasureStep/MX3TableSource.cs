/*
 * A serializable table source that passes its thresholds and row count unchanged to
 * BaseTableSource.
 */
using System;
using System.Windows.Forms;

using BasicTools;
using QUARORIO.Shared.Measurement;


namespace QUARORIO.MeasureStep
{
	[Serializable]
	public class MX3TableSource : BaseTableSource
	{

		public MX3TableSource(IMeasureCondition thresholds, int nRows)
			: base(thresholds, nRows)
		{
		}
	}
}
