using System.ComponentModel;

namespace QUARORIO.PrnShared.Common.Attributes
{
    /// <summary>
    /// Type converter for on/off printer settings: the standard true/false conversion with a fixed list.
    /// </summary>
    public class BoolConverter : BooleanConverter
    {
    }
}
