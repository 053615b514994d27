/*
 * Builds and applies OpenColor MXN profiles for an image: it resolves the image's MXN standard
 * properties, connects to the OpenColor database named there, runs a profile task and writes the
 * resulting file name into the image's MXN profile. CxF spot color data returned with a profile
 * becomes details of a per-job spot color in the shared pool, and new details are prepended to the
 * job's spot set items. VisitJob applies an already obtained profile result in the same way and
 * may mark matching channels as Multi ICC channels. Static helpers pick the output gamut file from
 * the job's calibration container and resolve MXN properties from the standard pool. All instance
 * methods share the workflow system's pools and database through _wfSystem.
 */
namespace QUARORIO.Caching.Managers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
   
    using QUARORIO.CacheStructure.Controllers;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.System;
    using global::BasicTools;
    using QuarorioResult = QUARORIO.Interfaces.QuarorioResult.IQuarorioResult;
    using QUARORIO.CP.Proxy;
    using QUARORIO.CP.Standard;
    using QUARORIO.CP.SpotColors;
    using QUARORIO.CacheStructure.Image.Channel;
    using static QUARORIO.CPTypes.Image.ChannelOrder;
    using QUARORIO.Controls;
    using QUARORIO.CP.CaliContainers;
    using QUARORIO.Tools.XML;
    using QUARORIO.CPTypes.SpotColors;
    using QUARORIO.BasicTypes.Types;

    /// <summary>
    /// Internal helper class for all the job, channel, preview, sim areas communication actions.
    /// </summary>
    public class JobOpenColorManager : TraceBase<JobOpenColorManager>
    {
        #region Fields
           
        /// <summary>
        /// Service used for low-resolution requests; high-resolution requests go through the
        /// service returned by its CreateFromThis instead.
        /// </summary>
        private IOpenColorService _ocService;
        /// <summary>
        /// Gives access to the standard, spot color and calibration container pools, the system
        /// database and the spot set tool.
        /// </summary>
        private IWorkflowSystem _wfSystem;

        #endregion

        #region Constructor
        public JobOpenColorManager(IWorkflowSystem wfSystem,IOpenColorService ocs)
        {
            _ocService = ocs;
            _wfSystem = wfSystem;
        }

        #endregion

        /// <summary>
        /// This enable threading  including UI dependency
        /// </summary>
        public void StartHighResProfileCreatorsForImage(
            IJob job,
            IImage image, 
            string jobTempFolder,
            Method printOrderRule,
            bool isCreateProfileOnlyForMultiICCChannels,
            IChannelMappingProvider channelMapping,
            IProgress taskFace)
        {
            // High-resolution options also carry the progress sink, which only the high-resolution
            // RunProfileTask overload receives.
            var taskOptions = new ProfileTaskParams();
            taskOptions.Blocked = true;
            taskOptions.HighRes = true;
            taskOptions.taskFace = taskFace;

            // CreateFromThis is called once per request, so this run does not use the shared
            // _ocService instance directly.
            StartProfileCreatorsForImage(job, image, jobTempFolder, printOrderRule, isCreateProfileOnlyForMultiICCChannels, channelMapping, _ocService.CreateFromThis(), taskOptions);
        }

         /// <summary>
         /// Low-resolution variant that uses the shared _ocService; no progress sink is set in its
         /// options.
         /// </summary>
         public void StartProfileCreatorsForImage( 
            IJob job, 
            IImage image, 
            string jobTempFolder, 
            Method printOrderRule,
            bool isCreateProfileOnlyForMultiICCChannels,
            IChannelMappingProvider channelMapping)
         {
            var taskOptions = new ProfileTaskParams();
            taskOptions.Blocked = true;
            taskOptions.HighRes = false;

            // HighRes is false, so the private overload ignores these options and calls the
            // RunProfileTask overload without them.
            StartProfileCreatorsForImage(job, image, jobTempFolder, printOrderRule, isCreateProfileOnlyForMultiICCChannels, channelMapping, _ocService, taskOptions);
         }

        /// <summary>
        /// Every early exit except a null image leaves its reason in image.LastOpenColorMessage
        /// instead of throwing.
        /// </summary>
        private void StartProfileCreatorsForImage(
            IJob job,
            IImage image, 
            string jobTempFolder, 
            Method printOrderRule,
            bool isCreateProfileOnlyForMultiICCChannels,
            IChannelMappingProvider channelMapping,
            IOpenColorService service4request ,
            ProfileTaskParams taskOptions)
        {
            // A null image has nowhere to store a message, so the method returns silently.
            if (image == null)
            {
                return;
            }

            if (job == null)
            {
                // The job is taken as the parent of the image's parent; if that element is not an
                // IJob, the cast yields null and the next check exits.
                job = ProxyUtil.ExtractParent(ProxyUtil.ExtractParent(image)) as IJob;
            }

            if (job == null)
            {
                image.LastOpenColorMessage = Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams;
                return;
            }

            // Without MXN properties there is no database connection or OpenColor project id to
            // request the profile with.
            MxnStandardProperties stdProps = GetImageMxnProperties(image.ColorProcess.StandardDetailID, _wfSystem.WorkflowPools.StdPool);

            if (stdProps == null)
            {
                image.LastOpenColorMessage = Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams;
                return;
            }

            IOpenColorConnection connection;
            
            // On failure the service's user message is stored on the image and no task runs.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = service4request.TryConnect(stdProps.DatabaseConnection, out connection);
            
            if (!result.Succeeded)
            {
                image.LastOpenColorMessage = result.UserMessage;
                return;
            }            

            string printerProfileFile = job.ColorProcess.PrinterICC;

            // A null mapping is replaced by a new provider, so RunProfileTask always receives one.
            if (channelMapping == null)
            {
                channelMapping = ChannelMappingProvider.Create();
            }

            // The job is non-null here because of the check above, so the value comes from
            // job.PaperTintSimulation.
            bool isPaperColorSimulationEnabled = job != null ? job.PaperTintSimulation : true;

            // HighRes alone selects the overload; only the high-resolution call passes
            // taskOptions.
            var profileResult = taskOptions.HighRes ? connection.Tasks.RunProfileTask(image, stdProps.OpenColorProjectId,
                printerProfileFile, isPaperColorSimulationEnabled, printOrderRule, isCreateProfileOnlyForMultiICCChannels, channelMapping, taskOptions) :
                    connection.Tasks.RunProfileTask(image, stdProps.OpenColorProjectId,
                printerProfileFile, isPaperColorSimulationEnabled, printOrderRule, isCreateProfileOnlyForMultiICCChannels, channelMapping);

            if (profileResult.Succeeded)
            {
                // The return value is ignored here, so unlike VisitJob no spot color info update
                // follows a newly added detail.
                CreateSpotColorDetail(profileResult, job, image);
                image.ColorProcess.TypeOfProfile = QUARORIO.CPTypes.ColorProcessing.ProfileType.PROFILE;
                
                QUARORIO.CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;

                // Dot proof images store the file in DotProofProfile, all other proof types in
                // ContoneProfile.
                if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                {
                    mxn.DotProofProfile = profileResult.FileName;
                }
                else
                {
                    mxn.ContoneProfile = profileResult.FileName;
                }
                mxn.LastChangeDate = profileResult.LastChangeDate;
                mxn.IsUseNextGenProfiles = profileResult.IsUseNextGenProfiles;
                image.LastChannelOrderCreationMethod = printOrderRule;
                mxn.ICCCharacterizationProfile = job.ColorProcess.PrinterICC;
            }
            else
            {
                // A CxF error still delivers a usable profile file: it is applied like a success,
                // but without spot color details or IsUseNextGenProfiles, and the error text is
                // kept as the image message.
                if (profileResult.HasCxFError)
                {
                    image.ColorProcess.TypeOfProfile = QUARORIO.CPTypes.ColorProcessing.ProfileType.PROFILE;

                    QUARORIO.CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;

                    if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                    {
                        mxn.DotProofProfile = profileResult.FileName;
                    }
                    else
                    {
                        mxn.ContoneProfile = profileResult.FileName;
                    }
                    mxn.LastChangeDate = profileResult.LastChangeDate;
                    image.LastChannelOrderCreationMethod = printOrderRule;
                    mxn.ICCCharacterizationProfile = job.ColorProcess.PrinterICC;
                    image.LastOpenColorMessage = profileResult.UserMessage;
                }
                else
                {
                    image.LastOpenColorMessage = profileResult.UserMessage;
                }
            }
        }

        /// <summary>
        /// Applies a profile result obtained elsewhere; unlike the task path, spot color info for
        /// the whole job is refreshed when new CxF details were added.
        /// </summary>
        public void VisitJob(IJob job, IImage image, MxnProfileResult profileResult, IChannelMappingProvider cmp)
        {
            // UpdateSpotColorInfoBase is started only when CreateSpotColorDetail added at least
            // one new detail and rewrote job.SpotSetItems.
            if (CreateSpotColorDetail(profileResult, job, image))
            {
                UpdateSpotColorInfoBase up = new UpdateSpotColorInfoBase(_wfSystem, null, cmp);
                up.Start(job);
            }

            // The profile type and the spot colors are updated before the preview check below, so
            // they change even when the file names are kept.
            image.ColorProcess.TypeOfProfile = QUARORIO.CPTypes.ColorProcessing.ProfileType.PROFILE;

            QUARORIO.CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;

            // don't overwrite store profiles
            if (!String.IsNullOrEmpty(mxn.ContoneProfile) && profileResult.ForPreview)
            {
                // A preview result never replaces an existing contone profile; the check looks at
                // ContoneProfile even for dot proof images.
                return ;
            }
            // Same dot proof versus contone choice as in the task path.
            if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
            {
                mxn.DotProofProfile = profileResult.FileName;
            }
            else
            {
                mxn.ContoneProfile = profileResult.FileName;
            }
            mxn.LastChangeDate = profileResult.LastChangeDate;

            // Channels are relabelled only when a mapping provider is given; with a null provider
            // no channel changes.
            if (cmp != null)
            {
                 foreach (IChannel channel in image.Channels)
                 {
                     if (cmp == null || !cmp.PreventSearchingOnOpenColorServer(channel.ChannelName))
                     {
                         // Names match case-insensitively through ToUpper, either directly or with
                         // the "Multi ICC: " prefix; for example a result name "Orange" matches a
                         // channel color "orange" or "Multi ICC: ORANGE".
                         if (profileResult.ColorNames.Exists(new Predicate<String>(delegate(String c) { return (c.ToUpper() == channel.ColorDefinition.ColorName.ToUpper()) ||
                              ("Multi ICC: " + c).ToUpper() == channel.ColorDefinition.ColorName.ToUpper(); })))
                         {
                             // The Contains checks keep the prefix from being added twice when a
                             // channel is visited again, so "orange" becomes "Multi ICC: orange"
                             // once.
                             if (!channel.ColorDefinition.ColorName.Contains("Multi ICC: "))
                             {
                                 channel.ColorDefinition.ColorName = "Multi ICC: " + channel.ColorDefinition.ColorName;
                             }
                             if (!channel.ChannelName.Contains("Multi ICC: "))
                             {
                                 channel.ChannelName = "Multi ICC: " + channel.ChannelName;
                             }
                             // Matching channels are also switched to the multicolored channel
                             // type, whatever type they had before.
                             channel.ColorDefinition.ChannelColor = ChannelType.ChannelMulticolored;
                         }
                     }
                 }
            }
        }

        public string SendReportToOpenColorService(IJob job)
        {
            return String.Empty;
        }

        /// <summary>
        /// Extension whose same-named file with GamutXrgaExtensionConstStr is preferred when it
        /// exists on disk.
        /// </summary>
        private static readonly string GamutNonXrgaExtensionConstStr = ".csc";
        private static readonly string GamutXrgaExtensionConstStr = ".xcsc";
        
        /// <summary>
        /// Returns an empty string for a null job or color process, otherwise a gamut file from the
        /// calibration container, falling back to the job's printer ICC path whenever no container
        /// or no gamut file is found.
        /// </summary>
        public static String GetOutputGamutFile(IJob job, ICaliContainerPool caliContainers)
        {
            //по умолчанию - нулевое значение
            if (job == null)
                return String.Empty;

            if (job.ColorProcess == null)
                return String.Empty;

            // This ICC path is the fallback for every later exit.
            string outputGamutFilePath = job.ColorProcess.PrinterICC;

            // для ICC-профилей - возвращаем следующее значение
            if (caliContainers == null)
                return outputGamutFilePath;

            if (job.ColorProcess.CaliContainerID == Guid.Empty)
                return outputGamutFilePath;

            // ищем калибратор с таким идентификатором
            CaliContainer caliContainer = caliContainers.Get(job.ColorProcess.CaliContainerID);

            if (caliContainer == null)
                return outputGamutFilePath;

            if (caliContainer.Details == null)
                return outputGamutFilePath;

            // Three candidates kept separately so the priority is applied after the loop, not by
            // detail order.
            string gamutFile = String.Empty;
            string spotGamutFile = String.Empty;
            string spotUvGamutFile = String.Empty;

            // ищем в первую очередь gamut-файл для измерящего устройства D505
            foreach (CaliContainerDetail caliContainerDetail in caliContainer.Details)
            {
                // devices D50/UVFilter = false
                if (caliContainerDetail.Measurement.DeviceType == MeasurementDeviceType.D505 &&
                    !caliContainerDetail.Measurement.UVFilter && !String.IsNullOrEmpty(caliContainerDetail.GamutFile))
                {
                    // A D505 detail without UV filter wins outright and stops the search, even if
                    // spot device details came earlier.
                    gamutFile = caliContainerDetail.GamutFile;
                    break;
                }
                else if (caliContainerDetail.Measurement.DeviceType == MeasurementDeviceType.Edison2100Desk ||
                        caliContainerDetail.Measurement.DeviceType == MeasurementDeviceType.EdisonFS840TableTop ||
                        caliContainerDetail.Measurement.DeviceType == MeasurementDeviceType.GretagMacbethFS840TableTop)
                {
                    // Details without a gamut file are skipped, so an empty entry never hides a
                    // later one.
                    if (!String.IsNullOrEmpty(caliContainerDetail.GamutFile))
                    {
                        // For the spot devices only the first UV and the first non-UV gamut file
                        // are kept.
                        if (caliContainerDetail.Measurement.UVFilter)
                        {
                            if (String.IsNullOrEmpty(spotUvGamutFile))
                            {
                                spotUvGamutFile = caliContainerDetail.GamutFile;
                            }
                        }
                        else
                        {
                            if (String.IsNullOrEmpty(spotGamutFile))
                            {
                                spotGamutFile = caliContainerDetail.GamutFile;
                            }
                        }
                    }
                }
            }

            // Priority when no D505 file was found: a non-UV spot device file, then a UV one; if
            // neither exists the ICC path stays.
            if (String.IsNullOrEmpty(gamutFile))
            {
                if (!String.IsNullOrEmpty(spotGamutFile))
                {
                    gamutFile = spotGamutFile;
                }
                else if (!String.IsNullOrEmpty(spotUvGamutFile))
                {
                    gamutFile = spotUvGamutFile;
                }
            }

            if (!String.IsNullOrEmpty(gamutFile))
            {
                // The strict length check means a name consisting only of ".csc" is never
                // rewritten.
                if (gamutFile.Length > GamutNonXrgaExtensionConstStr.Length)
                {
                    // The extension comparison is case-sensitive; for "C:\g\paper.csc" the cut
                    // starts at index 10, giving "C:\g\paper" plus ".xcsc".
                    int beginToCut = gamutFile.Length - GamutNonXrgaExtensionConstStr.Length;
                    if (gamutFile.Substring(beginToCut) == GamutNonXrgaExtensionConstStr)
                    {
                        string nonXrgaXrgaGamut = gamutFile.Substring(0, beginToCut);
                        nonXrgaXrgaGamut += GamutXrgaExtensionConstStr;

                        // The replacement is used only if that file exists, otherwise the ".csc"
                        // path is returned.
                        if (File.Exists(nonXrgaXrgaGamut))
                        {
                            gamutFile = nonXrgaXrgaGamut;
                        }
                    }
                }

                outputGamutFilePath = gamutFile;
            }

            return outputGamutFilePath;
        }

        /// <summary>
        /// Returns true only when at least one new detail was added and the job's spot set items
        /// were rewritten; VisitJob relies on this to decide on the spot color info update.
        /// </summary>
        private bool CreateSpotColorDetail(MxnProfileResult profileResult, IJob job, IImage image)
        {
            
            // Results without CxF data leave the pool and the job untouched.
            if (!profileResult.HasCxfData) return false;

            // remove OC spot colors whose context job no longer exists
            SpotColor[] spotColors = _wfSystem.WorkflowPools.SpotColorPool.GetContextSpotColors(Guid.Empty);
            foreach (SpotColor spotColor in spotColors)
            {
                // Only spot colors named "OpenColor Cxf" from other jobs are considered, and the
                // database is queried only when the first two conditions hold; those whose job
                // state no longer exists are removed.
                if (spotColor.ContextID != job.ID && (spotColor.Name == "OpenColor Cxf") &&
                    _wfSystem.SystemDB.Entities.JobState.Get(spotColor.ContextID) == null)
                {
                    _wfSystem.WorkflowPools.SpotColorPool.RemoveContextSpotColorsByContextID(spotColor.ContextID);
                }
            }

            // The job's spot color is found by context id alone; entries removed above belong to
            // other jobs, so they cannot be matched here.
            SpotColor sc = Array.Find(spotColors, s => s.ContextID == job.ID);

            // A new spot color gets a fresh id, the fixed name and the job as context.
            if (sc == null)
            {
                sc = _wfSystem.WorkflowPools.SpotColorPool.CreateSpotColor();
                sc.ID = Guid.NewGuid();
                sc.Name = "OpenColor Cxf";
                sc.ContextID = job.ID;
                sc.GetFirstDetail();
                // The detail GetFirstDetail returns is removed, so the new spot color's details
                // come only from the CxF data below.
                sc.RemoveDetail(sc.GetFirstDetail().ID, _wfSystem.WorkflowPools.CaliContainers);
            }

            // Stays false when every library name already has a detail, which makes the method
            // return false.
            bool spotColorAdded = false;

            List<ISpotSetItem> list = new List<ISpotSetItem>();

            foreach (SpotColorDbCalculateData v in profileResult.SpotData)
            {
                // Details are matched on Version against the library name, so a name already
                // recorded reuses its detail (listed again, unchanged) instead of adding a duplicate.
                SpotColorDetail scd = Array.Find(sc.GetDetails(), sd => sd.Version == v.Name);
                if (scd == null)
                {
                    // Set only for details created here; reused details are still listed but do
                    // not count as added.
                    spotColorAdded = true;

                    scd = sc.AddNewDetail(_wfSystem.WorkflowPools.CaliContainers);

                    scd.Version = v.Name;
                    // The detail points to the library file inside the result's folder.
                    scd.InputPath = System.IO.Path.Combine(profileResult.Path, v.SpotColorDb3File);
                    scd.SelectedSpotColor = v.Name;
                    scd.SpotSetType = SpotDbType.File;
                    scd.CaliContainerIDs.Clear();
                    // The detail is tied to exactly the job's current calibration container.
                    scd.CaliContainerIDs.Add(job.ColorProcess.CaliContainerID);
                }

                // Each item references the detail's path, version and id; every entry gets an
                // item, new or reused.
                SpotSetItem cxfItem = new SpotSetItem(0, true, sc.Name, scd.InputPath, scd.Version, false, String.Empty, SpotDbType.File, scd.ID);

                // Inserting at the front reverses the order: SpotData A, B, C gives items C, B, A.
                list.Insert(0, cxfItem);
                               
            }

            // With nothing new, the built items are dropped and job.SpotSetItems keeps its current
            // list.
            if (!spotColorAdded)
            {
                return false;
            }

            // A copy is edited so the job's list is replaced in one assignment at the end.
            var itemsList = new List<ISpotSetItem>(job.SpotSetItems);

            // Old items of this spot color and items of type None are removed before the new ones
            // are prepended, so the CxF items appear once and first.
            itemsList.RemoveAll(s => s.Name == sc.Name);
            itemsList.RemoveAll(s => s.SpotSetType == QUARORIO.CPTypes.SpotColors.SpotDbType.None);

            itemsList.InsertRange(0, list);

            // The pool is updated before the items are prepared and assigned to the job.
            _wfSystem.WorkflowPools.SpotColorPool.UpdateSpotColorPool(sc);
            _wfSystem.SpotSetTool.PrepareSpotSetItems(itemsList);
            job.SpotSetItems = itemsList;

            return true;
        }

        //Получить список активных стрипов из переданного фрема. Если стрипы не найдены - null
        private static List<Guid> GetStripIdsFromFrame(IFrame frame)
        {   
            List<Guid> froupStripsIds = null;
            // Only the elements in ReadOnlyChildsList are inspected, with no recursion into them.
            foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
            {
                if (jobElement is IStrip)
                {
                    IStrip strip = jobElement as IStrip;
                    if (strip.Active)
                    {
                        if (froupStripsIds == null)
                        {
                            froupStripsIds = new List<Guid>();
                        }
                        froupStripsIds.Add(strip.ID);
                    }
                }
            }
            return froupStripsIds;
        }

        /// <summary>
        /// Builds a ProofControlData document with one Measurement element holding job and image
        /// names and ids, the job state and message, and the machine name.
        /// </summary>
        private static string GetImageXml(IJob job,
                                          IImage image)
        {
            string message = "";

            // Writer calls must stay in this order: every WriteStartElement needs a matching
            // WriteEndElement before WriteEndDocument.
            XmlTextWriterString objXMLWriter = new XmlTextWriterString();
            objXMLWriter.WriteStartDocument();
            objXMLWriter.WriteStartElement("ProofControlData");
            objXMLWriter.WriteStartElement("Measurement");
            objXMLWriter.WriteElementString("JobName", job.Name);
            objXMLWriter.WriteElementString("JobID", job.ID.ToString());
            objXMLWriter.WriteElementString("ImageName", image.Name);
            objXMLWriter.WriteElementString("ImageID", image.ID.ToString());
            objXMLWriter.WriteElementString("State", job.State.ToString());
            objXMLWriter.WriteElementString("Message", job.Message);

            objXMLWriter.WriteStartElement("AdditionalInfo");
            objXMLWriter.WriteElementString("ComputerName", System.Environment.MachineName);
            objXMLWriter.WriteEndElement();
            
            // The two end calls close Measurement and then ProofControlData.
            objXMLWriter.WriteEndElement();
            objXMLWriter.WriteEndElement();
            objXMLWriter.WriteEndDocument();
            message = objXMLWriter.GetXml();
            return message;
        }
        
        /// <summary>
        /// Returns only the frames that FrameUtil.IsImageFrame accepts.
        /// </summary>
        private List<IFrame> GetJobImageFrames(IJob job)
        {
            List < IFrame > jobFrames;

            if (_wfSystem.SystemDB.Entities.Frames.ReadFrames(job.ID, out jobFrames))//Получаем Все фреймы-группы из заданного Job
            {
                return jobFrames.FindAll(delegate(IFrame frame) { return QUARORIO.CacheStructure.Utilities.FrameUtil.IsImageFrame(frame); });                
            }
            // A failed read gives an empty list rather than null, so callers can iterate without
            // checks.
            return new List<IFrame>();   
        }

        /// <summary>
        /// Returns null when the pool or id is missing, the detail cannot be resolved or the detail
        /// has no MXN value.
        /// </summary>
        public static MxnStandardProperties GetImageMxnProperties(Guid standardDetailId, IStandardPool standardPool)
        {
            if (standardPool == null) return null;
            if (standardDetailId == Guid.Empty) return null;

            Guid standardId = Guid.Empty;
            // The context lookup runs only if the normal lookup fails; with both failing the
            // standard id is treated as not found.
            if (!standardPool.GetStandardIDForStdDetail(standardDetailId, out standardId).Succeeded &&
                !standardPool.GetContextStandardIDForStdDetail(standardDetailId, out standardId).Succeeded)
            {
                // Any id written by a failed lookup is discarded.
                standardId = Guid.Empty;
            }
            if (standardId == Guid.Empty) return null;

            // The standard is likewise looked up among normal standards first, then among context
            // standards.
            Standard standard = standardPool.GetStandard(standardId);

            if (standard == null)
            {
                standard = standardPool.GetContextStandard(standardId);
                if (standard == null) return null;
            }

            StandardDetail detail = standard.GetDetail(standardDetailId);

            if (detail == null) return null;

            // A detail without an MXN value yields null even when MXNProperties is set.
            if (String.IsNullOrEmpty(detail.MXN)) return null;

            return detail.MXNProperties;
        }
    }
}
