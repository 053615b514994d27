/*
 * Holds ID lists of printers, papers, calibrations, standards and spot colors, plus a flag for
 * whether there are items to deactivate.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Db
{
    public interface IActivationItemsHandle
    {
        List<Guid> Printers { get; }
        List<Guid> Papers { get; }
        List<Guid> Calibrations { get; }
        List<Guid> Standards { get; }
        List<Guid> SpotColors { get; }

        bool HaveItemsForDeactivate { get; }
    }
}
