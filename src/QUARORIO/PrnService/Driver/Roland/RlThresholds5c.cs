/*
 * Five-channel threshold set. The step count is stored five times, and Thresholds returns a new
 * int array on each call; for example, 8 gives {8,8,8,8,8}.
 */
using System.Collections;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlThresholds5c : IThreshold
	{
		public RlThresholds5c(int steps)
		{
			_thresholds.Add(steps);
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
