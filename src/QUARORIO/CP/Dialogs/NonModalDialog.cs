/*
 * Shows a topmost tool window with a message and two buttons beside a related control, fading it
 * in and out on a timer instead of showing it modally. ShowFade places the window and starts the
 * timer, HideFade reverses the fade, and _fadeTimer_Tick steps Opacity in the direction held by
 * Checkinout. The first button only raises ClosingDialog, and the cancel button fades the window
 * out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// Summary description for NonModalDialog.
	/// </summary>
	public class NonModalDialog : Form
	{
		private Control _relatedControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _shakingDone;

		public event EventHandler ClosingDialog;
		private System.Windows.Forms.Timer _fadeTimer;
		/// <summary>
		/// Direction of the fade. It is true while fading in, and false while fading out or after a
		/// fade-in has finished.
		/// </summary>
		private bool Checkinout = true;

		private System.Windows.Forms.Label _messageTextBox;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Panel pButtons;

		public NonModalDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			QATools.Namer.ApplyTo(this);			
		}
		public string TitleEx
		{
			get
			{
				return this.Text;
			}
			set
			{
				// Puts value in front of the current caption rather than replacing it. With Text
				// "Info", setting "Job" gives "Job Info", and every later set adds another prefix.
				this.Text = string.Format("{0} {1}", value, this.Text);
			}
		}
		public Control RelatedControl
		{
			get
			{
				return this._relatedControl;
			}
			set
			{
				this._relatedControl = value;
			}
		}
		
		public string CustomTitle
		{
			set
			{
				this.Text = value;
			}
		}
		public string CustomMessage
		{
			get
			{
				return this._messageTextBox.Text;
			}
			set
			{
				this._messageTextBox.Text = value;
			}
		}
		public string CustomCancelText
		{
			get
			{
				return this._cancelButton.Text;
			}
			set
			{
				this._cancelButton.Text = value;
			}
		}
		public string CustomOKButtonText
		{
			get
			{
				return this._shakingDone.Text;
			}
			set
			{
				this._shakingDone.Text = value;
			}
		}

		private void _OKButton_Click(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void DontShowAgainNonModalDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Hide();
		}

		private void _shakingDone_Click(object sender, EventArgs e)
		{
			if(this.ClosingDialog != null)
			{
				this.ClosingDialog(this, new EventArgs());
			}
		}

		public void ShowFade()
		{
			// RelatedControl must be set first. The window opens 60 pixels to the right of, and 45
			// pixels above, the control's top-left corner on screen.
			this.Location = this._relatedControl.PointToScreen(Point.Empty)+ new Size(60, -45);
			this.Checkinout = true;
			this.Opacity = 0;
			this.Show();
			this._fadeTimer.Enabled = true;
		}
		public void HideFade()
		{
			// A window that is already fully faded needs no fade-out, so the timer is restarted
			// only while some opacity remains.
			if(Opacity>0)
			{
				this.Checkinout = false;
				this._fadeTimer.Enabled = true;
			}

		}
		private void _fadeTimer_Tick(object sender, EventArgs e)
		{
			if(!this.Checkinout)
			{
				// With the 50 ms interval, each tick changes Opacity by 0.1, so fading from 0.8 to
				// 0 takes about eight ticks before the form is hidden.
				this.Opacity-=this._fadeTimer.Interval / 500.0;
				if(this.Opacity>0)
				{
					this._fadeTimer.Enabled = true;
				}
				else
				{
					this._fadeTimer.Enabled = false;
					this.Hide();
				}
			}
			else
			{
				this.Opacity+=this._fadeTimer.Interval / 500.0;
				// Fade-in stops on the first tick that reaches 0.75 or more. In 0.1 steps that is
				// 0.8 after eight ticks, and the direction then flips to fading out.
				this._fadeTimer.Enabled = Opacity < 0.75;
				this.Checkinout = Opacity < 0.75;
			}
		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			HideFade();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NonModalDialog));
			this._shakingDone = new System.Windows.Forms.Button();
			this._fadeTimer = new System.Windows.Forms.Timer(this.components);
			this._messageTextBox = new System.Windows.Forms.Label();
			this._cancelButton = new System.Windows.Forms.Button();
			this.pButtons = new System.Windows.Forms.Panel();
			this.pButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// _shakingDone
			// 
			resources.ApplyResources(this._shakingDone, "_shakingDone");
			this._shakingDone.Name = "_shakingDone";
			this._shakingDone.UseVisualStyleBackColor = true;
			this._shakingDone.Click += new System.EventHandler(this._shakingDone_Click);
			// 
			// _fadeTimer
			// 
			this._fadeTimer.Interval = 50;
			this._fadeTimer.Tick += new System.EventHandler(this._fadeTimer_Tick);
			// 
			// _messageTextBox
			// 
			resources.ApplyResources(this._messageTextBox, "_messageTextBox");
			this._messageTextBox.BackColor = System.Drawing.Color.Transparent;
			this._messageTextBox.MaximumSize = new System.Drawing.Size(430, 0);
			this._messageTextBox.Name = "_messageTextBox";
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// pButtons
			// 
			this.pButtons.Controls.Add(this._cancelButton);
			this.pButtons.Controls.Add(this._shakingDone);
			resources.ApplyResources(this.pButtons, "pButtons");
			this.pButtons.Name = "pButtons";
			// 
			// NonModalDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ControlBox = false;
			this.Controls.Add(this.pButtons);
			this.Controls.Add(this._messageTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "NonModalDialog";
			this.Opacity = 0.5D;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.pButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
