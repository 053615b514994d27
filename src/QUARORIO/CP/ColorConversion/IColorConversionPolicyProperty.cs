using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ColorConversion
{
    /// <summary>
    /// Container for the specific color conversion policy
    /// </summary>
    public interface IColorConversionPolicyProperty
    {
        /// <summary>
        /// The policy value selects the conversion, and the other four members supply its colour
        /// spaces, profile and intent.
        /// </summary>
        eColorConversionPolicy ColorConversionPolicy { get; set; }
        ColorSpace InputColorSpace { get; set; }
        ColorSpace OutputColorSpace { get; set; }
        string Profile { get; set; }
        ICCRenderingIntent RenderingIntent { get; set; }
    }
}
