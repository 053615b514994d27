/*
 * Queue set up through Init with the system, filter service, list source, strip item factory, area
 * preview flag and desired printer control width.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;


namespace QUARORIO.CPTypes.Interfaces
{
    public interface IQueue
    {
        IQuarorioResult Init(ICPSystem cpSystem, IFilterService filterService, IListSource listSource, IQueueStripItemFactory listFactory, bool fastAreaPreview, int desiredPrinterControlAreaWidth);
    }
}
