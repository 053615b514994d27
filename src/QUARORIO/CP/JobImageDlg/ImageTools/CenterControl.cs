/*
 * A WinForms user control that moves the single selected frame of a job so that it sits centered
 * in the job's printable area, either horizontally or both horizontally and vertically, shifted by
 * user-entered backfill offsets. Init must run first to store the dialog controller. Activate then
 * registers the control with the GUI updater, whose UpdateData calls lead to RefreshControls.
 * RefreshControls runs on the UI thread, rebuilds the frame list, sets the backfill limits and
 * enables the control only when exactly one frame is selected. The two button handlers pass that
 * frame to CenterFrame, which writes new layout offsets.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CPTypes.System;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Boundaries;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Revulytics;
using Interfaces = QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
	#region ----------------------------------   CenterControl   ----------------------------------

	[QUARORIOContextHelp("18")]
	public class CenterControl : UserControl, QUARORIO.Dialog.IControlExtender, IDialogControlInit<Caching.Interfaces.IJobElement>
	{
		/// <summary>
		/// Update groups this control belongs to. The constructor fills it with FrameSize and
		/// FrameCollection, and the GroupIDList setter throws, so the list can only be read.
		/// </summary>
		private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
		/// <summary>
		/// Fixed identifier returned by ControlID; every instance reports the same value.
		/// </summary>
		private Guid _controlID = new Guid("{DCE28B4D-1DC7-46ba-B52B-B6DBEA30E551}");
		/// <summary>
		/// Set by Init. GetSelection and GetJobsPrintableArea return early while it is null.
		/// </summary>
		private IDialogController<Caching.Interfaces.IJobElement> _dialogController;
		/// <summary>
		/// Frames found by the last RefreshControls. The control stays enabled only when this holds
		/// exactly one entry, and the button handlers act on entry 0.
		/// </summary>
		private IList<Caching.Interfaces.IJobElement> _selectedFrames = new List<Caching.Interfaces.IJobElement>();

		private IContainer components;
		private System.Windows.Forms.Button _buttonCenterH;
		private System.Windows.Forms.Button _buttonCenterHandV;
		private System.Windows.Forms.Label _labelAutoPlacement;
		private System.Windows.Forms.Label _labelCenterH;
		private System.Windows.Forms.Label _labelCenterHandV;
		private System.Windows.Forms.Label _labelBackfillX;
		private System.Windows.Forms.Label _labelBackfillY;
		private QUARORIO.Controls.StringEdit _stringEditBackfillX;
		private QUARORIO.Controls.StringEdit _stringEditBackfillY;

		#region ---------------------------------------   Shared Part   ---------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		public CenterControl()
		{
			//Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Stays disabled until a refresh finds exactly one selected frame.
			this.Enabled = false;

			_groupIDList.Add(UpdateGroup.FrameSize);
			_groupIDList.Add(UpdateGroup.FrameCollection);
		}
		#endregion

		#region ---------------------------------   IControlExtender Members   ---------------------------------
		/// <summary>
		/// This function return the unique control ID
		/// </summary>
		public Guid ControlID
		{
			get
			{
				return _controlID;
			}
		}
		/// <summary>
		/// The list of update groups to which the control belongs to
		/// </summary>
		public List<UpdateGroup> GroupIDList
		{
			get
			{
				return _groupIDList;
			}
			set
			{
				// Group membership is fixed in the constructor, so assignment is rejected.
				throw new Exception("The method or operation is not implemented.");
			}
		}
		/// <summary>
		/// Set the enable/disable flag for UI checker.
		/// If the UI checker is enabled, please remember to disable the native control if license permission is not allowed
		/// </summary>
		public bool UICheckerEnable
		{
			get
			{
				return true;
			}
			set
			{
				// The getter always reports true, and assignment is rejected.
				throw new Exception("The method or operation is not implemented.");
			}
		}
		/// <summary>
		/// Update all the controls in the user control.
		/// Filter is a list of groupID to apply the update
		/// NOTE: only support use GUID
		/// </summary>
		/// <param name="filter"></param>
		public void UpdateData(List<Guid> filter)
		{
			// The filter is ignored, so every update request triggers a full refresh.
			RefreshControls(this, new EventArgs());
		}
		#endregion

		#region ---------------------------------   IDialogControlInit   ---------------------------------
		/// <summary>
		/// Init method must be invoked from outside of this class once before dialog will be shown
		/// </summary>
		/// <param name="controller"></param>
		public void Init(IDialogController<IJobElement> controller)
		{
			_dialogController = controller;
			// The system default unit is shown until RefreshControls replaces it with the frame
			// layout's unit.
			_stringEditBackfillX.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
			_stringEditBackfillY.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
		}
		#endregion

		#region ---------------------------------   Activate/Deactivate   ---------------------------------
		/// <summary>
		/// Must be called when the dialog will be shown
		/// </summary>
		public void Activate()
		{
			// Logging in makes the GUI updater deliver UpdateData calls. DeActivate must log out
			// again so the control stops receiving them.
			_dialogController.GUIUpdater.LogIn(this);
			_dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Dlg_Image, EventName.ImageCenterDlgOpen);
		}
		/// <summary>
		/// Must be called when the dialog will be closed
		/// </summary>
		public void DeActivate()
		{
			_dialogController.GUIUpdater.LogOut(this);
		}
		#endregion

		#region ---------------------------------   RefreshControls   ---------------------------------
		/// <summary>
		/// Update all controls depends on properties for a selected frame
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RefreshControls(object sender, EventArgs e)
		{
			// A null result leads to subscribing to HandleCreated, so the refresh is deferred
			// until a handle exists. A true result re-posts the call to the UI thread with
			// BeginInvoke.
			bool? invokes = InvokeCheck.InvokeRequiredShort(this);
			if (invokes == null)
			{
				this.HandleCreated += new EventHandler(OnHandleCreated);
				return;
			}
			else if (invokes == true)
			{
				this.BeginInvoke(new EventHandler(RefreshControls), sender, e);
				return;
			}

			// Clearing first means a failed or empty selection leaves no stale frame behind for
			// the button handlers.
			_selectedFrames.Clear();

			IList<Caching.Interfaces.IJobElement> selection = GetSelection();

			if (selection == null)
			{
				this.Enabled = false;
				return;
			}
			foreach (Caching.Interfaces.IJobElement element in selection)
			{
				// Non-frame elements are skipped. For example, a frame selected together with a
				// text element still counts as one frame.
				if (element is Caching.Interfaces.IFrame)
				{
					_selectedFrames.Add(element);
				}
			}
			// Zero frames or two or more frames disable the control.
			if (_selectedFrames.Count != 1)
			{
				this.Enabled = false;
				return;
			}

			this.Enabled = true;

			// On roll paper the vertical centering button and the Y backfill field are disabled.
			bool rollPaper = IsRollPaper();
			_buttonCenterHandV.Enabled = !rollPaper;
			_labelCenterHandV.Enabled = !rollPaper;
			_labelBackfillY.Enabled = !rollPaper;
			_stringEditBackfillY.Enabled = !rollPaper;


			// Both fields show the unit reported by the frame layout, resolved through the units
			// pool.
			string layoutUnit = _selectedFrames[0].Layout.GetLayoutUnit(_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString();
			_stringEditBackfillX.DisplayString = layoutUnit;
			_stringEditBackfillY.DisplayString = layoutUnit;

			RectangleF printableArea;
			// False keeps the job addons inside the area. The returned result is not checked, and
			// on error the area stays Empty, so the limits are then built from zero width and
			// height.
			GetJobsPrintableArea(false, out printableArea);

			float halfWidth = printableArea.Width / 2;
			float halfHeight = printableArea.Height / 2;
			double halfFrameWidth = _selectedFrames[0].Layout.Width / 2;
			double halfFrameHeight = _selectedFrames[0].Layout.Height / 2;

			// The limits keep the frame inside the area. For example, an area 200 wide and a frame
			// 50 wide give 100 - 25 = 75, so X is limited to the range -75 to 75.
			_stringEditBackfillX.MaxVal = (halfWidth - halfFrameWidth);
			_stringEditBackfillX.MinVal = (-halfWidth + halfFrameWidth);

			_stringEditBackfillY.MaxVal = (halfHeight - halfFrameHeight);
			_stringEditBackfillY.MinVal = (-halfHeight + halfFrameHeight);
		}
		/// <summary>
		/// Will be invoked, when the window's handle was created
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnHandleCreated(object sender, EventArgs e)
		{
			// Unsubscribing first makes the deferred refresh run only once per handle creation.
			this.HandleCreated -= new EventHandler(OnHandleCreated);
			RefreshControls(sender, e);
		}
		/// <summary>
		/// Return IList of IJobElementS that are selected
		/// </summary>
		/// <returns></returns>
		private IList<Caching.Interfaces.IJobElement> GetSelection()
		{
			if (_dialogController == null)
			{
				return null;
			}
			IList<Caching.Interfaces.IJobElement> list = new List<Caching.Interfaces.IJobElement>();
			IQuarorioResult result;
			result = _dialogController.SelectionProvider.GetSelection(ref list);
			// A failed call or an empty list both return null, which RefreshControls treats as no
			// selection.
			if (!result.Succeeded || list.Count <= 0)
			{
				return null;
			}
			return list;
		}
		/// <summary>
		/// Gets the printable area for the current job
		/// </summary>
		/// <param name="withoutJobAddons"></param>
		/// <param name="printableArea"></param>
		private IQuarorioResult GetJobsPrintableArea(bool withoutJobAddons, out RectangleF printableArea)
		{
			// The out value is Empty on every early error return.
			printableArea = RectangleF.Empty;

			if (_dialogController == null)
			{
				return QuarorioResultFactory.GetCustomError("CenterControl: Dialog controller missing");
			}

			//assume that the data root is the job
			Caching.Interfaces.IJobElement jobElement = _dialogController.SelectionProvider.DataRoot;
			Caching.Interfaces.IJob job = null;
			// The data root must itself be the job; any other element type yields a "Job not
			// found" error.
			if (jobElement is Caching.Interfaces.IJob)
			{
				job = jobElement as Caching.Interfaces.IJob;

			}
			if (job == null)
			{
				return QuarorioResultFactory.GetCustomError("CenterControl: Job not found");

			}
			//get the printable area
			IQuarorioResult result = _dialogController.CPSystem.JobManager.GetPrintableArea(job, out printableArea);

			if (result.IsError)
			{
				return result;
			}
			// With false, the area comes straight from the JobManager. With true, JobUtil shrinks
			// it by the job addons.
			if (!withoutJobAddons)
			{
				return result;
			}
			result = JobUtil.DecreasePrintableAreaByJobAddons(job, _dialogController.CPSystem.SystemPools.Units, ref printableArea);
			return result;
		}
		private bool IsFixedLengthPaper()
		{
			Caching.Interfaces.IJobElement jobElement = _dialogController.SelectionProvider.DataRoot;
			Caching.Interfaces.IJob job = jobElement as Caching.Interfaces.IJob;
			return job.PaperSettings.FixedLength;
		}
		private bool IsRollPaper()
		{
			Caching.Interfaces.IJobElement jobElement = _dialogController.SelectionProvider.DataRoot;
			Caching.Interfaces.IJob job = jobElement as Caching.Interfaces.IJob;
			// Roll status comes from the paper pool lookup of the job's paper size ID.
			bool rollPaper = _dialogController.CPSystem.SystemPools.PaperPool.IsPaperSizeRoll(job.PaperSizeID);
			return rollPaper;
		}
		/// <summary>
		/// Move the offset to the position to center the frame inside the printable area
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="horizontal"></param>
		/// <param name="vertical"></param>
		private void CenterFrame(Caching.Interfaces.IJobElement frame, bool horizontal, bool vertical)
		{
			RectangleF printableArea;
			// True subtracts the job addons here, unlike the limit calculation in RefreshControls.
			IQuarorioResult result = GetJobsPrintableArea(true, out printableArea);
			if (result.IsError)
			{
				return;
			}
			// An empty area leaves the frame unchanged.
			if (printableArea.IsEmpty)
			{
				return;
			}
			if (horizontal)
			{
				//center the frame horizontal
				double offsetX = printableArea.Width / 2;
				// The offset is half the area width plus the backfill minus half the frame width.
				// For example, width 200, backfill 10 and frame width 50 give 100 + 10 - 25 = 85.
				offsetX = offsetX + _stringEditBackfillX.Value;
				offsetX = offsetX - frame.Layout.Width / 2;
				frame.Layout.OffsetX = offsetX;
			}
			if (vertical)
			{
				//center the frame vertical
				double offsetY = printableArea.Height / 2;
				// Same rule on the vertical axis, using the height and the Y backfill value.
				offsetY = offsetY + _stringEditBackfillY.Value;
				offsetY = offsetY - frame.Layout.Height / 2;
				frame.Layout.OffsetY = offsetY;
			}
		}
		#endregion


        private void _buttonCenterH_Click(object sender, EventArgs e)
		{
			// Guards against an empty list. Only the first frame is centered.
			if (_selectedFrames.Count > 0)
			{
				CenterFrame(_selectedFrames[0], true, false);
			}
		}
		private void _buttonCenterHandV_Click(object sender, EventArgs e)
		{
			if (_selectedFrames.Count > 0)
			{
				// Centers on both axes; this button is disabled on roll paper.
				CenterFrame(_selectedFrames[0], true, true);
			}
		}

		#region ------------------------------------   Help Part   ------------------------------------
		/// <summary>
		/// Display help if F1 was pressed
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 opens the context help for this control and returns true so the key is consumed;
			// other keys fall through to the base handling.
			if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.ShowContextHelp(this, this);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the designer components container when disposing is true, then lets the base
		/// class release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CenterControl));
			this._buttonCenterH = new System.Windows.Forms.Button();
			this._buttonCenterHandV = new System.Windows.Forms.Button();
			this._labelAutoPlacement = new System.Windows.Forms.Label();
			this._labelCenterH = new System.Windows.Forms.Label();
			this._labelCenterHandV = new System.Windows.Forms.Label();
			this._labelBackfillX = new System.Windows.Forms.Label();
			this._labelBackfillY = new System.Windows.Forms.Label();
			this._stringEditBackfillX = new QUARORIO.Controls.StringEdit();
			this._stringEditBackfillY = new QUARORIO.Controls.StringEdit();
			this.SuspendLayout();
			// 
			// _buttonCenterH
			// 
			this._buttonCenterH.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
			resources.ApplyResources(this._buttonCenterH, "_buttonCenterH");
			this._buttonCenterH.Name = "_buttonCenterH";
			this._buttonCenterH.UseVisualStyleBackColor = true;
			this._buttonCenterH.Click += new System.EventHandler(this._buttonCenterH_Click);
			// 
			// _buttonCenterHandV
			// 
			this._buttonCenterHandV.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
			resources.ApplyResources(this._buttonCenterHandV, "_buttonCenterHandV");
			this._buttonCenterHandV.Name = "_buttonCenterHandV";
			this._buttonCenterHandV.UseVisualStyleBackColor = true;
			this._buttonCenterHandV.Click += new System.EventHandler(this._buttonCenterHandV_Click);
			// 
			// _labelAutoPlacement
			// 
			resources.ApplyResources(this._labelAutoPlacement, "_labelAutoPlacement");
			this._labelAutoPlacement.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
			this._labelAutoPlacement.Name = "_labelAutoPlacement";
			// 
			// _labelCenterH
			// 
			resources.ApplyResources(this._labelCenterH, "_labelCenterH");
			this._labelCenterH.Name = "_labelCenterH";
			// 
			// _labelCenterHandV
			// 
			resources.ApplyResources(this._labelCenterHandV, "_labelCenterHandV");
			this._labelCenterHandV.Name = "_labelCenterHandV";
			// 
			// _labelBackfillX
			// 
			resources.ApplyResources(this._labelBackfillX, "_labelBackfillX");
			this._labelBackfillX.Name = "_labelBackfillX";
			// 
			// _labelBackfillY
			// 
			resources.ApplyResources(this._labelBackfillY, "_labelBackfillY");
			this._labelBackfillY.Name = "_labelBackfillY";
			// 
			// _stringEditBackfillX
			// 
			resources.ApplyResources(this._stringEditBackfillX, "_stringEditBackfillX");
			this._stringEditBackfillX.BackColor = System.Drawing.Color.White;
			this._stringEditBackfillX.DisplayString = "mm";
			this._stringEditBackfillX.ForeColor = System.Drawing.Color.Black;
			this._stringEditBackfillX.InnerBackColor = System.Drawing.Color.White;
			this._stringEditBackfillX.MinVal = -10000;
			this._stringEditBackfillX.Name = "_stringEditBackfillX";
			this._stringEditBackfillX.ReadOnly = false;
			this._stringEditBackfillX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _stringEditBackfillY
			// 
			resources.ApplyResources(this._stringEditBackfillY, "_stringEditBackfillY");
			this._stringEditBackfillY.BackColor = System.Drawing.Color.White;
			this._stringEditBackfillY.DisplayString = "mm";
			this._stringEditBackfillY.ForeColor = System.Drawing.Color.Black;
			this._stringEditBackfillY.InnerBackColor = System.Drawing.Color.White;
			this._stringEditBackfillY.MinVal = -10000;
			this._stringEditBackfillY.Name = "_stringEditBackfillY";
			this._stringEditBackfillY.ReadOnly = false;
			this._stringEditBackfillY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// CenterControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._stringEditBackfillY);
			this.Controls.Add(this._stringEditBackfillX);
			this.Controls.Add(this._labelBackfillY);
			this.Controls.Add(this._labelBackfillX);
			this.Controls.Add(this._buttonCenterHandV);
			this.Controls.Add(this._buttonCenterH);
			this.Controls.Add(this._labelCenterHandV);
			this.Controls.Add(this._labelCenterH);
			this.Controls.Add(this._labelAutoPlacement);
			resources.ApplyResources(this, "$this");
			this.Name = "CenterControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region IControlExtender Members
		/// <summary>
		/// Check if the handle was created
		/// </summary>
		bool QUARORIO.Dialog.IControlExtender.IsHandleCreated
		{
			// The explicit interface member forwards to Control.IsHandleCreated.
			get { return this.IsHandleCreated; }
		}

		/// <summary>
		/// HandleCreated-Event
		/// </summary>
		event EventHandler QUARORIO.Dialog.IControlExtender.HandleCreated
		{
			// Handlers added through the interface attach directly to the control's own
			// HandleCreated event.
			add { this.HandleCreated += value; }
			remove { this.HandleCreated -= value; }
		}
		#endregion
	}
	#endregion
}
