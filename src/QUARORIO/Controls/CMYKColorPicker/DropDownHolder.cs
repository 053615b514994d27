using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.Controls.CMYKColorPicker
{
	/// <summary>
	/// Borderless pop-up that hosts one drop-down control at a time and keeps its own size two
	/// pixels larger than that control in each direction.
	/// </summary>
	internal class DropDownHolder : Form
	{
        private Control currentControl;

        public DropDownHolder()
        {
            this.currentControl = null;
            this.Text = string.Empty;
            // Manual placement lets the caller position the pop-up next to the control that opened
            // it.
            this.StartPosition = FormStartPosition.Manual;

            this.ShowInTaskbar = false;
            this.ControlBox = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Visible = false;
            
            QATools.Namer.ApplyTo(this);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropDownHolder));
            // 
            // DropDownHolder
            // 
            this.SuspendLayout();

            resources.ApplyResources(this, "$this");

            this.Name = "DropDownHolder";
            this.ResumeLayout(false);
        }

        #region Host Window Control
        /// <summary>
        /// Gets a reference to the hosted control within this DropDownHolder.
        /// </summary>
        public virtual Control Component
        {
            get
            {
                return this.currentControl;
            }
        }
        
        /// <summary>
        /// Processes window messages while this DropDown is visible.
        /// This method does not return until the DropDown is closed.
        /// </summary>
        public void DoModalLoop()
        {
            // Pumps messages until something hides the window (Escape, deactivation, a left click
            // or closing), so the caller blocks here while the pop-up stays responsive.
            while (this.Visible == true)
                System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Set focus on the contained control if it is visible.
        /// </summary>
        public virtual void FocusComponent()
        {
            if (this.currentControl != null && this.Visible == true)
            {
                currentControl.Focus();
            }
        }

        /// <summary>
        /// Sets the control that is to be hosted in this DropDownHolder.
        /// </summary>
        /// <param name="control">
        /// The control to place in the DropDownHolder.
        /// </param>
        public virtual void SetComponent(Control control)
        {
            if (this.currentControl != null)
            {
                // The previous control is removed before the new one is added, so at most one
                // control is ever hosted.
                this.Controls.Remove(this.currentControl);
                this.currentControl = null;
            }

            if (control != null)
            {
                this.Controls.Add(control);
                // Two pixels are added to each dimension; SetBoundsCore below adds the same two,
                // so the sizes agree whichever path sets them.
                this.Size = new Size(2 + control.Width, 2 + control.Height);
                control.Location = new Point(0, 0);

                control.Visible = true;

                this.currentControl = control;
                // The handler keeps the holder in step when the hosted control changes size later
                // on.
                this.currentControl.Resize += new System.EventHandler(this.OnCurrentControlResize);
            }

            // With no control hosted the holder is disabled, so passing null leaves an empty,
            // inert window.
            this.Enabled = (this.currentControl != null);
        }

        /// <summary>
        /// A method that allows the parent DropDown to notify its content about
        /// system colors changed.
        /// </summary>
        public void SystemColorChanged()
        {
            this.OnSystemColorsChanged(EventArgs.Empty);
        }
        #endregion Host Control Window

        #region Controls containing and resizing
        /// <summary>
        /// Adjusts the size of the DropDownHolder to the hosted control after
        /// the control has changed its size.
        /// </summary>
        /// <param name="o">
        /// The hosted control that was resized.
        /// </param>
        /// <param name="e">
        /// This parameter can be null, and should be ignored.
        /// </param>
        private void OnCurrentControlResize(object o, System.EventArgs e)
        {
            if (this.currentControl != null)
            {
                // The old width is captured before resizing so the growth can be worked out
                // afterwards.
                int holderWidth = this.Width;

                this.Size = new Size(2 + this.currentControl.Width, 2 + this.currentControl.Height);
                
                if (this.currentControl.RightToLeft == RightToLeft.No)
                {
                    // For left-to-right content the holder is shifted left by the growth, keeping
                    // its right edge fixed; growing from 100 to 140 wide moves Left back by 40.
                    this.Left -= (this.Width - holderWidth);
                }
            }
        }

        #endregion Reactions to Control Resizes

        #region Window Annoyances
        /// <summary>
        /// Hides the dropdown when it is closed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            if (this.Visible == true)
            {
                this.Visible = false;
            }
            
            base.OnClosed(e);
        }

        /// <summary>
        /// Hides the dropdown when it loses activation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDeactivate(EventArgs e)
        {
            if (this.Visible == true)
            {
                this.Visible = false;
            }
            
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Override mouse-down action to do the same thing on a body click as exiting the
        /// client area of the popup with a mouse-click.
        /// </summary>
        /// <param name="e">Standard mouse event data</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left click on the holder body releases the hosted control before hiding, as a
                // click outside the pop-up would.
                this.SetComponent(null);
                this.Visible = false;
            }
            base.OnMouseDown(e);
        }
        
        /// <summary>
        /// Hides the DropDown when Escape is pressed without modifier keys.
        /// </summary>
        /// <param name="key">The key that triggered this event.</param>
        /// <returns>If this event was handled by this window.</returns>
        protected override bool ProcessDialogKey(Keys key)
        {
            // Only a bare Escape closes the pop-up; Shift, Ctrl or Alt combined with Escape go to
            // the base handling.
            if (((key & (Keys.Shift | Keys.Control | Keys.Alt)) == Keys.None) &&
                ((key & Keys.KeyCode) == Keys.Escape))
            {
                this.Visible = false;
                return true;
            }
        
            return base.ProcessDialogKey(key);
        }
        #endregion

        #region The Work Horses
      /// <summary>
		/// This method keeps the picker window sized to the hosted control.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="specified"></param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
            if (this.currentControl != null)
            {
                // Every bounds change is passed to the hosted control first, and the holder then
                // takes the size the control actually accepted, so the control's own limits win.
                currentControl.SetBounds(0, 0, width - 2, height - 2);
                width = this.currentControl.Width;
                height = this.currentControl.Height;
                // A ListBox can collapse to zero height; one item height is forced so the pop-up
                // never becomes zero-height.
                if (height == 0 && this.currentControl is ListBox)
                {
                    height = ((ListBox)this.currentControl).ItemHeight;
                    this.currentControl.Height = height;
                }

                width += 2;
                height += 2;
            }
            base.SetBoundsCore (x, y, width, height, specified);
		}
        #endregion
    }
}
