/*
 * Callback for completed items, given sender, job and hold flag.
 */
using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Workflow
{
    public delegate void AsyncItemsCompletedDelegate(Object sender, IJob job, bool putOnHold);    
}
