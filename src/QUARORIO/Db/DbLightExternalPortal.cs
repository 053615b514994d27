/*
 * Static factory methods create DbLight objects for callers outside the assembly and return them
 * only through interfaces. The two connection-string factories reject a null argument before
 * construction, while the others pass their argument straight to their helpers. DisposeForTest is
 * the matching teardown for the two objects built here.
 */
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    /// <summary>
    /// Class exposes DbLight API outside DLL.
    /// </summary>
    public static class DbLightExternalPortal
    {
        public static QUARORIO.BasicTypes.Interfaces.IDbClientServerActions CreateDbClientServer(CPTypes.DB.ConnectionStringBase connectionString)
        {
            if (connectionString == null)
                throw new System.ArgumentNullException("connectionString is mandatory");

            return new DbClientServer(connectionString);
        }

        public static IDbProcessing CreateDbLocalProcessing(CPTypes.DB.ConnectionStringBase connectionString)
        {
            if (connectionString == null)
                throw new System.ArgumentNullException("connectionString is mandatory");

            return new DbLocalProcessingForPrintService(connectionString);
        }

        /// <summary>
        /// No null check here; interop goes to SpotDb3Connector.Create as given.
        /// </summary>
        public static CPTypes.System.IDb3Connector CreateDb3Connector(QUARORIO.CPInterop.IInterop interop)
        {
            return SpotDb3Connector.Create(interop);
        }

        public static IPathTranslate GetPathTranslator(CPTypes.DB.ConnectionStringBase connectionString)
        {
            return UtilityFactory.GetPathTranslator(connectionString);
        }

        public static CPTypes.System.IChartsRepository GetChartsRepository(string systemPath)
        {
            return QUARORIO.CPTools.AutoCaliCharts.ChartsRepository.GetInstance(systemPath);
        }

        /// <summary>
        /// Tests obj against both concrete types independently; null or any other type matches
        /// neither cast and nothing happens.
        /// </summary>
        public static void DisposeForTest(object obj)
        {
            DbLocalProcessingForPrintService local = obj as DbLocalProcessingForPrintService;

            if (local != null)
                local.DisposeForTest();

            DbClientServer server = obj as DbClientServer;

            if (server != null)
                server.DisposeForTest();
        }
    }
}
