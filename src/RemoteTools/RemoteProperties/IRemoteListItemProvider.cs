using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RemoteTools.RemoteProperties
{
	/// <summary>
	/// Provides a remote list of items.
	/// </summary>
	public interface IRemoteListItemProvider
	{
		/// <summary>
		/// Gets a list of items.
		/// </summary>
		/// <returns>List of items.</returns>
		IList<RemoteListItem> GetList();
	}
}
