/*
 * Exposes the installed printers, keyed by their Guid identifiers.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Api
{
    public interface IPrinterPool
    {
        IDictionary<Guid, QUARORIO.PrnShared.Api.IInstalledPrinter> Printers { get; }
    }
}
