/*
 * Splits database access into facets for maintenance, GUI, common, processing, client/server
 * actions and entities. It also looks up image types and patterns by each other's ID and returns
 * the installation path.
 */
using System;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.System
{
    public interface ICPDatabase
    {
        void CleanUp();

        IDbMaintenance Maintenance { get; }

        IDbGUI DBGUI { get; }
        IDbCommon2 DBCommon { get; }
        IDbProcessing DBProcessing { get; }
        IDbClientServerActions DBClientServer { get; }
        IDBEntities Entities { get; }

        /// <summary>
        /// GetImageTypes is keyed by a pattern ID and GetPatterns by an image type ID, so the two
        /// lookups run in opposite directions.
        /// </summary>
        GUIControlingElement[] GetImageTypes(Guid filePatternID);

        GUIControlingElement[] GetPatterns(Guid imageTypeID);

        string GetInstalationPath();
    }
}
