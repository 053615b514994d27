/*
 * Hands out IRlStatusServer instances through one static InstanceHolder shared by all callers.
 * GetStatusServer passes the requested type to GetInstance, and Release calls RealeaseInstance.
 */
using System;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Roland.Status
{
    class RlStatusServerFactory
    {
        public static IRlStatusServer GetStatusServer(Type type)
        {
            return s_statusServer.GetInstance(type);
        }

        public static void Release()
        {
            s_statusServer.RealeaseInstance();
        }

        #region Implementation

        private static InstanceHolder<IRlStatusServer> s_statusServer = new InstanceHolder<IRlStatusServer>();

        #endregion
    }
}
