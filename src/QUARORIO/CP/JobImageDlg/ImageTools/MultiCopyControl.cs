/*
 * A panel in the image dialog that adds a chosen number of copies of the selected frames to the
 * job. Init binds it to a dialog controller. Activate and DeActivate register it with the
 * controller's GUI updater, which calls UpdateData. RefreshControls rebuilds the frame list from
 * the current selection and enables the control only when at least one frame is selected. Applying
 * sets a copy operation on the job and triggers it through the bundler, while a progress dialog
 * stays open until Bundler_OnEndUpdate sees the update end or an abort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP;

using BasicTools.Help;


using CPTools.ProductInfo;

using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;

using QUARORIO.Dialog;

using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.Attributes;

using QUARORIO.CP.Validation;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Revulytics;




namespace QUARORIO.CP.JobImageDlg.ImageTools
{
	[QUARORIOContextHelp("18")]
	public partial class MultiCopyControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
	{
		#region Members

	    /// <summary>
	    /// Set by Init, and Activate needs it. GetSelection and the apply handler return early
	    /// while it is null.
	    /// </summary>
	    private IDialogController<IJobElement> _dialogController;

		private Guid _controlID = new Guid("{868C0F8E-211D-4dfb-816A-CD40C8A1B15D}");

		/// <summary>
		/// Holds only ImagesX, added in the constructor and exposed through GroupIDList.
		/// </summary>
		private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

		/// <summary>
		/// Frames kept by the last refresh. The apply handler copies each one.
		/// </summary>
		private IList<IJobElement> _selectedFrames = new List<IJobElement>();

		/// <summary>
		/// Non-null only while a copy is running. The apply handler sets it and refuses to start
		/// another copy while it is set, and Bundler_OnEndUpdate clears it.
		/// </summary>
		private ProgressDialog _progressDialog;

		#endregion

		#region Constructors

		public MultiCopyControl()
		{
			InitializeComponent();

            // Stays disabled until a refresh finds a selected frame.
            Enabled = false;

			_groupIDList.Add(UpdateGroup.ImagesX);
		}

		#endregion

		#region Properties

		public Guid ControlID
		{
			get
			{
				return _controlID;
			}
		}

		public List<UpdateGroup> GroupIDList
		{
			get
			{
				return _groupIDList;
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public bool UICheckerEnable
		{
			get { return true; }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// The filter is ignored, so every update rereads the whole selection.
		/// </summary>
		public void UpdateData(List<Guid> filter)
		{
			RefreshControls(this, new EventArgs());
		}

  
		#endregion

		#region Methods

		public void Init(IDialogController<IJobElement> controller)
		{
            _dialogController = controller;

            // The distance fields start from the system image placement values, with the default
            // unit as label until a refresh shows the first frame's layout unit.
            _stringEditDistX.Value = _dialogController.CPSystem.ImagePlacement.DistanceX;
            _stringEditDistY.Value = _dialogController.CPSystem.ImagePlacement.DistanceY;

		    _stringEditDistX.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
		    _stringEditDistY.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
		}

		public void Activate()
		{
			_dialogController.GUIUpdater.LogIn(this);

			_dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.DlgImage, EventName.MultiCopy);
		}

		public void DeActivate()
		{
			_dialogController.GUIUpdater.LogOut(this);
		}

		void PrivateDispose()
		{
			if (_progressDialog != null)
				_progressDialog.Dispose();
		}

		void RefreshControls(object sender, EventArgs e)
		{
		    // A null result means there is no handle yet, so the refresh waits for HandleCreated.
		    // True means the call came from another thread, so it is re-posted to the UI thread.
		    bool? invokeCheck = InvokeCheck.InvokeRequiredShort(this);
		    if (invokeCheck == null)
		    {
                HandleCreated += OnHandleCreated;
		        return;
		    }
		    if ((bool) invokeCheck)
		    {
		        BeginInvoke(new EventHandler(RefreshControls), sender, e);
		        return;
		    }

		    _selectedFrames.Clear();

			var selList = GetSelection();
			if (selList == null)
			{
				Enabled = false;
				return;
			}

			// Only frames are kept. For example, two frames and one other element selected leaves
			// two entries.
			foreach (var elem in selList)
				if (elem is IFrame)
					_selectedFrames.Add(elem);

			if (_selectedFrames.Count <= 0)
			{
				Enabled = false;
				return;
			}

			Enabled = true;

			// The unit label comes from the first selected frame's layout only.
			var unitString = _selectedFrames[0].Layout.GetLayoutUnit(_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString();
			
			_stringEditDistX.DisplayString = unitString;
            _stringEditDistY.DisplayString = unitString;
		}

        private void OnHandleCreated(object sender, EventArgs e)
        {
            // Unsubscribing first makes each deferral run the refresh once.
            HandleCreated -= OnHandleCreated;
            RefreshControls(sender, e);
        }

        private IList<IJobElement> GetSelection()
		{
			if (_dialogController == null)
				return null;

			IList<IJobElement> list = new List<IJobElement>();
			// A failed call and an empty selection both come back as null, so callers treat them
			// alike.
			var res = _dialogController.SelectionProvider.GetSelection(ref list);

			if (res.Succeeded == false ||
				list.Count <= 0)
				return null;

			return list;
		}

		void Bundler_OnEndUpdate(Dictionary<UpdateGroup, List<IJobElement>> updateList, bool hasMoreUpdates)
		{
			if (_progressDialog == null)
				return;

			// A null update list counts as finished. Otherwise the copy is still running while the
			// batch contains ImagesPartX. On finish or user abort, the data root is synced, the
			// dialog is closed, and the handler is removed.
			var abort = true;

			if (updateList != null)
				abort = !updateList.ContainsKey(UpdateGroup.ImagesPartX);

			if (abort || _progressDialog.Aborted)
			{
				SyncReflector.DoSync(_dialogController.SelectionProvider.DataRoot);
				_progressDialog.Finish(1000);
				_progressDialog = null;
                _dialogController.Bundler.OnEndUpdate -= Bundler_OnEndUpdate;
			}
		}

		/// <summary>
		/// Adds the given number of copies of every selected frame to the job and places the job
		/// again. The copying runs as the job's pending operation when the bundler processes the
		/// JobElementOperation group; Bundler_OnEndUpdate closes the progress dialog.
		/// </summary>
		void _buttonApply_Click(object sender, EventArgs e)
		{
			if (_dialogController == null || _progressDialog != null || _selectedFrames.Count <= 0)
				return;

			var job = _dialogController.SelectionProvider.DataRoot as IJob;
			// The cast drops any fraction. The copies field has no decimal places and a maximum of
			// 100.
			var copies = (int)_stringEditCopies.Value;
			if (job == null || copies <= 0)
				return;

			// Every frame gets the same count. For example, three frames and 4 copies give three
			// entries of 4.
			IDictionary<IFrame, int> framesToCopy = new Dictionary<IFrame, int>();
			foreach (var elem in _selectedFrames)
				framesToCopy[(IFrame)elem] = copies;

			_progressDialog = new ProgressDialog();
			_progressDialog.SetupAndShow(FindForm(), QUARORIO.Localized.Resources.Properties.Resources.MultiCopy, true);
			// Subscribing before ParameterChange ensures the end of this update is seen.
			_dialogController.Bundler.OnEndUpdate += Bundler_OnEndUpdate;

			((QUARORIO.Caching.JobElements.IJobElementOperation)job).SetOperation(
				new QUARORIO.Caching.JobElements.JobElementOperationDelegate(_dialogController.CPSystem.JobManager.CopyAndAddFramesOperation),
				_progressDialog.ShowProgress, new List<UpdateGroup>(), job, framesToCopy);
			_dialogController.Bundler.ParameterChange(this, new QUARORIO.CP.Proxy.ProxyArgs(job, UpdateGroup.JobElementOperation, 0));
		}

		#endregion

		#region Override Methods

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 opens context help and is consumed; other keys go to the base handling.
			if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.ShowContextHelp(this, this);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposes a progress dialog left open by a copy that has not finished.
				PrivateDispose();
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _panelLeft;
		private System.Windows.Forms.Label _labelCopies;
		private System.Windows.Forms.Panel _panelRight;
		private System.Windows.Forms.Button _buttonApply;
		private System.Windows.Forms.Label _labelLeftHeader;
		private System.Windows.Forms.Label _labelDistY;
		private System.Windows.Forms.Label _labelDistX;
		private QUARORIO.Controls.StringEdit _stringEditCopies;
		private QUARORIO.Controls.StringEdit _stringEditDistY;
		private QUARORIO.Controls.StringEdit _stringEditDistX;
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiCopyControl));
			this._panelLeft = new System.Windows.Forms.Panel();
			this._stringEditCopies = new QUARORIO.Controls.StringEdit();
			this._buttonApply = new System.Windows.Forms.Button();
			this._labelLeftHeader = new System.Windows.Forms.Label();
			this._labelCopies = new System.Windows.Forms.Label();
			this._panelRight = new System.Windows.Forms.Panel();
			this._stringEditDistY = new QUARORIO.Controls.StringEdit();
			this._stringEditDistX = new QUARORIO.Controls.StringEdit();
			this._labelDistY = new System.Windows.Forms.Label();
			this._labelDistX = new System.Windows.Forms.Label();
			this._panelLeft.SuspendLayout();
			this._panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelLeft
			// 
			this._panelLeft.Controls.Add(this._stringEditCopies);
			this._panelLeft.Controls.Add(this._labelLeftHeader);
			this._panelLeft.Controls.Add(this._labelCopies);
			resources.ApplyResources(this._panelLeft, "_panelLeft");
			this._panelLeft.Name = "_panelLeft";
			// 
			// _stringEditCopies
			// 
			this._stringEditCopies.BackColor = System.Drawing.Color.White;
			this._stringEditCopies.DecimalPlaces = 0;
			this._stringEditCopies.DisplayString = "x";
			this._stringEditCopies.ForeColor = System.Drawing.Color.Black;
			this._stringEditCopies.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this._stringEditCopies, "_stringEditCopies");
			this._stringEditCopies.MaxVal = 100D;
			this._stringEditCopies.Name = "_stringEditCopies";
			this._stringEditCopies.ReadOnly = false;
			this._stringEditCopies.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _buttonApply
			// 
			this._buttonApply.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
			resources.ApplyResources(this._buttonApply, "_buttonApply");
			this._buttonApply.Name = "_buttonApply";
			this._buttonApply.UseVisualStyleBackColor = true;
			this._buttonApply.Click += new System.EventHandler(this._buttonApply_Click);
			// 
			// _labelLeftHeader
			// 
			resources.ApplyResources(this._labelLeftHeader, "_labelLeftHeader");
			this._labelLeftHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
			this._labelLeftHeader.Name = "_labelLeftHeader";
			// 
			// _labelCopies
			// 
			resources.ApplyResources(this._labelCopies, "_labelCopies");
			this._labelCopies.Name = "_labelCopies";
			// 
			// _panelRight
			// 
			this._panelRight.Controls.Add(this._stringEditDistY);
			this._panelRight.Controls.Add(this._buttonApply);
			this._panelRight.Controls.Add(this._stringEditDistX);
			this._panelRight.Controls.Add(this._labelDistY);
			this._panelRight.Controls.Add(this._labelDistX);
			resources.ApplyResources(this._panelRight, "_panelRight");
			this._panelRight.Name = "_panelRight";
			// 
			// _stringEditDistY
			// 
			this._stringEditDistY.BackColor = System.Drawing.Color.White;
			this._stringEditDistY.DisplayString = "mm";
			this._stringEditDistY.ForeColor = System.Drawing.Color.Black;
			this._stringEditDistY.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this._stringEditDistY, "_stringEditDistY");
			this._stringEditDistY.Name = "_stringEditDistY";
			this._stringEditDistY.ReadOnly = false;
			this._stringEditDistY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _stringEditDistX
			// 
			this._stringEditDistX.BackColor = System.Drawing.Color.White;
			this._stringEditDistX.DisplayString = "mm";
			this._stringEditDistX.ForeColor = System.Drawing.Color.Black;
			this._stringEditDistX.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this._stringEditDistX, "_stringEditDistX");
			this._stringEditDistX.Name = "_stringEditDistX";
			this._stringEditDistX.ReadOnly = false;
			this._stringEditDistX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _labelDistY
			// 
			resources.ApplyResources(this._labelDistY, "_labelDistY");
			this._labelDistY.Name = "_labelDistY";
			// 
			// _labelDistX
			// 
			resources.ApplyResources(this._labelDistX, "_labelDistX");
			this._labelDistX.Name = "_labelDistX";
			// 
			// MultiCopyControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._panelRight);
			this.Controls.Add(this._panelLeft);
			resources.ApplyResources(this, "$this");
			this.Name = "MultiCopyControl";
			this._panelLeft.ResumeLayout(false);
			this._panelLeft.PerformLayout();
			this._panelRight.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
        #region IControlExtender

	    /// <summary>
	    /// Forwards the extender's handle state and HandleCreated event to the control's own.
	    /// </summary>
	    bool IControlExtender.IsHandleCreated => IsHandleCreated;

	    event EventHandler IControlExtender.HandleCreated
	    {
	        add { HandleCreated += value; }
	        remove { HandleCreated -= value; }
	    }

        #endregion

        public delegate void JobElementOperationDelegate();
    }
}
