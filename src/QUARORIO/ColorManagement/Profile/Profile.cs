using System;

namespace QUARORIO.ColorManagement.Profile
{
	/// <summary>
	/// An MXC calibration profile: its table (Grid) and the output colour space of the printer.
	/// </summary>
	public class Profile
	{
		public Profile(FulcrumGrid grid, ColorSpaceDefinition outCS)
		{
			Grid = grid;
			OutCS = outCS;
		}

		public FulcrumGrid Grid { get; private set; }

		public ColorSpaceDefinition OutCS { get; private set; }

		/// <summary>
		/// The calibration table of the black channel.
		/// </summary>
		public FulcrumGrid CalBlack { get; set; }

		/// <summary>
		/// The gamut tables of the extra inks: CMY with blue, green, orange and red.
		/// </summary>
		public FulcrumGrid GamutCMYB { get; set; }

		public FulcrumGrid GamutCMYG { get; set; }

		public FulcrumGrid GamutCMYO { get; set; }

		public FulcrumGrid GamutCMYR { get; set; }

		/// <summary>
		/// The channel of the white ink in the output colour space; -1 when it has none.
		/// </summary>
		public int GetIndexOfWhite()
		{
			return Array.IndexOf(OutCS.AllInks, ColorSpaceDefinition.Inks.Lab_Dev_W);
		}
	}
}
