using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using Microsoft.Win32;

namespace QUARORIO.CP.Reports
{
    /// <summary>
    /// Builds an HTML workflow report by merging hotfolder and printer XML from the database into
    /// the workflow XML and applying the embedded XSLT.
    /// </summary>
    class WorkflowReportGenerator
    {
        private CPSystem _system;

        /// <summary>
        /// Constructor of the workflowReportGeneratorClass
        /// </summary>
        /// <param name="system">CPsystem</param>
        public WorkflowReportGenerator(CPSystem system)
        {
            _system = system;
        }

        /// <summary>
        /// Generates the report
        /// </summary>
        public void Generate()
        {
            try
            {
                DateTime dt = DateTime.Now;
                // Timestamp parts are not zero padded, so 2024-03-05 09:07:01 gives
                // "WorkflowCP05Report2024_3_5_9_7_1".
                string defFileName = string.Format("WorkflowCP05Report{0}_{1}_{2}_{3}_{4}_{5}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = defFileName;
                dlg.AddExtension = true;
                // The filter only offers *.html, so the saved file ends in .html even though
                // DefaultExt is "xml".
                dlg.DefaultExt = "xml";
                dlg.Filter = "HTML files (*.html)|*.html";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The stylesheet is loaded only after the user confirms a file, so cancelling
                    // costs nothing.
                    XmlTextReader reader = new XmlTextReader(new StringReader(Properties.Resources.CP05WF2Html));

                    XslCompiledTransform xslH = new XslCompiledTransform();
                    xslH.Load(reader);

                    // A GUID in the temp file name keeps concurrent or repeated runs from sharing
                    // one intermediate file.
                    string tempFilePath = Path.Combine(Path.GetTempPath(), "tempwfgeneratorfile_" + Guid.NewGuid().ToString() + ".xml");
                    PrepareWorkflowDataXml(tempFilePath);

                    // PrepareWorkflowDataXml writes the file only when both hotfolders and
                    // workflows load, so a missing file is reported as "no workflows".
                    if (!File.Exists(tempFilePath))
                    {
                        MessageBox.Show(Resources.Report_Workflow_NoWorkflowsToCreateReport_MessageBox, _system.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    using (Stream xmlStr = new FileStream(tempFilePath, FileMode.Open))
                    {
                        XPathDocument doc = new XPathDocument(xmlStr);
                       
                        // The writer is closed only on success; if Transform throws, it stays open
                        // until collected.
                        XmlWriter xw = XmlWriter.Create(dlg.FileName);
                        xslH.Transform(doc, xw);
                        xw.Close();
                    }

                    //Clear temp
                    try 
                    {
                        // The temp file is deleted only on the success path; an exception before
                        // this point leaves it in the temp folder.
                        if (File.Exists(tempFilePath))
                        {
                            File.Delete(tempFilePath);
                        }
                    }
                    catch
                    {
                    }

                    //Open the report in the default browser
                    System.Diagnostics.Process.Start(GetDefaultBrowserPath(), "\"" + dlg.FileName + "\"");
                }
            }
            catch (Exception exc)
            {
                // Any failure, including a missing browser association or bad GUID text in the
                // data, ends up in this one message box.
                string msgBoxText = Resources.Report_Hotfolder_Generation_FailedFormat(exc.Message);

                MessageBox.Show(msgBoxText, Resources.Error3, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// merge the hotfolder xml representation to the workflow xml representation
        /// </summary>
        /// <param name="tempFilePath">file path for the resulting xml representation</param>
        private void PrepareWorkflowDataXml(string tempFilePath)
        {
            // Both strings stay empty unless the database calls fill them.
            string hotFolderString = string.Empty;
            string workflowString = string.Empty;
            //load all hotfolders from the database
            if (_system.SystemDB.DBCommon.GetHotfolders(ref hotFolderString))
            {
                //load all workflowdefinitions from the database
                if (_system.SystemDB.DBCommon.GetWorkflows(ref workflowString))
                {
                    XmlDocument hotfolderDoc = new XmlDocument();
                    hotfolderDoc.LoadXml(hotFolderString);
                    XmlDocument workflowDoc = new XmlDocument();
                    workflowDoc.LoadXml(workflowString);

                    //create mapping structure
                    Dictionary<System.Guid, XmlNode> hfMap = FillHFEntitiyMap(hotfolderDoc, "/WorkflowElements/workflowElementXML/Hotfolder", "ID");
                    // One hotfolder may be used by several workflows, so each ID maps to a list of
                    // WorkflowDef nodes.
                    Dictionary<System.Guid, List<XmlNode>> tgHfMap = FillHFEntitiyMapTarget(workflowDoc, "/WorkflowElements/workflowElementXML/WorkflowDef", "Hotfolder");
                    // Likewise one printer may appear in many WFPrinterSettings entries.
                    Dictionary<System.Guid, List<XmlNode>> tgPrinterMap = FillHFEntitiyMapTarget(workflowDoc, "/WorkflowElements/workflowElementXML/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings", "Printer");

                    Dictionary<Guid, XmlNode> printerPool = GetAllPrinters(workflowDoc);

                    //iterate the mapping an replace the hotfolder with the hotfolder connected to the workflow
                    foreach (KeyValuePair<Guid, List<XmlNode>> kvp in tgHfMap)
                    {
                        foreach (XmlNode tgNode in kvp.Value)
                        {
                            XmlNode hfNode = null;
                            if (hfMap.TryGetValue(kvp.Key, out hfNode))
                            {
                                // The reference element holding only the ID is replaced in place
                                // by the full hotfolder content; IDs without a matching hotfolder
                                // keep the bare ID.
                                XmlElement hfContainer = (XmlElement)tgNode.SelectSingleNode("Hotfolder");
                                //overwrite the hotfolder container
                                hfContainer.InnerXml = hfNode.InnerXml;
                            }
                        }
                    }

                    foreach (var kvp in tgPrinterMap)
                    {
                        foreach (var t in kvp.Value)
                        {
                            XmlNode printerNode = null;
                            if (printerPool.TryGetValue(kvp.Key, out printerNode))
                            {
                                XmlElement printerContainer = (XmlElement)t.SelectSingleNode("Printer");
                                printerContainer.InnerXml = printerNode.InnerXml;
                            }
                        }
                    }

                    //save the document
                    workflowDoc.Save(tempFilePath);
                }
            }
        }

        /// <summary>
        /// Fills a dictionary with all printers needed in the document
        /// </summary>
        /// <param name="theWFDoc"></param>
        /// <returns></returns>
        private Dictionary<System.Guid, XmlNode> GetAllPrinters(XmlDocument theWFDoc)
        {
            // Printer ID to the database "Printers/Printer" node, queried once per distinct ID.
            Dictionary<System.Guid, XmlNode> hfMap = new Dictionary<System.Guid, XmlNode>();

            //get printer ids,
            XmlNodeList printerIdNodes = theWFDoc.SelectNodes("/WorkflowElements/workflowElementXML/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/Printer");
            foreach (XmlNode theNode in printerIdNodes)
            {
                // Throws FormatException if the element text is not a GUID, which aborts the whole
                // report.
                Guid printerId = new Guid(theNode.InnerText);

                // Check if the element is allready in the hashmap
                if (!hfMap.ContainsKey(printerId))
                {
                    //lookup printer in db
                    string result = "";
                    // The return value is ignored; if the lookup leaves result empty, LoadXml
                    // throws.
                    _system.SystemDB.DBCommon.GetPrinter(printerId, ref result);

                    //create xmlDocument and load the printer xmlDocument
                    XmlDocument printerDoc = new XmlDocument();
                    printerDoc.LoadXml(result);

                    //get the printer node
                    XmlNode theElement = printerDoc.SelectSingleNode("Printers/Printer");

                    //put it into the Map
                    hfMap.Add(printerId, theElement);
                }
            }
            return hfMap;
        }

        /// <summary>
        /// Fills a Dictionary with XML Nodes.
        /// As key for the dictionary the Guid held by the IDTag child node of each XPath2Root node will be used.
        /// </summary>
        /// <param name="theXmlDocument">The doc to extract xml from</param>
        /// <param name="xpath2Root">The xpath to get the node</param>
        /// <param name="IDTag">The Tag Name wich holds the ID</param>
        /// <returns></returns>
        private Dictionary<Guid, XmlNode> FillHFEntitiyMap(XmlDocument theXmlDocument, string xpath2Root, string IDTag)
        {
            // Maps an ID to the first node carrying it; later duplicates are ignored.
            Dictionary<Guid, XmlNode> hfMap = new Dictionary<System.Guid, XmlNode>();

            //get all Hotfolder nodes
            XmlNodeList hotfolderNodes = theXmlDocument.SelectNodes(xpath2Root);
            foreach (XmlNode theNode in hotfolderNodes)
            {
                //get the node holding the ID
                XmlNode theTag = theNode.SelectSingleNode(IDTag);
                //get hotfolderId
                Guid hotfolderId = new Guid(theTag.InnerXml);

                //Check if the element is allready in the hashmap
                if (!hfMap.ContainsKey(hotfolderId))
                {
                    //add hotfolder in the dictionary
                    hfMap.Add(hotfolderId, theNode);
                }
            }
            return hfMap;
        }

        /// <summary>
        /// Fills a Dictionary with XML nodes where every Guid can appear multiple times.
        /// </summary>
        /// <param name="theXmlDocument"></param>
        /// <param name="xpath2Root"></param>
        /// <param name="IDTag"></param>
        /// <returns></returns>
        private Dictionary<System.Guid, List<XmlNode>> FillHFEntitiyMapTarget(XmlDocument theXmlDocument, string xpath2Root, string IDTag)
        {
            // Keeps every node per ID in document order, unlike FillHFEntitiyMap which keeps only
            // the first.
            Dictionary<System.Guid, List<XmlNode>> hfMap = new Dictionary<System.Guid, List<XmlNode>>();
            XmlNodeList hfNodes = theXmlDocument.SelectNodes(xpath2Root);
            foreach (XmlNode theNode in hfNodes)
            {
                XmlNode theTag = theNode.SelectSingleNode(IDTag);
                Guid hfID = new Guid(theTag.InnerXml);


                List<XmlNode> targetList;

                if (!hfMap.TryGetValue(hfID, out targetList))
                {
                    targetList = new List<XmlNode>();
                    targetList.Add(theNode);
                    hfMap.Add(hfID, targetList);
                }
                else
                {
                    targetList.Add(theNode);
                }
            }
            return hfMap;
        }

        /// <summary>
        /// Find the path to the external browser.
        /// </summary>
        /// <returns></returns>
        private static string GetDefaultBrowserPath()
        {
            // Reads the program registered to open .html files, not the per-user URL protocol
            // choice.
            const string urlAssociationKey = @"htmlfile\shell\open\command";
            var key = Registry.ClassesRoot.OpenSubKey(urlAssociationKey, false);

            // get default browser path
            return ((string)key.GetValue(null, null)).Split('\"')[1];
        }
    }
}
