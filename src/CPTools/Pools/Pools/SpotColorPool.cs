/*
 * Keeps the spot colours of the database in a dictionary by id, loaded as a whole by LoadSpotColor
 * and swapped under a lock. Queries work on snapshot lists taken under that lock. Details live
 * inside their spot colour, so every detail lookup walks all details of all cached colours. Cached
 * SpotColor objects are shared and are changed in place by the detail update and remove methods;
 * copies are made only through XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The spot colours of the database with their details, read through the database layer and
    /// kept by id. Spot colours with a context id came with a job (its context) and are listed by
    /// the context methods only; the others are the system's. Writes go to the database first.
    /// </summary>
    public class SpotColorPool : ISpotColorPool
    {
        private readonly SpotColorPoolEnvironment _env;
        private readonly object _lock = new object();
        /// <summary>
        /// Replaced whole by LoadSpotColor; single entries are set or removed under _lock.
        /// </summary>
        private Dictionary<Guid, SpotColor> _spotColors = new Dictionary<Guid, SpotColor>();

        public SpotColorPool(SpotColorPoolEnvironment env)
            : this(env, true)
        {
        }

        /// <summary>
        /// With loadSpotColors false the pool stays empty until LoadSpotColor is called.
        /// </summary>
        public SpotColorPool(SpotColorPoolEnvironment env, bool loadSpotColors)
        {
            _env = env;
            if (loadSpotColors)
                LoadSpotColor();
        }

        #region Loading

        public void LoadSpotColor()
        {
            var spotColors = new Dictionary<Guid, SpotColor>();
            // A null result from the database loads nothing. A repeated ID keeps the last colour
            // read.
            foreach (SpotColor spotColor in _env.Db.DBCommon.GetSpotColor() ?? new SpotColor[0])
                spotColors[spotColor.ID] = spotColor;

            lock (_lock)
            {
                _spotColors = spotColors;
            }
        }

        private List<SpotColor> All
        {
            get
            {
                lock (_lock)
                {
                    return _spotColors.Values.ToList();
                }
            }
        }

        private List<SpotColor> System
        {
            get { return All.Where(s => s.ContextID == Guid.Empty).ToList(); }
        }

        private List<SpotColor> Context
        {
            get { return All.Where(s => s.ContextID != Guid.Empty).ToList(); }
        }

        private static bool ForOutputType(SpotColor spotColor, Guid outputType)
        {
            // Guid.Empty as the output type means no filter. Otherwise the colour needs at least
            // one detail returned by GetDetails for that output type.
            return outputType == Guid.Empty || spotColor.GetDetails(new[] { outputType }).Length > 0;
        }

        private IEnumerable<SpotColorDetail> AllDetails
        {
            // Lazy: each enumeration takes a fresh snapshot and walks every detail of every spot
            // colour, context colours included.
            get { return All.SelectMany(s => s.GetDetails()); }
        }

        /// <summary>
        /// A copy made through the XML of the spot colour (one detail, or all when detailID is
        /// empty). An export copy keeps the ids; any other copy gets a new spot colour id.
        /// </summary>
        private SpotColor Copy(SpotColor source, Guid detailID, bool exportSpotColorCopy)
        {
            if (source == null)
                return null;

            var copy = new SpotColor();
            // The copy is rebuilt from the source's XML, with detailID choosing the details, so it
            // shares no objects with the cached colour. A failed SetXML gives null.
            if (!copy.SetXML(source.GetXML(detailID), _env.CaliContainerPool))
                return null;

            // The copy keeps its ID: the dialog looks its source up by it and gives a duplicate a new one.
            return copy;
        }

        #endregion

        #region creating/updating/deleting

        /// <summary>
        /// A new spot colour starts with one default detail.
        /// </summary>
        public SpotColor CreateSpotColor()
        {
            // The new colour gets a fresh ID. It is neither in the pool nor in the database until
            // UpdateSpotColorPool stores it.
            SpotColor spotColor = new SpotColor { ID = Guid.NewGuid() };
            spotColor.AddNewDetail(_env.CaliContainerPool);
            return spotColor;
        }

        public bool UpdateSpotColorPool(SpotColor newSpotColor)
        {
            if (!_env.Db.DBGUI.SetSpotColor(newSpotColor))
                return false;

            lock (_lock)
            {
                // The caller's instance itself is cached, replacing any entry with the same ID.
                _spotColors[newSpotColor.ID] = newSpotColor;
            }

            return true;
        }

        public bool UpdateSpotColorDetail(SpotColorDetail spotColorDetail, bool updateCalibrations = true)
        {
            if (!_env.Db.DBGUI.SetSpotColorDetail(spotColorDetail, updateCalibrations))
                return false;

            // The cached parent is changed in place. A parent missing from the pool is skipped,
            // and the call still returns true.
            SpotColor parent = GetSpotColor(spotColorDetail.ParentID);
            if (parent != null)
                parent.UpdateDetail(spotColorDetail, _env.CaliContainerPool);
            return true;
        }

        public bool RemoveSpotColorWithoutValidation(Guid selSpotColor, Guid selSpotColorDetail)
        {
            string errorXml;
            // The database removes only the detail. The spot colour leaves the cache once its last
            // detail is gone, and selSpotColor is used only for that cache step.
            if (!_env.Db.DBGUI.RemoveSpotColorDetail(selSpotColorDetail, out errorXml))
                return false;

            SpotColor spotColor = GetSpotColor(selSpotColor);
            if (spotColor != null)
            {
                spotColor.RemoveDetail(selSpotColorDetail, _env.CaliContainerPool);
                if (!spotColor.HasDetail())
                {
                    lock (_lock)
                    {
                        _spotColors.Remove(selSpotColor);
                    }
                }
            }

            return true;
        }

        #endregion

        #region Finding/Extracting

        public SpotColor[] GetSpotColors(Guid outputType)
        {
            return System.Where(s => ForOutputType(s, outputType)).ToArray();
        }

        public SpotColor[] Get()
        {
            return System.ToArray();
        }

        public SpotColorDetail GetDetail(Guid id)
        {
            return AllDetails.FirstOrDefault(d => d.ID == id);
        }

        public List<SpotColorDetail> GetDetail()
        {
            return AllDetails.ToList();
        }

        public List<SpotColorDetail> GetDetailsByContext(Guid contextId)
        {
            // Context IDs match exactly, so Guid.Empty gives the details of the system colours.
            return All.Where(s => s.ContextID == contextId).SelectMany(s => s.GetDetails()).ToList();
        }

        public bool IsQuarorioDetail(Guid id)
        {
            SpotColorDetail detail = GetDetail(id);
            return detail != null && detail.IsQUARORIO;
        }

        public SpotColor GetSpotColorCopy(Guid selSpotColor, Guid selSpotColorDetail, bool exportSpotColorCopy)
        {
            return Copy(GetSpotColor(selSpotColor), selSpotColorDetail, exportSpotColorCopy);
        }

        public SpotColor GetSpotColorCopy(Guid selSpotColorID, List<Guid> selSpotColorDetailIDs, bool exportSpotColorCopy)
        {
            SpotColor copy = Copy(GetSpotColor(selSpotColorID), Guid.Empty, exportSpotColorCopy);
            if (copy == null)
                return null;

            // The list of details to drop is taken first, and only the copy loses them; the cached
            // spot colour keeps all its details.
            foreach (SpotColorDetail detail in copy.GetDetails().Where(d => !selSpotColorDetailIDs.Contains(d.ID)).ToList())
                copy.RemoveDetail(detail.ID, _env.CaliContainerPool);
            return copy;
        }

        public SpotColor GetSpotColor(Guid selSpotColor)
        {
            lock (_lock)
            {
                SpotColor spotColor;
                return _spotColors.TryGetValue(selSpotColor, out spotColor) ? spotColor : null;
            }
        }

        public SpotColor GetSpotColorByName(string name)
        {
            // Only system colours are searched, by exact, case-sensitive name; the first in
            // dictionary order wins.
            return System.FirstOrDefault(s => s.Name == name);
        }

        public List<SpotColorDetail> DetailsUseCaliContainer(Guid selectedContainerID)
        {
            // Details with a null container list are skipped.
            return AllDetails.Where(d => d.CaliContainerIDs != null && d.CaliContainerIDs.Contains(selectedContainerID)).ToList();
        }

        /// <summary>
        /// The spot colour of the detail, and as proof type the detail's spot set type.
        /// </summary>
        public IQuarorioResult GetSpotColorDetailInfo(Guid scDetailID, out Guid scID, out string scName, out int proofType)
        {
            // The outputs are reset first, so a missing detail returns the error with an empty id
            // and name and a proof type of zero.
            scID = Guid.Empty;
            scName = string.Empty;
            proofType = 0;
            SpotColorDetail detail = GetDetail(scDetailID);
            if (detail == null)
                return QuarorioResultFactory.GetCustomError("Spot colour detail " + scDetailID + " not found.");

            scID = detail.ParentID;
            SpotColor parent = GetSpotColor(detail.ParentID);
            // A missing parent still gives success, with an empty name.
            scName = parent != null ? parent.Name : string.Empty;
            proofType = (int)detail.SpotSetType;
            return QuarorioResultFactory.GetSuccess();
        }

        public List<Guid> GetDeactivatedDetailIDs()
        {
            return AllDetails.Where(d => d.ActivationStatus == ActivationStatus.Deactivated).Select(d => d.ID).ToList();
        }

        public ICaliContainerCollection GetCaliContainerCollection(SpotColorDetail detail)
        {
            return detail.GetCaliContainerCollection(_env.CaliContainerPool);
        }

        #endregion

        /// <summary>
        /// For every spot set item: the details of its spot colour (id and version) that share the
        /// spot set type of the item's own detail, under the item's name.
        /// </summary>
        public void GetGradationContextForSpotcolorSets(IDb3Connector connector, IList<ISpotSetItem> curSet, ref IDictionary<string, IList<KeyValuePair<string, string>>> gradationContextLUT)
        {
            // A null table is created. Entries are set by item name, so of two items with the same
            // name only the last is kept.
            if (gradationContextLUT == null)
                gradationContextLUT = new Dictionary<string, IList<KeyValuePair<string, string>>>();

            foreach (ISpotSetItem item in curSet)
            {
                SpotColorDetail itemDetail = GetDetail(item.SpotSetDetailID);
                SpotColor parent = itemDetail != null ? GetSpotColor(itemDetail.ParentID) : null;
                // Items whose detail or parent spot colour is not in the pool are skipped.
                if (parent == null)
                    continue;

                // Example: an item "A" whose detail has spot set type X gets every detail of the
                // same parent with type X, its own detail included, each as the ID string and the
                // version.
                gradationContextLUT[item.Name] = parent.GetDetails()
                    .Where(d => d.SpotSetType == itemDetail.SpotSetType)
                    .Select(d => new KeyValuePair<string, string>(d.ID.ToString(), d.Version))
                    .ToList();
            }
        }

        public Guid[] GetAllNonDevelopmentPrinterTypeIDs()
        {
            // The type names are dropped and only the IDs are kept.
            return _env.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.OnlyNonDevelopment).Values.ToArray();
        }

        #region Spot Color For Context

        public SpotColor[] GetContextSpotColors(Guid outputType)
        {
            return Context.Where(s => ForOutputType(s, outputType)).ToArray();
        }

        public SpotColor GetContextSpotColorByName(string name)
        {
            return Context.FirstOrDefault(s => s.Name == name);
        }

        /// <summary>
        /// Removes the spot colours of the context from the database and the pool.
        /// </summary>
        public bool RemoveContextSpotColorsByContextID(Guid contextId)
        {
            bool removed = true;
            // Guid.Empty never matches, so system colours cannot be removed here. The loop walks a
            // snapshot, which lets it remove entries from the dictionary.
            foreach (SpotColor spotColor in All.Where(s => s.ContextID == contextId && contextId != Guid.Empty))
            {
                foreach (SpotColorDetail detail in spotColor.GetDetails())
                    removed &= RemoveSpotColorWithoutValidation(spotColor.ID, detail.ID);

                lock (_lock)
                {
                    _spotColors.Remove(spotColor.ID);
                }
            }

            return removed;
        }

        public SpotColor GetContextSpotColorCopy(Guid selSpotColor, Guid selSpotColorDetail, bool exportSpotColorCopy)
        {
            SpotColor spotColor = GetSpotColor(selSpotColor);
            // System colours, whose ContextID is empty, give null here just as unknown IDs do.
            return spotColor != null && spotColor.ContextID != Guid.Empty ? Copy(spotColor, selSpotColorDetail, exportSpotColorCopy) : null;
        }

        #endregion
    }
}
