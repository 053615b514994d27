using System.Windows.Forms;
using System.IO;

using QUARORIO.CP;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Workflow;
using QUARORIO.CP.Dialogs;
using QUARORIO.Shared;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.Shared.Tools;
using QUARORIO.CPTools;
using File = System.IO.File;
#if !PROOFBIOLIVE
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
			if (_system.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.LCS_MODULE_INTERACTIVE))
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
			if (_system.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.LCS_MODULE_WORKFLOW))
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
