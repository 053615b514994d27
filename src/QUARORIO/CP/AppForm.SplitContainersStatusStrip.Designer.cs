namespace QUARORIO.CP
{
    partial class AppForm
    {
        void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
            // 
            // mRemoveSpotColorContextMenuItem
            // 
            this.mRemoveSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mRemoveSpotColorContextMenuItem, "mRemoveSpotColorContextMenuItem");
            this.mRemoveSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemoveSpotColorContextMenuItem.Name = "mRemoveSpotColorContextMenuItem";
            this.mRemoveSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveSpotColorContextMenuItem.Tag = "SpotColor.Remove";
            this.mRemoveSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditSpotColorContextMenuItem
            // 
            this.mEditSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mEditSpotColorContextMenuItem, "mEditSpotColorContextMenuItem");
            this.mEditSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditSpotColorContextMenuItem.Name = "mEditSpotColorContextMenuItem";
            this.mEditSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditSpotColorContextMenuItem.Tag = "SpotColor.Properties";
            this.mEditSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mOptimizeSpotColorContextMenuItem
            // 
            this.mOptimizeSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mOptimizeSpotColorContextMenuItem, "mOptimizeSpotColorContextMenuItem");
            this.mOptimizeSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mOptimizeSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.spotcolor_optimize;
            this.mOptimizeSpotColorContextMenuItem.Name = "mOptimizeSpotColorContextMenuItem";
            this.mOptimizeSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mOptimizeSpotColorContextMenuItem.Tag = "SpotColor.Optimize";
            this.mOptimizeSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSpotColorContextMenuSeparator1
            // 
            this.mSpotColorContextMenuSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mSpotColorContextMenuSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mSpotColorContextMenuSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mSpotColorContextMenuSeparator1.Name = "mSpotColorContextMenuSeparator1";
            resources.ApplyResources(this.mSpotColorContextMenuSeparator1, "mSpotColorContextMenuSeparator1");
            // 
            // mExportSpotColorContextMenuItem
            // 
            this.mExportSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mExportSpotColorContextMenuItem, "mExportSpotColorContextMenuItem");
            this.mExportSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportSpotColorContextMenuItem.Name = "mExportSpotColorContextMenuItem";
            this.mExportSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportSpotColorContextMenuItem.Tag = "SpotColor.Export";
            this.mExportSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mUploadSpotColorContextMenuItem
            // 
            this.mUploadSpotColorContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mUploadSpotColorContextMenuItem, "mUploadSpotColorContextMenuItem");
            this.mUploadSpotColorContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mUploadSpotColorContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mUploadSpotColorContextMenuItem.Name = "mUploadSpotColorContextMenuItem";
            this.mUploadSpotColorContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mUploadSpotColorContextMenuItem.Tag = "SpotColor.Upload";
            this.mUploadSpotColorContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSpotColorMoreImportItem
            // 
            this.mSpotColorMoreImportItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            resources.ApplyResources(this.mSpotColorMoreImportItem, "mSpotColorMoreImportItem");
            this.mSpotColorMoreImportItem.ForeColor = System.Drawing.Color.Black;
            this.mSpotColorMoreImportItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mSpotColorMoreImportItem.Name = "mSpotColorMoreImportItem";
            this.mSpotColorMoreImportItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSpotColorMoreImportItem.Tag = "SpotColor.Import";
            this.mSpotColorMoreImportItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStripsContextMenuStrip
            // 
            this.mStripsContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mStripsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddStripsContextMenuItem,
            this.mEditStripsContextMenuItem,
            this.mRemoveStripsContextMenuItem,
            this.mStripsContextMenuSeparator1,
            this.mImportStripsContextMenuItem,
            this.mExportStripsContextMenuItem});
            this.mStripsContextMenuStrip.Name = "stripsContextMenuStrip";
            resources.ApplyResources(this.mStripsContextMenuStrip, "mStripsContextMenuStrip");
            this.mStripsContextMenuStrip.Tag = "Strips";
            this.mStripsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // mAddStripsContextMenuItem
            // 
            this.mAddStripsContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mAddStripsContextMenuItem, "mAddStripsContextMenuItem");
            this.mAddStripsContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mAddStripsContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_add;
            this.mAddStripsContextMenuItem.Name = "mAddStripsContextMenuItem";
            this.mAddStripsContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddStripsContextMenuItem.Tag = "Strips.Add";
            this.mAddStripsContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditStripsContextMenuItem
            // 
            this.mEditStripsContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mEditStripsContextMenuItem, "mEditStripsContextMenuItem");
            this.mEditStripsContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditStripsContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditStripsContextMenuItem.Name = "mEditStripsContextMenuItem";
            this.mEditStripsContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditStripsContextMenuItem.Tag = "Strips.EditControlStrip";
            this.mEditStripsContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveStripsContextMenuItem
            // 
            this.mRemoveStripsContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mRemoveStripsContextMenuItem, "mRemoveStripsContextMenuItem");
            this.mRemoveStripsContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveStripsContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemoveStripsContextMenuItem.Name = "mRemoveStripsContextMenuItem";
            this.mRemoveStripsContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveStripsContextMenuItem.Tag = "Strips.Remove";
            this.mRemoveStripsContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mStripsContextMenuSeparator1
            // 
            this.mStripsContextMenuSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mStripsContextMenuSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mStripsContextMenuSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mStripsContextMenuSeparator1.Name = "mStripsContextMenuSeparator1";
            resources.ApplyResources(this.mStripsContextMenuSeparator1, "mStripsContextMenuSeparator1");
            // 
            // mImportStripsContextMenuItem
            // 
            this.mImportStripsContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mImportStripsContextMenuItem, "mImportStripsContextMenuItem");
            this.mImportStripsContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mImportStripsContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mImportStripsContextMenuItem.Name = "mImportStripsContextMenuItem";
            this.mImportStripsContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportStripsContextMenuItem.Tag = "Strips.Import";
            this.mImportStripsContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mExportStripsContextMenuItem
            // 
            this.mExportStripsContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mExportStripsContextMenuItem, "mExportStripsContextMenuItem");
            this.mExportStripsContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportStripsContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportStripsContextMenuItem.Name = "mExportStripsContextMenuItem";
            this.mExportStripsContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportStripsContextMenuItem.Tag = "Strips.Export";
            this.mExportStripsContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mMainSplitContainer
            // 
            this.mMainSplitContainer.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.windowContentBackground);
            resources.ApplyResources(this.mMainSplitContainer, "mMainSplitContainer");
            this.mMainSplitContainer.Name = "mMainSplitContainer";
            // 
            // mMainSplitContainer.Panel1
            // 
            this.mMainSplitContainer.Panel1.Controls.Add(this.mFastAreaSplitContainer);
            // 
            // mMainSplitContainer.Panel2
            // 
            this.mMainSplitContainer.Panel2.Controls.Add(this._queuePanel);
            this.mMainSplitContainer.Layout += new System.Windows.Forms.LayoutEventHandler(this.mMainSplitContainer_Layout);
            // 
            // mFastAreaSplitContainer
            // 
            resources.ApplyResources(this.mFastAreaSplitContainer, "mFastAreaSplitContainer");
            this.mFastAreaSplitContainer.Name = "mFastAreaSplitContainer";
            // 
            // mFastAreaSplitContainer.Panel1
            // 
            this.mFastAreaSplitContainer.Panel1.Controls.Add(this._panelWorking);
            // 
            // mFastAreaSplitContainer.Panel2
            // 
            this.mFastAreaSplitContainer.Panel2.Controls.Add(this._details);
            // 
            // _details
            // 
            this._details.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this._details, "_details");
            this._details.Name = "_details";
            // 
            // mHotfolderContextMenuStrip
            // 
            this.mHotfolderContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mHotfolderContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddHotfolderContextMenuItem,
            this.mDuplicateHotfolderContextMenuItem,
            this.mRemoveHotfolderContextMenuItem,
            this.mEditHotfolderContextMenuItem,
            this.mHotfolderContextSeparator1,
            this.mHoldHotfolderContextMenuItem,
            this.mContinueHotfolderContextMenuItem,
            this.mImportHotfolderContextMenuItem,
            this.mExportHotfolderContextMenuItem,
            this.mMigrateHotfolderContextMenuItem,
            this.mHotfolderContextSeparator2,
            this.mRescanHotfolderContextMenuItem});
            this.mHotfolderContextMenuStrip.Name = "mHotFolderContextMenuStrip";
            resources.ApplyResources(this.mHotfolderContextMenuStrip, "mHotfolderContextMenuStrip");
            this.mHotfolderContextMenuStrip.Tag = "";
            this.mHotfolderContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // mAddHotfolderContextMenuItem
            // 
            this.mAddHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mAddHotfolderContextMenuItem, "mAddHotfolderContextMenuItem");
            this.mAddHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mAddHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_add;
            this.mAddHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mAddHotfolderContextMenuItem.Name = "mAddHotfolderContextMenuItem";
            this.mAddHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddHotfolderContextMenuItem.Tag = "Hotfolder.Add";
            this.mAddHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicateHotfolderContextMenuItem
            // 
            this.mDuplicateHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mDuplicateHotfolderContextMenuItem, "mDuplicateHotfolderContextMenuItem");
            this.mDuplicateHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mDuplicateHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_duplicate;
            this.mDuplicateHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mDuplicateHotfolderContextMenuItem.Name = "mDuplicateHotfolderContextMenuItem";
            this.mDuplicateHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateHotfolderContextMenuItem.Tag = "Hotfolder.Duplicate";
            this.mDuplicateHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveHotfolderContextMenuItem
            // 
            this.mRemoveHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mRemoveHotfolderContextMenuItem, "mRemoveHotfolderContextMenuItem");
            this.mRemoveHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRemoveHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_remove;
            this.mRemoveHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mRemoveHotfolderContextMenuItem.Name = "mRemoveHotfolderContextMenuItem";
            this.mRemoveHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveHotfolderContextMenuItem.Tag = "Hotfolder.Remove";
            this.mRemoveHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditHotfolderContextMenuItem
            // 
            this.mEditHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mEditHotfolderContextMenuItem, "mEditHotfolderContextMenuItem");
            this.mEditHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mEditHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mEditHotfolderContextMenuItem.Name = "mEditHotfolderContextMenuItem";
            this.mEditHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditHotfolderContextMenuItem.Tag = "Hotfolder.Edit";
            this.mEditHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHotfolderContextSeparator1
            // 
            resources.ApplyResources(this.mHotfolderContextSeparator1, "mHotfolderContextSeparator1");
            this.mHotfolderContextSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mHotfolderContextSeparator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mHotfolderContextSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mHotfolderContextSeparator1.Name = "mHotfolderContextSeparator1";
            // 
            // mHoldHotfolderContextMenuItem
            // 
            this.mHoldHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mHoldHotfolderContextMenuItem, "mHoldHotfolderContextMenuItem");
            this.mHoldHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mHoldHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.Hotfolder_hold;
            this.mHoldHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mHoldHotfolderContextMenuItem.Name = "mHoldHotfolderContextMenuItem";
            this.mHoldHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldHotfolderContextMenuItem.Tag = "Hotfolder.Hold";
            this.mHoldHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mContinueHotfolderContextMenuItem
            // 
            this.mContinueHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mContinueHotfolderContextMenuItem, "mContinueHotfolderContextMenuItem");
            this.mContinueHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mContinueHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfoldercontinue;
            this.mContinueHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mContinueHotfolderContextMenuItem.Name = "mContinueHotfolderContextMenuItem";
            this.mContinueHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mContinueHotfolderContextMenuItem.Tag = "Hotfolder.Continue";
            this.mContinueHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mImportHotfolderContextMenuItem
            // 
            this.mImportHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mImportHotfolderContextMenuItem, "mImportHotfolderContextMenuItem");
            this.mImportHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mImportHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mImportHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mImportHotfolderContextMenuItem.Name = "mImportHotfolderContextMenuItem";
            this.mImportHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportHotfolderContextMenuItem.Tag = "Hotfolder.Import";
            this.mImportHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mExportHotfolderContextMenuItem
            // 
            this.mExportHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mExportHotfolderContextMenuItem, "mExportHotfolderContextMenuItem");
            this.mExportHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mExportHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mExportHotfolderContextMenuItem.Name = "mExportHotfolderContextMenuItem";
            this.mExportHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportHotfolderContextMenuItem.Tag = "Hotfolder.Export";
            this.mExportHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mMigrateHotfolderContextMenuItem
            // 
            this.mMigrateHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mMigrateHotfolderContextMenuItem, "mMigrateHotfolderContextMenuItem");
            this.mMigrateHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mMigrateHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mMigrateHotfolderContextMenuItem.Name = "mMigrateHotfolderContextMenuItem";
            this.mMigrateHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mMigrateHotfolderContextMenuItem.Tag = "Hotfolder.Migrate";
            this.mMigrateHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHotfolderContextSeparator2
            // 
            resources.ApplyResources(this.mHotfolderContextSeparator2, "mHotfolderContextSeparator2");
            this.mHotfolderContextSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mHotfolderContextSeparator2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mHotfolderContextSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mHotfolderContextSeparator2.Name = "mHotfolderContextSeparator2";
            // 
            // mRescanHotfolderContextMenuItem
            // 
            this.mRescanHotfolderContextMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mRescanHotfolderContextMenuItem, "mRescanHotfolderContextMenuItem");
            this.mRescanHotfolderContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mRescanHotfolderContextMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0389_080430_Rescan;
            this.mRescanHotfolderContextMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mRescanHotfolderContextMenuItem.Name = "mRescanHotfolderContextMenuItem";
            this.mRescanHotfolderContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRescanHotfolderContextMenuItem.Tag = "Hotfolder.Rescan";
            this.mRescanHotfolderContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowPrinterContextMenuStrip
            // 
            this.mWorkflowPrinterContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mWorkflowPrinterContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mWorkflowPrinterHoldToolStripMenuItem,
            this.mWorkflowPrinterContinueToolStripMenuItem,
            this.mWorkflowPrinterToolStripSeparator,
            this.mWorkflowConfigurePrinterToolStripMenuItem,
            this.mWorkflowPrinterChangeMediaToolStripMenuItem,
            this.mWorkflowCalibratePrinterToolStripMenuItem});
            this.mWorkflowPrinterContextMenuStrip.Name = "workflowMenuStrip";
            resources.ApplyResources(this.mWorkflowPrinterContextMenuStrip, "mWorkflowPrinterContextMenuStrip");
            this.mWorkflowPrinterContextMenuStrip.Tag = "Printer";
            // 
            // mWorkflowPrinterHoldToolStripMenuItem
            // 
            this.mWorkflowPrinterHoldToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowPrinterHoldToolStripMenuItem, "mWorkflowPrinterHoldToolStripMenuItem");
            this.mWorkflowPrinterHoldToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowPrinterHoldToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_hold;
            this.mWorkflowPrinterHoldToolStripMenuItem.Name = "mWorkflowPrinterHoldToolStripMenuItem";
            this.mWorkflowPrinterHoldToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowPrinterHoldToolStripMenuItem.Tag = "Printer.Hold";
            this.mWorkflowPrinterHoldToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowPrinterContinueToolStripMenuItem
            // 
            this.mWorkflowPrinterContinueToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowPrinterContinueToolStripMenuItem, "mWorkflowPrinterContinueToolStripMenuItem");
            this.mWorkflowPrinterContinueToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowPrinterContinueToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_continue;
            this.mWorkflowPrinterContinueToolStripMenuItem.Name = "mWorkflowPrinterContinueToolStripMenuItem";
            this.mWorkflowPrinterContinueToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowPrinterContinueToolStripMenuItem.Tag = "Printer.Continue";
            this.mWorkflowPrinterContinueToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowPrinterToolStripSeparator
            // 
            resources.ApplyResources(this.mWorkflowPrinterToolStripSeparator, "mWorkflowPrinterToolStripSeparator");
            this.mWorkflowPrinterToolStripSeparator.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mWorkflowPrinterToolStripSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mWorkflowPrinterToolStripSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowPrinterToolStripSeparator.Name = "mWorkflowPrinterToolStripSeparator";
            // 
            // mWorkflowConfigurePrinterToolStripMenuItem
            // 
            this.mWorkflowConfigurePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowConfigurePrinterToolStripMenuItem, "mWorkflowConfigurePrinterToolStripMenuItem");
            this.mWorkflowConfigurePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowConfigurePrinterToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.ConfigPrinter;
            this.mWorkflowConfigurePrinterToolStripMenuItem.Name = "mWorkflowConfigurePrinterToolStripMenuItem";
            this.mWorkflowConfigurePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowConfigurePrinterToolStripMenuItem.Tag = "Printer.Configure";
            this.mWorkflowConfigurePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowPrinterChangeMediaToolStripMenuItem
            // 
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowPrinterChangeMediaToolStripMenuItem, "mWorkflowPrinterChangeMediaToolStripMenuItem");
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.ChangeMedia;
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.Name = "mWorkflowPrinterChangeMediaToolStripMenuItem";
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.Tag = "Printer.ChangePaper";
            this.mWorkflowPrinterChangeMediaToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowCalibratePrinterToolStripMenuItem
            // 
            this.mWorkflowCalibratePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowCalibratePrinterToolStripMenuItem, "mWorkflowCalibratePrinterToolStripMenuItem");
            this.mWorkflowCalibratePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowCalibratePrinterToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.StartCali;
            this.mWorkflowCalibratePrinterToolStripMenuItem.Name = "mWorkflowCalibratePrinterToolStripMenuItem";
            this.mWorkflowCalibratePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowCalibratePrinterToolStripMenuItem.Tag = "Printer.Calibrate";
            this.mWorkflowCalibratePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowOverviewContextMenuStrip
            // 
            this.mWorkflowOverviewContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mWorkflowOverviewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem,
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem,
            this.mWorkflowOverviewToolStripSeparator,
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem,
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem});
            this.mWorkflowOverviewContextMenuStrip.Name = "workflowMenuStrip";
            resources.ApplyResources(this.mWorkflowOverviewContextMenuStrip, "mWorkflowOverviewContextMenuStrip");
            this.mWorkflowOverviewContextMenuStrip.Tag = "Printer";
            // 
            // mWorkflowOverviewAddHotFolderToolStripMenuItem
            // 
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowOverviewAddHotFolderToolStripMenuItem, "mWorkflowOverviewAddHotFolderToolStripMenuItem");
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_add;
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.Name = "mWorkflowOverviewAddHotFolderToolStripMenuItem";
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.Tag = "Hotfolder.Add";
            this.mWorkflowOverviewAddHotFolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowOverviewImportHotFolderToolStripMenuItem
            // 
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowOverviewImportHotFolderToolStripMenuItem, "mWorkflowOverviewImportHotFolderToolStripMenuItem");
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.Name = "mWorkflowOverviewImportHotFolderToolStripMenuItem";
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.Tag = "Hotfolder.Import";
            this.mWorkflowOverviewImportHotFolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowOverviewToolStripSeparator
            // 
            resources.ApplyResources(this.mWorkflowOverviewToolStripSeparator, "mWorkflowOverviewToolStripSeparator");
            this.mWorkflowOverviewToolStripSeparator.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            this.mWorkflowOverviewToolStripSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.mWorkflowOverviewToolStripSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowOverviewToolStripSeparator.Name = "mWorkflowOverviewToolStripSeparator";
            // 
            // mWorkflowOverviewAddWorkflowToolStripMenuItem
            // 
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowOverviewAddWorkflowToolStripMenuItem, "mWorkflowOverviewAddWorkflowToolStripMenuItem");
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.workflow_add;
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.Name = "mWorkflowOverviewAddWorkflowToolStripMenuItem";
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.Tag = "Workflow.Add";
            this.mWorkflowOverviewAddWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowOverviewImportWorkflowToolStripMenuItem
            // 
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelected);
            resources.ApplyResources(this.mWorkflowOverviewImportWorkflowToolStripMenuItem, "mWorkflowOverviewImportWorkflowToolStripMenuItem");
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowText);
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.workflow_import;
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.Name = "mWorkflowOverviewImportWorkflowToolStripMenuItem";
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.Tag = "Workflow.Import";
            this.mWorkflowOverviewImportWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mQueueContextMenuStrip
            // 
            this.mQueueContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.mQueueContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mQueuePrintJobContextMenuItem,
            this.mQueueHoldJobContextMenuItem,
            this.mQueueCancelJobContextMenuItem,
            this.mQueueDeleteJobContextMenuItem,
            this.mQueueExportJobContextMenuItem,
            this.mQueueSendToRemoteSiteJobContextMenuItem,
            this.mQueueJobPropertiesContextMenuItem,
            this.quarorioToolStripSeparator1,
            this.mQueuePrintFirstJobContexeMenuItem,
            this.mQueueSentToPrinterJobContextMenuItem});
            this.mQueueContextMenuStrip.Name = "mQueueContextMenu";
            resources.ApplyResources(this.mQueueContextMenuStrip, "mQueueContextMenuStrip");
            this.mQueueContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // mQueueSendToRemoteSiteJobContextMenuItem
            // 
            resources.ApplyResources(this.mQueueSendToRemoteSiteJobContextMenuItem, "mQueueSendToRemoteSiteJobContextMenuItem");
            this.mQueueSendToRemoteSiteJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueSendToRemoteSiteJobContextMenuItem.Name = "mQueueSendToRemoteSiteJobContextMenuItem";
            this.mQueueSendToRemoteSiteJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueSendToRemoteSiteJobContextMenuItem.Tag = "JobQueue.SendTo";
            this.mQueueSendToRemoteSiteJobContextMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // quarorioToolStripSeparator1
            // 
            this.quarorioToolStripSeparator1.Name = "quarorioToolStripSeparator1";
            resources.ApplyResources(this.quarorioToolStripSeparator1, "quarorioToolStripSeparator1");
            // 
            // mQueuePrintFirstJobContexeMenuItem
            // 
            resources.ApplyResources(this.mQueuePrintFirstJobContexeMenuItem, "mQueuePrintFirstJobContexeMenuItem");
            this.mQueuePrintFirstJobContexeMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueuePrintFirstJobContexeMenuItem.Name = "mQueuePrintFirstJobContexeMenuItem";
            this.mQueuePrintFirstJobContexeMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueuePrintFirstJobContexeMenuItem.Tag = "JobQueue.PrintFirst";
            this.mQueuePrintFirstJobContexeMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mQueueSentToPrinterJobContextMenuItem
            // 
            resources.ApplyResources(this.mQueueSentToPrinterJobContextMenuItem, "mQueueSentToPrinterJobContextMenuItem");
            this.mQueueSentToPrinterJobContextMenuItem.ForeColor = System.Drawing.Color.Black;
            this.mQueueSentToPrinterJobContextMenuItem.Name = "mQueueSentToPrinterJobContextMenuItem";
            this.mQueueSentToPrinterJobContextMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mQueueSentToPrinterJobContextMenuItem.Tag = "JobQueue.SentTo";
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLblLicenseInfo,
            this.printerStatusStripLabel,
            this.statusLblRCWState,
            this.statusLblPatchUpdates,
            this.statusLblProfileSync,
            this.statusLblAWS,
            this.statusLblInstallingData});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip.Name = "statusStrip";
            // 
            // statusLblLicenseInfo
            // 
            this.statusLblLicenseInfo.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.statusLblLicenseInfo, "statusLblLicenseInfo");
            this.statusLblLicenseInfo.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.statusLblLicenseInfo.Name = "statusLblLicenseInfo";
            this.statusLblLicenseInfo.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // printerStatusStripLabel
            // 
            this.printerStatusStripLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.printerStatusStripLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.printerStatusStripLabel, "printerStatusStripLabel");
            this.printerStatusStripLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.printerStatusStripLabel.Name = "printerStatusStripLabel";
            // 
            // statusLblRCWState
            // 
            this.statusLblRCWState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLblRCWState.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.statusLblRCWState, "statusLblRCWState");
            this.statusLblRCWState.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.statusLblRCWState.Name = "statusLblRCWState";
            // 
            // statusLblPatchUpdates
            // 
            this.statusLblPatchUpdates.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLblPatchUpdates.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.statusLblPatchUpdates, "statusLblPatchUpdates");
            this.statusLblPatchUpdates.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.statusLblPatchUpdates.Name = "statusLblPatchUpdates";
            this.statusLblPatchUpdates.Visible = false;
            this.statusLblPatchUpdates.Click += new System.EventHandler(this.mInstallPatchUpdates_Click);
            this.statusLblPatchUpdates.IsLink = true;
            // 
            // statusLblProfileSync
            // 
            this.statusLblProfileSync.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLblProfileSync.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.statusLblProfileSync, "statusLblProfileSync");
            this.statusLblProfileSync.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.statusLblProfileSync.Name = "statusLblProfileSync";
            this.statusLblProfileSync.Visible = false;
            this.statusLblProfileSync.Click += new System.EventHandler(this.mProfileSync_Click);
            this.statusLblProfileSync.IsLink = true;
            this.statusLblProfileSync.Image = global::QUARORIO.CP.Properties.Resources.Infostatus_waiting_for_user_small;
            this.statusLblProfileSync.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLblProfileSync.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            // 
            // statusLblAWS
            // 
            this.statusLblAWS.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.statusLblAWS.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            resources.ApplyResources(this.statusLblAWS, "statusLblAWS");
            this.statusLblAWS.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.statusLblAWS.Name = "statusLblAWS";
            // 
            // statusLblInstallingData
            // 
            this.statusLblInstallingData.Image = global::QUARORIO.CP.Properties.Resources.spiffygif_18x18;
            resources.ApplyResources(this.statusLblInstallingData, "statusLblInstallingData");
            this.statusLblInstallingData.Name = "statusLblInstallingData";
            // 
            // mPrinterTypeMoreStrip
            // 
            this.mPrinterTypeMoreStrip.BackColor = System.Drawing.Color.Transparent;
            this.mPrinterTypeMoreStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mPrinterTypeMoreAddItem});
            this.mPrinterTypeMoreStrip.Name = "papersContextMenuStrip";
            resources.ApplyResources(this.mPrinterTypeMoreStrip, "mPrinterTypeMoreStrip");
            this.mPrinterTypeMoreStrip.Tag = "PrinterTypes";
            this.mPrinterTypeMoreStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // mPrinterTypeMoreAddItem
            // 
            resources.ApplyResources(this.mPrinterTypeMoreAddItem, "mPrinterTypeMoreAddItem");
            this.mPrinterTypeMoreAddItem.ForeColor = System.Drawing.Color.Black;
            this.mPrinterTypeMoreAddItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_printer_add;
            this.mPrinterTypeMoreAddItem.Name = "mPrinterTypeMoreAddItem";
            this.mPrinterTypeMoreAddItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterTypeMoreAddItem.Tag = "PrinterTypes.Add";
            this.mPrinterTypeMoreAddItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersMoreStrip
            // 
            this.mPapersMoreStrip.BackColor = System.Drawing.Color.Transparent;
            this.mPapersMoreStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mPapersMoreAddQuarorioItem,
            this.mPapersMoreAddItem,
            this.mPapersMoreSync,
            this.mPapersMoreImportEmx,
            this.mPapersMoreSeparator1,
            this.mPapersMoreImportItem});
            this.mPapersMoreStrip.Name = "papersContextMenuStrip";
            resources.ApplyResources(this.mPapersMoreStrip, "mPapersMoreStrip");
            this.mPapersMoreStrip.Tag = "Papers";
            this.mPapersMoreStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_UpdateUI);
            // 
            // mPapersMoreAddQuarorioItem
            // 
            this.mPapersMoreAddQuarorioItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            resources.ApplyResources(this.mPapersMoreAddQuarorioItem, "mPapersMoreAddQuarorioItem");
            this.mPapersMoreAddQuarorioItem.ForeColor = System.Drawing.Color.Black;
            this.mPapersMoreAddQuarorioItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_add;
            this.mPapersMoreAddQuarorioItem.Name = "mPapersMoreAddQuarorioItem";
            this.mPapersMoreAddQuarorioItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersMoreAddQuarorioItem.Tag = "Papers.AddQUARORIO";
            this.mPapersMoreAddQuarorioItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersMoreAddItem
            // 
            this.mPapersMoreAddItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            resources.ApplyResources(this.mPapersMoreAddItem, "mPapersMoreAddItem");
            this.mPapersMoreAddItem.ForeColor = System.Drawing.Color.Black;
            this.mPapersMoreAddItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_add;
            this.mPapersMoreAddItem.Name = "mPapersMoreAddItem";
            this.mPapersMoreAddItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersMoreAddItem.Tag = "Papers.Add";
            this.mPapersMoreAddItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersMoreSync
            // 
            this.mPapersMoreSync.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            resources.ApplyResources(this.mPapersMoreSync, "mPapersMoreSync");
            this.mPapersMoreSync.ForeColor = System.Drawing.Color.Black;
            this.mPapersMoreSync.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_add;
            this.mPapersMoreSync.Name = "mPapersMoreSync";
            this.mPapersMoreSync.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersMoreSync.Tag = "Papers.Sync";
            this.mPapersMoreSync.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersMoreImportEmx
            // 
            this.mPapersMoreImportEmx.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.worflowItemSelectedDark);
            resources.ApplyResources(this.mPapersMoreImportEmx, "mPapersMoreImportEmx");
            this.mPapersMoreImportEmx.ForeColor = System.Drawing.Color.Black;
            this.mPapersMoreImportEmx.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_add;
            this.mPapersMoreImportEmx.Name = "mPapersMoreImportEmx";
            this.mPapersMoreImportEmx.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersMoreImportEmx.Tag = "Papers.ImportEmx";
        }
    }
}
