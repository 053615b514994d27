/*
 * Forwards to SyncReflector.ExtractParent and returns its result for the given child.
 */
using QUARORIO.Caching.Controllers;

namespace QUARORIO.CP.Proxy
{
	public class ProxyUtil
	{
		public static object ExtractParent(object child)
		{
			return SyncReflector.ExtractParent(child);
		}
	}
}
