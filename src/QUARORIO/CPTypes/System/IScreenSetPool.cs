/*
 * Looks up screen sets by name or Guid, exposes all sets and their names as enumerables, and
 * resets the pool with a bool outcome.
 */
using QUARORIO.Cache;
using QUARORIO.CP.Proxy;
using QUARORIO.CPInterop;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    public interface IScreenSetPool
    {
        bool ResetScreenSets();

        IScreenSet GetScreenSet(String name);

        IScreenSet GetScreenSet(Guid id);

        IEnumerable<string> ScreenSetNameList { get; }

        IEnumerable<IScreenSet> ScreenSetList { get; }
    }
}
