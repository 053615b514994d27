#pragma warning disable CS0108
#pragma warning disable CS1692
#pragma warning disable CS1573
#pragma warning disable CS1591
#pragma warning disable CS1571

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using System.ComponentModel;

namespace QUARORIO.CP
{
    // ReSharper disable once InconsistentNaming
    public partial class AppForm
    {
        /// <summary>
        /// Every item sends Click to Menu_Click, so its Tag string selects the command; each strip
        /// runs ContextMenu_UpdateUI when opening.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
            this.mWorkflowContextSeparator4.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mWorkflowContextSeparator4.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mWorkflowContextSeparator4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowContextSeparator4.Name = "mWorkflowContextSeparator4";
            this.mRescanUnrecContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mRescanUnrecContextMenuItem, "mRescanUnrecContextMenuItem");
            this.mRescanUnrecContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRescanUnrecContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0389_080430_Rescan;
            this.mRescanUnrecContextMenuItem.Name = "mRescanUnrecContextMenuItem";
            this.mRescanUnrecContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRescanUnrecContextMenuItem.Tag = "Workflow.Rescan";
            this.mRescanUnrecContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPrinterContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mPrinterContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddPrinterContextMenuItem,
            this.mDuplicatePrinterContextMenuItem,
            this.mRemovePrinterContextMenuItem,
            this.mPrinterContextSeparator1,
            this.mHoldPrinterContextMenuItem,
            this.mContinuePrinterContextMenuItem});
            this.mPrinterContextMenuStrip.Name = "workflowMenuStrip";
            resources.ApplyResources(this.mPrinterContextMenuStrip, "mPrinterContextMenuStrip");
            this.mPrinterContextMenuStrip.Tag = "Printer";
            this.mPrinterContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mAddPrinterContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mAddPrinterContextMenuItem, "mAddPrinterContextMenuItem");
            this.mAddPrinterContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mAddPrinterContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_printer_add;
            this.mAddPrinterContextMenuItem.Name = "mAddPrinterContextMenuItem";
            this.mAddPrinterContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddPrinterContextMenuItem.Tag = "Printer.Add";
            this.mAddPrinterContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mDuplicatePrinterContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicatePrinterContextMenuItem, "mDuplicatePrinterContextMenuItem");
            this.mDuplicatePrinterContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicatePrinterContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_printer_duplicate;
            this.mDuplicatePrinterContextMenuItem.Name = "mDuplicatePrinterContextMenuItem";
            this.mDuplicatePrinterContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicatePrinterContextMenuItem.Tag = "Printer.Duplicate";
            this.mDuplicatePrinterContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mRemovePrinterContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mRemovePrinterContextMenuItem, "mRemovePrinterContextMenuItem");
            this.mRemovePrinterContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemovePrinterContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_remove;
            this.mRemovePrinterContextMenuItem.Name = "mRemovePrinterContextMenuItem";
            this.mRemovePrinterContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemovePrinterContextMenuItem.Tag = "Printer.Remove";
            this.mRemovePrinterContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            resources.ApplyResources(this.mPrinterContextSeparator1, "mPrinterContextSeparator1");
            this.mPrinterContextSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mPrinterContextSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPrinterContextSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPrinterContextSeparator1.Name = "mPrinterContextSeparator1";
            this.mHoldPrinterContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mHoldPrinterContextMenuItem, "mHoldPrinterContextMenuItem");
            this.mHoldPrinterContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mHoldPrinterContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_hold;
            this.mHoldPrinterContextMenuItem.Name = "mHoldPrinterContextMenuItem";
            this.mHoldPrinterContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldPrinterContextMenuItem.Tag = "Printer.Hold";
            this.mHoldPrinterContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mContinuePrinterContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mContinuePrinterContextMenuItem, "mContinuePrinterContextMenuItem");
            this.mContinuePrinterContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mContinuePrinterContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_continue;
            this.mContinuePrinterContextMenuItem.Name = "mContinuePrinterContextMenuItem";
            this.mContinuePrinterContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mContinuePrinterContextMenuItem.Tag = "Printer.Continue";
            this.mContinuePrinterContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mJobPropertiesContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mJobPropertiesContextMenuItem, "mJobPropertiesContextMenuItem");
            this.mJobPropertiesContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mJobPropertiesContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_properties;
            this.mJobPropertiesContextMenuItem.Name = "mJobPropertiesContextMenuItem";
            this.mJobPropertiesContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mJobPropertiesContextMenuItem.Tag = "Image.Properties";
            this.mJobPropertiesContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mQueueJobPropertiesContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueueJobPropertiesContextMenuItem, "mQueueJobPropertiesContextMenuItem");
            this.mQueueJobPropertiesContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueJobPropertiesContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_properties;
            this.mQueueJobPropertiesContextMenuItem.Name = "mQueueJobPropertiesContextMenuItem";
            this.mQueueJobPropertiesContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueJobPropertiesContextMenuItem.Tag = "JobQueue.Properties";
            this.mQueueJobPropertiesContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mDuplicateJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicateJobContextMenuItem, "mDuplicateJobContextMenuItem");
            this.mDuplicateJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_duplicate;
            this.mDuplicateJobContextMenuItem.Name = "mDuplicateJobContextMenuItem";
            this.mDuplicateJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateJobContextMenuItem.Tag = "Image.Duplicate";
            this.mDuplicateJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mGamutViewerJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mGamutViewerJobContextMenuItem, "mGamutViewerJobContextMenuItem");
            this.mGamutViewerJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mGamutViewerJobContextMenuItem.Name = "mGamutViewerJobContextMenuItem";
            this.mGamutViewerJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mGamutViewerJobContextMenuItem.Tag = "Image.GamutViewer";
            this.mGamutViewerJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            resources.ApplyResources(this.mJobListViewContextSeparator1, "mJobListViewContextSeparator1");
            this.mJobListViewContextSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mJobListViewContextSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mJobListViewContextSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mJobListViewContextSeparator1.Name = "mJobListViewContextSeparator1";
            this.mCancelJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mCancelJobContextMenuItem, "mCancelJobContextMenuItem");
            this.mCancelJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mCancelJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_cancel;
            this.mCancelJobContextMenuItem.Name = "mCancelJobContextMenuItem";
            this.mCancelJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mCancelJobContextMenuItem.Tag = "Image.Cancel";
            this.mCancelJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mQueueCancelJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueueCancelJobContextMenuItem, "mQueueCancelJobContextMenuItem");
            this.mQueueCancelJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueCancelJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_cancel;
            this.mQueueCancelJobContextMenuItem.Name = "mQueueCancelJobContextMenuItem";
            this.mQueueCancelJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueCancelJobContextMenuItem.Tag = "JobQueue.Cancel";
            this.mQueueCancelJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mDeleteJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDeleteJobContextMenuItem, "mDeleteJobContextMenuItem");
            this.mDeleteJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDeleteJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_delete;
            this.mDeleteJobContextMenuItem.Name = "mDeleteJobContextMenuItem";
            this.mDeleteJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDeleteJobContextMenuItem.Tag = "Image.Delete";
            this.mDeleteJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mQueueDeleteJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueueDeleteJobContextMenuItem, "mQueueDeleteJobContextMenuItem");
            this.mQueueDeleteJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueDeleteJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_delete;
            this.mQueueDeleteJobContextMenuItem.Name = "mQueueDeleteJobContextMenuItem";
            this.mQueueDeleteJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueDeleteJobContextMenuItem.Tag = "JobQueue.Delete";
            this.mQueueDeleteJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mQueueExportJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueueExportJobContextMenuItem, "mQueueExportJobContextMenuItem");
            this.mQueueExportJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueExportJobContextMenuItem.Name = "mQueueExportJobContextMenuItem";
            this.mQueueExportJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueExportJobContextMenuItem.Tag = "JobQueue.SaveAs";
            this.mQueueExportJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mJobListViewContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mJobListViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mCreateJobContextMenuItem,
            this.mJobPropertiesContextMenuItem,
            this.mJobListViewContextSeparator1,
            this.mPrintJobContextMenuItem,
            this.mHoldJobContextMenuItem,
            this.mCancelJobContextMenuItem,
            this.mDeleteJobContextMenuItem,
            this.mSaveAsJobContextMenuItem,
            this.mSendToJobContextMenuItem,
            this.mPreviewJobContextMenuItem,
            this.mDuplicateJobContextMenuItem,
            this.mJobListViewContextSeparator2,
            this.mGamutViewerJobContextMenuItem});
            this.mJobListViewContextMenuStrip.Name = "jobListViewItemMenuStrip";
            resources.ApplyResources(this.mJobListViewContextMenuStrip, "mJobListViewContextMenuStrip");
            this.mJobListViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mCreateJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mCreateJobContextMenuItem, "mCreateJobContextMenuItem");
            this.mCreateJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mCreateJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_create;
            this.mCreateJobContextMenuItem.Name = "mCreateJobContextMenuItem";
            this.mCreateJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mCreateJobContextMenuItem.Tag = "Job.CreateJob";
            this.mCreateJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPrintJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mPrintJobContextMenuItem, "mPrintJobContextMenuItem");
            this.mPrintJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mPrintJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_print;
            this.mPrintJobContextMenuItem.Name = "mPrintJobContextMenuItem";
            this.mPrintJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrintJobContextMenuItem.Tag = "Image.Print";
            this.mPrintJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mHoldJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mHoldJobContextMenuItem, "mHoldJobContextMenuItem");
            this.mHoldJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mHoldJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_hold;
            this.mHoldJobContextMenuItem.Name = "mHoldJobContextMenuItem";
            this.mHoldJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldJobContextMenuItem.Tag = "Image.Hold";
            this.mHoldJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mSaveAsJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mSaveAsJobContextMenuItem, "mSaveAsJobContextMenuItem");
            this.mSaveAsJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mSaveAsJobContextMenuItem.Name = "mSaveAsJobContextMenuItem";
            this.mSaveAsJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSaveAsJobContextMenuItem.Tag = "Image.SaveAs";
            this.mSaveAsJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mSendToJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mSendToJobContextMenuItem, "mSendToJobContextMenuItem");
            this.mSendToJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mSendToJobContextMenuItem.Name = "mSendToJobContextMenuItem";
            this.mSendToJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSendToJobContextMenuItem.Tag = "Image.SendTo";
            this.mSendToJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            resources.ApplyResources(this.mJobListViewContextSeparator2, "mJobListViewContextSeparator2");
            this.mJobListViewContextSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mJobListViewContextSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mJobListViewContextSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mJobListViewContextSeparator2.Name = "mJobListViewContextSeparator2";
            this.mQueuePrintJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueuePrintJobContextMenuItem, "mQueuePrintJobContextMenuItem");
            this.mQueuePrintJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueuePrintJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_print;
            this.mQueuePrintJobContextMenuItem.Name = "mQueuePrintJobContextMenuItem";
            this.mQueuePrintJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueuePrintJobContextMenuItem.Tag = "JobQueue.Print";
            this.mQueuePrintJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mQueueHoldJobContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mQueueHoldJobContextMenuItem, "mQueueHoldJobContextMenuItem");
            this.mQueueHoldJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueHoldJobContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Job_hold;
            this.mQueueHoldJobContextMenuItem.Name = "mQueueHoldJobContextMenuItem";
            this.mQueueHoldJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueHoldJobContextMenuItem.Tag = "JobQueue.Hold";
            this.mQueueHoldJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mStandardContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mStandardContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mDuplicateStandardContextMenuItem,
            this.mRemoveStandardContextMenuItem,
            this.mEditStandardContextMenuItem,
            this.mStandardContextMenuSeparator1,
            this.mExportStandardContextMenuItem,
            this.mUploadStandardContextMenuItem});
            this.mStandardContextMenuStrip.Name = "standardContextMenuStrip";
            resources.ApplyResources(this.mStandardContextMenuStrip, "mStandardContextMenuStrip");
            this.mStandardContextMenuStrip.Tag = "Standard";
            this.mStandardContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mDuplicateStandardContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicateStandardContextMenuItem, "mDuplicateStandardContextMenuItem");
            this.mDuplicateStandardContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateStandardContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_system_duplicate;
            this.mDuplicateStandardContextMenuItem.Name = "mDuplicateStandardContextMenuItem";
            this.mDuplicateStandardContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateStandardContextMenuItem.Tag = "Standard.Duplicate";
            this.mDuplicateStandardContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mRemoveStandardContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mRemoveStandardContextMenuItem, "mRemoveStandardContextMenuItem");
            this.mRemoveStandardContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveStandardContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemoveStandardContextMenuItem.Name = "mRemoveStandardContextMenuItem";
            this.mRemoveStandardContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveStandardContextMenuItem.Tag = "Standard.Remove";
            this.mRemoveStandardContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mEditStandardContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mEditStandardContextMenuItem, "mEditStandardContextMenuItem");
            this.mEditStandardContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditStandardContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditStandardContextMenuItem.Name = "mEditStandardContextMenuItem";
            this.mEditStandardContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditStandardContextMenuItem.Tag = "Standard.Properties";
            this.mEditStandardContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mStandardContextMenuSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mStandardContextMenuSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mStandardContextMenuSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mStandardContextMenuSeparator1.Name = "mStandardContextMenuSeparator1";
            resources.ApplyResources(this.mStandardContextMenuSeparator1, "mStandardContextMenuSeparator1");
            this.mExportStandardContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mExportStandardContextMenuItem, "mExportStandardContextMenuItem");
            this.mExportStandardContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportStandardContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportStandardContextMenuItem.Name = "mExportStandardContextMenuItem";
            this.mExportStandardContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportStandardContextMenuItem.Tag = "Standard.Export";
            this.mExportStandardContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mUploadStandardContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mUploadStandardContextMenuItem, "mUploadStandardContextMenuItem");
            this.mUploadStandardContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mUploadStandardContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mUploadStandardContextMenuItem.Name = "mUploadStandardContextMenuItem";
            this.mUploadStandardContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mUploadStandardContextMenuItem.Tag = "Standard.Upload";
            this.mUploadStandardContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mStandardMoreImportItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            resources.ApplyResources(this.mStandardMoreImportItem, "mStandardMoreImportItem");
            this.mStandardMoreImportItem.ForeColor = System.Drawing.Color.Black;
            this.mStandardMoreImportItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mStandardMoreImportItem.Name = "mStandardMoreImportItem";
            this.mStandardMoreImportItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStandardMoreImportItem.Tag = "Standard.Import";
            this.mStandardMoreImportItem.Click += new System.EventHandler(this.Menu_Click);
            this.mCaliContainerContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mCaliContainerContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mDuplicateCaliContainerContextMenuItem,
            this.mRemoveCaliContainerContextMenuItem,
            this.mEditCaliContainerContextMenuItem,
            this.mCaliContainerContextMenuSeparator1,
            this.mExportCaliContainerContextMenuItem,
            this.mUploadCaliContainerContextMenuItem});
            this.mCaliContainerContextMenuStrip.Name = "caliContainerMenuStrip";
            resources.ApplyResources(this.mCaliContainerContextMenuStrip, "mCaliContainerContextMenuStrip");
            this.mCaliContainerContextMenuStrip.Tag = "CaliContainer";
            this.mCaliContainerContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mDuplicateCaliContainerContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicateCaliContainerContextMenuItem, "mDuplicateCaliContainerContextMenuItem");
            this.mDuplicateCaliContainerContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateCaliContainerContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_system_duplicate;
            this.mDuplicateCaliContainerContextMenuItem.Name = "mDuplicateCaliContainerContextMenuItem";
            this.mDuplicateCaliContainerContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateCaliContainerContextMenuItem.Tag = "CaliContainer.Duplicate";
            this.mDuplicateCaliContainerContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mRemoveCaliContainerContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mRemoveCaliContainerContextMenuItem, "mRemoveCaliContainerContextMenuItem");
            this.mRemoveCaliContainerContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveCaliContainerContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemoveCaliContainerContextMenuItem.Name = "mRemoveCaliContainerContextMenuItem";
            this.mRemoveCaliContainerContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveCaliContainerContextMenuItem.Tag = "CaliContainer.Remove";
            this.mRemoveCaliContainerContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mEditCaliContainerContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mEditCaliContainerContextMenuItem, "mEditCaliContainerContextMenuItem");
            this.mEditCaliContainerContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditCaliContainerContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditCaliContainerContextMenuItem.Name = "mEditCaliContainerContextMenuItem";
            this.mEditCaliContainerContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditCaliContainerContextMenuItem.Tag = "CaliContainer.Properties";
            this.mEditCaliContainerContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mCaliContainerContextMenuSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mCaliContainerContextMenuSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mCaliContainerContextMenuSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mCaliContainerContextMenuSeparator1.Name = "mCaliContainerContextMenuSeparator1";
            resources.ApplyResources(this.mCaliContainerContextMenuSeparator1, "mCaliContainerContextMenuSeparator1");
            this.mExportCaliContainerContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mExportCaliContainerContextMenuItem, "mExportCaliContainerContextMenuItem");
            this.mExportCaliContainerContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportCaliContainerContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportCaliContainerContextMenuItem.Name = "mExportCaliContainerContextMenuItem";
            this.mExportCaliContainerContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportCaliContainerContextMenuItem.Tag = "CaliContainer.Export";
            this.mExportCaliContainerContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mUploadCaliContainerContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mUploadCaliContainerContextMenuItem, "mUploadCaliContainerContextMenuItem");
            this.mUploadCaliContainerContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mUploadCaliContainerContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mUploadCaliContainerContextMenuItem.Name = "mUploadCaliContainerContextMenuItem";
            this.mUploadCaliContainerContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mUploadCaliContainerContextMenuItem.Tag = "CaliContainer.Upload";
            this.mUploadCaliContainerContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mCaliContainerMoreImportItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            resources.ApplyResources(this.mCaliContainerMoreImportItem, "mCaliContainerMoreImportItem");
            this.mCaliContainerMoreImportItem.ForeColor = System.Drawing.Color.Black;
            this.mCaliContainerMoreImportItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mCaliContainerMoreImportItem.Name = "mCaliContainerMoreImportItem";
            this.mCaliContainerMoreImportItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mCaliContainerMoreImportItem.Tag = "CaliContainer.Import";
            this.mCaliContainerMoreImportItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPrinterTypeContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mPrinterTypeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mPrinterTypeContextMenuAddItem,
            this.mPrinterTypeContextMenuDeactivateItem});
            this.mPrinterTypeContextMenuStrip.Name = "papersContextMenuStrip";
            resources.ApplyResources(this.mPrinterTypeContextMenuStrip, "mPrinterTypeContextMenuStrip");
            this.mPrinterTypeContextMenuStrip.Tag = "PrinterTypes";
            this.mPrinterTypeContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            resources.ApplyResources(this.mPrinterTypeContextMenuAddItem, "mPrinterTypeContextMenuAddItem");
            this.mPrinterTypeContextMenuAddItem.ForeColor = System.Drawing.Color.Black;
            this.mPrinterTypeContextMenuAddItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_printer_add;
            this.mPrinterTypeContextMenuAddItem.Name = "mPrinterTypeContextMenuAddItem";
            this.mPrinterTypeContextMenuAddItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterTypeContextMenuAddItem.Tag = "PrinterTypes.Add";
            this.mPrinterTypeContextMenuAddItem.Click += new System.EventHandler(this.Menu_Click);
            resources.ApplyResources(this.mPrinterTypeContextMenuDeactivateItem, "mPrinterTypeContextMenuDeactivateItem");
            this.mPrinterTypeContextMenuDeactivateItem.ForeColor = System.Drawing.Color.Black;
            this.mPrinterTypeContextMenuDeactivateItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mPrinterTypeContextMenuDeactivateItem.Name = "mPrinterTypeContextMenuDeactivateItem";
            this.mPrinterTypeContextMenuDeactivateItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterTypeContextMenuDeactivateItem.Tag = "PrinterTypes.Deactivate";
            this.mPrinterTypeContextMenuDeactivateItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPapersContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mPapersContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mDuplicatePaperContextMenuItem,
            this.mRemovePaperContextMenuItem,
            this.mEditPaperContextMenuItem,
            this.mPapersContextMenuSeparator1,
            this.mPapersExportContextMenuItem,
            this.mPapersContextMenuSeparator2,
            this.mAdvancedPaperContextMenuItem,
            this.mSizePaperContextMenuItem});
            this.mPapersContextMenuStrip.Name = "papersContextMenuStrip";
            resources.ApplyResources(this.mPapersContextMenuStrip, "mPapersContextMenuStrip");
            this.mPapersContextMenuStrip.Tag = "Papers";
            this.mPapersContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mDuplicatePaperContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicatePaperContextMenuItem, "mDuplicatePaperContextMenuItem");
            this.mDuplicatePaperContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicatePaperContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_duplicate;
            this.mDuplicatePaperContextMenuItem.Name = "mDuplicatePaperContextMenuItem";
            this.mDuplicatePaperContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicatePaperContextMenuItem.Tag = "Papers.Duplicate";
            this.mDuplicatePaperContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mRemovePaperContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mRemovePaperContextMenuItem, "mRemovePaperContextMenuItem");
            this.mRemovePaperContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemovePaperContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemovePaperContextMenuItem.Name = "mRemovePaperContextMenuItem";
            this.mRemovePaperContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemovePaperContextMenuItem.Tag = "Papers.Remove";
            this.mRemovePaperContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mEditPaperContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mEditPaperContextMenuItem, "mEditPaperContextMenuItem");
            this.mEditPaperContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditPaperContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_edit;
            this.mEditPaperContextMenuItem.Name = "mEditPaperContextMenuItem";
            this.mEditPaperContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditPaperContextMenuItem.Tag = "Papers.Properties";
            this.mEditPaperContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPapersContextMenuSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mPapersContextMenuSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPapersContextMenuSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPapersContextMenuSeparator1.Name = "mPapersContextMenuSeparator1";
            resources.ApplyResources(this.mPapersContextMenuSeparator1, "mPapersContextMenuSeparator1");
            this.mPapersExportContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mPapersExportContextMenuItem, "mPapersExportContextMenuItem");
            this.mPapersExportContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mPapersExportContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mPapersExportContextMenuItem.Name = "mPapersExportContextMenuItem";
            this.mPapersExportContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersExportContextMenuItem.Tag = "Papers.Export";
            this.mPapersExportContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPapersContextMenuSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            this.mPapersContextMenuSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPapersContextMenuSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPapersContextMenuSeparator2.Name = "mPapersContextMenuSeparator2";
            resources.ApplyResources(this.mPapersContextMenuSeparator2, "mPapersContextMenuSeparator2");
            this.mPapersContextMenuSeparator2.Tag = "";
            this.mAdvancedPaperContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mAdvancedPaperContextMenuItem, "mAdvancedPaperContextMenuItem");
            this.mAdvancedPaperContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mAdvancedPaperContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_advanced;
            this.mAdvancedPaperContextMenuItem.Name = "mAdvancedPaperContextMenuItem";
            this.mAdvancedPaperContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAdvancedPaperContextMenuItem.Tag = "Papers.Advanced";
            this.mAdvancedPaperContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mSizePaperContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mSizePaperContextMenuItem, "mSizePaperContextMenuItem");
            this.mSizePaperContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mSizePaperContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_size;
            this.mSizePaperContextMenuItem.Name = "mSizePaperContextMenuItem";
            this.mSizePaperContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSizePaperContextMenuItem.Tag = "Papers.Sizes";
            this.mSizePaperContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            this.mPapersMoreImportItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.SecondaryBackColor);
            resources.ApplyResources(this.mPapersMoreImportItem, "mPapersMoreImportItem");
            this.mPapersMoreImportItem.ForeColor = System.Drawing.Color.Black;
            this.mPapersMoreImportItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mPapersMoreImportItem.Name = "mPapersMoreImportItem";
            this.mPapersMoreImportItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersMoreImportItem.Tag = "Papers.Import";
            this.mPapersMoreImportItem.Click += new System.EventHandler(this.Menu_Click);
            this.mSpotColorContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mSpotColorContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mDuplicateSpotColorContextMenuItem,
            this.mRemoveSpotColorContextMenuItem,
            this.mEditSpotColorContextMenuItem,
            this.mOptimizeSpotColorContextMenuItem,
            this.mSpotColorContextMenuSeparator1,
            this.mExportSpotColorContextMenuItem,
            this.mUploadSpotColorContextMenuItem});
            this.mSpotColorContextMenuStrip.Name = "spotColorMenuStrip";
            resources.ApplyResources(this.mSpotColorContextMenuStrip, "mSpotColorContextMenuStrip");
            this.mSpotColorContextMenuStrip.Tag = "SpotColor";
            this.mSpotColorContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            this.mDuplicateSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.PrimaryBackColor);
            resources.ApplyResources(this.mDuplicateSpotColorContextMenuItem, "mDuplicateSpotColorContextMenuItem");
            this.mDuplicateSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_system_duplicate;
            this.mDuplicateSpotColorContextMenuItem.Name = "mDuplicateSpotColorContextMenuItem";
            this.mDuplicateSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateSpotColorContextMenuItem.Tag = "SpotColor.Duplicate";
            this.mDuplicateSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
        }
    }
}
