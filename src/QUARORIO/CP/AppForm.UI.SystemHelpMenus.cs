using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Mail;
using System.Runtime.Remoting;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTools;
using QUARORIO.CPTools.Controls;
using QUARORIO.Shared.Tools.Net;
using QUARORIO.Dialogs;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP
{
    public partial class AppForm : QuarorioPersistentForm
    {

        #region Windows Form Designer code
        /// <summary>
        /// Required method for Designer support - you can not change
        /// the content of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
            this.mFTPUploadsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mFTPUploadsToolStripMenuItem.Name = "mFTPUploadsToolStripMenuItem";
            this.mFTPUploadsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mFTPUploadsToolStripMenuItem.Tag = "System.FtpUploads";
            this.mFTPUploadsToolStripMenuItem.Click += Menu_Click;         
            //
            // mSystemWebPortalToolStripMenuItem
            //
            resources.ApplyResources(this.mSystemWebPortalToolStripMenuItem, "mSystemWebPortalToolStripMenuItem");
            this.mSystemWebPortalToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemWebPortalToolStripMenuItem.Name = "mSystemWebPortalToolStripMenuItem";
            this.mSystemWebPortalToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemWebPortalToolStripMenuItem.Click += _controling.SelectWebPortalTabPage;
            //
            // mSystemHistoryCenterToolStripMenuItem
            //
            this.mSystemHistoryCenterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mClearHistoryCenterToolStripMenuItem});
            resources.ApplyResources(this.mSystemHistoryCenterToolStripMenuItem, "mSystemHistoryCenterToolStripMenuItem");
            this.mSystemHistoryCenterToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemHistoryCenterToolStripMenuItem.Name = "mSystemHistoryCenterToolStripMenuItem";
            this.mSystemHistoryCenterToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            //
            // mClearHistoryCenterToolStripMenuItem
            //
            resources.ApplyResources(this.mClearHistoryCenterToolStripMenuItem, "mClearHistoryCenterToolStripMenuItem");
            this.mClearHistoryCenterToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mClearHistoryCenterToolStripMenuItem.Name = "mClearHistoryCenterToolStripMenuItem";
            this.mClearHistoryCenterToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mClearHistoryCenterToolStripMenuItem.Tag = "System.ClearHistoryCenter";
            this.mClearHistoryCenterToolStripMenuItem.Click += Menu_Click;
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // mSystemFolderToolStripMenuItem
            //
            this.mSystemFolderToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemFolderToolStripMenuItem, "mSystemFolderToolStripMenuItem");
            this.mSystemFolderToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemFolderToolStripMenuItem.Name = "mSystemFolderToolStripMenuItem";
            this.mSystemFolderToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemFolderToolStripMenuItem.Tag = "System.Folder";
            this.mSystemFolderToolStripMenuItem.Click += Menu_Click;
            // 
            // _DbCheckMenuItem
            // 
            this._DbCheckMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this._DbCheckMenuItem, "_DbCheckMenuItem");
            this._DbCheckMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this._DbCheckMenuItem.Name = "_DbCheckMenuItem";
            this._DbCheckMenuItem.Padding = new Padding(0, 2, 0, 2);
            this._DbCheckMenuItem.Tag = "System.DbCheck";
            this._DbCheckMenuItem.Visible = Settings.Default.DBCheck;
            this._DbCheckMenuItem.Click += Menu_Click;
            //
            // mSystemToolStripSeparator1
            //
            resources.ApplyResources(this.mSystemToolStripSeparator1, "mSystemToolStripSeparator1");
            this.mSystemToolStripSeparator1.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mSystemToolStripSeparator1.ForeColor = Color.FromArgb(200, 200, 200);
            this.mSystemToolStripSeparator1.Margin = new Padding(5, 0, 5, 0);
            this.mSystemToolStripSeparator1.Name = "mSystemToolStripSeparator1";
            //
            // mSystemAdminModeToolStripMenuItem
            //
            this.mSystemAdminModeToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemAdminModeToolStripMenuItem, "mSystemAdminModeToolStripMenuItem");
            this.mSystemAdminModeToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemAdminModeToolStripMenuItem.Name = "mSystemAdminModeToolStripMenuItem";
            this.mSystemAdminModeToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemAdminModeToolStripMenuItem.Tag = "System.AdminMode";
            this.mSystemAdminModeToolStripMenuItem.Click += Menu_Click;
            //
            // mSystemAdminPasswordToolStripMenuItem
            //
            this.mSystemAdminPasswordToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemAdminPasswordToolStripMenuItem, "mSystemAdminPasswordToolStripMenuItem");
            this.mSystemAdminPasswordToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemAdminPasswordToolStripMenuItem.Name = "mSystemAdminPasswordToolStripMenuItem";
            this.mSystemAdminPasswordToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemAdminPasswordToolStripMenuItem.Tag = "System.AdminPassword";
            this.mSystemAdminPasswordToolStripMenuItem.Click += Menu_Click;
            //
            // mNoPasswordMenuItem
            //
            this.mNoPasswordMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mNoPasswordMenuItem, "mNoPasswordMenuItem");
            this.mNoPasswordMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mNoPasswordMenuItem.Name = "mNoPasswordMenuItem";
            this.mNoPasswordMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mNoPasswordMenuItem.Tag = "System.NoPassword";
            this.mNoPasswordMenuItem.Click += Menu_Click;
            //
            // mSystemToolStripSeparator2
            //
            resources.ApplyResources(this.mSystemToolStripSeparator2, "mSystemToolStripSeparator2");
            this.mSystemToolStripSeparator2.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mSystemToolStripSeparator2.ForeColor = Color.FromArgb(200, 200, 200);
            this.mSystemToolStripSeparator2.Margin = new Padding(5, 0, 5, 0);
            this.mSystemToolStripSeparator2.Name = "mSystemToolStripSeparator2";
            //
            // mEnvironmentBackupToolStripMenuItem
            //
            this.mEnvironmentBackupToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            this.mEnvironmentBackupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mCreateEnvironmentBackupToolStripMenuItem,
            this.mRestoreEnvironmentBackupToolStripMenuItem});
            resources.ApplyResources(this.mEnvironmentBackupToolStripMenuItem, "mEnvironmentBackupToolStripMenuItem");
            this.mEnvironmentBackupToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mEnvironmentBackupToolStripMenuItem.Name = "mEnvironmentBackupToolStripMenuItem";
            this.mEnvironmentBackupToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            //
            // mCreateEnvironmentBackupToolStripMenuItem
            //
            this.mCreateEnvironmentBackupToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mCreateEnvironmentBackupToolStripMenuItem, "mCreateEnvironmentBackupToolStripMenuItem");
            this.mCreateEnvironmentBackupToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mCreateEnvironmentBackupToolStripMenuItem.Name = "mCreateEnvironmentBackupToolStripMenuItem";
            this.mCreateEnvironmentBackupToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mCreateEnvironmentBackupToolStripMenuItem.Tag = "System.Backup";
            this.mCreateEnvironmentBackupToolStripMenuItem.Click += Menu_Click;            
            //
            // mRestoreEnvironmentBackupToolStripMenuItem
            //
            this.mRestoreEnvironmentBackupToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mRestoreEnvironmentBackupToolStripMenuItem, "mRestoreEnvironmentBackupToolStripMenuItem");
            this.mRestoreEnvironmentBackupToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mRestoreEnvironmentBackupToolStripMenuItem.Name = "mRestoreEnvironmentBackupToolStripMenuItem";
            this.mRestoreEnvironmentBackupToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mRestoreEnvironmentBackupToolStripMenuItem.Tag = "System.Restore";
            this.mRestoreEnvironmentBackupToolStripMenuItem.Click += Menu_Click;
            //
            // mSystemLanguagesToolStripMenuItem
            //
            this.mSystemLanguagesToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemLanguagesToolStripMenuItem, "mSystemLanguagesToolStripMenuItem");
            this.mSystemLanguagesToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemLanguagesToolStripMenuItem.Name = "mSystemLanguagesToolStripMenuItem";
            this.mSystemLanguagesToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemLanguagesToolStripMenuItem.Tag = "System.Languages";
            this.mSystemLanguagesToolStripMenuItem.Click += Menu_Click;       
            //
            // mSystemAddPrinterWizardToolStripMenuItem
            //
            this.mSystemAddPrinterWizardToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemAddPrinterWizardToolStripMenuItem, "mSystemAddPrinterWizardToolStripMenuItem");
            this.mSystemAddPrinterWizardToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemAddPrinterWizardToolStripMenuItem.Name = "mSystemAddPrinterWizardToolStripMenuItem";
            this.mSystemAddPrinterWizardToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemAddPrinterWizardToolStripMenuItem.Click += new System.EventHandler(this.addPrinterWizardToolStripMenuItem_Click);
            //
            // mSystemToolStripSeparator3
            //
            this.mSystemToolStripSeparator3.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mSystemToolStripSeparator3.ForeColor = Color.FromArgb(200, 200, 200);
            this.mSystemToolStripSeparator3.Margin = new Padding(5, 0, 5, 0);
            this.mSystemToolStripSeparator3.Name = "mSystemToolStripSeparator3";
            resources.ApplyResources(this.mSystemToolStripSeparator3, "mSystemToolStripSeparator3");
            //
            // exportLogFileToolStripMenuItem
            //
            this.exportLogFileToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.exportLogFileToolStripMenuItem, "exportLogFileToolStripMenuItem");
            this.exportLogFileToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.exportLogFileToolStripMenuItem.Name = "exportLogFileToolStripMenuItem";
            this.exportLogFileToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.exportLogFileToolStripMenuItem.Tag = "System.ExportLogFile";
            this.exportLogFileToolStripMenuItem.Click += Menu_Click;     
            // 
            // resetLogFileToolStripMenuItem
            // 
            this.resetLogFileToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.resetLogFileToolStripMenuItem, "resetLogFileToolStripMenuItem");
            this.resetLogFileToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.resetLogFileToolStripMenuItem.Name = "resetLogFileToolStripMenuItem";
            this.resetLogFileToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.resetLogFileToolStripMenuItem.Tag = "System.ResetLogFile";
            this.resetLogFileToolStripMenuItem.Click += Menu_Click;   
            //
            // mSystemToolStripSeparator5
            //
            this.mSystemToolStripSeparator5.Name = "mSystemToolStripSeparator5";
            resources.ApplyResources(this.mSystemToolStripSeparator5, "mSystemToolStripSeparator5");
            //
            // mSystemUsedMeasDevsToolStripMenuItem
            //
            this.mSystemUsedMeasDevsToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSystemUsedMeasDevsToolStripMenuItem, "mSystemUsedMeasDevsToolStripMenuItem");
            this.mSystemUsedMeasDevsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSystemUsedMeasDevsToolStripMenuItem.Name = "mSystemUsedMeasDevsToolStripMenuItem";
            this.mSystemUsedMeasDevsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSystemUsedMeasDevsToolStripMenuItem.Tag = "System.UsedMeasDevs";
            this.mSystemUsedMeasDevsToolStripMenuItem.Click += Menu_Click;
            //
            // mEditChannelMappingRuleSets
            //
            resources.ApplyResources(this.mEditChannelMappingRuleSets, "mEditChannelMappingRuleSets");
            this.mEditChannelMappingRuleSets.ForeColor = System.Drawing.Color.Black;
            this.mEditChannelMappingRuleSets.Name = "mEditChannelMappingRuleSets";
            this.mEditChannelMappingRuleSets.Padding = new Padding(0, 2, 0, 2);
            this.mEditChannelMappingRuleSets.Tag = "ChannelMappingRules.Edit";
            this.mEditChannelMappingRuleSets.Click += new System.EventHandler(this.mEditChannelMappingRuleSets_Click);
            //
            // mEditSmartHotfolderRuleSets
            //
            resources.ApplyResources(this.mEditSmartHotfolderRuleSets, "mEditSmartHotfolderRuleSets");
            this.mEditSmartHotfolderRuleSets.ForeColor = System.Drawing.Color.Black;
            this.mEditSmartHotfolderRuleSets.Name = "mEditSmartHotfolderRuleSets";
            this.mEditSmartHotfolderRuleSets.Padding = new Padding(0, 2, 0, 2);
            this.mEditSmartHotfolderRuleSets.Tag = "SmartHotfolderRules.Edit";
            this.mEditSmartHotfolderRuleSets.Click += new System.EventHandler(this.mEditSmartHotfolderRuleSets_Click);
            //
            // mEditLabelTemplates
            //
            resources.ApplyResources(this.mEditLabelTemplates, "mEditLabelTemplates");
            this.mEditLabelTemplates.ForeColor = System.Drawing.Color.Black;
            this.mEditLabelTemplates.Name = "mEditLabelTemplates";
            this.mEditLabelTemplates.Padding = new Padding(0, 2, 0, 2);
            this.mEditLabelTemplates.Tag = "Label.Edit";
            this.mEditLabelTemplates.Click += new System.EventHandler(this.mEditLabelTemplates_Click);
            //
            // mSystemToolStripSeparator6
            //
            this.mSystemToolStripSeparator6.Name = "mSystemToolStripSeparator6";
            resources.ApplyResources(this.mSystemToolStripSeparator6, "mSystemToolStripSeparator6");
            //
            // mSystemEnableCalibrationRestore
            //
            this.mSystemEnableCalibrationRestore.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            resources.ApplyResources(this.mSystemEnableCalibrationRestore, "mSystemEnableCalibrationRestore");
            this.mSystemEnableCalibrationRestore.ForeColor = System.Drawing.Color.Black;
            this.mSystemEnableCalibrationRestore.Name = "mSystemEnableCalibrationRestore";
            this.mSystemEnableCalibrationRestore.Padding = new Padding(0, 2, 0, 2);
            this.mSystemEnableCalibrationRestore.Tag = "System.EnableCalibrationRestore";
            this.mSystemEnableCalibrationRestore.Click += Menu_Click;
            //
            // toolsToolStripMenuItem
            //
            this.mToolsToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            this.mToolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mProfileEditorToolStripMenuItem,
            this.reportsToolStripMenuItem,
            this.mSpotColorEditorToolStripMenuItem,
            this.mNewDotProofStripToolStripMenuItem});
            resources.ApplyResources(this.mToolsToolStripMenuItem, "mToolsToolStripMenuItem");
            this.mToolsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mToolsToolStripMenuItem.Name = "mToolsToolStripMenuItem";
            this.mToolsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            //
            // mProfileEditorToolStripMenuItem
            //
            this.mProfileEditorToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mProfileEditorToolStripMenuItem, "mProfileEditorToolStripMenuItem");
            this.mProfileEditorToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mProfileEditorToolStripMenuItem.Name = "mProfileEditorToolStripMenuItem";
            this.mProfileEditorToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mProfileEditorToolStripMenuItem.Click += new System.EventHandler(this.mProfileEditorToolStripMenuItem_Click);
            //
            // reportsToolStripMenuItem
            //
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workflowHTMLReportToolStripMenuItem});
            resources.ApplyResources(this.reportsToolStripMenuItem, "reportsToolStripMenuItem");
            this.reportsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            this.reportsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            //
            // workflowHTMLReportToolStripMenuItem
            //
            resources.ApplyResources(this.workflowHTMLReportToolStripMenuItem, "workflowHTMLReportToolStripMenuItem");
            this.workflowHTMLReportToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.workflowHTMLReportToolStripMenuItem.Name = "workflowHTMLReportToolStripMenuItem";
            this.workflowHTMLReportToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.workflowHTMLReportToolStripMenuItem.Click += new System.EventHandler(this.workflowHTMLReportToolStripMenuItem_Click);
            //
            // mSpotColorEditorToolStripMenuItem
            //
            this.mSpotColorEditorToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mSpotColorEditorToolStripMenuItem, "mSpotColorEditorToolStripMenuItem");
            this.mSpotColorEditorToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mSpotColorEditorToolStripMenuItem.Name = "mSpotColorEditorToolStripMenuItem";
            this.mSpotColorEditorToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mSpotColorEditorToolStripMenuItem.Click += new System.EventHandler(this.mSpotColorEditorToolStripMenuItem_Click);
            //
            // mNewDotProofStripToolStripMenuItem
            //
            resources.ApplyResources(this.mNewDotProofStripToolStripMenuItem, "mNewDotProofStripToolStripMenuItem");
            this.mNewDotProofStripToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mNewDotProofStripToolStripMenuItem.Name = "mNewDotProofStripToolStripMenuItem";
            this.mNewDotProofStripToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mNewDotProofStripToolStripMenuItem.Tag = "Strips.NewDotProofStrip";
            this.mNewDotProofStripToolStripMenuItem.Click += Menu_Click;
            // 
            // helpToolStripMenuItem
            // 
            this.mHelpToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            this.mHelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mLicenseUpdateToolStripMenuItem,
            this.mCheck4UpdateToolStripMenuItem,
            this.mRegisterProductToolStripMenuItem,
            this.mTechnicalSupportToolStripMenuItem,
            this.mHelpToolStripSeparator1,
            this.mShowHelpToolStripMenuItem, 
            this.mAboutToolStripMenuItem});
            resources.ApplyResources(this.mHelpToolStripMenuItem, "mHelpToolStripMenuItem");
            this.mHelpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mHelpToolStripMenuItem.Name = "mHelpToolStripMenuItem";
            this.mHelpToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            //
            // mLicenseUpdateToolStripMenuItem
            // 
            this.mLicenseUpdateToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mLicenseUpdateToolStripMenuItem, "mLicenseUpdateToolStripMenuItem");
            this.mLicenseUpdateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mLicenseUpdateToolStripMenuItem.Name = "mLicenseUpdateToolStripMenuItem";
            this.mLicenseUpdateToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mLicenseUpdateToolStripMenuItem.Tag = "Help.LicenseUpdate";
            this.mLicenseUpdateToolStripMenuItem.Click += Menu_Click;
            //
            // mCheck4UpdateToolStripMenuItem
            //
            this.mCheck4UpdateToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mCheck4UpdateToolStripMenuItem, "mCheck4UpdateToolStripMenuItem");
            this.mCheck4UpdateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mCheck4UpdateToolStripMenuItem.Name = "mCheck4UpdateToolStripMenuItem";
            this.mCheck4UpdateToolStripMenuItem.Tag = "Help.Check4Update";
            this.mCheck4UpdateToolStripMenuItem.Click += Menu_Click;
            // 
            // mRegisterProductToolStripMenuItem 
            // 
            this.mRegisterProductToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mRegisterProductToolStripMenuItem, "mRegisterProductToolStripMenuItem");
            this.mRegisterProductToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mRegisterProductToolStripMenuItem.Name = "mRegisterProductToolStripMenuItem";
            this.mRegisterProductToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // mTechnicalSupportToolStripMenuItem 
            // 
            this.mTechnicalSupportToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            this.mTechnicalSupportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportErrorReportToolStripMenuItem,
            this.resetSystemLogFilesToolStripMenuItem,
            this.mconfigErrorReportToolStripMenuItem});
            resources.ApplyResources(this.mTechnicalSupportToolStripMenuItem, "mTechnicalSupportToolStripMenuItem");
            this.mTechnicalSupportToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mTechnicalSupportToolStripMenuItem.Name = "mTechnicalSupportToolStripMenuItem";
            this.mTechnicalSupportToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mTechnicalSupportToolStripMenuItem.Click += Menu_Click; 
            //
            // exportErrorReportToolStripMenuItem
            //
            resources.ApplyResources(this.exportErrorReportToolStripMenuItem, "exportErrorReportToolStripMenuItem");
            this.exportErrorReportToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.exportErrorReportToolStripMenuItem.Name = "exportErrorReportToolStripMenuItem";
            this.exportErrorReportToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.exportErrorReportToolStripMenuItem.Tag = "Help.ExportErrorReport";
            this.exportErrorReportToolStripMenuItem.Click += Menu_Click;
            //
            // resetSystemLogFilesToolStripMenuItem
            //
            resources.ApplyResources(this.resetSystemLogFilesToolStripMenuItem, "resetSystemLogFilesToolStripMenuItem");
            this.resetSystemLogFilesToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.resetSystemLogFilesToolStripMenuItem.Name = "resetSystemLogFilesToolStripMenuItem";
            this.resetSystemLogFilesToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.resetSystemLogFilesToolStripMenuItem.Tag = "Help.ResetSystemLogFiles";
            this.resetSystemLogFilesToolStripMenuItem.Click += Menu_Click;
            // 
            // mconfigErrorReportToolStripMenuItem
            //
            resources.ApplyResources(this.mconfigErrorReportToolStripMenuItem, "mconfigErrorReportToolStripMenuItem");
            this.mconfigErrorReportToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mconfigErrorReportToolStripMenuItem.Name = "mconfigErrorReportToolStripMenuItem";
            this.mconfigErrorReportToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mconfigErrorReportToolStripMenuItem.Tag = "Help.ConfigErrorReport";
            this.mconfigErrorReportToolStripMenuItem.Click += Menu_Click;
            // 
            // mHelpToolStripSeparator1
            //
            resources.ApplyResources(this.mHelpToolStripSeparator1, "mHelpToolStripSeparator1");
            this.mHelpToolStripSeparator1.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mHelpToolStripSeparator1.ForeColor = Color.FromArgb(200, 200, 200);
            this.mHelpToolStripSeparator1.Margin = new Padding(5, 0, 5, 0);
            this.mHelpToolStripSeparator1.Name = "mHelpToolStripSeparator1";
            // 
            // mShowHelpToolStripMenuItem
            // 
            resources.ApplyResources(this.mShowHelpToolStripMenuItem, "mShowHelpToolStripMenuItem");
            this.mShowHelpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mShowHelpToolStripMenuItem.Name = "mShowHelpToolStripMenuItem";
            this.mShowHelpToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mShowHelpToolStripMenuItem.Tag = "Help.ShowHelp";
            this.mShowHelpToolStripMenuItem.Click += Menu_Click;
            // 
            // mAboutToolStripMenuItem 
            // 
            this.mAboutToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mAboutToolStripMenuItem, "mAboutToolStripMenuItem");
            this.mAboutToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mAboutToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.info16; 
            this.mAboutToolStripMenuItem.Name = "mAboutToolStripMenuItem";
            this.mAboutToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mAboutToolStripMenuItem.Tag = "Help.About";
            this.mAboutToolStripMenuItem.Click += Menu_Click;
            // 
            // _addMcpStandardMenuItem
            // 
            this.mAddMcpStandardToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mAddMcpStandardToolStripMenuItem, "mAddMcpStandardToolStripMenuItem");
            this.mAddMcpStandardToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.ColBlack);
            this.mAddMcpStandardToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.tb_16x16_NewMXNProofStandard;
            this.mAddMcpStandardToolStripMenuItem.Name = "mAddMcpStandardToolStripMenuItem";
            this.mAddMcpStandardToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mAddMcpStandardToolStripMenuItem.Tag = "Standard.AddMcp";
            this.mAddMcpStandardToolStripMenuItem.Click += Menu_Click; 
            // 
            // mPreviewJobContextMenuItem 
            // 
            this.mPreviewJobContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mPreviewJobContextMenuItem, "mPreviewJobContextMenuItem");
            this.mPreviewJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mPreviewJobContextMenuItem.Image = QUARORIO.CP.Properties.Resources._0389_080430_Image_Preview; 
            this.mPreviewJobContextMenuItem.Name = "mPreviewJobContextMenuItem";
            this.mPreviewJobContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mPreviewJobContextMenuItem.Tag = "Image.Preview";
            this.mPreviewJobContextMenuItem.Click += Menu_Click;
            // 
            // splitterTop
            //
            this._splitterTop.BackColor = Color.White;
            resources.ApplyResources(this._splitterTop, "_splitterTop");
            this._splitterTop.Name = "_splitterTop";
            this._splitterTop.TabStop = false;            
            // 
            // _queuePanel 
            // 
            this._queuePanel.BackColor = Color.White;
            resources.ApplyResources(this._queuePanel, "_queuePanel");
            this._queuePanel.Name = "_queuePanel";
            //
            // _panelWorking
            //
            this._panelWorking.Controls.Add(this.mButtonTabControl);
            resources.ApplyResources(this._panelWorking, "_panelWorking");
            this._panelWorking.Name = "_panelWorking";
            //
            // buttonTabControl
            //
            this.mButtonTabControl.BackColor = Color.White;
            resources.ApplyResources(this.mButtonTabControl, "mButtonTabControl");
            this.mButtonTabControl.Name = "mButtonTabControl";
            this.mButtonTabControl.NavigationBarWidth = 172;
            //
            // timer1
            //
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // mWorkflowContextMenuStrip
            // 
            this.mWorkflowContextMenuStrip.BackColor = Color.Transparent;
            this.mWorkflowContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddWorkflowContextMenuItem,
            this.mDuplicateWorkflowContextMenuItem,
            this.mRemoveWorkflowContextMenuItem,
            this.mWorkflowPropertiesContextMenuItem,
            this.mWorkflowContextSeparator1,
            this.mHoldWorkflowContextMenuItem,
            this.mContinueWorkflowContextMenuItem,
            this.mWorkflowContextSeparator2,
            this.mWorkflowMoveUpContextMenuItem,
            this.mWorkflowMoveDownContextMenuItem,
            this.mWorkflowContextSeparator3,
            this.mActivateWorkflowContextMenuItem,
            this.mDeactivateWorkflowContextMenuItem,
            this.mImportWorkflowContextMenuItem,
            this.mExportWorkflowContextMenuItem,
            this.mWorkflowContextSeparator4,
            this.mRescanUnrecContextMenuItem});
            this.mWorkflowContextMenuStrip.Name = "workflowMenuStrip";
            resources.ApplyResources(this.mWorkflowContextMenuStrip, "mWorkflowContextMenuStrip");
            this.mWorkflowContextMenuStrip.Tag = "";
            this.mWorkflowContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // addWorkflowContextMenuItem
            // 
            this.mAddWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mAddWorkflowContextMenuItem, "mAddWorkflowContextMenuItem");
            this.mAddWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mAddWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_add;
            this.mAddWorkflowContextMenuItem.Name = "mAddWorkflowContextMenuItem";
            this.mAddWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mAddWorkflowContextMenuItem.Tag = "Workflow.Add";
            this.mAddWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // duplicateWorkflowContextMenuItem
            // 
            this.mDuplicateWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mDuplicateWorkflowContextMenuItem, "mDuplicateWorkflowContextMenuItem");
            this.mDuplicateWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_duplicate;
            this.mDuplicateWorkflowContextMenuItem.Name = "mDuplicateWorkflowContextMenuItem";
            this.mDuplicateWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mDuplicateWorkflowContextMenuItem.Tag = "Workflow.Duplicate";
            this.mDuplicateWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // removeWorkflowContextMenuItem
            // 
            this.mRemoveWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mRemoveWorkflowContextMenuItem, "mRemoveWorkflowContextMenuItem");
            this.mRemoveWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflows_remove;
            this.mRemoveWorkflowContextMenuItem.Name = "mRemoveWorkflowContextMenuItem";
            this.mRemoveWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mRemoveWorkflowContextMenuItem.Tag = "Workflow.Remove";
            this.mRemoveWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // workflowPropertiesContextMenuItem
            // 
            this.mWorkflowPropertiesContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mWorkflowPropertiesContextMenuItem, "mWorkflowPropertiesContextMenuItem");
            this.mWorkflowPropertiesContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mWorkflowPropertiesContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflows_edit;
            this.mWorkflowPropertiesContextMenuItem.Name = "mWorkflowPropertiesContextMenuItem";
            this.mWorkflowPropertiesContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mWorkflowPropertiesContextMenuItem.Tag = "Workflow.Edit";
            this.mWorkflowPropertiesContextMenuItem.Click += Menu_Click;
            // 
            // workflowContextSeparator1
            // 
            resources.ApplyResources(this.mWorkflowContextSeparator1, "mWorkflowContextSeparator1");
            this.mWorkflowContextSeparator1.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mWorkflowContextSeparator1.ForeColor = Color.FromArgb(200, 200, 200);
            this.mWorkflowContextSeparator1.Margin = new Padding(5, 0, 5, 0);
            this.mWorkflowContextSeparator1.Name = "mWorkflowContextSeparator1";
            // 
            // holdWorkflowContextMenuItem
            // 
            this.mHoldWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mHoldWorkflowContextMenuItem, "mHoldWorkflowContextMenuItem");
            this.mHoldWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mHoldWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.Workflow_hold;
            this.mHoldWorkflowContextMenuItem.Name = "mHoldWorkflowContextMenuItem";
            this.mHoldWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mHoldWorkflowContextMenuItem.Tag = "Workflow.Hold";
            this.mHoldWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // continueWorkflowContextMenuItem
            // 
            this.mContinueWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mContinueWorkflowContextMenuItem, "mContinueWorkflowContextMenuItem");
            this.mContinueWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mContinueWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_continue;
            this.mContinueWorkflowContextMenuItem.Name = "mContinueWorkflowContextMenuItem";
            this.mContinueWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mContinueWorkflowContextMenuItem.Tag = "Workflow.Continue";
            this.mContinueWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // workflowContextSeparator2
            // 
            resources.ApplyResources(this.mWorkflowContextSeparator2, "mWorkflowContextSeparator2");
            this.mWorkflowContextSeparator2.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mWorkflowContextSeparator2.ForeColor = Color.FromArgb(200, 200, 200);
            this.mWorkflowContextSeparator2.Margin = new Padding(5, 0, 5, 0);
            this.mWorkflowContextSeparator2.Name = "mWorkflowContextSeparator2";
            // 
            // workflowMoveUpContextMenuItem
            // 
            this.mWorkflowMoveUpContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mWorkflowMoveUpContextMenuItem, "mWorkflowMoveUpContextMenuItem");
            this.mWorkflowMoveUpContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mWorkflowMoveUpContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_move_up;
            this.mWorkflowMoveUpContextMenuItem.Name = "mWorkflowMoveUpContextMenuItem";
            this.mWorkflowMoveUpContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mWorkflowMoveUpContextMenuItem.Tag = "Workflow.MoveUp";
            this.mWorkflowMoveUpContextMenuItem.Click += Menu_Click;
            // 
            // workflowMoveDownContextMenuItem
            // 
            this.mWorkflowMoveDownContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mWorkflowMoveDownContextMenuItem, "mWorkflowMoveDownContextMenuItem");
            this.mWorkflowMoveDownContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mWorkflowMoveDownContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_move_down;
            this.mWorkflowMoveDownContextMenuItem.Name = "mWorkflowMoveDownContextMenuItem";
            this.mWorkflowMoveDownContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mWorkflowMoveDownContextMenuItem.Tag = "Workflow.MoveDown";
            this.mWorkflowMoveDownContextMenuItem.Click += Menu_Click;
            // 
            // workflowContextSeparator3
            // 
            resources.ApplyResources(this.mWorkflowContextSeparator3, "mWorkflowContextSeparator3");
            this.mWorkflowContextSeparator3.BackColor = ProductPalette.Current.GetColor(ProductColors.ColMenuStrip);
            this.mWorkflowContextSeparator3.ForeColor = Color.FromArgb(200, 200, 200);
            this.mWorkflowContextSeparator3.Margin = new Padding(5, 0, 5, 0);
            this.mWorkflowContextSeparator3.Name = "mWorkflowContextSeparator3";
            // 
            // activateWorkflowContextMenuItem
            // 
            this.mActivateWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mActivateWorkflowContextMenuItem, "mActivateWorkflowContextMenuItem");
            this.mActivateWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mActivateWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_activate;
            this.mActivateWorkflowContextMenuItem.Name = "mActivateWorkflowContextMenuItem";
            this.mActivateWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mActivateWorkflowContextMenuItem.Tag = "Workflow.Activate";
            this.mActivateWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // deactivateWorkflowContextMenuItem
            // 
            this.mDeactivateWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mDeactivateWorkflowContextMenuItem, "mDeactivateWorkflowContextMenuItem");
            this.mDeactivateWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDeactivateWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_deactivate;
            this.mDeactivateWorkflowContextMenuItem.Name = "mDeactivateWorkflowContextMenuItem";
            this.mDeactivateWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mDeactivateWorkflowContextMenuItem.Tag = "Workflow.Deactivate";
            this.mDeactivateWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // importWorkflowContextMenuItem
            // 
            this.mImportWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mImportWorkflowContextMenuItem, "mImportWorkflowContextMenuItem");
            this.mImportWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mImportWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_import;
            this.mImportWorkflowContextMenuItem.Name = "mImportWorkflowContextMenuItem";
            this.mImportWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mImportWorkflowContextMenuItem.Tag = "Workflow.Import";
            this.mImportWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // exportWorkflowContextMenuItem
            // 
            this.mExportWorkflowContextMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.ColCellBackground);
            resources.ApplyResources(this.mExportWorkflowContextMenuItem, "mExportWorkflowContextMenuItem");
            this.mExportWorkflowContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportWorkflowContextMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_export;
            this.mExportWorkflowContextMenuItem.Name = "mExportWorkflowContextMenuItem";
            this.mExportWorkflowContextMenuItem.Padding = new Padding(0, 2, 0, 2);
            this.mExportWorkflowContextMenuItem.Tag = "Workflow.Export";
            this.mExportWorkflowContextMenuItem.Click += Menu_Click;
            // 
            // workflowContextSeparator4
            // 
            resources.ApplyResources(this.mWorkflowContextSeparator4, "mWorkflowContextSeparator4");
        }
        #endregion
    }
}
