/*
 * Database module whose load creates a connection loader once and tests that the database can be
 * reached, storing a no-access exception on failure.
 */
namespace quarorio
{
    using System;
    using quarorio.Modules;
    using global::BasicTools.Logging;
    using QUARORIO.CP.Tools;
    using QUARORIO.Db;
    using QUARORIO.Localized.Resources;
    using quarorio.Properties;

    internal class GMGDBConnect : QUARORIOModuleBase
    {
        protected IDBConnectLoader _firstDBConnectCall;

        public GMGDBConnect()
            : base(Resources.DBCONNECTSERVICENAME)
        {
        }

        public IDBConnectLoader IDBConnectLoader => _firstDBConnectCall;

        protected override void DoLoad()
        {
            // The loader is created only on the first load and reused afterwards; a failure inside
            // Create is outside the try and propagates.
            if (_firstDBConnectCall == null)
            {
                _firstDBConnectCall = DBConnectLoader.Create(false);
            }

            try
            {
                // A false test result and any exception from the test are both turned into the
                // same no-database-access exception, stored in _Exception rather than thrown out
                // of DoLoad.
                if (!_firstDBConnectCall.TestDbConnection())
                {
                    throw new Exception(QUARORIO.Localized.Resources.Properties.Resources.Err_Msg_NoDatabaseAccess);
                }
            }
            catch (Exception)
            {
                _Exception = new Exception(QUARORIO.Localized.Resources.Properties.Resources.Err_Msg_NoDatabaseAccess);
            }
        }
    }
}
