/*
 * Loads the job template files whose paths come from the system defaults and indexes each
 * JobTemplate element by its id. The parsed documents are kept so edits can be written back.
 * Getters hand out parts of a template as XML text, while every Set method edits the default job
 * template in place, under the lock, and then saves its whole file. Templates and files are
 * swapped together at the end of UpdateTemplatePool, which the constructor runs, so a template's
 * owner document always has a known path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.System;
using QUARORIO.Util.Interfaces;
using static QUARORIO.CPTypes.Image.ChannelOrder;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The job templates of the job template files named by the system defaults
    /// (DefaultJobTemplates, CalibrationJobTemplates): a root JobTemplateParams with one
    /// JobTemplate element per template, holding its ID, its parameters and its
    /// JobElementDefaults. The Set… methods change the defaults of the default job template and
    /// write its file back.
    /// </summary>
    public class JobTemplatePool : IJobTemplatePool
    {
        /// <summary>
        /// Read in this order, so when both files hold the same template id the calibration file's
        /// template wins.
        /// </summary>
        private static readonly string[] TemplateFileKeys = { "DefaultJobTemplates", "CalibrationJobTemplates" };

        private readonly ICPSystemDefaults _defaults;
        private readonly IPathTranslate _pathTranslator;
        private readonly object _lock = new object();
        /// <summary>
        /// The elements stay attached to their loaded documents; changing one and saving its owner
        /// document is how the Set methods persist.
        /// </summary>
        private Dictionary<Guid, XmlElement> _templates = new Dictionary<Guid, XmlElement>();
        /// <summary>
        /// Keyed by document instance, using XmlDocument's reference equality, so Save finds the
        /// path from a template's OwnerDocument.
        /// </summary>
        private Dictionary<XmlDocument, string> _files = new Dictionary<XmlDocument, string>();

        public JobTemplatePool(ICPDatabase db, ICPSystemDefaults defaults, IPathTranslate pathTranslator)
        {
            _defaults = defaults;
            _pathTranslator = pathTranslator;
            UpdateTemplatePool();
        }

        public void UpdateTemplatePool()
        {
            var templates = new Dictionary<Guid, XmlElement>();
            var files = new Dictionary<XmlDocument, string>();
            foreach (string key in TemplateFileKeys)
            {
                object value;
                // A missing key or a null value, and below a missing file, just skips that
                // template file.
                if (!_defaults.GetAppConfigObject(key, out value) || value == null)
                    continue;
                string path = ToAbsolutePath(value.ToString());
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    continue;

                var doc = new XmlDocument();
                // A malformed file makes Load throw, which ends the whole update and leaves the
                // previous templates in place.
                doc.Load(path);
                files[doc] = path;
                foreach (XmlElement template in doc.SelectNodes("/JobTemplateParams/JobTemplate"))
                {
                    Guid id;
                    // A template without a readable id is left out and cannot be looked up.
                    if (TryGetId(template, out id))
                        templates[id] = template;
                }
            }

            // Both dictionaries are replaced together so every template in _templates has its
            // document in _files.
            lock (_lock)
            {
                _templates = templates;
                _files = files;
            }
        }

        /// <summary>
        /// The parameters of the template as a JobTemplateParams document; empty for an unknown
        /// template.
        /// </summary>
        public string GetJobTemplateParams(Guid jobTemplateID)
        {
            XmlElement template = GetTemplate(jobTemplateID);
            if (template == null)
                return string.Empty;

            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("JobTemplateParams");
            doc.AppendChild(root);
            // Copies every child except the id and the element defaults, which
            // GetJobElementDefaults returns on its own; ImportNode makes copies, so the returned
            // text shares no nodes with the pool.
            foreach (XmlNode child in template.ChildNodes)
            {
                if (child.Name != "JobElementDefaults" && child.Name != "ID")
                    root.AppendChild(doc.ImportNode(child, true));
            }
            return doc.OuterXml;
        }

        public string GetJobElementDefaults(Guid jobTemplateID)
        {
            XmlElement template = GetTemplate(jobTemplateID);
            XmlNode defaults = template != null ? template.SelectSingleNode("JobElementDefaults") : null;
            return defaults != null ? defaults.OuterXml : string.Empty;
        }

        public bool SetJobLabelDefaults(ICPSystem cpSystem, ILabel jobDefaultLabel)
        {
            // Job labels go under JobElementDefaults/Job, and image labels (the next method)
            // directly under JobElementDefaults; a null label changes nothing and returns false.
            return SetDefault("JobElementDefaults/Job", "Label", jobDefaultLabel);
        }

        public bool SetImageLabelDefaults(ICPSystem cpSystem, ILabel imageDefaultLabel)
        {
            return SetDefault("JobElementDefaults", "Label", imageDefaultLabel);
        }

        public bool SetJobMarksDefaults(ICPSystem cpSystem, IFrame jobDefaultFrame)
        {
            return SetDefault("JobElementDefaults", "Marker", jobDefaultFrame);
        }

        public bool SetJobStripDefaults(ICPSystem cpSystem, List<IJobStrip> strips)
        {
            return SetDefaults("JobElementDefaults/Job", "JobStrip", strips);
        }

        public bool SetImageStripDefaults(ICPSystem cpSystem, List<IStrip> strips)
        {
            return SetDefaults("JobElementDefaults", "Strip", strips);
        }

        public bool SetJobPriorityAndCopies(int priority, int copies)
        {
            // Two separate saves: if the second fails, Priority is already written to the file.
            return SetValue("Priority", XmlConvert.ToString(priority)) && SetValue("Copies", XmlConvert.ToString(copies));
        }

        public bool SetJobCleanupParams(ICPSystem cpSystem, IImage img)
        {
            // A null image returns false before anything is written; an empty parent path puts
            // CleanupBackupParams directly under the template element.
            return img != null && SetValue("AutoDeleteImage", XmlConvert.ToString(img.AutoDel))
                && SetDefault(string.Empty, "CleanupBackupParams", img.ImageFileCleanupBackupParams);
        }

        public bool SetPrinterTypeRipProperties(ICPSystem cpSystem, IImage img, Guid printer)
        {
            return img != null && SetDefault("JobElementDefaults", "RipProperties", img.RipProperties);
        }

        public bool SetSharpnessDefaults(ICPSystem cpSystem, IImage img)
        {
            return img != null && SetDefault("JobElementDefaults", "Sharpening", img.SharpeningParameters);
        }

        public bool SetPaperTintSimulationDefault(bool paperTintSimulation)
        {
            return SetValue("PaperTintSimulation", XmlConvert.ToString(paperTintSimulation));
        }

        public bool SetGaplessPaperTintDefault(bool gaplessPaperTintSimulation)
        {
            return SetValue("GaplessPaperTintSimulation", XmlConvert.ToString(gaplessPaperTintSimulation));
        }

        public bool SetScreensetComboboxDefaultSelection(string defaultSelection)
        {
            return SetValue("ScreensetDefaultSelection", defaultSelection ?? string.Empty);
        }

        public string GetScreensetComboboxDefaultSelection()
        {
            XmlElement template = GetTemplate(JobTemplateIDs.DefaultJobTID);
            XmlNode node = template != null ? template.SelectSingleNode("ScreensetDefaultSelection") : null;
            return node != null ? node.InnerText : string.Empty;
        }

        public bool SetJobSpotColorPriorityDefaults(string spotSetItemsXml, Guid calibrationContainerID, Guid paperTypeID)
        {
            lock (_lock)
            {
                XmlElement template = GetTemplate(JobTemplateIDs.DefaultJobTID);
                if (template == null)
                    return false;
                XmlElement priorities = GetOrCreate(template, "SpotColorPriorities");
                // One entry per container and paper type pair, for example the two ids joined as
                // "<container id>_<paper type id>", matched against the Key attribute.
                string key = calibrationContainerID.ToString() + "_" + paperTypeID.ToString();
                XmlElement entry = null;
                foreach (XmlElement e in priorities.SelectNodes("SpotColorPriority"))
                {
                    // The loop does not stop at a match, so with duplicate keys the last one is
                    // updated.
                    if (e.GetAttribute("Key") == key)
                        entry = e;
                }
                if (entry == null)
                {
                    entry = template.OwnerDocument.CreateElement("SpotColorPriority");
                    entry.SetAttribute("Key", key);
                    priorities.AppendChild(entry);
                }
                // Replaces the entry's whole content with the given XML, and a null text empties
                // it; malformed text makes InnerXml throw.
                entry.InnerXml = spotSetItemsXml ?? string.Empty;
                return Save(template);
            }
        }

        public bool SetJobImageChannelPrintOrderDefaults(Method channelOrderingMethod)
        {
            // Stored as the enum member's name.
            return SetValue("ChannelOrderingMethod", channelOrderingMethod.ToString());
        }

        #region Private

        private XmlElement GetTemplate(Guid id)
        {
            // The lock is re-entrant, so Set methods that already hold it can call this.
            lock (_lock)
            {
                XmlElement template;
                return _templates.TryGetValue(id, out template) ? template : null;
            }
        }

        private static bool TryGetId(XmlElement template, out Guid id)
        {
            id = Guid.Empty;
            string text = template.GetAttribute("ID");
            // The id is taken from an ID attribute first, and from an ID child element only when
            // the attribute is missing or empty.
            if (string.IsNullOrEmpty(text))
            {
                XmlNode idNode = template.SelectSingleNode("ID");
                text = idNode != null ? idNode.InnerText : string.Empty;
            }
            return Guid.TryParse(text, out id);
        }

        private string ToAbsolutePath(string path)
        {
            if (_pathTranslator == null || string.IsNullOrEmpty(path))
                return path;
            string absolute = string.Empty;
            PathType pathType = PathType.Invalid;
            // On failed translation the configured text is used unchanged.
            return _pathTranslator.TranslateToAbsolutePath(path, ref absolute, ref pathType) ? absolute : path;
        }

        private static XmlElement GetOrCreate(XmlElement parent, string path)
        {
            XmlElement current = parent;
            // Walks the slash-separated path and creates each missing element, so
            // "JobElementDefaults/Job" creates JobElementDefaults and then Job under it. An
            // existing element of that name is reused, the first one found, and an empty path
            // returns the parent itself.
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XmlElement child = current.SelectSingleNode(name) as XmlElement;
                if (child == null)
                {
                    child = current.OwnerDocument.CreateElement(name);
                    current.AppendChild(child);
                }
                current = child;
            }
            return current;
        }

        private bool SetValue(string name, string value)
        {
            lock (_lock)
            {
                XmlElement template = GetTemplate(JobTemplateIDs.DefaultJobTID);
                if (template == null)
                    return false;
                // The name is an element path under the template; the element is created when
                // missing and its text replaced.
                GetOrCreate(template, name).InnerText = value;
                return Save(template);
            }
        }

        private bool SetDefault(string parentPath, string nodeName, object value)
        {
            // A null value returns false and leaves the template and file as they are.
            return value != null && SetDefaults(parentPath, nodeName, new[] { value });
        }

        /// <summary>
        /// Replaces the nodes named nodeName under parentPath of the default template by the
        /// given objects, each serialized under that name.
        /// </summary>
        private bool SetDefaults<T>(string parentPath, string nodeName, IEnumerable<T> values)
        {
            if (values == null)
                return false;
            lock (_lock)
            {
                XmlElement template = GetTemplate(JobTemplateIDs.DefaultJobTID);
                if (template == null)
                    return false;
                XmlElement parent = GetOrCreate(template, parentPath);
                // Every existing node of that name is removed first, so an empty list clears them
                // and still saves the file.
                foreach (XmlNode old in parent.SelectNodes(nodeName))
                    parent.RemoveChild(old);
                foreach (T value in values)
                {
                    // Null items are skipped instead of being serialized as empty elements.
                    if (value == null)
                        continue;
                    // The root is named nodeName, so each object becomes, for example, a Strip or
                    // Label element whatever its class is called.
                    var serializer = new XmlSerializer(value.GetType(), new XmlRootAttribute(nodeName));
                    var fragment = new XmlDocument();
                    using (XmlWriter writer = fragment.CreateNavigator().AppendChild())
                    {
                        serializer.Serialize(writer, value);
                    }
                    // The fragment belongs to its own document and must be imported before it can
                    // be appended to the template's document.
                    parent.AppendChild(parent.OwnerDocument.ImportNode(fragment.DocumentElement, true));
                }
                return Save(template);
            }
        }

        private bool Save(XmlElement template)
        {
            string path;
            // Returns false for a template whose document has no recorded path, and nothing is
            // written then.
            if (!_files.TryGetValue(template.OwnerDocument, out path))
                return false;
            // Writes the whole file, including any other templates it holds.
            template.OwnerDocument.Save(path);
            return true;
        }

        #endregion
    }
}
