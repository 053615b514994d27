using System;

namespace RemoteTools.RemoteEvents
{
	/// <summary>
	/// This interface is used for the remote-send-events concept.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IRemoteEventSend<T> where T : System.EventArgs
	{		
		/// <summary>
		/// Sends an event to the remote side.
		/// </summary>
		/// <param name="t"></param>
		void SendEvent(T t);
	}
}
