/*
 * Extracts elements or their text from an XML string in one forward pass with XmlTextReader,
 * without building a document tree, and offers string replacement built on that. A path is a chain
 * of element names joined by '|' starting at the root, such as "a|b". Each path gets a ReadHelper
 * that tracks which path levels are open and records output while inside a match. The public
 * getters differ in whether they record markup or text, and whether they stop after the first
 * match or collect every one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.Tools;

namespace QUARORIO.Tools.XML
{
    public class FastXMLReader
    {
        /// <summary>
        /// When true, recorded text node values are passed through XmlUtil.ReplaceTextSpecChhars
        /// before being appended.
        /// </summary>
        private bool _readXml;
        private string _xml = string.Empty;

        public FastXMLReader(string xml)
        {
            _xml = xml;
            _readXml = false;
        }

        public FastXMLReader(string xml, bool readXml)
        {
            _xml = xml;
            _readXml = readXml;
        }

        public string GetFirstNode(string xPath)
        {
            List<string> xPaths = new List<string>();
            xPaths.Add(xPath);
            // The result holds only non-empty recordings, so an element that matched but held no
            // text yields string.Empty here, just as a missing one does.
            List<string> res = this.InternalGetNodes(xPaths, false, false);

            return (res != null && res.Count > 0) ? res[0] : string.Empty;
        }

        /// <summary>
        /// Missing or empty matches are left out of the list, so positions line up with xPaths only
        /// when every path produced output.
        /// </summary>
        public List<string> GetFirstNodes(List<string> xPaths)
        {
            return this.InternalGetNodes(xPaths, false, false);
        }

        public List<string> GetAllNodes(string xPath)
        {
            List<string> xPaths = new List<string>();
            xPaths.Add(xPath);
            return this.InternalGetNodes(xPaths, false, true);
        }

        public List<string> GetAllNodesValue(string xPath)
        {
            List<string> xPaths = new List<string>();
            xPaths.Add(xPath);
            return this.InternalGetNodes(xPaths, true, true);
        }

        public string GetFirstNodeValue(string xPath)
        {
            List<string> xPaths = new List<string>();
            xPaths.Add(xPath);
            List<string> res = this.InternalGetNodes(xPaths, true, false);

            return (res != null && res.Count > 0) ? res[0] : string.Empty;
        }

        public List<string> GetFirstNodeValues(List<string> xPaths)
        {
            return this.InternalGetNodes(xPaths, true, false);
        }

        /// <summary>
        /// Every reader node is offered to each unfinished helper. In readAllNodes mode a finished
        /// helper is followed by a new one that shares the same XPathParts list, so the outer
        /// levels stay marked open and the next sibling match can be caught. For example,
        /// GetAllNodes("a|b") on &lt;a&gt;&lt;b x="1"&gt;t&lt;/b&gt;&lt;b&gt;u&lt;/b&gt;&lt;/a&gt;
        /// returns &lt;b x="1"&gt;t&lt;/b&gt; and &lt;b&gt;u&lt;/b&gt;.
        /// </summary>
        private List<string> InternalGetNodes(List<string> xPaths, bool valueOnly, bool readAllNodes)
        {
            if (xPaths.Count == 0)
            {
                return new List<string>();
            }

            List<ReadHelper> recordHelpers = new List<ReadHelper>();

            foreach (string tmpxPath in xPaths)
            {
                recordHelpers.Add(new ReadHelper(tmpxPath));
            }

            try
            {

                using (StringReader sr = new StringReader(_xml))
                using (XmlTextReader xmlReader = new XmlTextReader(sr) { Namespaces = true, XmlResolver = null })
                {
                    while (xmlReader.Read())
                    {
                        // The bound is re-read on every step, so a helper appended here is visited
                        // in this same pass, on the end tag that finished its predecessor.
                        for (int filterIndex = 0; filterIndex < recordHelpers.Count; filterIndex++)
                        {
                            ReadHelper helper = recordHelpers[filterIndex];
                            if (!helper.IsFinished)
                            {
                                this.ProcessReadValue(ref helper, xmlReader, valueOnly);

                                if (readAllNodes && helper.IsFinished)
                                {
                                    recordHelpers.Add(new ReadHelper(helper.XPath, helper.XPathParts));
                                }
                            }
                        }

                        // Reading stops early once every helper has finished. With readAllNodes a
                        // fresh unfinished helper always exists, so the whole document is read.
                        if (this.AllHelpersFinished(recordHelpers))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors are logged, and whatever was recorded up to that point is still
                // returned.
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            List<string> res = new List<string>();
            foreach (ReadHelper helper in recordHelpers)
            {
                if (!string.IsNullOrEmpty(helper.RecordString))
                {
                    res.Add(helper.RecordString);
                }
            }

            return res;

        }

        /// <summary>
        /// A start tag marks its path level open when its name and depth match, and the end tag
        /// clears it again. Recording runs from the searched start tag to its end tag. Only Text
        /// nodes are copied, so whitespace-only, CDATA and comment nodes inside a match are
        /// dropped.
        /// </summary>
        private void ProcessReadValue(ref ReadHelper helper, XmlReader xmlReader, bool valueOnly)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    //try opened outer nodes
                    if (xmlReader.Depth < helper.XPathParts.Count)
                    {
                        if (xmlReader.Name == helper.XPathParts[xmlReader.Depth].Key)
                        {
                            helper.XPathParts[xmlReader.Depth] = new KeyValuePair<string, bool>(xmlReader.Name, true);
                        }
                    }

                    bool searched = this.IsSearchedNode(xmlReader, helper.XPathParts);
                    if (searched)
                    {
                        helper.DoRecord = true;
                    }

                    // While DoRecord is set, every nested start tag is written too, so in markup
                    // mode descendants are reproduced inside the match.
                    if (helper.DoRecord && !valueOnly)
                    {
                        this.WriteStartNode(helper, xmlReader);
                    }

                    // An empty element produces no EndElement node, so recording is switched off
                    // here, which also finishes the helper.
                    if (searched && xmlReader.IsEmptyElement)
                    {
                        helper.DoRecord = false;
                    }
                    break;
                case XmlNodeType.Text:
                    if (helper.DoRecord)
                    {
                        string xmlValue = xmlReader.Value;
                        if (_readXml)
                            xmlValue = XmlUtil.ReplaceTextSpecChhars(xmlValue);

                        helper.RecordString += xmlValue;
                    }
                    break;
                case XmlNodeType.EndElement:
                    if (helper.DoRecord && !valueOnly)
                    {
                        helper.RecordString += "</" + xmlReader.Name + ">";
                    }

                    if (this.IsSearchedNode(xmlReader, helper.XPathParts))
                    {
                        helper.DoRecord = false;
                    }

                    if (xmlReader.Depth < helper.XPathParts.Count)
                    {
                        if (xmlReader.Name == helper.XPathParts[xmlReader.Depth].Key)
                        {
                            helper.XPathParts[xmlReader.Depth] = new KeyValuePair<string, bool>(xmlReader.Name, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The recorded markup is rebuilt from reader events, so attribute quoting, spacing and
        /// entity forms may differ from the source text.
        /// </summary>
        private void WriteStartNode(ReadHelper helper, XmlReader xmlReader)
        {
            helper.RecordString += "<";
            helper.RecordString += xmlReader.Name;
            WriteArrtibutes(helper, xmlReader);

            if (xmlReader.IsEmptyElement)
            {
                helper.RecordString += "/>";
            }
            else
            {
                helper.RecordString += ">";
            }
        }

        private static void WriteArrtibutes(ReadHelper helper, XmlReader xmlReader)
        {
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    helper.RecordString += " ";
                    helper.RecordString += xmlReader.Name;
                    helper.RecordString += "=";

                    if (xmlReader.ValueType == typeof(string))
                    {
                        helper.RecordString += "\"" + XmlUtil.ReplaceTextSpecChhars(xmlReader.Value) + "\"";
                    }
                    else
                    {
                        helper.RecordString += xmlReader.Value;
                    }
                }

                // Returns the reader from the last attribute to the element, so the IsEmptyElement
                // check that follows and the next Read start from the element node.
                xmlReader.MoveToElement();
            }
        }

        /// <summary>
        /// A node is the target only when its name equals the last path part, its depth equals that
        /// part's index, and every level of the path is marked open. For "a|b", a &lt;b&gt; at
        /// depth 1 under an open &lt;a&gt; qualifies, but a &lt;b&gt; at depth 2 does not.
        /// </summary>
        private bool IsSearchedNode(XmlReader xmlReader, List<KeyValuePair<string, bool>> xPathParts)
        {
            if (xmlReader.Name != xPathParts[xPathParts.Count - 1].Key)
            {
                return false;
            }

            if (xmlReader.Depth != xPathParts.Count - 1)
            {
                return false;
            }

            foreach (KeyValuePair<string, bool> xPathPart in xPathParts)
            {
                if (!xPathPart.Value)
                {
                    return false;
                }
            }

            return true;
        }

        private bool AllHelpersFinished(List<ReadHelper> helpers)
        {
            foreach (ReadHelper helper in helpers)
            {
                if (!helper.IsFinished)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Per-path state for one match: the path levels with their open flags, whether recording is
    /// active, whether the match has finished, and the text collected so far.
    /// </summary>
    class ReadHelper
    {
        private List<KeyValuePair<string, bool>> _xPathParts;
        private string _xPath = string.Empty;
        private bool _isFinished = false;
        private bool _doRecord = false;
        private string _recordString = string.Empty;

        public ReadHelper(string xPath)
        {
            this._xPath = xPath;
            this._xPathParts = new List<KeyValuePair<string, bool>>();
            string[] xPathKeys = xPath.Split('|');
            foreach (string xPathKey in xPathKeys)
            {
                this._xPathParts.Add(new KeyValuePair<string, bool>(xPathKey, false));
            }
        }

        /// <summary>
        /// Takes the caller's list without copying, so helpers created this way share open flags
        /// with the helper they follow.
        /// </summary>
        public ReadHelper(string xPath, List<KeyValuePair<string, bool>> xPathParts)
        {
            this._xPath = xPath;
            this._xPathParts = xPathParts;
        }

        public string XPath
        {
            get
            {
                return this._xPath;
            }
        }

        public List<KeyValuePair<string, bool>> XPathParts
        {
            get
            {
                return this._xPathParts;
            }
        }

        public bool IsFinished
        {
            get
            {
                return this._isFinished;
            }
        }

        public bool DoRecord
        {
            get
            {
                return this._doRecord;
            }
            // Finished is set only on a change from true to false and is never cleared, so a
            // helper records at most one match.
            set
            {
                if (this._doRecord == true && value == false)
                {
                    this._isFinished = true;
                }

                this._doRecord = value;
            }
        }

        public string RecordString
        {
            get
            {
                return this._recordString;
            }
            set
            {
                this._recordString = value;
            }
        }
    }

    public class FastXMLReplacer
    {
        /// <summary>
        /// Replaces every occurrence of the first matching node's rebuilt markup in the string.
        /// Nothing changes when that markup does not appear verbatim in the source or the path
        /// matches nothing.
        /// </summary>
        public static void ReplaceNode(ref string xml, string xPath, string newNode)
        {
            FastXMLReader reader = new FastXMLReader(xml);
            string oldNode = reader.GetFirstNode(xPath);
            if (!string.IsNullOrEmpty(oldNode))
            {
                xml = xml.Replace(oldNode, newNode);
            }
        }

        /// <summary>
        /// Replaces every occurrence of the first match's text anywhere in the string, including
        /// inside other elements or attributes. An empty or missing value leaves the string
        /// unchanged.
        /// </summary>
        public static void ReplaceNodeValue(ref string xml, string xPath, string newNodeValue)
        {
            FastXMLReader reader = new FastXMLReader(xml);
            string oldNodeValue = reader.GetFirstNodeValue(xPath);
            if (!string.IsNullOrEmpty(oldNodeValue))
            {
                xml = xml.Replace(oldNodeValue, newNodeValue);
            }
        }
    }
}
