using System;

namespace RemoteTools.RemoteEvents
{
	/// <summary>
	/// This interface is used for the remote-subscribe-event concept.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IRemoteEventSubscribe<T> where T : System.EventArgs
	{
		/// <summary>
		/// This event is raised when a remote event comes.
		/// </summary>
		event System.EventHandler<T> OnRemoteEvent;

		/// <summary>
		/// Defines the publisher where the event will be raised.
		/// </summary>
		IRemoteEventGet<T> RemoteEventPublisher
		{
			// The publisher shares the type argument T with OnRemoteEvent, so it supplies only
			// events of that argument type.
			get;
			// Being settable, the publisher can be assigned or replaced after construction.
			set;
		}
	}
}
