/*
 * Collects a snapshot of one print job as display strings, plus lists of per-image,
 * protocol-message and color-standard entries. The two-argument constructor fills most fields from
 * the job, the system pools, the system defaults and the job database. Image parameters come from
 * the frames' image children, and usage figures come from accounting data. Messages come from
 * parsing the job protocol XML. The one-argument constructor leaves every field empty for callers
 * to fill through the properties. State, printed time, printer standard, profile, ICC settings,
 * per-image usage, user, PDF format, output intent and the Standards list are never set by either
 * constructor.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Logger;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace QUARORIO.CP.Logger
{
    public class LogJobInfo : ILogJobInfo
    {
        /// <summary>
        /// String fields start as empty strings and list fields as empty lists, so reading a
        /// property that was never set yields an empty value, not null.
        /// </summary>
        private string _jobId = string.Empty;
        private string _jobName = string.Empty;
        private string _jobState = string.Empty;
        private string _jobType = string.Empty;
        private string _nestingTemplate = string.Empty;
        private string _printer = string.Empty;
        private string _printerStandard = string.Empty;
        private string _mxProfile = string.Empty;
        private string _iccSettings = string.Empty;
        private string _jobFrameWidth = string.Empty;
        private string _jobFrameHeight = string.Empty;
        private string _created = string.Empty;
        private string _printed = string.Empty;
        private string _priority = string.Empty;
        private string _copies = string.Empty;
        private string _mediaUsagePerJob = string.Empty;
        private string _mediaUsagePerImage = string.Empty;
        private string _inkUsagePerJob = string.Empty;
        private string _inkUsagePerImage = string.Empty;
        private string _usedMediaType = string.Empty;
        private string _userId = string.Empty;
        private string _PDFFormat = string.Empty;
        private string _embeddedOutputIntent = string.Empty;
        private List<ImageParams> _images = new List<ImageParams>();
        private List<MessageParams> _messages = new List<MessageParams>();
        private List<StandardParams> _standards = new List<StandardParams>();

        /// <summary>
        /// The helpers read pools, defaults and the database through this reference, so it must be
        /// assigned before any of them runs.
        /// </summary>
        private ICPSystem _cpSystem;
        private bool _isOpenColorProfileUsed;

        public string JobId
        {
            get => _jobId;
            set => _jobId = value;
        }

        public string JobName
        {
            get => _jobName;
            set => _jobName = value;
        }

        public string JobState
        {
            get => _jobState;
            set => _jobState = value;
        }

        public string JobType
        {
            get => _jobType;
            set => _jobType = value;
        }

        public string NestingTemplate
        {
            get => _nestingTemplate;
            set => _nestingTemplate = value;
        }

        public string Printer
        {
            get => _printer;
            set => _printer = value;
        }

        public string PrinterStandard
        {
            get => _printerStandard;
            set => _printerStandard = value;
        }

        public string MxProfile
        {
            get => _mxProfile;
            set => _mxProfile = value;
        }

        public string IccSettings
        {
            get => _iccSettings;
            set => _iccSettings = value;
        }

        public string JobFrameWidth
        {
            get => _jobFrameWidth;
            set => _jobFrameWidth = value;
        }

        public string JobFrameHeight
        {
            get => _jobFrameHeight;
            set => _jobFrameHeight = value;
        }

        public string Created
        {
            get => _created;
            set => _created = value;
        }

        public string Printed
        {
            get => _printed;
            set => _printed = value;
        }

        public string Priority
        {
            get => _priority;
            set => _priority = value;
        }

        public string Copies
        {
            get => _copies;
            set => _copies = value;
        }

        public string MediaUsagePerJob
        {
            get => _mediaUsagePerJob;
            set => _mediaUsagePerJob = value;
        }

        public string MediaUsagePerImage
        {
            get => _mediaUsagePerImage;
            set => _mediaUsagePerImage = value;
        }

        public string InkUsagePerJob
        {
            get => _inkUsagePerJob;
            set => _inkUsagePerJob = value;
        }

        public string InkUsagePerImage
        {
            get => _inkUsagePerImage;
            set => _inkUsagePerImage = value;
        }

        public string UsedMediaType
        {
            get => _usedMediaType;
            set => _usedMediaType = value;
        }

        public string UserId
        {
            get => _userId;
            set => _userId = value;
        }

        public string PDFFormat
        {
            get => _PDFFormat;
            set => _PDFFormat = value;
        }

        public string EmbeddedOutputIntent
        {
            get => _embeddedOutputIntent;
            set => _embeddedOutputIntent = value;
        }

        public List<MessageParams> Messages
        {
            get => _messages;
            set => _messages = value;
        }

        public List<ImageParams> Images
        {
            get => _images;
            set => _images = value;
        }

        public List<StandardParams> Standards
        {
            get => _standards;
            set => _standards = value;
        }

        public bool IsOpenColorProfileUsed
        {
            get => _isOpenColorProfileUsed;
            set => _isOpenColorProfileUsed = value;
        }

        public LogJobInfo(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public LogJobInfo(ICPSystem cpSystem, IJob job)
        {
            // This is assigned first because every helper called below dereferences it.
            _cpSystem = cpSystem;
            _jobId = job.SerialNumber;
            _jobName = job.Name;
            _jobType = RetrieveJobType(job);
            _nestingTemplate = GetNestingTemplate(job.NestingTemplateID);
            _printer = GetPrinter(job.Printer);
            // Sizes, dates, priority and copies are stored with ToString, so their text follows
            // the current culture's formatting.
            _jobFrameWidth = job.Layout.Width.ToString();
            _jobFrameHeight = job.Layout.Height.ToString();
            _created = job.Created.ToString();
            _usedMediaType = GetMediaType(job.Printer);
            _priority = job.Priority.ToString();
            _copies = job.Copies.ToString();
            // This fills _images with one entry per image; each entry looks up its own color
            // standard.
            MakeImageParams(job);
            // The out arguments write straight into the job-level fields; both stay empty when no
            // usage was recorded.
            RetrieveMediaAndInkUsage(job, out _mediaUsagePerJob, out _inkUsagePerJob);
            AddMessagesParameters(job);
            _isOpenColorProfileUsed = CheckForUsedOpenColorProfiles(job);
        }

        /// <summary>
        /// Both outputs stay empty unless the accounting record reports that usage was recorded.
        /// </summary>
        private void RetrieveMediaAndInkUsage(IJob job, out string mediaUsage, out string inkUsage)
        {
            mediaUsage = string.Empty;
            inkUsage = string.Empty;

            double mediaSize, inkSquare;
            bool isUsageRecorded;

            _cpSystem.SystemDB.DBGUI.GetJobAccountingData(job.ID, out mediaSize, out inkSquare, out isUsageRecorded);

            if (isUsageRecorded)
            {
                // The stored media area is treated as square meters and converted to the default
                // area unit. The unit label is square meters only for that unit; any other default
                // unit gets the square-feet label. Ink area is formatted unconverted.
                mediaSize = CPTypes.StaticFct.UnitConverter.Convert(mediaSize, AreaUnit.MeterSq, _cpSystem.SystemDefaults.DefaultAreaUnit);
                string areaUnitName = _cpSystem.SystemDefaults.DefaultAreaUnit == AreaUnit.MeterSq
                    ? Resources.sqrm
                    : Resources.sqrft;

                mediaUsage = Resources.JobAccountingMediaUsageFormat(mediaSize, areaUnitName);
                inkUsage = Resources.JobAccountingInkUsageFormat(inkSquare);
            }
        }

        /// <summary>
        /// Reads the job's protocol text and turns qualifying protocol entries into MessageParams
        /// appended to Messages.
        /// </summary>
        private void AddMessagesParameters(IJob job)
        {
            string jobProtocol = string.Empty;
            _cpSystem.SystemDB.DBGUI.GetJobProtocol(job.ID, JobProtocol.JobProtocolFilter.ProtocolOnly, out jobProtocol);

            XmlDocument xd = new XmlDocument();
            try
            {
                // LoadXml throws XmlException for empty or malformed text; the catch below
                // swallows it, so Messages is left unchanged and construction continues.
                xd.LoadXml(jobProtocol);
                XmlNodeList entries = xd.SelectNodes("/JobProtocol/Entry");

                for (int i = 0; i < entries.Count; i++)
                {
                    XmlNode messageNode = entries[i].SelectSingleNode(@"Results/OperationResult/UserMessage");
                    XmlNode stateNode = entries[i].SelectSingleNode(@"State");

                    // An entry counts only if it has both a State node and a non-empty UserMessage
                    // under Results/OperationResult; other entries are skipped.
                    if (messageNode != null && stateNode != null && !string.IsNullOrEmpty(messageNode.InnerText))
                    {
                        MessageParams messageParams = new MessageParams();
                        messageParams.State = stateNode.InnerText;
                        messageParams.MessageText = messageNode.InnerText;
                        Messages.Add(messageParams);
                    }
                }
            }
            catch (XmlException) { }
        }

        /// <summary>
        /// Images are gathered only one level inside frames that are direct children of the job;
        /// elements nested deeper, or images placed directly under the job, are not seen.
        /// </summary>
        private void MakeImageParams(IJob job)
        {
            List<IImage> operationImages = new List<IImage>();
            foreach (IJobElement jobElement in job.ReadOnlyChildsList)
            {
                IFrame frame = jobElement as IFrame;
                if( frame != null )
                {
                    foreach( IJobElement imageElement in frame.ReadOnlyChildsList )
                    {
                        IImage image = imageElement as IImage;
                        if (image != null)
                        {
                            operationImages.Add(image);
                        }
                    }
                }
            }

            // If PrepareData rejects the image list with ArgumentException, frameInfos stays null
            // and every file name falls back to the bare image name.
            Dictionary<Guid, CPTypes.FrameInfoHelper.FrameItem> frameInfos = null;
            try
            {
                frameInfos = FrameInfoHelper.FrameInfoTool.PrepareData(operationImages, null);
            }
            catch (ArgumentException)
            {
                // ignored
            }

            foreach (var img in operationImages)
            {
                ImageParams imgParameters = new ImageParams();
                imgParameters.Id = img.ID.ToString();
                imgParameters.FileName = RetrieveImageFileName(img, frameInfos);
                imgParameters.Type = ImageTool.RetrieveImageType(img);
                imgParameters.Width = img.Layout.Width.ToString();
                imgParameters.Height = img.Layout.Height.ToString();
                imgParameters.ColorSpace = ChannelHelper.RetrieveImageColorSpace(img);
                imgParameters.InkUsagePerImage = string.Empty;
                imgParameters.MediaUsagePerImage = string.Empty;
                imgParameters.UserId = string.Empty;

                // A null or empty embedded profile name is shown as the localized "None" text.
                if (string.IsNullOrEmpty(img.SourceImageDescription.EmbeddedProfileName))
                {
                    imgParameters.EmbeddedOutputIntent = Resources.None;
                }
                else
                {
                    imgParameters.EmbeddedOutputIntent = img.SourceImageDescription.EmbeddedProfileName;
                }

                // Only the XoneXthree processing mode yields "X1/X3"; every other mode is shown as
                // "None".
                if (img.ProcessPDF == PDFProcessing.XoneXthree)
                {
                    imgParameters.PDFFormat = "X1/X3";
                }
                else
                {
                    imgParameters.PDFFormat = Resources.None;
                }

                // GetStandard walks the whole job tree again for each image to find the one with
                // this ID.
                imgParameters.Standard = GetStandard(job, img.ID);

                _images.Add(imgParameters);
            }
        }

        /// <summary>
        /// Builds the display name from the image name plus a suffix taken from its frame info.
        /// With no frame info, or no children, the bare name is returned.
        /// </summary>
        private string RetrieveImageFileName(IImage imgDef, Dictionary<Guid, CPTypes.FrameInfoHelper.FrameItem> frameInfos)
        {
            StringBuilder fileName = new StringBuilder();
            fileName.Append(imgDef.Name);

            if (frameInfos != null)
            {
                var frameInfo = frameInfos[imgDef.ID];
                if ((frameInfo != null) && (frameInfo.Children.Count > 0))
                {
                    // A single child adds the multipage suffix with that child's page number.
                    // Several children add the "combined from files" label and then their names.
                    // For children "a" and "b" the appended text is " a ,b", because the comma is
                    // written after the separating space.
                    if (frameInfo.Children.Count == 1)
                    {
                        fileName.Append(string.Format(Resources.LogJobInfo_RetriveImageFileName_MultipagePageNumber, frameInfo.Children[0].Page));
                    }
                    else
                    {
                        fileName.Append(Resources.LogJobInfo_RetriveImageFileName_CombinedFromFiles);
                        bool first = true;
                        foreach (CPTypes.FrameInfoHelper.ChildItem child in frameInfo.Children)
                        {
                            fileName.Append(" ");
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                fileName.Append(",");
                            }

                            fileName.Append(child.ChildName);
                        }
                    }
                }
            }

            return fileName.ToString();
        }

        /// <summary>
        /// Defaults to the manual job type, which is also the result for a null job. The first
        /// frame with a non-empty WorkflowID switches the result to the workflow type and stops the
        /// scan.
        /// </summary>
        private string RetrieveJobType(IJob job)
        {
            string jobType = Resources.GUIElements_JobDetailsBaseInfo_JobType_Manual;

            if (job != null)
            {
                IList<IJobElement> childsList = job.ReadOnlyChildsList;
                for (int i = 0; i < childsList.Count; i++)
                {
                    IFrame frame = childsList[i] as IFrame;
                    if (frame != null)
                    {
                        if (frame.WorkflowID != Guid.Empty)
                        {
                            jobType = Resources.Workflow;
                            break;
                        }
                    }
                }
            }

            return jobType;
        }

        /// <summary>
        /// Resolves printer, then media, then paper type; if the printer or the paper type is not
        /// found, the result is an empty string.
        /// </summary>
        private string GetMediaType(Guid printerId)
        {
            string mediaType = string.Empty;

            var printerWithPE = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            if (printerWithPE != null)
            {
                var paperType = _cpSystem.SystemPools.PaperPool.GetPaperType(printerWithPE.Media.PaperType);
                if (paperType != null)
                {
                    mediaType = paperType.Name;
                }
            }

            return mediaType;
        }

        /// <summary>
        /// Returns an empty StandardParams when the job, its child list or the image ID is not
        /// found. Otherwise it is filled from the matching image's color process.
        /// </summary>
        private StandardParams GetStandard(IJob job, Guid imageId)
        {
            StandardParams standardParams = new StandardParams();
            if ((job != null) && (job.ReadOnlyChildsList != null))
            {
                foreach (IJobElement jobElement in job.ReadOnlyChildsList)
                {
                    if (jobElement is IFrame)
                    {
                        foreach (IJobElement frameElement in (jobElement as IFrame).ReadOnlyChildsList)
                        {
                            IImage currentImage = frameElement as IImage;
                            if (currentImage != null && currentImage.ID == imageId)
                            {
                                // The image's color process must hold an MX, an MXN and an ICC
                                // profile. First throws InvalidOperationException if one is
                                // absent, and nothing here catches it. The as casts give null if a
                                // matched profile is not of the expected interface.
                                var profileMX = currentImage.ColorProcess.Profiles.First(item => item.ProfileType == CPTypes.ColorProcessing.ProfileType.MxProfile) as CPTypes.ColorProcessing.IMX;
                                var profileMXN = currentImage.ColorProcess.Profiles.First(item => item.ProfileType == CPTypes.ColorProcessing.ProfileType.MxnProfile) as CPTypes.ColorProcessing.IMXN;
                                var profileICC = currentImage.ColorProcess.Profiles.First(item => item.ProfileType == CPTypes.ColorProcessing.ProfileType.ICCProfile) as CPTypes.ColorProcessing.IICC;

                                standardParams.StandardName = currentImage.ColorProcess.StandardName;

                                // ICC
                                standardParams.Engine = profileICC.Engine.ToString();
                                // InUse flags and enum values are kept as their ToString text, for
                                // example "True" or an enum member name.
                                standardParams.InputProfile = profileICC.InputProfile;
                                standardParams.IccSettingsInUse = profileICC.InUse.ToString();
                                standardParams.OutputProfile = profileICC.OutputProfile;
                                standardParams.RenderingIntent = profileICC.RenderingIntent.ToString();
                                standardParams.UseEmbededIcc = profileICC.UseEmbeddedICC.ToString();

                                // MX
                                standardParams.ContoneProfil = profileMX.ContoneProfile;
                                standardParams.DotProfProfil = profileMX.DotProofProfile;
                                standardParams.IccCahracterizationProfil = profileMX.ICCCharacterizationProfile;
                                standardParams.MxProfileInUse = profileMX.InUse.ToString();

                                // MXN
                                standardParams.MxnContoneProfil = profileMXN.ContoneProfile;
                                standardParams.MxnDotProfProfil = profileMXN.DotProofProfile;
                                standardParams.MxnIccCahracterizationProfil = profileMXN.ICCCharacterizationProfile;
                                standardParams.MxnProfileInUse = profileMXN.InUse.ToString();
                            }
                        }
                    }
                }
            }

            return standardParams;
        }

        /// <summary>
        /// Formats as "type: name"; for example, type "T" and name "N" give "T: N". An ID not found
        /// in the pool gives an empty string.
        /// </summary>
        private string GetPrinter(Guid printerId)
        {
            string printerName = string.Empty;

            var printerWithPE = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            if (printerWithPE != null)
            {
                printerName = string.Format("{0}: {1}", printerWithPE.PrinterTypeName, printerWithPE.PrinterName);
            }

            return printerName;
        }

        /// <summary>
        /// Uses the template name, or the localized no-nesting text when the pool returns null for
        /// the ID, including when the job has no template.
        /// </summary>
        private string GetNestingTemplate(Guid nestingTemplateId)
        {
            string jobNesting = string.Empty;
            INestingTemplate nestingTemplate = _cpSystem.SystemPools.NestingTemplatePool.GetNestingTemplate(nestingTemplateId);

            if (nestingTemplate != null)
            {
                jobNesting = nestingTemplate.Name;
            }
            else
            {
                jobNesting = Resources.NoNesting;
            }

            return jobNesting;
        }

        /// <summary>
        /// Only frames that FrameUtil accepts as image frames are checked, and within each only its
        /// first image child. The method returns true at the first image whose standard definition
        /// is OpenColor, and false when none match.
        /// </summary>
        private bool CheckForUsedOpenColorProfiles(IJob job)
        {
            foreach (IJobElement child in job.ReadOnlyChildsList)
            {
                IFrame frame = child as IFrame;

                if (frame != null && FrameUtil.IsImageFrame(frame))
                {
                    IJobElement image = frame.ReadOnlyChildsList.FirstOrDefault(x => x is IImage);

                    if (image != null && (image as IImage).ColorProcess.TypeOfStandardDefinition == CPTypes.ColorProcessing.StandardType.OpenColor) {
                        return true;
                    }
                }
            }

            return false;

        }
    }
}
