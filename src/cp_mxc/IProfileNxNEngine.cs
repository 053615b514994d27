/*
 * Internal engine variant initialised from the two lookup interfaces and a Profile, then profiling
 * 16-bit buffers within a ProfilingContext.
 */
using System.Runtime.CompilerServices;
using QUARORIO.ColorManagement.Profile;
using System.Security;
namespace cp_mxc
{
	internal interface IProfileNxNEngine
	{
		void Init(IInitCalBlack pICalblack, IInitEngine pIEngine, Profile cali);

		unsafe void Profile(uint pixelInLine, uint inTotalPixels, uint outTotalPixels, ushort* pInput, ushort* pOutput, ProfilingContext context);
	}
}
