/*
 * Declares an empty test class deriving from IO3Base through its parameterless base constructor.
 */
using MeasureBase;

namespace IO3
{
	public class IO3Test : IO3Base
	{
		public IO3Test()
			: base()
		{
		}

		private class Fd9Result
		{
		}

	}
}
