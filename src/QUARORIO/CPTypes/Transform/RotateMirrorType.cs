using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Transform
{
	/// <summary>
	/// type of rotates or mirrors
	/// </summary>
	[Guid("6A3E1E87-EDFF-4a0f-8DDF-87C3D2E4AB54")]
	public enum RotateMirrorType
	{
		/// <summary>
		/// Rotate180FlipXY
		/// </summary>
		Rotate180FlipXY = 0,

		/// <summary>
		/// RotateNoneFlipNone
		/// </summary>
		RotateNoneFlipNone = 0,

		/// <summary>
		/// Rotate90FlipXY
		/// </summary>
		Rotate90FlipXY,

		/// <summary>
		/// Rotate270FlipNone
		/// </summary>
		Rotate270FlipNone = 1,

		/// <summary>
		/// Rotate180FlipNone
		/// </summary>
		Rotate180FlipNone,

		/// <summary>
		/// RotateNoneFlipXY
		/// </summary>
		RotateNoneFlipXY = 2,

		/// <summary>
		/// Rotate90FlipNone
		/// </summary>
		Rotate90FlipNone,

		/// <summary>
		/// Rotate270FlipXY
		/// </summary>
		Rotate270FlipXY = 3,

		/// <summary>
		/// Rotate180FlipY
		/// </summary>
		Rotate180FlipY,

		/// <summary>
		/// RotateNoneFlipX
		/// </summary>
		RotateNoneFlipX = 4,

		/// <summary>
		/// Rotate270FlipX
		/// </summary>
		Rotate270FlipX,

		/// <summary>
		/// Rotate90FlipY
		/// </summary>
		Rotate90FlipY = 5,

		/// <summary>
		/// RotateNoneFlipY
		/// </summary>
		RotateNoneFlipY,

		/// <summary>
		/// Rotate180FlipX
		/// </summary>
		Rotate180FlipX = 6,

		/// <summary>
		/// Rotate270FlipY
		/// </summary>
		Rotate270FlipY,

		/// <summary>
		/// Rotate90FlipX
		/// </summary>
		Rotate90FlipX = 7,

		// Short names by value: Mn is the transform with value n.
		M0 = 0,
		M1 = 1,
		M2 = 2,
		M3 = 3,
		M4 = 4,
		M5 = 5,
		M6 = 6,
		M7 = 7,
	}
}
