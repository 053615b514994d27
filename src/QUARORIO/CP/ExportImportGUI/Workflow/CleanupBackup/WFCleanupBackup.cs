/*
 * Shows a workflow's cleanup and backup settings during import, either alone or side by side with
 * the stored workflow. When a stored workflow exists and differences were reported, each workflow
 * is wrapped in its own view control inside a two-panel layout, and every setting of the imported
 * one that differs from the stored one is highlighted. Otherwise only the imported workflow is
 * shown.
 */
namespace QUARORIO.CP.ExportImportGUI.Workflow.CleanupBackup
{
	public class WFCleanupBackup : System.Windows.Forms.UserControl
	{
		private WFCleanupBackupViewControl _existingCleanupBackup = null;
		/// <summary>
		/// Always created by Init, whereas the existing-workflow view above stays null unless the
		/// side-by-side path runs.
		/// </summary>
		private WFCleanupBackupViewControl _importedCleanupBackup = null;

		#region Fields

		private QUARORIO.Types.IWorkflow _workflowFromDb;
		private QUARORIO.Types.IWorkflow _workflowFromImport;
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public WFCleanupBackup(QUARORIO.Types.IWorkflow workflowFromDb, QUARORIO.Types.IWorkflow workflow, bool hasDifferences)
		{
			// Both workflows are stored before Init runs because Init and VisualizeDifferences
			// read these fields.
			_workflowFromImport = workflow;
			_workflowFromDb = workflowFromDb;
			InitializeComponent();
			Init(hasDifferences);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the workflow view
        /// </summary>
        private void Init(bool hasDifferences)
		{
			// Both conditions are required: differences reported without a stored workflow still
			// fall through to the single imported view.
			if (_workflowFromDb != null && hasDifferences)
			{
				General.TableLayoutControl tableLayoutCtrl = new General.TableLayoutControl { Dock = System.Windows.Forms.DockStyle.Fill };

				_existingCleanupBackup = new WFCleanupBackupViewControl(_workflowFromDb) { Dock = System.Windows.Forms.DockStyle.Fill };
				_importedCleanupBackup = new WFCleanupBackupViewControl(_workflowFromImport) { Dock = System.Windows.Forms.DockStyle.Fill };
                
				// Must run after the imported view is created, since every highlight call goes to
				// it; highlighting happens before the views are added to the layout.
				VisualizeDifferences();

				tableLayoutCtrl.LeftPanel.Controls.Add(_existingCleanupBackup);
				tableLayoutCtrl.RightPanel.Controls.Add(_importedCleanupBackup);
                this.Controls.Add(tableLayoutCtrl);
			}
			else
			{
				_importedCleanupBackup = new WFCleanupBackupViewControl(_workflowFromImport) { Dock = System.Windows.Forms.DockStyle.Fill };
				this.Controls.Add(_importedCleanupBackup);
			}
		}

		/// <summary>
		/// Colors the controls that contain modifications
		/// </summary>
		private void VisualizeDifferences()
		{
			// Only the imported view is highlighted; the existing view is left unmarked as the
			// reference.
			if (_workflowFromDb.CleanupSettings.DeleteFile != _workflowFromImport.CleanupSettings.DeleteFile)
			{
				_importedCleanupBackup.HighlightCleanupCheckbox(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.DeleteFileTime != _workflowFromImport.CleanupSettings.DeleteFileTime)
			{
				_importedCleanupBackup.HighlightCleanupTime(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.DoBackup != _workflowFromImport.CleanupSettings.DoBackup)
			{
				_importedCleanupBackup.HighlightBackupCheckbox(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			// Trailing backslashes are trimmed so that, for example, "C:\Backup\" and "C:\Backup"
			// compare equal and are not highlighted.
			if (_workflowFromDb.CleanupSettings.DestinationFolder.TrimEnd('\\') != _workflowFromImport.CleanupSettings.DestinationFolder.TrimEnd('\\'))
			{
				_importedCleanupBackup.HighlightBackupPath(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.BackupPrefix != _workflowFromImport.CleanupSettings.BackupPrefix)
			{
				_importedCleanupBackup.HighlightPrefix(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.BackupSuffix != _workflowFromImport.CleanupSettings.BackupSuffix)
			{
				_importedCleanupBackup.HighlightSuffix(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.Overwrite != _workflowFromImport.CleanupSettings.Overwrite)
			{
				_importedCleanupBackup.HighlightOverwriteExistingFiles(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.DeleteFromBackupFolder != _workflowFromImport.CleanupSettings.DeleteFromBackupFolder)
			{
				_importedCleanupBackup.HighlightDeleteBackupCheckbox(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}

			if (_workflowFromDb.CleanupSettings.BackupDeleteFileTime != _workflowFromImport.CleanupSettings.BackupDeleteFileTime)
			{
				_importedCleanupBackup.HighlightBackupDeleteTime(General.QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
			}
		}

        #endregion

        #region Component Designer generated code

        protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose, and base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

		/// <summary>
		/// Layout is suspended while the white background, Verdana font and fixed size are set,
		/// then resumed without forcing a layout pass.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // WFCleanupBackup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "WFCleanupBackup";
            this.Size = new System.Drawing.Size(587, 447);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
