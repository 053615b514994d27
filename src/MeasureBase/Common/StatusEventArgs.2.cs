/*
 * Wraps the new Status value passed to ChangedStatusEventHandler subscribers when a device's
 * status changes.
 */
using System;

namespace MeasureBase.Common
{
	/// <summary>
	/// Summary description for StatusEventArgs.
	/// </summary>
	public class StatusEventArgs : System.EventArgs
	{
		public StatusEventArgs(Status newstatus) : base()
		{
			Status	= newstatus;
		}

		public Status Status;
	}


	public delegate void ChangedStatusEventHandler(object sender, StatusEventArgs e);
}
