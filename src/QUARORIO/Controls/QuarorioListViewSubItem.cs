/*
 * Serves as a base control for one cell of a list view row. It owns a tooltip and three click
 * events that derived cells raise through the protected Send methods, and the row turns its
 * tooltip on or off through ShowToolTips.
 */
namespace QUARORIO.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class QuarorioListViewSubItem : UserControl
    {
        #region // Public Properties //
        /// <summary>
        /// Reads and writes the tooltip's Active flag, so turning it off hides tips without
        /// clearing their texts.
        /// </summary>
        public virtual bool ShowToolTips
        {
            get
            {
                return mToolTip.Active;
            }
            set
            {
                mToolTip.Active = value;
            }
        }
        #endregion

        #region //Member Variables
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected, so derived cells can assign tooltip texts to their own controls.
        /// </summary>
        protected ToolTip mToolTip;
        #endregion

        #region // Event Declarations //
        public event EventHandler SubItemClickedEvent;
        public event MouseEventHandler SubItemMouseClickedEvent;
        public event MouseEventHandler ButtonSubItemMouseClickedEvent;
        #endregion

        #region // Constructor/Destructor //
        public QuarorioListViewSubItem()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }
        #endregion

        #region // Non-Auto Generated Methods //
        /// <summary>
        /// Each Send method raises its event with this cell as sender, and only when a handler is
        /// attached.
        /// </summary>
        protected void SendSubItemClickedEvent()
        {
            if (SubItemClickedEvent != null)
            {
                SubItemClickedEvent(this, new EventArgs());
            }
        }

        protected void SendSubItemMouseClickedEvent(MouseEventArgs e)
        {
            if (SubItemMouseClickedEvent != null)
            {
                SubItemMouseClickedEvent(this, e);
            }
        }

        protected void SendButtonSubItemMouseClickedEvent(MouseEventArgs e)
        {
            if (ButtonSubItemMouseClickedEvent != null)
            {
                ButtonSubItemMouseClickedEvent(this, e);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The tooltip appears after 500 milliseconds and, through ShowAlways, even when the form
        /// is not active.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // mToolTip
            // 
            this.mToolTip.AutoPopDelay = 0;
            this.mToolTip.InitialDelay = 500;
            this.mToolTip.ReshowDelay = 0;
            this.mToolTip.ShowAlways = true;
            // 
            // QuarorioListViewSubItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QuarorioListViewSubItem";
            this.Size = new System.Drawing.Size(217, 27);
            this.ResumeLayout(false);
        }
        #endregion


    }
}
