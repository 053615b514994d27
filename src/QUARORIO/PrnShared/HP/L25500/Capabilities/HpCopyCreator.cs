/*
 * Tells the capability API that this model does not use host-based copying, because HostBasedCopy
 * is fixed at false.
 */
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	public class HpCopyCreator : ICapCopyCreator
	{
		#region ICapCopyCreator Members

		public bool HostBasedCopy
		{
			get { return false; }
		}

		#endregion
	}
}
