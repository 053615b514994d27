/*
 * Builds an HTML job-status notification for one print job and sends it through an email client,
 * with an optional job preview image and proof control reports attached. The constructor
 * subscribes to the client's EmailSent event. Init must supply a preview requestor before
 * StartProcessing whenever preview notifications are enabled. StartProcessing can first request a
 * preview, blocking until OnPreview signals a shared AutoResetEvent after saving a JPEG into a
 * temporary folder. It then assembles the XML body from job, image and proof control details and
 * sends it asynchronously. The EmailSent callback records the outcome and raises
 * ProcessingFinished, and Dispose removes the temporary folders created for the preview and
 * attachments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;

using BasicTools;
using BasicTools.Logging;
using BasicTypes.Emailing;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Tools;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Sends a single status email for one job. Temporary files are created in per-message folders,
    /// and Dispose or the finalizer removes those folders again.
    /// </summary>
    [Log("Mail")]
    public class CPJobsEmailSender : TraceBase<CPJobsEmailSender>, IDisposable
    {
        #region Members

        private readonly IJob _job;
        private readonly ICPSystem _cpSystem;
        private IEmailClient _emailClient;
        /// <summary>
        /// When true, StartProcessing creates a preview, attaches the preview and proof control
        /// reports, and always fills the event name line in the body.
        /// </summary>
        private bool _doSendPrintProofVerificationEmailNotification;

        private IPreviewRequestor _previewRequestor;
        /// <summary>
        /// Starts unsignalled. OnPreview sets it after each successful save, and CreatePreview
        /// waits on it.
        /// </summary>
        private AutoResetEvent _previewSync;
        /// <summary>
        /// Full path of the saved preview JPEG inside its own GUID-named temp folder. It is null or
        /// empty when no preview was saved.
        /// </summary>
        private string _previewFile;

        /// <summary>
        /// Report file paths returned by ProofControlEMail. Dispose deletes the folder that
        /// contains each of them.
        /// </summary>
        private List<string> _attachments;
        /// <summary>
        /// Results of the proof control run. They may be null or empty, which means the job counts
        /// as not verified.
        /// </summary>
        private ProofControlResult[] _results;
        private IProofControlEvaluation _proofControlEvaluation;
        private string CPVersion;

        #endregion

        #region Init

        public CPJobsEmailSender(ICPSystem cpSystem, IJob job, IEmailClient emailClient, IProofControlEvaluation proofControlEvaluation, ProofControlResult[] proofControlResults, bool doSendPrintProofVerificationEmailNotification, string cpVersion)
        {
            // Only cpSystem and job are checked for null. emailClient is not checked, and it is
            // used right away to subscribe to EmailSent.
            if (cpSystem == null)
                throw new ArgumentNullException("cpSystem");
            
            if (job == null)
                throw new ArgumentNullException("job");

            _cpSystem = cpSystem;
            _job = job;
            _emailClient = emailClient;
            // The subscription has to exist before any send, because the send is asynchronous and
            // its result arrives only through this event.
            _emailClient.EmailSent += _emailClient_EmailSent;

            _doSendPrintProofVerificationEmailNotification = doSendPrintProofVerificationEmailNotification;

            _previewSync = new AutoResetEvent(false);
            _proofControlEvaluation = proofControlEvaluation;
            _results = proofControlResults;
            CPVersion = cpVersion;
        }

        ~CPJobsEmailSender()
        {
            // The finalizer path runs the same file cleanup, so the temp folders are still removed
            // if Dispose was never called.
            this.Dispose(false);
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deletes the entire folder that holds the preview and each attachment, not just the
        /// single file, because each one was written into a folder created for it. Deletion errors
        /// are traced and ignored, so disposal never throws. The fields are cleared afterwards, so
        /// a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!string.IsNullOrEmpty(_previewFile))
            {
                try
                {
                    if (Directory.Exists(Path.GetDirectoryName(_previewFile)))
                    {
                        // Recursive delete: any other file placed in the same folder is removed
                        // too.
                        Directory.Delete(Path.GetDirectoryName(_previewFile), true);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(e.ToString());
                }

                _previewFile = null;
            }

            if (_attachments != null && _attachments.Count > 0)
            {
                foreach (string f in _attachments)
                {
                    try
                    {
                        if (Directory.Exists(Path.GetDirectoryName(f)))
                        {
                            Directory.Delete(Path.GetDirectoryName(f), true);
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.TraceError(e.ToString());
                    }
                }

                _attachments = null;
            }
        }

        #endregion

        #region Methods

        public event EventHandler ProcessingFinished;

        /// <summary>
        /// The handler is copied to a local first, so the null check and the invoke see the same
        /// delegate even if subscribers change in between.
        /// </summary>
        private void OnProcessingFinished()
        {
            var handler = ProcessingFinished;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Both steps run synchronously on the caller's thread. With previews enabled,
        /// CreatePreview can block for a minute or longer before the mail is built.
        /// </summary>
        public void StartProcessing()
        {
            if (_doSendPrintProofVerificationEmailNotification)
            {
                // A preview failure or timeout does not stop the mail. It only leaves _previewFile
                // empty, and the image is then not attached.
                CreatePreview();
            }
            SendJobStatusEmail();
        }

        public void Init(IPreviewRequestor previewRequestor)
        {
            _previewRequestor = previewRequestor;
            // Asks the requestor to always produce job previews so that CreatePreview receives an
            // image. This must run before StartProcessing whenever the preview flag is set.
            _previewRequestor.JobPreviewAlways = true;
        }

        /// <summary>
        /// Called by the email client once the asynchronous send finishes. A non-null Error picks
        /// the failure event text and logs error traces, otherwise the success texts are used.
        /// Imported and normal jobs each get their own event message. ProcessingFinished is raised
        /// in both cases.
        /// </summary>
        private void _emailClient_EmailSent(object sender, SentEmailEventArgs e)
        {
            if (e.Error != null)
            {
                if (_job.IsImported)
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed, _job.Name));
                }
                else
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_JobWithNameStatusEmail_SendingFailed, _job.Name));
                }

                this.Trace(TraceLevels.Error, e.Error.ToString());
                if (!string.IsNullOrEmpty(e.Message))
                {
                    this.Trace(TraceLevels.Error, "Email error message " + e.Message);
                }
                this.Trace(TraceLevels.Error, "Email Id " + e.MessageID.ToString());
            }
            else
            {
                if (_job.IsImported)
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_ImportedJobWithNameStatusEmail_Sent, _job.Name));
                }
                else
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_JobWithNameStatusEmail_Sent, _job.Name));
                }

                if (!string.IsNullOrEmpty(e.Message))
                {
                    this.Trace(TraceLevels.Info, "Email message" + e.Message);
                }

                this.Trace(TraceLevels.Info, "Email ID " + e.MessageID.ToString());
            }

            // Raised only from this callback. When SendJobStatusEmail throws because the client
            // returned an error string, that error reaches the caller instead.
            OnProcessingFinished();
        }

        /// <summary>
        /// Receives preview images from the requestor. The first call creates a GUID-named folder
        /// under the temp path and fixes the file name with a .jpg extension. Later calls overwrite
        /// the same file.
        /// </summary>
        public void OnPreview(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(_previewFile))
                {
                    string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), @"QUARORIO_Temp");
                    path = System.IO.Path.Combine(path, Guid.NewGuid().ToString());

                    Directory.CreateDirectory(path);

                    //Crate a new path to the file 
                    _previewFile = System.IO.Path.Combine(path, Resources.CPEmailService_JobPreview_FileName);
                    // ChangeExtension replaces any extension that the localized file name resource
                    // might carry, so the file always ends in .jpg to match the JPEG format saved
                    // below.
                    _previewFile = System.IO.Path.ChangeExtension(_previewFile, "jpg");
                }

                //Create the preview image in the file system
                e.PreviewImage.Save(_previewFile, System.Drawing.Imaging.ImageFormat.Jpeg);

                // After successfull creating the picture let's continue
                _previewSync.Set();
            }
            catch (Exception ex)
            {
                // On failure the event is not set, so CreatePreview waits until its timeout runs
                // out. The preview folder is deleted on a best-effort basis.
                Logging.LogException(ex);

                //clean up quarorio temp directory in case that some error has happened
                try
                {
                    if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(_previewFile)))
                    {
                        System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(_previewFile), true);
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Gathers recipients, the template path, the XML body and the attachments, then hands
        /// everything to the client's SendMailAsync. A non-empty return string is treated as an
        /// immediate failure: it writes the failure application event and throws with that text.
        /// </summary>
        private void SendJobStatusEmail()
        {
            // The To list comes from the system alert email setting. If that is empty, the message
            // goes out with an empty To array.
            String toEmails = _cpSystem.SystemAlertEmail.ToEmailAddress;
            var ccEmails = string.Empty;
            var bccEmails = string.Empty;
            var fromEmails = string.Empty;
            char[] splitChars = new char[] { ';', ',' };
            string templateFile = this.DetermineTemplateFilePath("CP05GenericEmailTemplate");
            string from = _cpSystem.CP05EmailSettings.SenderEmailAddress;

            string[] to = new string[] { };
            string[] cc = new string[] { };
            string[] bcc = new string[] { };

            if (!string.IsNullOrEmpty(toEmails))
            {
                if (!string.IsNullOrEmpty(fromEmails))
                {
                    toEmails = toEmails + ", " + fromEmails;
                }
                to = toEmails.Split(splitChars);
            }

            if (!string.IsNullOrEmpty(ccEmails))
            {
                if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                {
                    ccEmails = ccEmails + ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                }

                cc = ccEmails.Split(splitChars);
            }

            if (!string.IsNullOrEmpty(bccEmails))
            {
                bcc = bccEmails.Split(splitChars);
            }
            // Built before the attachments, so the proof control section of the body and the
            // report files come from the same _results.
            string message = this.PrepareEmailTemplateXml(_job);

            List<string> attachmentPaths = new List<string>();

            if (_doSendPrintProofVerificationEmailNotification)
            {
                if (!string.IsNullOrEmpty(_previewFile))
                {
                    attachmentPaths.Add(_previewFile);
                }

                // The report files are kept in _attachments so that Dispose can delete their
                // folders once the asynchronous send no longer needs them.
                _attachments = ProofControlEMail.CreateProofControlReports(_job, _results, _proofControlEvaluation, _cpSystem.SystemDB.DBCommon);

                attachmentPaths.AddRange(_attachments);
            }

            string error = string.Empty;
            string subject = String.Format(Resources.GL_Mail_Subject_ImportJobState, _job.Name);

            // Uses the overload without attachments when there is nothing to attach, for example
            // when preview notifications are disabled.
            if (attachmentPaths.Count == 0)
            {
                error = _emailClient.SendMailAsync(_job.ID, from, to, cc, bcc, subject, templateFile, message);
            }
            else
            {
                error = _emailClient.SendMailAsync(_job.ID, from, to, cc, bcc, subject, templateFile, message, attachmentPaths.ToArray());
            }

            if (!String.IsNullOrEmpty(error))
            {
                if (_job.IsImported)
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed, _job.Name));
                }
                else
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_JobWithNameStatusEmail_SendingFailed, _job.Name));
                }

                throw new Exception(error);
            }
        }

        /// <summary>
        /// Maps a template name to the suite's app-data folder. "CP05GenericEmailTemplate" becomes
        /// &lt;app data&gt;\Email Templates\CP05GenericEmailTemplate.xslt. ChangeExtension replaces
        /// any extension already present in the name.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            string rootPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();

            string directoryName = "Email Templates";
            string directoryPath = Path.Combine(rootPath, directoryName);
            string result = Path.Combine(directoryPath, Path.ChangeExtension(templateFileName, ".xslt"));

            return result;
        }

        /// <summary>
        /// Produces the XML that the XSLT template turns into the mail body. It contains an intro,
        /// an event line, a job details block, one details block per image in each frame, and the
        /// proof control results when there are any.
        /// </summary>
        private string PrepareEmailTemplateXml(IJob job)
        {
            bool wasVerified = false;
            bool passedVerification = false;

            if (_results != null && _results.Length > 0)
            {
                wasVerified = true;
                // The job only counts as passed if every result has Passed set to true. A null
                // Passed counts as a failure. For example, results {true, null} give
                // passedVerification = false.
                passedVerification = _results.All(x => x.Passed != null && (bool)x.Passed);
            }

            string jobStateMessage = GetJobStateMessage(job, wasVerified, passedVerification);
            string strCPVersion = CPVersion;

            PrinterBase currentPrinter;
            // The printer is looked up from the pool and its Media, PrinterTypeName and
            // PrinterName are read below.
            currentPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);

            EmailSerializationClass emailSer = new EmailSerializationClass();
            
            string productCaption = _cpSystem.ProductInfo.ProductCaption;
            emailSer.Intro = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_Intro, productCaption);

            // A Waiting job names its pending user action. Other states produce a line only for
            // Error or when the preview flag is set, and in any other case Eventname stays unset.
            if (job.State == PrintStatus.Waiting && job.WaitForUserActionState == WaitForUserActionUseCase.CalibratePrinter)
            {
                emailSer.Eventname = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText, PrepareJobName(job.Name), Resources.SendEmailNotification_JobWentToTheFollowingState + Resources.UserAction_CalibratePrinter);
            }
            else if (job.State == PrintStatus.Waiting && job.WaitForUserActionState == WaitForUserActionUseCase.MediaMismatch)
            {
                emailSer.Eventname = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText, PrepareJobName(job.Name), Resources.SendEmailNotification_JobWentToTheFollowingState + Resources.UserAction_JobAndPrinterMediaMismatch);
            }
            else if (job.State == PrintStatus.Error || _doSendPrintProofVerificationEmailNotification)
            {
                emailSer.Eventname = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText, PrepareJobName(job.Name), jobStateMessage);
            }

            emailSer.Disclaimerexplanation = string.Format(Resources.PrepareEmailTemplateXml_Disclaimerexplanation, productCaption);
            emailSer.Disclaimeraction = string.Format(Resources.PrepareEmailTemplateXml_Disclaimeraction, productCaption);
            emailSer.CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress;
            emailSer.CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo;

            #region Prepare job durails
            EmailDetailsSerializationClass emailDetailSer = new EmailDetailsSerializationClass();

            emailDetailSer.Detailshead = Resources.CPEmailService_PrepareEmailTemplateXml_JobDetails;
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationDateString, DateTime.Now.ToShortDateString()));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationTimeString, DateTime.Now.ToShortTimeString()));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationJobNoString, job.SerialNumber));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_JobName, PrepareJobName(job.Name)));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationFileNamesString, GetImageName(job)));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(String.Format(Resources.CPEmailService_PrepareEmailTemplateXml_ProductVersionLabel, productCaption), strCPVersion));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationRemoteComputerName, Environment.MachineName));
            // For a media mismatch, both the media loaded in the printer and the media the job
            // expects are listed. Otherwise only the job's proof media is listed.
            if (job.State == PrintStatus.Waiting && job.WaitForUserActionState == WaitForUserActionUseCase.MediaMismatch)
            {
                emailDetailSer.Details.Add(new EmailDetailSerializationClass( Resources.PrepareEmailTemplateXml_MediaInPrinter, currentPrinter.Media.GetPaperTypeName()));
                emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_MediaInJob, _cpSystem.SystemPools.PaperPool.GetPaperTypeName(job.ColorProcess.PaperTypeID)));
            }
            else
            {
                emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationProofMediaString, _cpSystem.SystemPools.PaperPool.GetPaperTypeName(job.ColorProcess.PaperTypeID)));
            }
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationDateOfLastCalibration, GetLastCalibration(job)));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationPrinterType, currentPrinter.PrinterTypeName));
            emailDetailSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationPrinterName, currentPrinter.PrinterName));

            emailSer.EventDetails.Add(emailDetailSer);
            #endregion

            // Numbers repeated image names the same way GetImageName does. The first "logo" stays
            // "logo", the second becomes "logo (1)" and the third "logo (2)". This keeps the
            // per-image blocks consistent with the file name list.
            Dictionary<string, int> duplicatesCount = new Dictionary<string, int>();
            // Only images that are direct children of top-level frames are listed. Other elements
            // at either level are skipped.
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (!(element is IFrame elemFrame)) 
                    continue;

                foreach (IJobElement frameElement in elemFrame.ReadOnlyChildsList)
                {
                    if (!(frameElement is IImage frameImage)) 
                        continue;

                    string imageName = frameImage.Name;

                    if (duplicatesCount.ContainsKey(frameImage.Name))
                    {
                        duplicatesCount[frameImage.Name] += 1;
                    }
                    else
                    {
                        duplicatesCount.Add(frameImage.Name, 0);
                    }

                    if (duplicatesCount[frameImage.Name] > 0)
                    {
                        imageName += String.Format(" ({0})", duplicatesCount[frameImage.Name]);
                    }

                    #region Prepare image durails
                    EmailDetailsSerializationClass emailDetailsSer = new EmailDetailsSerializationClass();

                    emailDetailsSer.Detailshead = Resources.SendEmailNotificationImageDetails;
                    emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationImageNumber, elemFrame.SerialNumber));
                    emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationImageName, imageName));
                    // The stored page number is passed through the helper before display.
                    emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationPage, QuarorioImagePageNumberHelper.IncrementPageNumber(frameImage.PageNumber)));

                    // An empty StandardDetailID means no standard is set, so the file name of the
                    // profile actually used is shown. Otherwise the standard's name is shown.
                    if (frameImage.ColorProcess.StandardDetailID == Guid.Empty)
                    {
                        string usedProfile = string.Empty;
                        switch (frameImage.ColorProcess.TypeOfProfile)
                        {
                            case ProfileType.IMX:
                                {
                                    IMX imx = (IMX)frameImage.ColorProcess.UsedProfile;
                                    // ProofType 1 selects the contone profile, and any other value
                                    // selects the dot proof profile.
                                    usedProfile = frameImage.ColorProcess.ProofType == 1 ? imx.ContoneProfile : imx.DotProofProfile;
                                    break;
                                }
                            case ProfileType.ICCProfile:
                                {
                                    IICC icc = (IICC)frameImage.ColorProcess.UsedProfile;
                                    usedProfile = icc.InputProfile;
                                    break;
                                }
                            case ProfileType.IMXN:
                                {
                                    IMXN imxN = (IMXN)frameImage.ColorProcess.UsedProfile;
                                    usedProfile = frameImage.ColorProcess.ProofType == 1 ? imxN.ContoneProfile : imxN.DotProofProfile;
                                    break;
                                }
                        }

                        // Keeps only the part after the last backslash: "C:\Profiles\paper.icc"
                        // becomes "paper.icc". With no backslash, LastIndexOf returns -1, pos
                        // becomes 0 and the whole string is kept. Profile types not listed above
                        // leave usedProfile empty.
                        int pos = usedProfile.LastIndexOf("\\");
                        pos = pos + 1;
                        usedProfile = usedProfile.Substring(pos, usedProfile.Length - pos);

                        emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationProofStandardName, usedProfile));
                    }
                    else
                    {
                        emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationProofStandardName, frameImage.ColorProcess.StandardName));
                    }

                    // The checksum row is left out when no checksum is found.
                    string checkSum = GetCheckSumForProfile(frameImage);

                    if (!String.IsNullOrEmpty(checkSum))
                    {
                        emailDetailsSer.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationChecksumOfProfile, checkSum));
                    }

                    emailSer.EventDetails.Add(emailDetailsSer);
                    #endregion
                }
            }

            //Prepare proof control result duriles
            if (_doSendPrintProofVerificationEmailNotification && _results != null && _results.Length > 0)
            {
                // Appends the proof control section only when notifications are enabled and
                // results exist, in the same condition that decides whether reports are attached.
                ProofControlEMail.PrepareProofControlResultEmailTemplateXml(emailSer, _results, _job);
            }

            return emailSer.GetXml();
        }

        /// <summary>
        /// Asks the standard pool for the stored checksum of the image's standard profile, choosing
        /// the input or output variant first. A checksum of 0 means none is available and gives an
        /// empty string. Any other value becomes eight uppercase hex digits, so 255 gives
        /// "000000FF".
        /// </summary>
        private string GetCheckSumForProfile(IImage image)
        {
            // The default, used for ICC and other types, is input whenever ProofType is 0. IMX
            // overrides this based only on whether a dot proof profile exists. IMXN needs both
            // ProofType 0 and a dot proof profile.
            bool isInput = image.ColorProcess.ProofType == 0;
            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.IMX:
                    IMX imx = (IMX)image.ColorProcess.UsedProfile;
                    isInput = !string.IsNullOrEmpty(imx.DotProofProfile);
                    break;
                case ProfileType.IMXN:
                    IMXN imxN = (IMXN)image.ColorProcess.UsedProfile;
                    isInput = image.ColorProcess.ProofType == 0 &&
                                !string.IsNullOrEmpty(imxN.DotProofProfile);
                    break;
            }

            uint checkSum;
            _cpSystem.SystemPools.StdPool.GetStandardProfileInfo(image.ColorProcess.StandardDetailID, isInput, out checkSum);

            if (checkSum != 0)
            {
                return String.Format("{0:X8}", checkSum);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds one string of all frame image names, each followed by "; ", with the same
        /// duplicate numbering as the image blocks. Two images named "a" and one named "b" give "a;
        /// a (1); b; " in child order. No frame images gives an empty string.
        /// </summary>
        private string GetImageName(IJob job)
        {
            string imageNames = string.Empty;
            Dictionary<string, int> duplicatesCount = new Dictionary<string, int>();

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (element is IFrame elemFrame)
                    foreach (IJobElement frameElement in elemFrame.ReadOnlyChildsList)
                    {
                        if (!(frameElement is IImage frameImage))
                            continue;

                        if (duplicatesCount.ContainsKey(frameImage.Name))
                        {
                            duplicatesCount[frameImage.Name] += 1;
                        }
                        else
                        {
                            duplicatesCount.Add(frameImage.Name, 0);
                        }

                        if (duplicatesCount[frameImage.Name] > 0)
                        {
                            imageNames += String.Format("{0} ({1}); ", frameImage.Name,
                                    duplicatesCount[frameImage.Name]);
                        }
                        else
                        {
                            imageNames += frameImage.Name + "; ";
                        }

                    }
            }

            return imageNames;
        }

        /// <summary>
        /// Returns the last-calibration date text of the printer calibration that matches the job's
        /// calibration. If several entries match, the last one in the collection wins. If none
        /// matches, the result is empty.
        /// </summary>
        private string GetLastCalibration(IJob job)
        {
            string lastCalibration = string.Empty;
            PrinterCaliColection printerCaliList;

            _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(job.Printer, out printerCaliList);

            foreach (PrinterCali printerCali in printerCaliList)
            {
                if (printerCali.Calibration == job.ColorProcess.Calibration)
                {
                    lastCalibration = printerCali.LastCalibrationDateString;
                }
            }

            return lastCalibration;
        }

        /// <summary>
        /// Shortens each space-separated word longer than 40 characters to its first 40 characters
        /// plus "...". A 45-character word becomes 43 characters, and words of 40 characters or
        /// fewer are unchanged. Splitting is on single spaces only, so runs of spaces are kept as
        /// empty words and joined back unchanged.
        /// </summary>
        private string PrepareJobName(string name)
        {
            string[] words = name.Split(' ');
            int counter = 0;

            foreach (string word in words)
            {
                if (word.Length > 40)
                {
                    words[counter] = words[counter].Remove(40);
                    words[counter] = words[counter] + "...";
                }
                counter = counter + 1;
            }
            return String.Join(" ", words);
        }

        /// <summary>
        /// Gives the state text for the event line. Error includes the job's own message. Completed
        /// and both proof control states say printed, printed and verified, or printed with failed
        /// verification. Every other state returns an empty string.
        /// </summary>
        private string GetJobStateMessage(IJob job, bool jobIsVerified, bool verificationPassed)
        {
            string stateMessage = string.Empty;

            switch (job.State)
            {
                case PrintStatus.Error:
                    {
                        stateMessage = string.Format(Resources.GetJobStatusMessage_JobInErrorMessage, job.Message);
                        break;
                    }
                case PrintStatus.Completed:
                case PrintStatus.ProofControlAddOnHasFailed:
                case PrintStatus.ProofControlAddOnHasSucceeded:
                    {
                        if (!jobIsVerified)
                        {
                            stateMessage = Resources.GetJobStatusMessage_JobPrintedMessage;
                        }
                        else if (verificationPassed)
                        {
                            stateMessage = Resources.GetJobStatusMessage_JobPrintedAndVerifiedMessage;
                        }
                        else
                        {
                            stateMessage = Resources.GetJobStatusMessage_JobPrintedAndVerifiedWithVerificationFailedMessage;
                        }
                        break;
                    }
            }
            return stateMessage;
        }

        /// <summary>
        /// Requests a preview for the job and blocks the calling thread while images keep arriving
        /// through OnPreview. The first image must arrive within one minute. After that, each
        /// further image must arrive within 10 seconds of the previous one. The first wait that
        /// times out ends the loop, and the request is then cancelled.
        /// </summary>
        private void CreatePreview()
        {
            //Clear file preview before create a new preview
            _previewSync.Reset();

            if (!string.IsNullOrEmpty(_previewFile))
            {
                try
                {
                    if (File.Exists(_previewFile))
                    {
                        File.Delete(_previewFile);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(e.ToString());
                }
            }

            // Cleared so that OnPreview creates a new GUID folder for this request. If no image
            // arrives, the field stays null and nothing is attached.
            _previewFile = null;

            if (!_previewRequestor.CreateJobPreview(_job.ID).Succeeded)
            {
                // If the request is not accepted, the method returns without waiting or
                // cancelling, and the mail is sent without a preview.
                return;
            }
            // A first wait that times out after 60 000 ms sets ok to false, so the loop is skipped
            // and the request is cancelled at once.
            bool ok = _previewSync.WaitOne(1 * 60 * 1000);

            while (ok)
            {
                // Keeps waiting as long as another preview signal arrives within 10 seconds. Each
                // signal means a newer image has overwritten the file.
                ok = _previewSync.WaitOne(10 * 1000);
            }

            _previewRequestor.CancelJobPreview();
        }

        #endregion
    }
}
