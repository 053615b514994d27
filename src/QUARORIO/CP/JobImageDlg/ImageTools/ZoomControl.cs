/*
 * A WinForms user control for an image dialog's zoom tab. It offers two zoom toggles, two fit
 * buttons and a background checkbox, and turns each click into a TabActionHandler event that
 * carries a resource string and a state string. Init stores the dialog controller and shows the
 * background checkbox only when the license is available. Activate registers with the controller's
 * GUI updater and records a tracking event; DeActivate unregisters and clears both toggles. Both
 * dereference the stored controller, so Init with a non-null controller must come first. Only one
 * zoom toggle can be on at a time, and F1 opens context help.
 */
namespace QUARORIO.CP.JobImageDlg.ImageTools {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using QUARORIO.CP;
    using QUARORIO.CP.Boundaries;
    using QUARORIO.CP.Validation;
    using QUARORIO.CPTypes;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CP.Revulytics;


	using QUARORIO.Controls;
	using QUARORIO.Dialog;
	using QUARORIO.Localized.Resources.Properties;

	using QUARORIO.Tools.Attributes;
	using global::BasicTools.Help;

	/// <summary>
	/// Describes a control used for zoom
	/// </summary>
	[QUARORIOContextHelp("18")]
    public class ZoomControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region Fields and Properties

        /// <summary>
        /// Starts empty; GroupIDList returns this same list instance.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private Guid _controlID = new Guid("{F5DFA8BC-4E68-4334-9DBC-4C8434BB747C}");
        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// Explicit implementation that exposes the control's own handle state through the extender
        /// interface.
        /// </summary>
        bool IControlExtender.IsHandleCreated => this.IsHandleCreated;

		/// <summary>
		/// State strings sent as the third argument of the zoom events: the active value when a
		/// toggle turns on, the inactive value when it turns off.
		/// </summary>
		private const string ACTIVE_STR = "active";
		private const string INACTIVE_STR = "inactive";

        private IContainer components;
        private Button _buttonFit2Width;
        private Label _labelHeader;
        private Button _buttonFit2Height;
        private Label _labelFit2Height;
        private Label _labelFit2Width;
        private RadioButton _buttonZoomIn;
        private RadioButton _buttonZoomOut;
        private ToolTip mQuarorioTooltip;
        private CheckBox _backgroundCheckBox;

