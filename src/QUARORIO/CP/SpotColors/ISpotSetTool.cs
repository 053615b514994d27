/*
 * Declares the operations that turn spot-set items and a spot color pool into lists for display
 * and for jobs. Some methods return plain ISpotSetItem lists and others return lists that pair
 * each item with a SpotColorDetail. Most listing methods take a printer type ID, a calibration
 * container ID and two images, one named for the calibrated state and one for the not-calibrated
 * state. Items can be built from XML, prepared and turned into a SpotColorDb. A per-printer cache
 * is loaded from a pool and reset by separate calls.
 */
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.SpotColors
{
    public interface ISpotSetTool
    {
        List<ISpotSetItem> GetAvailableSpotSets(ISpotColorPool spotPool);

        /// <summary>
        /// Takes the same arguments as GetAvailableSpotSetsNotDeactivated, so a caller can switch
        /// filter by choosing the other method name without changing the arguments.
        /// </summary>
        List<ISpotSetItem> GetAvailableSpotSetsActivated(Guid printerTypeID, Guid caliContainerID,
                                                         IEnumerable<ISpotSetItem> items,
                                                         ISpotColorPool spotPool,
                                                         System.Drawing.Image calibratedIcon,
                                                         System.Drawing.Image notCalibratedIcon);

        List<ISpotSetItem> GetAvailableSpotSetsNotDeactivated(Guid printerTypeID, Guid caliContainerID,
                                                         IEnumerable<ISpotSetItem> items,
                                                         ISpotColorPool spotPool,
                                                         System.Drawing.Image calibratedIcon,
                                                         System.Drawing.Image notCalibratedIcon);

        /// <summary>
        /// The job overloads take the job and the pool instead of printer and container IDs; only
        /// the available variant takes the two icons.
        /// </summary>
        List<ISpotSetItem> GetEnabledSpotSetsForJob(IJob job, ISpotColorPool spotPool);

        List<ISpotSetItem> GetAvailableSpotSetsForJob(IJob job, ISpotColorPool spotPool,System.Drawing.Image calibratedIcon, System.Drawing.Image notCalibratedIcon);
        /// <summary>
        /// One overload takes no input; the other builds the database from the given item sequence.
        /// </summary>
        SpotColorDb CreateSpotColorDb();
        SpotColorDb CreateSpotColorDb(IEnumerable<ISpotSetItem> items);

        List<ISpotSetItem> CreateSpotSetItemList(string spotSetXml);

        /// <summary>
        /// Returns a List of pairs rather than a Dictionary, so it keeps order and allows the same
        /// item to appear as a key more than once.
        /// </summary>
        List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableContextSpotSets(Guid printerTypeID, Guid caliContainerID,
                                                         IEnumerable<ISpotSetItem> spotSets,
                                                         ISpotColorPool spotPool,
                                                         System.Drawing.Image calibratedIcon,
                                                         System.Drawing.Image notCalibratedIcon);

        List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableSpotSetsActivated2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items, ISpotColorPool spotPool, System.Drawing.Image calibratedIcon, System.Drawing.Image notCalibratedIcon);

        List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableSpotSetsNotDeactivated2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items, ISpotColorPool spotPool, System.Drawing.Image calibratedIcon, System.Drawing.Image notCalibratedIcon);

        List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAllAvailableSpotSets2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items, ISpotColorPool spotPool, System.Drawing.Image calibratedIcon, System.Drawing.Image notCalibratedIcon);
        
        /// <summary>
        /// The two void overloads differ only by an install path; PrepareSpotSetItemList returns a
        /// list instead, and its second form also pairs each item with a detail.
        /// </summary>
        void PrepareSpotSetItems(IEnumerable<ISpotSetItem> list);
        void PrepareSpotSetItems(IEnumerable<ISpotSetItem> list, string installPath);
        List<ISpotSetItem> PrepareSpotSetItemList(IEnumerable<ISpotSetItem> list);
        List<KeyValuePair<ISpotSetItem, SpotColorDetail>> PrepareSpotSetItemList(IEnumerable<ISpotSetItem> list, System.Drawing.Image calibratedIcon, System.Drawing.Image notCalibratedIcon, ISpotColorPool spotPool);

        /// <summary>
        /// These two go the other way: from a SpotColorDetail back to its spot sets or its color
        /// definitions.
        /// </summary>
        List<ISpotSetItem> GetSpotSets(SpotColorDetail detail);
        List<IColorDefinitionAdmin> GetColorItemsForSpotSetDetail(SpotColorDetail detail);

        /// <summary>
        /// LoadCache fills the cache from a pool. GetCache4WF returns a string-keyed map for one
        /// printer ID. ResetCache4WF takes no printer ID at all.
        /// </summary>
        void LoadCache(ISpotColorPool iSpotColorPool);
        Dictionary<string, ISpotSetItem> GetCache4WF(Guid printerID);
        void ResetCache4WF();
    }
}
