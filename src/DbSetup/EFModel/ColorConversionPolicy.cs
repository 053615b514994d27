/*
 * Entity that holds a color conversion setting as five strings: input and output color space,
 * profile, rendering intent and policy.
 */
namespace DbSetup.EFModel
{
    using System.ComponentModel.DataAnnotations.Schema;
    public partial class ColorConversionPolicy
    {
        public string InputColorSpace { get; set; }
        public string OutputColorSpace { get; set; }
        public string Profile { get; set; }
        public string RenderingIntent { get; set; }
        public string Policy { get; set; }
    }
}