		/// <summary>
		/// Subscriptions are forwarded directly to the control's own HandleCreated event.
		/// </summary>
		event EventHandler IControlExtender.HandleCreated
        {
            add
            {
                this.HandleCreated += value;
            }
            remove
            {
                this.HandleCreated -= value;
            }
        }

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool UICheckerEnable
        {
            // The getter returns true regardless of any state.
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion Fields and Properties

        #region Events
        public event TabActionHandler OnZoomIn;

		public event TabActionHandler OnZoomOut;

		public event TabActionHandler OnFitToWidth;

		public event TabActionHandler OnFitToHeight;

		public event TabActionHandler OnChangeBackground;
		#endregion Events

		#region Constructors

		public ZoomControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Member Controls

        public void UpdateData(List<Guid> filter)
        {

        }
        #endregion Member Controls

        #region IDialogControlInit<IJobElement> Members

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
            if (controller != null)
            {
                // The checkbox is visible only when the licence check for the white background
                // passes.
                bool isBackgroundControlAvailable = controller.CPSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.WhiteBackground);
                this._backgroundCheckBox.Visible = isBackgroundControlAvailable;
                // The header text is replaced only when a controller is given; otherwise the
                // designer text stays.
                _labelHeader.Text = Resources.MJM_Tools_ZoomTab_TitleForWhite;
            }
        }

        #endregion

        #region Activate | Deactivate methods
        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.JobManager, EventName.JobManagerNavigateZoomTab);
        }

        /// <summary>
        /// Logs out first, then clears each toggle and raises its inactive event. The events fire
        /// even if the toggle was already unchecked.
        /// </summary>
        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);

            _buttonZoomIn.Checked = false;
            if (this.OnZoomIn != null)
            {
                this.OnZoomIn(this, Resources.ZoomIn, INACTIVE_STR);
            }

            _buttonZoomOut.Checked = false;
            if (this.OnZoomOut != null)
            {
                this.OnZoomOut(this,Resources.ZoomOut, INACTIVE_STR);
            }
        }

		/// <summary>
		/// Unlike DeActivate, this clears both toggles without raising any event.
		/// </summary>
		public void UncheckZoomButtons()
		{
			_buttonZoomIn.Checked = false;
			_buttonZoomOut.Checked = false;
		}
        #endregion

		/// <summary>
		/// The fit buttons are one-shot actions, so their state argument is always empty.
		/// </summary>
		private void _buttonZoomHeight_Click(object sender, EventArgs e)
		{		
			if (this.OnFitToHeight != null)
			{
				this.OnFitToHeight(this,Resources.Fit2Height,string.Empty);
			}
		}

		private void _buttonZoomWidth_Click(object sender, EventArgs e)
		{		
			if (this.OnFitToWidth != null)
			{
				this.OnFitToWidth(this, Resources.Fit2Width, string.Empty);
			}
		}

		/// <summary>
		/// AutoCheck is false for this radio button, so this handler flips Checked itself. Example:
		/// with both toggles off, a click checks zoom-in, unchecks zoom-out and sends OnZoomIn the
		/// active value; a second click sends the inactive value. Unchecking zoom-out here raises
		/// no OnZoomOut event.
		/// </summary>
		private void _buttonZoomIn_Click(object sender, EventArgs e)
		{
			_buttonZoomIn.Checked = !_buttonZoomIn.Checked;
			string checkedState = string.Empty;
			
			if (_buttonZoomIn.Checked)
			{
				checkedState = ACTIVE_STR;
				_buttonZoomOut.Checked = false;
			}
			else
			{
				checkedState = INACTIVE_STR;
			}

			if (this.OnZoomIn != null)
			{
				this.OnZoomIn(this, Resources.ZoomIn, checkedState);
			}

		}

		/// <summary>
		/// Mirrors the zoom-in handler with the roles swapped. Checking zoom-out unchecks zoom-in
		/// without raising OnZoomIn.
		/// </summary>
		private void _buttonZoomOut_Click(object sender, EventArgs e)
		{
			_buttonZoomOut.Checked = !_buttonZoomOut.Checked;
			string checkedState = string.Empty;

			if (_buttonZoomOut.Checked)
			{
				checkedState = ACTIVE_STR;
				_buttonZoomIn.Checked = false;
			}
			else
			{
				checkedState = INACTIVE_STR;
			}

			if (this.OnZoomOut != null)
			{
				this.OnZoomOut(this, Resources.ZoomOut, checkedState);
			}
		}

        private void _backgroundCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Fires on every change of Checked, including changes made in code. The state is sent
			// as "True" or "False".
			this.OnChangeBackground?.Invoke(this, Resources.InternalChangeBackgroundView, _backgroundCheckBox.Checked.ToString());
		}

		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the Win32 message to 
		/// process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
		/// <returns>true if the character was processed by the control; otherwise, false.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            // F1 is consumed here to show context help for this control; any other key goes to the
            // base handling.
            if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.ShowContextHelp(this, this);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it also releases the
            // tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Inits
        /// <summary>
        /// Builds the child controls, applies their localized layout and text from the resource
        /// manager, and wires the click and check handlers. Both zoom radio buttons get AutoCheck
        /// false, which lets the click handlers enforce the one-toggle-on rule.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZoomControl));
            this._buttonFit2Width = new Button();
            this._labelHeader = new Label();
            this._buttonFit2Height = new Button();
            this._labelFit2Height = new Label();
            this._labelFit2Width = new Label();
            this._buttonZoomIn = new RadioButton();
            this._buttonZoomOut = new RadioButton();
            this.mQuarorioTooltip = new ToolTip(this.components);
            this._backgroundCheckBox = new CheckBox();
            this.SuspendLayout();
            // 
            // _buttonFit2Width
            // 
            this._buttonFit2Width.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            resources.ApplyResources(this._buttonFit2Width, "_buttonFit2Width");
            this._buttonFit2Width.Name = "_buttonFit2Width";
            this._buttonFit2Width.UseVisualStyleBackColor = true;
            this._buttonFit2Width.Click += new EventHandler(this._buttonZoomWidth_Click);
            // 
            // _labelHeader
            // 
            resources.ApplyResources(this._labelHeader, "_labelHeader");
            this._labelHeader.ForeColor = Color.FromArgb(0, 70, 185);
            this._labelHeader.Name = "_labelHeader";
            // 
            // _buttonFit2Height
            // 
            this._buttonFit2Height.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            resources.ApplyResources(this._buttonFit2Height, "_buttonFit2Height");
            this._buttonFit2Height.Name = "_buttonFit2Height";
            this._buttonFit2Height.UseVisualStyleBackColor = true;
            this._buttonFit2Height.Click += new EventHandler(this._buttonZoomHeight_Click);
            // 
            // _labelFit2Height
            // 
            resources.ApplyResources(this._labelFit2Height, "_labelFit2Height");
            this._labelFit2Height.Name = "_labelFit2Height";
            // 
            // _labelFit2Width
            // 
            resources.ApplyResources(this._labelFit2Width, "_labelFit2Width");
            this._labelFit2Width.Name = "_labelFit2Width";
            // 
            // _buttonZoomIn
            // 
            resources.ApplyResources(this._buttonZoomIn, "_buttonZoomIn");
            this._buttonZoomIn.AutoCheck = false;
            this._buttonZoomIn.Image = global::QUARORIO.CP.Properties.Resources._0296_Vergroessern;
            this._buttonZoomIn.Name = "_buttonZoomIn";
            this._buttonZoomIn.TabStop = true;
            this.mQuarorioTooltip.SetToolTip(this._buttonZoomIn, resources.GetString("_buttonZoomIn.ToolTip"));
            this._buttonZoomIn.UseVisualStyleBackColor = true;
            this._buttonZoomIn.Click += new EventHandler(this._buttonZoomIn_Click);
            // 
            // _buttonZoomOut
            // 
            resources.ApplyResources(this._buttonZoomOut, "_buttonZoomOut");
            this._buttonZoomOut.AutoCheck = false;
            this._buttonZoomOut.Image = global::QUARORIO.CP.Properties.Resources._0296_Verkleinern;
            this._buttonZoomOut.Name = "_buttonZoomOut";
            this._buttonZoomOut.TabStop = true;
            this.mQuarorioTooltip.SetToolTip(this._buttonZoomOut, resources.GetString("_buttonZoomOut.ToolTip"));
            this._buttonZoomOut.UseVisualStyleBackColor = true;
            this._buttonZoomOut.Click += new EventHandler(this._buttonZoomOut_Click);
            // 
            // mQuarorioTooltip
            // 
            this.mQuarorioTooltip.AutoPopDelay = 0;
            this.mQuarorioTooltip.InitialDelay = 500;
            this.mQuarorioTooltip.ReshowDelay = 0;
            this.mQuarorioTooltip.ShowAlways = true;
            // 
            // _backgroundCheckBox
            // 
            resources.ApplyResources(this._backgroundCheckBox, "_backgroundCheckBox");
            this._backgroundCheckBox.Name = "_backgroundCheckBox";
            this._backgroundCheckBox.UseVisualStyleBackColor = true;
            this._backgroundCheckBox.CheckedChanged += new EventHandler(this._backgroundCheckBox_CheckedChanged);
            // 
            // ZoomControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._backgroundCheckBox);
            this.Controls.Add(this._buttonZoomOut);
            this.Controls.Add(this._buttonZoomIn);
            this.Controls.Add(this._labelFit2Height);
            this.Controls.Add(this._labelFit2Width);
            this.Controls.Add(this._buttonFit2Height);
            this.Controls.Add(this._labelHeader);
            this.Controls.Add(this._buttonFit2Width);
            resources.ApplyResources(this, "$this");
            this.Name = "ZoomControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Inits
    }
}
