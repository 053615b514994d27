using QUARORIO.Tools.Attributes;
using System.ComponentModel;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// The selected Backing of the StandardProof Control
	/// </summary>
	[TypeConverter(typeof (StandardProofControlBackingTypeConverter))]
	public enum StandardProofControlBacking
	{
		/// <summary>
		/// Backing not defined
		/// </summary>
		[QUARORIOLabel("Not Defined", ResourceType = typeof(Properties.Resources), SearchValue = "Backing_NotDefined")]
		NotDefined = 0,

		/// <summary>
		/// Black Backing
		/// </summary>
		[QUARORIOLabel("Black", ResourceType = typeof(Properties.Resources), SearchValue = "Backing_Black")]
		Black = 1,

		/// <summary>
		/// White Backing
		/// </summary>
		[QUARORIOLabel("White", ResourceType = typeof(Properties.Resources), SearchValue = "Backing_White")]
		White = 2,
		Media = 3
	}
}
