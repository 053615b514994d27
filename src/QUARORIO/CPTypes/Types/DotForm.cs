/*
 * Lists dot shapes; the first four carry resource labels and search values, and Elliptical has
 * none.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.Types
{
	public enum DotForm
	{
		/// <summary>
		/// The member is spelled Euclidian, but its label and search value read Euclidean, so
		/// lookups by search value must use that spelling.
		/// </summary>
		[QUARORIOLabel("Euclidean",ResourceType=typeof(Properties.Resources),SearchValue="Euclidean")]
		Euclidian,

		[QUARORIOLabel("Ellipse 60", ResourceType = typeof(Properties.Resources), SearchValue = "Ellipse60")]
		Ellipse60,

		[QUARORIOLabel("Ellipse 70", ResourceType = typeof(Properties.Resources), SearchValue = "Ellipse70")]
		Ellipse70,

		[QUARORIOLabel("Flexo", ResourceType = typeof(Properties.Resources), SearchValue = "Flexo")]
		Flexo,
		Elliptical,
	}
}
