/*
 * Shows a screen-size value as bold text with its unit and lets the user edit it in an embedded
 * ScreenEdit while the row is in edit view. The EditView and ReadOnly setters decide which child
 * controls are visible: the label and spin image in display mode, the editor alone in edit mode.
 * Leaving edit view pushes the editor's value through FormatScreenSizeChanged. That handler
 * rebuilds the label text and raises FormatScreenSizeChangedEvent only if the text changed. Value,
 * unit and range properties pass straight through to the editor, and clicks on the label, the spin
 * image or the background are forwarded as sub-item clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.Attributes;

using System.Globalization;

namespace QUARORIO.Controls
{
    [LogAttribute("UI")]
    public class ScreenSetParameterFormatSubItem: QuarorioListViewSubItem
    {
        /// <summary>
        /// True while the editor is showing; it can only become true when mReadOnly is false.
        /// </summary>
        bool mEditView = false;
        /// <summary>
        /// Starts read-only, so EditView stays off until ReadOnly is cleared; the parent row's
        /// designer code clears it.
        /// </summary>
        bool mReadOnly = true;

        private IContainer components = null;
        private ScreenEdit mFormatScreenEdit;
        private Label mFormatLabel;
        private PictureBox mSpinPictureBox;

        /// <summary>
        /// Raised from FormatScreenSizeChanged only when the formatted label text actually changes,
        /// so re-committing an unchanged value raises nothing.
        /// </summary>
        public event ScreenEdit.ScreenSizeValueChanged FormatScreenSizeChangedEvent;

        public ScreenSizeUnit FormatUnit
        {
            get { return mFormatScreenEdit.DisplayUnit; }
            set { mFormatScreenEdit.DisplayUnit = value; }
        }
        public double FormatValue
        {
            get { return mFormatScreenEdit.Value; }
            set 
            {
                mFormatScreenEdit.Value = value;
                // Refreshing the label here means a later commit of the same value finds the text
                // unchanged and raises no event.
                UpdateFormatLabelText();
            }
        }
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set
            {
                if (value != mReadOnly)
                {
                    mReadOnly = value;
                    // Re-runs the EditView setter with the current state: turning read-only on
                    // forces edit view off without committing, and the spin image visibility is
                    // recomputed either way.
                    this.EditView = mEditView; // forces update of labels and displayed controls
                }
            }
        }
        public bool EditView
        {
            get { return mEditView; }
            set
            {
                if (!mReadOnly)
                {
                    // Commits whenever the editor was showing, even when the new value is true
                    // again; after ShowValue(false) the value goes through the same change path
                    // the editor's own events use.
                    if (mEditView)
                    {
                        mFormatScreenEdit.ShowValue(false);
                        this.FormatScreenSizeChanged(this, new ScreenEdit.EventArgsScreenSizeValue(mFormatScreenEdit.Value, this.FormatUnit));
                    }
                    mEditView = value;
                }
                else
                {
                    mEditView = false;
                }

                if (mEditView == true)
                {
                    mFormatLabel.Visible = false;
                    mSpinPictureBox.Visible = false;
                    mFormatScreenEdit.Visible = true;
                }
                else
                {
                    mFormatLabel.Visible = true;
                    mSpinPictureBox.Visible = !mReadOnly;
                    mFormatScreenEdit.Visible = false;
                }
            }
        }

        public double MinFormatValue
        {
            get { return mFormatScreenEdit.MinVal; }
            set { mFormatScreenEdit.MinVal = value; }
        }

        public double MaxFormatValue
        {
            get { return mFormatScreenEdit.MaxVal; }
            set { mFormatScreenEdit.MaxVal = value; }
        }

        public ScreenSetParameterFormatSubItem()
        {
            InitializeComponent();
        }

        bool UpdateFormatLabelText()
        {
            bool bRetVal = false;
            GenericTrace.StaticTrace(this, TraceLevels.Info, string.Format("UpdateFormatLabelText1 {0}", this.mFormatScreenEdit.Value.ToString()));
            // A new NumberFormatInfo is culture-invariant, so the separator is '.' whatever the
            // user's locale.
            NumberFormatInfo numInfo = new NumberFormatInfo();
            string tmpStr = Convert.ToString(this.mFormatScreenEdit.Value, numInfo);
                        
            
            // Pads to two decimal places: 60 becomes 60.00, 60.5 becomes 60.50 and 60.25 is left
            // as is; longer fractions are not rounded.
            int decPos = tmpStr.IndexOf(numInfo.NumberDecimalSeparator);
            if (decPos < 0) // no decimal point
            {
                tmpStr = string.Format("{0}{1}{2}{3}", tmpStr, numInfo.NumberDecimalSeparator, decimal.Zero.ToString(), decimal.Zero.ToString());
            }
            else if (decPos == (tmpStr.Length - 2)) // missing one decimal place
            {
                tmpStr = tmpStr + (decimal.Zero).ToString();
            }
            
            
            tmpStr = string.Format(QuarorioControlResources.ValueUnitsFormat, tmpStr, mFormatScreenEdit.DisplayUnit.ToString());
            // Returns true only for a real text change, and that result gates the public event.
            if (!mFormatLabel.Text.Equals(tmpStr))
            {
                mFormatLabel.Text = tmpStr;
                bRetVal = true;
            }
            TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, string.Format("{0} : {1}", "UpdateFormatLabelText2", bRetVal.ToString()));
            return bRetVal;
        }

        private void MouseClicked(object sender, MouseEventArgs e)
        {
            SendSubItemMouseClickedEvent(e);
        }

        void FormatScreenSizeChanged(object sender, ScreenEdit.EventArgsScreenSizeValue e)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Info, string.Format("{0} : {1}", "FormatScreenSizeChanged1", e.val.ToString()));
            if (this.UpdateFormatLabelText())
            {
                GenericTrace.StaticTrace(this, TraceLevels.Info, string.Format("{0} : {1}", "FormatScreenSizeChanged2", this.FormatValue.ToString()));
                if (FormatScreenSizeChangedEvent != null) { FormatScreenSizeChangedEvent(this, e); }
            }
        }

        void FormatScreenDoubleChanged(object sender, EventArgsDoubleValue e)
        {
            // Adapts the editor's plain double change to the screen-size path by pairing the value
            // with the current unit.
            this.FormatScreenSizeChanged(sender, new ScreenEdit.EventArgsScreenSizeValue(e.val, this.FormatUnit));
        }

        private void SpinPictureBoxEnabledChanged(object sender, EventArgs e)
        {
            // Runs on the spin box's EnabledChanged but picks the image from this control's own
            // Enabled state.
            if (this.Enabled)
                mSpinPictureBox.BackgroundImage = QUARORIO.Controls.Properties.Resources.QUARORIOSpin;
            else
                mSpinPictureBox.BackgroundImage = QUARORIO.Controls.Properties.Resources.QUARORIOSpin_disabled;
        }

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class; the child controls in Controls are
            // disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mFormatScreenEdit = new QUARORIO.Controls.ScreenEdit();
            this.mFormatLabel = new System.Windows.Forms.Label();
            this.mSpinPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mSpinPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mFormatScreenEdit
            // 
            this.mFormatScreenEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFormatScreenEdit.BackColor = System.Drawing.Color.White;
            this.mFormatScreenEdit.DisplayUnit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi;
            this.mFormatScreenEdit.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mFormatScreenEdit.ForeColor = System.Drawing.Color.Black;
            this.mFormatScreenEdit.Location = new System.Drawing.Point(3, 3);
            this.mFormatScreenEdit.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
            this.mFormatScreenEdit.Name = "mFormatScreenEdit";
            this.mFormatScreenEdit.Size = new System.Drawing.Size(132, 23);
            this.mFormatScreenEdit.TabIndex = 0;
            this.mFormatScreenEdit.ScreenSizeChanged += new QUARORIO.Controls.ScreenEdit.ScreenSizeValueChanged(this.FormatScreenSizeChanged);
            this.mFormatScreenEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.FormatScreenDoubleChanged);
            // 
            // mFormatLabel
            // 
            this.mFormatLabel.AutoEllipsis = true;
            this.mFormatLabel.BackColor = System.Drawing.Color.Transparent;
            this.mFormatLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFormatLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mFormatLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mFormatLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mFormatLabel.Location = new System.Drawing.Point(3, 1);
            this.mFormatLabel.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.mFormatLabel.Name = "mFormatLabel";
            this.mFormatLabel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.mFormatLabel.Size = new System.Drawing.Size(130, 21);
            this.mFormatLabel.TabIndex = 2;
            this.mFormatLabel.Text = "Frequency";
            this.mFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mFormatLabel.UseCompatibleTextRendering = true;
            this.mFormatLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            // 
            // mSpinPictureBox
            // 
            this.mSpinPictureBox.BackgroundImage = QUARORIO.Controls.Properties.Resources.QUARORIOSpin;
            this.mSpinPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mSpinPictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.mSpinPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mSpinPictureBox.Location = new System.Drawing.Point(118, 1);
            this.mSpinPictureBox.Margin = new System.Windows.Forms.Padding(1, 2, 8, 3);
            this.mSpinPictureBox.Name = "mSpinPictureBox";
            this.mSpinPictureBox.Size = new System.Drawing.Size(15, 21);
            this.mSpinPictureBox.TabIndex = 3;
            this.mSpinPictureBox.TabStop = false;
            this.mSpinPictureBox.EnabledChanged += new System.EventHandler(this.SpinPictureBoxEnabledChanged);
            this.mSpinPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            // 
            // ScreenSetParameterFormatSubItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mSpinPictureBox);
            this.Controls.Add(this.mFormatLabel);
            this.Controls.Add(this.mFormatScreenEdit);
            this.Name = "ScreenSetParameterFormatSubItem";
            this.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Size = new System.Drawing.Size(136, 23);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            ((System.ComponentModel.ISupportInitialize)(this.mSpinPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }
}
