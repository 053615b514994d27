/*
 * Reads and writes preview images and strip records in the database, and turns strip and unit data
 * into XML strings. Preview writes build a one-row Frame or Strip update keyed by ID and retry it
 * a few times before logging an error. SetStrips goes the other way from GetStrips: it stores file
 * paths in relative form and merges incoming screening and device settings into the stored Params
 * XML, while GetStrips turns stored paths back into absolute ones. GetPreviewConfiguration runs a
 * RIP preprocessing step and points a preview configuration document at the resulting file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db.Entities;
using QUARORIO.Db.Workflow;
using System.Linq;
using Trace = System.Diagnostics.Trace;

namespace QUARORIO.Db
{
    internal static class PreviewTools
    {
        /// <summary>
        /// Only null is rejected; an empty string passes this check.
        /// </summary>
        public static void ValidatePreviewConfigurationRequest(string previewConfigurationXml)
        {
            if (previewConfigurationXml == null)
                throw new ArgumentNullException("previewConfigurationXml");
        }

        /// <summary>
        /// There are three outcomes. If the transformer returns non-empty XML and success stays
        /// true, the configuration is updated and true is returned. If it returns non-empty XML but
        /// clears success, nothing is changed and false is returned. If it returns null or empty
        /// XML, an exception is thrown whatever success holds.
        /// </summary>
        public static bool GetPreviewConfiguration(
            XmlDataDocument previewConfiguration,
            string imageTreeNodeXml,
            Caching.Interfaces.IRipProperties currentRipProperties,
            string baseDirectory,
            string ripOutputFolder,
            string quarorioManualRipServiceURL)
        {
            bool success = true;
            // success starts true and is passed by ref, so the transformer alone decides whether
            // it turns false.
            var transformer = global::CPInterop.Rip.PSandPDFtoTIFFPreviewPreprocess.CreateForWorkflow(currentRipProperties, baseDirectory, quarorioManualRipServiceURL);
            var resultImageTreeNodeXml = transformer.CreateTIFFfromPDFPSwithImageTreeXmlforPreview(imageTreeNodeXml, ref success, ripOutputFolder);
            if (!string.IsNullOrEmpty(resultImageTreeNodeXml))
            {
                if (success)
                {
                    QUARORIO.CPTypes.Image.ImageTreeXmlReaderBase itxr = new QUARORIO.CPTypes.Image.ImageTreeXmlReaderBase();
                    itxr.Init(resultImageTreeNodeXml);

                    // Both nodes must already exist in previewConfiguration, as their InnerText is
                    // set without a null check.
                    XmlNode imageNode = previewConfiguration.SelectSingleNode("Preview/Images/Files/filepathname");
                    XmlNode fileTypeNode = previewConfiguration.SelectSingleNode("Preview/Images/Files/typeID");

                    // The file type ID is set to a fixed GUID together with the new file name, so
                    // both describe the produced file.
                    fileTypeNode.InnerText = "011bb6ed-4710-4b9e-90de-c635117ebd80";

                    imageNode.InnerText = itxr.Filename;
                    return true;
                }
            }
            else
            {
                Logging.Log("GetPreviewConfiguration: CreateTIFFfromPDFPSwithImageTreeXmlforPreview has failed, throwing exception to signal it through COM to HFTOOLS", ColorProofProductThread.blank);

                // The failure is raised as an exception rather than returned, so the caller cannot
                // mistake it for the plain false result below.
                throw new CreateTIFFfromPDFPSwithImageTreeXmlforPreviewFailure();
            }
            // Only reached when the transformer returned XML but reported failure through success.
            return false;
        }

        /// <summary>
        /// Only the exact pair null data and zero size clears the preview. Any other combination,
        /// including null data with a nonzero size, goes to UpdatePreview. size is used for nothing
        /// else.
        /// </summary>
        public static bool SetPreview(
            IDbModify accessor,
            Guid imageID,
            byte[] data,
            int size)
        {
            if (data == null && size == 0)
            {
                return ResetPreview(accessor, imageID);
            }
            else
            {
                return UpdatePreview(accessor, imageID, data);
            }
        }

        /// <summary>
        /// At most four updates are tried: one first attempt plus up to three retries with no delay
        /// between them. The same table object is sent each time.
        /// </summary>
        private static bool UpdatePreview(
            IDbModify accessor,
            Guid imageID,
            byte[] data)
        {
            // Update the Frame table
            GenericTrace.StaticTrace("Preview", TraceLevels.Verbose, "SetPreview " + imageID);
            QUARORIOTable tbl = new QUARORIOTable("Frame");
            tbl.AddGuidCondition("ID", imageID);
            tbl.AddBinaryColumn("Preview", data);

            // Update returns the number of affected rows, so zero means no Frame row matched the
            // ID or the write did not take effect.
            bool updateTest = (accessor.Update(tbl)) > 0;

            // Try 3 times to update the record.
            //  After this we're going to log an error and 
            //  leave - and, thankfully, the frame will just be reprocessed.
            if (!updateTest)
            {
                for (int i = 0; i < 3; i++)
                {
                    updateTest = (accessor.Update(tbl)) > 0;

                    if (updateTest)
                        break;
                }
                if (!updateTest)
                {
                    GenericTrace.StaticTrace("Preview", TraceLevels.Error, "SetPreview: Unable to update preview in DB for frame: " + imageID);
                }
            } 
            return updateTest;
        }

        /// <summary>
        /// Same retry pattern as UpdatePreview, but the Preview column is set to null instead of to
        /// image bytes.
        /// </summary>
        private static bool ResetPreview(
            IDbModify accessor,
            Guid imageID)
        {
            // Update the Frame table
            GenericTrace.StaticTrace("Preview", TraceLevels.Verbose, "ResetPreview " + imageID);

            QUARORIOTable tbl = new QUARORIOTable("Frame");
            tbl.AddGuidCondition("ID", imageID);
            tbl.AddBinaryColumn("Preview", null);

            bool updateTest = (accessor.Update(tbl)) > 0;

            // Try 3 times to update the record.
            //  After this we're going to log an error and 
            //  leave - and, thankfully, the frame will just be reprocessed.
            if (!updateTest)
            {
                for (int i = 0; i < 3; i++)
                {
                    updateTest = (accessor.Update(tbl)) > 0;

                    if (updateTest)
                        break;
                }
                if (!updateTest)
                {
                    GenericTrace.StaticTrace("Preview", TraceLevels.Error, "ResetPreview: Unable to update preview in DB for frame: " + imageID);
                }
            }
            return updateTest;
        }

        /// <summary>
        /// Same one-plus-three retry pattern as UpdatePreview, applied to the Strip table keyed by
        /// the strip ID.
        /// </summary>
        public static bool SetStripPreview(
            IDbModify accessor,
            Guid stripID,
            byte[] data)
        {
            //Update the Strip table
            QUARORIOTable tbl = new QUARORIOTable("Strip");
            tbl.AddGuidCondition("ID", stripID);
            tbl.AddBinaryColumn("Preview", data);

            bool updateTest = (accessor.Update(tbl)) > 0;

            // Try 3 times to update the record.
            //  After this we're going to log an error and 
            //  leave - and, thankfully, the frame will just be reprocessed.
            if (!updateTest)
            {
                for (int i = 0; i < 3; i++)
                {
                    updateTest = (accessor.Update(tbl)) > 0;

                    if (updateTest)
                        break;
                }
                if (!updateTest)
                {
                    GenericTrace.StaticTrace("Preview", TraceLevels.Error, "SetStripPreview: Unable to update preview in DB for frame: " + stripID);
                }
            }
            return updateTest;
        }

        /// <summary>
        /// Parses the Strips XML and walks the first Strip element and each following sibling named
        /// Strip. Each strip is updated by ID, or inserted when the update touches no row. It
        /// returns false on an XML parse error, when there is no Strip element, or when a database
        /// write fails. Strips written before a failure stay written.
        /// </summary>
        public static bool SetStrips(
            IDbModify accessor,
            QUARORIO.Util.Interfaces.IPathTranslate pathTranslator,
            string stripsXML)
        {
            // Read the Strips Xml - set the strips
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(stripsXML);
                XmlElement docElem = xmlDoc.DocumentElement;

                // Finds the first Strip child; the loop below then advances by NextSibling and
                // stops at the first sibling with another name.
                XmlNode stripNode =
                    Tools.XML.XmlTool.GetXmlNode(docElem, "Strip");
                if (stripNode == null) return false;

                // Loop until all the Strips are in the DB
                do
                {
                    // The table is created fresh for each strip so that columns from the previous
                    // strip do not carry over.
                    QUARORIOTable tbl = new QUARORIOTable("Strip");

                    //Get the ID - this must match or creation of a new strip occurs
                    Guid stripID = XmlConvert.ToGuid(
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "ID"));
                    string name =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "Name");
                    string userdefined =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "UserDefined");
                    string location =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "FilePathName");
                    string strParams =
                        Tools.XML.XmlTool.GetXmlNodeString(stripNode, "Params");
                    string stripType =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "StripType");
                    string measurementID =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "MeasurementDeviceID");
                    string locationPDF =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "FilePathNamePdf");
                    string screeningSettings =
                        Tools.XML.XmlTool.ReadXmlNode(stripNode, "Screening");

                    // A missing, empty or unparsable ContextID leaves Guid.Empty; a parse error is
                    // only traced and does not stop the strip.
                    Guid contextID = Guid.Empty;
                    var xmlContextNode = Tools.XML.XmlTool.GetXmlNode(stripNode, "ContextID");
                    if (xmlContextNode != null && !string.IsNullOrEmpty(xmlContextNode.InnerText))
                    {
                        try
                        {
                            contextID = XmlConvert.ToGuid(
                               Tools.XML.XmlTool.ReadXmlNode(stripNode, "ContextID"));
                        }
                        catch (Exception e)
                        {
                            Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(PreviewTools).ToString(), "SetStrips", e.Message));
                        }
                    }

                    string proofControlDefinition = Tools.XML.XmlTool.ReadXmlNode(stripNode, "ProofControlDefinition");

                    if (pathTranslator != null)
                    {
                        try
                        {
                            // Always translate the Strip filepathname to the relative path.
                            // IS COMPATIBLE WITH *FILESYSTEM* (aka HOTFORLDERS) OR WORKFLOW
                            string strRelative = string.Empty;
                            QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.ExplicitPath;
                            // pathType is passed by ref, starting as ExplicitPath. The value is
                            // replaced only when translation reports success; any exception keeps
                            // the original text.
                            if (pathTranslator.TranslateToRelativePath(proofControlDefinition, ref strRelative, ref pathType))
                            {
                                proofControlDefinition = strRelative;
                            }
                        }
                        catch (Exception)
                        {
                            // leave it as is
                        }
                    }

                    // When the incoming strip has no Params, the stored Params XML is loaded and
                    // merged instead: its StripType and MeasurementDeviceID children are replaced
                    // with the incoming ones, and its Descreening settings are updated per
                    // channel.
                    if (strParams.Length == 0)  // No Strip Params to handle - cool !
                    {
                        var tableIn = new QUARORIOTable("Strip");
                        tableIn.AddGuidCondition("ID", stripID);
                        tableIn.AddStringColumn("Name");
                        tableIn.AddNumericColumn("UserDefined", (Tools.XML.XmlTool.ReadXmlNodeBool(stripNode, "UserDefined", false) ? 1 : 0));
                        tableIn.AddStringColumn("Location");
                        tableIn.AddStringColumn("LocationPDF");
                        tableIn.AddNumericColumn("Params");
                        tableIn.AddStringColumn("Screening");

                        // The select reads Rows[0], so this branch expects a Strip row with this
                        // ID to exist already.
                        var dsStrips = accessor.Select(tableIn);
                        var adapter = accessor.Adaption.FieldCast.Item1;
                        // Lets load strip params all in
                        var oldStripsParams = adapter.Cast<string>(dsStrips.Tables[0].Rows[0]["Params"]);
                        var xmlOldStripParams = new XmlDocument();
                        xmlOldStripParams.LoadXml(oldStripsParams);
                        XmlElement docElemOld = xmlOldStripParams.DocumentElement;
                        XmlNodeList stripParamsOldNodes = docElemOld.ChildNodes;
                        XmlNode oldStripTypeNode = null;
                        XmlNode oldMeasurementDevIDNode = null;
                        // If a name occurs more than once among the stored children, the last
                        // occurrence is the one replaced.
                        foreach (XmlNode stripParamsOldNode in stripParamsOldNodes)
                        {
                            if (stripParamsOldNode.Name == "StripType")
                                oldStripTypeNode = stripParamsOldNode;
                            if (stripParamsOldNode.Name == "MeasurementDeviceID")
                                oldMeasurementDevIDNode = stripParamsOldNode;
                        }

                        var stripTypeNode = Tools.XML.XmlTool.GetXmlNode(stripNode, "StripType");
                        var measurementDeviceID = Tools.XML.XmlTool.GetXmlNode(stripNode, "MeasurementDeviceID");

                        // Nodes from the incoming document must be imported into the stored
                        // document before they can replace its children.
                        var newStripTypeNode = xmlOldStripParams.ImportNode(stripTypeNode, true);
                        var newMeasurementDeviceIDNode = xmlOldStripParams.ImportNode(measurementDeviceID, true);

                        docElemOld.ReplaceChild(newStripTypeNode, oldStripTypeNode);
                        docElemOld.ReplaceChild(newMeasurementDeviceIDNode, oldMeasurementDevIDNode);
                        var screeningParamNode = Tools.XML.XmlTool.GetXmlNode(stripNode, "ScreeningParameters");
                        if (screeningParamNode != null)
                        {
                            XmlNodeList strippedChannelsNodes = screeningParamNode.SelectNodes("Descreening");
                            // Each Descreening entry names one channel; its ChannelType text must
                            // parse as a ChannelType member name, otherwise Enum.Parse throws.
                            foreach (XmlNode strippedChannelNode in strippedChannelsNodes)
                            {
                                var channelName = strippedChannelNode.SelectSingleNode("ChannelName").InnerText;
                                var channelType = (ChannelType)Enum.Parse(typeof(ChannelType), strippedChannelNode.SelectSingleNode("ChannelType").InnerText);
                                ReplaceScreeningParameters(docElemOld, xmlOldStripParams, screeningParamNode, channelName, channelType);                                
                            }                            
                        }
                        // The merged stored XML becomes strParams, so the Params write below
                        // always happens for this branch.
                        strParams = xmlOldStripParams.InnerXml;
                    }

                    // Update the Strips table - with information about the strip
                    tbl.AddGuidCondition("ID", stripID);
                    // An empty Name or UserDefined is not written, so on update the stored value
                    // is kept.
                    if (name.Length > 0)
                        tbl.AddStringColumn("Name", name);

                    if (!string.IsNullOrEmpty(userdefined))
                    {
                        tbl.AddNumericColumn("UserDefined", (Tools.XML.XmlTool.ReadXmlNodeBool(stripNode, "UserDefined", false) ? 1 : 0));
                    }

                    if (!string.IsNullOrEmpty(location))
                    {
                        // Always translate the Strip filepathname to the relative path.
                        // IS COMPATIBLE WITH *FILESYSTEM* (aka HOTFORLDERS) OR WORKFLOW
                        string strRelative = string.Empty;
                        QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                        // Location is stored relative when translation succeeds; otherwise the
                        // incoming path is stored unchanged.
                        if (pathTranslator.TranslateToRelativePath(location, ref strRelative, ref pathType))
                        {
                            location = strRelative;
                        }
                    }

                    // Location is always written, even when empty, so an update can clear it.
                    tbl.AddStringColumn("Location", location);

                    if (strParams.Length != 0)
                    {
                        XmlDocument xmlDocS = new XmlDocument();
                        xmlDocS.LoadXml(strParams);

                        XmlElement docElemS = xmlDocS.DocumentElement;
                        // The preview file path inside Params is set to the same possibly relative
                        // location, keeping both in step.
                        Tools.XML.XmlTool.WriteXmlNode(docElemS, @"Preview|Images|Files|filepathname", location);

                        tbl.AddStringColumn("Params", xmlDocS.OuterXml);
                    }

                    tbl.AddStringColumn("ProofControlDefinition", proofControlDefinition);
                    tbl.AddStringColumn("ContextID", contextID);
                    tbl.AddStringColumn("LocationPDF", locationPDF);
                    tbl.AddStringColumn("Screening", screeningSettings);

                    // Update!
                    int rowsAffected = accessor.Update(tbl);

                    // See if the Strip existed in the DB already
                    if (rowsAffected < 0)
                    {  // error!
                        // A negative count signals a database error and stops the loop at this
                        // strip.
                        return false;
                    } 
                    else if (rowsAffected == 0)
                    {
                        // Insert the default parameters for the Strip
                        tbl.AddStringColumn("ID", stripID);

                        // On insert, the ID is added as a column so the new row carries the strip
                        // ID together with every column set above.
                        rowsAffected = accessor.Insert(tbl);
                        if (rowsAffected <= 0)
                        {   // error!
                            return false;
                        }
                    }

                    // Go on to the next Strip
                    stripNode = stripNode.NextSibling;
                }
                while (stripNode != null && stripNode.Name == "Strip");  // end of DO loop - end of the Strips
            }

            catch (XmlException e)
            {
                // Only XML parse errors are caught here; for example, a bad strip ID GUID or a
                // database exception propagates to the caller.
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(PreviewTools).ToString(), "SetStrips", e.Message));
                return false;
            }

            // SUCCESS!
            return true;
        }
        /// <summary>
        /// Copies the Descreening settings for one channel from the incoming ScreeningParameters
        /// into the matching Channels element of docElem. The incoming ChannelType child is removed
        /// first, so the input node is modified. If no matching channel exists, nothing is written.
        /// </summary>
        private static void ReplaceScreeningParameters(XmlElement docElem, XmlDocument xmlDocS, XmlNode screeningParametersNode, string channelName, ChannelType channelType)
        {
            XmlNode channelNode = null;
            switch (channelType)
            {
                case ChannelType.Cyan:
                case ChannelType.Magenta:
                case ChannelType.Yellow:
                case ChannelType.Black:
                    {
                        // Process channels are matched first by the channel name already stored in
                        // their Descreening element.
                        channelNode = docElem.SelectSingleNode($"Preview/Images/Channels[Descreening/ChannelName='{channelName}']");
                        if (channelNode == null)
                        {
                            // As a fallback, the channel's color is matched against the enum
                            // member name, so Cyan looks for color='Cyan'.
                            channelNode = docElem.SelectSingleNode($"Preview/Images/Channels[color='{channelType.ToString(System.Globalization.CultureInfo.InvariantCulture)}']");
                        }
                        break;
                    }
                case ChannelType.Spot:
                    {
                        // Spot channels are matched by their spot color name instead.
                        channelNode = docElem.SelectSingleNode($"Preview/Images/Channels[Spotcolor/colorName='{channelName}']");
                        break;
                    }
            }
            // For any other channel type, channelNode stays null, so oldParametersNode is null
            // too.
            var oldParametersNode = channelNode?.SelectSingleNode("Descreening");

            // The incoming Descreening element is found by ChannelName; its ChannelType child is
            // removed before copying.
            var newScreeningParametersNode = screeningParametersNode.SelectSingleNode($"Descreening[ChannelName='{channelName}']");
            var channelTypeNodeRemove = newScreeningParametersNode.SelectSingleNode("ChannelType");
            if (channelTypeNodeRemove != null) newScreeningParametersNode.RemoveChild(channelTypeNodeRemove);

            var newChannelNode = xmlDocS.ImportNode(newScreeningParametersNode, true);

            // An existing Descreening element is replaced. A channel without one gets the new
            // element appended.
            if (oldParametersNode != null)
                channelNode.ReplaceChild(newChannelNode, oldParametersNode);
            else if (channelNode != null)
                channelNode.AppendChild(newChannelNode);
        }
    }

    internal static class StripTools
    {

        /// <summary>
        /// Returns false only when the select yields no DataSet. With no rows it returns true and
        /// leaves stripsXML as it was. Otherwise it writes a Strips element with one Strip per row,
        /// turning stored relative paths into absolute ones.
        /// </summary>
        public static bool GetStrips(IDbReadonly selector, QUARORIO.Util.Interfaces.IPathTranslate pathTranslator, ref String stripsXML)
        {

            // Do select
            QUARORIOTable tbl = new QUARORIOTable("Strip");
            tbl.AddStringColumn("ID");
            tbl.AddStringColumn("Name");
            tbl.AddStringColumn("Location");
            tbl.AddStringColumn("LocationPDF");
            tbl.AddNumericColumn("Params");
            tbl.AddNumericColumn("UserDefined");
            tbl.AddStringColumn("ProofControlDefinition");
            tbl.AddStringColumn("ContextID");
            tbl.AddStringColumn("Screening");

            DataSet dataSet = selector.Select(tbl);

            // Error in the query?
            if (dataSet == null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(StripTools).ToString(), "GetStrips", "The Database is not appropriate!"));
                return false;
            }

            // Any records at all in the table?
            if (dataSet.Tables[0].Rows.Count == 0)
                return true;

            // Field values are converted through the accessor's adapter rather than by direct
            // casts, which also maps database nulls for the nullable reads below.
            var adapter = selector.Adaption.FieldCast.Item1;

            Tools.XML.XmlTextWriterString xmlWriter = new Tools.XML.XmlTextWriterString();
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("Strips");

            // Write each of the strips - with all information
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                Guid id = adapter.Cast<Guid>(dr["ID"]);

                xmlWriter.WriteStartElement("Strip");

                xmlWriter.WriteElementString("ID", id.ToString());

                string name = adapter.Cast<string>(dr["Name"]);
                if (name != null)
                    xmlWriter.WriteElementString("Name", name);

                // A null UserDefined is written as False; the value is written with bool.ToString,
                // as True or False.
                bool userDefined = adapter.Cast<bool?>(dr["UserDefined"]) ?? default(bool);
                xmlWriter.WriteElementString("UserDefined", userDefined.ToString());

                string location = adapter.Cast<string>(dr["Location"]);
                string absolutePath = string.Empty;
                QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                // If the stored location does not translate, it is retried under the file-system
                // strips folder, for example "a.tif" becomes "*FileSystem*\Strips\a.tif". If that
                // fails too, the raw value is written.
                if (!pathTranslator.TranslateToAbsolutePath(location, ref absolutePath, ref pathType))
                {
                    string fileSystemPath = System.IO.Path.Combine("*FileSystem*\\Strips\\", location);
                    if (!pathTranslator.TranslateToAbsolutePath(fileSystemPath, ref absolutePath, ref pathType))
                    {
                        absolutePath = location;
                    }
                }
                xmlWriter.WriteElementString("FilePathName", absolutePath);

                string PDF = adapter.Cast<string>(dr["LocationPDF"]);
                if (PDF != null)
                {
                    string pdfPath = string.Empty;
                    // pathType still holds whatever the location translation left in it, since the
                    // same variable is passed by ref.
                    if (!pathTranslator.TranslateToAbsolutePath(PDF, ref pdfPath, ref pathType))
                    {
                        pdfPath = PDF;
                    }
                    xmlWriter.WriteElementString("FilePathNamePdf", pdfPath);
                }
                else
                {
                    xmlWriter.WriteElementString("FilePathNamePdf", string.Empty);
                }

                string proofControlDefinition = adapter.Cast<string>(dr["ProofControlDefinition"]);
                if (proofControlDefinition != null)
                {
                    // pathType is set to ExplicitPath for the proof control definition, then to
                    // Relative for the Params path below.
                    pathType = QUARORIO.Util.Interfaces.PathType.ExplicitPath;
                    absolutePath = string.Empty;
                    if (pathTranslator.TranslateToAbsolutePath(proofControlDefinition, ref absolutePath, ref pathType))
                    {
                        proofControlDefinition = absolutePath;
                    }
                    pathType = QUARORIO.Util.Interfaces.PathType.Relative;
                }
                xmlWriter.WriteElementString("ProofControlDefinition", proofControlDefinition ?? string.Empty);

                Guid contextID = adapter.Cast<Guid?>(dr["ContextID"]) ?? Guid.Empty;
                xmlWriter.WriteElementString("ContextID", contextID.ToString());

                string screeningSettings = adapter.Cast<string>(dr["Screening"]) ?? string.Empty;
                xmlWriter.WriteElementString("Screening", screeningSettings);

                string strParams = adapter.Cast<string>(dr["Params"]);
                // Params XML is inserted raw inside the Strip element after its preview file path
                // is made absolute. A parse error is logged and only Params is left out; the Strip
                // element is still closed.
                if (strParams != null)
                {
                    try
                    {
                        XmlDocument stripXml = new XmlDocument();
                        stripXml.LoadXml(strParams);

                        XmlElement docElem = stripXml.DocumentElement;

                        XmlNode fileNode =
                            Tools.XML.XmlTool.GetXmlNode(docElem, "Preview|Images|Files");

                        string filePathName =
                            Tools.XML.XmlTool.ReadXmlNode(fileNode, "filepathname");

                        // absolutePath keeps the proof control definition value if translation
                        // fails; the fallback then sets it to the raw file path.
                        if (!pathTranslator.TranslateToAbsolutePath(filePathName, ref absolutePath, ref pathType))
                        {
                            absolutePath = filePathName;
                        }

                        Tools.XML.XmlTool.WriteXmlNode(docElem, @"Preview|Images|Files|filepathname", absolutePath);

                        xmlWriter.WriteRaw(stripXml.OuterXml);
                    }
                    catch (Exception e)
                    {
                        Logging.Log(e, ColorProofProductThread.cyan, "Reading Strip id: " + id);
                    }
                }

                xmlWriter.WriteEndElement(); // Strip
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();

            // The XML is taken only after the writer is closed, so all open elements have been
            // written.
            stripsXML = xmlWriter.GetXml();

            return true;
        }
    }

    internal static class UnitsXmlTool
    {
        /// <summary>
        /// Writes one Unit element per entry inside Units. Coefficients are written with
        /// XmlConvert, so their number format does not depend on the current culture. An empty
        /// sequence gives an empty Units element.
        /// </summary>
        public static string GetUnitsXml(IEnumerable<UnitEntry> allUnits)
        {
            Tools.XML.XmlTextWriterString xmlWriter = new Tools.XML.XmlTextWriterString();
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("Units");

            // Write each of the units - with all information
            foreach (UnitEntry unit in allUnits)
            {
                xmlWriter.WriteStartElement("Unit");

                xmlWriter.WriteElementString("ID", unit.ID.ToString());
                xmlWriter.WriteElementString("Name", unit.Name);
                xmlWriter.WriteElementString("LengthSign", unit.LengthSign.ToString());
                xmlWriter.WriteElementString("LengthCoef", XmlConvert.ToString(unit.LengthCoef));
                xmlWriter.WriteElementString("ResolutionSign", unit.ResolutionSign);
                xmlWriter.WriteElementString("ResolutionCoef", XmlConvert.ToString(unit.ResolutionCoef));
                xmlWriter.WriteElementString("RasterSign", unit.RasterSign);
                xmlWriter.WriteElementString("RasterCoef", XmlConvert.ToString(unit.RasterCoef));

                xmlWriter.WriteEndElement(); // Unit
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();

            var unitsXML = xmlWriter.GetXml();

            return unitsXML;
        }
    }
}
