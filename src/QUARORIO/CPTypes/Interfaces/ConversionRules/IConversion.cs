using System;

namespace QUARORIO.CPTypes.Interfaces.ConversionRules
{
    /// <summary>
    /// Interface used to represent data conversions
    /// </summary>
    public interface IConversion
    {
        Guid Id { get; set; }

        /// <summary>
        /// Type is free text, and this interface enforces no set of values.
        /// </summary>
        string Type { get; set; }

        Guid SourceId { get; set; }

        Guid TargetId { get; set; }

        string Description { get; set; }

    }
}
