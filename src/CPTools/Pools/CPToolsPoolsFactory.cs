using System;
using System.IO;
using CPTools.Pools.Pools;
using QUARORIO.BasicTools.ExternalFiles;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Shared.Tools;

namespace CPTools.Pools
{
    /// <summary>
    /// Makes the pools and tools of this library that their users know only by interface.
    /// </summary>
    public static class CPToolsPoolsFactory
    {
        public static IMeasurementDevicePool CreateMeasurementDevicePool(ICPDatabase db)
        {
            return new MeasurementDevicePool(db);
        }

        public static ISpotColorCache CreateSpotColorCache()
        {
            return new SpotColorListCache();
        }

        public static ISpotSetTool CreateSpotSetTool(string installPath, IDb3Connector db3Connector, ICPSystemDefaults defaults)
        {
            return new SpotSetTool(installPath, db3Connector, defaults);
        }

        public static ISmartHotfolderRuleSetApplier CreateSmartHotfolderRuleSetApplier(IDbCommon db)
        {
            return new SmartHotfolderRuleSetApplier(db);
        }

        public static QUARORIO.CP.Patterns.IPatternGenerator CreatePatternGenerator()
        {
            return new PatternGenerator();
        }

        /// <summary>
        /// Opens the external file (in the ExternalFiles folder beside the program) that the Guid
        /// names.
        /// </summary>
        public static Stream ReadExternalFile(Guid id)
        {
            return ExternalFileReader.ReadFile(new ExternalFileId(id));
        }
    }
}
