/*
 * Caches patterns by ID, loading them when the pool is constructed. The database returns an XML
 * list of Pattern nodes, and each node is built through CreatePattern before it goes into the
 * cache. UpdatePatternPool changes the cache first and then writes the pattern's XML to the
 * database. RemovePattern asks the database first and drops the pattern from the cache only on
 * success. All dictionary access locks on the dictionary, and the lookups return snapshots. The
 * test-pattern and filter-validation calls go to the interop layer's HFTools, and pattern
 * generators come from a factory.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Db;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.SystemImpl
{
	public class PatternPool : IPatternPool
	{
        #region fields
        private ICPSystem _CPSystem;
        private IInterop _CpInterOp;
        /// <summary>
        /// Pattern cache by ID; the same object is the lock for every access.
        /// </summary>
        private Dictionary<Guid, Pattern> _list;
        #endregion

        #region constructor
        public PatternPool(ICPSystem cpSystem, IInterop iCpInterOp)
        {
            _CPSystem = cpSystem;
            _CpInterOp = iCpInterOp;
            _list = new Dictionary<Guid, Pattern>();

            // Parse or load exceptions leave the constructor after the list has been emptied.
            InitList();
        }
        #endregion

        #region public methods

        /// <summary>
        /// initializes the Pattern list, which is stored in a Dictionary
        /// </summary>
        private void InitList()
        {
            if (_CPSystem == null)
                return;

            lock (_list)
            {
                _list.Clear();
                string patternsinXml = string.Empty;

                // If GetPatterns returns false, the pool stays empty and no error is raised.
                if (_CPSystem.SystemDB.DBCommon.GetPatterns(ref patternsinXml))
                {
                    try
                    {

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(patternsinXml);

                        // The walk starts at the node GetXmlNode returns for Pattern under the
                        // root and follows siblings; it stops at the first sibling not named
                        // Pattern, so nodes after it are not read.
                        XmlNode curPattNode = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "Pattern");

                        while (curPattNode != null && curPattNode.Name == "Pattern")
                        {
                            Pattern loadedPatt = null;

                            //extract the pattern node as xml
                            string pattXml = curPattNode.OuterXml;
                            if (string.IsNullOrEmpty(pattXml))
                            {
                                curPattNode = curPattNode.NextSibling;
                                continue;
                            }

                            // Patterns that fail CreatePattern are skipped without notice, while a
                            // duplicate ID makes Add throw, which clears the list and rethrows.
                            if (CreatePattern(pattXml, out loadedPatt).Succeeded)
                            {
                                _list.Add(loadedPatt.ID, loadedPatt);
                            }
                            curPattNode = curPattNode.NextSibling;
                        }
                    }
                    catch (Exception exception)
                    {
                        _list.Clear();
                        throw exception;
                    }
                }
            }
        }

        /// <summary>
        /// Only checks that the string parses as XML. The parsed document is discarded, and the
        /// whole input string is stored as the pattern's XML.
        /// </summary>
        public IQuarorioResult CreatePattern(String initXML, out Pattern pattern)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            pattern = null;

            try
            {
                // Both empty input and a parse failure return the deserialize-failed error, with
                // pattern left null.
                if (string.IsNullOrEmpty(initXML))
                    throw new ArgumentException("Empty PatternTemplate");

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(initXML);

                XmlNode patternNode = xmldoc.DocumentElement;

                pattern = new Pattern();
                pattern.XML = initXML;
            }
            catch (Exception)
            {
                return QuarorioResultFactory.GetCustomError(Resources.PatternTemplateDeserializeFailed);
            }

            if (pattern == null)
                result = QuarorioResultFactory.GetCustomError(Resources.Pools_CreationFailure);
            
            return result;
        }

        public IQuarorioResult UpdatePatternPool(Pattern pattern)
        {
            if (pattern == null || pattern.ID == Guid.Empty)
                return QuarorioResultFactory.GetCustomError(Resources.Pools_NoObjectToInsert);

            if (_CPSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("PatternTemplatePool: No System"));

            // The cache is changed first; the XML check and the database write that follow do not
            // undo this change if they fail.
            lock (_list)
            {
                if (_list.ContainsKey(pattern.ID))
                    _list[pattern.ID] = pattern;
                else
                    _list.Add(pattern.ID, pattern);
            }
        
            if (string.IsNullOrEmpty(pattern.XML))
                return QuarorioResultFactory.GetCustomError(Resources.PatternTemplateSerializeFailed);

            if (!_CPSystem.SystemDB.DBGUI.SetPattern(pattern.ID, pattern.XML))
                return QuarorioResultFactory.GetCustomError(Resources.PatternTemplatePoolWriteToDbFailed);

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult RemovePattern(Guid patternID)
        {
            if (patternID == Guid.Empty)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("PatternPool"));

            if (_CPSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("PatternPool: No System"));

            lock (_list)
            {
                // An ID not in the cache returns success without a database call, unlike
                // NestingTemplatePool, which reports it as a failure.
                if (_list.ContainsKey(patternID))
                {
                    string errorString = string.Empty;
                    if (!_CPSystem.SystemDB.DBGUI.RemovePattern(patternID, out errorString))
                    {
                        if (string.IsNullOrEmpty(errorString))
                            errorString = Resources.PatternPoolRemoveFromDbFailed;
                        else
                        {
                            // A non-empty error string is passed to SetXml, and the message parsed
                            // from it becomes the custom error text.
                            Error err = new Error();
                            err.SetXml(errorString);
                            errorString = err.ErrorMessage;
                        }

                        return QuarorioResultFactory.GetCustomError(errorString);
                    }

                    _list.Remove(patternID);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public Pattern GetPattern(Guid patternID)
        {
            Pattern pattern = null;

            lock (_list)
            {
                if (_list.ContainsKey(patternID))
                    pattern = _list[patternID];
            }

            return pattern;
        }

        public Pattern[] GetAllPatterns()
        {
            lock (_list)
            {
                // Snapshot array; later pool changes do not show in it.
                Pattern[] allPatterns = new Pattern[_list.Count];
                _list.Values.CopyTo(allPatterns, 0);
                return allPatterns;
            }
        }

        public List<Pattern> GetUserDefinedPatterns()
        {
            List<Pattern> patternList = new List<Pattern>();

            lock (_list)
            {
                foreach (Pattern pattern in _list.Values)
                {
                    // Only patterns flagged UserDefined are returned.
                    if (pattern.UserDefined)
                        patternList.Add(pattern);
                }
            }

            return patternList;
        }

        public bool IsPatternNameInUse(Guid patternID, string patternName)
        {
            bool inUse = false;

            lock (_list)
            {
                foreach (Pattern p in _list.Values)
                {
                    // The pattern's own ID is excluded, so keeping its current name is not a
                    // clash; an ID not in the pool checks the name against every pattern.
                    if (p.Name == patternName && p.ID != patternID)
                    {
                        inUse = true;
                        break;
                    }
                }
            }

            return inUse;
        }

        public Dictionary<Guid, string> GetPatternList()
        {
            Dictionary<Guid, string> patternList = new Dictionary<Guid, string>();

            lock (_list)
            {
                foreach (KeyValuePair<Guid, Pattern> pattern in _list)
                {
                    patternList.Add(pattern.Key, pattern.Value.Name);
                }
            }

            return patternList;
        }

        public List<TestPatternResult> GetTestPatternResults(Guid id, String iExpression, List<String> files)
        {
            // Interop errors are traced and swallowed. The caller gets whatever outprtList holds,
            // which is the new empty list unless the call assigned it before throwing.
            List<TestPatternResult> outprtList = new List<TestPatternResult>();
            try
            {
                _CpInterOp.HFTools.ProcDlgSettings(id, iExpression, files, out outprtList);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GetTestPatternResults", ex.Message));
            }

            return outprtList;
        }

        public List<TestPatternResult> GetTestPatternResults(Guid id, QUARORIO.CP.Patterns.PatternData data, List<String> files)
        {
            List<TestPatternResult> outprtList = new List<TestPatternResult>();
            try
            {
                // Same as the overload above, but passes PatternData instead of an expression
                // string.
                _CpInterOp.HFTools.ProcDlgSettings(id, data, files, out outprtList);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GetTestPatternResults", ex.Message));
            }

            return outprtList;
        }

        public bool IsPatternFilterValid(System.Guid iPatternID, string iPatternName, string iDescription, out string oPatternNotXml)
        { 
            bool isValid = false;
            try
            {
                oPatternNotXml = string.Empty;
                int pattern_count = 0;
                string pattern_xml = " ";

                _CpInterOp.HFTools.MakeNewPattern(iPatternID, iPatternName, iDescription, out pattern_xml, out pattern_count);

                // Non-empty XML must pass validation, or false is returned at once with
                // oPatternNotXml left empty.
                if (!string.IsNullOrEmpty(pattern_xml))
                {
                        isValid = Pattern.IsValidPatternXml(pattern_xml, true);
                        if (!isValid)
                            return isValid;
                }

                // Valid XML or a positive count makes the filter valid. Example: empty XML with
                // count 3 gives true, and empty XML with count 0 gives false.
                if (pattern_count > 0)
                    isValid = true;

                oPatternNotXml = pattern_xml;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "IsPatternFilterValid", ex.Message));
                // Unlike the test-result calls, errors here are traced and then rethrown.
                throw;
            }

            return isValid;
        }

        public QUARORIO.CP.Patterns.IPatternGenerator CreatePatternGenerator()
        {
            // Each call returns whatever the factory creates; the pool does not keep it.
            return global::CPTools.Pools.CPToolsPoolsFactory.CreatePatternGenerator();
        }
		#endregion
	}
}
