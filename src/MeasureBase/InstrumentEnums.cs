namespace MeasureBase
{
	public enum InstrumentAngle
	{
		twoDegrees = 0,
		tenDegrees = 1
	}

	public enum InstrumentBacking
	{
		dontCare = 0,
		White = 1,
		Black = 2
	}

	/// <summary>
	/// Values are explicit, so reordering members keeps their numbers.
	/// </summary>
	public enum InstrumentFilter
	{
		noFilter = 0,
		Pol = 1,
		D65 = 2,
		UVCut = 3,
		M0 = 4,
		M1 = 5,
		M2 = 6,
		// measuring as the X-Rite DTP41 strip reader (no minimum patch width in scan mode)
		DTP41E = 7
	}

	public enum InstrumentLight
	{
		D65 = 0,
		D50 = 1,
		A = 2,
		C = 3
	}

	public enum InstrumentParams
	{
		Param1 = 0,
		Param2 = 1
	}
}
