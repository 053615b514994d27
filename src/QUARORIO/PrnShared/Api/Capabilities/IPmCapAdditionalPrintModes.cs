/*
 * Exposes an array of print mode ids as the additional print modes.
 */
using System;

namespace QUARORIO.PrnShared.Api.Capabilities
{
    public interface IPmCapAdditionalPrintModes
    {
        Guid[] AdditionalPrintModes { get; }
    }
}
