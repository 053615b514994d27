using System;
using System.ComponentModel;
using QUARORIO.CPTypes.Types;
namespace QUARORIO.Controls
{
    partial class ImageScreenSetParameterItem
    {
        protected ScreenSetParameterColorSubItem mColorSubItem;
        protected ScreenSetParameterFormatSubItem mFormatSubItem;
        protected ScreenSetParameterAngleSubItem mAngleSubItem;
        protected JobScreenSetScreenedSubItem mScreenedSubItem;
        protected JobScreenSetStatusSubItem mStatusSubItem;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.mAngleSubItem = new ScreenSetParameterAngleSubItem();
            this.mFormatSubItem = new ScreenSetParameterFormatSubItem();
            this.mColorSubItem = new ScreenSetParameterColorSubItem();
            this.mScreenedSubItem = new JobScreenSetScreenedSubItem();
            this.mStatusSubItem = new JobScreenSetStatusSubItem();
            SuspendLayout();

            //
            // mAngleSubItem
            //
            this.mAngleSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mAngleSubItem.AngleValue = 0d;
            this.mAngleSubItem.AngleValues = null;
            this.mAngleSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mAngleSubItem.EditModeStyle = ScreenSetParameterAngleSubItem.AngleEditMode.Spin;
            this.mAngleSubItem.EditView = false;
            this.mAngleSubItem.Location = new System.Drawing.Point(271, 2);
            this.mAngleSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mAngleSubItem.MaxAngleValue = 180d;
            this.mAngleSubItem.MinAngleValue = 0d;
            this.mAngleSubItem.Name = "mAngleSubItem";
            this.mAngleSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mAngleSubItem.ReadOnly = false;
            this.mAngleSubItem.ShowToolTips = true;
            this.mAngleSubItem.Size = new System.Drawing.Size(124, 21);
            this.mAngleSubItem.TabIndex = 2;
            this.mAngleSubItem.AngleValueChanged += new EventHandler(AngleSubItemAngleValueChanged);
            this.mAngleSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(SubItemMouseClicked);

            //
            // mFormatSubItem
            //
            this.mFormatSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mFormatSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mFormatSubItem.EditView = false;
            this.mFormatSubItem.FormatUnit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpcm;
            this.mFormatSubItem.FormatValue = 0d;
            this.mFormatSubItem.Location = new System.Drawing.Point(142, 2);
            this.mFormatSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mFormatSubItem.MaxFormatValue = 10000d;
            this.mFormatSubItem.MinFormatValue = 0d;
            this.mFormatSubItem.Name = "mFormatSubItem";
            this.mFormatSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mFormatSubItem.ReadOnly = false;
            this.mFormatSubItem.ShowToolTips = true;
            this.mFormatSubItem.Size = new System.Drawing.Size(129, 21);
            this.mFormatSubItem.TabIndex = 1;
            this.mFormatSubItem.FormatScreenSizeChangedEvent += new ScreenEdit.ScreenSizeValueChanged(FormatSubItemScreenSizeChanged);
            this.mFormatSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(SubItemMouseClicked);

            //
            // mColorSubItem
            //
            this.mColorSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mColorSubItem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mColorSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mColorSubItem.ColourName = "Cyan";
            this.mColorSubItem.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mColorSubItem.Location = new System.Drawing.Point(2, 3);
            this.mColorSubItem.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.mColorSubItem.Name = "mColorSubItem";
            this.mColorSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mColorSubItem.ScreenColour = System.Drawing.Color.Cyan;
            this.mColorSubItem.ScreenColourVisible = true;
            this.mColorSubItem.ShowToolTips = true;
            this.mColorSubItem.Size = new System.Drawing.Size(140, 21);
            this.mColorSubItem.TabIndex = 0;
            this.mColorSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(SubItemMouseClicked);

            //
            // mScreenedSubItem
            //
            this.mScreenedSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mScreenedSubItem.EditView = false;
            this.mScreenedSubItem.Location = new System.Drawing.Point(393, 2);
            this.mScreenedSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mScreenedSubItem.Name = "mScreenedSubItem";
            this.mScreenedSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mScreenedSubItem.ReadOnly = false;
            this.mScreenedSubItem.ScreenedValue = ScreenState.sptFull;
            this.mScreenedSubItem.ScreenedValues = null;
            this.mScreenedSubItem.ShowToolTips = true;
            this.mScreenedSubItem.Size = new System.Drawing.Size(176, 21);
            this.mScreenedSubItem.TabIndex = 3;
            this.mScreenedSubItem.ScreenedValueChanged += new EventHandler(ScreenedSubItemValueChanged);
            this.mScreenedSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(SubItemMouseClicked);

            //
            // mStatusSubItem
            //
            this.mStatusSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mStatusSubItem.Enabled = false;
            this.mStatusSubItem.Location = new System.Drawing.Point(569, 2);
            this.mStatusSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mStatusSubItem.Name = "mStatusSubItem";
            this.mStatusSubItem.OkImage = null;
            this.mStatusSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mStatusSubItem.ShowToolTips = true;
            this.mStatusSubItem.ShowWarning = false;
            this.mStatusSubItem.Size = new System.Drawing.Size(43, 21);
            this.mStatusSubItem.TabIndex = 4;
            this.mStatusSubItem.Visible = false;
            this.mStatusSubItem.WarningImage = null;
            this.mStatusSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(SubItemMouseClicked);

            // 
            // ImageScreenSetParameterItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mStatusSubItem);
            this.Controls.Add(this.mScreenedSubItem);
            this.Controls.Add(this.mAngleSubItem);
            this.Controls.Add(this.mFormatSubItem);
            this.Controls.Add(this.mColorSubItem);
            this.Name = "ImageScreenSetParameterItem";
            this.Padding = new System.Windows.Forms.Padding(2, 2, 2, 4);
            this.Size = new System.Drawing.Size(616, 27);
            ItemSelectedEvent += new EventHandler(ScreenSetParameterItemSelectedEvent);
            ItemDeselectedEvent += new EventHandler(ScreenSetParameterItemItemDeselectedEvent);
            ResumeLayout(false);
        }
        #endregion
    }
}
