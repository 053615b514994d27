using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Localized.Resources;

namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// Progress window that marshals every update to the caller's thread. While its message filter
	/// is registered, it swallows mouse input meant for other windows of the thread.
	/// </summary>
	public class ProgressDialog :
		Form,
		IMessageFilter, IProgressDialog
	{
		#region Private Fields

		private Form _caller;
		private bool _allowCancel;
		private bool _pleaseAbort;
		private bool _finished;
		private readonly bool _removeOldProgressMessage;
		private bool _isSetupDone;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.ProgressBar _progressBar;
		private System.Windows.Forms.Label _operationLabel;
		private System.Windows.Forms.TextBox _operationDetailLabel;

		#endregion

		/// <summary>
		/// Sets or returns a boolean value that determines if the progress dialog will
		/// intercept mouse input intended for other windows of the application.
		/// </summary>
		public bool FilterMessages
		{
			// When false, every message passes even while the filter is still registered.
			set { _filterMessages = value; }
			get { return _filterMessages; }
		}

		public bool IsSetupDone
		{
			get { return _isSetupDone; }
		}

		#region Types

        private Cursor _priorCursor = Cursors.Default;
		private bool _filterMessages = true;

		public class ProgressEventArgs : EventArgs
		{
			private double _progress;

			public double Progress
			{
				get { return _progress; }
				set { _progress = value; }
			}

			public string Message
			{
				get { return _message; }
				set { _message = value; }
			}

			private string _message = string.Empty;
		}

		#endregion

		public ProgressDialog()
		{
			InitializeComponent();
			QATools.Namer.ApplyTo(this);
		}
		public ProgressDialog(bool removeOldProgressMessage)
		{
			InitializeComponent();
			_removeOldProgressMessage = removeOldProgressMessage;
			QATools.Namer.ApplyTo(this);
		}

		
		public ProgressDialog(ProgressBarStyle progressBarStyle, bool removeOldProgressMessage)
		{
			InitializeComponent();
			_progressBar.Style = progressBarStyle;
			_removeOldProgressMessage = removeOldProgressMessage;
		}

		#region IProgressDisplay Members

		/// <summary>
		/// Gets a value indicating whether the user has asked the operation 
		/// to be aborted.
		/// </summary>
		public bool Aborted { get { return _pleaseAbort; } }

		/// <summary>
		/// "Arms" the ProgressDialog.
		/// 
		/// Arguments:
		/// 
		/// caller: The Window that is the "parent" of the ProgressDialog.  If
		/// null, the first open form of the application will be used. Modal dialogs
		/// should use the dialog as the caller (i.e. make it call this function), and
		/// pass 'this' as the "parent" window for caller. 
		/// 
		/// msg1: The first message to display.
		/// 
		/// allowCancel: Determines if the ProgressDialog will display a Cancel
		/// button.
		/// </summary>
		public void SetupAndShow(Form caller, string msg1, bool allowCancel)
		{
			// Setup runs once per instance. Later calls return without doing anything.
			if (_isSetupDone)
				return;

			_isSetupDone = true;

			// Setup is already marked done here, so returning for lack of an open form still
			// blocks any later setup call.
			if (caller == null)
			{
				if (Application.OpenForms.Count == 0)
					return;

				caller = Application.OpenForms[0];
			}
			else
			{
				// Only an explicitly passed caller becomes Owner. The fallback first open form
				// does not.
				this.Owner = caller;
			}

			this._caller = caller;            
            // Posted to the caller's thread, so this may be called from any thread and returns
            // before the dialog appears. The caller needs a window handle.
            _caller.BeginInvoke(new EventHandler
                                    (
                                        delegate
                                        {
                                            // Message filters belong to the thread that adds them,
                                            // so this must run on the caller's UI thread.
                                            Application.AddMessageFilter(this);
                                            _allowCancel = allowCancel;
                                            _cancelButton.Visible = allowCancel;
                                            _cancelButton.Enabled = allowCancel;
                                            if (msg1 != string.Empty)
                                                SetProcessMessage(msg1);
                                            _progressBar.Value = 0;
                                            // Without a Cancel button the dialog shrinks by that
                                            // button's height.
                                            if (!allowCancel)
                                                Height -= _cancelButton.Height;
                                            bool cancel = false;
                                            // Percent 0 and a null message show the window without
                                            // touching the bar or the log.
                                            ShowProgress(0, null, ref cancel);
                                            _priorCursor = caller.Cursor;
                                        }
                                        )
                            );
		}

		public void ShowProgress(double percent, string displayValue)
		{
			bool cancel = false;
			ShowProgress(percent, displayValue, ref cancel);
		}

		/// <summary>
		/// Updates the progress dialog on the thread of the caller.
		/// </summary>
		/// <param name="percent">Indicates the progress percent complete (0 - 100).
		/// Values not greater than 0 leave the progress bar unchanged.</param>
		/// <param name="displayValue">A message to display indicating the actual
		/// task being performed.</param>
		/// <param name="cancel">Determines if the operation should be canceled.</param>
		public void ShowProgress(double percent, string displayValue, ref bool cancel)
		{
			// Once abort is requested, every call reports cancel = true and posts no further
			// update.
			if (_pleaseAbort)
			{
				cancel = true;
				return;
			}
			// A caller passing cancel = true requests the abort itself. This call's update is
			// still shown.
			if (cancel) 
				_pleaseAbort = true;
			
			// Without a caller there is no thread to show the dialog on, so nothing is shown.
			if (_caller == null)
				return;

			ProgressEventArgs ea = new ProgressEventArgs();
			ea.Progress = percent;
			ea.Message = displayValue;

			if (_caller.InvokeRequired)
			{
				// BeginInvoke does not wait, so several updates may be queued when OnFinish runs.
				_caller.BeginInvoke(
					new ProgressDelegate(OnShowProgress),
					new object[] {this, ea});
			}
			else
			{
				OnShowProgress(this, ea);
			}
		}

		/// <summary>
		/// IMessageFilter implementation.  This method is called for each
		/// message posted to the application, and it filters out mouse
		/// messages unless they are meant for the visible ProgressDialog
		/// or its cancel button, so the rest of the application can't be
		/// used while the progress is shown.
		/// </summary>
		/// <param name="m">The message.</param>
		/// <returns>Returns false unless the query determines the message
		/// should be filtered.</returns>
		public bool PreFilterMessage(ref Message m)
		{
			if (!_filterMessages)
				return false;

			// Mouse messages only...
			bool intraObject = true;

			if (m.Msg == WindowMessages.WM_MOUSEACTIVATE ||
				m.Msg == WindowMessages.WM_MOUSEFIRST ||
				m.Msg == WindowMessages.WM_MOUSEMOVE ||
				m.Msg == WindowMessages.WM_LBUTTONDBLCLK ||
				m.Msg == WindowMessages.WM_RBUTTONDOWN ||
				m.Msg == WindowMessages.WM_RBUTTONUP ||
				m.Msg == WindowMessages.WM_RBUTTONDBLCLK ||
				m.Msg == WindowMessages.WM_MBUTTONDOWN ||
				m.Msg == WindowMessages.WM_MBUTTONUP ||
				m.Msg == WindowMessages.WM_MBUTTONDBLCLK ||
				m.Msg == WindowMessages.WM_MOUSELAST ||
				m.Msg == WindowMessages.WM_LBUTTONDOWN ||
				m.Msg == WindowMessages.WM_LBUTTONUP)
			{
				intraObject = false;
			}

			// Swallows only the listed mouse messages. Mouse input reaches only the visible
			// dialog's own window and its cancel button, not the log or the bar. While the dialog
			// is hidden or disposed, every listed mouse message is swallowed.
			return !intraObject &&
				   !(this.Visible &&
				   !this.IsDisposed &&
				   (m.HWnd == this.Handle ||
					m.HWnd == _cancelButton.Handle));
		}

		#region Delegates

		private delegate void OnFinishDelegate(int waitTimeInMiliseconds);

		public delegate void ProgressDelegate(object sender, ProgressEventArgs e);

		#endregion        

		/// <summary>
		/// Called by caller when it is done.  This would typically be called
		/// from an event sink owned by the client's code, or can be called directly
		/// when the client is done using the control.
		/// </summary>
		public void Finish(int waitTimeInMiliseconds = 1000)
        {
            if (_caller != null && _caller.InvokeRequired)
            {
                // Re-enters on the caller's thread, where the filter was registered and the
                // controls live.
                _caller.BeginInvoke(
                    new OnFinishDelegate(OnFinish), waitTimeInMiliseconds);
                return;
            }
            OnFinish(waitTimeInMiliseconds);
        }

		/// <summary>
		/// Makes the dialog go away.
		/// </summary>
        private void OnFinish(int waitTimeInMiliseconds)
        {
            try
            {
                // Removes the handler that cancels every close, so the dialog can go away.
                this.FormClosing -= Form1_FormClosing;
                // Any updates still queued become no-ops.
                _finished = true;
                _cancelButton.Enabled = false;
                AddProcessMessage(global::QUARORIO.Localized.Resources.Properties.Resources.Ellipsis);

                // Lets the ellipsis paint before Sleep blocks the UI thread for the wait time.
                Application.DoEvents();
                if (waitTimeInMiliseconds > 0)
                {
                    Thread.Sleep(waitTimeInMiliseconds);
                }

                Hide();

                // Mouse input to other windows resumes only from here on.
                Application.RemoveMessageFilter(this);

                if (_caller != null)
                {
                    _caller.Cursor = Cursors.Arrow;
                    _caller.BringToFront();
                }
                this.Owner = null;
                return;
            }
            catch (Exception exp)
            {
                return;
            }
            finally
            {
                // Runs on every path, so an instance cannot be shown again after Finish. An
                // exception above is discarded.
                Dispose();
            }
		}
		#endregion

		#region Event Sinks

		private void eCancel_Click_1(object sender, EventArgs e)
		{
			// Disabling the button logs the TryCancel line only once. The flag is reported through
			// ShowProgress.
			_cancelButton.Enabled = false;
			AddProcessMessageLine(global::QUARORIO.Localized.Resources.Properties.Resources.TryCancel);
			_pleaseAbort = true;
		}

		/// <summary>
		/// The client (or internal) call back method on the UI thread that 
		/// actually performs the update of the controls.
		/// </summary>
		void OnShowProgress(object sender, ProgressEventArgs e)
		{
			if (_finished)
				return;

			TopMost = true;
            // Every update blocks the UI thread for at least 50 ms.
            Thread.Sleep(50);

			double progress = e.Progress;
			string message = e.Message;

			if (progress > 0)
			{
				try
				{
					// The cast truncates, so 42.9 shows as 42. A value the bar rejects throws, and
					// the exception is ignored, so the bar keeps its old value.
					_progressBar.Value = (int)progress;
				}
				catch
				{}
			}

			if (message != null)
			{
				// The constructor flag chooses between appending a line and replacing the whole
				// log.
				if (!_removeOldProgressMessage)
					AddProcessMessageLine(message);
				else
					SetProcessMessage(message);
			}
            _operationDetailLabel.SelectionStart = _operationDetailLabel.Text.Length;
            _operationDetailLabel.ScrollToCaret();
			// Only the first update shows the window and moves focus to Cancel.
			if (!Visible && !IsDisposed)
			{
				Show();

				// When the progress dialog is visible, the
				// caller shouldn't be interactive.
				Cursor = Cursors.WaitCursor;

				if (_cancelButton.Visible)
					_cancelButton.Focus();
			}

            // Pumps messages so the dialog repaints and a Cancel click is seen when the work runs
            // on this same thread.
            Application.DoEvents();
		}

		/// <summary>
		/// Clears the ProcessLabel and adds the message
		/// </summary>
		/// <param name="message"></param>
        private void SetProcessMessage(string message)
        {
            message = string.Format(global::QUARORIO.Localized.Resources.Properties.Resources.SentenceFormat, string.Empty, message); ;
            _operationDetailLabel.Text = message;
        }

        private void AddProcessMessageLine(string message)
        {
            if (!string.IsNullOrEmpty(_operationDetailLabel.Text))
            {
                // Two passes with SentenceFormat: first the new line with the message, then the
                // existing log with that result. An empty log takes the message unformatted.
                message = string.Format(global::QUARORIO.Localized.Resources.Properties.Resources.SentenceFormat, Environment.NewLine, message);
                message = string.Format(global::QUARORIO.Localized.Resources.Properties.Resources.SentenceFormat, _operationDetailLabel.Text, message);
            }
            _operationDetailLabel.Text = message;
            _operationDetailLabel.SelectionStart = message.Length;
            _operationDetailLabel.ScrollToCaret();
        }

        private void AddProcessMessage(string message)
        {
            // Same as AddProcessMessageLine but without a line break.
            if (!string.IsNullOrEmpty(_operationDetailLabel.Text))
            {                
                message = string.Format(global::QUARORIO.Localized.Resources.Properties.Resources.SentenceFormat, _operationDetailLabel.Text, message);
            }
            _operationDetailLabel.Text = message;
            _operationDetailLabel.SelectionStart = message.Length;
            _operationDetailLabel.ScrollToCaret();
        }

        private void ProgressDialog_Load(object sender, EventArgs e)
        {

        }

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{		
			// Every close is refused until OnFinish removes this handler.
			e.Cancel = true;
		}
		#endregion

		#region Windows Designer Generated Code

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            this._cancelButton = new System.Windows.Forms.Button();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._operationLabel = new System.Windows.Forms.Label();
            this._operationDetailLabel = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            this._cancelButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.eCancel_Click_1);
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this._progressBar.Value = 100;
            // 
            // _operationLabel
            // 
            resources.ApplyResources(this._operationLabel, "_operationLabel");
            this._operationLabel.Name = "_operationLabel";
            // 
            // _operationDetailLabel
            // 
            this._operationDetailLabel.BackColor = System.Drawing.Color.White;
            this._operationDetailLabel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this._operationDetailLabel, "_operationDetailLabel");
            this._operationDetailLabel.Name = "_operationDetailLabel";
            this._operationDetailLabel.ReadOnly = true;
            // 
            // ProgressDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._operationDetailLabel);
            this.Controls.Add(this._operationLabel);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.ProgressDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
