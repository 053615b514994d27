/*
 * Shows Value in a read-only text box beside a button that edits it through a type editor named at
 * runtime by EditControlTypeName. A click, or ClickBrowse, creates that editor by reflection. It
 * passes the editor a new service provider and the current value, then stores the result back
 * through Value, which refreshes the text. Key presses from both child controls are raised as this
 * control's KeyPress.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Control used for displaying the BrowseButton control
    /// </summary>
    public class ButtonEditControl : UserControl
    {
        private object _value;
        private String _editControlTypeName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.TextBox txtValue;

        public String EditControlTypeName
        {
            get
            {
                return _editControlTypeName;
            }
            set
            {
                _editControlTypeName = value;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                SetTextValue(value);
            }
        }

        private void SetTextValue(object value)
        {
            if (value != null)
            {
                txtValue.Text = value.ToString();
            }
            else
            {
                txtValue.Text = String.Empty;
            }
        }

        private void InitData()
        {
            Dock = DockStyle.Fill;

            DoubleBuffered = true;

            // Read-only, so the text changes only through Value.
            this.txtValue.ReadOnly = true;

            this.btnEdit.Click += new System.EventHandler(OnButtonClicked);
        }

        public ButtonEditControl()
            : base()
        {
            InitializeComponent();

            InitData();
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public void ClickBrowse()
        {
            // OnButtonClicked ignores both arguments, so a null sender is fine.
            this.OnButtonClicked(null, new EventArgs());
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        protected virtual void OnButtonClicked(object sender, EventArgs e)
        {
            // EditControlTypeName must be set before a click: Type.GetType throws if the name
            // cannot be resolved, and the cast throws if the type is not a GMGUITypeEditor. The
            // type also needs a public parameterless constructor.
            GMGUITypeEditor typeEditor = (GMGUITypeEditor)Activator.CreateInstance(Type.GetType(_editControlTypeName, true));
            QUARORIOServiceProvider serviceProvider = new QUARORIOServiceProvider();

            // Goes through the Value setter so the text box shows the editor's result; a null
            // result shows empty text.
            this.Value = typeEditor.EditValue(serviceProvider, _value);
        }

        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }


        private void btnEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonEditControl));
            this.btnEdit = new System.Windows.Forms.Button();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnEdit_KeyPress);
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            this.txtValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValue_KeyPress);
            // 
            // ButtonEditControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.btnEdit);
            this.Name = "ButtonEditControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
