/*
 * Screen set calculator run through an async manager and database, with the same Run signature as
 * IAsyncItemStarter. It is set up by spot and process search modes, hold, save and force-print
 * flags, a frame and related int item IDs. OnScreenSetReady reports the image and job IDs.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public delegate void ScreenSetReady(Guid imageID, Guid jobID);

    public interface IScreenInfoCalculator
    {
        #region new screenset process properties

        #region parameters needed for a preprocess execution
        SearchMode SpotColourSearchMethod { get; set; }
        SearchMode ProcessColourSearchMethod { get; set; } 
        #endregion

        bool PutOnHold { get; set; }

        List<int> RelatedItems { get; set; }

        bool SaveToDB { get; set; }

        IFrame Frame { get; set; }

        bool ForcePrint { get; set; }

        int ItemID { get; }

        #endregion

        event ScreenSetReady OnScreenSetReady;

        IQuarorioResult Run(ISyncAsyncManager asyncManager, IDbCommon db);
    }
     
}
