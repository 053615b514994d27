/*
 * Read-only description of a print medium: a numeric id, an extended id and a GUID, the same three
 * values for its parent medium, and a name.
 */
using System;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonMediaInformation
    // ========================================================================

    public interface ICanonMediaInformation
    {
        // properties
        ushort MediaId { get; }
        ushort MediaIdEx { get; }
        Guid MediaGuid { get; }
        ushort ParentMediaId { get; }
        ushort ParentMediaIdEx { get; }
        Guid ParentMediaGuid { get; }
        string Name { get; }
    }
}
