/*
 * Declares a conversion-rule cache with a Refresh call and rule lookups, including one keyed by
 * source id.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Interfaces.ConversionRules;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Provides cache for automation 
    /// </summary>
    public interface IEntityConversionPool
    {
        void Refresh();

        List<IEntityConversion> GetEntityConversionRules();
        List<IEntityConversionRelated> GetEntityConversionRelatedRules();

        List<IConversion> GetAllConversionRules();

        /// <summary>
        /// Returns the IConversion entries tied to one source Guid, the same element type as
        /// GetAllConversionRules.
        /// </summary>
        List<IConversion> GetConversionsForSourceId(Guid sourceId);
    }
}
