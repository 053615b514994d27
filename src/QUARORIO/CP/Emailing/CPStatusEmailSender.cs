/*
 * Builds and sends a status email for one print job, with a rendered job preview and any
 * proof-control reports attached. After Init supplies the job and its collaborators,
 * StartProcessing runs four steps in order: it subscribes to the email client's EmailSent event,
 * loads the job's proof-control results, blocks while a preview is produced, then assembles
 * recipients, subject, template XML and attachments and hands them to SendMailAsync. The preview
 * image arrives through OnPreview, which writes it to a temporary file and wakes the blocked
 * CreatePreview through a shared AutoResetEvent. When the client reports the outcome, an
 * application event is written and ProcessingFinished is raised. Dispose removes the temporary
 * directories that hold the preview and the reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using QUARORIO.BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using BasicTypes.Emailing;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;

using IPaperPool = QUARORIO.CPTypes.System.IPaperPool;
using IPrinterCalibrationPool = QUARORIO.CPTypes.System.IPrinterCalibrationPool;
using IPrinterPool = QUARORIO.CPTypes.System.IPrinterPool;
using IStandardPool = QUARORIO.CPTypes.System.IStandardPool;
using BasicTools.Version;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Construction leaves every field null; Init must run before StartProcessing, since every
    /// later step reads the fields that Init sets.
    /// </summary>
    public class CPStatusEmailSender : IDisposable
    {
        #region Variables
        IJob _job;

        IStandardPool _standardPool;
        IPrinterCalibrationPool _printerCalibrationPool;
        IPrinterPool _printerPool;
        IPaperPool _paperPool;
        IProductInfo _productInfo;
        IEmailClient _emailClient;

        IPreviewRequestor _previewRequestor;
        IProofControlEvaluation _proofControlEvaluation;
        IDbProofControlData _proofControlData;

        /// <summary>
        /// Supplies the fallback sender address and the address that is added to the Cc list.
        /// </summary>
        ICP05EmailSettings _emailSettings;
        IDbCommon _dbCommon;
        IDbGUI _dbGui;
        /// <summary>
        /// Created unsignalled in Init. OnPreview sets it each time a preview image has been saved,
        /// and CreatePreview waits on it.
        /// </summary>
        AutoResetEvent _previewSync;
        /// <summary>
        /// Full path of the saved preview JPEG, inside its own GUID-named temp directory. It stays
        /// null until the first OnPreview call, and CreatePreview clears it before requesting a new
        /// preview.
        /// </summary>
        string _previewFile;
        /// <summary>
        /// Paths of the proof-control report files returned by ProofControlEMail. Dispose deletes
        /// the directory that contains each of them.
        /// </summary>
        List<string> _attachments;
        /// <summary>
        /// Stays null when the job has no proof-control results. Null or empty here means "not
        /// verified" in the template and suppresses the proof-control section.
        /// </summary>
        ProofControlResult[] _results;
        #endregion

        #region Destructor and Constructor
        public CPStatusEmailSender()
        {
        }

        public void Init(IPreviewRequestor previewRequestor,
                         IJob              job,
                         IProofControlEvaluation proofControlEvaluation,
                         IDbCommon         dbCommon,
                         ICP05EmailSettings emailSettings,
                         IProductInfo productInfo,
                         IPaperPool paperPool,
                         IPrinterPool printerPool,
                         IDbProofControlData proofControlData,
                         IDbGUI dbGui
                         ,
                         IPrinterCalibrationPool printerCalibrationPool,
                         IStandardPool standardPool,
                         IEmailClient emailClient)
        {
            // Every dependency except standardPool is checked here. A missing one fails at once
            // instead of later in the middle of sending.
            if (emailClient == null)
                throw new ArgumentNullException("emailClient");

            if (printerCalibrationPool == null)
                throw new ArgumentNullException("printerCalibrationPool");

            if (dbGui == null)
                throw new ArgumentNullException("dbGui");

            if (proofControlData == null)
                throw new ArgumentNullException("proofControlData");

            if (printerPool == null)
                throw new ArgumentNullException("printerPool");

            if (paperPool == null)
                throw new ArgumentNullException("paperPool");

            if (productInfo == null)
                throw new ArgumentNullException("productInfo");

            if (emailSettings == null)
                throw new ArgumentNullException("emailSettings");

            if (proofControlEvaluation == null)
                throw new ArgumentNullException("proofControlEvaluation");

            if (dbCommon == null)
                throw new ArgumentNullException("dbCommon");

            if (previewRequestor == null)
                throw new ArgumentNullException("previewRequestor");

            if (job == null)
                throw new ArgumentNullException("job");

            _emailClient = emailClient;
            _standardPool = standardPool;
            _printerCalibrationPool = printerCalibrationPool;
            _proofControlData = proofControlData;
            _paperPool = paperPool;
            _printerPool = printerPool;
            _productInfo = productInfo;
            _emailSettings = emailSettings;
            _proofControlEvaluation = proofControlEvaluation;
            _dbCommon = dbCommon;
            _dbGui = dbGui;
            _job = job;
            _previewRequestor = previewRequestor;
            // Set before any preview is requested, so it is already in effect when CreatePreview
            // calls CreateJobPreview.
            _previewRequestor.JobPreviewAlways = true; // this will create Preview also when Telltale is downloaded automatically or not available but the server settings are set
            _previewSync = new AutoResetEvent(false);
        }

        /// <summary>
        /// The finalizer runs the same file cleanup as Dispose, so temp files are removed even when
        /// Dispose is never called.
        /// </summary>
        ~CPStatusEmailSender()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup is identical whether or not disposing is true. It deletes directories
        /// recursively, so anything else placed in a preview or report directory is removed with
        /// it. Each deletion catches and traces its own exception, so one failure does not stop the
        /// rest.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!String.IsNullOrEmpty(_previewFile))
            {
                try
                {
                    if (Directory.Exists(Path.GetDirectoryName(_previewFile)))
                        Directory.Delete(Path.GetDirectoryName(_previewFile), true);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
                // Clearing the path makes a second Dispose call, for example from the finalizer
                // after an explicit Dispose, skip the deletion.
                _previewFile = null;
            }

            if (_attachments != null && _attachments.Count > 0)
            {
                foreach (string attachment in _attachments)
                {
                    try
                    {
                        if (Directory.Exists(Path.GetDirectoryName(attachment)))
                            Directory.Delete(Path.GetDirectoryName(attachment), true);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ex.ToString());
                    }
                }
                // Nulling the list keeps a repeated Dispose from touching the same directories
                // again.
                _attachments = null;
            }
        }
        #endregion

        #region public Events

        /// <summary>
        /// Raised from the EmailSent handler whether sending succeeded or failed.
        /// </summary>
        public event EventHandler ProcessingFinished;

        /// <summary>
        /// Raise after the imported job has been processed
        /// </summary>
        void OnProcessingFinished()
        {
            if (ProcessingFinished != null)
                ProcessingFinished(this, new EventArgs());
        }

        #endregion

        #region public Methods

        /// <summary>
        /// The order matters. The handler is attached before anything can be sent, _results is
        /// loaded before both the template and the reports use it, and the preview exists on disk
        /// before it is attached. The call blocks the caller for at least as long as CreatePreview
        /// waits.
        /// </summary>
        public void StartProcessing()
        {
            this.SubscribeOnEmailSent();
            this.SetProofControl();
            this.CreatePreview();
            this.SendJobStatusEmail();
        }

        #endregion

        #region Create Preview

        //this function blocks until the preview is created or we have reached a timeout
        void CreatePreview()
        {
            // Clears any signal left over from an earlier preview, so the wait below reacts only
            // to this request.
            _previewSync.Reset();
            if (!String.IsNullOrEmpty(_previewFile))
            {
                try
                {
                    // Only the old file is deleted here; its directory stays until Dispose.
                    // Setting _previewFile to null makes the next OnPreview create a fresh
                    // directory.
                    if (File.Exists(_previewFile))
                        File.Delete(_previewFile);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
            }
            _previewFile = null;

            IQuarorioResult result = _previewRequestor.CreateJobPreview(_job.ID);

            // If the request fails, the method returns without waiting and the email goes out
            // without a preview attachment.
            if (!result.Succeeded)
                return;

            // WaitOne returns true when the event was signalled and false on timeout. The first
            // wait allows up to 60 seconds for a preview to arrive.
            bool timeoutOccurred = _previewSync.WaitOne(60000);

            // While each wait is signalled, the loop keeps waiting in 10-second windows. It ends
            // after a 10-second window with no further OnPreview call. Example: previews arrive at
            // 5 s and 12 s, nothing after that, so the loop ends at about 22 s. If nothing arrives
            // within the first 60 s, the loop body never runs.
            while (timeoutOccurred)
                timeoutOccurred = _previewSync.WaitOne(10000);

            // Stops any preview work still running once waiting has ended, whether it ended by
            // timeout or because the previews went quiet.
            _previewRequestor.CancelJobPreview();
        }

        /// <summary>
        /// Stores each delivered preview image in one per-instance JPEG file and signals
        /// _previewSync. Repeated calls overwrite the same file, so the latest preview is the one
        /// attached.
        /// </summary>
        public void OnPreview(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(_previewFile))
                {
                    // Path is the system temp folder, then QUARORIO_Temp, then a new GUID. Because
                    // every instance gets its own directory, Dispose can delete the whole
                    // directory without touching other senders' files.
                    string basePath = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");
                    basePath = Path.Combine(basePath, Guid.NewGuid().ToString());

                    Directory.CreateDirectory(basePath);
                    _previewFile = Path.Combine(basePath, Resources.CPEmailService_JobPreview_FileName);
                    // The extension is forced to jpg whatever the localized file name contains, so
                    // it matches the format used by the Save below.
                    _previewFile = Path.ChangeExtension(_previewFile, "jpg");
                }
                e.PreviewImage.Save(_previewFile, ImageFormat.Jpeg);
                // The signal is raised only after a successful save. A failed save therefore does
                // not extend CreatePreview's wait.
                _previewSync.Set();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                try
                {
                    // Deletes the preview directory after a failed save. Errors raised by this
                    // cleanup are ignored, so the handler never throws back to the code that
                    // raised the event.
                    if (Directory.Exists(Path.GetDirectoryName(_previewFile)))
                        Directory.Delete(Path.GetDirectoryName(_previewFile), true);
                }
                catch { }
            }
        }
        #endregion

        /// <summary>
        /// Handles the completion reported by the email client for this job. Both outcomes are
        /// recorded with the job name as an application event and in the trace, and
        /// ProcessingFinished is raised in both cases.
        /// </summary>
        void _emailClient_EmailSent(object sender, SentEmailEventArgs e)
        {
            if (e.Error != null)
            {
                this._dbCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, string.Format(Resources.ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_SendingFailed, this._job.Name));
                Trace.TraceError(e.Error.ToString());
                if (!(string.IsNullOrEmpty(e.Message)))
                {
                    Trace.TraceError("Email error message " + e.Message);
                }
                Trace.TraceError("Email Id " + e.MessageID.ToString());
            }
            else
            {
                this._dbCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, string.Format(Resources.ApplicationEvent_RemoteSite_ImportedJobWithNameStatusEmail_Sent, this._job.Name));
                if (!(string.IsNullOrEmpty(e.Message)))
                {
                    Trace.TraceInformation("Email message" + e.Message);
                }
                Trace.TraceInformation("Email ID " + e.MessageID.ToString());
            }
            this.OnProcessingFinished();
        }

        #region Private Methods

        void SetProofControl()
        {
            // A null or empty result leaves _results unchanged, which is null on a fresh instance.
            // Later code reads that as "job not verified".
            ProofControlResult[] results = _proofControlData.GetForJob(_job.ID);

            if (results == null || results.Length == 0)
                return;

            _results = results;
        }

        void SubscribeOnEmailSent()
        {
            // The handler is added every time this runs. Calling StartProcessing twice on one
            // instance would attach it twice, and the finished event would then be raised twice
            // per sent email.
            this._emailClient.EmailSent += this._emailClient_EmailSent;
        }

        void SendJobStatusEmail()
        {
            // Recipients come from the job's own settings XML, read through the pipe-separated
            // node paths below. A missing node gives an empty value, and that list is then left
            // empty.
            FastXMLReader jobStatusEmailSettings = new FastXMLReader(this._job.JobStatusEmailSettingsXml);
            string emailTo = jobStatusEmailSettings.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailTo");
            string emailCc = jobStatusEmailSettings.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailCc");
            string emailBcc = jobStatusEmailSettings.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailBcc");
            string emailFrom = jobStatusEmailSettings.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailFrom");

            char[] recipientsSplit = new char[] { ';', ',' };
            string templateFile = DetermineTemplateFilePath("CP05GenericEmailTemplate");
            string senderAddress = _emailSettings.SenderEmailAddress;
            string[] emailRecipients = { };
            string[] emailCcRecipients = { };
            string[] emailBccRecipients = { };
            string subject;
            string templateXml;
            if (!String.IsNullOrEmpty(emailTo))
            {
                if (!String.IsNullOrEmpty(emailFrom))
                {
                    emailTo = emailTo + ", " + emailFrom;
                }
                emailRecipients = emailTo.Split(recipientsSplit);
            }
            // Likewise, the configured sender address is copied into Cc only when the job already
            // has Cc recipients.
            if (!String.IsNullOrEmpty(emailCc))
            {
                if (!String.IsNullOrEmpty(_emailSettings.SenderEmailAddress))
                {
                    emailCc = emailCc + ", " + _emailSettings.SenderEmailAddress;
                }
                emailCcRecipients = emailCc.Split(recipientsSplit);
            }
            if (!String.IsNullOrEmpty(emailBcc))
            {
                emailBccRecipients = emailBcc.Split(recipientsSplit);
            }
            // Built before the attachments and subject. It reads _results, which SetProofControl
            // must already have filled.
            templateXml = PrepareEmailTemplateXml(this._job);
            List<string> attachments = new List<string>();
            if (!String.IsNullOrEmpty(this._previewFile))
            {
                attachments.Add(this._previewFile);
            }
            // Report files are created on disk here and stored in _attachments, so Dispose can
            // remove them later. They follow the preview in the attachment list.
            this._attachments = ProofControlEMail.CreateProofControlReports(this._job,
                                                                            this._results,
                                                                            this._proofControlEvaluation,
                                                                            this._dbCommon);

            attachments.AddRange(this._attachments);
            var exceptionMessage = string.Empty;

            subject = GenerateSubject();

            // With no preview and no reports, the overload without attachments is used. Otherwise
            // every path is passed as an array.
            if (attachments.Count == 0)
            { 
                exceptionMessage = _emailClient.SendMailAsync(_job.ID,
                    senderAddress,
                    emailRecipients,
                    emailCcRecipients,
                    emailBccRecipients,
                   subject,
                    templateFile,
                    templateXml
                   );
            }
            else
            {
                exceptionMessage = _emailClient.SendMailAsync(_job.ID,
                   senderAddress,
                   emailRecipients,
                   emailCcRecipients, 
                   emailBccRecipients,
                    subject,
                    templateFile,
                    templateXml,
                    attachments.ToArray());
            }

            // A non-empty return value means the client refused to send. The failure is logged as
            // an application event and turned into an exception for the caller of StartProcessing.
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                _dbCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, String.Format(Resources.ApplicationEvent_ImportedJobWithNameStatusEmail_SendingFailed, this._job.Name));
                throw new Exception(exceptionMessage);
            }
        }

        /// <summary>
        /// Builds the subject as the Job_State resource followed by up to three image names, in
        /// frame-then-image order. Example: five images A to E give Job_State + "A, B, C" +
        /// And_Others. The And_Others text is appended with no separator of its own.
        /// </summary>
        private string GenerateSubject() {
            List<string> jobImagesList = new List<string>();
            bool showOthersMessage = false;
            string subject = string.Empty;
            int imagesNo = 0;
            const int maxNumberOfImages=3;

            // Only IImage children of IFrame elements count. Any other elements at either level
            // are skipped.
            foreach (IJobElement jobFrames in _job.ReadOnlyChildsList) {
                if (jobFrames is IFrame) {
                    foreach (IJobElement jobImage in ((IFrame)jobFrames).ReadOnlyChildsList) {
                        if (jobImage is IImage) {
                            if (imagesNo < maxNumberOfImages) {
                                // Page number "0" shows the bare name. Any other page shows name +
                                // "-p" + the value returned by IncrementPageNumber.
                                if (!((IImage)jobImage).PageNumber.Equals("0")) {
                                    string imageFullName = ((IImage)jobImage).Name + "-p" + QuarorioImagePageNumberHelper.IncrementPageNumber(((IImage)jobImage).PageNumber);
                                    jobImagesList.Add(imageFullName);
                                }
                                else {
                                    jobImagesList.Add(((IImage)jobImage).Name);
                                }
                            }
                            else {
                                showOthersMessage = true;
                            }
                            // The counter covers every image, including those beyond the limit.
                            // That is what sets showOthersMessage once a fourth image is seen.
                            imagesNo++;
                        }
                    }
                }
            }
            subject = Resources.Job_State;
            string imageName = string.Empty;
            for (int i=0; i<jobImagesList.Count; i++) {
                imageName += jobImagesList[i];
                if (i < jobImagesList.Count - 1) imageName += ", ";
            }

            if (showOthersMessage) {
                imageName += Resources.And_Others;
            }
            subject += imageName;
            return subject;
        }

        /// <summary>
        /// Example: "CP05GenericEmailTemplate" resolves to the suite app-data path, then "Email
        /// Templates", then "CP05GenericEmailTemplate.xslt". ChangeExtension appends the extension
        /// because the name has none. The file's existence is not checked here.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            string templatesSubdirPath = "Email Templates";
            string path = Path.Combine(
                Path.Combine(
                    SoftwareSuiteEnvironment.GetAppDataPathForSuite(),
                    templatesSubdirPath),
                Path.ChangeExtension(templateFileName, ".xslt"));

            return path;
        }

        /// <summary>
        /// Fills the serialization object that SendMailAsync renders through the XSLT template. It
        /// contains intro and disclaimer texts, one job-details block, one details block per image,
        /// and proof-control data when results exist. GetXml produces the final string.
        /// </summary>
        private string PrepareEmailTemplateXml(IJob job)
        {
            bool jobIsVerified = false;
            bool verificationPassed = false;
            if (this._results != null && this._results.Length > 0)
            {
                jobIsVerified = true;
                // Verification passes only when every result has a non-null Passed equal to true.
                // A single null or false makes it fail. This runs only for a non-empty array.
                verificationPassed = this._results.ToList<ProofControlResult>().All(x => x.Passed != null && (bool)x.Passed);
            }
            string jobStateMessage = GetJobStateMessage(job, jobIsVerified, verificationPassed);


            // The version string shown in the email is that of the running product, not one stored
            // with the job.
            string thisVersion = new VersionReader().ProductVersionStr;


            var jsonObj =
                new EmailSerializationClass {
                    Intro = string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_Intro, _productInfo.ProductCaption),
                    Eventname =
                        string.Format(Resources.CPEmailService_PrepareEmailTemplateXml_JobImportFirstLineEmailText,
                            PrepareJobName(job.Name),
                            jobStateMessage),
                    Disclaimerexplanation = string.Format(Resources.PrepareEmailTemplateXml_Disclaimerexplanation, _productInfo.ProductCaption),
                    Disclaimeraction = string.Format(Resources.PrepareEmailTemplateXml_Disclaimeraction, _productInfo.ProductCaption),
                    CompanyWebAdress = this._productInfo.CompanyWebAddress,
                    CompanyWebLogo = this._productInfo.CompanyWebLogo
                };

            var jobDetailsObj =
                new EmailDetailsSerializationClass {
                    Detailshead= Resources.CPEmailService_PrepareEmailTemplateXml_JobDetails
                };
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationDateString,
                job.LastPrinted.ToShortDateString()));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationTimeString,
                job.LastPrinted.ToShortTimeString()));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationJobNoString,
                job.SerialNumber));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_JobName,
                PrepareJobName(job.Name)));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(Resources.SendEmailNotificationFileNamesString,
                GetImageName(job)));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(string.Format(
                Resources.CPEmailService_PrepareEmailTemplateXml_ProductVersionLabel, this._productInfo.ProductCaption),
                thisVersion));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(
                Resources.SendEmailNotificationRemoteComputerName,
                Environment.MachineName));
            // The new paper name is used only when the job's printer media has the new name in use
            // and the paper type actually has a non-empty new name. Otherwise the original paper
            // name is shown.
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(
                Resources.SendEmailNotificationProofMediaString,
                this._printerPool.GetPrinter(job.Printer).Media.NewPaperNameInUse &&
                !String.IsNullOrEmpty(this._paperPool.GetPaperType(job.ColorProcess.PaperTypeID).NewPaperName)
                    ? this._paperPool.GetPaperType(job.ColorProcess.PaperTypeID).NewPaperName
                    : this._paperPool.GetPaperType(job.ColorProcess.PaperTypeID).OrgPaperName));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(
                Resources.SendEmailNotificationDateOfLastCalibration,
                this.GetLastCalibration(job)));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(
                Resources.SendEmailNotificationPrinterType,
                this._printerPool.GetPrinter(job.Printer).PrinterTypeName));
            jobDetailsObj.Details.Add(new EmailDetailSerializationClass(
                Resources.SendEmailNotificationPrinterName,
                this._printerPool.GetPrinterName(job.Printer)));

            jsonObj.EventDetails.Add(jobDetailsObj);

            // Same frame-then-image walk as GenerateSubject and GetImageName, but with no limit:
            // every image gets its own details block.
            foreach (IJobElement jobFrame in job.ReadOnlyChildsList)
            {
                if (jobFrame is IFrame)
                {
                    foreach (IJobElement jobImage in ((IFrame)jobFrame).ReadOnlyChildsList)
                    {
                        if (jobImage is IImage)
                        {
                            var image = (IImage)jobImage;
                            var imageDetailsObj =
                                new EmailDetailsSerializationClass
                                {
                                    Detailshead = Resources.SendEmailNotificationImageDetails
                                };
                            imageDetailsObj.Details.Add(new EmailDetailSerializationClass(
                                Resources.SendEmailNotificationImageNumber,
                                ((IFrame)jobFrame).SerialNumber));
                            imageDetailsObj.Details.Add(new EmailDetailSerializationClass(
                                Resources.SendEmailNotificationImageName,
                                image.Name));
                            imageDetailsObj.Details.Add(new EmailDetailSerializationClass(
                                Resources.SendEmailNotificationPage,
                                QuarorioImagePageNumberHelper.IncrementPageNumber(image.PageNumber)));
                            imageDetailsObj.Details.Add(new EmailDetailSerializationClass(
                                Resources.SendEmailNotificationProofStandardName,
                                image.ColorProcess.StandardName));
                            // The checksum row is added only when a non-zero checksum exists.
                            // Images without one show no checksum line at all.
                            var checksum = this.GetCheckSumForProfile(image);
                            if (!String.IsNullOrEmpty(checksum))
                            {
                                imageDetailsObj.Details.Add(new EmailDetailSerializationClass(
                                    Resources.SendEmailNotificationChecksumOfProfile,
                                    checksum));
                            }
                            jsonObj.EventDetails.Add(imageDetailsObj);
                        }
                    }
                }
            }

            // Proof-control content is added to the same object only when results exist. It uses
            // the same _results that the attachments were built from.
            if (this._results != null && this._results.Length > 0)
            {
                ProofControlEMail.PrepareProofControlResultEmailTemplateXml(jsonObj, this._results, this._job);
            }
            return jsonObj.GetXml();
        }

        /// <summary>
        /// Cuts every space-separated word longer than 40 characters to its first 40 and appends
        /// "...". Example: a 45-character word becomes 43 characters. Runs of spaces survive,
        /// because the empty words between them are rejoined with single spaces.
        /// </summary>
        string PrepareJobName(string name)
        {
            string[] words = name.Split(' ');

            int counter = 0;
            foreach (string s in words)
            {

                if (s.Length > 40)
                {
                    words[counter] = words[counter].Remove(40);
                    words[counter] = words[counter] + "...";
                }            

                counter++;
            }
           
            return string.Join(" ", words);
        }

        /// <summary>
        /// Picks the best-fit variant of the standard profile. For IMX the choice depends only on a
        /// DotProofProfile being present. IMXN needs both a dot proof type and a
        /// DotProofProfile. All other profile types use the proof type alone.
        /// </summary>
        string GetCheckSumForProfile(IImage image)
        {
            // Filled by GetStandardProfileInfo. A value of 0 is treated as "no checksum" and gives
            // an empty string.
            uint checksum;
            // This is the default for profile types other than IMX and IMXN: the best-fit variant
            // is used only for the dot proof type.
            bool ttBestFit = image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.IMX:
                    {
                        IMX tempIMX = image.ColorProcess.UsedProfile as IMX;
                        // For IMX the proof type is ignored; only a non-empty DotProofProfile
                        // selects the best-fit variant.
                        ttBestFit = !String.IsNullOrEmpty(tempIMX.DotProofProfile);
                    }
                    break;
                case ProfileType.IMXN:
                    {
                        IMXN tempIMXN = image.ColorProcess.UsedProfile as IMXN;
                        ttBestFit = image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof && !String.IsNullOrEmpty(tempIMXN.DotProofProfile);
                    }
                    break;
            }
            this._standardPool.GetStandardProfileInfo(image.ColorProcess.StandardDetailID, ttBestFit, out checksum);
            if (checksum != 0)
            {
                // Formatted as eight uppercase hex digits, zero-padded. Example: 255 becomes
                // "000000FF".
                return checksum.ToString("X8");
            }
            return string.Empty;
        }

        string GetLastCalibration(IJob job)
        {
            string dateString = string.Empty;
            PrinterCaliColection printerCalis;
            // All calibration records of the job's printer are scanned for the one that matches
            // the job's calibration.
            this._printerCalibrationPool.GetPrinterCaliForPrinter(job.Printer, out printerCalis);
            foreach (PrinterCali printerCali in printerCalis)
            {
                // The loop does not stop at a match, so when several records match, the last one's
                // date wins. With no match, the result is an empty string.
                if (printerCali.Calibration == job.ColorProcess.Calibration)
                {
                    dateString = printerCali.LastCalibrationDateString;
                }
            }
            return dateString;
        }

        /// <summary>
        /// Lists the names of all images in the job, with no limit and no page suffix, separated by
        /// "; ". Example: images A, B and C give "A; B; C". A job without images gives an empty
        /// string.
        /// </summary>
        string GetImageName(IJob job)
        {
            string imageName = string.Empty;
            int imagesNo = 0;
            foreach (IJobElement jobFrames in job.ReadOnlyChildsList)
            {
                if (jobFrames is IFrame)
                {
                    foreach (IJobElement jobImage in ((IFrame)jobFrames).ReadOnlyChildsList)
                    {
                        if (jobImage is IImage)
                        {
                            if (imagesNo > 0)
                            {
                                imageName = imageName + "; " + ((IImage)jobImage).Name;
                            }
                            else
                            {
                                imageName += ((IImage)jobImage).Name;
                            }
                            imagesNo++;
                        }
                    }
                }
            }
            return imageName;
        }

        /// <summary>
        /// Get the inline (visible or not) framesPositions and the proofControl results for their fomatted EvalResults
        /// </summary>
        /// <param name="jobId">The id of the job to get the proofControl results for.</param>
        /// <returns>A dictionary with key is the result line number (position) and
        /// value is key/value result with Key is the Result.ResultStatus and value is the Result.Description.</returns>
        public IDictionary<Guid, KeyValuePair<string, List<string>>> GetJobFramesInlineStatus(Guid jobId)
        {
            // Returned as an empty dictionary when the GUI database does not implement
            // IProofControlAccess. Otherwise it is replaced by the dictionary from the out
            // parameter, and the preset id is discarded.
            IDictionary<Guid, KeyValuePair<string, List<string>>> framesPositionToResultStatusDict = new Dictionary<Guid, KeyValuePair<string, List<string>>>();
            if (this._dbGui is IProofControlAccess)
            {
                Guid pcEvalPresetId;
                (this._dbGui as IProofControlAccess).GetRelatedProofControlEvalResultsForJob(jobId, out pcEvalPresetId, out framesPositionToResultStatusDict);
            }
            return framesPositionToResultStatusDict;
        }

        /// <summary>
        /// Only Error and the three printed states produce text. Any other state gives an empty
        /// string, which is what then appears in the event line of the email.
        /// </summary>
        string GetJobStateMessage(IJob job, bool jobIsVerified, bool verificationPassed)
        {
            string message = String.Empty;
            switch (job.State)
            {
                case PrintStatus.Error:
                    // The error text includes the job's own Message, inserted into the localized
                    // error template.
                    message = String.Format(Resources.GetJobStatusMessage_JobInErrorMessage, job.Message);
                    break;
                case PrintStatus.Printed:
                case PrintStatus.NonPressProofPrinted:
                case PrintStatus.SoftProofPrinted:
                    // An unverified printed job gets the plain printed message. A verified one is
                    // reported as passed or failed according to verificationPassed.
                    if (!jobIsVerified)
                        message = Resources.GetJobStatusMessage_JobPrintedMessage;
                    else
                        message = verificationPassed ? Resources.GetJobStatusMessage_JobPrintedAndVerifiedMessage : Resources.GetJobStatusMessage_JobPrintedAndVerifiedWithVerificationFailedMessage;
                    break;
            }
            return message;
        }

        #endregion
    }
}
