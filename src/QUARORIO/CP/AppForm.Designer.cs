namespace QUARORIO.CP
{
    public partial class AppForm : QUARORIO.Dialogs.QuarorioPersistentForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
            this._title = new System.Windows.Forms.Panel();
            this._mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.mFileToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mFileOpenToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mFileImportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mFileToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mFileExitToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImageToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImagePropertiesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImageToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mImagePrintToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHoldImageToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCancelImageToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImageToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSaveAsJobToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSendToJobToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDeleteImageToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this._ImageDuplicateToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHistoryToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDeleteHistoryEntriesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSaveAsHistoryToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSendToHistoryToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHotfolderToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinueHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHotfolderToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mImportHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportHotfolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPropertiesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinueWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mMoveUpWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mMoveDownWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripSeparator3 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mActivateWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDeactivateWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripSeparator4 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mImportWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowToolStripSeparator5 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mAddPatternToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImportPatternToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mILS30ToILS20 = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mILS20ToILS30 = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDatabaseToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrintersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddPrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicatePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemovePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrintersToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldPrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinuePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrintersToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mConfigurePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterChangePaperToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCalibratePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrintersToolStripSeparator3 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mPrinterAddCalibrationToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterRemoveCalibrationToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemPapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddPapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicatePapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemovePapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditPapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mPapersImportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersExportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersUploadToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mAdvancedPapersToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPaperSizesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStartCaliCreationWizardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPaperToolCaliContainerSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mImportCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mUploadCaliContainerToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemStandardsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddStandardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateStandardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveStandardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardPropertiesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardsToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mStandardImportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardExportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardUploadToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemSpotColorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddSpotColorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateSpotColorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveSpotColorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorPropertiesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mOptimizeSpotColorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSpotColorImportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorExportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorUploadToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemStripsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddStripsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditStripsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveStripsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStripsToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mStripsImportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStripsExportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDatabaseToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSystemUpdateToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mFileUpdatesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mOpenColorUpdatesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveUnusedToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExchangeMediaToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemGeneralToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemProofControlInlineToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemColorConversionPoliciesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemRemoteProofingToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mManageRemoteSitesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mFTPUploadsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemWebPortalToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemHistoryCenterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mClearHistoryCenterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mSystemFolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this._DbCheckMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSystemAdminModeToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemAdminPasswordToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mNoPasswordMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mEnvironmentBackupToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCreateEnvironmentBackupToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRestoreEnvironmentBackupToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemLanguagesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemAddPrinterWizardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripSeparator3 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.exportLogFileToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.resetLogFileToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripSeparator5 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSystemUsedMeasDevsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditChannelMappingRuleSets = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditSmartHotfolderRuleSets = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditLabelTemplates = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSystemToolStripSeparator6 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSystemEnableCalibrationRestore = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mToolsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mProfileEditorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.reportsToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.workflowHTMLReportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorEditorToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mNewDotProofStripToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHelpToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mLicenseUpdateToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCheck4UpdateToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRegisterProductToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTechnicalSupportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.exportErrorReportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.resetSystemLogFilesToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mconfigErrorReportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHelpToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mShowHelpToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAboutToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mAddMcpStandardToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPreviewJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this._splitterTop = new System.Windows.Forms.Splitter();
            this._queuePanel = new System.Windows.Forms.Panel();
            this._panelWorking = new System.Windows.Forms.Panel();
            this.mButtonTabControl = new QUARORIO.Controls.ButtonTabControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.mWorkflowContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mAddWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPropertiesContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowContextSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinueWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowContextSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mWorkflowMoveUpContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowMoveDownContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowContextSeparator3 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mActivateWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDeactivateWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImportWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportWorkflowContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowContextSeparator4 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mRescanUnrecContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mAddPrinterContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicatePrinterContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemovePrinterContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterContextSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldPrinterContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinuePrinterContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mJobPropertiesContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueJobPropertiesContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mGamutViewerJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mJobListViewContextSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mCancelJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueCancelJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDeleteJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueDeleteJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueExportJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mJobListViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mCreateJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrintJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHoldJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSaveAsJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSendToJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mJobListViewContextSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mQueuePrintJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueHoldJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mDuplicateStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardContextMenuSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mExportStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mUploadStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardMoreImportItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mDuplicateCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerContextMenuSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mExportCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mUploadCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerMoreImportItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterTypeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mPrinterTypeContextMenuAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPrinterTypeContextMenuDeactivateItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mDuplicatePaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemovePaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditPaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersContextMenuSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mPapersExportContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersContextMenuSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mAdvancedPaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSizePaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreImportItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mDuplicateSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mOptimizeSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorContextMenuSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mExportSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mUploadSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorMoreImportItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStripsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mAddStripsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditStripsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveStripsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStripsContextMenuSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mImportStripsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportStripsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mMainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mFastAreaSplitContainer = new System.Windows.Forms.SplitContainer();
            this._details = new QUARORIO.CP.GUIElements.Details();
            this.mHotfolderContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mAddHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mDuplicateHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mRemoveHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mEditHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHotfolderContextSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mHoldHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mContinueHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mImportHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mExportHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mMigrateHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mHotfolderContextSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mRescanHotfolderContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPrinterContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mWorkflowPrinterHoldToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPrinterContinueToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPrinterToolStripSeparator = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mWorkflowConfigurePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowPrinterChangeMediaToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowCalibratePrinterToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowOverviewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowOverviewToolStripSeparator = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mQueueSendToRemoteSiteJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mQueuePrintFirstJobContexeMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mQueueSentToPrinterJobContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLblLicenseInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.printerStatusStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLblRCWState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLblPatchUpdates = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLblProfileSync = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLblAWS = new QUARORIO.CP.GUIElements.AWSToolStripStatusLabel();
            this.statusLblInstallingData = new System.Windows.Forms.ToolStripStatusLabel();
            this.mPrinterTypeMoreStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mPrinterTypeMoreAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mPapersMoreAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreSync = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreImportEmx = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mCaliContainerMoreStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mCaliContainerMoreAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerMoreAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerMoreStartCaliCreationWizardItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerMoreSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSpotColorMoreStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSpotColorMoreAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorMoreAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorMoreSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mStandardMoreStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mStandardMoreAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardMoreAddItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardMoreSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mStandardMoreAddMcpItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreTDAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersMoreSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mCaliContainerMoreSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mCaliContainerMoreTDAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorMoreSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mSpotColorMoreTDAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardMoreSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mStandardMoreTDAddQuarorioItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mPapersContextMenuSeparator3 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mTDRemovePaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDEditPaperContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mCaliContainerContextMenuSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mTDRemoveCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDEditCaliContainerContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mSpotColorContextMenuSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mTDRemoveSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDEditSpotColorContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mStandardContextMenuSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this.mTDRemoveStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDEditStandardContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDExportMediaQUARORIOSetsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDExportCaliQUARORIOSetsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDExportStandardQUARORIOSetsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.mTDExportSpotQUARORIOSetsContextMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this._title.SuspendLayout();
            this._mainMenuStrip.SuspendLayout();
            this._panelWorking.SuspendLayout();
            this.mWorkflowContextMenuStrip.SuspendLayout();
            this.mPrinterContextMenuStrip.SuspendLayout();
            this.mJobListViewContextMenuStrip.SuspendLayout();
            this.mStandardContextMenuStrip.SuspendLayout();
            this.mCaliContainerContextMenuStrip.SuspendLayout();
            this.mPrinterTypeContextMenuStrip.SuspendLayout();
            this.mPapersContextMenuStrip.SuspendLayout();
            this.mSpotColorContextMenuStrip.SuspendLayout();
            this.mStripsContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mMainSplitContainer)).BeginInit();
            this.mMainSplitContainer.Panel1.SuspendLayout();
            this.mMainSplitContainer.Panel2.SuspendLayout();
            this.mMainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mFastAreaSplitContainer)).BeginInit();
            this.mFastAreaSplitContainer.Panel1.SuspendLayout();
            this.mFastAreaSplitContainer.Panel2.SuspendLayout();
            this.mFastAreaSplitContainer.SuspendLayout();
            this.mHotfolderContextMenuStrip.SuspendLayout();
            this.mWorkflowPrinterContextMenuStrip.SuspendLayout();
            this.mWorkflowOverviewContextMenuStrip.SuspendLayout();
            this.mQueueContextMenuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.mPrinterTypeMoreStrip.SuspendLayout();
            this.mPapersMoreStrip.SuspendLayout();
            this.mCaliContainerMoreStrip.SuspendLayout();
            this.mSpotColorMoreStrip.SuspendLayout();
            this.mStandardMoreStrip.SuspendLayout();
            this.SuspendLayout();

            // 
            // _title
            // 
            this._title.Controls.Add(this._mainMenuStrip);
            resources.ApplyResources(this._title, "_title");
            this._title.Name = "_title";
            // 
            // _mainMenuStrip
            // 
            resources.ApplyResources(this._mainMenuStrip, "_mainMenuStrip");
            this._mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileToolStripMenuItem,
            this.mImageToolStripMenuItem,
            this.mHistoryToolStripMenuItem,
            this.mHotfolderToolStripMenuItem,
            this.mWorkflowToolStripMenuItem,
            this.mDatabaseToolStripMenuItem,
            this.mSystemToolStripMenuItem,
            this.mToolsToolStripMenuItem,
            this.mHelpToolStripMenuItem});
            this._mainMenuStrip.Name = "_mainMenuStrip";
            // 
            // mFileToolStripMenuItem
            // 
            this.mFileToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            this.mFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileOpenToolStripMenuItem,
            this.mFileImportToolStripMenuItem,
            this.mFileToolStripSeparator1,
            this.mFileExitToolStripMenuItem});
            resources.ApplyResources(this.mFileToolStripMenuItem, "mFileToolStripMenuItem");
            this.mFileToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mFileToolStripMenuItem.Name = "mFileToolStripMenuItem";
            this.mFileToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            // 
            // mFileOpenToolStripMenuItem
            // 
            this.mFileOpenToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mFileOpenToolStripMenuItem, "mFileOpenToolStripMenuItem");
            this.mFileOpenToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mFileOpenToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_create;
            this.mFileOpenToolStripMenuItem.Name = "mFileOpenToolStripMenuItem";
            this.mFileOpenToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mFileOpenToolStripMenuItem.Tag = "File.Open";
            this.mFileOpenToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mFileImportToolStripMenuItem
            // 
            this.mFileImportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mFileImportToolStripMenuItem, "mFileImportToolStripMenuItem");
            this.mFileImportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mFileImportToolStripMenuItem.Name = "mFileImportToolStripMenuItem";
            this.mFileImportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mFileImportToolStripMenuItem.Tag = "File.ImportCollection";
            this.mFileImportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mFileToolStripSeparator1
            // 
            this.mFileToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR5);
            this.mFileToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mFileToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mFileToolStripSeparator1.Name = "mFileToolStripSeparator1";
            resources.ApplyResources(this.mFileToolStripSeparator1, "mFileToolStripSeparator1");
            // 
            // mFileExitToolStripMenuItem
            // 
            this.mFileExitToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mFileExitToolStripMenuItem, "mFileExitToolStripMenuItem");
            this.mFileExitToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mFileExitToolStripMenuItem.Name = "mFileExitToolStripMenuItem";
            this.mFileExitToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mFileExitToolStripMenuItem.Tag = "File.Exit";
            this.mFileExitToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mImageToolStripMenuItem
            // 
            this.mImageToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            this.mImageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mImagePropertiesToolStripMenuItem,
            this.mImageToolStripSeparator1,
            this.mImagePrintToolStripMenuItem,
            this.mHoldImageToolStripMenuItem,
            this.mCancelImageToolStripMenuItem,
            this.mImageToolStripSeparator2,
            this.mSaveAsJobToolStripMenuItem,
            this.mSendToJobToolStripMenuItem,
            this.mDeleteImageToolStripMenuItem,
            this._ImageDuplicateToolStripMenuItem});
            resources.ApplyResources(this.mImageToolStripMenuItem, "mImageToolStripMenuItem");
            this.mImageToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mImageToolStripMenuItem.Name = "mImageToolStripMenuItem";
            this.mImageToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImageToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mImagePropertiesToolStripMenuItem
            // 
            this.mImagePropertiesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mImagePropertiesToolStripMenuItem, "mImagePropertiesToolStripMenuItem");
            this.mImagePropertiesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mImagePropertiesToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_properties;
            this.mImagePropertiesToolStripMenuItem.Name = "mImagePropertiesToolStripMenuItem";
            this.mImagePropertiesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImagePropertiesToolStripMenuItem.Tag = "Image.Properties";
            this.mImagePropertiesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mImageToolStripSeparator1
            // 
            this.mImageToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR5);
            this.mImageToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mImageToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mImageToolStripSeparator1.Name = "mImageToolStripSeparator1";
            resources.ApplyResources(this.mImageToolStripSeparator1, "mImageToolStripSeparator1");
            // 
            // mImagePrintToolStripMenuItem
            // 
            this.mImagePrintToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mImagePrintToolStripMenuItem, "mImagePrintToolStripMenuItem");
            this.mImagePrintToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mImagePrintToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_print;
            this.mImagePrintToolStripMenuItem.Name = "mImagePrintToolStripMenuItem";
            this.mImagePrintToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImagePrintToolStripMenuItem.Tag = "Image.Print";
            this.mImagePrintToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHoldImageToolStripMenuItem
            // 
            this.mHoldImageToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mHoldImageToolStripMenuItem, "mHoldImageToolStripMenuItem");
            this.mHoldImageToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mHoldImageToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_hold;
            this.mHoldImageToolStripMenuItem.Name = "mHoldImageToolStripMenuItem";
            this.mHoldImageToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldImageToolStripMenuItem.Tag = "Image.Hold";
            this.mHoldImageToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mCancelImageToolStripMenuItem
            // 
            this.mCancelImageToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mCancelImageToolStripMenuItem, "mCancelImageToolStripMenuItem");
            this.mCancelImageToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mCancelImageToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_cancel;
            this.mCancelImageToolStripMenuItem.Name = "mCancelImageToolStripMenuItem";
            this.mCancelImageToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mCancelImageToolStripMenuItem.Tag = "Image.Cancel";
            this.mCancelImageToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mImageToolStripSeparator2
            // 
            this.mImageToolStripSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR5);
            this.mImageToolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mImageToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mImageToolStripSeparator2.Name = "mImageToolStripSeparator2";
            resources.ApplyResources(this.mImageToolStripSeparator2, "mImageToolStripSeparator2");
            // 
            // mSaveAsJobToolStripMenuItem
            // 
            this.mSaveAsJobToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mSaveAsJobToolStripMenuItem, "mSaveAsJobToolStripMenuItem");
            this.mSaveAsJobToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mSaveAsJobToolStripMenuItem.Name = "mSaveAsJobToolStripMenuItem";
            this.mSaveAsJobToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSaveAsJobToolStripMenuItem.Tag = "Image.SaveAs";
            this.mSaveAsJobToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSendToJobToolStripMenuItem
            // 
            this.mSendToJobToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mSendToJobToolStripMenuItem, "mSendToJobToolStripMenuItem");
            this.mSendToJobToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mSendToJobToolStripMenuItem.Name = "mSendToJobToolStripMenuItem";
            this.mSendToJobToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSendToJobToolStripMenuItem.Tag = "Image.SendTo";
            this.mSendToJobToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDeleteImageToolStripMenuItem
            // 
            this.mDeleteImageToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mDeleteImageToolStripMenuItem, "mDeleteImageToolStripMenuItem");
            this.mDeleteImageToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mDeleteImageToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_delete;
            this.mDeleteImageToolStripMenuItem.Name = "mDeleteImageToolStripMenuItem";
            this.mDeleteImageToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDeleteImageToolStripMenuItem.Tag = "Image.Delete";
            this.mDeleteImageToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // _ImageDuplicateToolStripMenuItem
            // 
            this._ImageDuplicateToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this._ImageDuplicateToolStripMenuItem, "_ImageDuplicateToolStripMenuItem");
            this._ImageDuplicateToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this._ImageDuplicateToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_duplicate;
            this._ImageDuplicateToolStripMenuItem.Name = "_ImageDuplicateToolStripMenuItem";
            this._ImageDuplicateToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this._ImageDuplicateToolStripMenuItem.Tag = "Image.Duplicate";
            this._ImageDuplicateToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHistoryToolStripMenuItem
            // 
            this.mHistoryToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            this.mHistoryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mDeleteHistoryEntriesToolStripMenuItem,
            this.mSaveAsHistoryToolStripMenuItem,
            this.mSendToHistoryToolStripMenuItem});
            resources.ApplyResources(this.mHistoryToolStripMenuItem, "mHistoryToolStripMenuItem");
            this.mHistoryToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mHistoryToolStripMenuItem.Name = "mHistoryToolStripMenuItem";
            this.mHistoryToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHistoryToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mDeleteHistoryEntriesToolStripMenuItem
            // 
            this.mDeleteHistoryEntriesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mDeleteHistoryEntriesToolStripMenuItem, "mDeleteHistoryEntriesToolStripMenuItem");
            this.mDeleteHistoryEntriesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mDeleteHistoryEntriesToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mDeleteHistoryEntriesToolStripMenuItem.Name = "mDeleteHistoryEntriesToolStripMenuItem";
            this.mDeleteHistoryEntriesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDeleteHistoryEntriesToolStripMenuItem.Tag = "History.Delete";
            this.mDeleteHistoryEntriesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSaveAsHistoryToolStripMenuItem
            // 
            this.mSaveAsHistoryToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mSaveAsHistoryToolStripMenuItem, "mSaveAsHistoryToolStripMenuItem");
            this.mSaveAsHistoryToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mSaveAsHistoryToolStripMenuItem.Name = "mSaveAsHistoryToolStripMenuItem";
            this.mSaveAsHistoryToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSaveAsHistoryToolStripMenuItem.Tag = "History.SaveAs";
            this.mSaveAsHistoryToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSendToHistoryToolStripMenuItem
            // 
            this.mSendToHistoryToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            resources.ApplyResources(this.mSendToHistoryToolStripMenuItem, "mSendToHistoryToolStripMenuItem");
            this.mSendToHistoryToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mSendToHistoryToolStripMenuItem.Name = "mSendToHistoryToolStripMenuItem";
            this.mSendToHistoryToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSendToHistoryToolStripMenuItem.Tag = "History.SendTo";
            this.mSendToHistoryToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHotfolderToolStripMenuItem
            // 
            this.mHotfolderToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR6);
            this.mHotfolderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddHotfolderToolStripMenuItem,
            this.mDuplicateHotfolderToolStripMenuItem,
            this.mRemoveHotfolderToolStripMenuItem,
            this.mEditHotfolderToolStripMenuItem,
            this.mHotfolderToolStripSeparator1,
            this.mHoldHotfolderToolStripMenuItem,
            this.mContinueHotfolderToolStripMenuItem,
            this.mHotfolderToolStripSeparator2,
            this.mImportHotfolderToolStripMenuItem,
            this.mExportHotfolderToolStripMenuItem});
            resources.ApplyResources(this.mHotfolderToolStripMenuItem, "mHotfolderToolStripMenuItem");
            this.mHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mHotfolderToolStripMenuItem.Name = "mHotfolderToolStripMenuItem";
            this.mHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHotfolderToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mAddHotfolderToolStripMenuItem, "mAddHotfolderToolStripMenuItem");
            this.mAddHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.mAddHotfolderToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_add;
            this.mAddHotfolderToolStripMenuItem.Name = "mAddHotfolderToolStripMenuItem";
            this.mAddHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddHotfolderToolStripMenuItem.Tag = "Hotfolder.Add";
            this.mAddHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicateHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mDuplicateHotfolderToolStripMenuItem, "mDuplicateHotfolderToolStripMenuItem");
            this.mDuplicateHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TABCOLOR1);
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
            this.InitializeComponentPart7();
        }
    
        #region Designer fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _title;
        private System.Windows.Forms.MenuStrip _mainMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFileToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFileOpenToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFileImportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mFileToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFileExitToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImageToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImagePropertiesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mImageToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImagePrintToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldImageToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCancelImageToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mImageToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSaveAsJobToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSendToJobToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDeleteImageToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem _ImageDuplicateToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHistoryToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDeleteHistoryEntriesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSaveAsHistoryToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSendToHistoryToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mHotfolderToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinueHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mHotfolderToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportHotfolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowPropertiesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinueWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mMoveUpWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mMoveDownWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowToolStripSeparator3;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mActivateWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDeactivateWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowToolStripSeparator4;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowToolStripSeparator5;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddPatternToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportPatternToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mILS30ToILS20;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mILS20ToILS30;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDatabaseToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrintersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddPrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicatePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemovePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPrintersToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldPrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinuePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPrintersToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mConfigurePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterChangePaperToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCalibratePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPrintersToolStripSeparator3;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterAddCalibrationToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterRemoveCalibrationToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemPapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddPapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicatePapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemovePapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditPapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersImportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersExportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersUploadToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAdvancedPapersToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPaperSizesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStartCaliCreationWizardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPaperToolCaliContainerSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mUploadCaliContainerToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemStandardsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddStandardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateStandardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveStandardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardPropertiesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStandardsToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardImportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardExportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardUploadToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemSpotColorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddSpotColorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateSpotColorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveSpotColorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorPropertiesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mOptimizeSpotColorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSpotColorToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorImportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorExportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorUploadToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemStripsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddStripsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditStripsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveStripsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStripsToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStripsImportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStripsExportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mDatabaseToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemUpdateToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFileUpdatesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mOpenColorUpdatesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveUnusedToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExchangeMediaToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemGeneralToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemProofControlInlineToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemColorConversionPoliciesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemRemoteProofingToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mManageRemoteSitesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mFTPUploadsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemWebPortalToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemHistoryCenterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mClearHistoryCenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemFolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem _DbCheckMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSystemToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemAdminModeToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemAdminPasswordToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mNoPasswordMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSystemToolStripSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEnvironmentBackupToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCreateEnvironmentBackupToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRestoreEnvironmentBackupToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemLanguagesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemAddPrinterWizardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSystemToolStripSeparator3;
        private QUARORIO.Controls.QuarorioToolStripMenuItem exportLogFileToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem resetLogFileToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSystemToolStripSeparator5;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemUsedMeasDevsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditChannelMappingRuleSets;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditSmartHotfolderRuleSets;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditLabelTemplates;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSystemToolStripSeparator6;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSystemEnableCalibrationRestore;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mToolsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mProfileEditorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem reportsToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem workflowHTMLReportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorEditorToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mNewDotProofStripToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHelpToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mLicenseUpdateToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCheck4UpdateToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRegisterProductToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTechnicalSupportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem exportErrorReportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem resetSystemLogFilesToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mconfigErrorReportToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mHelpToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mShowHelpToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAboutToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddMcpStandardToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPreviewJobContextMenuItem;
        private System.Windows.Forms.Splitter _splitterTop;
        private System.Windows.Forms.Panel _queuePanel;
        private System.Windows.Forms.Panel _panelWorking;
        private QUARORIO.Controls.ButtonTabControl mButtonTabControl;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip mWorkflowContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowPropertiesContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowContextSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinueWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowContextSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowMoveUpContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowMoveDownContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowContextSeparator3;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mActivateWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDeactivateWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportWorkflowContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowContextSeparator4;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRescanUnrecContextMenuItem;
        private System.Windows.Forms.ContextMenuStrip mPrinterContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddPrinterContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicatePrinterContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemovePrinterContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPrinterContextSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldPrinterContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinuePrinterContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mJobPropertiesContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueJobPropertiesContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mGamutViewerJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mJobListViewContextSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCancelJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueCancelJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDeleteJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueDeleteJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueExportJobContextMenuItem;
        private System.Windows.Forms.ContextMenuStrip mJobListViewContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCreateJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrintJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSaveAsJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSendToJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mJobListViewContextSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueuePrintJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueHoldJobContextMenuItem;
        private System.Windows.Forms.ContextMenuStrip mStandardContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStandardContextMenuSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mUploadStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardMoreImportItem;
        private System.Windows.Forms.ContextMenuStrip mCaliContainerContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mCaliContainerContextMenuSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mUploadCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCaliContainerMoreImportItem;
        private System.Windows.Forms.ContextMenuStrip mPrinterTypeContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterTypeContextMenuAddItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterTypeContextMenuDeactivateItem;
        private System.Windows.Forms.ContextMenuStrip mPapersContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicatePaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemovePaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditPaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersContextMenuSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersExportContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersContextMenuSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAdvancedPaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSizePaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreImportItem;
        private System.Windows.Forms.ContextMenuStrip mSpotColorContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mOptimizeSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSpotColorContextMenuSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mUploadSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorMoreImportItem;
        private System.Windows.Forms.ContextMenuStrip mStripsContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddStripsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditStripsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveStripsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStripsContextMenuSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportStripsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportStripsContextMenuItem;
        private System.Windows.Forms.SplitContainer mMainSplitContainer;
        private System.Windows.Forms.SplitContainer mFastAreaSplitContainer;
        private QUARORIO.CP.GUIElements.Details _details;
        private System.Windows.Forms.ContextMenuStrip mHotfolderContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mAddHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mDuplicateHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRemoveHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mEditHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mHotfolderContextSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mHoldHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mContinueHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mImportHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mExportHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mMigrateHotfolderContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mHotfolderContextSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mRescanHotfolderContextMenuItem;
        private System.Windows.Forms.ContextMenuStrip mWorkflowPrinterContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowPrinterHoldToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowPrinterContinueToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowPrinterToolStripSeparator;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowConfigurePrinterToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowPrinterChangeMediaToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowCalibratePrinterToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip mWorkflowOverviewContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowOverviewAddHotFolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowOverviewImportHotFolderToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mWorkflowOverviewToolStripSeparator;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowOverviewAddWorkflowToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mWorkflowOverviewImportWorkflowToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip mQueueContextMenuStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueSendToRemoteSiteJobContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator quarorioToolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueuePrintFirstJobContexeMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mQueueSentToPrinterJobContextMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLblLicenseInfo;
        private System.Windows.Forms.ToolStripStatusLabel printerStatusStripLabel;
        private System.Windows.Forms.ToolStripStatusLabel statusLblRCWState;
        private System.Windows.Forms.ToolStripStatusLabel statusLblPatchUpdates;
        private System.Windows.Forms.ToolStripStatusLabel statusLblProfileSync;
        private QUARORIO.CP.GUIElements.AWSToolStripStatusLabel statusLblAWS;
        private System.Windows.Forms.ToolStripStatusLabel statusLblInstallingData;
        private System.Windows.Forms.ContextMenuStrip mPrinterTypeMoreStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPrinterTypeMoreAddItem;
        private System.Windows.Forms.ContextMenuStrip mPapersMoreStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreAddItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreSync;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreImportEmx;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersMoreSeparator1;
        private System.Windows.Forms.ContextMenuStrip mCaliContainerMoreStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCaliContainerMoreAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCaliContainerMoreAddItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCaliContainerMoreStartCaliCreationWizardItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mCaliContainerMoreSeparator1;
        private System.Windows.Forms.ContextMenuStrip mSpotColorMoreStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorMoreAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorMoreAddItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSpotColorMoreSeparator1;
        private System.Windows.Forms.ContextMenuStrip mStandardMoreStrip;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardMoreAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardMoreAddItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStandardMoreSeparator1;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardMoreAddMcpItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mPapersMoreTDAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersMoreSeparator2;
        private QUARORIO.Controls.QuarorioToolStripSeparator mCaliContainerMoreSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mCaliContainerMoreTDAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSpotColorMoreSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mSpotColorMoreTDAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStandardMoreSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mStandardMoreTDAddQuarorioItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mPapersContextMenuSeparator3;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDRemovePaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDEditPaperContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mCaliContainerContextMenuSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDRemoveCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDEditCaliContainerContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mSpotColorContextMenuSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDRemoveSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDEditSpotColorContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator mStandardContextMenuSeparator2;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDRemoveStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDEditStandardContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDExportMediaQUARORIOSetsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDExportCaliQUARORIOSetsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDExportStandardQUARORIOSetsContextMenuItem;
        private QUARORIO.Controls.QuarorioToolStripMenuItem mTDExportSpotQUARORIOSetsContextMenuItem;

        #endregion
    }
}
