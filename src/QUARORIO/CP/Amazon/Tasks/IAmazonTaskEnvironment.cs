/*
 * Bundles the shared services that tasks run against: authorization, the task dispatcher, the
 * AppSync client and the system object.
 */
using CPTools.Pools.Interfaces;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Amazon.Tasks
{
    public interface IAmazonTaskEnvironment
    {
        IAmazonAuth Auth { get; }
        ITasksDispatcher Dispatcher { get; }
        AmazonAppSync AppSync { get; }
        ICPSystem System { get; }
    }
}
