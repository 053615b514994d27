/*
 * Kinds of GUI control with explicit values from 0 to 11; the Guid attribute and the fixed numbers
 * keep each member stable for COM interop.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	[Guid("8CE7DFFB-B180-4138-8593-932BCCF7E55E")]
	public enum GUIControlingType
	{
		typeNone = 0,
		imageType = 1,
		pattern = 2,
		standard = 3,
		outputType = 4,
		outputDevice = 5,
		caliContainer = 6,
		paper = 7,
		lengthUnit = 8,
		spotColor = 9,
		Caliberation = 10,
		Dependent = 11,
	}
}
