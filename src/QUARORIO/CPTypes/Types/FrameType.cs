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
		Tile = 4,
		Body = 5,
		Cropmark = 6,
		InlineProofFrame = 7,
		Job = 8,
		JobFrameMask = 9,
		JobLabelSplit = 10,
		MainSeaparations = 11,
		NotIdentified = 12,
		NotSupported = 13,
		ProofWithImage = 14,
		Repetition = 15,
		SideJob = 16,
		Specials = 17,
		Stripe = 18,
		eProcess = 19,
		Strip = 20,
	}
}
