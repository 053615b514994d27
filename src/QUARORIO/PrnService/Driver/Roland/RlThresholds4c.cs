/*
 * Four-channel threshold set. The step count is stored four times, and Thresholds returns a new
 * int array on each call; for example, 16 gives {16,16,16,16}.
 */
using System.Collections;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlThresholds4c : IThreshold
	{
		public RlThresholds4c(int steps)
		{
			_thresholds.Add(steps);
			_thresholds.Add(steps);
			_thresholds.Add(steps);
			_thresholds.Add(steps);
		}

		#region IThreshold

		public int[] Thresholds
		{
			get
			{return (int[])_thresholds.ToArray(typeof(int));}
		}

		#endregion

		#region private members

		ArrayList _thresholds = new ArrayList();

		#endregion
	}
}
