using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// PDF Bounding Boxes
	/// </summary>
	public enum PDFBoundingBoxes
	{
		/// <summary>
		/// Media Box
		/// </summary>
		[QUARORIOLabel("MediaBox", ResourceType = typeof(Properties.Resources), SearchValue = "MediaBox")]
		pdfMediaBox = 0,

		/// <summary>
		/// Crop Box
		/// </summary>
		[QUARORIOLabel("CropBox", ResourceType = typeof(Properties.Resources), SearchValue = "CropBox")]
		pdfCropBox = 1,

		/// <summary>
		/// Art Box
		/// </summary>
		[QUARORIOLabel("ArtBox", ResourceType = typeof(Properties.Resources), SearchValue = "ArtBox")]
		pdfArtBox = 2,

		/// <summary>
		/// Trim Box
		/// </summary>
		[QUARORIOLabel("TrimBox", ResourceType = typeof(Properties.Resources), SearchValue = "TrimBox")]
		pdfTrimBox = 3,

		/// <summary>
		/// Bleed Box
		/// </summary>
		[QUARORIOLabel("BleedBox", ResourceType = typeof(Properties.Resources), SearchValue = "BleedBox")]
		pdfBleedBox = 4
 

	}
}
