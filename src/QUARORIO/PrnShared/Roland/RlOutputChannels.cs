namespace QUARORIO.PrnShared.Roland
{
	/// <summary>
	/// Output channel counts of the Roland print modes (RlPrintModeBase.OutputChannels).
	/// ChromaLC is the five-channel layout, the one that is linearized, as the five-channel
	/// mode of the Mutoh print modes is.
	/// </summary>
	public enum RlOutputChannels
	{
		ChromaLC = 5
	}
}
