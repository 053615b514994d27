/*
 * Shows one row of the preview's channel list: a tinted colour swatch, a name, an on/off check box
 * and a value label, with rows 26 pixels apart. The owner passes in a current value and a total
 * through Value and Total, and IsCurrent picks which one the label shows, with "-1" shown as
 * blank. Toggling the check box raises OnButtonClick only for user changes, because _updateFLG is
 * cleared while code sets the state. An empty name turns the row into the sum line, which has no
 * check box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Preview
{
    public class ChannelControl : UserControl
    {
        public event OnButtonClickHandler OnButtonClick;
        public delegate void OnButtonClickHandler(object sender, EventArgs e);

        /// <summary>
        /// False while the constructor or ChannelEnabled change the check box, so
        /// channelOnOff_Click drops the CheckedChanged events those assignments raise.
        /// </summary>
        private bool _updateFLG;
        private int _channelNumber;
        
        private string _value;
        private string _total;
        private bool _isCurrent;

        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.GroupBoxLine groupBox;
        private System.Windows.Forms.Label channelValue;
        private System.Windows.Forms.Label channelName;
        private System.Windows.Forms.PictureBox channelPicture;
        private System.Windows.Forms.CheckBox channelOnOff;

        public ChannelControl(int initWidth, int channelNumber, string strName)
        {
            this.InitializeComponent();

            _updateFLG = false;

            // to constant enshure correct channel color after resize
            int delta = channelNumber * 26;
            _channelNumber = channelNumber;

            // Rows are 26 pixels tall, so channel 3 starts at y = 78; ChannelPrintOrder uses the
            // same step to move rows later.
            this.Location = new System.Drawing.Point(0, delta);

            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Width = initWidth - 8;

            _isCurrent = true;

            // A named channel gets its own copy of the shared swatch image, because Dispose frees
            // whatever image the row holds; an empty name marks the sum line, which keeps no image
            // and so paints as a plain colour block.
            if (strName != "")
            {
                channelName.Text = strName;
                channelPicture.Image = (Bitmap) QUARORIO.CPTools.Controls.Properties.Resources.chImg.Clone();
            }
            else
            { // must be total line
                channelName.Text = Resources.ChannelControl_Sum;
                channelOnOff.Visible = false;
            }
            _updateFLG = true;
        }

        public int ChannelNumber
        {
            get { return _channelNumber; }
        }

        public string ChannelName
        {
            set
            {
                // Unlike the constructor, this setter also makes the check box visible again for a
                // named channel.
                if (value != "")
                {
                    channelName.Text = value;
                    channelOnOff.Visible = true;
                }
                else
                {
                    channelName.Text = Resources.ChannelControl_Sum;
                    channelOnOff.Visible = false;
                }
            }
            get { return channelName.Text; }
        }

        public bool ChannelEnabled
        {
            set
            {
                _updateFLG = false;
                channelOnOff.Checked = value;
                _updateFLG = true;
            }
            get { return channelOnOff.Checked; }
        }

        public string Value
        {
            set
            {
                _value = value;
                if (_isCurrent)
                {
                    // "-1" is shown as an empty label, but the raw string is still kept and
                    // returned by the getter.
                    if (value == "-1")
                        channelValue.Text = "";
                    else
                        channelValue.Text = value;
                }
            }
            get { return _value; }
        }

        public string Total
        {
            set
            {
                _total = value;
                // The total only reaches the label while the total view is selected; otherwise it
                // is stored for IsCurrent to show later.
                if (!_isCurrent)
                {
                    if (value == "-1")
                        channelValue.Text = "";
                    else
                        channelValue.Text = value;
                }
            }
            get { return _total; }
        }

        public bool IsCurrent
        {
            set
            {
                _isCurrent = value;
                // Switching views redraws the label from the stored strings, so values set while
                // the other view was active appear now.
                if (_isCurrent)
                {
                    if (_value == "-1")
                        channelValue.Text = "";
                    else
                        channelValue.Text = _value;
                }
                else
                {
                    if (_total == "-1")
                        channelValue.Text = "";
                    else
                        channelValue.Text = _total;
                }
            }
            get { return _isCurrent; }
        }

        public int ChannelPrintOrder
        {
            // Print order is a row number: setting 2 puts the row at Top 52, and the getter
            // divides back with integer division, so a Top of 60 reads as 2.
            set { this.Top = value * 26; }
            get { return this.Top / 26; }
        }

        public void SetColor(Color bgColor)
        {
            // With an image present this colour does not fill the box; channelPicture_Paint uses
            // it to tint the image instead.
            channelPicture.BackColor = bgColor;
        }

        public void SetColor(Bitmap bitmap)
        {
            // Red pixels of the given bitmap become transparent in place, and the row then keeps
            // that bitmap as its image and disposes it in Dispose.
            bitmap.MakeTransparent(Color.Red);
            channelPicture.Image = bitmap;
        }

        #region GUI Events

        private void channelOnOff_Click(object sender, System.EventArgs e)
        {
            if (!_updateFLG)
                return;

            if (OnButtonClick != null)
                OnButtonClick(this, e);
        }

        private void channelPicture_Paint(object sender, PaintEventArgs e)
        {
            if (channelPicture.Image != null)
            {
                ImageAttributes imageAttr = new ImageAttributes();

                float Rx = channelPicture.BackColor.R / 255.0f;
                float Gx = channelPicture.BackColor.G / 255.0f;
                float Bx = channelPicture.BackColor.B / 255.0f;

                // Each colour channel of the image is scaled by the matching BackColor component.
                // When all components are at most 0.1 (about 25 of 255) they are boosted eightfold
                // so the swatch stays visible: BackColor (20, 10, 0) gives 0.078, 0.039, 0 and
                // then 0.63, 0.31, 0.
                if (Math.Max(Math.Max(Rx, Gx), Bx) <= 0.1)
                {
                    Rx = Rx * 8;
                    Gx = Gx * 8;
                    Bx = Bx * 8;
                }

                ColorMatrix colorMatrix = new ColorMatrix(
                     new float[][] { 
                        new float[] { Rx, 0, 0, 0, 0},
                        new float[] { 0, Gx, 0, 0, 0},
                        new float[] { 0, 0, Bx, 0, 0},
                        new float[] { 0, 0, 0,  1, 0},
                        new float[] { 0, 0, 0,  0, 1}} );

                // Only the top-left 14 by 14 pixels of the image are drawn, stretched over the
                // whole picture box.
                imageAttr.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                //Draw the image with the specified image attributes.
                e.Graphics.DrawImage(channelPicture.Image,     // Image to draw
                                     channelPicture.ClientRectangle, // destination
                                     0, 0,                      // source
                                     14, 14,                    // source
                                     GraphicsUnit.Pixel,        // unit of measurement
                                     imageAttr);      // image attributes
            }
            else
                e.Graphics.FillRectangle(new SolidBrush(channelPicture.BackColor), channelPicture.ClientRectangle);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // The swatch image belongs to this row, whether cloned in the constructor or
                // handed in through SetColor(Bitmap).
                if (channelPicture.Image != null)
                    channelPicture.Image.Dispose();
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelControl));
            this.groupBox = new QUARORIO.Controls.GroupBoxLine();
            this.channelValue = new System.Windows.Forms.Label();
            this.channelName = new System.Windows.Forms.Label();
            this.channelPicture = new System.Windows.Forms.PictureBox();
            this.channelOnOff = new System.Windows.Forms.CheckBox();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Checked = false;
            this.groupBox.Controls.Add(this.channelValue);
            this.groupBox.Controls.Add(this.channelName);
            this.groupBox.Controls.Add(this.channelPicture);
            this.groupBox.Controls.Add(this.channelOnOff);
            this.groupBox.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            this.groupBox.Name = "groupBox";
            this.groupBox.RadioBahavior = false;
            this.groupBox.ShowCheckBox = false;
            this.groupBox.TabStop = false;
            this.groupBox.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // channelValue
            // 
            resources.ApplyResources(this.channelValue, "channelValue");
            this.channelValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            this.channelValue.Name = "channelValue";
            // 
            // channelName
            // 
            resources.ApplyResources(this.channelName, "channelName");
            this.channelName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            this.channelName.Name = "channelName";
            // 
            // channelPicture
            // 
            resources.ApplyResources(this.channelPicture, "channelPicture");
            this.channelPicture.Name = "channelPicture";
            this.channelPicture.TabStop = false;
            this.channelPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.channelPicture_Paint);
            // 
            // channelOnOff
            // 
            resources.ApplyResources(this.channelOnOff, "channelOnOff");
            this.channelOnOff.Name = "channelOnOff";
            this.channelOnOff.UseVisualStyleBackColor = true;
            this.channelOnOff.CheckedChanged += new System.EventHandler(this.channelOnOff_Click);
            // 
            // ChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox);
            this.Name = "ChannelControl";
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelPicture)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
