/*
 * Contract for objects that raise StatusChanged when their status changes.
 */
using System;

namespace QUARORIO.PrnService.Driver.Api
{
    interface IStatus
    {
        event EventHandler<EventArgs> StatusChanged;
    }
}
