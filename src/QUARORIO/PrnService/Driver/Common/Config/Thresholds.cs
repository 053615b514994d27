/*
 * Holds its own copy of a threshold array, exposed only through the IThreshold interface, so later
 * changes to the caller's array do not reach it.
 */
using System;
using QUARORIO.PrnService.Driver.Api; 

namespace QUARORIO.PrnService.Driver.Common.Config
{
	public class Thresholds : IThreshold
	{
		private int[] _threshols; 
		public Thresholds(int[] thresholds)
		{
			Array.Resize(ref _threshols, thresholds.Length); 
			Array.Copy(thresholds, _threshols, thresholds.Length);
		}

		#region IThreshold Members

		int[] IThreshold.Thresholds
		{
			get 
			{
				return _threshols;
			}
		}

		#endregion
	}
}
