/*
 * Keeps named filter templates in a dictionary keyed by template name, and mirrors them as one XML
 * file per template in a "Filters" folder under the suite's application-data directory. The
 * constructor fills the dictionary once from those files, passing each file's XML through
 * CreateFilterTemplate. Update and the remove methods change the dictionary and then write or
 * delete the matching file. Every read or change of the dictionary runs inside a lock on that
 * dictionary. A file is named from its template name plus the "filter" extension, so the name is
 * the only link between an entry and its file.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTools;
using System.Xml;
using QUARORIO.Tools.XML;
using System.IO;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.CPTypes.QuarorioResult;

using Locale = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.SystemImpl
{
    public class FilterTemplatePool : IFilterTemplatePool
    {
        /// <summary>
        /// Held only so the update and remove methods can refuse to run when it is null; no other
        /// member here reads it.
        /// </summary>
        private ICPSystem _CPSystem;

        private const string FILTER_TEMPLATE_DIRECTORY_NAME = "Filters";
        private const string FILTER_TEMPLATE_FILE_EXSTENSION = "filter";
        private const string FILTER_TEMPLATE_SEARCHPATTERN = "*.filter";

        /// <summary>
        /// Maps each template name to its template. It also serves as the lock object for every
        /// access, so it must never be replaced after construction.
        /// </summary>
        private Dictionary<string, IFilterTemplate> _list;

        public FilterTemplatePool(ICPSystem cpSystem)
        {
            _CPSystem = cpSystem;
            _list = new Dictionary<string, IFilterTemplate>();
            // Loading happens only here. Files added to the folder later are not seen until a new
            // pool is built.
            this.InitList();
        }

        #region IFilterTemplatePool Members

        /// <summary>
        /// this methods reads the filter templates in the app data directory and creates filters for them
        /// </summary>
        void InitList()
        {
            lock (_list)
            {
                // Clearing first makes the dictionary hold only what is currently on disk.
                _list.Clear();
                try
                {
                    // load all Templates in the directory
                    string dir = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), FILTER_TEMPLATE_DIRECTORY_NAME);
                    // A missing folder is not an error; the pool just starts empty.
                    if (Directory.Exists(dir))
                    {
                        string[] files = Directory.GetFiles(dir, FILTER_TEMPLATE_SEARCHPATTERN);
                        foreach (string file in files)
                        {
                            if (File.Exists(file))
                            {
                                bool success = true;

                                XmlDocument doc = new XmlDocument();
                                // A file that is not well-formed XML is skipped silently. Only
                                // errors outside this per-file parse, such as failing to list the
                                // directory, reach the outer catch and the log.
                                try
                                {
                                    doc.Load(file);
                                }
                                catch (Exception)
                                {
                                    success = false;
                                }
                                if (success)
                                {
                                    IFilterTemplate fil = null;
                                    // Files whose XML does not deserialize to a template are
                                    // skipped in the same way.
                                    if (CreateFilterTemplate(doc.InnerXml, out fil).Succeeded)
                                    {
                                        // If two files hold templates with the same name, the
                                        // later file replaces the earlier entry and loading goes on.
                                        _list[fil.Name] = fil;
                                    }
                                }
                            }
                        }

                    }

                }
                catch (Exception e)
                {
                    // An exception here stops loading, and the templates added before it stay in
                    // the dictionary.
                    global::BasicTools.Logging.Logging.LogException(e);
                }
            }


        }

        /// <summary>
        /// Deserializes a template from XML text without adding it to the pool. Null or empty text,
        /// a parse failure, or XML that deserializes to a type other than IFilterTemplate gives a
        /// deserialization error, because the failing cast throws and is caught. A null result from
        /// the serializer gives a creation error. In every error case filter is null.
        /// </summary>
        public IQuarorioResult CreateFilterTemplate(string initXML, out IFilterTemplate filter)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            filter = null;
            
            try
            {
                if (string.IsNullOrEmpty(initXML))
                {
                    return QuarorioResultFactory.GetCustomError(Locale.FilterTemplateDeserializationFailed);
                }

                filter = (IFilterTemplate)GenericXmlTypeClassSerializer.LoadXmlFromString(initXML);
                
            }
            catch (Exception)
            {
                return QuarorioResultFactory.GetCustomError(Locale.FilterTemplateDeserializationFailed);
            }

            if(null == filter)
            {
                result = QuarorioResultFactory.GetCustomError(Locale.Pools_CreationFailure);  
            }
            return result;
        }

        public IQuarorioResult UpdateFilterTemplatePool(IFilterTemplate filterTemplate)
        {
            // Templates without an ID are refused, even though both the dictionary and the file
            // are keyed by name rather than by ID.
            if ((null == filterTemplate) || (Guid.Empty == filterTemplate.ID))
            {
                return QuarorioResultFactory.GetCustomError(Locale.Pools_NoObjectToInsert);
            }

            if (null == _CPSystem)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("FilterTemplatePool: No System"));
            }
            // An existing entry with the same name is replaced, so adding and updating share one
            // path. A null Name makes ContainsKey throw.
            lock (_list)
            {
                if (this._list.ContainsKey(filterTemplate.Name))
                {
                    this._list[filterTemplate.Name] = filterTemplate;
                }
                else
                {
                    this._list.Add(filterTemplate.Name, filterTemplate);
                }
            }

            // also save it to the file system
            string templateXml = GenericXmlTypeClassSerializer.SaveXmlToString(filterTemplate);
            // The dictionary is already updated at this point. If serialization or the file write
            // fails, the error is returned but the new template stays in memory until the next
            // load.
            if (string.IsNullOrEmpty(templateXml))
            {
                return QuarorioResultFactory.GetCustomError(Locale.FilterTemplatePoolSerializationFailed);
            }
            // The template name becomes the file name, with "filter" appended as its extension. For
            // example, "Draft.v2" is saved as "Draft.v2.filter", apart from "Draft.v1.filter".
            if (!SaveFilterTemplateToFileSystem(filterTemplate.Name, templateXml))
            {
                return QuarorioResultFactory.GetCustomError(Locale.FilterTemplatePoolWriteToFileSystemFailed);
            }


            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult RemoveFilterTemplate(string filterTemplateName)
        {
            if (string.IsNullOrEmpty(filterTemplateName))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("FilterTemplatePool"));
            }

            if (null == _CPSystem)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("FilterTemplatePool: No System"));
            }

            lock (_list)
            {
                // An unknown name fails without touching the file system.
                if (!this._list.ContainsKey(filterTemplateName))
                {
                    return QuarorioResultFactory.GetCustomError(Locale.Pools_RemoveFailure);
                }

                IFilterTemplate toDelete = null;
                // Scans all values for a matching Name; if several match, the last one wins.
                foreach (IFilterTemplate fil in _list.Values)
                {
                    if (fil.Name == filterTemplateName)
                    {
                        toDelete = fil;
                    }
                }

                // If the file cannot be deleted, the entry stays in the dictionary, so memory and
                // disk stay in step. File.Delete does not throw for a missing file, so a file that
                // is already gone counts as success.
                if (null != toDelete && !RemoveFilterTemplateFromFileSystem(toDelete.Name))
                {
                    return QuarorioResultFactory.GetCustomError(Locale.FilterTemplatePoolRemoveFromFileSystemFailed);
                }

                this._list.Remove(filterTemplateName);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult RemoveAllFilterTemplates()
        {
            if (null == _CPSystem)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("FilterTemplatePool: No System"));
            }
            lock (_list)
            {
                // also delete the files
                foreach (IFilterTemplate wt in _list.Values)
                {
                    // The result of each delete is not checked, so this returns success once the
                    // system is set, even if some files remain on disk.
                    RemoveFilterTemplateFromFileSystem(wt.Name);
                }
                this._list.Clear();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IFilterTemplate GetFilterTemplate(string filterTemplateName)
        {
            IFilterTemplate ret = null;
            lock (_list)
            {
                // Returns null for an unknown name. A null name makes ContainsKey throw
                // ArgumentNullException.
                if (_list.ContainsKey(filterTemplateName))
                {
                    ret = _list[filterTemplateName];
                }
            }
            return ret;
        }

        public IFilterTemplate[] GetAllFilterTemplates()
        {
            lock (_list)
            {
                // Copies into a new array while locked, so callers can iterate over it while the
                // pool changes.
                IFilterTemplate[] outList = new IFilterTemplate[_list.Count];
                _list.Values.CopyTo(outList, 0);
                return outList;
            }
        }

        public bool IsFilterTemplateNameInUse(string filterTemplateName)
        {
            bool retVal = false;
            lock (_list)
            {
                // Compares each template's Name by ordinal, case-sensitive string equality rather
                // than by looking up the key.
                foreach (IFilterTemplate template in _list.Values)
                {
                    if (template.Name == filterTemplateName)
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        public Dictionary<string, string> GetFilterTemplateList()
        {
            Dictionary<string, string> fillTemplates = new Dictionary<string, string>();
            lock (_list)
            {
                foreach (KeyValuePair<string, IFilterTemplate> pair in _list)
                {
                    // Key and value are both names, and for entries stored by this class they
                    // start out equal.
                    fillTemplates.Add(pair.Key, pair.Value.Name);
                }
            }

            return fillTemplates;
        }

        #endregion

        private bool SaveFilterTemplateToFileSystem(string filterTemplateFileName, string templateXml)
        {
            bool retSuccess = true;
            try
            {
                // Creates the folder when it is absent so that the save below does not fail.
                if (!Directory.Exists(System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), FILTER_TEMPLATE_DIRECTORY_NAME)))
                {
                    Directory.CreateDirectory(System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), FILTER_TEMPLATE_DIRECTORY_NAME));
                }
                XmlDocument doc = new XmlDocument();
                // Parsing before writing turns malformed XML into a false result instead of a bad
                // file.
                doc.LoadXml(templateXml);
                doc.Save(System.IO.Path.Combine(System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), FILTER_TEMPLATE_DIRECTORY_NAME), filterTemplateFileName + "." + FILTER_TEMPLATE_FILE_EXSTENSION));
            }
            catch (Exception)
            {
                retSuccess = false;
            }
            return retSuccess;
        }

        private bool RemoveFilterTemplateFromFileSystem(string filterTemplateFileName)
        {
            bool retSuccess = true;
            try
            {
                // Builds the same path as the save, so a name maps to the same file both ways; for
                // example, "Report" deletes Filters/Report.filter.
                File.Delete(System.IO.Path.Combine(System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), FILTER_TEMPLATE_DIRECTORY_NAME), filterTemplateFileName + "." + FILTER_TEMPLATE_FILE_EXSTENSION));
            }
            catch (Exception)
            {
                retSuccess = false;
            }
            return retSuccess;
        }
    }
}
