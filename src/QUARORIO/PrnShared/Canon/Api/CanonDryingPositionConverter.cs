using System.ComponentModel;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Type converter that offers the Canon drying fan positions (Low, High) in the property grid.
    /// </summary>
    public class CanonDryingPositionConverter : EnumConverter
    {
        public CanonDryingPositionConverter()
            : base(typeof(CnDryingPosition))
        {
        }
    }
}
