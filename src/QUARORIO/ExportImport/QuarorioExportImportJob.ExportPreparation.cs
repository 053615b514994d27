/*
 * Prepares a job for export as one part of the export/import job class. Most methods either pass
 * XPath locations in _resourceXml to AddArchivedAttribute with a true or false flag, or set the
 * _archiveCalibrationFiles and _archiveSpotColorFiles fields that decide which of those flags are
 * used. Other steps split a legacy Job.xml into separate ExportImportContainer entries and check
 * the open color licence and standards. They also copy updated proof profiles into OutputFolder
 * and build an embedded spot color .db3 whose temporary files go into
 * _filesForDeleteAfterTaskFinished. Failures are reported by throwing
 * QuarorioExportImportException, after logging where a result or exception is at hand.
 */
using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.ExportImport
{
    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob
    {
        #region Private methods

        /// <summary>
        /// For each image in the job, passes the ConvertImageCT and ConvertImageLW profile
        /// locations to AddArchivedAttribute. It adds that image's ColorProcessStandard locations
        /// only when the image counts as open color. The job strip locations are added once after
        /// the loop, so an empty image list still leaves those nine paths. Each per-image path is
        /// narrowed to one ImageDef by its ID.
        /// </summary>
        private void AddArchivedAttributeForProfiles()
        {
            // Fetched once here; UpdateColorProofStandardsForExport and
            // CheckOpenColorStandardForExport call GetAllImagesFromExportJob again on their own.
            List<IImage> images = GetAllImagesFromExportJob();

            foreach (IImage image in images)
            {
                // Reset for every image, so one image's result never carries over to the next.
                bool isOpenColorStandard = false;

                // A custom job color process makes every image open color, whatever its own
                // standard is.
                if (_importExportJob.ColorProcess.IsCustom)
                {
                    isOpenColorStandard = true;
                }
                else if (image.ColorProcess.StandardDetailID == Guid.Empty)
                {
                    isOpenColorStandard = true;
                }
                else if (_embeddedUseCase && IsOpenColorStandard(image.ColorProcess.StandardDetailID))
                {
                    isOpenColorStandard = true;
                }

                //includes profiles from COP 2.0 embedded "ConvertImageCT/ConvertImageLW" nodes.
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/InputProfileICC", image.ID), true);
                // These twelve ConvertImage paths are added for every image, whether or not it is
                // open color: 2 nodes (CT, LW) × 2 preprocess steps × 3 profile kinds.
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/InputProfileMX", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/OutputProfileICC", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/InputProfileICC", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/InputProfileMX", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/OutputProfileICC", image.ID), true);
                
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/InputProfileICC", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/InputProfileMX", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/OutputProfileICC", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/InputProfileICC", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/InputProfileMX", image.ID), true);
                AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/OutputProfileICC", image.ID), true);

                //include profiles for custom profiles
                if (isOpenColorStandard)
                {
                    //includes profiles from "ColorProcessStandard" by simulation color strategy. COP 2.0 contains this node additionally to "Convert Image Node" on each parts
                    //eg: ColorProcessStandard > MX
                    //eg: ColorProcessStandard > ICC
                    //eg: ColorProcessStandard > MXN
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/Contone", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/DotProof", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/ICCCharacterization", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/ICC/Input", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/ICC/Output", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/Contone", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/DotProof", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/ICCCharacterization", image.ID), true);
                    AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/Output", image.ID), true);
                }
            }

            //includes profiles from "ColorProcessStandard" of the job strip
            //eg: ColorProcessStandard > MX
            //eg: ColorProcessStandard > ICC
            //eg: ColorProcessStandard > MXN
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/Contone"), true);
            // string.Format is called here with no arguments, so the format string is used
            // unchanged and these paths match every job strip, not one image.
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/DotProof"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/ICCCharacterization"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/ICC/Input"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/ICC/Output"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/Contone"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/DotProof"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/ICCCharacterization"), true);
            AddArchivedAttribute(_resourceXml, string.Format("/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/Output"), true);
        }

        /// <summary>
        /// Reads _archiveCalibrationFiles and _archiveSpotColorFiles, which
        /// PrepareCalibrationSettings and PrepareSpotColorSettings set. It only sees their choices
        /// if it is called after them.
        /// </summary>
        private void AddArchivedAttributeForCalibrationProfilesAndSpotColors()
        {
            // When the flag is false, no calibration path is passed at all, not even with false.
            if (_archiveCalibrationFiles)
            {
                AddArchivedAttribute(_resourceXml, "/Job/ColorProcessCalibration/Calibration", true);
                AddArchivedAttribute(_resourceXml, "/Job/ColorProcessCalibration/PrinterICC", true);
            }

            if (_archiveSpotColorFiles)
            {
                // The predicate leaves out spot sets whose SpotSetType is EskoSmartColour or
                // SunColor. Their SpotDBSource is passed in neither branch.
                AddArchivedAttribute(_resourceXml, "/Job/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource", true);
                // Gradation under SpotColorSet has no SpotSetType filter, so it is passed for all
                // spot sets.
                AddArchivedAttribute(_resourceXml, "/Job/SpotSets/SpotColorSet/Gradation", true);
                AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorDbPath", true);
            }
            else
            {
                // The same three locations as the true branch, passed with false, so the choice is
                // made explicitly either way.
                AddArchivedAttribute(_resourceXml, "/Job/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource", false);
                AddArchivedAttribute(_resourceXml, "/Job/SpotSets/SpotColorSet/Gradation", false);
                AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorDbPath", false);
            }

            //Get spot colors for all jobs on export
            AddArchivedAttribute(_resourceXml, "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition/Gradation", true);
        }

        /// <summary>
        /// Passes the default RGB and CMYK advanced rip property locations with true for every
        /// image definition. There is no condition on licence or use case.
        /// </summary>
        private void AddArchivedAttributeForImageRipAdvancedProperties()
        {
            AddArchivedAttribute(_resourceXml, "Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties/DefaultRGB", true);
            AddArchivedAttribute(_resourceXml, "Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties/DefaultCMYK", true);
        }

        private void AddExportedFlag()
        {
            // The && short-circuits, so an imported job never reaches the database call. For other
            // jobs, a false return from SetJobExportedStatus turns into an exception.
            if (!_importExportJob.IsImported && !ExportImportSystem.SystemDB.DBCommon.SetJobExportedStatus(_importExportJob.ID, true))
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.AddExportedFlagFailed, QuarorioExportImportResource.QuarorioExportExceptionMessage_AddExportFlag_WriteToDbError);
            }
        }

        /// <summary>
        /// Loads Job.xml from directoryPath and stores each CaliContainer, PaperType, PaperSize,
        /// Strip and Standard as its own container entry keyed by its ID. It then removes those
        /// parts from the job document. Finally it stores the reduced job, plus a UsedStandards
        /// list, as the main entry. Within each kind, a later node with an ID already in the
        /// container is skipped, so the first one wins.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
            // A missing Job.xml or one that is not valid XML makes Load throw, and nothing is
            // added to the container.
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(directoryPath, "Job.xml"));
            // Reused as a scratch holder for each ID lookup below. Each loop reassigns it before
            // reading it.
            XmlNode tmpNode;

            //Nodes to be removed
            XmlNode metaDataNode = doc.SelectSingleNode("Job/MetaData");

            //Additions
            XmlNodeList standardNodes = doc.SelectNodes("Job/Standard");

            //These are added automatically on import
            XmlNode caliContainersNode = doc.SelectSingleNode("Job/NonQUARORIOCaliContainers");
            // Absent wrapper nodes give null here, and the bool flags below record that so the
            // later RemoveChild calls are skipped for them.
            XmlNode mediaNode = doc.SelectSingleNode("Job/NonQUARORIOMedia");
            XmlNode mediaSizeNode = doc.SelectSingleNode("Job/NonQUARORIOMediaSizes");
            XmlNode stripsNode = doc.SelectSingleNode("Job/NonQUARORIOStrips");
            bool nonQUARORIOCaliContainersFound = caliContainersNode != null;
            bool nonQUARORIOMediaFound = mediaNode != null;
            bool nonQUARORIOMediaSizesFound = mediaSizeNode != null;
            bool nonQUARORIOStripsFound = stripsNode != null;
            // The child node lists are taken before any node is moved or removed, so the later
            // removals do not change what gets collected.
            XmlNodeList caliContainerNodes = doc.SelectNodes("Job/NonQUARORIOCaliContainers/CaliContainer");
            XmlNodeList paperTypeNodes = doc.SelectNodes("Job/NonQUARORIOMedia/PaperType");
            XmlNodeList paperSizeNodes = doc.SelectNodes("Job/NonQUARORIOMediaSizes/PaperSize");
            XmlNodeList stripNodes = doc.SelectNodes("Job/NonQUARORIOStrips/Strip");

            //Nodes to be added
            XmlNode usedStandardsNode;

            //Collect all CaliContainer nodes
            if (caliContainerNodes != null)
            {
                // AppendChild moves each CaliContainer out of NonQUARORIOCaliContainers into a new
                // CaliContainers wrapper, so the stored XML has the wrapper as its root.
                foreach (XmlNode caliContainer in caliContainerNodes)
                {
                    XmlNode caliContainerNode = doc.CreateElement("CaliContainers");
                    caliContainerNode.AppendChild(caliContainer);

                    tmpNode = caliContainer.SelectSingleNode("ID");
                    // The Guid constructor throws FormatException when the ID text is not a GUID,
                    // and a missing ID element makes tmpNode null.
                    Guid id = new Guid(tmpNode.InnerText);
                    if (!ExportImportContainer.ContainsItemWithID(id))
                    {
                        // Stores the wrapper's OuterXml, e.g.
                        // <CaliContainers><CaliContainer>…</CaliContainer></CaliContainers>, not
                        // the bare CaliContainer.
                        ExportImportContainer.Add(caliContainerNode.OuterXml, id);
                    }
                }
            }

            //Collect all MediaType nodes
            if (paperTypeNodes != null)
            {
                foreach (XmlNode mediaType in paperTypeNodes)
                {
                    //Fix to import correctly the data
                    XmlNode mediaTypeNode = doc.CreateNode(XmlNodeType.Element, "Media", "");
                    tmpNode = mediaType.SelectSingleNode("ID");
                    Guid containerId = new Guid(tmpNode.InnerText);
                    // Only the children are copied, so the stored element is named Media rather
                    // than PaperType. For example, <PaperType><ID>g</ID></PaperType> is stored as
                    // <Media><ID>g</ID></Media>.
                    mediaTypeNode.InnerXml = mediaType.InnerXml;

                    if (!ExportImportContainer.ContainsItemWithID(containerId))
                    {
                        // A second Guid is parsed from the same text here; it has the same value
                        // as containerId.
                        ExportImportContainer.Add(mediaTypeNode.OuterXml, new Guid(tmpNode.InnerText));
                    }
                }
            }

            //Collect all PaperSize nodes
            if (paperSizeNodes != null)
            {
                foreach (XmlNode mediaSize in paperSizeNodes)
                {
                    tmpNode = mediaSize.SelectSingleNode("ID");
                    Guid id = new Guid(tmpNode.InnerText);

                    if (!ExportImportContainer.ContainsItemWithID(id))
                    {
                        // PaperSize is stored as is, with its own element name, unlike PaperType
                        // above.
                        ExportImportContainer.Add(mediaSize.OuterXml, new Guid(tmpNode.InnerText));
                    }
                }
            }

            //Collect all Strip nodes
            if (stripNodes != null)
            {
                foreach (XmlNode strip in stripNodes)
                {
                    tmpNode = strip.SelectSingleNode("ID");
                    Guid id = new Guid(tmpNode.InnerText);

                    if (!ExportImportContainer.ContainsItemWithID(id))
                    {
                        // Strip nodes are stored unchanged, like PaperSize.
                        ExportImportContainer.Add(strip.OuterXml, new Guid(tmpNode.InnerText));
                    }
                }
            }

            // The legacy Standard nodes and the NonQUARORIO* nodes are taken out of the job XML.
            // They are stored as separate container entries, and the import adds the NonQUARORIO*
            // nodes back, so leaving them in would store them twice.
            doc.DocumentElement.RemoveChild(metaDataNode);
            if (standardNodes != null && standardNodes.Count > 0)
            {
                foreach (XmlNode xmlNode in standardNodes)
                {
                    // Each Standard is detached from the root here. The loop below still reads
                    // these detached nodes through the same standardNodes list.
                    doc.DocumentElement.RemoveChild(xmlNode);
                }
            }

            //Clean up nodes that are added automatically on import
            if (nonQUARORIOCaliContainersFound)
            {
                doc.DocumentElement.RemoveChild(caliContainersNode);
            }

            if (nonQUARORIOMediaFound)
            {
                doc.DocumentElement.RemoveChild(mediaNode);
            }

            if (nonQUARORIOMediaSizesFound)
            {
                doc.DocumentElement.RemoveChild(mediaSizeNode);
            }

            if (nonQUARORIOStripsFound)
            {
                doc.DocumentElement.RemoveChild(stripsNode);
            }

            //Create UsedStandards node at document root
            usedStandardsNode = doc.CreateElement("UsedStandards");
            // The new node is added as the last child of the job root. It is filled in below,
            // before the root is serialized.
            doc.DocumentElement.AppendChild(usedStandardsNode);

            //Collect all Standard nodes
            if (standardNodes != null)
            {
                foreach (XmlNode standardNode in standardNodes)
                {
                    // Each Detail ID found becomes one StandardDetailID element, so a Standard
                    // with three details adds three entries to UsedStandards.
                    XmlNodeList standardDetailNodes = standardNode.SelectNodes(@"//Standard/Details/Detail/ID");
                    // The relative path means a Job/Standard wrapper that holds an inner Standard
                    // element carrying the ID.
                    tmpNode = standardNode.SelectSingleNode(@"Standard/ID");
                    Guid standardId = new Guid(tmpNode.InnerText);

                    //Add StandardDetailID and StandardID nodes
                    foreach (XmlNode standardDetailNode in standardDetailNodes)
                    {
                        XmlNode standardDetailIdNode = doc.CreateElement("StandardDetailID");
                        standardDetailIdNode.InnerText = standardDetailNode.InnerText;

                        XmlAttribute standardIdAttribute = doc.CreateAttribute("StandardID");
                        // Each entry looks like <StandardDetailID StandardID="standard
                        // guid">detail guid</StandardDetailID>.
                        standardIdAttribute.InnerText = tmpNode.InnerText;
                        standardDetailIdNode.Attributes.Append(standardIdAttribute);

                        // The UsedStandards entries are added even when the Standard itself is
                        // skipped below as a duplicate, so repeated details can appear more than
                        // once here.
                        usedStandardsNode.AppendChild(standardDetailIdNode);
                    }

                    //Add Standard node to export container
                    if (!ExportImportContainer.ContainsItemWithID(standardId))
                    {
                        // FirstChild is the inner Standard element, so the Job/Standard wrapper
                        // itself is not stored.
                        ExportImportContainer.Add(standardNode.FirstChild.OuterXml, standardId);
                    }
                }
            }

            // Read after all removals and the UsedStandards addition, so the job entry stored
            // below holds only what remains plus the new list.
            tmpNode = doc.DocumentElement.SelectSingleNode("ID");
            XmlElement entityNode = doc.DocumentElement;
            Guid jobId = new Guid(tmpNode.InnerText);
            // The job ID is recorded in MainIDs as well as being used as the key of its own entry,
            // unlike every other entry this method adds.
            ExportImportContainer.MainIDs.Add(jobId);
            ExportImportContainer.Add(entityNode.OuterXml, jobId);
        }

        /// <summary>
        /// Removes every label template whose ContextId equals the given ID. Guid.Empty returns at
        /// once, so templates with an empty ContextId are never matched through this method.
        /// </summary>
        private void RemoveLabelTemplateByContextId(Guid contextId)
        {
            if (contextId == Guid.Empty)
                return;

            // The true argument is passed through to GetLabelTemplates as is. Templates whose
            // ContextId differs are left untouched.
            foreach (LabelTemplateEntity labelEntity in ExportImportSystem.SystemDB.Entities.LabelTemplates.GetLabelTemplates(true))
            {
                if (labelEntity.ContextId == contextId)
                    ExportImportSystem.SystemDB.Entities.LabelTemplates.RemoveLabelTemplate(labelEntity.Id);
            }
        }

        /// <summary>
        /// Set the dongle serial number in the exported job
        /// </summary>
        private void SetDongleSerialNumber()
        {
            // Copies the serial number from ProductInfo into the job object, so the exported job
            // carries the serial of the exporting system.
            _importExportJob.DongleSerialNumber = ExportImportSystem.ProductInfo.UintSerNumber;
        }

        /// <summary>
        /// Writes the remote proofing email address into the job as
        /// &lt;JobStatusEmailSettingsXmlNode&gt;&lt;EmailTo&gt;address&lt;/EmailTo&gt;&lt;/JobStatusEmailSettingsXmlNode&gt;.
        /// A null or empty address leaves JobStatusEmailSettingsXml as it was.
        /// </summary>
        private void UpdateRemoteProofingEmailSettings()
        {
            if (!string.IsNullOrEmpty(ExportImportSystem.CP05SendingProofJobsSettings.EmailAddress))
            {
                using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
                {
                    xmlTextWriterString.WriteStartElement("JobStatusEmailSettingsXmlNode");
                    xmlTextWriterString.WriteElementString("EmailTo", ExportImportSystem.CP05SendingProofJobsSettings.EmailAddress);
                    xmlTextWriterString.WriteEndElement();

                    // The writer is closed before GetXml is read, while still inside the using
                    // block.
                    xmlTextWriterString.Close();

                    _importExportJob.JobStatusEmailSettingsXml = xmlTextWriterString.GetXml();
                }
            }
        }

        /// <summary>
        /// Prepare calibration container xml and needed files depending on the calibration use case.
        /// </summary>
        private void PrepareCalibrationSettings()
        {
            // A custom color process archives calibration files outright. The embedded case
            // delegates instead. Otherwise _archiveCalibrationFiles keeps whatever value it had
            // before.
            if (_importExportJob.ColorProcess.IsCustom)
            {
                _archiveCalibrationFiles = true;
            }
            else if (_embeddedUseCase)
            {
                PrepareEmbeddedCalibrationSettings();
            }
        }

        /// <summary>
        /// Check for export open color license depending on the export settings
        /// </summary>
        private void CheckLicenceForOpenColor()
        {
            // Throws when the OpenColorStandard licence is missing. The message joins the generic
            // not-allowed text and the no-valid-licence text.
            if (!ExportImportSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColorStandard))
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportCapabilitiesCheckFailed, QUARORIO.Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckExportImportCapabilities_GenericNotAllowed + CPTypes.Properties.Resources.UIChecking_NoValidLicense);

        }

        /// <summary>
        /// Check the open color standards of the export job
        /// </summary>
        private void CheckOpenColorStandardForExport()
        {
            // All checking is delegated. Problems found are added to CollectedErrors, and
            // OnJobChanged is handed on as a callback.
            _exportImportOpenColorCheck.CheckOpenColorStandardForExport(GetAllImagesFromExportJob(), CollectedErrors, _importExportJob.IsEmbedded, ExportImportSystem.WorkflowPools.StdPool,OnJobChanged);
        }
        
        /// <summary>
        /// Replace missing or older profiles with te ones saved in workflow 
        /// </summary>
        private void UpdateColorProofStandardsForExport()
        {
            // When _fullProofProfileRequired is false, no progress message is sent and nothing is
            // copied.
            if (!_fullProofProfileRequired)
            {
                return;
            }

            OnJobProgressMessage(QuarorioExportImportResource.Export_MessageInProgressViewCheck4MissingProfiles);
            // Returns full paths of profiles to copy after export, and receives this job so the
            // checker can work with it. Each path is copied into OutputFolder below.
            List<string> profilesToCopyAfterExport = _exportImportOpenColorCheck.UpdateOpenColorStandardForExport(_importExportJob, GetAllImagesFromExportJob(), CollectedErrors,_importExportJob.IsEmbedded, ExportImportSystem.WorkflowPools.StdPool, OnJobProgressMessage, this);
            
            // Only the message changes with the count. The copy loop below simply runs zero times
            // for an empty list.
            if (profilesToCopyAfterExport.Count() > 0)
            {
                Logging.LogMessage(string.Format(QuarorioExportImportResource.Export_MessageInProgressViewNumberOfUpdatedProfilesDuringExport, profilesToCopyAfterExport.Count()));
                OnJobProgressMessage(QuarorioExportImportResource.Export_MessageInProgressViewMissingProfilesDetected);
            }
            else
            {
                OnJobProgressMessage(QuarorioExportImportResource.Export_MessageInProgressViewNoMissingProfiles);
            }

            foreach (string profileFullPathToEmbed in profilesToCopyAfterExport)
            {
                if (!string.IsNullOrEmpty(profileFullPathToEmbed))
                {
                    // Only the file name is kept. For example, C:\Profiles\A\x.icc goes to
                    // OutputFolder\x.icc, so two source files with the same name end up as one
                    // file, the later copy winning.
                    string profileFullPathInArchive = Path.GetFileName(profileFullPathToEmbed);
                    profileFullPathInArchive = Path.Combine(OutputFolder, profileFullPathInArchive);

                    try
                    {
                        // The true argument overwrites an existing file of the same name in
                        // OutputFolder.
                        File.Copy(profileFullPathToEmbed, profileFullPathInArchive, true);
                    }
                    catch (Exception e)
                    {
                        Logging.LogException(e);
                        // Any copy failure ends the whole step. Profiles copied before the failing
                        // one stay in OutputFolder.
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.CopyUpdatedProfile, String.Format(QuarorioExportImportResource.QuarorioExportExceptionMessage_ProfileUpdate_CouldNotCopy, profileFullPathToEmbed, profileFullPathInArchive));
                    }
                }
                else
                {
                    // A null or empty entry in the list is treated as an error, not skipped.
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.CopyUpdatedProfile, QuarorioExportImportResource.QuarorioExportExceptionMessage_ProfileUpdate_MissingProfileName);
                }
            }
        }

        /// <summary>
        /// Returns true only if the standard that owns stdDetailId is found, first among the
        /// regular standards and then among context standards, and that detail has a non-empty MXN
        /// value.
        /// </summary>
        private bool IsOpenColorStandard(Guid stdDetailId)
        {
            bool isOpenColorStandard = false;
            Guid standardId;
            ExportImportSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(stdDetailId, out standardId);
            QUARORIO.CP.Standard.Standard  standard;
            // An empty ID after the first lookup means the detail belongs to no regular standard,
            // so the context standards are searched next.
            if (standardId == Guid.Empty)
            {
                ExportImportSystem.WorkflowPools.StdPool.GetContextStandardIDForStdDetail(stdDetailId, out standardId);
                //get Context standards
                standard = ExportImportSystem.WorkflowPools.StdPool.GetContextStandard(standardId);
            }
            else
            {
                standard = ExportImportSystem.WorkflowPools.StdPool.GetStandard(standardId);
            }

            // A null standard from either lookup gives false rather than an exception.
            if (standard != null && !string.IsNullOrEmpty(standard.GetDetail(stdDetailId).MXN))
            {
                isOpenColorStandard = true;
            }

            return isOpenColorStandard;
        }

        /// <summary>
        /// Prepare spot color container xml and needed files depending on the spot color use case.
        /// </summary>
        private void PrepareSpotColorSettings()
        {
            // Three cases. The embedded use case builds a fresh spot color db3 holding only the
            // job's required colors and always archives it. An empty CaliContainerID only sets the
            // archive flag. Otherwise the job's SpotSetItems are handed to SpotSetTool and the
            // flag is left unchanged.
            if (_embeddedUseCase)
            {
                string spotDBTemplateFileForExportAbsoluteFileName;
                string spotDBDestinationFileForExportAbsoluteFileName;
                // If making the template copy fails, both out values come back as empty strings
                // and are passed on below as such.
                GetDestinationSpotDBContext(out spotDBTemplateFileForExportAbsoluteFileName, out spotDBDestinationFileForExportAbsoluteFileName);

                // The relative path of the exported db3 is taken from _embeddedStr. The same value
                // goes to the transfer Init and to UpdateSpotColorSourceInJob.
                string spotDBDestinationFileForExportRelativePath = _embeddedStr;


                IDictionary<string, IDictionary<string, IList<string>>> spotNames;
                // spotNames is filled by this call and later handed to TransferSpotColors.
                IQuarorioResult spotColorsObtainingResult = GetRequiredDBSpotColorsForJob(out spotNames);

                if (!spotColorsObtainingResult.Succeeded)
                {
                    QuarorioResultLogging.Log(spotColorsObtainingResult, ColorProofProductThread.ExportImportTool);
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PreprocessSpotColorSettingsExportFailed, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                }

                // dictionary to be filled with information about transferred spot colors, key is old (source) spot color id, value is new (destination) spot color id
                IDictionary<string, string> transferSpotColors = new Dictionary<string, string>();
                // The using block disposes the transfer object on every exit, including the throws
                // inside it.
                using (IInteropSpotColorTransfer spotTransfer = _db3Connector.CreateSpotTransfer())
                {
                    // init transfer containers
                    spotColorsObtainingResult = spotTransfer.Init(spotDBTemplateFileForExportAbsoluteFileName, spotDBDestinationFileForExportAbsoluteFileName, spotDBDestinationFileForExportRelativePath);

                    if (!spotColorsObtainingResult.Succeeded)
                    {
                        QuarorioResultLogging.Log(spotColorsObtainingResult, ColorProofProductThread.ExportImportTool);
                        // the proper cleanup behavior cannot be guaranteed on an unsuccessful INIT
                        spotColorsObtainingResult = spotTransfer.Cleanup();
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PreprocessSpotColorSettingsExportFailed, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                    }

                    // now transfer the colors
                    spotColorsObtainingResult = TransferSpotColors(spotTransfer, spotNames, transferSpotColors);
                    
                    if (!spotColorsObtainingResult.Succeeded)
                    {
                        QuarorioResultLogging.Log(spotColorsObtainingResult, ColorProofProductThread.ExportImportTool);
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PreprocessSpotColorSettingsExportFailed, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                    }

                    // cleanup containers
                    spotColorsObtainingResult = spotTransfer.Cleanup();

                    if (!spotColorsObtainingResult.Succeeded)
                    {
                        QuarorioResultLogging.Log(spotColorsObtainingResult, ColorProofProductThread.ExportImportTool);
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PreprocessSpotColorSettingsExportFailed, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                    }
                }

                //attach the .db3 file which is to be exported to the jobs' set of files
                string exportSpotDBSourceAbsoluteFileName = spotDBDestinationFileForExportAbsoluteFileName;
                string exportSpotDBSourceRelativeFileName = spotDBDestinationFileForExportRelativePath;
                // Runs after the transfer object is disposed, pointing the job's spot color source
                // at the new db3 and applying the ID mapping.
                spotColorsObtainingResult = UpdateSpotColorSourceInJob(exportSpotDBSourceAbsoluteFileName, exportSpotDBSourceRelativeFileName, transferSpotColors);
                if (!spotColorsObtainingResult.Succeeded)
                {
                    QuarorioResultLogging.Log(spotColorsObtainingResult, ColorProofProductThread.ExportImportTool);
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PreprocessSpotColorSettingsExportFailed, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                }

                _archiveSpotColorFiles = true; //Always archive this file - we've just generated its content based on QUARORIO required spot colors
            }
            else if (_importExportJob.ColorProcess.CaliContainerID == Guid.Empty) //Extended Calibration CP
            {
                // Per the marker on this branch, an empty CaliContainerID stands for the extended
                // calibration case. The job's existing spot color files are archived as they are.
                _archiveSpotColorFiles = true;
            }
            else
            {
                ExportImportSystem.SpotSetTool.PrepareSpotSetItems(_importExportJob.SpotSetItems);
            }
        }

        /// <summary>
        /// Produces two working files under the translated SpotColors folder. The template is a
        /// writable copy of Embedded.db3 named with Copy.db3 appended, and the destination is
        /// EmbeddedMod.db3, deleted first if present. Both are queued for deletion after the task;
        /// the original Embedded.db3 is not.
        /// </summary>
        private void GetDestinationSpotDBContext(out string spotDBTemplateFileForExportAbsoluteFileName, out string spotDBDestinationFileForExportAbsoluteFileName)
        {
            //create spot color db template file for export archive service
            const string embeddedSpotDbTemplateFileNameForExport = "Embedded.db3";
            // The escaped and verbatim strings both yield two backslashes each, so the path passed
            // in is *FileSystem*\\SpotColors\\Embedded.db3 before translation.
            const string spotDbTemplateFileNameForExportRelativePath = "SpotColors\\\\";
            PathType typeOfPath = PathType.FileSystem;
            spotDBTemplateFileForExportAbsoluteFileName = String.Empty;
            _pathTranslator.TranslateToAbsolutePath(@"*FileSystem*\\" + spotDbTemplateFileNameForExportRelativePath + embeddedSpotDbTemplateFileNameForExport, ref spotDBTemplateFileForExportAbsoluteFileName, ref typeOfPath);

            //correct path in case of * characters run after translation. This is needed at least for ZZ_DEF.db3
            spotDBTemplateFileForExportAbsoluteFileName = DeleteUnwantedBackslashes(spotDBTemplateFileForExportAbsoluteFileName);

            //create a copy of the embedded.db3 with the QUARORIO spot colors for this job
            string spotDBTemplateFileForExportAbsoluteFileNameCopyPath = string.Empty;
            try
            {
                // Clears attributes such as read-only on the source, so the copy is not created
                // read-only.
                File.SetAttributes(spotDBTemplateFileForExportAbsoluteFileName, FileAttributes.Normal);
                // The suffix is appended to the full name, e.g. …\Embedded.db3 becomes
                // …\Embedded.db3Copy.db3.
                spotDBTemplateFileForExportAbsoluteFileNameCopyPath = spotDBTemplateFileForExportAbsoluteFileName + "Copy.db3";

                if (File.Exists(spotDBTemplateFileForExportAbsoluteFileNameCopyPath))
                {
                    File.SetAttributes(spotDBTemplateFileForExportAbsoluteFileNameCopyPath, FileAttributes.Normal);
                    File.Delete(spotDBTemplateFileForExportAbsoluteFileNameCopyPath);
                }

                // The false argument does not overwrite, which is why any old copy is deleted just
                // above.
                File.Copy(spotDBTemplateFileForExportAbsoluteFileName, spotDBTemplateFileForExportAbsoluteFileNameCopyPath, false);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                // On this failure both out values are set to empty strings, the destination path
                // is never computed, and nothing is queued for deletion.
                spotDBTemplateFileForExportAbsoluteFileName = String.Empty;
                spotDBDestinationFileForExportAbsoluteFileName = String.Empty;
                return;
            }

            // From here on the caller gets the copy, not the original template, so later changes
            // never touch Embedded.db3.
            spotDBTemplateFileForExportAbsoluteFileName = spotDBTemplateFileForExportAbsoluteFileNameCopyPath;

            //create spot color db destination file for export
            const string embeddedSpotDbDestinationFileNameForExport = "EmbeddedMod.db3";
            const string spotDbDestinationFileNameForExportRelativePath = "SpotColors\\\\";//A relative path from DB Path
            spotDBDestinationFileForExportAbsoluteFileName = String.Empty;
            _pathTranslator.TranslateToAbsolutePath(@"*FileSystem*\\" + spotDbDestinationFileNameForExportRelativePath + embeddedSpotDbDestinationFileNameForExport, ref spotDBDestinationFileForExportAbsoluteFileName, ref typeOfPath);

            //correct path in case of * characters run after translation. This is needed at least for ZZ_DEF.db3
            spotDBDestinationFileForExportAbsoluteFileName = DeleteUnwantedBackslashes(spotDBDestinationFileForExportAbsoluteFileName);
            //delete destination file if it already exists
            try
            {
                // A failed delete is only logged. Execution goes on and the destination path is
                // still returned and queued.
                if (File.Exists(spotDBDestinationFileForExportAbsoluteFileName))
                {
                    File.SetAttributes(spotDBDestinationFileForExportAbsoluteFileName, FileAttributes.Normal);
                    File.Delete(spotDBDestinationFileForExportAbsoluteFileName);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            //after the end of the export task, remove the temporary files
            _filesForDeleteAfterTaskFinished.Add(spotDBTemplateFileForExportAbsoluteFileName);
            _filesForDeleteAfterTaskFinished.Add(spotDBDestinationFileForExportAbsoluteFileName);
        }


        #endregion
    }
}
