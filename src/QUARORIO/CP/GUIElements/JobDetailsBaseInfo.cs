/*
 * Shows the details of whichever job or frame is selected in the job list: a header with the name,
 * status icon and small preview, then collapsible groups for job settings, image settings and PDF
 * output intent. The prompt and value rows of each group are built in code by the main constructor
 * and filled by UpdateJob or UpdateImage, which also choose which groups are visible. After each
 * change RepositionUI recomputes group heights from the row styles and stacks the visible groups
 * and buttons from top to bottom. Preview callbacks, job-log update notifications and OpenColor
 * report results may arrive on other threads and are passed to the UI thread with BeginInvoke. Job
 * multiplication runs on its own thread and writes only to the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

using QUARORIO.CPTypes;
using QUARORIO.Localized.Resources;
using QUARORIO.ColorProof;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.Selection;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.JobProtocol;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching.Controller;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Types;
using QUARORIO.Caching;
using QUARORIO.CPTypes.JobProgressTracker;
using QUARORIO.Db;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using System.Threading;
using BasicTools.Logging;
using QUARORIO.CP.GUIElements.Helper;
using QUARORIO.CP.Printer;
using System.Xml.XPath;
using System.Diagnostics;
using CPTools.ProductInfo.Boundaries;
using Resources = QUARORIO.Localized.Resources;
using ImageTypes = QUARORIO.CPTypes.ImageTypes;

namespace QUARORIO.CP.GUIElements
{
    public partial class JobDetailsBaseInfo : UserControl
    {
        #region Members

        /// <summary>
        /// Placeholder text that AddNode puts as the only child of an element that has no children,
        /// so such an element still shows an entry beneath it in the tree.
        /// </summary>
        private const string NN_STR = "n.n.";

        /// <summary>
        /// True while the two job-accounting rows (media and ink) are part of the job settings
        /// table. InsertJobAccountingControls and RemoveJobAccountingControls check it so that each
        /// acts once, however often UpdateJob calls them.
        /// </summary>
        protected bool mJobPrintedJobAccountingControlsInserted;
        /// <summary>
        /// Row indices of the printed date and time rows, stored by SetupJobSettingsGroup; -1 means
        /// the table has not been built yet.
        /// </summary>
        protected int mJobPrintedDateRow = -1;
        protected int mJobPrintedTimeRow = -1;

        /// <summary>
        /// Row indices of the hot folder and workflow rows in the job settings table, set by
        /// SetupJobSettingsGroup (4 and 5 with the rows it builds). UpdateJobHotFolder and
        /// UpdateJobWorkflow change a row's height only when its index lies within the current
        /// RowStyles, so at -1 they set the label text and nothing else.
        /// </summary>
        protected int mJobHotFolderRow = -1;
        protected int mJobWorkflowRow = -1;

        #region Job settings prompts and labels

        /// <summary>
        /// Prompt and value labels of the job settings group. The designer does not place them;
        /// SetupJobSettingsGroup creates and lays them out, and they stay null until it has run.
        /// </summary>
        protected Label mJobStatusPrompt;
        protected Label mJobTypePrompt;
        protected Label mJobPrinterPrompt;
        protected Label mJobHotFolderPrompt;
        protected Label mJobWorkflowPrompt;
        protected Label mJobCreatedPrompt;
        protected Label mJobPrintedPrompt;
        protected Label mJobPrintedJobAccountingMediaPrompt;
        protected Label mJobPrintedJobAccountingInkPrompt;
        protected Label mJobStatusLabel;
        protected Label mJobTypeLabel;
        protected Label mJobPrinterLabel;
        protected Label mJobHotFolderLabel;
        protected Label mJobWorkflowLabel;
        protected Label mJobCreatedDateLabel;
        protected Label mJobCreatedTimeLabel;
        protected Label mJobPrintedDateLabel;
        protected Label mJobPrintedTimeLabel;
        protected Label mJobPrintedJobAccountingMediaLabel;
        protected Label mJobPrintedJobAccountingInkLabel;
        protected Label printModeLabel;

        #endregion

        #region Image settings prompts and labels

        /// <summary>
        /// These receive the GUID of the shown job and frame as text in UpdateJob and UpdateImage.
        /// </summary>
        protected Label _jobIDLabel;
        protected Label _imageIDLabel;
        protected Label mImageStatusPrompt;
        protected Label mImageIDPrompt;
        protected Label mImageTypePrompt;
        protected Label mImageProofStandardPrompt;
        protected Label mImageProofTypePrompt;
        protected Label mImageConversionCTPrompt;
        protected Label mImageConversionLWPrompt;
        protected Label mImagePreProcessingPrompt;
        protected Label mImageEmbeddedProfilePrompt;
        protected Label mImageColourSpacePrompt;
        protected Label mImageFileSizePrompt;
        protected Label mImageSizePrompt;
        protected Label mImageHotFolderPrompt;
        protected Label mImageWorkflowPrompt;
        protected Label mImageProofJobTicketIentifierPrompt;


        /// <summary>
        /// Value labels of the image settings group, created by SetupImageSettingsGroup.
        /// UpdateImage and its helpers clear and refill them each time a focused frame is shown.
        /// </summary>
        protected Label mImageStatusLabel;
        protected Label mImageIDLabel;
        protected Label mImageTypeLabel;
        protected Label mImageProofStandardLabel;
        protected Label mImageProofTypeLabel;
        protected Label mImageConversionCTLabel;
        protected Label mImageConversionLWLabel;
        protected Label mImagePreProcessingLabel;
        protected Label mImageEmbeddedProfileLabel;
        protected Label mImageColourSpaceLabel;
        protected Label mImageFileSizeLabel;
        protected Label mImageSizeLabel;
        protected Label mImageHotFolderLabel;
        protected Label mImageWorkflowLabel;
        protected Label mImageProofJobTicketIentifierLabel;

        #endregion

        #region Output Intent prompts and labels

        /// <summary>
        /// Labels of the PDF output intent group, built by SetupPdfOutputIntentGroup and filled by
        /// UpdatePdfOutputIntent.
        /// </summary>
        protected Label mPdfOutputIntentInfoPrompt;
        protected Label mPdfOutputIntentIccProfilePrompt;
        protected Label mPdfOutputIntentInfoLabel;
        protected Label mPdfOutputIntentIccProfileLabel;

        #endregion

        protected SelectionItem mSelectedItem;

        /// <summary>
        /// Created in the main constructor, outside design mode only, with OnPreviewChange as its
        /// callback. JobDetailsBaseInfoResize sets the preview size it requests.
        /// </summary>
        protected IPreviewRequestor mPreviewRequestor;

        protected JobRequestor mJobRequestor;

        /// <summary>
        /// Supplies status icons for a numeric job or image state. Like the preview requestor, it
        /// is created only outside design mode.
        /// </summary>
        protected StatusIconPool mIconPool;

        /// <summary>
        /// All database, pool, settings and service access in this class goes through this object;
        /// the main constructor assigns it once.
        /// </summary>
        protected ICPSystem mCPSystem;

        /// <summary>
        /// Progress client passed to Multiply, which sets the progress of copied elapsed jobs to
        /// 100.
        /// </summary>
        private JobProgressTrackerClient _jobProgressServerObject;

        /// <summary>
        /// Built with QualifyJobLogUpdate as its test and PrepareRefreshJobLog as its refresh, and
        /// subscribed to job-protocol updates in the constructor.
        /// </summary>
        private AsyncUpdateFilter _updateFilter;

        /// <summary>
        /// Current selection in the job list. Its IsFocused decides whether UpdateJob and
        /// UpdateImage apply their argument, and its Id and IsJob drive the buttons and the
        /// Multiply button in RepositionUI.
        /// </summary>
        protected JobListSelection _selection = JobListSelection.s_None;
        /// <summary>
        /// Ids of the job and frame last shown. UpdateImage clears mImageID but leaves mJobID, so
        /// mShowPJTButton_Click, which tries mJobID first, and the job-log refresh keep using the
        /// last job shown.
        /// </summary>
        protected Guid mJobID = Guid.Empty;
        protected Guid mImageID = Guid.Empty;

        /// <summary>
        /// Delegate types for handing calls to the UI thread. OnPreviewChange re-posts itself as a
        /// LayoutPreviewDelegate, PrepareRefreshJobLog posts RefreshJobLogUI, and
        /// UpdateErrorMessage re-posts itself through UpdateErrorMessageDelegate.
        /// </summary>
        public delegate void LayoutPreviewDelegate(object sender, LayoutPreviewEventArgs e);
        public delegate void JobChangedDelegate(object sender, RequestJobEventArgs e);
        public delegate void ImageChangeDelegate(object sender, RequestImageEventArgs e);
        private delegate void RefreshJobLogUIDelegate(PrintStatus jobState, string jobMessage);
        private delegate void UpdateErrorMessageDelegate(string message);
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor used by the designer. It builds the designer controls,
        /// recolours the lines and creates the progress client. It does not build the label rows or
        /// create the preview requestor; the other constructor does those.
        /// </summary>
        public JobDetailsBaseInfo()
        {
            InitializeComponent();
            Init();
            _jobProgressServerObject = new JobProgressTrackerClient();
        }

        /// <summary>
        /// Replaces the fixed line colours from the designer on both separator panels and all four
        /// group boxes with the current product palette colour, so they all match.
        /// </summary>
        private void Init()
        {
            mLinePanel.BackColor = ProductPalette.Current.GetColor(ProductColors.color8);
            mErrorGroup.LineColor = ProductPalette.Current.GetColor(ProductColors.color8);
            mJobSettingGroup.LineColor = ProductPalette.Current.GetColor(ProductColors.color8);
            mImageSettingsGroup.LineColor = ProductPalette.Current.GetColor(ProductColors.color8);
            mLastLine.BackColor = ProductPalette.Current.GetColor(ProductColors.color8);
            mPdfOutputIntentGroup.LineColor = ProductPalette.Current.GetColor(ProductColors.color8);
        }

        /// <summary>
        /// Main constructor. It chains to the parameterless one, then builds the three label tables
        /// in one suspended layout pass and hooks up job-protocol updates. Any exception is traced
        /// with the type and constructor name and rethrown, so no half-built control reaches the
        /// caller.
        /// </summary>
        public JobDetailsBaseInfo(ICPSystem cpSystem, QUARORIO.Caching.Interfaces.IMainCache cache)
            : this()
        {
            try
            {
                mCPSystem = cpSystem;

                // Outside design mode only: creates the icon pool, and a preview requestor
                // registered with OnPreviewChange under this control's Name and the
                // FastAreaPreview setting.
                if (!DesignMode)
                {
                    mIconPool = new StatusIconPool();

                    mPreviewRequestor = mCPSystem.SystemCreatorPreviewRequestor(mCPSystem, OnPreviewChange, cache, Name,
                                                                                Properties.Settings.Default.FastAreaPreview);
                }

                // Layout stays suspended while the localized titles are set and the three tables
                // are rebuilt. It resumes in finally even when a setup method throws, and the
                // single PerformLayout afterwards lays out all the changes at once.
                SuspendLayout();
                try
                {
                    SetLocalizedStrings();
                    SetupJobSettingsGroup();
                    SetupImageSettingsGroup();
                    SetupPdfOutputIntentGroup();
                }
                finally
                {
                    ResumeLayout(false);
                }
                PerformLayout();

                //// Handlers for Job Log events
                _updateFilter = new AsyncUpdateFilter(QualifyJobLogUpdate,PrepareRefreshJobLog);
                // Each job-protocol update from the updates collector goes to the filter's enqueue
                // method; the filter was built just above from QualifyJobLogUpdate and
                // PrepareRefreshJobLog.
                mCPSystem.UpdatesCollector.UpdatesJobProtocolEvent += _updateFilter.EnqueueUpdateNotification;
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "JobDetailsBaseInfo", e.Message));
                throw;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Fills the header and the job settings group from a job and switches the panel to the job
        /// view. Exceptions are traced with the method name and rethrown to the caller.
        /// </summary>
        protected virtual void UpdateJob(IJob iJob, bool jobContainsImageWithOpenColorStd)
        {
            try
            {
                // A job that is not the focused selection changes only the layout, so the labels
                // keep the values shown before.
                if (!_selection.IsFocused(iJob))
                {
                    RepositionUI();
                    return;
                }

                if (jobContainsImageWithOpenColorStd && mCPSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColor))
                {
                    mReportToOpenColor.Visible = false;
                }
                else
                {
                    mReportToOpenColor.Visible = false;
                }
                // Job view: the OpenColor error label and the image settings and output intent
                // groups are hidden, and only the job settings group is shown. UpdateImage does
                // the reverse.
                mErrorSendingReportToOpenColor.Visible = false;
                mImageSettingsGroup.Visible = false;
                mPdfOutputIntentGroup.Visible = false;

                mJobSettingGroup.Visible = true;

                // QualifyJobLogUpdate, PrepareRefreshJobLog and the tree button all read mJobID
                // after this point.
                mJobID = iJob.ID;
                _jobIDLabel.Text = mJobID.ToString();


                mNameLabel.Text = iJob.Name;

                // Header: the job's message goes into the error group. The status icon is looked
                // up by the numeric value of the job state, and the status label shows the
                // localized enum label of that state.
                mErrorPrompt.Text = iJob.Message;
                mJobStatusPictureBox.Image = (Image)mIconPool.GetJobStatusIcon((int)iJob.State);
                mJobStatusLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrintStatus), iJob.State.ToString());

                // Job Type
                switch (iJob.JobType)
                {
                    case JobType.Manual:
                        {
                            mJobTypeLabel.Text = Resources.Properties.Resources.ManualJob;
                            break;
                        }
                    case JobType.Workflow:
                        {
                            mJobTypeLabel.Text = Resources.Properties.Resources.WorkflowJob;
                            break;
                        }
                    case JobType.Remote:
                        {
                            mJobTypeLabel.Text = Resources.Properties.Resources.RemoteJob;
                            break;
                        }
                    case JobType.StandardApi:
                        {
                            mJobTypeLabel.Text = Resources.Properties.Resources.StandardAPIJob;
                            break;
                        }
                    default:
                        {
                            if (iJob.AutoPlacement)
                            {
                                mJobTypeLabel.Text = Resources.Properties.Resources.WorkflowJob;
                            }
                            else
                            {
                                mJobTypeLabel.Text = Resources.Properties.Resources.ManualJob;
                            }
                            break;
                        }
                }

                // The printer name is resolved through the printer pool from the job's printer
                // reference.
                mJobPrinterLabel.Text = mCPSystem.SystemPools.PrinterPool.GetPrinterName(iJob.Printer);
                // Passing empty strings to this class's versions of these methods collapses the
                // hot folder and workflow rows to height 0, so they add nothing to the group
                // height.
                UpdateJobHotFolder(string.Empty);
                UpdateJobWorkflow(string.Empty);

                // The long date and time strings follow the current thread culture. Created and
                // last printed each take two rows, and the second row has an empty prompt.
                mJobCreatedDateLabel.Text = iJob.Created.ToLongDateString();
                mJobCreatedTimeLabel.Text = iJob.Created.ToLongTimeString();
                mJobPrintedDateLabel.Text = iJob.LastPrinted.ToLongDateString();
                mJobPrintedTimeLabel.Text = iJob.LastPrinted.ToLongTimeString();

                // The print mode text is reset first. It then comes from the calibration container
                // binding when the job has one. If not, it is built from hardware and settings
                // through a printer caliset binding. With neither, or when a lookup returns null,
                // the row stays empty.
                printModeLabel.Text = string.Empty;

                if (iJob.ColorProcess.CaliContainerBindingID != Guid.Empty)
                {
                    CaliContainer.Binding ccBinding = mCPSystem.SystemPools.CaliContainers.GetCaliContainerBinding(iJob.ColorProcess.CaliContainerBindingID);
                    if (ccBinding != null)
                    {
                        printModeLabel.Text = ccBinding.Name;
                    }
                }
                else if (!string.IsNullOrEmpty(iJob.ColorProcess.Hardware) && !string.IsNullOrEmpty(iJob.ColorProcess.Settings))
                {
                    // Hardware and settings must both be non-empty before a caliset binding is
                    // built from the printer type; the binding's recommended caliset prefix
                    // becomes the print mode text.
                    PrinterCalisetBinding calisetBinding = PrinterUtil.BuildPrinterCalisetBinding(mCPSystem.SystemPools.PrinterTypePool,
                        iJob.ColorProcess.PrinterTypeID, iJob.ColorProcess);
                    if (calisetBinding != null)
                    {
                        printModeLabel.Text = calisetBinding.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();
                    }
                }

                // Only elapsed jobs touch the accounting rows: when data is found the rows are
                // inserted and filled, and when it is not they are removed. For any other state
                // the rows keep whatever presence and text the last elapsed job left.
                if (iJob.State == PrintStatus.Elapsed)
                {
                    double areaConsumed = 0.0;
                    double inkStationConsumptionPercentages = 0.0;
                    bool accountingDataFound = false;

                    // The area is treated as square metres by the conversion below. The call also
                    // gives an ink station consumption percentage and whether an accounting record
                    // exists for the job.
                    mCPSystem.SystemDB.DBGUI.GetJobAccountingData(iJob.ID, out areaConsumed,
                                                                        out inkStationConsumptionPercentages,
                                                                        out accountingDataFound);
                    if (accountingDataFound)
                    {
                        // InsertJobAccountingControls does nothing when the rows are already
                        // present, so calling it for each elapsed job never adds duplicate rows.
                        InsertJobAccountingControls();

                        // The area is converted from square metres into the system's default area
                        // unit. The unit text is square metres when that default is MeterSq and
                        // square feet for any other unit.
                        double areaConsumedInDefaultAreaUnit = UnitConverter.Convert(areaConsumed, AreaUnit.MeterSq,
                                                                mCPSystem.SystemDefaults.DefaultAreaUnit);

                        string areaUnit = mCPSystem.SystemDefaults.DefaultAreaUnit == AreaUnit.MeterSq
                                                ? Resources.Properties.Resources.sqrm
                                                : Resources.Properties.Resources.sqrft;

                        // Both texts come from formatting resources: the media text takes the
                        // converted area and its unit, and the ink text takes the consumption
                        // percentage.
                        mJobPrintedJobAccountingMediaLabel.Text =
                            Resources.Properties.Resources.JobAccountingMediaUsageFormat(
                                    areaConsumedInDefaultAreaUnit,
                                    areaUnit);

                        mJobPrintedJobAccountingInkLabel.Text =
                            Resources.Properties.Resources.JobAccountingInkUsageFormat(
                            inkStationConsumptionPercentages);
                    }
                    else
                    {
                        RemoveJobAccountingControls();
                    }
                }

                // Try to recalculate the height of the job settings group box
                RepositionUI();
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateJob", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Fills the header and the image settings and output intent groups from the focused frame,
        /// and switches to the image view. Values come from the frame's IImage children; when there
        /// are several, the last one's values remain. Exceptions are traced and rethrown.
        /// </summary>
        protected virtual void UpdateImage(IFrame iImage)
        {
            try
            {

                // mImageID is cleared before the focus test, so an unfocused frame leaves it empty
                // while the labels keep their old values.
                mImageID = Guid.Empty;
                if (_selection.IsFocused(iImage))
                {
                    mReportToOpenColor.Visible = false;
                    mErrorSendingReportToOpenColor.Visible = false;
                    mImageID = iImage.ID;
                    mImageSettingsGroup.Visible = true;
                    mPdfOutputIntentGroup.Visible = true;

                    // Image view: the job settings group is hidden and the image settings and
                    // output intent groups are shown. The output intent group may be hidden again
                    // further down, depending on the file type.
                    mJobSettingGroup.Visible = false;

                    mJobStatusPictureBox.Image = null;

                    // The labels filled from the image child are cleared first, so a frame with no
                    // IImage child, or an image that lacks some data, shows blanks instead of the
                    // previous selection's values.
                    mImageStatusLabel.Text = string.Empty;
                    mNameLabel.Text = string.Empty;
                    mImageFileSizeLabel.Text = string.Empty;
                    mImageColourSpaceLabel.Text = string.Empty;
                    mImageSizeLabel.Text = string.Empty;
                    mImageProofStandardLabel.Text = string.Empty;
                    mImageProofTypeLabel.Text = string.Empty;
                    mImageConversionCTLabel.Text = string.Empty;
                    mImageConversionLWLabel.Text = string.Empty;
                    mImagePreProcessingLabel.Text = string.Empty;
                    mImageEmbeddedProfileLabel.Text = string.Empty;
                    mImageTypeLabel.Text = string.Empty;

                    // Children that are not IImage are skipped. A null child list leaves only the
                    // frame-level labels set further down.
                    if (iImage.ReadOnlyChildsList != null)
                    {
                        foreach (IJobElement lElement in iImage.ReadOnlyChildsList)
                        {
                            if (lElement is IImage)
                            {
                                IImage lImage = (IImage)lElement;
                                mImageProofStandardLabel.Text = lImage.ColorProcess.StandardName;

                                // return the correct names
                                string[] proofNames = Enum.GetNames(typeof(OneBitProofType));
                                // ProofType indexes the OneBitProofType names. A value equal to or
                                // above the number of names shows "-" instead of a name.
                                int proofType = lImage.ColorProcess.ProofType;
                                if (proofType < proofNames.Length)
                                {
                                    mImageProofTypeLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(OneBitProofType), proofNames[proofType]);
                                }
                                else
                                {
                                    mImageProofTypeLabel.Text = "-";
                                }

                                // Each of these helpers sets its own labels and supplies its own
                                // None or empty default.
                                UpdateColorConversion(lImage);
                                UpdateImagePreprocessing(lImage);
                                UpdateEmbeddedProfile(lImage);

                                // The image state replaces the header icon with the image status
                                // icon for that state's numeric value.
                                mImageStatusLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ImageState), lImage.State.ToString());
                                mJobStatusPictureBox.Image = (Image)mIconPool.GetImageStatusIcon((int)lImage.State);
                                UpdateImageFormat(lImage);
                                
                                // The output intent group stays visible only for PDF, PdfXorTiff,
                                // Job and PS source types. For any other type it is hidden,
                                // although it was shown above.
                                mPdfOutputIntentGroup.Visible = (lImage.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.iftPDF ||
                                                                 lImage.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.PdfXorTiff ||
                                                                 lImage.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.Job ||
                                                                 lImage.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.iftPS);

                                UpdatePdfOutputIntent(lImage);
                                
                                // The frame ID label shows the frame's own id, not the id of the
                                // image child.
                                _imageIDLabel.Text = iImage.ID.ToString();


                                // The header shows only the file name part of the image's path,
                                // for example a.tif for a path ending in a.tif, and the file size
                                // is read from disk. Without a path, the image's own name is used
                                // and the size stays blank; with neither, the header stays empty.
                                if (!string.IsNullOrEmpty(lImage.FilePathName))
                                {
                                    mNameLabel.Text = Path.GetFileName(lImage.FilePathName);
                                    UpdateImageFileSize(lImage.FilePathName);
                                }
                                else if (!string.IsNullOrEmpty(lImage.Name))
                                {
                                    mNameLabel.Text = lImage.Name;
                                }

                                // Colour space and size are read from the child element itself,
                                // through its channels and layout.
                                UpdateImageColourSpace(lElement);
                                UpdateImageSize(lElement);
                                UpdateProcessDefinitionIdentifier(lImage);
                            }
                        }
                    }

                    // For a focused frame the error group reads None and the ID row shows the
                    // serial number. Hot folder and workflow are cleared before UpdateWorkflow,
                    // which may leave them empty.
                    mErrorPrompt.Text = Resources.Properties.Resources.None;
                    mImageIDLabel.Text = iImage.SerialNumber;
                    mImageHotFolderLabel.Text = string.Empty;
                    mImageWorkflowLabel.Text = string.Empty;

                    UpdateWorkflow(iImage);
                }

                // RepositionUI runs whether or not the frame was focused.
                RepositionUI();
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImage", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Sets the values on the Process Definition labels
        /// </summary>
        /// <param name="lImage">image being loaded</param>
        private void UpdateProcessDefinitionIdentifier(IImage lImage)
        {
            // The identifier prompt and label are shown only when the source description has a
            // process definition with a non-empty identifier. Hiding them does not change the
            // row's 17-pixel style, so the group height is the same either way.
            if (lImage.SourceImageDescription.ProcessDefinition !=null &&
                !string.IsNullOrEmpty(lImage.SourceImageDescription.ProcessDefinition.Identifier))
            {
                mImageProofJobTicketIentifierLabel.Visible = true;
                mImageProofJobTicketIentifierPrompt.Visible = true;
                mImageProofJobTicketIentifierLabel.Text = lImage.SourceImageDescription.ProcessDefinition.Identifier;
            }
            else
            {
                mImageProofJobTicketIentifierLabel.Visible = false;
                mImageProofJobTicketIentifierPrompt.Visible = false;
                mImageProofJobTicketIentifierLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Walks from the frame's workflow id to the workflow and then to its hot folder, writing
        /// the workflow name and then the hot folder name. A null frame, an empty id or a workflow
        /// not found in the pool stops the walk, and the labels stay as the caller cleared them.
        /// </summary>
        protected virtual void UpdateWorkflow(IFrame iImage)
        {
            if (iImage == null)
            {
                return;
            }

            if (iImage.WorkflowID == Guid.Empty)
            {
                return;
            }

            IWorkflow lWorkflow = mCPSystem.SystemPools.WorkflowPool.GetWorkflow(iImage.WorkflowID);
            if (lWorkflow == null)
            {
                return;
            }

            mImageWorkflowLabel.Text = lWorkflow.Name;

            if (lWorkflow.Hotfolder == Guid.Empty)
            {
                return;
            }

            IHotfolder lHotfolder = mCPSystem.SystemPools.HotfolderPool.GetHotfolder(lWorkflow.Hotfolder);
            mImageHotFolderLabel.Text = lHotfolder.Name;
        }

        /// <summary>
        /// Retrieves the values for the 'PDF Output Intent' group fields
        /// </summary>
        /// <param name="iImage">The image for which the fields values must be set.</param>
        protected virtual void UpdatePdfOutputIntent(IImage iImage)
        {
            try
            {
                // A null image leaves both labels untouched. Otherwise the description defaults to
                // None and is replaced by the source's output intent description when there is
                // one.
                if (iImage != null)
                {
                    mPdfOutputIntentInfoLabel.Text = Resources.Properties.Resources.None;

                    if (iImage.SourceImageDescription != null &&
                        !string.IsNullOrEmpty(iImage.SourceImageDescription.OiDescription))
                    {
                        mPdfOutputIntentInfoLabel.Text = iImage.SourceImageDescription.OiDescription;
                    }

                    string pdfOutputIntentIccProfile = string.Empty;

                    // The profile shown depends on PDF processing. With ProcessPDF equal to No it
                    // is the file name of the source's embedded profile; otherwise it is the file
                    // name of the colour preprocessing output profile, for example x.icc for a
                    // path ending in x.icc. Missing or empty values fall back to None.
                    if (iImage.ProcessPDF == PDFProcessing.No)
                    {
                        if (iImage.SourceImageDescription != null &&
                            !string.IsNullOrEmpty(iImage.SourceImageDescription.EmbeddedProfileName))
                        {
                            pdfOutputIntentIccProfile = Path.GetFileName(iImage.SourceImageDescription.EmbeddedProfileName);
                        }
                    }
                    else
                    {
                        if (iImage.ColorPreprocess != null)
                        {
                            if (!string.IsNullOrEmpty(iImage.ColorPreprocess.OutputProfileICC))
                            {
                                pdfOutputIntentIccProfile = Path.GetFileName(iImage.ColorPreprocess.OutputProfileICC);
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(pdfOutputIntentIccProfile))
                    {
                        pdfOutputIntentIccProfile = Resources.Properties.Resources.None;
                    }

                    mPdfOutputIntentIccProfileLabel.Text = pdfOutputIntentIccProfile;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdatePdfOutputIntent", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Shows the embedded profile name as stored, not cut down to a file name as in
        /// UpdatePdfOutputIntent. An empty name shows None, and a null image or description leaves
        /// the label unchanged.
        /// </summary>
        protected virtual void UpdateEmbeddedProfile(IImage iImage)
        {
            try
            {
                if (iImage != null && iImage.SourceImageDescription != null)
                {
                    if (!string.IsNullOrEmpty(iImage.SourceImageDescription.EmbeddedProfileName))
                    {
                        mImageEmbeddedProfileLabel.Text = iImage.SourceImageDescription.EmbeddedProfileName;
                    }
                    else
                    {
                        mImageEmbeddedProfileLabel.Text = Resources.Properties.Resources.None;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateEmbeddedProfile", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Shows the localized label of the source file type, found by taking the enum name at the
        /// type's numeric value. It falls back to the raw enum name when the lookup returns an
        /// empty string.
        /// </summary>
        protected virtual void UpdateImageFormat(IImage iImage)
        {
            try
            {
                if (iImage != null && iImage.SourceImageDescription != null)
                {
                    string[] imgFormatNames = Enum.GetNames(typeof(ImageTypes.FileType));
                    if (imgFormatNames == null)
                    {
                        mImageTypeLabel.Text = iImage.SourceImageDescription.FileTypeEnum.ToString();
                    }
                    else
                    {
                        mImageTypeLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ImageTypes.FileType), imgFormatNames[(int)iImage.SourceImageDescription.FileTypeEnum]);
                        if (string.IsNullOrEmpty(mImageTypeLabel.Text))
                        {
                            mImageTypeLabel.Text = iImage.SourceImageDescription.FileTypeEnum.ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImageFormat", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Sets the CT and LW conversion labels independently. Each shows the file name of the
        /// output ICC profile of its own preprocessing object, or None when the image, the object
        /// or the profile path is missing.
        /// </summary>
        protected virtual void UpdateColorConversion(IImage iImage)
        {
            try
            {
                mImageConversionCTLabel.Text = Resources.Properties.Resources.None;
                if (iImage != null && iImage.ColorPreprocess != null && !string.IsNullOrEmpty(iImage.ColorPreprocess.OutputProfileICC))
                {
                    mImageConversionCTLabel.Text = Path.GetFileName(iImage.ColorPreprocess.OutputProfileICC);
                }

                mImageConversionLWLabel.Text = Resources.Properties.Resources.None;
                if (iImage != null && iImage.ColorPreprocessForLW != null && !string.IsNullOrEmpty(iImage.ColorPreprocessForLW.OutputProfileICC))
                {
                    mImageConversionLWLabel.Text = Path.GetFileName(iImage.ColorPreprocessForLW.OutputProfileICC);
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateColorConversion", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Shows the input profile file name only when the colour preprocessing has profile type
        /// Preproc. In every other case, a null image included, the label is empty.
        /// </summary>
        protected virtual void UpdateImagePreprocessing(IImage iImage)
        {
            try
            {
                mImagePreProcessingLabel.Text = string.Empty;
                if (iImage != null)
                {
                    if (iImage.ColorPreprocess != null && iImage.ColorPreprocess.TypeOfProfile == QUARORIO.CPTypes.ColorProcessing.ProfileType.Preproc)
                    {
                        mImagePreProcessingLabel.Text = Path.GetFileName(iImage.ColorPreprocess.InputProfileICC);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImagePreprocessing", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Formats the layout width and height, each rounded to two decimals, with the layout unit
        /// resolved through the units pool. For example, 210.004 by 297.456 becomes 210 and 297.46.
        /// Without a layout, the label keeps its cleared value.
        /// </summary>
        protected virtual void UpdateImageSize(IJobElement iJobElement)
        {
            try
            {
                if (iJobElement != null && iJobElement.Layout != null)
                {
                    double width = Math.Round(iJobElement.Layout.Width, 2);
                    double height = Math.Round(iJobElement.Layout.Height, 2);

                    mImageSizeLabel.Text = string.Format(Resources.Properties.Resources.WidthHeightUnitsFormat,
                        width.ToString(), height.ToString(), iJobElement.Layout.GetLayoutUnit(mCPSystem.SystemPools.Units.GetPoolDic()).ToString());
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImageSize", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Derives the colour space from the element's channels and shows its localized enum label.
        /// Null channels leave the label unchanged.
        /// </summary>
        protected virtual void UpdateImageColourSpace(IJobElement iJobElement)
        {
            try
            {
                if (iJobElement != null)
                {
                    if (iJobElement.Channels != null)
                    {
                        ColorSpace colSpace = ColorspaceFromChannels.GetColorSpace(iJobElement.Channels);
                        string[] colSpaceNames = Enum.GetNames(typeof(ColorSpace));
                        if (colSpaceNames == null)
                        {
                            mImageColourSpaceLabel.Text = colSpace.ToString();
                        }
                        else
                        {
                            mImageColourSpaceLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ColorSpace), colSpaceNames[(int)colSpace]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImageColourSpace", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Sets the workflow text and shows or collapses its row. Empty text takes the prompt and
        /// label out of the table and sets the row height to 0. Any other text sets the height to
        /// 17 and puts them back in columns 0 and 1. Until SetupJobSettingsGroup has stored the row
        /// index, only the text changes.
        /// </summary>
        protected virtual void UpdateJobWorkflow(string iWorkflowName)
        {
            try
            {
                mJobWorkflowLabel.Text = iWorkflowName;

                if (mJobWorkflowRow >= 0 && mJobWorkflowRow < mJobSettingsLayoutPanel.RowStyles.Count)
                {
                    if (string.IsNullOrEmpty(mJobWorkflowLabel.Text))
                    {
                        //// Remove the already existing row
                        mJobSettingsLayoutPanel.Controls.Remove(mJobWorkflowPrompt);
                        mJobSettingsLayoutPanel.Controls.Remove(mJobWorkflowLabel);
                        // SetJobSettingsGroupHeight skips rows of height 0, so the group loses the
                        // 19 pixels it counted for this row (17 plus 2).
                        mJobSettingsLayoutPanel.RowStyles[mJobWorkflowRow].Height = 0;
                    }
                    else
                    {
                        mJobSettingsLayoutPanel.RowStyles[mJobWorkflowRow].Height = 17;

                        mJobSettingsLayoutPanel.Controls.Add(mJobWorkflowPrompt, 0, mJobWorkflowRow);
                        mJobSettingsLayoutPanel.Controls.Add(mJobWorkflowLabel, 1, mJobWorkflowRow);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateJobWorkflow", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Uses the same scheme as UpdateJobWorkflow for the hot folder row, but the visible height
        /// is 34, two lines of 17, to leave room for a path. Collapsing it takes 36 pixels off the
        /// sum in SetJobSettingsGroupHeight.
        /// </summary>
        protected virtual void UpdateJobHotFolder(string iHotFolderPath)
        {
            try
            {
                mJobHotFolderLabel.Text = iHotFolderPath;

                if (mJobHotFolderRow >= 0 && mJobHotFolderRow < mJobSettingsLayoutPanel.RowStyles.Count)
                {
                    if (string.IsNullOrEmpty(mJobHotFolderLabel.Text))
                    {
                        //// Remove the already existing row
                        mJobSettingsLayoutPanel.Controls.Remove(mJobHotFolderPrompt);
                        mJobSettingsLayoutPanel.Controls.Remove(mJobHotFolderLabel);
                        mJobSettingsLayoutPanel.RowStyles[mJobHotFolderRow].Height = 0;
                    }
                    else
                    {
                        mJobSettingsLayoutPanel.RowStyles[mJobHotFolderRow].Height = 34;

                        mJobSettingsLayoutPanel.Controls.Add(mJobHotFolderPrompt, 0, mJobHotFolderRow);
                        mJobSettingsLayoutPanel.Controls.Add(mJobHotFolderLabel, 1, mJobHotFolderRow);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateJobHotFolder", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Shows the size in bytes below 1024, in whole kilobytes below 1024 KB, and in megabytes
        /// rounded to two decimals above that. For example, 500 gives 500 bytes, 5000 gives 4 KB by
        /// integer division, and 3,500,000 gives 3.34 MB. A missing or empty file leaves the label
        /// as it was.
        /// </summary>
        protected virtual void UpdateImageFileSize(string iFullPath)
        {
            try
            {
                FileInfo f = new FileInfo(iFullPath);
                if (f != null && f.Exists)
                {
                    if (f.Length > 0)
                    {
                        if (f.Length < 1024)
                        {
                            mImageFileSizeLabel.Text = string.Format(Resources.Properties.Resources.BytesFormat, f.Length.ToString());
                        }
                        else
                        {
                            long kb = f.Length / 1024;

                            if (kb < 1024)
                            {
                                mImageFileSizeLabel.Text = string.Format(Resources.Properties.Resources.KbFormat, kb.ToString());
                            }
                            else
                            {
                                double mb = f.Length / 1024.0 / 1024.0;
                                mb = Math.Round(mb, 2);

                                mImageFileSizeLabel.Text = string.Format(Resources.Properties.Resources.MbFormat, mb.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImageFileSize", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Blanks the header and hides all three groups. The value labels inside the groups are not
        /// reset; UpdateJob or UpdateImage rewrite them when a selection is shown again.
        /// </summary>
        protected virtual void EmptyFastArea()
        {
            try
            {
                mNameLabel.Text = string.Empty;
                mSmallPreview.PreviewImage = null;
                mJobStatusPictureBox.Image = null;
                mErrorPrompt.Text = "";

                mJobSettingGroup.Visible = false;
                mImageSettingsGroup.Visible = false;
                mPdfOutputIntentGroup.Visible = false;
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateImage", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Creates a row on the fast area panel
        /// </summary>
        /// <param name="prompt">The Label that will be set on the left column on the 'prompt column'</param>
        /// <param name="label">The Label that will be set on the right column on the 'value column'</param>
        /// <param name="layoutPanel">The layout panel on which's row these labels must be added to</param>
        /// <param name="rowHeight">The rowHeight for the given labels</param>
        protected void CreateItemRow(Label prompt, Label label, TableLayoutPanel layoutPanel, int rowHeight)
        {
            //get a rowStyle for this row
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

            //allocate a new row in the grid for this row
            layoutPanel.RowCount++;

            // Each call appends one absolute row style and one row, and places the prompt in
            // column 0 and the value in column 1 of that new last row. Rows therefore appear in
            // call order, and right after a call the row's index is RowCount - 1. A null prompt
            // becomes a new blank label, which gives the second row of a date and time pair its
            // empty prompt cell.
            if (prompt == null)
            {
                prompt = new Label();
            }

            // Prompts fill their cell, align to the top right and keep a 6-pixel gap to the value
            // column.
            prompt.AutoSize = false;
            prompt.Dock = DockStyle.Fill;
            prompt.Margin = new Padding(0, 1, 6, 1);
            prompt.TextAlign = ContentAlignment.TopRight;

            //layout the row
            layoutPanel.Controls.Add(prompt, 0, layoutPanel.RowCount - 1);

            if (label == null)
            {
                label = new Label();
            }
            else
            {
                // A supplied value label is reset to the None2 resource text, so rows added again
                // by InsertJobAccountingControls show that text until UpdateJob fills them.
                label.Text = QUARORIO.Localized.Resources.Properties.Resources.None2;
            }

            // With no auto size, an ellipsis and fill docking, a long value stays within its row's
            // fixed height and is cut with an ellipsis instead of making the row taller.
            label.AutoSize = false;
            label.AutoEllipsis = true;
            label.Dock = DockStyle.Fill;
            label.Margin = new Padding(0, 1, 1, 1);

            layoutPanel.Controls.Add(label, 1, layoutPanel.RowCount - 1);
        }

        /// <summary>
        /// Removes the given control from the TableLayout
        /// </summary>
        /// <param name="theCtrl">Control to be removed</param>
        /// <param name="iLayoutPanel">Layout Panel containing the Control</param>
        protected bool RemoveControl(Control theCtrl, TableLayoutPanel iLayoutPanel)
        {
            // Returns true when Remove completes, and false after tracing any exception; the
            // callers in this class ignore the result.
            try
            {
                iLayoutPanel.Controls.Remove(theCtrl);
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "RemoveItemRow", e.Message));
            }

            return false;
        }

        /// <summary>
        /// Repositions once the control has loaded, so group heights and positions match the tables
        /// built in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositionUI();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnLoad", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the job settings table from scratch: it clears controls and styles, then sets
        /// three columns (100-pixel prompts, a 99 percent value column and an auto-size column that
        /// CreateItemRow leaves empty). It adds twelve rows in a fixed order, from status to ink
        /// usage, and records the row indices the update methods need. Errors are traced and
        /// rethrown, and layout resumes in finally.
        /// </summary>
        protected void SetupJobSettingsGroup()
        {
            mJobSettingsLayoutPanel.SuspendLayout();
            try
            {
                mJobSettingsLayoutPanel.Controls.Clear();
                mJobSettingsLayoutPanel.ColumnStyles.Clear();
                mJobSettingsLayoutPanel.RowStyles.Clear();
                mJobSettingsLayoutPanel.RowCount = 0;
                // With AddRows, the table grows by rows when a control is added after its cells
                // are full.
                mJobSettingsLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

                //Add the column styles
                mJobSettingsLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
                mJobSettingsLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 99));
                mJobSettingsLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                mJobSettingsLayoutPanel.ColumnCount = 3;

                //ID
                _jobIDLabel = new Label();

                var jobIDPrompt = new Label {Text = "*ID:*"};

                //Status 
                mJobStatusPrompt = new Label();
                mJobStatusPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobStatus;
                mJobStatusLabel = new Label();
                CreateItemRow(mJobStatusPrompt, mJobStatusLabel, mJobSettingsLayoutPanel, 17);

                //Job Type
                mJobTypePrompt = new Label();
                mJobTypePrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobType;
                mJobTypeLabel = new Label();
                CreateItemRow(mJobTypePrompt, mJobTypeLabel, mJobSettingsLayoutPanel, 17);

                //Printer
                mJobPrinterPrompt = new Label();
                mJobPrinterPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobPrinter;
                mJobPrinterLabel = new Label();
                CreateItemRow(mJobPrinterPrompt, mJobPrinterLabel, mJobSettingsLayoutPanel, 17);

                //Calibration type (print mode)
                var printModePrompt = new Label();
                printModePrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_PrintSettings;
                printModeLabel = new Label();
                CreateItemRow(printModePrompt, printModeLabel, mJobSettingsLayoutPanel, 17);
                
                //Hotfolder Path
                mJobHotFolderPrompt = new Label();
                mJobHotFolderPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobHotfolder;
                mJobHotFolderLabel = new Label();
                CreateItemRow(mJobHotFolderPrompt, mJobHotFolderLabel, mJobSettingsLayoutPanel, 34);
                // After the fifth CreateItemRow, RowCount is 5, so the hot folder row index is 4;
                // the workflow row stored next is 5.
                mJobHotFolderRow = mJobSettingsLayoutPanel.RowCount - 1;

                //Workflow name
                mJobWorkflowPrompt = new Label();
                mJobWorkflowPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobWorkflow;
                mJobWorkflowLabel = new Label();
                CreateItemRow(mJobWorkflowPrompt, mJobWorkflowLabel, mJobSettingsLayoutPanel, 17);
                mJobWorkflowRow = mJobSettingsLayoutPanel.RowCount - 1;

                //Job Created
                mJobCreatedPrompt = new Label();
                mJobCreatedPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobCreated;
                mJobCreatedDateLabel = new Label();

                CreateItemRow(mJobCreatedPrompt, mJobCreatedDateLabel, mJobSettingsLayoutPanel, 17);

                //Insert a second row for the created time
                mJobCreatedTimeLabel = new Label();
                // The null prompt gives the created time its own row directly under the date, with
                // an empty prompt cell. The printed date and time below are laid out the same way.
                CreateItemRow(null, mJobCreatedTimeLabel, mJobSettingsLayoutPanel, 17);

                //Job Printed
                mJobPrintedPrompt = new Label();
                mJobPrintedPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobPrinted;
                mJobPrintedDateLabel = new Label();

                CreateItemRow(mJobPrintedPrompt, mJobPrintedDateLabel, mJobSettingsLayoutPanel, 17);

                mJobPrintedDateRow = mJobSettingsLayoutPanel.RowCount - 1;

                //Insert a second row for the printed time
                mJobPrintedTimeLabel = new Label();
                CreateItemRow(null, mJobPrintedTimeLabel, mJobSettingsLayoutPanel, 17);
                mJobPrintedTimeRow = mJobSettingsLayoutPanel.RowCount - 1;

                // The media and ink rows are the last two absolute rows built here;
                // RemoveJobAccountingControls counts on this when it lowers RowCount by two.
                mJobPrintedJobAccountingMediaPrompt = new Label();
                mJobPrintedJobAccountingMediaPrompt.Text = Resources.Properties.Resources.JobAccountingPrompt;
                mJobPrintedJobAccountingMediaLabel = new Label();
                CreateItemRow(mJobPrintedJobAccountingMediaPrompt, mJobPrintedJobAccountingMediaLabel, mJobSettingsLayoutPanel, 17);

                mJobPrintedJobAccountingInkPrompt = new Label();
                mJobPrintedJobAccountingInkLabel = new Label();
                CreateItemRow(mJobPrintedJobAccountingInkPrompt, mJobPrintedJobAccountingInkLabel, mJobSettingsLayoutPanel, 17);

                // Set because the two accounting rows were just built; otherwise
                // InsertJobAccountingControls would add them a second time.
                mJobPrintedJobAccountingControlsInserted = true;

                //Add an extra row which uses the remaining space
                {
                    // A final auto-size row style follows the fixed rows to take the remaining
                    // space. SetJobSettingsGroupHeight ignores it because it sums only absolute
                    // rows.
                    mJobSettingsLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    mJobSettingsLayoutPanel.RowCount = mJobSettingsLayoutPanel.RowCount++;

                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetupJobSettingsGroup", e.Message));
                throw;
            }
            finally
            {
                mJobSettingsLayoutPanel.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Builds the image settings table the same way with two columns: 190-pixel prompts and a
        /// value column. It adds fifteen 17-pixel rows, from status to process identifier, followed
        /// by an auto-size row. Errors are traced and rethrown, and layout resumes in finally.
        /// </summary>
        protected void SetupImageSettingsGroup()
        {
            mImageSettingsLayoutPanel.SuspendLayout();
            try
            {
                mImageSettingsLayoutPanel.Controls.Clear();
                mImageSettingsLayoutPanel.ColumnStyles.Clear();
                mImageSettingsLayoutPanel.RowStyles.Clear();
                mImageSettingsLayoutPanel.RowCount = 0;
                mImageSettingsLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

                //Add the column styles
                mImageSettingsLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
                mImageSettingsLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 99));
                mImageSettingsLayoutPanel.ColumnCount = 2;

                //Status 
                mImageStatusPrompt = new Label();
                mImageStatusPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobStatus;
                mImageStatusLabel = new Label();
                CreateItemRow(mImageStatusPrompt, mImageStatusLabel, mImageSettingsLayoutPanel, 17);

                //Serial number
                mImageIDPrompt = new Label();
                mImageIDPrompt.Text = Resources.Properties.Resources.ID2;
                mImageIDLabel = new Label();
                CreateItemRow(mImageIDPrompt, mImageIDLabel, mImageSettingsLayoutPanel, 17);

                //ID
                _imageIDLabel = new Label();
                var frameIDPrompt = new Label {Text = "*FrameID:*"};

                //Job Type
                mImageTypePrompt = new Label();
                mImageTypePrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobType;
                mImageTypeLabel = new Label();
                CreateItemRow(mImageTypePrompt, mImageTypeLabel, mImageSettingsLayoutPanel, 17);

                //Proof Standard
                mImageProofStandardPrompt = new Label();
                mImageProofStandardPrompt.Text = Resources.Properties.Resources.ProofStandard2;
                mImageProofStandardLabel = new Label();
                CreateItemRow(mImageProofStandardPrompt, mImageProofStandardLabel, mImageSettingsLayoutPanel, 17);

                //ProofType
                mImageProofTypePrompt = new Label();
                mImageProofTypePrompt.Text = Resources.Properties.Resources.ProofType;
                mImageProofTypeLabel = new Label();
                CreateItemRow(mImageProofTypePrompt, mImageProofTypeLabel, mImageSettingsLayoutPanel, 17);

                //Conversion (CTOutputIntent)
                mImageConversionCTPrompt = new Label();
                mImageConversionCTPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_CTOutputIntent;
                mImageConversionCTLabel = new Label();
                CreateItemRow(mImageConversionCTPrompt, mImageConversionCTLabel, mImageSettingsLayoutPanel, 17);

                //Conversion (LWOutputIntent)
                mImageConversionLWPrompt = new Label();
                mImageConversionLWPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_LWOutputIntent;
                mImageConversionLWLabel = new Label();
                CreateItemRow(mImageConversionLWPrompt, mImageConversionLWLabel, mImageSettingsLayoutPanel, 17);

                //Preprocessing
                mImagePreProcessingPrompt = new Label();
                mImagePreProcessingPrompt.Text = Resources.Properties.Resources.Preprocessing2;
                mImagePreProcessingLabel = new Label();
                CreateItemRow(mImagePreProcessingPrompt, mImagePreProcessingLabel, mImageSettingsLayoutPanel, 17);

                //Embedded Profile
                mImageEmbeddedProfilePrompt = new Label();
                mImageEmbeddedProfilePrompt.Text = Resources.Properties.Resources.Dialogs_Image_FilesPage_EmbeddedProfile;
                mImageEmbeddedProfileLabel = new Label();
                CreateItemRow(mImageEmbeddedProfilePrompt, mImageEmbeddedProfileLabel, mImageSettingsLayoutPanel, 17);

                //Colour Space
                mImageColourSpacePrompt = new Label();
                mImageColourSpacePrompt.Text = Resources.Properties.Resources.ColorSpace2;
                mImageColourSpaceLabel = new Label();
                CreateItemRow(mImageColourSpacePrompt, mImageColourSpaceLabel, mImageSettingsLayoutPanel, 17);

                //File Size
                mImageFileSizePrompt = new Label();
                mImageFileSizePrompt.Text = Resources.Properties.Resources.FileSize2;
                mImageFileSizeLabel = new Label();
                CreateItemRow(mImageFileSizePrompt, mImageFileSizeLabel, mImageSettingsLayoutPanel, 17);

                //Size
                mImageSizePrompt = new Label();
                mImageSizePrompt.Text = Resources.Properties.Resources.Size2;
                mImageSizeLabel = new Label();
                CreateItemRow(mImageSizePrompt, mImageSizeLabel, mImageSettingsLayoutPanel, 17);

                //Hotfolder name
                mImageHotFolderPrompt = new Label();
                mImageHotFolderPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobHotfolder;
                mImageHotFolderLabel = new Label();
                CreateItemRow(mImageHotFolderPrompt, mImageHotFolderLabel, mImageSettingsLayoutPanel, 17);

                //Workflow name
                mImageWorkflowPrompt = new Label();
                mImageWorkflowPrompt.Text = Resources.Properties.Resources.Workflow2;
                mImageWorkflowLabel = new Label();
                CreateItemRow(mImageWorkflowPrompt, mImageWorkflowLabel, mImageSettingsLayoutPanel, 17);

                //Proof job ticket identifier
                mImageProofJobTicketIentifierPrompt = new Label();
                mImageProofJobTicketIentifierPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_ProcessIdentifier;
                mImageProofJobTicketIentifierLabel = new Label();
                CreateItemRow(mImageProofJobTicketIentifierPrompt, mImageProofJobTicketIentifierLabel, mImageSettingsLayoutPanel, 17);
                //Add an extra row which uses the remaining space
                {
                    mImageSettingsLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    mImageSettingsLayoutPanel.RowCount = mImageSettingsLayoutPanel.RowCount++;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetupImageSettingsGroup", e.Message));
                throw;
            }
            finally
            {
                mImageSettingsLayoutPanel.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Builds the output intent table with 130-pixel prompts and two 17-pixel rows, one for the
        /// description and one for the ICC profile. Layout resumes in finally whatever happens.
        /// </summary>
        protected void SetupPdfOutputIntentGroup()
        {
            mPdfOutputIntentLayoutPanel.SuspendLayout();

            try
            {
                mPdfOutputIntentLayoutPanel.Controls.Clear();
                mPdfOutputIntentLayoutPanel.ColumnStyles.Clear();
                mPdfOutputIntentLayoutPanel.RowStyles.Clear();
                mPdfOutputIntentLayoutPanel.RowCount = 0;
                mPdfOutputIntentLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

                //Add the column styles
                mPdfOutputIntentLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
                mPdfOutputIntentLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 99));
                mPdfOutputIntentLayoutPanel.ColumnCount = 2;

                mPdfOutputIntentInfoPrompt = new Label();
                mPdfOutputIntentInfoPrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_PdfOutputIntentInfo;
                mPdfOutputIntentInfoLabel = new Label();
                CreateItemRow(mPdfOutputIntentInfoPrompt, mPdfOutputIntentInfoLabel, mPdfOutputIntentLayoutPanel, 17);
                mPdfOutputIntentInfoPrompt.TextAlign = ContentAlignment.TopRight;

                mPdfOutputIntentIccProfilePrompt = new Label();
                mPdfOutputIntentIccProfilePrompt.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_PdfOutputIntentProfile;
                mPdfOutputIntentIccProfileLabel = new Label();
                CreateItemRow(mPdfOutputIntentIccProfilePrompt, mPdfOutputIntentIccProfileLabel, mPdfOutputIntentLayoutPanel, 17);
                mPdfOutputIntentIccProfilePrompt.TextAlign = ContentAlignment.TopRight;
            }
            finally
            {
                mPdfOutputIntentLayoutPanel.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Lays the panel out from top to bottom. First, the height of each open, visible group is
        /// recomputed. Then, starting at the error group's Y position, each visible group goes
        /// below the one before plus its bottom margin and takes the error group's width, followed
        /// by the bottom line and the buttons. For example, an error group at 160 with height 65
        /// and margin 10 puts the next visible group at 235.
        /// </summary>
        private void RepositionUI()
        {
            try
            {
                SetJobSettingsGroupHeight();
                SetImageSettingsGroupHeight();
                SetPdfOutputIntentGroupHeight();

                // The error group never moves; its Y position starts the running position, and its
                // height counts only while it is visible.
                int currentY = mErrorGroup.Location.Y;
                if (mErrorGroup.Visible == true)
                {
                    currentY += mErrorGroup.Height;
                    currentY += mErrorGroup.Margin.Bottom;
                }

                if (mJobSettingGroup.Visible == true)
                {
                    mJobSettingGroup.Top = currentY;
                    currentY += mJobSettingGroup.Height;
                    currentY += mJobSettingGroup.Margin.Bottom;
                    mJobSettingGroup.Width = mErrorGroup.Width;
                }

                if (mImageSettingsGroup.Visible == true)
                {
                    mImageSettingsGroup.Top = currentY;
                    currentY += mImageSettingsGroup.Height;
                    currentY += mImageSettingsGroup.Margin.Bottom;
                    mImageSettingsGroup.Width = mErrorGroup.Width;
                }

                if (mPdfOutputIntentGroup.Visible == true)
                {
                    mPdfOutputIntentGroup.Top = currentY;
                    currentY += mPdfOutputIntentGroup.Height;
                    currentY += mPdfOutputIntentGroup.Margin.Bottom;
                    mPdfOutputIntentGroup.Width = mErrorGroup.Width;
                }

                // The closing line and the log button are placed below whatever groups are
                // visible, whether or not any are.
                mLastLine.Top = currentY;
                currentY += mLastLine.Height;
                currentY += mLastLine.Margin.Bottom;

                mShowProtocolButton.Top = currentY;
                currentY += mShowProtocolButton.Height;
                currentY += mShowProtocolButton.Margin.Bottom;

                // For a selected job with a non-empty id, the AddMultiplyJobOrWorkflowButton
                // application setting decides whether a Multiply button goes 20 pixels to the
                // right of the log button. A missing or unparsable setting leaves this false.
                if (_selection.IsJob)
                {
                    if (!_selection.Id.Equals(Guid.Empty))
                    {
                        bool addMultiplyJobOrWorkflowButton = false;
                        if (mCPSystem.SystemDefaults.Config.AppSettings.Settings["AddMultiplyJobOrWorkflowButton"] != null)
                        {
                            string addMultiplyJobOrWorkflowButtonString = mCPSystem.SystemDefaults.Config.AppSettings.Settings["AddMultiplyJobOrWorkflowButton"].Value;
                            try
                            {
                                Boolean.TryParse(addMultiplyJobOrWorkflowButtonString, out addMultiplyJobOrWorkflowButton);
                            }
                            catch { }
                        }

                        if (addMultiplyJobOrWorkflowButton)
                        {
                            // An earlier btnMultiply found anywhere under the parent is removed
                            // before a new one is added, so repeated layout passes keep one
                            // button, rebuilt at the current position.
                            Control[] btnMultiplyControls = mShowProtocolButton.Parent.Controls.Find("btnMultiply", true);

                            if (btnMultiplyControls != null && btnMultiplyControls.Length > 0)
                            {
                                mShowProtocolButton.Parent.Controls.Remove(btnMultiplyControls[0]);
                            }

                            Button multiplyButton = new Button();
                            multiplyButton.Name = "btnMultiply";
                            multiplyButton.Location = new System.Drawing.Point(mShowProtocolButton.Left + mShowProtocolButton.Width + 20, mShowProtocolButton.Top);
                            multiplyButton.Text = "Multiply";
                            multiplyButton.Height = mShowProtocolButton.Height;
                            // The new button's click opens the copy count dialog in
                            // multiplyButton_Click.
                            multiplyButton.Click += this.multiplyButton_Click;
                            mShowProtocolButton.Parent.Controls.Add(multiplyButton);
                        }
                    }
                }

                // The save report button takes space only while it is visible. The OpenColor
                // button and its error label below are positioned in every pass, even when hidden.
                if (mSaveJobReportProtocolButton.Visible)
                {
                    mSaveJobReportProtocolButton.Top = currentY;
                    currentY += mSaveJobReportProtocolButton.Height;
                    currentY += mSaveJobReportProtocolButton.Margin.Bottom;
                }

                mReportToOpenColor.Top = currentY;
                currentY += mReportToOpenColor.Height;
                currentY += mReportToOpenColor.Margin.Bottom;

                mErrorSendingReportToOpenColor.Top = currentY;
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "RepositionUI", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Computes the job settings group height: each counted absolute row height plus 2 pixels,
        /// plus the inner panel's top offset and bottom margin. The group is resized only when this
        /// differs from FullHeight. For example, with hot folder and workflow collapsed, ten
        /// 17-pixel rows give 190, and with a panel top of 28 and a margin of 3 the group becomes
        /// 221. Collapsed or hidden groups are left alone.
        /// </summary>
        private void SetJobSettingsGroupHeight()
        {
            try
            {
                if (mJobSettingGroup.Open && mJobSettingGroup.Visible)
                {
                    int fullHeight = 0;
                    // Rows beyond RowStyles.Count, rows that are not absolute and rows of height 0
                    // add nothing; that is how collapsed hot folder and workflow rows drop out of
                    // the sum.
                    for (int i = 0; i < mJobSettingsLayoutPanel.RowCount; i++)
                    {
                        if (i < mJobSettingsLayoutPanel.RowStyles.Count)
                        {
                            if (mJobSettingsLayoutPanel.RowStyles[i].SizeType == SizeType.Absolute)
                            {
                                int height = (int)mJobSettingsLayoutPanel.RowStyles[i].Height;
                                if (height > 0)
                                {
                                    fullHeight += height + 2;
                                }
                            }
                        }
                    }

                    fullHeight += mJobSettingsPanel.Top;
                    fullHeight += mJobSettingsPanel.Margin.Bottom;

                    // FullHeight and Size are written only when the value changed, so a layout
                    // pass with no row change does not resize the group.
                    if (mJobSettingGroup.FullHeight != fullHeight)
                    {
                        mJobSettingGroup.FullHeight = fullHeight;
                        mJobSettingGroup.Size = new Size(mJobSettingGroup.Width, fullHeight);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetJobSettingsGroupHeight", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Same computation for the image settings group; its fifteen 17-pixel rows alone add 285
        /// pixels before the panel offset and margin.
        /// </summary>
        private void SetImageSettingsGroupHeight()
        {
            try
            {
                if (mImageSettingsGroup.Open && mImageSettingsGroup.Visible)
                {
                    int fullHeight = 0;
                    for (int i = 0; i < mImageSettingsLayoutPanel.RowCount; i++)
                    {
                        if (i < mImageSettingsLayoutPanel.RowStyles.Count)
                        {
                            if (mImageSettingsLayoutPanel.RowStyles[i].SizeType == SizeType.Absolute)
                            {
                                int height = (int)mImageSettingsLayoutPanel.RowStyles[i].Height;
                                if (height > 0)
                                {
                                    fullHeight += height + 2;
                                }
                            }
                        }
                    }

                    fullHeight += mImageSettingsPanel.Top;
                    fullHeight += mImageSettingsPanel.Margin.Bottom;

                    if (mImageSettingsGroup.FullHeight != fullHeight)
                    {
                        mImageSettingsGroup.FullHeight = fullHeight;
                        mImageSettingsGroup.Size = new Size(mImageSettingsGroup.Width, fullHeight);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetImageSettingsGroupHeight", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Computes the PdfOutputIntentGroup height and sets it accordingly
        /// </summary>
        private void SetPdfOutputIntentGroupHeight()
        {
            try
            {
                // Same sum for the output intent group; its two 17-pixel rows add 2 × 19 = 38
                // pixels before the offset and margin.
                if (mPdfOutputIntentGroup.Open && mPdfOutputIntentGroup.Visible)
                {
                    int fullHeight = 0;
                    for (int i = 0; i < mPdfOutputIntentLayoutPanel.RowCount; i++)
                    {
                        if (i < mPdfOutputIntentLayoutPanel.RowStyles.Count)
                        {
                            if (mPdfOutputIntentLayoutPanel.RowStyles[i].SizeType == SizeType.Absolute)
                            {
                                int height = (int)mPdfOutputIntentLayoutPanel.RowStyles[i].Height;
                                if (height > 0)
                                {
                                    fullHeight += height + 2;
                                }
                            }
                        }
                    }

                    fullHeight += mImageSettingsPanel.Top;
                    fullHeight += mImageSettingsPanel.Margin.Bottom;

                    if (mPdfOutputIntentGroup.FullHeight != fullHeight)
                    {
                        mPdfOutputIntentGroup.FullHeight = fullHeight;
                        mPdfOutputIntentGroup.Size = new Size(mPdfOutputIntentGroup.Width, fullHeight);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetPdfOutputIntentGroupHeight", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Replaces the designer's titles and texts for the four groups and the log and save
        /// buttons with localized resources. The OpenColor and tree buttons keep their designer
        /// text.
        /// </summary>
        private void SetLocalizedStrings()
        {
            mErrorGroup.Title = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_Errors;
            mJobSettingGroup.Title = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_JobSettings;
            mImageSettingsGroup.Title = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_ImageSettings;
            mPdfOutputIntentGroup.Title = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_PdfOutputIntent;
            mShowProtocolButton.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_ShowProtocolButton;
            mSaveJobReportProtocolButton.Text = Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_SaveJobReportProtocolButton;
        }

        /// <summary>
        /// Blanks the two accounting values, takes their prompts and labels out of the table and
        /// lowers RowCount by two so the height sum no longer counts those rows. The flag makes a
        /// second call do nothing.
        /// </summary>
        private void RemoveJobAccountingControls()
        {
            if (mJobPrintedJobAccountingControlsInserted)
            {
                mJobPrintedJobAccountingMediaLabel.Text = "";
                mJobPrintedJobAccountingInkLabel.Text = "";

                RemoveControl(mJobPrintedJobAccountingMediaLabel, mJobSettingsLayoutPanel);
                RemoveControl(mJobPrintedJobAccountingMediaPrompt, mJobSettingsLayoutPanel);
                RemoveControl(mJobPrintedJobAccountingInkLabel, mJobSettingsLayoutPanel);
                RemoveControl(mJobPrintedJobAccountingInkPrompt, mJobSettingsLayoutPanel);

                mJobSettingsLayoutPanel.RowCount = mJobSettingsLayoutPanel.RowCount - 2;

                mJobPrintedJobAccountingControlsInserted = false;
            }
        }

        /// <summary>
        /// When the two accounting rows are absent, adds them back through CreateItemRow, which
        /// appends two row styles and two rows at the end of the table.
        /// </summary>
        private void InsertJobAccountingControls()
        {
            if (!mJobPrintedJobAccountingControlsInserted)
            {
                CreateItemRow(mJobPrintedJobAccountingMediaPrompt, mJobPrintedJobAccountingMediaLabel,
                    mJobSettingsLayoutPanel, 17);
                CreateItemRow(mJobPrintedJobAccountingInkPrompt, mJobPrintedJobAccountingInkLabel,
                    mJobSettingsLayoutPanel, 17);

                mJobPrintedJobAccountingControlsInserted = true;
            }
        }

        /// <summary>
        /// Start to send report to OpenColor
        /// </summary>
        private void SendReportToOpenColorServiceThread(ICPSystem cpSystem, IJob job)
        {
            // The report is sent on a new single-threaded apartment thread, so the click handler
            // returns at once; the thread ends when SendReport returns.
            var thread = new Thread(delegate() { SendReport(cpSystem, job); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Execute the server call with the sendreport
        /// Update the label if the response
        /// has an error message, if not the label is hidden
        /// </summary>
        private void SendReport(ICPSystem cpSystem, IJob job)
        {
            // A non-empty response is parsed as XML, and its message is shown or hidden. An empty
            // or null response leaves the error label as it is. Any exception, including malformed
            // XML reaching CheckForErrorMessage, is logged on this thread and not passed on.
            try
            {
                string response = cpSystem.OpenColorService.SendReportToOpenColorService(job);
                if (!string.IsNullOrEmpty(response))
                {
                    string message = CheckForErrorMessage(response);
                    UpdateErrorMessage(message);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Update the error label with the message received as a parameter
        /// The multithreading give a problem on the UI
        /// So it is necessary to invoke
        /// </summary>
        /// <param name="message"></param>
        private void UpdateErrorMessage(string message)
        {
            // Called from the report thread, so it re-posts itself to the UI thread and returns.
            // On the UI thread a non-empty message is shown and an empty one hides the label.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateErrorMessageDelegate(UpdateErrorMessage), new object[] { message });
            }
            else
            {
                if (!string.IsNullOrEmpty(message))
                {
                    mErrorSendingReportToOpenColor.Text = message;
                    mErrorSendingReportToOpenColor.Visible = true;
                }
                else
                {
                    mErrorSendingReportToOpenColor.Text = string.Empty;
                    mErrorSendingReportToOpenColor.Visible = false;
                }
            }
        }

        /// <summary>
        /// Check if the response from openColor contains or not an error message
        /// </summary>
        /// <param name="responseXml">Text of the xml</param>
        private string CheckForErrorMessage(string responseXml)
        {
            // With XmlResolver cleared, loading the response resolves no external resources.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(responseXml);

            // Returns the text of a child element named message directly under the root; for
            // example, a root holding a message element with the text No access gives No access. A
            // missing or empty element gives an empty string, which hides the label. LoadXml
            // throws on malformed input.
            XmlNode messageNode = xmlDoc.DocumentElement.SelectSingleNode("message");

            if (messageNode != null && !string.IsNullOrEmpty(messageNode.InnerText))
            {
                return messageNode.InnerText;
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Saves the current max size of the fast area preview as
        /// it is used to show the standard step preview
        /// </summary>
        private void JobDetailsBaseInfoResize(object sender, EventArgs e)
        {
            try
            {
                // The requested size is a square whose two sides both come from the small
                // preview's MaxImageSize; exceptions are traced and rethrown.
                mPreviewRequestor.MaxJobPreviewSize = new Size(mSmallPreview.MaxImageSize, mSmallPreview.MaxImageSize);
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "JobDetailsBaseInfoResize", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Takes a new preview from the requestor on any thread. Null or zero-sized images are
        /// dropped before marshaling. On the UI thread the previous preview is disposed and a clone
        /// of the new image is stored, so the control owns its copy apart from the event's image.
        /// Errors are traced and not passed back to the caller.
        /// </summary>
        private void OnPreviewChange(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                if (e.PreviewImage == null)
                    return;

                bool isPreviewValid = CheckIfPreviewImageIsValid(e.PreviewImage);
                if (!isPreviewValid)
                    return;

                // The checks above ran on the calling thread; the method is re-posted with the
                // same arguments and repeats them on the UI thread.
                if (InvokeRequired)
                {
                    BeginInvoke(new LayoutPreviewDelegate(OnPreviewChange), new object[] { sender, e });
                    return;
                }

                // Save Image to future usage
                if (mSmallPreview.PreviewImage != null)
                    mSmallPreview.PreviewImage.Dispose();
                mSmallPreview.PreviewImage = (Image)e.PreviewImage.Clone();
            }

            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnPreviewChange", ex.Message));
            }
        }

        /// <summary>
        /// Check if the preview image received is ok (that it has Width and Height set)
        /// </summary>
        /// <param name="img">Image to be checked</param>
        private bool CheckIfPreviewImageIsValid(Image img)
        {
            // Returns true only when width and height are both non-zero. An exception while
            // reading them, as a disposed image gives, is traced and yields false.
            var result = false;
            var width = 0;
            var height = 0;

            try
            {
                width = img.Width;
                height = img.Height;

                if (width != 0 && height != 0)
                    result = true;

            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "CheckIfPreviewImageIsValid", ex.Message));
            }
            return result;
        }

        /// <summary>
        /// The designer wires this to each group's ShowHideChanged, so collapsing or expanding a
        /// group re-stacks everything below it.
        /// </summary>
        private void OnCollapseExpand(object sender, EventArgs e)
        {
            try
            {
                RepositionUI();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnCollapseExpand", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// The layout is redone whenever the control's visibility changes.
        /// </summary>
        private void JobDetailsBaseInfoVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                RepositionUI();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "JobDetailsBaseInfoVisibleChanged", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Opens a parse tree dialog for the job when mJobID is set, or otherwise for the frame
        /// given by mImageID. A failed frame read, or neither id being set, returns without a
        /// dialog. The dialog is shown modeless before SetTreeView fills it, and exceptions are
        /// logged, not thrown.
        /// </summary>
        private void mShowPJTButton_Click(object sender, EventArgs e)
        {
            try
            {
                IJobElement iJob = null;
                if (mJobID != Guid.Empty)
                {
                    IJob j = null;
                    JobUtil.ReadCompleteJob(mJobID, mCPSystem.SystemDB, mCPSystem.JobAccessor, out j);
                    iJob = j;
                }
                else if (mImageID != Guid.Empty)
                {
                    IFrame img = null;
                    if (!mCPSystem.SystemDB.DBGUI.ReadFrame(mImageID, out img))
                        img = null;
                    iJob = img;
                }

                if (iJob == null)
                    return;

                TreeParseDlg tpd = new TreeParseDlg();
                tpd.Show();
                tpd.SetTreeView(mCPSystem, iJob);
            }

            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Asks for a copy count in a modal dialog. On OK it starts Multiply for the selected job
        /// on a new thread, passing the count boxed as the thread argument. The using block
        /// disposes the dialog in either case.
        /// </summary>
        private void multiplyButton_Click(object sender, EventArgs e)
        {
            using (JobMultiplyDialog jobMultiplyDlg = new JobMultiplyDialog())
            {
                if (jobMultiplyDlg.ShowDialog() == DialogResult.OK)
                {
                    int numberOfCopies = jobMultiplyDlg.NumberOfCopies;
                    Thread multiplyThread = new Thread(StartMultiply);
                    multiplyThread.Start(numberOfCopies);
                }
            }
        }

        /// <summary>
        /// Unboxes the count. The job id is read from the selection when the thread runs, not when
        /// the button was clicked.
        /// </summary>
        private void StartMultiply(object numOfCopies)
        {
            Multiply(mCPSystem, _jobProgressServerObject, this._selection.Id, (int)numOfCopies);
        }

        /// <summary>
        /// Writes numberOfCopies copies of the job with its previews and measurement results (a
        /// count of zero or less does nothing); also run by the Image.Duplicate command.
        /// </summary>
        internal static void Multiply(ICPSystem cpSystem, JobProgressTrackerClient jobProgress, Guid jobID, int numberOfCopies)
        {
            // For each copy, the cached job is cloned and given new ids, its frames are written
            // before the job, and then the previews and measured strip values are copied frame by
            // frame. An exception is logged and ends the remaining copies.
            try
            {
                if (numberOfCopies > 0)
                {
                    IJob oldJob;
                    List<IFrame> frames;

                    // The source job and its frames are loaded once and shared by all copies.
                    cpSystem.JobFactory.GetJobAndFrames(jobID, out oldJob, out frames);

                    for (int i = 0; i < numberOfCopies; i++)
                    {
                        IJob newJob = null;
                        IJobElement newJobElement = null;
                        cpSystem.JobManager.CloneCachedJob(oldJob, out newJobElement);
                        newJob = (IJob)newJobElement;

                        // A copy of an elapsed job is written as Loaded. After its data is copied
                        // it becomes Processed, with progress 100 in the tracker and Processed as
                        // the stored print status. Copies of jobs in other states keep the cloned
                        // state.
                        if (oldJob.State == PrintStatus.Elapsed)
                        {
                            newJob.State = PrintStatus.Loaded;
                        }

                        // The ids are changed before anything is written, so the writes and the
                        // per-frame copies below address the copy through its new ids.
                        cpSystem.JobAccessor.ChangeJobIDs(newJob);

                        cpSystem.SystemDB.DBGUI.WriteFrames(newJob);
                        cpSystem.SystemDB.DBGUI.WriteJob(newJob);

                        // Old and new frames, and below them their strips, are paired by index;
                        // this needs the clone to keep its children in the same order and number.
                        for (int f = 0; f < oldJob.ReadOnlyChildsList.Count; f++)
                        {
                            IFrame oldFrame = oldJob.ReadOnlyChildsList[f] as IFrame;
                            IFrame newFrame = newJob.ReadOnlyChildsList[f] as IFrame;

                            byte[] preview;
                            int size = -1;
                            // The stored preview bytes are copied to the new frame unless the
                            // array is null or the size is still -1.
                            cpSystem.SystemDB.DBCommon.GetPreview(oldFrame.ID, out preview, out size);

                            if (preview != null && size != -1)
                            {
                                cpSystem.SystemDB.DBCommon.SetPreview(newFrame.ID, preview, size);
                            }

                            for (int s = 0; s < oldFrame.ReadOnlyChildsList.Count; s++)
                            {
                                IJobElement oldStrip = oldFrame.ReadOnlyChildsList[s];
                                IJobElement newStrip = newFrame.ReadOnlyChildsList[s];

                                if (oldStrip is IStrip && newStrip is IStrip)
                                {
                                    IStrip oldStripToCast = oldStrip as IStrip;
                                    IStrip newStripToCast = newStrip as IStrip;

                                    // For plain strips both must be enabled. Only the first
                                    // measured value string is copied, keyed by strip and frame
                                    // id, with empty GUIDs for the other two keys.
                                    if (oldStripToCast.Enable && newStripToCast.Enable)
                                    {
                                        string[] measuredValue;
                                        cpSystem.SystemDB.DBProcessing.GetEvaluationResult(oldStripToCast.ID, oldFrame.ID, Guid.Empty, Guid.Empty, out measuredValue);

                                        if (measuredValue != null && measuredValue.Length > 0)
                                        {
                                            cpSystem.SystemDB.DBProcessing.SetEvaluationResult(newStripToCast.ID, newFrame.ID, Guid.Empty, Guid.Empty, measuredValue[0]);
                                        }
                                    }
                                }


                                else if (oldStrip is IJobStrip && newStrip is IJobStrip)
                                {
                                    // Job strips are copied the same way, without the enable
                                    // check.
                                    IJobStrip oldJobStripToCast = oldStrip as IJobStrip;
                                    IJobStrip newJobStripToCast = newStrip as IJobStrip;

                                    string[] measuredValue;
                                    cpSystem.SystemDB.DBProcessing.GetEvaluationResult(oldJobStripToCast.ID, oldFrame.ID, Guid.Empty, Guid.Empty, out measuredValue);

                                    if (measuredValue != null && measuredValue.Length > 0)
                                    {
                                        cpSystem.SystemDB.DBProcessing.SetEvaluationResult(newJobStripToCast.ID, newFrame.ID, Guid.Empty, Guid.Empty, measuredValue[0]);
                                    }
                                }
                            }
                        }

                        if (oldJob.State == PrintStatus.Elapsed)
                        {
                            newJob.State = PrintStatus.Processed;
                            jobProgress.SetProgress(newJob.ID, 100);
                            cpSystem.SystemDB.DBProcessing.SetPrintStatus(newJob.ID, (int)PrintStatus.Processed, string.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Loads the selected job's protocol as XML and shows it in a log dialog that is modal over
        /// this control. A failed database read shows the result's user message and stops. An empty
        /// or malformed log still opens the dialog, with an empty document.
        /// </summary>
        private void mShowProtocolButton_Click(object sender, EventArgs e)
        {
            string logText;
            IQuarorioResult result = mCPSystem.SystemDB.DBGUI.GetJobProtocol(_selection.Id, JobProtocolFilter.None, out logText);
            if (!result.Succeeded)
            {
                MessageBox.Show(result.UserMessage);
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (!string.IsNullOrEmpty(logText))
            {
                try
                {
                    doc.LoadXml(logText);
                }
                catch (Exception)
                {
                }
            }
            ShowJobLogDialog pskDlg = new ShowJobLogDialog(mCPSystem);
            pskDlg.Icon = mCPSystem.ProductInfo.ProductIcon;
            pskDlg.Init(doc);
            pskDlg.ShowDialog(this);
        }

        /// <summary>
        /// Sends the job report only for a selected job that can be read and is Elapsed, Received,
        /// Force or Emergency; for any other state the click does nothing. Errors while starting
        /// the thread are logged.
        /// </summary>
        private void mReportToOpenColor_Click(object sender, EventArgs e)
        {
            if (_selection.IsJob)
            {
                IJob selectedJob = null;
                mCPSystem.SystemDB.DBGUI.ReadJob(_selection.Id, out selectedJob);

                if (selectedJob != null)
                {
                    try
                    {
                        if (selectedJob.State == PrintStatus.Elapsed
                            || selectedJob.State == PrintStatus.Received
                            || selectedJob.State == PrintStatus.Force
                            || selectedJob.State == PrintStatus.Emergency)
                        {
                            SendReportToOpenColorServiceThread(mCPSystem, selectedJob);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Verifies job log ID presence in supplied update log
        /// </summary>
        /// <param name="updateIDs"> Full update log to process </param>
        /// <returns> Indication whether supplied log includes job log for selected job </returns>
        private bool QualifyJobLogUpdate(List<UpdateItem> updateIDs)
        {
            LanguageUtil.SetThreadLanguage();

            // A local copy keeps one id for the whole check even if the selection changes
            // meanwhile. With no job shown, no update counts as relevant.
            var iSelectedJobID = mJobID;
            if (Guid.Empty == iSelectedJobID)
                return false; // no job selected

            IList<Guid> iCurrentestJobProtocolEntryIDs;
            // Returns true at the first update item whose id is one of that job's protocol entry
            // ids. A failed lookup or a null list gives false, so updates to other jobs' entries
            // are ignored.
            if (mCPSystem.SystemDB.DBGUI.GetJobProtocolEntriesForJob(iSelectedJobID, out iCurrentestJobProtocolEntryIDs).Succeeded && null != iCurrentestJobProtocolEntryIDs)
            {
                foreach (UpdateItem _updateIDItem in updateIDs)
                {
                    if (iCurrentestJobProtocolEntryIDs.Contains(_updateIDItem.ID))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Read job cache and update Job Log UI using main UI thread
        /// </summary>
        /// <returns> Main UI task invokation handle </returns>
        private IAsyncResult PrepareRefreshJobLog()
        {
            // Same local copy as in QualifyJobLogUpdate; with no job shown, nothing is posted and
            // null is returned.
            var iSelectedJobID = mJobID;
            if (Guid.Empty == iSelectedJobID)
                return null; // no job selected

            var _jobState = PrintStatus.Ready;
            var _jobMessage = string.Empty;

            try
            {
                // A failing state read is logged and returns null, so no UI refresh is posted.
                mCPSystem.SystemDB.DBCommon.GetJobState(iSelectedJobID, ref _jobState, ref _jobMessage);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return null;
            }

            // The refresh is posted to the UI thread and its handle is returned without waiting.
            return this.BeginInvoke(new RefreshJobLogUIDelegate(RefreshJobLogUI), new object[] { _jobState, _jobMessage });
        }

        /// <summary>
        /// Job Log refreshing implementation
        /// </summary>
        private void RefreshJobLogUI(PrintStatus jobState, string jobMessage)
        {
            // The status label is refreshed for any selection, while the icon and the error text
            // change only when a job is selected, so a shown frame keeps its own icon and its None
            // error text.
            if (_selection.IsJob)
            {
                mJobStatusPictureBox.Image = null;
                mJobStatusPictureBox.Image = (Image) mIconPool.GetJobStatusIcon((int) jobState);
            }
            mJobStatusLabel.Text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof (PrintStatus), jobState.ToString());
            if (_selection.IsJob)
            {
                mErrorPrompt.Text = jobMessage;
            }
        }

        /// <summary>
        /// This function add node to the XMl tree
        /// </summary>
        private void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            // Copies the children of an XML node into a tree node, recursively. A child whose
            // DontShowTagInXMLTree attribute is TRUE, in any letter case, gets no entry of its
            // own; its children are attached to the current tree node. Every other child gets an
            // entry named after it and is expanded in turn.
            if (inXmlNode.HasChildNodes)
            {
                XmlNodeList nodeList = inXmlNode.ChildNodes;
                for (int i = 0; i <= nodeList.Count - 1; i++)
                {
                    XmlNode xNode = inXmlNode.ChildNodes[i];
                    XmlAttribute xAttribute = xNode.Attributes != null ? (XmlAttribute)xNode.Attributes.GetNamedItem("DontShowTagInXMLTree") : null;
                    if (xAttribute != null && xAttribute.Value.ToUpper().CompareTo("TRUE") == 0)
                    {
                        //add these nodes directly to parents but omit own name, there are some types with xml structure
                        // different then other type
                        for (int j = 0; j < xNode.ChildNodes.Count; j++)
                        {
                            AddNode(xNode.ChildNodes[j], inTreeNode);
                        }
                    }
                    else
                    {
                        TreeNode tNode = new TreeNode(xNode.Name);
                        inTreeNode.Nodes.Add(tNode);
                        AddNode(xNode, tNode);
                    }
                }
            }
            else
            {
                // A node without children becomes one leaf: a text node shows its trimmed text, an
                // element shows its name with a NN_STR child, and any other node type gives an
                // empty entry. For example, an empty element c gets an entry c holding a second
                // entry c with the placeholder, and a text child appears as an entry named #text
                // that holds the trimmed text.
                TreeNode tNode = new TreeNode();
                if (inXmlNode.NodeType == XmlNodeType.Text)
                {
                    tNode.Text = inXmlNode.OuterXml.Trim();
                }
                if (inXmlNode.NodeType == XmlNodeType.Element)
                {
                    tNode.Nodes.Add(new TreeNode(NN_STR));
                    tNode.Text = inXmlNode.Name;
                }

                inTreeNode.Nodes.Add(tNode);
            }
        }

        #endregion Methods
    }
}
