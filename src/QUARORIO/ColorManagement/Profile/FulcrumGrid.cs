namespace QUARORIO.ColorManagement.Profile
{
	/// <summary>
	/// The table of a profile: its fulcrums, from the input to the output colour space.
	/// </summary>
	public class FulcrumGrid
	{
		public FulcrumGrid(ColorSpaceDefinition inCS, ColorSpaceDefinition outCS, Fulcrum[] allFulcrums)
		{
			InCS = inCS;
			OutCS = outCS;
			AllFulcrums = allFulcrums;
		}

		public ColorSpaceDefinition InCS { get; private set; }

		public ColorSpaceDefinition OutCS { get; private set; }

		public Fulcrum[] AllFulcrums { get; private set; }
	}
}
