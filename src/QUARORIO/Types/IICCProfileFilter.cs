/*
 * Describes one ICC profile filter entry: profile file and name, rendering intent, and a 64-bit
 * checksum.
 */
using System;

using QUARORIO.CPTypes.Types;

namespace QUARORIO.Types
{
	public interface IICCProfileFilter
		: QUARORIO.Caching.Interfaces.IElement
	{
		String ICCProfileFile { get; set; }

		String ICCProfileName { get; set; }

		ICCRenderingIntent RenderingIntent { get; set; }

		UInt64 CheckSum { get; set; }
	}
}
