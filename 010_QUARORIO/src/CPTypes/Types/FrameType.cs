namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// type of frames on a job
	/// </summary>
	public enum FrameType
	{
		/// <summary>
		/// Unknwon 
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// normal image frame
		/// </summary>
		ImageFrame = 1,

		/// <summary>
		/// job strip frame
		/// </summary>
		JobStripFrame = 2,

		/// <summary>
		/// job label frame
		/// </summary>
		JobLabelFrame = 3,
		Tile = 4
	}
}
