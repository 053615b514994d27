/*
 * Lists three measurement modes: scan, patch and unknown, numbered zero through two.
 */
using System.Resources;

using ValleTro.Tools;

using MeasureBase;
using MeasureBase.Common;

namespace IO
{
	public enum MeasurementModeEnum
	{
		ScanMode    = 0,
		PatchMode   = 1,
		Unknown     = 2
	}
}
