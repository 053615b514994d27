/*
 * Carries progress of a chart measurement to ProcessEventHandler subscribers as a status step plus
 * the patch's row, column and name.
 */
using System;

namespace MeasureBase.Common
{
	/// <summary>
	/// Common arguments for MeasurementDevice.ProcessEvent
	/// </summary>
	public class ProcessEventArgs : System.EventArgs
	{
		public enum ProcessStatusEnum
		{
			idle,
			locate,
			insert,
			remove,
			measure,
			done,
			next,
			skip,
			calibrate,
			actual,
			error,
			canceled,
            noI1inIO,
            idleI13,
			shutdown
		}
		/// <summary>
		/// The msg argument is stored as PatchName; ErrorMsg is not set here and stays null until
		/// assigned.
		/// </summary>
		public ProcessEventArgs( ProcessStatusEnum status, int row, int col, string msg) : base()
		{
			Status		= status;
			PatchName	= msg;
			Row			= row;
			Col			= col;
		}

		public ProcessStatusEnum Status;
		public int Row;
		public int Col;  
		public string PatchName;	
		public string ErrorMsg;
	}

	public delegate void ProcessEventHandler(object sender, ProcessEventArgs e);
}
