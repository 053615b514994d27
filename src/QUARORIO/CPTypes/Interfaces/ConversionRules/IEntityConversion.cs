/*
 * Adds a version and loading from an XML string, with a bool result, to a conversion.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.ConversionRules
{
    public interface IEntityConversion : IConversion
    {
        string Version { get; set; }

        bool SetXml(string xml);
    }
}
