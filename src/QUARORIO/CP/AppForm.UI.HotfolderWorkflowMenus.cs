/*
 * Styles the hotfolder, workflow, database, printer and paper menu items, tags them, and hooks
 * clicks to Menu_Click and some drop-downs to Menu_UpdateUI.
 */
namespace QUARORIO.CP
{
    public partial class AppForm : QUARORIO.Dialogs.QuarorioPersistentForm
    {
		#region Methods
		private void InitializeComponentPart2()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIO.CP.AppForm));
            // 
            // mDuplicateHotfolderToolStripMenuItem
            // 
            this.mDuplicateHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfolder_duplicate;
            this.mDuplicateHotfolderToolStripMenuItem.Name = "mDuplicateHotfolderToolStripMenuItem";
            this.mDuplicateHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateHotfolderToolStripMenuItem.Tag = "Hotfolder.Duplicate";
            this.mDuplicateHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mRemoveHotfolderToolStripMenuItem, "mRemoveHotfolderToolStripMenuItem");
            this.mRemoveHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mRemoveHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfolder_remove;
            this.mRemoveHotfolderToolStripMenuItem.Name = "mRemoveHotfolderToolStripMenuItem";
            this.mRemoveHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveHotfolderToolStripMenuItem.Tag = "Hotfolder.Remove";
            this.mRemoveHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mEditHotfolderToolStripMenuItem, "mEditHotfolderToolStripMenuItem");
            this.mEditHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mEditHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this.mEditHotfolderToolStripMenuItem.Name = "mEditHotfolderToolStripMenuItem";
            this.mEditHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditHotfolderToolStripMenuItem.Tag = "Hotfolder.Edit";
            this.mEditHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHotfolderToolStripSeparator1
            // 
            resources.ApplyResources(this.mHotfolderToolStripSeparator1, "mHotfolderToolStripSeparator1");
            this.mHotfolderToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mHotfolderToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mHotfolderToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mHotfolderToolStripSeparator1.Name = "mHotfolderToolStripSeparator1";
            // 
            // mHoldHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mHoldHotfolderToolStripMenuItem, "mHoldHotfolderToolStripMenuItem");
            this.mHoldHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mHoldHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.Hotfolder_hold;
            this.mHoldHotfolderToolStripMenuItem.Name = "mHoldHotfolderToolStripMenuItem";
            this.mHoldHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldHotfolderToolStripMenuItem.Tag = "Hotfolder.Hold";
            this.mHoldHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mContinueHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mContinueHotfolderToolStripMenuItem, "mContinueHotfolderToolStripMenuItem");
            this.mContinueHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mContinueHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfoldercontinue;
            this.mContinueHotfolderToolStripMenuItem.Name = "mContinueHotfolderToolStripMenuItem";
            this.mContinueHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mContinueHotfolderToolStripMenuItem.Tag = "Hotfolder.Continue";
            this.mContinueHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mHotfolderToolStripSeparator2
            // 
            resources.ApplyResources(this.mHotfolderToolStripSeparator2, "mHotfolderToolStripSeparator2");
            this.mHotfolderToolStripSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mHotfolderToolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mHotfolderToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mHotfolderToolStripSeparator2.Name = "mHotfolderToolStripSeparator2";
            // 
            // mImportHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mImportHotfolderToolStripMenuItem, "mImportHotfolderToolStripMenuItem");
            this.mImportHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mImportHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfolder_import;
            this.mImportHotfolderToolStripMenuItem.Name = "mImportHotfolderToolStripMenuItem";
            this.mImportHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportHotfolderToolStripMenuItem.Tag = "Hotfolder.Import";
            this.mImportHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mExportHotfolderToolStripMenuItem
            // 
            resources.ApplyResources(this.mExportHotfolderToolStripMenuItem, "mExportHotfolderToolStripMenuItem");
            this.mExportHotfolderToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mExportHotfolderToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.hotfolder_export;
            this.mExportHotfolderToolStripMenuItem.Name = "mExportHotfolderToolStripMenuItem";
            this.mExportHotfolderToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportHotfolderToolStripMenuItem.Tag = "Hotfolder.Export";
            this.mExportHotfolderToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripMenuItem
            // 
            this.mWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            this.mWorkflowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddWorkflowToolStripMenuItem,
            this.mDuplicateWorkflowToolStripMenuItem,
            this.mRemoveWorkflowToolStripMenuItem,
            this.mWorkflowPropertiesToolStripMenuItem,
            this.mWorkflowToolStripSeparator1,
            this.mHoldWorkflowToolStripMenuItem,
            this.mContinueWorkflowToolStripMenuItem,
            this.mWorkflowToolStripSeparator2,
            this.mMoveUpWorkflowToolStripMenuItem,
            this.mMoveDownWorkflowToolStripMenuItem,
            this.mWorkflowToolStripSeparator3,
            this.mActivateWorkflowToolStripMenuItem,
            this.mDeactivateWorkflowToolStripMenuItem,
            this.mWorkflowToolStripSeparator4,
            this.mImportWorkflowToolStripMenuItem,
            this.mExportWorkflowToolStripMenuItem,
            this.mWorkflowToolStripSeparator5,
            this.mAddPatternToolStripMenuItem,
            this.mImportPatternToolStripMenuItem,
            this.mILS30ToILS20,
            this.mILS20ToILS30});
            resources.ApplyResources(this.mWorkflowToolStripMenuItem, "mWorkflowToolStripMenuItem");
            this.mWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mWorkflowToolStripMenuItem.Name = "mWorkflowToolStripMenuItem";
            this.mWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddWorkflowToolStripMenuItem
            // 
            this.mAddWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mAddWorkflowToolStripMenuItem, "mAddWorkflowToolStripMenuItem");
            this.mAddWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mAddWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_add;
            this.mAddWorkflowToolStripMenuItem.Name = "mAddWorkflowToolStripMenuItem";
            this.mAddWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddWorkflowToolStripMenuItem.Tag = "Workflow.Add";
            this.mAddWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicateWorkflowToolStripMenuItem
            // 
            this.mDuplicateWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mDuplicateWorkflowToolStripMenuItem, "mDuplicateWorkflowToolStripMenuItem");
            this.mDuplicateWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mDuplicateWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_duplicate;
            this.mDuplicateWorkflowToolStripMenuItem.Name = "mDuplicateWorkflowToolStripMenuItem";
            this.mDuplicateWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicateWorkflowToolStripMenuItem.Tag = "Workflow.Duplicate";
            this.mDuplicateWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemoveWorkflowToolStripMenuItem
            // 
            this.mRemoveWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mRemoveWorkflowToolStripMenuItem, "mRemoveWorkflowToolStripMenuItem");
            this.mRemoveWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mRemoveWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflows_remove;
            this.mRemoveWorkflowToolStripMenuItem.Name = "mRemoveWorkflowToolStripMenuItem";
            this.mRemoveWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemoveWorkflowToolStripMenuItem.Tag = "Workflow.Remove";
            this.mRemoveWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowPropertiesToolStripMenuItem
            // 
            this.mWorkflowPropertiesToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mWorkflowPropertiesToolStripMenuItem, "mWorkflowPropertiesToolStripMenuItem");
            this.mWorkflowPropertiesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mWorkflowPropertiesToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflows_edit;
            this.mWorkflowPropertiesToolStripMenuItem.Name = "mWorkflowPropertiesToolStripMenuItem";
            this.mWorkflowPropertiesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mWorkflowPropertiesToolStripMenuItem.Tag = "Workflow.Edit";
            this.mWorkflowPropertiesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripSeparator1
            // 
            resources.ApplyResources(this.mWorkflowToolStripSeparator1, "mWorkflowToolStripSeparator1");
            this.mWorkflowToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mWorkflowToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mWorkflowToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowToolStripSeparator1.Name = "mWorkflowToolStripSeparator1";
            this.mWorkflowToolStripSeparator1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // mHoldWorkflowToolStripMenuItem
            // 
            this.mHoldWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mHoldWorkflowToolStripMenuItem, "mHoldWorkflowToolStripMenuItem");
            this.mHoldWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mHoldWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.Workflow_hold;
            this.mHoldWorkflowToolStripMenuItem.Name = "mHoldWorkflowToolStripMenuItem";
            this.mHoldWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldWorkflowToolStripMenuItem.Tag = "Workflow.Hold";
            this.mHoldWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mContinueWorkflowToolStripMenuItem
            // 
            this.mContinueWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mContinueWorkflowToolStripMenuItem, "mContinueWorkflowToolStripMenuItem");
            this.mContinueWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mContinueWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_continue;
            this.mContinueWorkflowToolStripMenuItem.Name = "mContinueWorkflowToolStripMenuItem";
            this.mContinueWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mContinueWorkflowToolStripMenuItem.Tag = "Workflow.Continue";
            this.mContinueWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripSeparator2
            // 
            resources.ApplyResources(this.mWorkflowToolStripSeparator2, "mWorkflowToolStripSeparator2");
            this.mWorkflowToolStripSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mWorkflowToolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mWorkflowToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowToolStripSeparator2.Name = "mWorkflowToolStripSeparator2";
            // 
            // mMoveUpWorkflowToolStripMenuItem
            // 
            this.mMoveUpWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mMoveUpWorkflowToolStripMenuItem, "mMoveUpWorkflowToolStripMenuItem");
            this.mMoveUpWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mMoveUpWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_move_up;
            this.mMoveUpWorkflowToolStripMenuItem.Name = "mMoveUpWorkflowToolStripMenuItem";
            this.mMoveUpWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mMoveUpWorkflowToolStripMenuItem.Tag = "Workflow.MoveUp";
            this.mMoveUpWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mMoveDownWorkflowToolStripMenuItem
            // 
            this.mMoveDownWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mMoveDownWorkflowToolStripMenuItem, "mMoveDownWorkflowToolStripMenuItem");
            this.mMoveDownWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mMoveDownWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_move_down;
            this.mMoveDownWorkflowToolStripMenuItem.Name = "mMoveDownWorkflowToolStripMenuItem";
            this.mMoveDownWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mMoveDownWorkflowToolStripMenuItem.Tag = "Workflow.MoveDown";
            this.mMoveDownWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripSeparator3
            // 
            resources.ApplyResources(this.mWorkflowToolStripSeparator3, "mWorkflowToolStripSeparator3");
            this.mWorkflowToolStripSeparator3.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mWorkflowToolStripSeparator3.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mWorkflowToolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowToolStripSeparator3.Name = "mWorkflowToolStripSeparator3";
            // 
            // mActivateWorkflowToolStripMenuItem
            // 
            resources.ApplyResources(this.mActivateWorkflowToolStripMenuItem, "mActivateWorkflowToolStripMenuItem");
            this.mActivateWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mActivateWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_activate;
            this.mActivateWorkflowToolStripMenuItem.Name = "mActivateWorkflowToolStripMenuItem";
            this.mActivateWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mActivateWorkflowToolStripMenuItem.Tag = "Workflow.Activate";
            this.mActivateWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDeactivateWorkflowToolStripMenuItem
            // 
            resources.ApplyResources(this.mDeactivateWorkflowToolStripMenuItem, "mDeactivateWorkflowToolStripMenuItem");
            this.mDeactivateWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mDeactivateWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_deactivate;
            this.mDeactivateWorkflowToolStripMenuItem.Name = "mDeactivateWorkflowToolStripMenuItem";
            this.mDeactivateWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDeactivateWorkflowToolStripMenuItem.Tag = "Workflow.Deactivate";
            this.mDeactivateWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripSeparator4
            // 
            resources.ApplyResources(this.mWorkflowToolStripSeparator4, "mWorkflowToolStripSeparator4");
            this.mWorkflowToolStripSeparator4.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mWorkflowToolStripSeparator4.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mWorkflowToolStripSeparator4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mWorkflowToolStripSeparator4.Name = "mWorkflowToolStripSeparator4";
            // 
            // mImportWorkflowToolStripMenuItem
            // 
            this.mImportWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mImportWorkflowToolStripMenuItem, "mImportWorkflowToolStripMenuItem");
            this.mImportWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mImportWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_import;
            this.mImportWorkflowToolStripMenuItem.Name = "mImportWorkflowToolStripMenuItem";
            this.mImportWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportWorkflowToolStripMenuItem.Tag = "Workflow.Import";
            this.mImportWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mExportWorkflowToolStripMenuItem
            // 
            this.mExportWorkflowToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mExportWorkflowToolStripMenuItem, "mExportWorkflowToolStripMenuItem");
            this.mExportWorkflowToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mExportWorkflowToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.workflow_export;
            this.mExportWorkflowToolStripMenuItem.Name = "mExportWorkflowToolStripMenuItem";
            this.mExportWorkflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mExportWorkflowToolStripMenuItem.Tag = "Workflow.Export";
            this.mExportWorkflowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mWorkflowToolStripSeparator5
            // 
            this.mWorkflowToolStripSeparator5.Name = "mWorkflowToolStripSeparator5";
            resources.ApplyResources(this.mWorkflowToolStripSeparator5, "mWorkflowToolStripSeparator5");
            // 
            // mAddPatternToolStripMenuItem
            // 
            resources.ApplyResources(this.mAddPatternToolStripMenuItem, "mAddPatternToolStripMenuItem");
            this.mAddPatternToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mAddPatternToolStripMenuItem.Name = "mAddPatternToolStripMenuItem";
            this.mAddPatternToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddPatternToolStripMenuItem.Tag = "Workflow.AddPattern";
            this.mAddPatternToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mImportPatternToolStripMenuItem
            // 
            resources.ApplyResources(this.mImportPatternToolStripMenuItem, "mImportPatternToolStripMenuItem");
            this.mImportPatternToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mImportPatternToolStripMenuItem.Name = "mImportPatternToolStripMenuItem";
            this.mImportPatternToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mImportPatternToolStripMenuItem.Tag = "Workflow.ImportPattern";
            this.mImportPatternToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mILS30ToILS20
            // 
            resources.ApplyResources(this.mILS30ToILS20, "mILS30ToILS20");
            this.mILS30ToILS20.ForeColor = System.Drawing.Color.Black;
            this.mILS30ToILS20.Name = "mILS30ToILS20";
            this.mILS30ToILS20.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mILS30ToILS20.Tag = "Workflow.ILS30ToILS20";
            this.mILS30ToILS20.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mILS20ToILS30
            // 
            resources.ApplyResources(this.mILS20ToILS30, "mILS20ToILS30");
            this.mILS20ToILS30.ForeColor = System.Drawing.Color.Black;
            this.mILS20ToILS30.Name = "mILS20ToILS30";
            this.mILS20ToILS30.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mILS20ToILS30.Tag = "Workflow.ILS20ToILS30";
            this.mILS20ToILS30.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDatabaseToolStripMenuItem
            // 
            this.mDatabaseToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            this.mDatabaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mPrintersToolStripMenuItem,
            this.mSystemPapersToolStripMenuItem,
            this.mSystemCaliContainerToolStripMenuItem,
            this.mSystemStandardsToolStripMenuItem,
            this.mSystemSpotColorToolStripMenuItem,
            this.mSystemStripsToolStripMenuItem,
            this.mDatabaseToolStripSeparator1,
            this.mSystemUpdateToolStripMenuItem,
            this.mRemoveUnusedToolStripMenuItem,
            this.mExchangeMediaToolStripMenuItem});
            resources.ApplyResources(this.mDatabaseToolStripMenuItem, "mDatabaseToolStripMenuItem");
            this.mDatabaseToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mDatabaseToolStripMenuItem.Name = "mDatabaseToolStripMenuItem";
            this.mDatabaseToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            // 
            // mPrintersToolStripMenuItem
            // 
            this.mPrintersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            this.mPrintersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddPrinterToolStripMenuItem,
            this.mDuplicatePrinterToolStripMenuItem,
            this.mRemovePrinterToolStripMenuItem,
            this.mPrintersToolStripSeparator1,
            this.mHoldPrinterToolStripMenuItem,
            this.mContinuePrinterToolStripMenuItem,
            this.mPrintersToolStripSeparator2,
            this.mConfigurePrinterToolStripMenuItem,
            this.mPrinterChangePaperToolStripMenuItem,
            this.mCalibratePrinterToolStripMenuItem,
            this.mPrintersToolStripSeparator3,
            this.mPrinterAddCalibrationToolStripMenuItem,
            this.mPrinterRemoveCalibrationToolStripMenuItem});
            resources.ApplyResources(this.mPrintersToolStripMenuItem, "mPrintersToolStripMenuItem");
            this.mPrintersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPrintersToolStripMenuItem.Name = "mPrintersToolStripMenuItem";
            this.mPrintersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrintersToolStripMenuItem.Tag = "Printer";
            this.mPrintersToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddPrinterToolStripMenuItem
            // 
            this.mAddPrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mAddPrinterToolStripMenuItem, "mAddPrinterToolStripMenuItem");
            this.mAddPrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mAddPrinterToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_output_printer_add;
            this.mAddPrinterToolStripMenuItem.Name = "mAddPrinterToolStripMenuItem";
            this.mAddPrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddPrinterToolStripMenuItem.Tag = "Printer.MenuAdd";
            this.mAddPrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicatePrinterToolStripMenuItem
            // 
            this.mDuplicatePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mDuplicatePrinterToolStripMenuItem, "mDuplicatePrinterToolStripMenuItem");
            this.mDuplicatePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mDuplicatePrinterToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_output_printer_duplicate;
            this.mDuplicatePrinterToolStripMenuItem.Name = "mDuplicatePrinterToolStripMenuItem";
            this.mDuplicatePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicatePrinterToolStripMenuItem.Tag = "Printer.Duplicate";
            this.mDuplicatePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemovePrinterToolStripMenuItem
            // 
            this.mRemovePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mRemovePrinterToolStripMenuItem, "mRemovePrinterToolStripMenuItem");
            this.mRemovePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mRemovePrinterToolStripMenuItem.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_remove;
            this.mRemovePrinterToolStripMenuItem.Name = "mRemovePrinterToolStripMenuItem";
            this.mRemovePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemovePrinterToolStripMenuItem.Tag = "Printer.Remove";
            this.mRemovePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPrintersToolStripSeparator1
            // 
            resources.ApplyResources(this.mPrintersToolStripSeparator1, "mPrintersToolStripSeparator1");
            this.mPrintersToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mPrintersToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPrintersToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPrintersToolStripSeparator1.Name = "mPrintersToolStripSeparator1";
            // 
            // mHoldPrinterToolStripMenuItem
            // 
            this.mHoldPrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mHoldPrinterToolStripMenuItem, "mHoldPrinterToolStripMenuItem");
            this.mHoldPrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mHoldPrinterToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_hold;
            this.mHoldPrinterToolStripMenuItem.Name = "mHoldPrinterToolStripMenuItem";
            this.mHoldPrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mHoldPrinterToolStripMenuItem.Tag = "Printer.Hold";
            this.mHoldPrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mContinuePrinterToolStripMenuItem
            // 
            this.mContinuePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mContinuePrinterToolStripMenuItem, "mContinuePrinterToolStripMenuItem");
            this.mContinuePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mContinuePrinterToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_continue;
            this.mContinuePrinterToolStripMenuItem.Name = "mContinuePrinterToolStripMenuItem";
            this.mContinuePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mContinuePrinterToolStripMenuItem.Tag = "Printer.Continue";
            this.mContinuePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPrintersToolStripSeparator2
            // 
            resources.ApplyResources(this.mPrintersToolStripSeparator2, "mPrintersToolStripSeparator2");
            this.mPrintersToolStripSeparator2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mPrintersToolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPrintersToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPrintersToolStripSeparator2.Name = "mPrintersToolStripSeparator2";
            // 
            // mConfigurePrinterToolStripMenuItem
            // 
            this.mConfigurePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mConfigurePrinterToolStripMenuItem, "mConfigurePrinterToolStripMenuItem");
            this.mConfigurePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mConfigurePrinterToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.ConfigPrinter;
            this.mConfigurePrinterToolStripMenuItem.Name = "mConfigurePrinterToolStripMenuItem";
            this.mConfigurePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mConfigurePrinterToolStripMenuItem.Tag = "Printer.Configure";
            this.mConfigurePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPrinterChangePaperToolStripMenuItem
            // 
            this.mPrinterChangePaperToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPrinterChangePaperToolStripMenuItem, "mPrinterChangePaperToolStripMenuItem");
            this.mPrinterChangePaperToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPrinterChangePaperToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.ChangeMedia;
            this.mPrinterChangePaperToolStripMenuItem.Name = "mPrinterChangePaperToolStripMenuItem";
            this.mPrinterChangePaperToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterChangePaperToolStripMenuItem.Tag = "Printer.ChangePaper";
            this.mPrinterChangePaperToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mCalibratePrinterToolStripMenuItem
            // 
            this.mCalibratePrinterToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mCalibratePrinterToolStripMenuItem, "mCalibratePrinterToolStripMenuItem");
            this.mCalibratePrinterToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mCalibratePrinterToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.StartCali;
            this.mCalibratePrinterToolStripMenuItem.Name = "mCalibratePrinterToolStripMenuItem";
            this.mCalibratePrinterToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mCalibratePrinterToolStripMenuItem.Tag = "Printer.Calibrate";
            this.mCalibratePrinterToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPrintersToolStripSeparator3
            // 
            resources.ApplyResources(this.mPrintersToolStripSeparator3, "mPrintersToolStripSeparator3");
            this.mPrintersToolStripSeparator3.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mPrintersToolStripSeparator3.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPrintersToolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPrintersToolStripSeparator3.Name = "mPrintersToolStripSeparator3";
            // 
            // mPrinterAddCalibrationToolStripMenuItem
            // 
            this.mPrinterAddCalibrationToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPrinterAddCalibrationToolStripMenuItem, "mPrinterAddCalibrationToolStripMenuItem");
            this.mPrinterAddCalibrationToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPrinterAddCalibrationToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_output_cali_add;
            this.mPrinterAddCalibrationToolStripMenuItem.Name = "mPrinterAddCalibrationToolStripMenuItem";
            this.mPrinterAddCalibrationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterAddCalibrationToolStripMenuItem.Tag = "Printer.AddCali";
            this.mPrinterAddCalibrationToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPrinterRemoveCalibrationToolStripMenuItem
            // 
            this.mPrinterRemoveCalibrationToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPrinterRemoveCalibrationToolStripMenuItem, "mPrinterRemoveCalibrationToolStripMenuItem");
            this.mPrinterRemoveCalibrationToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPrinterRemoveCalibrationToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_output_cali_remove;
            this.mPrinterRemoveCalibrationToolStripMenuItem.Name = "mPrinterRemoveCalibrationToolStripMenuItem";
            this.mPrinterRemoveCalibrationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPrinterRemoveCalibrationToolStripMenuItem.Tag = "Printer.RemoveCali";
            this.mPrinterRemoveCalibrationToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mSystemPapersToolStripMenuItem
            // 
            this.mSystemPapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            this.mSystemPapersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddPapersToolStripMenuItem,
            this.mDuplicatePapersToolStripMenuItem,
            this.mRemovePapersToolStripMenuItem,
            this.mEditPapersToolStripMenuItem,
            this.mPapersToolStripSeparator1,
            this.mPapersImportToolStripMenuItem,
            this.mPapersExportToolStripMenuItem,
            this.mPapersUploadToolStripMenuItem,
            this.mPapersToolStripSeparator2,
            this.mAdvancedPapersToolStripMenuItem,
            this.mPaperSizesToolStripMenuItem});
            resources.ApplyResources(this.mSystemPapersToolStripMenuItem, "mSystemPapersToolStripMenuItem");
            this.mSystemPapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mSystemPapersToolStripMenuItem.Name = "mSystemPapersToolStripMenuItem";
            this.mSystemPapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mSystemPapersToolStripMenuItem.Tag = "Papers";
            this.mSystemPapersToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_UpdateUI);
            // 
            // mAddPapersToolStripMenuItem
            // 
            this.mAddPapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mAddPapersToolStripMenuItem, "mAddPapersToolStripMenuItem");
            this.mAddPapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mAddPapersToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_add;
            this.mAddPapersToolStripMenuItem.Name = "mAddPapersToolStripMenuItem";
            this.mAddPapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mAddPapersToolStripMenuItem.Tag = "Papers.Add";
            this.mAddPapersToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mDuplicatePapersToolStripMenuItem
            // 
            this.mDuplicatePapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mDuplicatePapersToolStripMenuItem, "mDuplicatePapersToolStripMenuItem");
            this.mDuplicatePapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mDuplicatePapersToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_duplicate;
            this.mDuplicatePapersToolStripMenuItem.Name = "mDuplicatePapersToolStripMenuItem";
            this.mDuplicatePapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mDuplicatePapersToolStripMenuItem.Tag = "Papers.Duplicate";
            this.mDuplicatePapersToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mRemovePapersToolStripMenuItem
            // 
            this.mRemovePapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mRemovePapersToolStripMenuItem, "mRemovePapersToolStripMenuItem");
            this.mRemovePapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mRemovePapersToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.system_remove;
            this.mRemovePapersToolStripMenuItem.Name = "mRemovePapersToolStripMenuItem";
            this.mRemovePapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mRemovePapersToolStripMenuItem.Tag = "Papers.Remove";
            this.mRemovePapersToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mEditPapersToolStripMenuItem
            // 
            this.mEditPapersToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mEditPapersToolStripMenuItem, "mEditPapersToolStripMenuItem");
            this.mEditPapersToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mEditPapersToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources._0320_070612_sys_papers_media_edit;
            this.mEditPapersToolStripMenuItem.Name = "mEditPapersToolStripMenuItem";
            this.mEditPapersToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mEditPapersToolStripMenuItem.Tag = "Papers.Properties";
            this.mEditPapersToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersToolStripSeparator1
            // 
            resources.ApplyResources(this.mPapersToolStripSeparator1, "mPapersToolStripSeparator1");
            this.mPapersToolStripSeparator1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderBackground);
            this.mPapersToolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.mPapersToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mPapersToolStripSeparator1.Name = "mPapersToolStripSeparator1";
            // 
            // mPapersImportToolStripMenuItem
            // 
            this.mPapersImportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPapersImportToolStripMenuItem, "mPapersImportToolStripMenuItem");
            this.mPapersImportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPapersImportToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.system_import;
            this.mPapersImportToolStripMenuItem.Name = "mPapersImportToolStripMenuItem";
            this.mPapersImportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersImportToolStripMenuItem.Tag = "Papers.Import";
            this.mPapersImportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersExportToolStripMenuItem
            // 
            this.mPapersExportToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPapersExportToolStripMenuItem, "mPapersExportToolStripMenuItem");
            this.mPapersExportToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPapersExportToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.system_export;
            this.mPapersExportToolStripMenuItem.Name = "mPapersExportToolStripMenuItem";
            this.mPapersExportToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersExportToolStripMenuItem.Tag = "Papers.Export";
            this.mPapersExportToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersUploadToolStripMenuItem
            // 
            this.mPapersUploadToolStripMenuItem.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuBackground);
            resources.ApplyResources(this.mPapersUploadToolStripMenuItem, "mPapersUploadToolStripMenuItem");
            this.mPapersUploadToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MenuText);
            this.mPapersUploadToolStripMenuItem.Image = QUARORIO.CP.Properties.Resources.Upload_to_Connect;
            this.mPapersUploadToolStripMenuItem.Name = "mPapersUploadToolStripMenuItem";
            this.mPapersUploadToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.mPapersUploadToolStripMenuItem.Tag = "Papers.Upload";
            this.mPapersUploadToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // mPapersToolStripSeparator2
            // 
            resources.ApplyResources(this.mPapersToolStripSeparator2, "mPapersToolStripSeparator2");
		}
		#endregion
    }
}
