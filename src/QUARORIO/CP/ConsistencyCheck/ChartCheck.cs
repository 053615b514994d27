/*
 * Reads an XML chart list whose path is resolved through the environment, and checks that each
 * listed chart's file and template exist. GetNumberOfItems counts "chart" elements for the
 * progress total and returns 0 if the list is missing or cannot be loaded. DoCheck walks chart
 * nodes as siblings, starting at the node XmlTool.GetXmlNode returns for "chart". It adds an
 * auto-download item for each missing file and an item for an undefined template. Each chart with
 * at least one problem counts as one inconsistency. A missing list produces a single item and ends
 * the check early. Any exception while reading produces one read-error item.
 */
using CPTools.Controller.Consistency;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// Validates availibility of charts and chart templates
    /// </summary>
    public class ChartCheck : ConsistencyCheckBase, IConsistencyCheck
    {
        #region constructors

        public ChartCheck(IConsistencyCheckEnvironment environment)
            : base(environment)
        { }

        #endregion

        #region methods

        internal override int GetNumberOfItems()
        {
            int result = 0;
            string path = string.Empty;
            //get the filename of chart xml data
            Environment.GetCompletePath(ConsistencyCheckTools.ChartDataFilename, ref path);
            // A missing list gives a progress total of zero. DoCheck reports the missing file
            // itself.
            if (!System.IO.File.Exists(path))
            {
                global::BasicTools.Logging.Logging.LogMessage("ChartCheck - GetNumberOfItems() : Chart data not found");
                return result;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                // GetElementsByTagName counts chart elements at any depth. DoCheck walks only
                // consecutive siblings, so the two counts can differ.
                result = doc.GetElementsByTagName("chart").Count;
            }
            catch
            {
                global::BasicTools.Logging.Logging.LogMessage("ChartCheck - GetNumberOfItems() : Could not read chart data");
            }
            return result;
        }

        protected override void DoCheck()
        {
            string path = string.Empty;
            //get the filename of chart xml data
            Environment.GetCompletePath(ConsistencyCheckTools.ChartDataFilename, ref path);
            if (!System.IO.File.Exists(path))
            {
                string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_ChartNoXMLFile, path);
                var details = new List<string> { string.Format(Resources.ConsistencyCheck_ChartNoXMLFile, path) };
                // No entity is behind this item, so the ID is Guid.Empty and the tag is null. The
                // unresolved list path is passed with it.
                ConsistencyInfoItem info = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, details, path);
                AddItem(info);
                Inconsistencies++;
                OnInconsistentChanged();

                // Calls OnCheckFinished(true) and returns before any chart is read.
                OnCheckFinished(true);
                return;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                System.Xml.XmlNode node = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "chart");

                // The walk ends at the first following sibling that is not named "chart", such as
                // an XML comment node.
                while (node != null && node.Name == "chart")
                {
                    int errors = 0;
                    ItemCount++;
                    string name = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(node, "name");
                    // Inactive charts skip both file-existence tests but are still reported when
                    // no template is defined.
                    bool active = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(node, "isActive", true);

                    OnProgressChangedWithItemCount();
                    //check for chart file
                    string entryPath = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(node, "filepath");
                    // path is reset before each by-ref lookup, so a value from the previous lookup
                    // cannot carry over.
                    path = string.Empty;
                    Environment.GetCompletePath(entryPath, ref path);
                    // The non-short-circuit & evaluates both sides, but the outcome is the same as
                    // &&: only active charts with a missing file are reported.
                    if (!System.IO.File.Exists(path) & active)
                    {
                        string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_ChartNotFound, name, path);
                        var details = new List<string> { string.Format(Resources.ConsistencyCheck_ChartNotFound, name, path) };
                        ConsistencyInfoItem info = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, details, path);
                        AddItem(info);
                        errors++;
                    }
                    //check for template
                    entryPath = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(node, "template");
                    path = string.Empty;
                    Environment.GetCompletePath(entryPath, ref path);
                    // An empty resolved template path means no template is defined. This is
                    // reported whether or not the chart is active.
                    if (path == string.Empty)
                    {
                        string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_ChartTemplateNotDefined, name);
                        var details = new List<string> { string.Format(Resources.ConsistencyCheck_ChartTemplateNotDefined, name) };
                        ConsistencyInfoItem info = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, details, path);
                        AddItem(info);
                        errors++;
                    }
                    else if (!System.IO.File.Exists(path) & active)
                    {
                        string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_ChartTemplateNotFound, path, name);
                        var details = new List<string> { string.Format(Resources.ConsistencyCheck_ChartTemplateNotFound, path, name) };
                        ConsistencyInfoItem info = new AutoDownloadConsistencyInfoItem(Guid.Empty, null, shortMsg, details, path);
                        AddItem(info);
                        errors++;
                    }

                    // A chart with both a missing file and a missing template gives errors 2, but
                    // Inconsistencies rises by 1.
                    if (errors > 0)
                    {
                        Inconsistencies++;
                        OnInconsistentChanged();
                    }

                    node = node.NextSibling;

                    // Termination is checked only after the current chart has been fully checked.
                    if (IsTerminated)
                        break;
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);

                // path holds whatever was last assigned: the list path or the path of the last
                // chart or template looked up.
                string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_ChartReadError, path);
                var details = new List<string> { string.Format(Resources.ConsistencyCheck_ChartReadError, path) };
                ConsistencyInfoItem info = new ErrorConsistencyInfoItem(Guid.Empty, null, shortMsg, details);
                AddItem(info);

                Inconsistencies++;
                OnInconsistentChanged();
            }
        }

        #endregion
    }
}
