/*
 * Hands out a shared status server through a static InstanceHolder, passing the requested type to
 * it, and lets callers release that instance again.
 */
using System;
using QUARORIO.PrnService.Driver.Common;

using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    class EpStatusServerFactory
    {
        static InstanceHolder<IEpStatusServer> s_statusServer = new InstanceHolder<IEpStatusServer>();

        public static IEpStatusServer GetStatusServer(Type type)
        {
            return s_statusServer.GetInstance(type);
        }
        public static void Release()
        {
            s_statusServer.RealeaseInstance();
        }
    }
}
