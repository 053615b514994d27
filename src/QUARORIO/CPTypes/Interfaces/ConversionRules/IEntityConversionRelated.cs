/*
 * Adds the id of a related conversion and bool-returning XML loading to a conversion.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.ConversionRules
{
    public interface IEntityConversionRelated : IConversion
    {
        Guid RelatedConversionId { get; set; }
        bool SetXml(string xml);
    }
}
