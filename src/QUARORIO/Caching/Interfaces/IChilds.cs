/*
 * Exposes the child job elements as an IList of IJobElement.
 */
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
	public interface IChilds
	{
		IList<IJobElement> ReadOnlyChildsList { get; }
	}
}
