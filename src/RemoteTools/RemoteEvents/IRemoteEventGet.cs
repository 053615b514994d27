using System;
using System.Collections.Generic;

namespace RemoteTools.RemoteEvents
{
	/// <summary>
	/// This interface is used for the remote-get-events concept.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IRemoteEventGet<T> where T : System.EventArgs
	{		
		/// <summary>
		/// Gets a set of remote events.
		/// </summary>
		/// <returns>Returns a list of collected events.</returns>
		IList<T> GetEvents();
	}
}
