/*
 * A fixed-size dialog frame with a tab group, a tip area and OK and Cancel buttons, to be filled
 * in by subclasses. Constructors store the controlling object and, optionally, the parameter
 * object, then build the controls from resources. ParamsChanged enables OK only while the stored
 * parameters validate. OK and Cancel set the result and close the form, and every close notifies
 * the tab group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.GUIElements;
using QUARORIO.Controls;
using QUARORIO.Dialogs;

namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// This dialog can be used to create various dialogs. It has an
	/// OK and a cancel button and a custom set of tab pages in it.
	/// </summary>
	public class QUARORIOBaseDialog : QuarorioPersistentForm
	{
		#region Variables

		protected QUARORIOTabGroup _tabGroup;
		protected Button _okButton;
		protected Button _cancelButton;
		private System.ComponentModel.Container components = null;
		protected QUARORIOBaseDialogTip _tips;

		private bool _showTips = true;

		private ParamsBase _baseParams;

		private GUIControling _controling;
		private bool _newInput = false;
		private bool _readOnly = false;

		#endregion Variables

		/// <summary>
		/// Show tip configures the showing of the tipping area.
		/// </summary>
		public bool ShowTips
		{
			get { return _showTips; }
			set
			{
				// Returning on an unchanged value avoids a needless repaint.
				if (_showTips == value)
					return;

				_showTips = value;
				_tips.Visible = _showTips;
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the tip area for manipulation.
		/// </summary>
		public QUARORIOBaseDialogTip Tips
		{
			get { return _tips; }
		}

		public GUIControling Controling
		{
			get
			{
				return _controling;
			}
			set { _controling = value; }
		}

		/// <summary>
		/// Objekt to store parameter
		/// </summary>
		public ParamsBase BaseParams
		{
			get { return _baseParams; }
			set { _baseParams = value; }
		}

		public QUARORIOTabGroup TabGroup
		{
			get { return _tabGroup; }
		}

		public bool NewInput
		{
			get { return _newInput; }
			set { _newInput = value; }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}

		public QUARORIOBaseDialog()
		{
			InitializeComponent();
		}

		public QUARORIOBaseDialog(GUIControling controling, Icon icon)
		{
			_controling = controling;
			InitializeComponent();
			Icon = icon;
		}

		/// <summary>
		/// Chains to the two-argument constructor, so the controls exist before the parameters are
		/// stored.
		/// </summary>
		public QUARORIOBaseDialog(ParamsBase baseParams, GUIControling controling, Icon icon)
			: this(controling, icon)
		{
			_baseParams = baseParams;
		}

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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOBaseDialog));
			this._tabGroup = new QUARORIO.Controls.QUARORIOTabGroup();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._tips = new QUARORIO.CP.Dialogs.QUARORIOBaseDialogTip();
			this.SuspendLayout();
			//
			// _tabGroup
			//
			resources.ApplyResources(this._tabGroup, "_tabGroup");
			this._tabGroup.BackColor = System.Drawing.Color.Transparent;
			this._tabGroup.EnableGraph = true;
			this._tabGroup.Name = "_tabGroup";
			this._tabGroup.ShowGraph = true;
			this._tabGroup.TakeParentBackground = true;
			//
			// _okButton
			//
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this.OnOKClick);
			//
			// _cancelButton
			//
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Click += new System.EventHandler(this.OnCancelClick);
			//
			// _tips
			//
			resources.ApplyResources(this._tips, "_tips");
			this._tips.BackColor = System.Drawing.Color.Transparent;
			this._tips.Name = "_tips";
			this._tips.ShowTips = true;
			//
			// QUARORIOBaseDialog
			//
			this.AcceptButton = this._okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._cancelButton;
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._tabGroup);
			this.Controls.Add(this._tips);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QUARORIOBaseDialog";
			this.ShowInTaskbar = false;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle r = ClientRectangle;

			// The gradient brush is built from the primary screen's bounds rather than the
			// dialog's size.
			e.Graphics.FillRectangle(QUARORIOTabDesign.GetPropertyControlGradient(Screen.PrimaryScreen.Bounds), r); //fill platform color background
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing fires for OK, Cancel and the window's close box alike, so the tab group is
			// told in each case.
			_tabGroup.Closing();
		}

		protected virtual void ParamsChanged(object sender)
		{
			// Without a parameter object the OK button keeps its current state.
			if (_baseParams == null)
				return;

			_okButton.Enabled = _baseParams.Validate();
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			// Calling Close also ends a dialog shown modelessly, where the button's own
			// DialogResult does not close the form.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnOKClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
