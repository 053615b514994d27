/*
 * Keeps one static InstanceHolder, so every caller of GetStatusServer is served from the same
 * shared holder until Release frees its instance.
 */
using QUARORIO.PrnService.Driver.Common;
using System;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    class HpStatusServerFactory

    {
        static readonly InstanceHolder<IHpStatusServer> s_statusServer = new InstanceHolder<IHpStatusServer>();

        public static IHpStatusServer GetStatusServer(Type type)
        {
            return s_statusServer.GetInstance(type);
        }

        public static void Release()
        {
            s_statusServer.RealeaseInstance();
        }
    }
}
