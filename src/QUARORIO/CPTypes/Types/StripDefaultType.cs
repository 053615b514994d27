/*
 * Strip default kinds numbered by declaration order, so inserting a member renumbers every later
 * one.
 */
namespace QUARORIO.CPTypes.Types
{
	public enum StripDefaultType
	{
		Default,
		Regular,
		Image,
		ColorProcessing,
		PDFAForming,
		ProofStandardStrip,
		Custom,
		Job,
		Control,
		ControlStrip,
		MeasurementStrip,
		None,
		NoneDefault,
		Product,
		Proof,
		Shared,
		UseProfileInformation,
		Userdefined,
	}
}
