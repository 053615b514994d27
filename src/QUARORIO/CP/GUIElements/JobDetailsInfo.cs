/*
 * Shows the details of a selected job or image. Setting SelectedItem asks a job requestor for the
 * job or image data, and for images also asks a preview requestor for a preview. Results come back
 * through the OnJobChange and OnImageChange callbacks, which are handed to the requestor at
 * construction. Either callback may run off the UI thread, so it re-posts itself with BeginInvoke
 * before calling UpdateJob or UpdateImage. A preview bitmap can also be pushed in from outside
 * through SetPreviewBMP, and Setup hides the printed date and time rows once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.GUIElements.Helper;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.ExportImport;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Selection;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using System.IO;
using QUARORIO.CPTypes.System;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.GUIElements
{
    #region JobDetailsInfo Class

    /// <summary>
    /// Reuses the controls and requestor fields of JobDetailsBaseInfo and only adjusts their
    /// layout. ISharedPreviewAccess lets another control push its rendered preview into this pane.
    /// </summary>
    public class JobDetailsInfo : JobDetailsBaseInfo, IJobDetailsPage, ISharedPreviewAccess 
    {
        private System.ComponentModel.IContainer components;

        // Constructor
        public JobDetailsInfo(QUARORIO.CPTypes.System.ICPSystem cpSystem, QUARORIO.Caching.Interfaces.IMainCache cache)
            : base(cpSystem, cache)
        {
            try
            {
                // InitializeComponent must run before Setup, which reads the layout panel's row
                // styles.
                InitializeComponent();
                // Requestors are created only at run time, so hosting the control in the designer
                // does not touch the cache.
                if (!DesignMode)
                {
                    // The job requestor reports job data to OnJobChange and image data to
                    // OnImageChange.
                    mJobRequestor = new JobRequestor(OnJobChange, OnImageChange, cache);
                    Setup();
                    // Set after Setup so that preview requests from this pane leave out history
                    // items.
                    mPreviewRequestor.HistoryItems = false;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "JobDetailsInfo", e.Message));
                throw;
            }
        }

        #region ISharedPreviewAccess interface method

        /// <summary>
        /// JobDetailsLayout calls this with its own clone of each high-res rendering, and the image
        /// is passed straight to the small preview control.
        /// </summary>
        public void SetPreviewBMP(Image src)
        {
            mSmallPreview.PreviewImage = src;
        }

        /// <summary>
        /// Always returns null, because previews only flow into this control.
        /// </summary>
        public Image GetPreviewBMP()
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Should be called from the owner of this control because it calls update functions
        /// </summary>
        public SelectionItem SelectedItem
        {
            get { return mSelectedItem; }
            set
            {
                try
                {
                    mSelectedItem = value;

                    // JobListSelection.s_None means there is nothing to show, so the pane is
                    // cleared instead of requesting data.
                    _selection = JobListSelection.Create(value, false);

                    if (_selection != JobListSelection.s_None)
                    {
                        if (_selection.IsJob)
                        {
                            mJobRequestor.JobRequest(_selection.Id);
                        }
                        else
                        {
                            // For images, the preview and the image data are both requested by the
                            // same id, with the preview first.
                            mPreviewRequestor.CreateImagePreview(_selection.Id);
                            mJobRequestor.ImageRequest(_selection.Id);
                        }
                    }
                    else
                    {
                        EmptyFastArea();
                    }

                }
                catch (Exception e)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "SelectedItemSet", e.Message));
                    throw;
                }
            }
        }


        private void Setup()
        {
            try
            {
                mJobPrintedDateLabel.Visible = false;
                mJobPrintedPrompt.Visible = false;
                mJobPrintedTimeLabel.Visible = false;

                //Hide Printed Date row
                if (mJobPrintedDateRow >= 0 && mJobPrintedDateRow < mJobSettingsLayoutPanel.RowStyles.Count)
                {
                    // A height of zero collapses the row, and the bounds check keeps an index
                    // outside the row styles from throwing.
                    mJobSettingsLayoutPanel.RowStyles[mJobPrintedDateRow].Height = 0;
                }

                //Hide Printed Time row
                if (mJobPrintedTimeRow >= 0 && mJobPrintedTimeRow < mJobSettingsLayoutPanel.RowStyles.Count)
                {
                    mJobSettingsLayoutPanel.RowStyles[mJobPrintedTimeRow].Height = 0;
                }
            }

            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "Setup", e.Message));
                throw;
            }
        }

        private void OnJobChange(object sender, RequestJobEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    // Re-posts to the UI thread asynchronously, and the re-entered call then takes
                    // the else branch.
                    BeginInvoke(new JobChangedDelegate(OnJobChange), sender, e);
                }
                else
                {

                    // The open-colour-standard flag from the event is passed along unchanged.
                    UpdateJob(e.Job, e.ContainsOpenColorStd);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "OnJobChange", ex.Message));
                throw;
            }
        }

        private void OnImageChange(object sender, RequestImageEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    // Same marshalling as OnJobChange: the call re-enters on the UI thread before
                    // the image is applied.
                    BeginInvoke(new ImageChangeDelegate(OnImageChange), sender, e);
                }
                else
                {
                    UpdateImage(e.Image);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "OnImageChange", ex.Message));
                throw;
            }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the requestors are not disposed by
            // this method.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary/> 
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mJobStatusPictureBox)).BeginInit();
            this.mErrorGroup.SuspendLayout();
            this.mJobSettingGroup.SuspendLayout();
            this.mImageSettingsGroup.SuspendLayout();
            this.mPdfOutputIntentGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mErrorGroup
            // 
            this.mErrorGroup.Controls.SetChildIndex(this.mErrorPrompt, 0);
            // 
            // mJobSettingGroup
            // 
            this.mJobSettingGroup.FullHeight = 53;
            this.mJobSettingGroup.Location = new System.Drawing.Point(8, 235);
            this.mJobSettingGroup.Size = new System.Drawing.Size(370, 53);
            this.mJobSettingGroup.Controls.SetChildIndex(this.mJobSettingsPanel, 0);
            // 
            // mJobSettingsPanel
            // 
            this.mJobSettingsPanel.Size = new System.Drawing.Size(367, 10);
            // 
            // mShowProtocolButton
            // 
            this.mShowProtocolButton.Location = new System.Drawing.Point(8, 569);
            // 
            // mShowPJTButton
            // 
            this.mShowPJTButton.Location = new System.Drawing.Point(8, 621);
            // 
            // mImageSettingsGroup
            // 
            this.mImageSettingsGroup.FullHeight = 31;
            this.mImageSettingsGroup.Location = new System.Drawing.Point(7, 298);
            this.mImageSettingsGroup.Size = new System.Drawing.Size(370, 31);
            this.mImageSettingsGroup.Controls.SetChildIndex(this.mImageSettingsPanel, 0);
            // 
            // mImageSettingsPanel
            // 
            this.mImageSettingsPanel.Size = new System.Drawing.Size(367, 0);
            // 
            // mPdfOutputIntentGroup
            // 
            this.mPdfOutputIntentGroup.FullHeight = 31;
            this.mPdfOutputIntentGroup.Location = new System.Drawing.Point(8, 517);
            this.mPdfOutputIntentGroup.Size = new System.Drawing.Size(370, 31);
            this.mPdfOutputIntentGroup.Controls.SetChildIndex(this.mPdfOutputIntentPanel, 0);
            // 
            // mPdfOutputIntentPanel
            // 
            this.mPdfOutputIntentPanel.Size = new System.Drawing.Size(363, 0);
            // 
            // mSaveJobReportProtocolButton
            // 
            this.mSaveJobReportProtocolButton.Location = new System.Drawing.Point(8, 605);
            this.mSaveJobReportProtocolButton.Visible = false;
            // 
            // JobDetailsInfo
            // 
            this.Name = "JobDetailsInfo";
            ((System.ComponentModel.ISupportInitialize)(this.mJobStatusPictureBox)).EndInit();
            this.mErrorGroup.ResumeLayout(false);
            this.mJobSettingGroup.ResumeLayout(false);
            this.mImageSettingsGroup.ResumeLayout(false);
            this.mPdfOutputIntentGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        
    }
    #endregion
}
