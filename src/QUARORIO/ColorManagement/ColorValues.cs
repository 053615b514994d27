namespace QUARORIO.ColorManagement
{
	/// <summary>
	/// Channel values of a fulcrum in the colour space they belong to.
	/// </summary>
	public class ColorValues
	{
		public ColorValues(ColorSpaceDefinition.ColorSpaceTypes cs, double[] values)
		{
			CS = cs;
			Values = values;
		}

		public ColorSpaceDefinition.ColorSpaceTypes CS { get; private set; }

		public double[] Values { get; private set; }
	}
}
