/*
 * Builds the spot set items a printer type can offer from the spot colours of a spot colour pool,
 * merging in items already chosen so they keep their settings, and resolves their database paths.
 * Every listing goes through Collect, which pairs each item with its spot colour detail, applies
 * an activation filter, marks calibration and icons, then calls PrepareSpotSetItems and sorts by
 * priority. The job methods add the job's own items that no detail matches. A lock-guarded cache
 * of workflow items per printer is emptied by LoadCache and ResetCache4WF and handed out by
 * GetCache4WF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The spot colour sets (the details of the spot colours) a printer type offers, as spot set
    /// items: a set is calibrated for a printer when its detail names the printer's calibration
    /// set. Items already chosen (of a job or a workflow) keep their activation, priority and
    /// gradation. Relative spot colour database paths are taken below the installation folder.
    /// Keeps, per printer, the spot set items a workflow has used.
    /// </summary>
    public class SpotSetTool : ISpotSetTool
    {
        /// <summary>
        /// Folder that PrepareSpotSetItems(list) joins relative database paths to; when it is null
        /// or empty, paths are left as they are.
        /// </summary>
        private readonly string _installPath;
        /// <summary>
        /// Used to ask whether a spot set is calibrated and to read its colours, and passed to
        /// every SpotColorDb created here.
        /// </summary>
        private readonly IDb3Connector _db3Connector;
        private readonly ICPSystemDefaults _defaults;
        /// <summary>
        /// Guards _cache4WF and _spotColorPool only; the per-printer dictionaries handed out by
        /// GetCache4WF are not covered by it once returned.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Printer id to a dictionary of spot set items keyed by name.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, ISpotSetItem>> _cache4WF = new Dictionary<Guid, Dictionary<string, ISpotSetItem>>();
        private ISpotColorPool _spotColorPool;

        public SpotSetTool(string installPath, IDb3Connector db3Connector, ICPSystemDefaults defaults)
        {
            _installPath = installPath;
            _db3Connector = db3Connector;
            _defaults = defaults;
        }

        #region Available spot sets

        /// <summary>
        /// Filter for the activated-only listings: any status other than Activated drops the
        /// detail.
        /// </summary>
        private static bool IsActivated(SpotColorDetail detail)
        {
            return detail.ActivationStatus == ActivationStatus.Activated;
        }

        private static bool IsNotDeactivated(SpotColorDetail detail)
        {
            // Filter for the not-deactivated listings: every status except Deactivated passes,
            // Activated included.
            return detail.ActivationStatus != ActivationStatus.Deactivated;
        }

        /// <summary>
        /// One item per detail of the spot colours for the printer type that passes the filter,
        /// ordered by priority.
        /// </summary>
        private List<KeyValuePair<ISpotSetItem, SpotColorDetail>> Collect(IEnumerable<SpotColor> spotColors, Guid printerTypeID, Guid caliContainerID,
            IEnumerable<ISpotSetItem> items, Func<SpotColorDetail, bool> filter, Image calibratedIcon, Image notCalibratedIcon)
        {
            // Chosen items are put into a list so they can be searched once per detail; null means
            // nothing has been chosen yet.
            List<ISpotSetItem> chosen = items != null ? items.ToList() : new List<ISpotSetItem>();
            var result = new List<KeyValuePair<ISpotSetItem, SpotColorDetail>>();
            // New items are numbered after the chosen ones: with 3 chosen items the first
            // unmatched detail gets index 3 and the next gets 4, while matched details take the
            // index of their chosen item.
            int index = chosen.Count;
            // A null spot colour sequence yields an empty result.
            foreach (SpotColor spotColor in spotColors ?? new SpotColor[0])
            {
                // An empty printer type id takes every detail of the spot colour; otherwise only
                // the details for that printer type.
                SpotColorDetail[] details = printerTypeID == Guid.Empty ? spotColor.GetDetails() : spotColor.GetDetails(new[] { printerTypeID });
                foreach (SpotColorDetail detail in details.Where(filter))
                {
                    // A detail without calibration set ids is never calibrated; with an empty
                    // caliContainerID it counts only if its list holds the empty id.
                    bool calibrated = detail.CaliContainerIDs != null && detail.CaliContainerIDs.Contains(caliContainerID);
                    var item = new SpotSetItem(index, false, spotColor.Name, detail, calibrated, string.Empty);
                    // The first chosen item that HasMatchingIdOrName pairs with the new item
                    // supplies the choices; later matches are ignored.
                    ISpotSetItem known = chosen.FirstOrDefault(c => c.HasMatchingIdOrName(item));
                    if (known != null)
                    {
                        item.Active = known.Active;
                        item.Index = known.Index;
                        item.Priority = known.Priority;
                        item.Gradation = known.Gradation;
                    }
                    else
                    {
                        // The counter advances only for unmatched items, so new items never reuse
                        // an index that the chosen items already occupy.
                        index++;
                    }

                    // Icons are set only when at least one is given, so callers passing two nulls
                    // get items without icons.
                    if (calibratedIcon != null || notCalibratedIcon != null)
                    {
                        item.InitIcons(calibratedIcon, notCalibratedIcon);
                    }

                    result.Add(new KeyValuePair<ISpotSetItem, SpotColorDetail>(item, detail));
                }
            }

            // Paths are resolved before sorting; both sequences hold the same item objects, so the
            // sorted list keeps the resolved paths.
            PrepareSpotSetItems(result.Select(r => r.Key));
            // OrderBy is stable, so items of equal priority keep the order of the spot colours and
            // their details.
            return result.OrderBy(r => r.Key.Priority).ToList();
        }

        public List<ISpotSetItem> GetAvailableSpotSets(ISpotColorPool spotPool)
        {
            // Takes every spot colour of the pool for all printer types, with no chosen items, no
            // calibration set and no icons.
            return Collect(spotPool.Get(), Guid.Empty, Guid.Empty, null, IsNotDeactivated, null, null).Select(r => r.Key).ToList();
        }

        public List<ISpotSetItem> GetAvailableSpotSetsActivated(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            // Same listing as GetAvailableSpotSetsActivated2, with the details dropped.
            return GetAvailableSpotSetsActivated2(printerTypeID, caliContainerID, items, spotPool, calibratedIcon, notCalibratedIcon).Select(r => r.Key).ToList();
        }

        public List<ISpotSetItem> GetAvailableSpotSetsNotDeactivated(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            return GetAvailableSpotSetsNotDeactivated2(printerTypeID, caliContainerID, items, spotPool, calibratedIcon, notCalibratedIcon).Select(r => r.Key).ToList();
        }

        public List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableSpotSetsActivated2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            // Spot colours of the printer type, keeping only the details that are activated.
            return Collect(spotPool.GetSpotColors(printerTypeID), printerTypeID, caliContainerID, items, IsActivated, calibratedIcon, notCalibratedIcon);
        }

        public List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableSpotSetsNotDeactivated2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            return Collect(spotPool.GetSpotColors(printerTypeID), printerTypeID, caliContainerID, items, IsNotDeactivated, calibratedIcon, notCalibratedIcon);
        }

        public List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAllAvailableSpotSets2(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> items,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            // Keeps every detail of the printer type, deactivated ones included.
            return Collect(spotPool.GetSpotColors(printerTypeID), printerTypeID, caliContainerID, items, d => true, calibratedIcon, notCalibratedIcon);
        }

        public List<KeyValuePair<ISpotSetItem, SpotColorDetail>> GetAvailableContextSpotSets(Guid printerTypeID, Guid caliContainerID, IEnumerable<ISpotSetItem> spotSets,
            ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            // Works like GetAvailableSpotSetsNotDeactivated2, but on the pool's context spot
            // colours of the printer type.
            return Collect(spotPool.GetContextSpotColors(printerTypeID), printerTypeID, caliContainerID, spotSets, IsNotDeactivated, calibratedIcon, notCalibratedIcon);
        }

        public List<ISpotSetItem> GetEnabledSpotSetsForJob(IJob job, ISpotColorPool spotPool)
        {
            // Only the job's active items, taken as the job stores them; a null job or a null item
            // list gives an empty list.
            List<ISpotSetItem> items = job != null && job.SpotSetItems != null
                ? job.SpotSetItems.Where(i => i.Active).ToList()
                : new List<ISpotSetItem>();
            PrepareSpotSetItems(items);
            return items;
        }

        /// <summary>
        /// The job's own sets that no spot colour detail provides (embedded or imported) first,
        /// then the sets available for the job's printer type and calibration set, with the
        /// job's choices.
        /// </summary>
        public List<ISpotSetItem> GetAvailableSpotSetsForJob(IJob job, ISpotColorPool spotPool, Image calibratedIcon, Image notCalibratedIcon)
        {
            if (job == null)
            {
                return new List<ISpotSetItem>();
            }

            List<ISpotSetItem> jobItems = job.SpotSetItems != null ? job.SpotSetItems.ToList() : new List<ISpotSetItem>();
            // Without a colour process both ids are empty, so details of all printer types are
            // listed and none is calibrated unless it lists the empty calibration set id.
            Guid printerTypeID = job.ColorProcess != null ? job.ColorProcess.PrinterTypeID : Guid.Empty;
            Guid caliContainerID = job.ColorProcess != null ? job.ColorProcess.CaliContainerID : Guid.Empty;
            List<ISpotSetItem> available = GetAvailableSpotSetsNotDeactivated(printerTypeID, caliContainerID, jobItems, spotPool, calibratedIcon, notCalibratedIcon);

            // Example: the job holds A, which a detail provides, and B, which none does; the
            // result is B followed by all available items, where A appears once, carrying the
            // job's choices from Collect.
            List<ISpotSetItem> result = jobItems.Where(j => !available.Any(a => a.HasMatchingIdOrName(j))).ToList();
            // Only the leftover job items need path preparation here; the available ones were
            // prepared inside Collect.
            PrepareSpotSetItems(result);
            result.AddRange(available);
            return result;
        }

        #endregion

        #region Spot colour databases and items

        public SpotColorDb CreateSpotColorDb()
        {
            var db = new SpotColorDb(this, _db3Connector);
            // Init without items; the overload below passes the given items to Init instead.
            db.Init();
            return db;
        }

        public SpotColorDb CreateSpotColorDb(IEnumerable<ISpotSetItem> items)
        {
            var db = new SpotColorDb(this, _db3Connector);
            db.Init(items);
            return db;
        }

        public List<ISpotSetItem> CreateSpotSetItemList(string spotSetXml)
        {
            // Null or empty XML yields an empty list without parsing.
            List<ISpotSetItem> items = string.IsNullOrEmpty(spotSetXml) ? new List<ISpotSetItem>() : SpotSetItem.GetSpotSets(spotSetXml);
            PrepareSpotSetItems(items);
            return items;
        }

        public void PrepareSpotSetItems(IEnumerable<ISpotSetItem> list)
        {
            PrepareSpotSetItems(list, _installPath);
        }

        /// <summary>
        /// Takes relative spot colour database paths below the given installation folder.
        /// </summary>
        public void PrepareSpotSetItems(IEnumerable<ISpotSetItem> list, string installPath)
        {
            // Nothing is done for a null list or when there is no installation folder to join.
            if (list == null || string.IsNullOrEmpty(installPath))
            {
                return;
            }

            foreach (ISpotSetItem item in list)
            {
                // Rooted and empty paths are left alone; a relative path Spots\a.db under the
                // folder D:\App becomes D:\App\Spots\a.db, which is rooted, so a second call
                // leaves it unchanged.
                if (!string.IsNullOrEmpty(item.SpotDBSource) && !Path.IsPathRooted(item.SpotDBSource))
                {
                    item.SpotDBSource = Path.Combine(installPath, item.SpotDBSource);
                }
            }
        }

        public List<ISpotSetItem> PrepareSpotSetItemList(IEnumerable<ISpotSetItem> list)
        {
            // Paths are prepared on the items SpotSetItem.Clone returns, not on the sequence
            // passed in; null gives an empty list.
            List<ISpotSetItem> items = list != null ? SpotSetItem.Clone(list).ToList() : new List<ISpotSetItem>();
            PrepareSpotSetItems(items);
            return items;
        }

        public List<KeyValuePair<ISpotSetItem, SpotColorDetail>> PrepareSpotSetItemList(IEnumerable<ISpotSetItem> list, Image calibratedIcon, Image notCalibratedIcon, ISpotColorPool spotPool)
        {
            var result = new List<KeyValuePair<ISpotSetItem, SpotColorDetail>>();
            foreach (ISpotSetItem item in PrepareSpotSetItemList(list))
            {
                if (calibratedIcon != null || notCalibratedIcon != null)
                {
                    item.InitIcons(calibratedIcon, notCalibratedIcon);
                }

                // Each item is paired with the pool's detail for its SpotSetDetailID; without a
                // pool the detail is null.
                result.Add(new KeyValuePair<ISpotSetItem, SpotColorDetail>(item, spotPool != null ? spotPool.GetDetail(item.SpotSetDetailID) : null));
            }

            return result;
        }

        public List<ISpotSetItem> GetSpotSets(SpotColorDetail detail)
        {
            var items = new List<ISpotSetItem>();
            if (detail != null)
            {
                bool calibrated;
                // Calibration is asked of the database connector for the detail's input path and
                // selected spot colour, not taken from calibration set ids as in Collect.
                _db3Connector.IsSpotSetCalibrated(detail.InputPath, detail.SelectedSpotColor, out calibrated);
                // One active item with index 0, named after the detail's parent spot colour.
                items.Add(new SpotSetItem(0, true, detail.ParentName, detail, calibrated, string.Empty));
                PrepareSpotSetItems(items);
            }

            return items;
        }

        public List<IColorDefinitionAdmin> GetColorItemsForSpotSetDetail(SpotColorDetail detail)
        {
            var colors = new List<IColorDefinitionAdmin>();
            foreach (ISpotSetItem item in GetSpotSets(detail))
            {
                // A null colour list from the connector counts as no colours.
                colors.AddRange(_db3Connector.GetAllColors(item) ?? new List<QUARORIO.CPTypes.ColorDefinition.ColorDefinition>());
            }

            return colors;
        }

        #endregion

        #region Workflow cache

        public void LoadCache(ISpotColorPool iSpotColorPool)
        {
            lock (_lock)
            {
                // The pool is replaced and every printer's workflow items are dropped under one
                // lock, so no reader sees the new pool together with old cache entries.
                _spotColorPool = iSpotColorPool;
                _cache4WF.Clear();
            }
        }

        /// <summary>
        /// The spot set items, by name, that workflows of the printer have used so far; the
        /// caller adds to it.
        /// </summary>
        public Dictionary<string, ISpotSetItem> GetCache4WF(Guid printerID)
        {
            lock (_lock)
            {
                Dictionary<string, ISpotSetItem> cache;
                // A printer's dictionary is created on first request and stays until LoadCache or
                // ResetCache4WF; the same instance is returned each time, so entries a caller adds
                // are seen by later callers.
                if (!_cache4WF.TryGetValue(printerID, out cache))
                {
                    cache = new Dictionary<string, ISpotSetItem>();
                    _cache4WF.Add(printerID, cache);
                }

                return cache;
            }
        }

        public void ResetCache4WF()
        {
            lock (_lock)
            {
                // Drops the dictionaries of all printers; dictionaries already handed out keep
                // their contents but are no longer reachable through GetCache4WF.
                _cache4WF.Clear();
            }
        }

        #endregion
    }
}
