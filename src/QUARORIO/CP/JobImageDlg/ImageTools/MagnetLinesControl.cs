/*
 * A WinForms panel of nine check boxes that switch snap guides for lines and margins, plus a
 * numeric edit for the gap between images. Every public property forwards straight to one control
 * and is tagged with a node name under "MagnetLines", so saved settings map one-to-one onto
 * controls. Every box's CheckedChanged and the edit's DoubleChanged go to one handler, which
 * raises OnChange unless Init is in the middle of resetting. Init seeds the gap from the system's
 * image placement and unit, restores the fixed defaults and ends with a single notification. F1
 * opens context help for the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BasicTools.Help;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using System.Windows.Forms;
using QUARORIO.Localized.Resources;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    /// <summary>
    /// Panel of snap-guide switches and the gap kept between images. Each public property reads and
    /// writes one control directly, so the controls are the only store of these settings.
    /// </summary>
    [QUARORIOContextHelp("18")]
    public class MagnetLinesControl : QuarorioPersistentUserControl
    {
        /// <summary>
        /// Set only while Init resets the check boxes, so listeners get one OnChange at the end
        /// instead of one per box.
        /// </summary>
        private Boolean _doNotFireChangeEvent;
        /// <summary>
        /// Raised with this control, the localized panel name and an empty string, so a subscriber
        /// learns that something here changed but not which setting, and must read the properties
        /// again.
        /// </summary>
        public event Controls.TabActionHandler OnChange;
        private IContainer components;
        private Label label1;
        /// <summary>
        /// The three line boxes sit in table column 3, rows 1 to 3 (up-left, middle-centre,
        /// bottom-right), with their margin counterparts in column 5 on the same rows; row 0 holds
        /// the images, user-defined lines and user-defined margins boxes.
        /// </summary>
        private CheckBox _checkBoxUpLeft;
        private CheckBox _checkBoxBottomRight;
        private CheckBox _checkBoxUserDefLines;
        private TableLayoutPanel _TableLayoutPanel;
        /// <summary>
        /// Capped at 1000 by the designer's MaxVal; it reports edits through DoubleChanged rather
        /// than CheckedChanged.
        /// </summary>
        private Controls.StringEdit _imageGapEdit;
        private CheckBox _checkBoxMiddleCenter;
        private Label label2;
        private CheckBox _checkBoxImages;
        private CheckBox _checkBoxUpLeftMargin;
        private CheckBox _checkBoxMiddleCenterMargin;
        private CheckBox _checkBoxBottomRightMargin;
        private CheckBox _checkBoxUserDefMargines;

        public MagnetLinesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared CheckedChanged handler, also called by the gap edit and by Init. It does nothing
        /// when nobody listens or while the flag is set.
        /// </summary>
        private void _SettingsChanged(object sender, EventArgs e)
        {
            if (OnChange != null && !_doNotFireChangeEvent)
            {
                // The localized MagnetLines text names this panel to the listener; the last
                // argument is always empty here.
                OnChange(this, QUARORIO.Localized.Resources.Properties.Resources.MagnetLines, string.Empty);
            }
        }

        /// <summary>
        /// DoubleChanged uses its own delegate type with EventArgsDoubleValue, so it cannot be
        /// bound to _SettingsChanged directly; the new value in e is not passed on.
        /// </summary>
        private void _imageGapEdit_DoubleChanged(object sender, Controls.EventArgsDoubleValue e)
        {
            _SettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The NodeName strings, including the "Margines" spellings, are the keys the saved values
        /// are written under. Renaming one leaves earlier saved values for it unmatched. A restored
        /// value that differs from a box's state fires that box's CheckedChanged.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "UserDefinedLines")]
        public Boolean UserDefinedLines
        {
            get
            {
                return _checkBoxUserDefLines.Checked;
            }
            set
            {
                _checkBoxUserDefLines.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "UpLeftLines")]
        public Boolean UpLeftLines
        {
            get
            {
                return _checkBoxUpLeft.Checked;
            }
            set
            {
                _checkBoxUpLeft.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "MiddleCenterLines")]
        public Boolean MiddleCenterLines
        {
            get
            {
                return _checkBoxMiddleCenter.Checked;
            }
            set
            {
                _checkBoxMiddleCenter.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "ImagesLines")]
        public Boolean ImagesLines
        {
            get
            {
                return _checkBoxImages.Checked;
            }
            set
            {
                _checkBoxImages.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "BottomRightLines")]
        public Boolean BottomRightLines
        {
            get
            {
                return _checkBoxBottomRight.Checked;
            }
            set
            {
                _checkBoxBottomRight.Checked = value;
            }
        }

        /// <summary>
        /// Saved as the edit's plain number, whatever unit its DisplayString shows.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "ImageDistance")]
        public Double ImageDistance
        {
            get
            {
                return _imageGapEdit.Value;
            }
            set
            {
                _imageGapEdit.Value = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "UserDefinedMargines")]
        public Boolean UserDefinedMargines
        {
            get
            {
                return _checkBoxUserDefMargines.Checked;
            }
            set
            {
                _checkBoxUserDefMargines.Checked = value;
            }
        }

        /// <summary>
        /// Both this property and its node use "TopLeft", while the matching line property, its
        /// node and the box use "UpLeft"; only "TopLeftMargins" matches earlier saved data.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "TopLeftMargins")]
        public Boolean TopLeftMargins
        {
            get
            {
                return _checkBoxUpLeftMargin.Checked;
            }
            set
            {
                _checkBoxUpLeftMargin.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "MiddleCenterMargines")]
        public Boolean MiddleCenterMargines
        {
            get
            {
                return _checkBoxMiddleCenterMargin.Checked;
            }
            set
            {
                _checkBoxMiddleCenterMargin.Checked = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "MagnetLines", NodeName = "BottomRightMargines")]
        public Boolean BottomRightMargines
        {
            get
            {
                return _checkBoxBottomRightMargin.Checked;
            }
            set
            {
                _checkBoxBottomRightMargin.Checked = value;
            }
        }

        /// <summary>
        /// Loads the gap from the image placement and labels it with the default unit. It then
        /// resets every guide to fixed defaults, all on except the middle-centre line, so calling
        /// it after a restore overwrites the restored check states.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            // Only the horizontal distance seeds the gap. This assignment runs before the flag is
            // set, so any DoubleChanged it raises reaches listeners as a separate OnChange.
            _imageGapEdit.Value = cpSystem.ImagePlacement.DistanceX;
            BasicTypes.Types.LengthUnit unit = cpSystem.SystemDefaults.DefaultUnit;
            // Only the label changes from the designer's "mm"; Value is not converted, so the
            // number stays as DistanceX gives it.
            _imageGapEdit.DisplayString = unit.ToString();

            // Set before all nine assignments below; each one that flips a box raises
            // CheckedChanged, which the flag turns into a no-op.
            _doNotFireChangeEvent = true;
            _checkBoxBottomRight.Checked = true;
            _checkBoxImages.Checked = true;
            // The middle-centre line is the only box defaulted off; its margin counterpart below
            // stays on.
            _checkBoxMiddleCenter.Checked = false;
            _checkBoxUpLeft.Checked = true;
            _checkBoxUserDefLines.Checked = true;

            _checkBoxUserDefMargines.Checked = true;
            _checkBoxBottomRightMargin.Checked = true;
            _checkBoxMiddleCenterMargin.Checked = true;
            _checkBoxUpLeftMargin.Checked = true;

            // Cleared before the final call, otherwise that single notification would be swallowed
            // too.
            _doNotFireChangeEvent = false;

            // Sent even when no box actually changed state, provided someone listens.
            _SettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returning true keeps F1 from going on to the parent or the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Child controls added to Controls are disposed by the base call; components only holds
        /// non-visual parts.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires CheckedChanged on all nine boxes and DoubleChanged on the edit, so every
        /// user-editable control ends in _SettingsChanged; the two labels have no handler. Text,
        /// sizes and positions come from the localized resources under each control's name. The
        /// images box, user-defined lines box, user-defined margins box and label2 each span two
        /// table columns. Layout is suspended while controls are added and resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MagnetLinesControl));
            this.label1 = new System.Windows.Forms.Label();
            this._checkBoxUpLeft = new System.Windows.Forms.CheckBox();
            this._checkBoxBottomRight = new System.Windows.Forms.CheckBox();
            this._checkBoxUserDefLines = new System.Windows.Forms.CheckBox();
            this._checkBoxImages = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this._checkBoxMiddleCenter = new System.Windows.Forms.CheckBox();
            this._imageGapEdit = new QUARORIO.Controls.StringEdit();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._checkBoxMiddleCenterMargin = new System.Windows.Forms.CheckBox();
            this._checkBoxBottomRightMargin = new System.Windows.Forms.CheckBox();
            this._checkBoxUpLeftMargin = new System.Windows.Forms.CheckBox();
            this._checkBoxUserDefMargines = new System.Windows.Forms.CheckBox();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.label1.Name = "label1";
            // 
            // _checkBoxUpLeft
            // 
            resources.ApplyResources(this._checkBoxUpLeft, "_checkBoxUpLeft");
            this._checkBoxUpLeft.AutoEllipsis = true;
            this._checkBoxUpLeft.Name = "_checkBoxUpLeft";
            this._checkBoxUpLeft.UseVisualStyleBackColor = true;
            this._checkBoxUpLeft.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxBottomRight
            // 
            resources.ApplyResources(this._checkBoxBottomRight, "_checkBoxBottomRight");
            this._checkBoxBottomRight.AutoEllipsis = true;
            this._checkBoxBottomRight.Name = "_checkBoxBottomRight";
            this._checkBoxBottomRight.UseVisualStyleBackColor = true;
            this._checkBoxBottomRight.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxUserDefLines
            // 
            resources.ApplyResources(this._checkBoxUserDefLines, "_checkBoxUserDefLines");
            this._TableLayoutPanel.SetColumnSpan(this._checkBoxUserDefLines, 2);
            this._checkBoxUserDefLines.Name = "_checkBoxUserDefLines";
            this._checkBoxUserDefLines.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxImages
            // 
            resources.ApplyResources(this._checkBoxImages, "_checkBoxImages");
            this._TableLayoutPanel.SetColumnSpan(this._checkBoxImages, 2);
            this._checkBoxImages.Name = "_checkBoxImages";
            this._checkBoxImages.UseVisualStyleBackColor = true;
            this._checkBoxImages.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.AutoEllipsis = true;
            this._TableLayoutPanel.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // _checkBoxMiddleCenter
            // 
            resources.ApplyResources(this._checkBoxMiddleCenter, "_checkBoxMiddleCenter");
            this._checkBoxMiddleCenter.AutoEllipsis = true;
            this._checkBoxMiddleCenter.Name = "_checkBoxMiddleCenter";
            this._checkBoxMiddleCenter.UseVisualStyleBackColor = true;
            this._checkBoxMiddleCenter.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _imageGapEdit
            // 
            resources.ApplyResources(this._imageGapEdit, "_imageGapEdit");
            this._imageGapEdit.BackColor = System.Drawing.Color.White;
            this._imageGapEdit.DisplayString = "mm";
            this._imageGapEdit.ForeColor = System.Drawing.Color.Black;
            this._imageGapEdit.InnerBackColor = System.Drawing.Color.White;
            this._imageGapEdit.MaxVal = 1000D;
            this._imageGapEdit.Name = "_imageGapEdit";
            this._imageGapEdit.ReadOnly = false;
            this._imageGapEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._imageGapEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._imageGapEdit_DoubleChanged);
            // 
            // _TableLayoutPanel
            // 
            resources.ApplyResources(this._TableLayoutPanel, "_TableLayoutPanel");
            this._TableLayoutPanel.Controls.Add(this._checkBoxMiddleCenter, 3, 2);
            this._TableLayoutPanel.Controls.Add(this._checkBoxBottomRight, 3, 3);
            this._TableLayoutPanel.Controls.Add(this._checkBoxMiddleCenterMargin, 5, 2);
            this._TableLayoutPanel.Controls.Add(this._checkBoxBottomRightMargin, 5, 3);
            this._TableLayoutPanel.Controls.Add(this._checkBoxUpLeftMargin, 5, 1);
            this._TableLayoutPanel.Controls.Add(this._checkBoxUpLeft, 3, 1);
            this._TableLayoutPanel.Controls.Add(this._checkBoxImages, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._checkBoxUserDefLines, 2, 0);
            this._TableLayoutPanel.Controls.Add(this._checkBoxUserDefMargines, 4, 0);
            this._TableLayoutPanel.Controls.Add(this._imageGapEdit, 0, 2);
            this._TableLayoutPanel.Controls.Add(this.label2, 0, 1);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            // 
            // _checkBoxMiddleCenterMargin
            // 
            resources.ApplyResources(this._checkBoxMiddleCenterMargin, "_checkBoxMiddleCenterMargin");
            this._checkBoxMiddleCenterMargin.AutoEllipsis = true;
            this._checkBoxMiddleCenterMargin.Name = "_checkBoxMiddleCenterMargin";
            this._checkBoxMiddleCenterMargin.UseVisualStyleBackColor = true;
            this._checkBoxMiddleCenterMargin.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxBottomRightMargin
            // 
            resources.ApplyResources(this._checkBoxBottomRightMargin, "_checkBoxBottomRightMargin");
            this._checkBoxBottomRightMargin.AutoEllipsis = true;
            this._checkBoxBottomRightMargin.Name = "_checkBoxBottomRightMargin";
            this._checkBoxBottomRightMargin.UseVisualStyleBackColor = true;
            this._checkBoxBottomRightMargin.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxUpLeftMargin
            // 
            resources.ApplyResources(this._checkBoxUpLeftMargin, "_checkBoxUpLeftMargin");
            this._checkBoxUpLeftMargin.AutoEllipsis = true;
            this._checkBoxUpLeftMargin.Name = "_checkBoxUpLeftMargin";
            this._checkBoxUpLeftMargin.UseVisualStyleBackColor = true;
            this._checkBoxUpLeftMargin.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // _checkBoxUserDefMargines
            // 
            resources.ApplyResources(this._checkBoxUserDefMargines, "_checkBoxUserDefMargines");
            this._checkBoxUserDefMargines.AutoEllipsis = true;
            this._TableLayoutPanel.SetColumnSpan(this._checkBoxUserDefMargines, 2);
            this._checkBoxUserDefMargines.Name = "_checkBoxUserDefMargines";
            this._checkBoxUserDefMargines.UseVisualStyleBackColor = true;
            this._checkBoxUserDefMargines.CheckedChanged += new System.EventHandler(this._SettingsChanged);
            // 
            // MagnetLinesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._TableLayoutPanel);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
            this.Name = "MagnetLinesControl";
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
