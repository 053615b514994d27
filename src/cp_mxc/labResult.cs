/*
 * Holds the same seven fields as _labResult, without COM attributes, for managed callers.
 */
namespace cp_mxc
{
	public struct labResult
	{
		public double Cyan;

		public double Magenta;

		public double Yellow;

		public double Black;

		public double Lightness;

		public double ChromaA;

		public double ChromaB;
	}
}
