/*
 * Keeps an in-memory snapshot of the database's measurement strips and answers every lookup from
 * it. MakeStripCache reads the strip XML through the database layer and turns each Strip node into
 * a StripCacheItem via ReadStrip. It also remembers each strip's Params XML by id, then swaps the
 * new list, map and raw XML in under one lock. Lookups filter a copy taken under that lock, so
 * they never see a half-built cache. Changes are written to the database first and only then
 * rebuild the cache; FixStrips writes back the raw XML of the last successful read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The measurement strips of the database (Strips/Strip XML of the database layer: ID, Name,
    /// UserDefined, FilePathName, FilePathNamePdf, ProofControlDefinition, ContextID, Screening and
    /// Params with StripType, MeasurementDeviceID, StripWidth, StripHeight, StripUnit and the
    /// preview channels), kept as StripCacheItems. Strips with a context id belong to that context
    /// only: the plain lookups leave them out, the context lookups include them.
    /// </summary>
    public class StripPool : IStripPool
    {
        /// <summary>
        /// The only data source; every cache rebuild and every write goes through it.
        /// </summary>
        private readonly IDbCommon _db;
        /// <summary>
        /// Guards the swap of _strips, _params and _lastStripXml and every read of them; outside
        /// RemoveStripIdByContextId the collections are replaced, not edited.
        /// </summary>
        private readonly object _lock = new object();
        private List<StripCacheItem> _strips = new List<StripCacheItem>();
        /// <summary>
        /// Each strip's Params element as raw OuterXml keyed by strip id, or an empty string when
        /// the strip has none; GetStripWithTheSameParams compares against these.
        /// </summary>
        private Dictionary<Guid, string> _params = new Dictionary<Guid, string>();
        /// <summary>
        /// The raw XML of the last successful GetStrips call; FixStrips writes it back unchanged.
        /// </summary>
        private string _lastStripXml = string.Empty;

        public StripPool(ICPDatabase db)
            : this(db.DBCommon)
        {
        }

        public StripPool(IDbCommon db)
        {
            _db = db;
            // The cache is filled at construction; if the database read fails the pool starts
            // empty and the false result is dropped.
            MakeStripCache();
        }

        public string LaststripXML
        {
            get { return _lastStripXml; }
        }

        #region Cache

        public bool MakeStripCache()
        {
            string xml = string.Empty;
            // On a failed read the previous cache stays in place and false is returned.
            if (!_db.GetStrips(ref xml))
                return false;

            var strips = new List<StripCacheItem>();
            var stripParams = new Dictionary<Guid, string>();
            // An empty result still counts as a valid read: it empties the cache and returns true.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                foreach (XmlNode node in doc.SelectNodes("Strips/Strip"))
                {
                    StripCacheItem item = ReadStrip(node);
                    // A Strip node without a parseable ID is skipped, so it appears in neither the
                    // list nor the params map.
                    if (item == null)
                        continue;

                    item.Xml = node.OuterXml;
                    strips.Add(item);
                    XmlNode paramsNode = node.SelectSingleNode("Params");
                    // Indexing instead of Add means a repeated ID keeps the later node's Params,
                    // while both items stay in the list.
                    stripParams[item.ID] = paramsNode != null ? paramsNode.OuterXml : string.Empty;
                }
            }

            // The list, the params map and the XML are replaced together so they always come from
            // the same read.
            lock (_lock)
            {
                _strips = strips;
                _params = stripParams;
                _lastStripXml = xml ?? string.Empty;
            }

            return true;
        }

        /// <summary>
        /// A missing child gives an empty string, which every TryParse in ReadStrip treats as a
        /// failed parse.
        /// </summary>
        private static string Read(XmlNode node, string path)
        {
            XmlNode child = node.SelectSingleNode(path);
            return child != null ? child.InnerText : string.Empty;
        }

        /// <summary>
        /// Only the ID is required. Fields that fail to parse keep defaults: Guid.Empty for device
        /// and context, which makes a strip without ContextID global. The other defaults are
        /// proofStandard, mm, 0 for width and height, and false for UserDefined. Enum names match
        /// case-insensitively, and a width of "12.5" reads as 12.5 whatever the machine's decimal
        /// separator.
        /// </summary>
        private static StripCacheItem ReadStrip(XmlNode node)
        {
            Guid id;
            if (!Guid.TryParse(Read(node, "ID"), out id))
                return null;

            Guid measDevId;
            Guid.TryParse(Read(node, "Params/MeasurementDeviceID"), out measDevId);
            Guid contextId;
            Guid.TryParse(Read(node, "ContextID"), out contextId);
            StripType type;
            if (!Enum.TryParse(Read(node, "Params/StripType"), true, out type))
                type = StripType.proofStandard;
            LengthUnit unit;
            if (!Enum.TryParse(Read(node, "Params/StripUnit"), true, out unit))
                unit = LengthUnit.mm;
            double width, height;
            double.TryParse(Read(node, "Params/StripWidth"), NumberStyles.Float, CultureInfo.InvariantCulture, out width);
            double.TryParse(Read(node, "Params/StripHeight"), NumberStyles.Float, CultureInfo.InvariantCulture, out height);
            bool userDefined;
            bool.TryParse(Read(node, "UserDefined"), out userDefined);

            string filePathName = Read(node, "FilePathName");
            // The file path doubles as the first 1-bit file only when StripDefinitions classes it
            // as a 1-bit strip channel; otherwise null is passed.
            string firstOneBitFile = StripDefinitions.Is1BitStripChannel(filePathName) ? filePathName : null;
            List<StripCacheItem.StripCacheChannel> channels = StripCacheItem.ReadStripChannels(node);
            // A strip without readable channel entries gets the default channel set instead of
            // none.
            if (channels.Count == 0)
                channels = StripCacheItem.GetDefaultStripChannels();

            return new StripCacheItem(id, measDevId, Read(node, "Name"), filePathName, Read(node, "FilePathNamePdf"),
                                      width, height, unit, type, userDefined, contextId,
                                      Read(node, "ProofControlDefinition"), Read(node, "Screening"), channels, firstOneBitFile);
        }

        /// <summary>
        /// A copy taken under the lock, so callers can filter it while MakeStripCache swaps in a
        /// new list.
        /// </summary>
        private List<StripCacheItem> All
        {
            get
            {
                lock (_lock)
                {
                    return _strips.ToList();
                }
            }
        }

        /// <summary>
        /// Global strips are those whose ContextID is Guid.Empty; the plain lookups build on this
        /// and so never return context strips.
        /// </summary>
        private List<StripCacheItem> Global
        {
            get { return All.Where(s => s.ContextID == Guid.Empty).ToList(); }
        }

        private static GUIControlingElement ToElement(StripCacheItem strip)
        {
            // The strip's whole node XML travels as the description, which GetParamsStrip can read
            // back.
            return new GUIControlingElement { id = strip.ID, name = strip.Name, description = strip.Xml };
        }

        #endregion

        #region Lookups

        public GUIControlingElement[] GetStrips()
        {
            return Global.Select(ToElement).ToArray();
        }

        public List<GUIControlingElement> GetUserDefinedStrips()
        {
            return Global.Where(s => s.UserDefined).Select(ToElement).ToList();
        }

        public GUIControlingElement[] GetProofStandardStrips(bool includeUserDefined)
        {
            // With includeUserDefined false only strips whose UserDefined is false remain; true
            // keeps both kinds.
            return Global.Where(s => s.Type == StripType.proofStandard && (includeUserDefined || !s.UserDefined)).Select(ToElement).ToArray();
        }

        public GUIControlingElement[] GetCalibartionStrips(bool includeUserDefined)
        {
            return Global.Where(s => s.Type == StripType.printerCalibration && (includeUserDefined || !s.UserDefined)).Select(ToElement).ToArray();
        }

        public StripCacheItem[] GetStripsForMeasurementDevice(Guid measDevID)
        {
            return Global.Where(s => s.MeasDevID == measDevID).ToArray();
        }

        public StripCacheItem GetStripInfo(Guid stripID)
        {
            // Searches all strips, context ones included; null for an unknown id, and with
            // repeated ids the first in document order wins.
            return All.FirstOrDefault(s => s.ID == stripID);
        }

        public List<StripCacheItem> GetStripsInfo()
        {
            // A fresh list on every call, so callers may change it without touching the cache.
            return Global;
        }

        /// <summary>
        /// The id of the strip of that name whose measurement device is an Eye-One; Guid.Empty
        /// when there is none.
        /// </summary>
        public Guid GetStripTypeIdForStripWhichSupportsEyeOneForRequiredStripName(string stripName)
        {
            // A new MeasurementDevicePool is built on every call over the same database handle.
            var devices = new MeasurementDevicePool(_db);
            return Global.Where(s => s.Name == stripName)
                         .Where(s =>
                         {
                             var device = devices.GetMeasurementDevice(s.MeasDevID);
                             // A device counts when the name of its DevType value contains the
                             // text "EyeOne"; strips whose device is not found are skipped.
                             return device != null && device.DevType.ToString().Contains("EyeOne");
                         })
                         .Select(s => s.ID).FirstOrDefault();
        }

        /// <summary>
        /// The strip whose Params are the given ones (compared as XML, whitespace aside).
        /// </summary>
        public StripCacheItem GetStripWithTheSameParams(string stripParams)
        {
            // Both sides are normalized so formatting whitespace does not matter; empty or
            // malformed input yields null and no strip.
            string wanted = NormalizeXml(stripParams);
            if (wanted == null)
                return null;

            Guid id;
            lock (_lock)
            {
                // Every stored Params string is reparsed on each call, and context strips are
                // searched too. Strips without Params hold an empty string, which normalizes to
                // null and never matches.
                id = _params.Where(p => NormalizeXml(p.Value) == wanted).Select(p => p.Key).FirstOrDefault();
            }

            // The match is resolved through GetStripInfo, so a context strip can be returned.
            return id == Guid.Empty ? null : GetStripInfo(id);
        }

        /// <summary>
        /// Loads with insignificant whitespace dropped and returns the root's OuterXml, so
        /// "&lt;Params&gt; &lt;A&gt;1&lt;/A&gt;&lt;/Params&gt;" and
        /// "&lt;Params&gt;&lt;A&gt;1&lt;/A&gt;&lt;/Params&gt;" give the same string; attribute
        /// order and text still count.
        /// </summary>
        private static string NormalizeXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            try
            {
                var doc = new XmlDocument { PreserveWhitespace = false };
                doc.LoadXml(xml);
                return doc.DocumentElement.OuterXml;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public StripCacheItem GetStripByName(string stripName, Guid measDevId)
        {
            // The name is compared case-sensitively and must match together with the device id.
            return Global.FirstOrDefault(s => s.Name == stripName && s.MeasDevID == measDevId);
        }

        public StripCacheItem GetCustomStripByName(string stripName)
        {
            return Global.FirstOrDefault(s => s.UserDefined && s.Name == stripName);
        }

        public StripCacheItem[] GetContextStripsForMeasurementDevice(Guid measDevID)
        {
            // Unlike GetStripsForMeasurementDevice, strips of every context are included.
            return All.Where(s => s.MeasDevID == measDevID).ToArray();
        }

        public StripCacheItem GetContextStripInfo(Guid stripID)
        {
            return GetStripInfo(stripID);
        }

        public bool RemoveStripIdByContextId(Guid contextID)
        {
            lock (_lock)
            {
                // Only the cached list changes here. The Guid.Empty guard keeps a call with an
                // empty id from removing all global strips.
                return _strips.RemoveAll(s => s.ContextID == contextID && contextID != Guid.Empty) > 0;
            }
        }

        public List<Guid> GetStripIdsByContextId(Guid contextId)
        {
            // Passing Guid.Empty returns the ids of all global strips.
            return All.Where(s => s.ContextID == contextId).Select(s => s.ID).ToList();
        }

        /// <summary>
        /// The parameters of the strip that the description (a strip's XML, as the elements and
        /// the export packages carry it) tells of.
        /// </summary>
        public ParamsStrip GetParamsStrip(string stripDescription)
        {
            // The description must have a Strip element as its root; malformed XML throws from
            // LoadXml, and an unreadable ID gives null.
            var doc = new XmlDocument();
            doc.LoadXml(stripDescription);
            StripCacheItem strip = ReadStrip(doc.DocumentElement);
            if (strip == null)
                return null;

            var paramsStrip = new ParamsStrip
            {
                StripWidth = strip.Width,
                StripHeight = strip.Height,
                StripLengthUnit = strip.Unit,
                TheStripType = strip.Type,
                MeasurementDeviceID = strip.MeasDevID,
                UserDefined = strip.UserDefined
            };
            // The strip's file path serves both as the import source and as the output path.
            paramsStrip.StripID = strip.ID;
            paramsStrip.ImportParams.StripName = strip.Name;
            paramsStrip.ImportParams.FilePathName = strip.FilePathName;
            paramsStrip.ImportParams.ProofControlDefinition = strip.ProofControlDefinitionFilePathName;
            paramsStrip.ImportParams.OutputFilePathName = strip.FilePathName;
            return paramsStrip;
        }

        public ParamsStrip GetEditParamsStrip(string stripDescription)
        {
            ParamsStrip paramsStrip = GetParamsStrip(stripDescription);
            if (paramsStrip != null)
                paramsStrip.IsEditMode = true;
            return paramsStrip;
        }

        #endregion

        #region Changes

        public bool SetStrips(string stripsXML)
        {
            // The cache is rebuilt only after a successful write, and the result then reports
            // whether the rebuild succeeded.
            if (!_db.SetStrips(stripsXML))
                return false;

            return MakeStripCache();
        }

        public bool DeleteStrip(Guid id, out string errMsg)
        {
            if (!_db.RemoveStrip(id, out errMsg))
                return false;

            // On success a null message from the database layer becomes an empty string.
            errMsg = errMsg ?? string.Empty;
            // The delete counts as done even if this rebuild fails, in which case the old cache
            // stays.
            MakeStripCache();
            return true;
        }

        /// <summary>
        /// Writes every strip back (the database layer stores its paths relative again) and has
        /// the hot folder tools make each strip's preview anew from its now valid files.
        /// </summary>
        public void FixStrips(IInteropHFTools hfTools)
        {
            // Nothing happens before a successful non-empty read, or when the write or its rebuild
            // fails.
            if (string.IsNullOrEmpty(_lastStripXml) || !SetStrips(_lastStripXml))
                return;

            // All now holds the freshly read strips, context ones included, each sent with its own
            // node XML.
            foreach (StripCacheItem strip in All)
                hfTools.StripPreview(strip.ID, strip.Xml);
        }

        #endregion
    }
}
