using BasicTools.Interfaces;
using QUARORIO.CP.SpotColors;
using System.Collections.Generic;

namespace QUARORIO.Caching
{
    /// <summary>
    /// Cache for spot colors (per smart job)
    /// </summary>
    public interface ISpotColorCache : IEntityCache<SpotColor>
    {
        /// <summary>
        /// Provides a reference to all cached db items.
        /// </summary>
        List<SpotColor> List { get; }
    }
}
