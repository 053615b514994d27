using System.Windows.Forms;
using System.IO;

using QUARORIO.CP;
using QUARORIO.CP.Properties;
using QUARORIO.CP.StatusBars;
using QUARORIO.CP.Workflow;
using QUARORIO.CP.HelpConstants;
using QUARORIO.CP.Dialogs;
using QUARORIO.Shared;
using QUARORIO.CPTypes.Performance;
using QUARORIO.CPTypes.MediaCategory;
using QUARORIO.CP.ImportExport;
using QUARORIO.CP.AddPrinterWizard;
using Measure = QUARORIO.CP.Dialogs.Measurement;
using QUARORIO.CP.MediaRecipes;
using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Forms;
using QUARORIO.CP.ResolutionRecipes;
using QUARORIO.CP.MediaSize;
using QUARORIO.CP.SealingTests;
using QUARORIO.CP.SealingWizard;
using QUARORIO.CP.Spectro;
using QUARORIO.CPTypes;
using QUARORIO.CP.AddPrinterWizManager;
using QUARORIO.CP.CalibrationWizard;
using QUARORIO.CP.ClickTest;
using QUARORIO.CP.Contracts;
using QUARORIO.CP.PluginHost;
using QUARORIO.Controls;
using QUARORIO.Controls.ToolStripControls;
using QUARORIO.Controls.ImageEditor;
using QUARORIO.Dialogs;
using QUARORIO.ImageStuff;
using QUARORIO.CPTypes.Localisation;
using QUARORIO.CPTypes.Printers;
using QUARORIO.Shared.Tools;
using QUARORIO.CP.Dialogs.ToolTips;
using QUARORIO.CP.Localization;
using QUARORIO.CPTools;
using QUARORIO.CPTypes.Reporting;
using File = System.IO.File;
#if !PROOFBIOLIVE
using QUARORIO.CP.CaliBasicWizard;
#endif
namespace QUARORIO.CP
{
	/// <summary>
	/// Main Form
	/// </summary>
	public partial class AppForm : QuarorioPersistentForm
	{
		private void HideInteractiveMenuItems()
		{
			if (_system.ProductInfo.IsLicenseAvailable(ProductInfo.Licenses.Interactive))
			{
				return;
			}

			mFileOpenToolStripMenuItem.Visible = false;
			mImagePropertiesToolStripMenuItem.Visible = false;
			mImageToolStripSeparator1.Visible = false;
			mSaveAsJobToolStripMenuItem.Visible = false;
			_ImageDuplicateToolStripMenuItem.Visible = false;
			mSystemStandardsToolStripMenuItem.Visible = false;
			mSystemCaliContainerToolStripMenuItem.Visible = false;
			mSystemPapersToolStripMenuItem.Visible = false;
			mSystemSpotColorToolStripMenuItem.Visible = false;
			mSystemStripsToolStripMenuItem.Visible = false;
			mSystemToolStripSeparator1.Visible = false;
			mSystemAdminModeToolStripMenuItem.Visible = false;
			mSystemAdminPasswordToolStripMenuItem.Visible = false;
			mNoPasswordMenuItem.Visible = false;
			mToolsToolStripMenuItem.Visible = false;
			mProfileEditorToolStripMenuItem.Visible = false;
			reportsToolStripMenuItem.Visible = false;
			mSpotColorEditorToolStripMenuItem.Visible = false;
			mNewDotProofStripToolStripMenuItem.Visible = false;
		}

		private void HideWorkflowMenuItems()
		{
			if (_system.ProductInfo.IsLicenseAvailable(ProductInfo.Licenses.Workflow))
			{
				return;
			}

			mHotfolderToolStripMenuItem.Visible = false;
			mAddHotfolderToolStripMenuItem.Visible = false;
			mDuplicateHotfolderToolStripMenuItem.Visible = false;
			mRemoveHotfolderToolStripMenuItem.Visible = false;
			mEditHotfolderToolStripMenuItem.Visible = false;
			mHotfolderToolStripSeparator1.Visible = false;
			mHoldHotfolderToolStripMenuItem.Visible = false;
			mContinueHotfolderToolStripMenuItem.Visible = false;
			mHotfolderToolStripSeparator2.Visible = false;
			mImportHotfolderToolStripMenuItem.Visible = false;
			mExportHotfolderToolStripMenuItem.Visible = false;
			mWorkflowToolStripMenuItem.Visible = false;
			mAddWorkflowToolStripMenuItem.Visible = false;
			mDuplicateWorkflowToolStripMenuItem.Visible = false;
			mRemoveWorkflowToolStripMenuItem.Visible = false;
			mWorkflowPropertiesToolStripMenuItem.Visible = false;
			mWorkflowToolStripSeparator1.Visible = false;
			mHoldWorkflowToolStripMenuItem.Visible = false;
			mContinueWorkflowToolStripMenuItem.Visible = false;
			mWorkflowToolStripSeparator2.Visible = false;
			mMoveUpWorkflowToolStripMenuItem.Visible = false;
			mMoveDownWorkflowToolStripMenuItem.Visible = false;
			mWorkflowToolStripSeparator3.Visible = false;
			mActivateWorkflowToolStripMenuItem.Visible = false;
			mDeactivateWorkflowToolStripMenuItem.Visible = false;
			mWorkflowToolStripSeparator4.Visible = false;
			mImportWorkflowToolStripMenuItem.Visible = false;
			mExportWorkflowToolStripMenuItem.Visible = false;
			mWorkflowToolStripSeparator5.Visible = false;
			mAddPatternToolStripMenuItem.Visible = false;
		}
	}
}
