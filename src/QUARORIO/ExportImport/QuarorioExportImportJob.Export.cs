/*
 * Collects the user-defined resources a job references (job strips, spot colours, standards and
 * its calibration container) and hands each one to its own export helper for serialization, then
 * appends descriptive nodes to the resource XML document _resourceXml. Most lookups follow one
 * pattern: for an imported job that is embedded or has a non-empty ContextID, the context pool is
 * asked first, and the general pool answers whenever that leaves the result null. The spot colour
 * and standard exports fill _userDefinedSpotSets and _usedStandards, which
 * AddUserDefinedSpotColorsXmlNodes and AddUsedStandardsXmlNodes turn into XML, so those exports
 * must run first for the nodes to list anything. Several node writers convert a fixed set of
 * exception types into QuarorioExportImportException and rethrow every other exception unchanged.
 */
#region "Using Directives"

using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Globalization;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Shared;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;

#endregion "using"

namespace QUARORIO.ExportImport
{
    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob
    {
        #region "Methods"

        #region "Export"

        /// <summary>
        /// Walks exactly two levels of the job tree: each top-level child that implements IChilds,
        /// then that child's direct children. Only IJobStrip elements found at the second level are
        /// examined, and deeper nesting is not searched. A strip is exported only when a cache
        /// entry is found for its StripTypeID and that entry is flagged UserDefined.
        /// </summary>
        private void ExportUserDefinedJobStrips()
        {
            // HasJobStrip gates the whole walk, so when it returns false nothing is exported,
            // whatever the tree holds.
            if (_importExportJob.HasJobStrip() == true)
            {
                foreach (IJobElement jobElement in _importExportJob.ReadOnlyChildsList)
                {
                    IChilds framedJobEmlementChilds = jobElement as IChilds;
                    if (framedJobEmlementChilds != null)
                    {
                        foreach (IJobElement childJobElement in framedJobEmlementChilds.ReadOnlyChildsList)
                        {
                            IJobStrip jobStrip = childJobElement as IJobStrip;
                            if (jobStrip != null)
                            {
                                Guid id = jobStrip.StripTypeID;
                                QUARORIO.CPTypes.Types.StripCacheItem stripInfo = null;

                                // The context pool is consulted only for an imported job that is
                                // embedded or carries a non-empty ContextID. In every other case
                                // stripInfo stays null here and the general pool below supplies
                                // it.
                                if (_importExportJob.IsImported)
                                {
                                    if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                                    {
                                        stripInfo = ExportImportSystem.WorkflowPools.StripPool.GetContextStripInfo(id);
                                    }
                                }

                                if (stripInfo == null)
                                {
                                    stripInfo = ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(id);
                                }

                                // A strip that neither pool knows, or one that is not UserDefined,
                                // is skipped without any record.
                                if (stripInfo != null && stripInfo.UserDefined)
                                {
                                    // Each qualifying strip gets a new helper instance.
                                    // ExportImport_ReferenceChanged is attached only around
                                    // SerializeObject and detached right after it, so the helper
                                    // keeps no subscription to this job once the call returns.
                                    QuarorioExportImportStrip quarorioExportImportStrip = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                    quarorioExportImportStrip.JobChanged += ExportImport_ReferenceChanged;
                                    quarorioExportImportStrip.StripCache = stripInfo;
                                    quarorioExportImportStrip.SerializeObject(false);
                                    quarorioExportImportStrip.JobChanged -= ExportImport_ReferenceChanged;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one UsedStandards element holding a StandardDetailID child for each entry of
        /// _usedStandards. The key, which is the image's standard detail ID, becomes the text, and
        /// the value, which is the ID of the restricted copy, becomes the StandardID attribute. For
        /// example, key A and value B give &lt;StandardDetailID
        /// StandardID="B"&gt;A&lt;/StandardDetailID&gt;. An empty dictionary still appends an empty
        /// UsedStandards element.
        /// </summary>
        private void AddUsedStandardsXmlNodes()
        {
            XmlNode mainNode = _resourceXml.CreateNode(XmlNodeType.Element , "UsedStandards", "");

            foreach (Guid standardDetail in _usedStandards.Keys) 
            {
                XmlNode standardDetailIDNode = _resourceXml.CreateNode(XmlNodeType.Element, "StandardDetailID", "");
                standardDetailIDNode.InnerText = standardDetail.ToString();

                XmlAttribute standardID = _resourceXml.CreateAttribute("StandardID");
                standardID.InnerText = _usedStandards[standardDetail].ToString();
                standardDetailIDNode.Attributes.Append(standardID);

                mainNode.AppendChild(standardDetailIDNode);
            }

            // The node is appended to DocumentElement, so _resourceXml must already have a root
            // element. The new node lands after any children already there.
            _resourceXml.DocumentElement.AppendChild(mainNode); 
        }

        /// <summary>
        /// Follows the same shape as the standards node. Each entry of _userDefinedSpotSets becomes
        /// a SpotColorName element: the item name is the text and the ID of the exported spot
        /// colour copy is the SpotColorId attribute. An empty dictionary yields an empty
        /// UserDefinedSpotSets element.
        /// </summary>
        private void AddUserDefinedSpotColorsXmlNodes()
        {
            XmlNode mainNode = _resourceXml.CreateNode(XmlNodeType.Element, "UserDefinedSpotSets", "");

            foreach (string definedSpotColorName in _userDefinedSpotSets.Keys)
            {
                XmlNode spotSetsNameNode = _resourceXml.CreateNode(XmlNodeType.Element, "SpotColorName", "");
                spotSetsNameNode.InnerText = definedSpotColorName;

                XmlAttribute spotClorNodeID = _resourceXml.CreateAttribute("SpotColorId");
                spotClorNodeID.InnerText = _userDefinedSpotSets[definedSpotColorName].ToString();
                spotSetsNameNode.Attributes.Append(spotClorNodeID);

                mainNode.AppendChild(spotSetsNameNode);
            }

            _resourceXml.DocumentElement.AppendChild(mainNode); 
        }

        /// <summary>
        /// This method extracts the spot colors used in a job, create the xml file and add it to the archive
        /// </summary>
        private void ExportUserDefinedSpotColorsReferences()
        {
            // The job's spot set items are handed to PrepareSpotSetItems before the loop reads
            // them, so the loop sees them in whatever state that call leaves them.
            ExportImportSystem.SpotSetTool.PrepareSpotSetItems(_importExportJob.SpotSetItems);
            foreach (ISpotSetItem spotSetItem in _importExportJob.SpotSetItems)
            {               
                // Spot colours are resolved by item name. The context pool is tried under the same
                // imported, embedded or ContextID condition used for strips, and the general pool
                // is the fallback.
                SpotColor spotColor = null;

                if (_importExportJob.IsImported)
                {
                    if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                    {
                        spotColor = ExportImportSystem.WorkflowPools.SpotColorPool.GetContextSpotColorByName(spotSetItem.Name);
                    }
                }

                if (spotColor == null)
                {
                    spotColor = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColorByName(spotSetItem.Name);
                }

                // Inactive items and names that neither pool resolves are skipped and never
                // recorded in _userDefinedSpotSets.
                if (spotColor != null && spotSetItem.Active == true)
                {                    
                    // Details are requested for the job's printer type, with Guid.Empty as the
                    // second argument. A null result leaves spotColorCopy null, so nothing is
                    // exported for this item.
                    SpotColorDetail[] spotColorDetails = spotColor.GetDetails(_importExportJob.ColorProcess.PrinterTypeID, Guid.Empty);
                    SpotColor spotColorCopy = null;
                    if (spotColorDetails != null)
                    {
                        foreach (SpotColorDetail spotColorDetail in spotColorDetails)
                        {
                            // Only the non-QUARORIO detail whose selected spot colour matches the
                            // item's internal set name gives a restricted copy. If several details
                            // match, the copy from the last one wins.
                            if (spotColorDetail.SelectedSpotColor == spotSetItem.InternalSetName && !spotColorDetail.IsQUARORIO)
                            {
                                if (_importExportJob.IsImported)
                                {
                                    if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                                    {
                                        spotColorCopy = ExportImportSystem.WorkflowPools.SpotColorPool.GetContextSpotColorCopy(spotColor.ID, spotColorDetail.ID, true);
                                    }
                                }

                                if (spotColorCopy == null)
                                {
                                    spotColorCopy = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColorCopy(spotColor.ID, spotColorDetail.ID, true);
                                }
                            }
                        }
                    }

                    // A copy is exported only when it exists and has at least one detail.
                    // Otherwise nothing is written and the name is not recorded.
                    if (spotColorCopy != null && spotColorCopy.GetDetails() != null && spotColorCopy.GetDetails().Length > 0)
                    {
                        QuarorioExportImportSpot quarorioExportImportSpot = new QuarorioExportImportSpot(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        quarorioExportImportSpot.JobChanged += ExportImport_ReferenceChanged;
						quarorioExportImportSpot.SpotColors.Add(spotColorCopy);
                        quarorioExportImportSpot.SerializeObject(false);
                        quarorioExportImportSpot.JobChanged -= ExportImport_ReferenceChanged;

                        // The ContainsKey check keeps the first copy ID recorded for a name. A
                        // later item with the same name still serializes its own copy but does not
                        // replace the ID recorded earlier.
                        if (!_userDefinedSpotSets.ContainsKey(spotSetItem.Name))
                        {
                            _userDefinedSpotSets.Add(spotSetItem.Name, spotColorCopy.ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method extracts the standards used in a job, create the xml file and add it to the archive
        /// </summary>
        private void ExportUserDefinedStandardsReferences()
        {         
            // Starts the recursion at each top-level child. Unlike the strip export,
            // ExportUserDefinedStandardReference descends through every IChilds level, so images
            // at any depth are covered.
            foreach (IJobElement jobElement in _importExportJob.ReadOnlyChildsList)
            {
                ExportUserDefinedStandardReference(jobElement);
            }          
        }

        /// <summary>
        /// For one element: if it is an image with a non-empty standard detail ID, the method
        /// resolves the standard that owns that detail, searches its activated details for the
        /// job's printer type, exports a restricted copy, and records the mapping from detail ID to
        /// copy ID. It then recurses into the element's children whether or not the element was an
        /// image.
        /// </summary>
        private void ExportUserDefinedStandardReference(IJobElement jobElement)
        {
            // Check image standard reference
            IImage imageChilds = jobElement as IImage;
            if (imageChilds != null)
            {
                if (imageChilds.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    // standardID is filled by the out parameter of whichever lookup succeeds. If
                    // the context pool yields an ID but no standard, the general lookup below
                    // overwrites standardID, so the copy calls further down always use the ID that
                    // belongs to usedStandard.
                    Guid standardID = Guid.Empty;
                    Standard usedStandard = null;

                    if (_importExportJob.IsImported)
                    {
                        if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                        {
                            ExportImportSystem.WorkflowPools.StdPool.GetContextStandardIDForStdDetail(imageChilds.ColorProcess.StandardDetailID, out standardID);
                            usedStandard = ExportImportSystem.WorkflowPools.StdPool.GetContextStandard(standardID);
                        }
                    }

                    if (usedStandard == null)
                    {
                        ExportImportSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(imageChilds.ColorProcess.StandardDetailID, out standardID);
                        usedStandard = ExportImportSystem.WorkflowPools.StdPool.GetStandard(standardID);
                    }

                    // restrictedStd stays null unless a matching detail is found. If several
                    // activated details match, the copy made from the last one wins.
                    Standard restrictedStd = null;
                    // If neither pool finds the standard, usedStandard is null here and the image's
                    // standard is skipped.
                    if (usedStandard != null)
                    foreach (StandardDetail standardDetail in usedStandard.GetActivatedDetails(_importExportJob.ColorProcess.PrinterTypeID, Guid.Empty))
                    {
                        // Only a non-QUARORIO activated detail whose ID equals the image's detail
                        // is copied, so QUARORIO standards are never archived.
                        if (imageChilds.ColorProcess.StandardDetailID == standardDetail.ID && !standardDetail.IsQUARORIO)
                        {
                            if (_importExportJob.IsImported)
                            {
                                if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                                {
                                    restrictedStd = ExportImportSystem.WorkflowPools.StdPool.GetContextRestrictedStandardCopy(standardID, standardDetail.ID, true);
                                }
                            }

                            if (restrictedStd == null)
                            {
                                restrictedStd = ExportImportSystem.WorkflowPools.StdPool.GetRestrictedStandardCopy(standardID, standardDetail.ID, true);
                            }
                        }
                    }

                    // As with spot colours, a copy is archived only when it has at least one
                    // detail.
                    if (restrictedStd != null && restrictedStd.GetDetails() != null && restrictedStd.GetDetails().Length > 0)
                    {
                        QuarorioExportImportStandard quarorioExportImportStandard = new QuarorioExportImportStandard(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        quarorioExportImportStandard.JobChanged += ExportImport_ReferenceChanged;
                        quarorioExportImportStandard.Standards.Add(restrictedStd);
                        quarorioExportImportStandard.SerializeObject(false);
                        quarorioExportImportStandard.JobChanged -= ExportImport_ReferenceChanged;

                        // The dictionary is keyed by the image's detail ID, so images that share a
                        // detail are recorded once and the first copy ID is kept. Each such image
                        // still serializes a copy of its own.
                        if (!_usedStandards.ContainsKey(imageChilds.ColorProcess.StandardDetailID))
                        {
                            _usedStandards.Add(imageChilds.ColorProcess.StandardDetailID, restrictedStd.ID);
                        }
                    }
                }
            }

            // Check child standard reference
            IChilds jobElementChilds = jobElement as IChilds;
            // An element that is both IImage and IChilds is handled twice: first as an image, then
            // as a container whose children are visited.
            if (jobElementChilds != null)
            {
                foreach (IJobElement child in jobElementChilds.ReadOnlyChildsList)
                {
                    ExportUserDefinedStandardReference(child);
                }
            }
        }

        /// <summary>
        /// Export used calibration file 
        /// </summary>
        private void ExportUserDefinedCalibrationReferences()
        {
            // Only the calibration container of the job's own ColorProcess is considered. An empty
            // ID exports nothing.
            if (_importExportJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                CaliContainer caliContainer = ExportImportSystem.WorkflowPools.CaliContainers.Get(_importExportJob.ColorProcess.CaliContainerID);
                // QUARORIO calibration containers are skipped, and so is a container whose ID is
                // already in the archive, which prevents a duplicate entry.
                if (caliContainer != null && caliContainer.IsQUARORIOCaliContainer == false && ExportImportContainer.ContainsItemWithID(caliContainer.ID) == false)
                {
                    QuarorioExportImportCaliSets quarorioExportExportCalSet = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    quarorioExportExportCalSet.JobChanged += ExportImport_ReferenceChanged;
                    quarorioExportExportCalSet.CaliContainer = caliContainer;
                    quarorioExportExportCalSet.SerializeObject(false);
                    quarorioExportExportCalSet.JobChanged -= ExportImport_ReferenceChanged;
                }
            }
        }

        /// <summary>
        /// Add the option (disable modification after Job import) to the resource XML
        /// </summary>
        private void AddDisableModificationsNode()
        {
            // SelectSingleNode("Job") evaluated on the document finds the root element only when
            // that root is named Job. Any other root raises an InvalidDocument error.
            XmlNode mainNode = _resourceXml.SelectSingleNode("Job");
            if (mainNode != null)
            {
                XmlElement nodeElement = _resourceXml.CreateElement("DisableModificationAfterJobImport");
                // With the invariant culture, Boolean.ToString writes "True" or "False".
                nodeElement.InnerText = _disableModificationAfterJobImport.ToString(CultureInfo.InvariantCulture);
                mainNode.AppendChild(nodeElement);
            }
            else
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.InvalidDocument, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportForDisableModifications);
            }
        }

        /// <summary>
        /// Always appends a CalibrationName element under Job. The text is filled only for a
        /// non-custom colour process whose container is found, so the element is empty in every
        /// other case. For example, printer "P1", paper "Gloss" and calibration "Cal A" give "P1 -
        /// Gloss - Cal A".
        /// </summary>
        private void AddUsedCalibrationName()
        {
            XmlNode mainNode = _resourceXml.SelectSingleNode("Job");
            if (mainNode != null)
            {
                XmlElement nodeElement = _resourceXml.CreateElement("CalibrationName");
                if (!_importExportJob.ColorProcess.IsCustom)
                {
                    CaliContainer caliContainer = ExportImportSystem.WorkflowPools.CaliContainers.Get(_importExportJob.ColorProcess.CaliContainerID);
                    if (caliContainer != null)
                    {
                        PrinterBase printerBase = ExportImportSystem.WorkflowPools.PrinterPool.GetPrinter(_importExportJob.Printer);
                        QUARORIO.CPTypes.PaperSettings.PaperTypeClass paperType = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_importExportJob.ColorProcess.PaperTypeID);
                        string printerTypeName = printerBase.PrinterName;
                        // The new paper name is used only when the printer's media has
                        // NewPaperNameInUse set and the paper type's NewPaperName is non-empty. In
                        // every other case OrgPaperName is used.
                        string printerPaperType = printerBase.Media.NewPaperNameInUse && !String.IsNullOrEmpty(paperType.NewPaperName) ? paperType.NewPaperName : paperType.OrgPaperName;

                        string calName = caliContainer.Name;
                        nodeElement.InnerText = string.Concat(printerTypeName," - ", printerPaperType, " - ", calName);
                    }
                }

                mainNode.AppendChild(nodeElement);
            }
            else
            {
                // A missing Job root here raises a different error code from the one raised in
                // AddDisableModificationsNode.
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportForUsedCalibrationNameNode, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportForUsedCalibrationName);
            }
        }

        /// <summary>
        /// Loads the list of output types from the database as XML. It then finds the OutputType
        /// whose ID child equals the text of the job's ColorProcessCalibration/PrinterTypeID and
        /// appends a copy of it at the root of _resourceXml. When the database call returns false,
        /// or either node is missing, nothing is added. Malformed XML becomes a CouldNotReadDb
        /// error that carries the parser's message.
        /// </summary>
        private void AddColorProcessCalibrationPrinterType()
        {
            XmlDocument xmlDocumentTemp = new XmlDocument();
            string xmlDocumentString;           

            bool result = ExportImportSystem.SystemDB.DBGUI.GetOutputTypes(out xmlDocumentString);
            if (result == true)
            {
                try
                {
                    xmlDocumentTemp.LoadXml(xmlDocumentString);
                }
                catch (XmlException ex)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.CouldNotReadDb, 
                        string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_CouldNotReadDbForOutputTypes, ex.Message));
                }

                XmlNode nodeResourceId = _resourceXml.SelectSingleNode("/Job/ColorProcessCalibration/PrinterTypeID");
                if (nodeResourceId != null)
                {
                    string nodeResourceIdValue = nodeResourceId.InnerXml;
                    // The XPath predicate compares the ID text as a plain string, so the match
                    // must be exact, including case and GUID format.
                    XmlNode outputNode = xmlDocumentTemp.SelectSingleNode("/OutputTypes/OutputType[ID=\"" + nodeResourceIdValue + "\"]");
                    if (outputNode != null)
                    {
                        // ImportNode is required because outputNode belongs to another
                        // XmlDocument, and appending a node owned by a different document throws.
                        // Passing true copies the whole subtree.
                        _resourceXml.DocumentElement.AppendChild(_resourceXml.ImportNode(outputNode, true));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the /Job/Printer text as a Guid and appends the printer's name from the pool as a
        /// PrinterName element at the root. Text that is not a valid GUID raises FormatException,
        /// which becomes an ExportAddPrinterName error.
        /// </summary>
        private void AddPrinterName()
        {
            try
            {
                XmlNode printerID = _resourceXml.SelectSingleNode("/Job/Printer");
                Guid printerGuid = new Guid(printerID.InnerText);
                string printerName = ExportImportSystem.WorkflowPools.PrinterPool.GetPrinterName(printerGuid);
                XmlElement nodeElement = _resourceXml.CreateElement("PrinterName");
                nodeElement.InnerText = printerName;
                _resourceXml.DocumentElement.AppendChild(nodeElement);
            }
            catch (Exception ex)
            {
                // The is tests also match subclasses, so ArgumentNullException counts as an
                // ArgumentException. Any other exception is rethrown by throw; with its original
                // stack trace.
                if (ex is ArgumentException || ex is FormatException || ex is OverflowException
                    || ex is InvalidOperationException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportAddPrinterName, QuarorioExportImportResource.QuarorioExportImportJob_Export_FailedToAddPrinterName);  
                }
                throw;
            }
        }

        /// <summary>
        /// Adds target printer name
        /// </summary>
        private void AddTargetPrinterName() 
        {
            try
            {
                // A non-empty RemoteSiteID takes precedence. The job ticket path is then never
                // consulted, even when the remote site has no target printer name.
                if (RemoteSiteID != Guid.Empty)
                {
                    IGMGRemoteSite remoteSite = ExportImportSystem.RemoteSitePool.GetRemoteSite(RemoteSiteID);
                    if (remoteSite != null && !string.IsNullOrEmpty(remoteSite.TargetPrinterName))
                    {
                        XmlElement nodeElement = _resourceXml.CreateElement("TargetPrinterName");
                        nodeElement.InnerText = remoteSite.TargetPrinterName;
                        _resourceXml.DocumentElement.AppendChild(nodeElement);
                    }
                }
                else
                {
                    // Job is exported using a Job ticket
                    IImage imageFromJob = GetImageFromJob();
                    if (imageFromJob != null && imageFromJob.SourceImageDescription != null && imageFromJob.SourceImageDescription.ProcessDefinition != null
                        && imageFromJob.SourceImageDescription.ProcessDefinition.RemoteSite != null)
                    {
                        // Both conditions must hold: the remote site must be flagged
                        // ExportJobForRemoteProofing and must name a target printer.
                        if (imageFromJob.SourceImageDescription.ProcessDefinition.RemoteSite.ExportJobForRemoteProofing && !string.IsNullOrEmpty(imageFromJob.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter))
                        {
                            XmlElement nodeElement = _resourceXml.CreateElement("TargetPrinterName");
                            nodeElement.InnerText = imageFromJob.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter;
                            _resourceXml.DocumentElement.AppendChild(nodeElement);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is ArgumentException || ex is FormatException || ex is OverflowException
                    || ex is InvalidOperationException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportAddPrinterName, QuarorioExportImportResource.QuarorioExportImportJob_Export_FailedToAddPrinterName);
                }
                throw;
            }
        }
		#endregion "Export"

        #region "Common"

        /// <summary>
        /// Returns the first IImage that is a direct child of the first top-level IFrame containing
        /// one. Frames without images are passed over, deeper nesting is not searched, and the
        /// result is null when no such image exists.
        /// </summary>
        private IImage GetImageFromJob()
        {
            IImage imageFromJob = null;
            foreach (IJobElement jobElement in ImportExportJob.ReadOnlyChildsList)
            {
                if (jobElement is IFrame)
                {
                    foreach (IJobElement imageJobElement in (jobElement as IFrame).ReadOnlyChildsList)
                    {
                        if (imageJobElement is IImage)
                        {
                            imageFromJob = (IImage)imageJobElement;
                            break;
                        }
                    }
                }

                // The inner break only leaves the loop over the frame's children, so this check is
                // what stops the outer loop once an image is found.
                if (imageFromJob != null)
                {
                    break;
                }
            }
            return imageFromJob;
        }
        
        /// <summary>
        /// Adds paper name
        /// </summary>
        private void AddPaperName()
        {
            try
            {
                QUARORIO.CPTypes.PaperSettings.PaperTypeClass pt = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_importExportJob.ColorProcess.PaperTypeID);                
                XmlElement nodeElement = _resourceXml.CreateElement("PaperName");
                nodeElement.InnerText = pt.Name;
                _resourceXml.DocumentElement.AppendChild(nodeElement);
            }
            catch (Exception ex)
            {
                if (ex is ArgumentException || ex is FormatException || ex is OverflowException
                    || ex is InvalidOperationException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportAddPaperName, QuarorioExportImportResource.QuarorioExportImportJob_Export_FailedToAddPaperName);
                }
                throw;
            }
        }

        /// <summary>
        /// Appends the name the paper pool returns for the job's PaperSizeID as a PaperSizeName
        /// element. The exception handling matches AddPaperName but uses the ExportAddPaperSizeName
        /// error code.
        /// </summary>
        private void AddPaperSizeName()
        {
            try
            {
                string paperSizeName = ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizeName(_importExportJob.PaperSizeID);
                XmlElement nodeElement = _resourceXml.CreateElement("PaperSizeName");
                nodeElement.InnerText = paperSizeName;
                _resourceXml.DocumentElement.AppendChild(nodeElement);
            }
            catch (Exception ex)
            {
                if (ex is ArgumentException || ex is FormatException || ex is OverflowException
                    || ex is InvalidOperationException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportAddPaperSizeName, QuarorioExportImportResource.QuarorioExportImportJob_Export_FailedToAddPaperSizeName);
                }
                throw;
            }
        }

        /// <summary>
        /// Adds the Archived attribute to the file path if the file exists
        /// </summary>
        private void AddArchivedAttributeForProofJobticketReferences()
        {            
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/FileInfos/FileInfo/OrigFilePathName", true);
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/ProcessDefinition/ProofControlValidation/FilePathName", true);
        }

        /// <summary>
        /// Adds the Archived attribute to the file path if the file exists
        /// </summary>
        private void AddArchivedAttributeForImage()
        {
            // Covers the image's own file path and the source file paths, each at the top image
            // level and again under SubImages. SubImages is followed only one level deep.
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/FilePathName", true);
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/FileInfos/FileInfo/FilePathName", true);
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SubImages/ImageDef/FilePathName", true);
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SubImages/ImageDef/SourceImageDescription/FileInfos/FileInfo/FilePathName", true);
        }

        /// <summary>
        /// In XPath 1.0, Enable!='false' is true when any Enable child has a value other than
        /// 'false'. A Strip with no Enable child is therefore not selected, and neither is one
        /// whose only Enable value is exactly 'false'.
        /// </summary>
        private void AddArchivedAttributeForStripsAndLogos()
        {
            // job strip file
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/FilePathName", true);

            // enabled user strips
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/Strips/Strip[Enable!='false']/FilePathName", true);
           
            // label element images
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/Label/LabelElements/LabelElement/ImagePathName", true);
            // label designer file
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/Label/LabelDesignerFilePath", true);
        }

        #endregion "Common"

        #endregion "Methods"
    }
}
