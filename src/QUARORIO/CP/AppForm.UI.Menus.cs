/*
 * Sets palette colors, icons, localized resources, submenus and Tag strings on menu items, routing
 * most clicks to Menu_Click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Properties;
using QUARORIO.CPTools;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP
{
    public partial class AppForm
    {
        /// <summary>
        /// Each submenu with a Tag calls Menu_UpdateUI as its drop-down opens.
        /// </summary>
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources =
                   new System.ComponentModel.ComponentResourceManager(typeof(AppForm));

            //
            // mPapersToolStripSeparator2
            // 
            this.mPapersToolStripSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkLightGrey);
            this.mPapersToolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mPapersToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPapersToolStripSeparator2.Name = "mPapersToolStripSeparator2";
            // 
            // mAdvancedPapersToolStripMenuItem
            // 
            this.mAdvancedPapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mAdvancedPapersToolStripMenuItem, "mAdvancedPapersToolStripMenuItem");
            this.mAdvancedPapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mAdvancedPapersToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_advanced;
            this.mAdvancedPapersToolStripMenuItem.Name = "mAdvancedPapersToolStripMenuItem";
            this.mAdvancedPapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAdvancedPapersToolStripMenuItem.Tag = "Papers.Advanced";
            this.mAdvancedPapersToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPaperSizesToolStripMenuItem
            // 
            this.mPaperSizesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mPaperSizesToolStripMenuItem, "mPaperSizesToolStripMenuItem");
            this.mPaperSizesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mPaperSizesToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_size;
            this.mPaperSizesToolStripMenuItem.Name = "mPaperSizesToolStripMenuItem";
            this.mPaperSizesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPaperSizesToolStripMenuItem.Tag = "Papers.Sizes";
            this.mPaperSizesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mSystemCaliContainerToolStripMenuItem
            //
            this.mSystemCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mSystemCaliContainerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddCaliContainerToolStripMenuItem,
            this.mStartCaliCreationWizardToolStripMenuItem,
            this.mDuplicateCaliContainerToolStripMenuItem,
            this.mRemoveCaliContainerToolStripMenuItem,
            this.mEditCaliContainerToolStripMenuItem,
            this.mPaperToolCaliContainerSeparator1,
            this.mImportCaliContainerToolStripMenuItem,
            this.mExportCaliContainerToolStripMenuItem,
            this.mUploadCaliContainerToolStripMenuItem
            });
            resources.ApplyResources(this.mSystemCaliContainerToolStripMenuItem, "mSystemCaliContainerToolStripMenuItem");
            this.mSystemCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemCaliContainerToolStripMenuItem.Name = "mSystemCaliContainerToolStripMenuItem";
            this.mSystemCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemCaliContainerToolStripMenuItem.Tag = "CaliContainer";
            this.mSystemCaliContainerToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            //
            // mAddCaliContainerToolStripMenuItem
            //
            this.mAddCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mAddCaliContainerToolStripMenuItem, "mAddCaliContainerToolStripMenuItem");
            this.mAddCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mAddCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_cali_add;
            this.mAddCaliContainerToolStripMenuItem.Name = "mAddCaliContainerToolStripMenuItem";
            this.mAddCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddCaliContainerToolStripMenuItem.Tag = "CaliContainer.Add";
            this.mAddCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mStartCaliCreationWizardToolStripMenuItem
            //
            resources.ApplyResources(this.mStartCaliCreationWizardToolStripMenuItem, "mStartCaliCreationWizardToolStripMenuItem");
            this.mStartCaliCreationWizardToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.output_cali_create;
            this.mStartCaliCreationWizardToolStripMenuItem.Name = "mStartCaliCreationWizardToolStripMenuItem";
            this.mStartCaliCreationWizardToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStartCaliCreationWizardToolStripMenuItem.Tag = "CaliContainer.StartCaliCreationWizard";
            this.mStartCaliCreationWizardToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mDuplicateCaliContainerToolStripMenuItem
            //
            this.mDuplicateCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mDuplicateCaliContainerToolStripMenuItem, "mDuplicateCaliContainerToolStripMenuItem");
            this.mDuplicateCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mDuplicateCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_duplicate;
            this.mDuplicateCaliContainerToolStripMenuItem.Name = "mDuplicateCaliContainerToolStripMenuItem";
            this.mDuplicateCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateCaliContainerToolStripMenuItem.Tag = "CaliContainer.Duplicate";
            this.mDuplicateCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mRemoveCaliContainerToolStripMenuItem
            //
            this.mRemoveCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mRemoveCaliContainerToolStripMenuItem, "mRemoveCaliContainerToolStripMenuItem");
            this.mRemoveCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mRemoveCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_remove;
            this.mRemoveCaliContainerToolStripMenuItem.Name = "mRemoveCaliContainerToolStripMenuItem";
            this.mRemoveCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveCaliContainerToolStripMenuItem.Tag = "CaliContainer.Remove";
            this.mRemoveCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mEditCaliContainerToolStripMenuItem
            //
            this.mEditCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mEditCaliContainerToolStripMenuItem, "mEditCaliContainerToolStripMenuItem");
            this.mEditCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mEditCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditCaliContainerToolStripMenuItem.Name = "mEditCaliContainerToolStripMenuItem";
            this.mEditCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditCaliContainerToolStripMenuItem.Tag = "CaliContainer.Properties";
            this.mEditCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            //mPaperToolCaliContainerSeparator1
            //
            resources.ApplyResources(this.mPaperToolCaliContainerSeparator1, "mPaperToolCaliContainerSeparator1");
            this.mPaperToolCaliContainerSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkLightGrey);
            this.mPaperToolCaliContainerSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mPaperToolCaliContainerSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPaperToolCaliContainerSeparator1.Name = "mPaperToolCaliContainerSeparator1";
            //
            // mImportCaliContainerToolStripMenuItem
            //
            this.mImportCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mImportCaliContainerToolStripMenuItem, "mImportCaliContainerToolStripMenuItem");
            this.mImportCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mImportCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_import;
            this.mImportCaliContainerToolStripMenuItem.Name = "mImportCaliContainerToolStripMenuItem";
            this.mImportCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportCaliContainerToolStripMenuItem.Tag = "CaliContainer.Import";
            this.mImportCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mExportCaliContainerToolStripMenuItem
            //
            this.mExportCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mExportCaliContainerToolStripMenuItem, "mExportCaliContainerToolStripMenuItem");
            this.mExportCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mExportCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_export;
            this.mExportCaliContainerToolStripMenuItem.Name = "mExportCaliContainerToolStripMenuItem";
            this.mExportCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportCaliContainerToolStripMenuItem.Tag = "CaliContainer.Export";
            this.mExportCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mUploadCaliContainerToolStripMenuItem
            //
            this.mUploadCaliContainerToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mUploadCaliContainerToolStripMenuItem, "mUploadCaliContainerToolStripMenuItem");
            this.mUploadCaliContainerToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mUploadCaliContainerToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mUploadCaliContainerToolStripMenuItem.Name = "mUploadCaliContainerToolStripMenuItem";
            this.mUploadCaliContainerToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mUploadCaliContainerToolStripMenuItem.Tag = "CaliContainer.Upload";
            this.mUploadCaliContainerToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSystemStandardsToolStripMenuItem
            // 
            this.mSystemStandardsToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mSystemStandardsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddStandardToolStripMenuItem,
            this.mDuplicateStandardToolStripMenuItem,
            this.mRemoveStandardToolStripMenuItem,
            this.mStandardPropertiesToolStripMenuItem,
            this.mStandardsToolStripSeparator1,
            this.mStandardImportToolStripMenuItem,
            this.mStandardExportToolStripMenuItem,
            this.mStandardUploadToolStripMenuItem});
            resources.ApplyResources(this.mSystemStandardsToolStripMenuItem, "mSystemStandardsToolStripMenuItem");
            this.mSystemStandardsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemStandardsToolStripMenuItem.Name = "mSystemStandardsToolStripMenuItem";
            this.mSystemStandardsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemStandardsToolStripMenuItem.Tag = "Standard";
            this.mSystemStandardsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddStandardToolStripMenuItem
            // 
            this.mAddStandardToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mAddStandardToolStripMenuItem, "mAddStandardToolStripMenuItem");
            this.mAddStandardToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mAddStandardToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.tb_16x16_NewMX4ProofStandard;
            this.mAddStandardToolStripMenuItem.Name = "mAddStandardToolStripMenuItem";
            this.mAddStandardToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddStandardToolStripMenuItem.Tag = "Standard.Add";
            this.mAddStandardToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicateStandardToolStripMenuItem
            // 
            this.mDuplicateStandardToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mDuplicateStandardToolStripMenuItem, "mDuplicateStandardToolStripMenuItem");
            this.mDuplicateStandardToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mDuplicateStandardToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_duplicate;
            this.mDuplicateStandardToolStripMenuItem.Name = "mDuplicateStandardToolStripMenuItem";
            this.mDuplicateStandardToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateStandardToolStripMenuItem.Tag = "Standard.Duplicate";
            this.mDuplicateStandardToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveStandardToolStripMenuItem
            // 
            this.mRemoveStandardToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mRemoveStandardToolStripMenuItem, "mRemoveStandardToolStripMenuItem");
            this.mRemoveStandardToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mRemoveStandardToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_remove;
            this.mRemoveStandardToolStripMenuItem.Name = "mRemoveStandardToolStripMenuItem";
            this.mRemoveStandardToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveStandardToolStripMenuItem.Tag = "Standard.Remove";
            this.mRemoveStandardToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStandardPropertiesToolStripMenuItem
            // 
            this.mStandardPropertiesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStandardPropertiesToolStripMenuItem, "mStandardPropertiesToolStripMenuItem");
            this.mStandardPropertiesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStandardPropertiesToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mStandardPropertiesToolStripMenuItem.Name = "mStandardPropertiesToolStripMenuItem";
            this.mStandardPropertiesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStandardPropertiesToolStripMenuItem.Tag = "Standard.Properties";
            this.mStandardPropertiesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStandardsToolStripSeparator1
            // 
            resources.ApplyResources(this.mStandardsToolStripSeparator1, "mStandardsToolStripSeparator1");
            this.mStandardsToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkLightGrey);
            this.mStandardsToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mStandardsToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mStandardsToolStripSeparator1.Name = "mStandardsToolStripSeparator1";
            // 
            // mStandardImportToolStripMenuItem
            // 
            this.mStandardImportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStandardImportToolStripMenuItem, "mStandardImportToolStripMenuItem");
            this.mStandardImportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStandardImportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_import;
            this.mStandardImportToolStripMenuItem.Name = "mStandardImportToolStripMenuItem";
            this.mStandardImportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStandardImportToolStripMenuItem.Tag = "Standard.Import";
            this.mStandardImportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStandardExportToolStripMenuItem
            // 
            this.mStandardExportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStandardExportToolStripMenuItem, "mStandardExportToolStripMenuItem");
            this.mStandardExportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStandardExportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_export;
            this.mStandardExportToolStripMenuItem.Name = "mStandardExportToolStripMenuItem";
            this.mStandardExportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStandardExportToolStripMenuItem.Tag = "Standard.Export";
            this.mStandardExportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStandardUploadToolStripMenuItem
            // 
            this.mStandardUploadToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStandardUploadToolStripMenuItem, "mStandardUploadToolStripMenuItem");
            this.mStandardUploadToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStandardUploadToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mStandardUploadToolStripMenuItem.Name = "mStandardUploadToolStripMenuItem";
            this.mStandardUploadToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStandardUploadToolStripMenuItem.Tag = "Standard.Upload";
            this.mStandardUploadToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mSystemSpotColorToolStripMenuItem
            //
            this.mSystemSpotColorToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mSystemSpotColorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddSpotColorToolStripMenuItem,
            this.mDuplicateSpotColorToolStripMenuItem,
            this.mRemoveSpotColorToolStripMenuItem,
            this.mSpotColorPropertiesToolStripMenuItem,
            this.mOptimizeSpotColorToolStripMenuItem,
            this.mSpotColorToolStripSeparator1,
            this.mSpotColorImportToolStripMenuItem,
            this.mSpotColorExportToolStripMenuItem,
            this.mSpotColorUploadToolStripMenuItem});
            resources.ApplyResources(this.mSystemSpotColorToolStripMenuItem, "mSystemSpotColorToolStripMenuItem");
            this.mSystemSpotColorToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemSpotColorToolStripMenuItem.Name = "mSystemSpotColorToolStripMenuItem";
            this.mSystemSpotColorToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemSpotColorToolStripMenuItem.Tag = "SpotColor";
            this.mSystemSpotColorToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddSpotColorToolStripMenuItem
            // 
            this.mAddSpotColorToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mAddSpotColorToolStripMenuItem, "mAddSpotColorToolStripMenuItem");
            this.mAddSpotColorToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mAddSpotColorToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_add;
            this.mAddSpotColorToolStripMenuItem.Name = "mAddSpotColorToolStripMenuItem";
            this.mAddSpotColorToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddSpotColorToolStripMenuItem.Tag = "SpotColor.Add";
            this.mAddSpotColorToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicateSpotColorToolStripMenuItem
            // 
            this.mDuplicateSpotColorToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mDuplicateSpotColorToolStripMenuItem, "mDuplicateSpotColorToolStripMenuItem");
            this.mDuplicateSpotColorToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mDuplicateSpotColorToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_duplicate;
            this.mDuplicateSpotColorToolStripMenuItem.Name = "mDuplicateSpotColorToolStripMenuItem";
            this.mDuplicateSpotColorToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateSpotColorToolStripMenuItem.Tag = "SpotColor.Duplicate";
            this.mDuplicateSpotColorToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveSpotColorToolStripMenuItem
            // 
            this.mRemoveSpotColorToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mRemoveSpotColorToolStripMenuItem.Checked = true;
            this.mRemoveSpotColorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.mRemoveSpotColorToolStripMenuItem, "mRemoveSpotColorToolStripMenuItem");
            this.mRemoveSpotColorToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mRemoveSpotColorToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_remove;
            this.mRemoveSpotColorToolStripMenuItem.Name = "mRemoveSpotColorToolStripMenuItem";
            this.mRemoveSpotColorToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveSpotColorToolStripMenuItem.Tag = "SpotColor.Remove";
            this.mRemoveSpotColorToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSpotColorPropertiesToolStripMenuItem
            // 
            this.mSpotColorPropertiesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mSpotColorPropertiesToolStripMenuItem, "mSpotColorPropertiesToolStripMenuItem");
            this.mSpotColorPropertiesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSpotColorPropertiesToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mSpotColorPropertiesToolStripMenuItem.Name = "mSpotColorPropertiesToolStripMenuItem";
            this.mSpotColorPropertiesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSpotColorPropertiesToolStripMenuItem.Tag = "SpotColor.Properties";
            this.mSpotColorPropertiesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mOptimizeSpotColorToolStripMenuItem
            // 
            this.mOptimizeSpotColorToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mOptimizeSpotColorToolStripMenuItem, "mOptimizeSpotColorToolStripMenuItem");
            this.mOptimizeSpotColorToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mOptimizeSpotColorToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.spotcolor_optimize;
            this.mOptimizeSpotColorToolStripMenuItem.Name = "mOptimizeSpotColorToolStripMenuItem";
            this.mOptimizeSpotColorToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mOptimizeSpotColorToolStripMenuItem.Tag = "SpotColor.Optimize";
            this.mOptimizeSpotColorToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mSpotColorToolStripSeparator1
            //
            resources.ApplyResources(this.mSpotColorToolStripSeparator1, "mSpotColorToolStripSeparator1");
            this.mSpotColorToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkLightGrey);
            this.mSpotColorToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mSpotColorToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mSpotColorToolStripSeparator1.Name = "mSpotColorToolStripSeparator1";
            // 
            // mSpotColorImportToolStripMenuItem
            // 
            this.mSpotColorImportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mSpotColorImportToolStripMenuItem, "mSpotColorImportToolStripMenuItem");
            this.mSpotColorImportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSpotColorImportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_import;
            this.mSpotColorImportToolStripMenuItem.Name = "mSpotColorImportToolStripMenuItem";
            this.mSpotColorImportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSpotColorImportToolStripMenuItem.Tag = "SpotColor.Import";
            this.mSpotColorImportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSpotColorExportToolStripMenuItem
            // 
            this.mSpotColorExportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mSpotColorExportToolStripMenuItem, "mSpotColorExportToolStripMenuItem");
            this.mSpotColorExportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSpotColorExportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_export;
            this.mSpotColorExportToolStripMenuItem.Name = "mSpotColorExportToolStripMenuItem";
            this.mSpotColorExportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSpotColorExportToolStripMenuItem.Tag = "SpotColor.Export";
            this.mSpotColorExportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSpotColorUploadToolStripMenuItem
            // 
            this.mSpotColorUploadToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mSpotColorUploadToolStripMenuItem, "mSpotColorUploadToolStripMenuItem");
            this.mSpotColorUploadToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSpotColorUploadToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mSpotColorUploadToolStripMenuItem.Name = "mSpotColorUploadToolStripMenuItem";
            this.mSpotColorUploadToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSpotColorUploadToolStripMenuItem.Tag = "SpotColor.Upload";
            this.mSpotColorUploadToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSystemStripsToolStripMenuItem
            // 
            this.mSystemStripsToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mSystemStripsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddStripsToolStripMenuItem,
            this.mEditStripsToolStripMenuItem,
            this.mRemoveStripsToolStripMenuItem,
            this.mStripsToolStripSeparator1,
            this.mStripsImportToolStripMenuItem,
            this.mStripsExportToolStripMenuItem
            });
            resources.ApplyResources(this.mSystemStripsToolStripMenuItem, "mSystemStripsToolStripMenuItem");
            this.mSystemStripsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemStripsToolStripMenuItem.Name = "mSystemStripsToolStripMenuItem";
            this.mSystemStripsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemStripsToolStripMenuItem.Tag = "Strips";
            this.mSystemStripsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddStripsToolStripMenuItem
            // 
            this.mAddStripsToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mAddStripsToolStripMenuItem, "mAddStripsToolStripMenuItem");
            this.mAddStripsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mAddStripsToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_add;
            this.mAddStripsToolStripMenuItem.Name = "mAddStripsToolStripMenuItem";
            this.mAddStripsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddStripsToolStripMenuItem.Tag = "Strips.Add";
            this.mAddStripsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditStripsToolStripMenuItem
            // 
            this.mEditStripsToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mEditStripsToolStripMenuItem, "mEditStripsToolStripMenuItem");
            this.mEditStripsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mEditStripsToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.workflows_edit;
            this.mEditStripsToolStripMenuItem.Name = "mEditStripsToolStripMenuItem";
            this.mEditStripsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditStripsToolStripMenuItem.Tag = "Strips.EditControlStrip";
            this.mEditStripsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveStripsToolStripMenuItem
            // 
            this.mRemoveStripsToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mRemoveStripsToolStripMenuItem.Checked = true;
            this.mRemoveStripsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.mRemoveStripsToolStripMenuItem, "mRemoveStripsToolStripMenuItem");
            this.mRemoveStripsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mRemoveStripsToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_remove;
            this.mRemoveStripsToolStripMenuItem.Name = "mRemoveStripsToolStripMenuItem";
            this.mRemoveStripsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveStripsToolStripMenuItem.Tag = "Strips.Remove";
            this.mRemoveStripsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mStripsToolStripSeparator1
            //
            resources.ApplyResources(this.mStripsToolStripSeparator1, "mStripsToolStripSeparator1");
            this.mStripsToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkLightGrey);
            this.mStripsToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mStripsToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mStripsToolStripSeparator1.Name = "mStripsToolStripSeparator1";
            // 
            // mStripsImportToolStripMenuItem
            // 
            this.mStripsImportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStripsImportToolStripMenuItem, "mStripsImportToolStripMenuItem");
            this.mStripsImportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStripsImportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_import;
            this.mStripsImportToolStripMenuItem.Name = "mStripsImportToolStripMenuItem";
            this.mStripsImportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStripsImportToolStripMenuItem.Tag = "Strips.Import";
            this.mStripsImportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStripsExportToolStripMenuItem
            // 
            this.mStripsExportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mStripsExportToolStripMenuItem, "mStripsExportToolStripMenuItem");
            this.mStripsExportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mStripsExportToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.system_export;
            this.mStripsExportToolStripMenuItem.Name = "mStripsExportToolStripMenuItem";
            this.mStripsExportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mStripsExportToolStripMenuItem.Tag = "Strips.Export";
            this.mStripsExportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDatabaseToolStripSeparator1
            // 
            this.mDatabaseToolStripSeparator1.Name = "mDatabaseToolStripSeparator1";
            resources.ApplyResources(this.mDatabaseToolStripSeparator1, "mDatabaseToolStripSeparator1");
            //
            // mSystemUpdateToolStripMenuItem
            //
            this.mSystemUpdateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileUpdatesToolStripMenuItem,
            this.mOpenColorUpdatesToolStripMenuItem});
            resources.ApplyResources(this.mSystemUpdateToolStripMenuItem, "mSystemUpdateToolStripMenuItem");
            this.mSystemUpdateToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemUpdateToolStripMenuItem.Name = "mSystemUpdateToolStripMenuItem";
            this.mSystemUpdateToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            //
            // mFileUpdatesToolStripMenuItem
            //
            this.mFileUpdatesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mFileUpdatesToolStripMenuItem, "mFileUpdatesToolStripMenuItem");
            this.mFileUpdatesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mFileUpdatesToolStripMenuItem.Name = "mFileUpdatesToolStripMenuItem";
            this.mFileUpdatesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mFileUpdatesToolStripMenuItem.Tag = "Updates.File";
            this.mFileUpdatesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mOpenColorUpdatesToolStripMenuItem
            //
            this.mOpenColorUpdatesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mOpenColorUpdatesToolStripMenuItem, "mOpenColorUpdatesToolStripMenuItem");
            this.mOpenColorUpdatesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mOpenColorUpdatesToolStripMenuItem.Name = "mOpenColorUpdatesToolStripMenuItem";
            this.mOpenColorUpdatesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mOpenColorUpdatesToolStripMenuItem.Tag = "Updates.OpenColor";
            this.mOpenColorUpdatesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mRemoveUnusedToolStripMenuItem
            //
            this.mRemoveUnusedToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mRemoveUnusedToolStripMenuItem, "mRemoveUnusedToolStripMenuItem");
            this.mRemoveUnusedToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mRemoveUnusedToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_system_remove;
            this.mRemoveUnusedToolStripMenuItem.Name = "mRemoveUnusedToolStripMenuItem";
            this.mRemoveUnusedToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveUnusedToolStripMenuItem.Tag = "UpdateApp.RemoveUnusedItems";
            this.mRemoveUnusedToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mExchangeMediaToolStripMenuItem
            //
            this.mExchangeMediaToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mExchangeMediaToolStripMenuItem, "mExchangeMediaToolStripMenuItem");
            this.mExchangeMediaToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mExchangeMediaToolStripMenuItem.Name = "mExchangeMediaToolStripMenuItem";
            this.mExchangeMediaToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExchangeMediaToolStripMenuItem.Tag = "System.ExchangeMedia";
            this.mExchangeMediaToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            //
            // mSystemToolStripMenuItem
            //
            this.mSystemToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            this.mSystemToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSystemGeneralToolStripMenuItem,
            this.mSystemProofControlInlineToolStripMenuItem,
            this.mSystemColorConversionPoliciesToolStripMenuItem,
            this.mSystemRemoteProofingToolStripMenuItem,
            this.mSystemWebPortalToolStripMenuItem,
            this.mSystemHistoryCenterToolStripMenuItem,
            this.toolStripSeparator1,
            this.mSystemFolderToolStripMenuItem,
            this._DbCheckMenuItem,
            this.mSystemToolStripSeparator1,
            this.mSystemAdminModeToolStripMenuItem,
            this.mSystemAdminPasswordToolStripMenuItem,
            this.mNoPasswordMenuItem,
            this.mSystemToolStripSeparator2,
            this.mEnvironmentBackupToolStripMenuItem,
            this.mSystemLanguagesToolStripMenuItem,
            this.mSystemToolStripSeparator3,
            this.mSystemAddPrinterWizardToolStripMenuItem,
            this.mSystemToolStripSeparator3,
            this.exportLogFileToolStripMenuItem,
            this.resetLogFileToolStripMenuItem,
            this.mSystemToolStripSeparator5,
            this.mSystemUsedMeasDevsToolStripMenuItem,
            this.mEditChannelMappingRuleSets,
            this.mEditSmartHotfolderRuleSets,
            this.mEditLabelTemplates,
            this.mSystemToolStripSeparator6,
            this.mSystemEnableCalibrationRestore});
            resources.ApplyResources(this.mSystemToolStripMenuItem, "mSystemToolStripMenuItem");
            this.mSystemToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemToolStripMenuItem.Name = "mSystemToolStripMenuItem";
            this.mSystemToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            // 
            // mSystemGeneralToolStripMenuItem
            // 
            this.mSystemGeneralToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DarkMediumGrey);
            resources.ApplyResources(this.mSystemGeneralToolStripMenuItem, "mSystemGeneralToolStripMenuItem");
            this.mSystemGeneralToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemGeneralToolStripMenuItem.Name = "mSystemGeneralToolStripMenuItem";
            this.mSystemGeneralToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemGeneralToolStripMenuItem.Tag = "System.Diverse";
            this.mSystemGeneralToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSystemProofControlInlineToolStripMenuItem
            // 
            resources.ApplyResources(this.mSystemProofControlInlineToolStripMenuItem, "mSystemProofControlInlineToolStripMenuItem");
            this.mSystemProofControlInlineToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemProofControlInlineToolStripMenuItem.Name = "mSystemProofControlInlineToolStripMenuItem";
            this.mSystemProofControlInlineToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemProofControlInlineToolStripMenuItem.Click += new System.EventHandler(this.mSystemProofControlInlineToolStripMenuItemMenuItem_Click);
            // 
            // mSystemColorConversionPoliciesToolStripMenuItem
            // 
            resources.ApplyResources(this.mSystemColorConversionPoliciesToolStripMenuItem, "mSystemColorConversionPoliciesToolStripMenuItem");
            this.mSystemColorConversionPoliciesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemColorConversionPoliciesToolStripMenuItem.Name = "mSystemColorConversionPoliciesToolStripMenuItem";
            this.mSystemColorConversionPoliciesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemColorConversionPoliciesToolStripMenuItem.Click += new System.EventHandler(this.mSystemColorConversionPoliciesMenuItem_Click);
            // 
            // mSystemRemoteProofingToolStripMenuItem
            // 
            this.mSystemRemoteProofingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mManageRemoteSitesToolStripMenuItem,
            this.mFTPUploadsToolStripMenuItem});
            resources.ApplyResources(this.mSystemRemoteProofingToolStripMenuItem, "mSystemRemoteProofingToolStripMenuItem");
            this.mSystemRemoteProofingToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mSystemRemoteProofingToolStripMenuItem.Name = "mSystemRemoteProofingToolStripMenuItem";
            this.mSystemRemoteProofingToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            // 
            // mManageRemoteSitesToolStripMenuItem
            // 
            resources.ApplyResources(this.mManageRemoteSitesToolStripMenuItem, "mManageRemoteSitesToolStripMenuItem");
            this.mManageRemoteSitesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Black);
            this.mManageRemoteSitesToolStripMenuItem.Name = "mManageRemoteSitesToolStripMenuItem";
            this.mManageRemoteSitesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mManageRemoteSitesToolStripMenuItem.Tag = "System.RemoteSites";
            this.mManageRemoteSitesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mFTPUploadsToolStripMenuItem
            // 
            resources.ApplyResources(this.mFTPUploadsToolStripMenuItem, "mFTPUploadsToolStripMenuItem");
        }
    }
}
