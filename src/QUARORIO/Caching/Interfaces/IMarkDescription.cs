/*
 * Describes a mark by its Guid, a line thickness and four sizes, A through D, all settable doubles
 * without validation attributes.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using System;

namespace QUARORIO.Caching.Interfaces
{
    public interface IMarkDescription
    {
        Guid ID { get; set; }
        double LineThickness { get; set; }
        double SizeA { get; set; }
        double SizeB { get; set; }
        double SizeC { get; set; }
        double SizeD { get; set; }
    }
}
