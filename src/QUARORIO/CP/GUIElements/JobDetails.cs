using System;
using System.Drawing;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.Attributes;
using System.Windows.Forms;

using Selection = QUARORIO.Selection;
using QUARORIO.CPTypes.System;
using CPColor = QUARORIO.CPTypes.ProductInfo.ProductColors;
using QUARORIO.Controls;
using Localized = QUARORIO.Localized;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Job detail panel. The tab control and the preview access field come from BaseJobDetails;
    /// this class adds the information tab.
    /// </summary>
    public class JobDetails : BaseJobDetails
    {
        #region Fields
        private QuarorioTabPage mInformationTabPage;
        private JobDetailsInfo mInformationTabPageContents;
        private ICPSystem mCPSystem;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Construction
        public JobDetails(Selection.ISelectionPool iSelectionPool, ICPSystem cpSystem, QUARORIO.Caching.Interfaces.IMainCache cache)
            : base(cpSystem, iSelectionPool, cache)
        {
            try
            {
                //initialize all GUI elements
                InitializeComponent();

                // Must be set before SetupInformationPage, which builds the information page with
                // it.
                mCPSystem = cpSystem;
                SetupInformationPage(cache);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "JobDetails", e.Message));
                // throw; rethrows with the original stack after tracing.
                throw;
            }

        }
        #endregion

        #region GUI initialization
        /// <summary>
        /// setup information tab page by creating all necessary controls
        /// </summary>
        private void SetupInformationPage(QUARORIO.Caching.Interfaces.IMainCache cache)
        {
            try
            {
                // create the tab page
                mInformationTabPageContents = new JobDetailsInfo(mCPSystem, cache);
                // The information page is the shared preview target. This cast throws if the page
                // does not implement ISharedPreviewAccess.
                mSharedPreviewAccess = (ISharedPreviewAccess)mInformationTabPageContents;

                mInformationTabPage = new QuarorioTabPage(Localized.Resources.Properties.Resources.GUIElements_JobDetails_TabPageInformation_Title, mInformationTabPageContents);
                mJobDetailsTabControl.AddNewTab(mInformationTabPage);

                //install eventhandler to handle mouse enter event on all created jobs overview elemnents
                for (int i = 0; i < mInformationTabPageContents.Controls.Count; i++)
                {
                    // Only direct children of the information page get the handler.
                    mInformationTabPageContents.Controls[i].MouseEnter += new EventHandler(FastAreaMouseEnter);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetupInformationPage", e.Message));
                throw;
            }
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// if mouse is entered on this control - check if it contains focus, if yes - set focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            //ignore, if sender is not a control
            if (!(sender is UserControl))
            {
                // Only UserControl senders are handled, and the sender itself gets focus rather
                // than the page.
                return;
            }

            //check if the parent form contains the focus
            if (mInformationTabPageContents.ParentForm.ContainsFocus)
            {
                (sender as UserControl).Focus();
            }
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            mJobDetailsTabControl.Size = new Size(177, 422);
            BorderStyle = BorderStyle.None;
            Name = "JobDetails";
            Size = new Size(209, 443);
            ResumeLayout(false);
        }
        #endregion
    }
}
