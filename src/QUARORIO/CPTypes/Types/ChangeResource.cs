namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Type of change resource request 
	/// </summary>
	public enum ChangeResource
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Resource is printer advanced properties
		/// </summary>
		PrinterAdvanced = 1,

		/// <summary>
		/// Resource is printer type conversion properties
		/// </summary>
		PrinterTypeConversion = 2,
		ColorProcess = 3,
		NoChange = 4,
		caliContainer = 5,
		caliContainerBinding = 6,
	}
}
