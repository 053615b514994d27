/*
 * Shows a label and a drop-down list for editing one property value in the property grid, and
 * exposes them as RowName and List. Setting Value stores the object and then selects the first
 * list item whose Text matches the value's string form. Each such set raises the InsideChange
 * flag, and the list clears it again when it gets focus. Only the constructor taking
 * expandableLists moves the label and list and chooses whether the user may type free text. The
 * parameterless constructor keeps the designer layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// A combo view for the PropertyGrid
    /// </summary>
    public class ComboBoxEditControl : BaseEditControl
    {
        // underlying property value
        private object _value;

        /// <summary>
        /// Read and written through InsideChange. It becomes true whenever Value is set in code,
        /// and false again once the list gets focus.
        /// </summary>
        private bool _insideChange = false;

        public bool InsideChange { get { return _insideChange; } set { _insideChange = value; } }

        [Browsable(false)]
        public QuarorioComboBoxWithToolTip List
        {
            get { return cmbValue; }
        }

        [Browsable(false)]
        public override Label RowName
        {
            get { return lblMessage; }
        }

        /// <summary>
        /// Property value
        /// </summary>
        public override object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                SetValueForComboBox(_value);
            }
        }

        public ComboBoxEditControl(bool expandableLists)
        {
            InitializeComponent();

            InitData(expandableLists);
        }

        public ComboBoxEditControl()
        {
            InitializeComponent();
        }

        private void InitData(bool expandableLists)
        {
            // userControl docking and drawing
            SuspendLayout();

            try
            {
                // Moves the label and the list above the designer positions of y=15 and y=40.
                lblMessage.Location = new Point(15, 5);
                lblMessage.Text = PropertyEditorResource.lblMessage_Text_SelectValue;

                // dropdown list
                cmbValue.Location = new Point(15, 30);
                cmbValue.Size = new Size(200, 20);

                cmbValue.GotFocus += cmbValue_GotFocus;

                // DropDown lets the user type text that is not among the items, while DropDownList
                // limits the choice to the listed items.
                if (expandableLists)
                {
                    cmbValue.DropDownStyle = ComboBoxStyle.DropDown;
                }
                else
                {
                    cmbValue.DropDownStyle = ComboBoxStyle.DropDownList;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void cmbValue_GotFocus(object sender, EventArgs e)
        {
            _insideChange = false;
        }

        /// <summary>
        /// Set the value for combobox
        /// </summary>
        /// <param name="value">Value that must be set to combobox</param>
        private void SetValueForComboBox(object value)
        {
            // Set before the search, so it stays true even when no item matches.
            _insideChange = true;

            // A null value skips the search and leaves the current selection unchanged. Each entry
            // in Items must be a PropertyEditorListItem, because the foreach casts every entry.
            // Example: with items "Low" and "High", the value "High" selects index 1, and "Mid"
            // changes nothing.
            if (_value != null)
            {
                int index = 0;
                foreach (PropertyEditorListItem item in cmbValue.Items)
                {
                    if (item.Text == value.ToString())
                    {
                        cmbValue.SelectedIndex = index;
                        return;
                    }
                    index++;
                }
            }
        }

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
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.cmbValue = new QUARORIO.Controls.QuarorioComboBoxWithToolTip();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(15, 15);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 13);
            this.lblMessage.TabIndex = 0;
            // 
            // cmbValue
            // 
            this.cmbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbValue.FormattingEnabled = true;
            this.cmbValue.Location = new System.Drawing.Point(15, 40);
            this.cmbValue.Name = "cmbValue";
            this.cmbValue.Size = new System.Drawing.Size(200, 21);
            this.cmbValue.TabIndex = 1;
            // 
            // ComboBoxEditControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cmbValue);
            this.Controls.Add(this.lblMessage);
            this.Name = "ComboBoxEditControl";
            this.Size = new System.Drawing.Size(249, 84);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label lblMessage;
        private QuarorioComboBoxWithToolTip cmbValue;
    }
}
