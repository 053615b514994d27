/*
 * Hosts the print-layers view as a dialog-extender control. Init keeps the dialog controller and
 * builds a PrintLayersController over this control, passing it the GUI updater, the selection
 * provider, the job manager cast as a layers manager, the printer and printer-type pools, the
 * enabled state and the product icon. Activate and DeActivate register and unregister the control
 * with the GUI updater. Data updates, the group list and main-layer selection are forwarded to the
 * view controller, so Init must run before any of them. F1 opens context help.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CP.Boundaries;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Layers;
using System.Drawing;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.LayeredPrinting
{
	[QUARORIOContextHelp("86")] //Print Layers
	public class PrintLayers : UserControl, IControlExtender, IDialogControlInit<IJobElement>, IDisposable
	{
		/// <summary>
		/// Fixed identity returned by ControlID, so every instance reports the same value.
		/// </summary>
		private readonly Guid _controlID = new Guid("{C41518D0-33AD-49b9-8628-E6589D496D59}");

		private IDialogController<IJobElement> _printLayersModelController;

        private PrintLayersController<IJobElement> _printLayersViewController;

	    public PrintLayers()
	    {
	        InitializeComponent();
	    }
		#region IDialogControlInit Members
		public void Init(IDialogController<IJobElement> controller)
		{
			this._printLayersModelController = controller;

            // The view controller is created here rather than in the constructor, so GroupIDList,
            // UpdateData and MainLayerSelected dereference a null field if used before Init.
            _printLayersViewController = new PrintLayersController<IJobElement>(this);

            // Enabled is read once here, so later changes to the control's Enabled property are
            // not passed on by this call.
            this._printLayersViewController.Init(this, 
                controller.GUIUpdater, 
                controller.SelectionProvider,
                controller.CPSystem.JobManager as IPrintLayersManager<IJobElement>,
                controller.CPSystem.SystemPools.PrinterPool,
                controller.CPSystem.SystemPools.PrinterTypePool,
                this.Enabled,
				controller.CPSystem.ProductInfo.ProductIcon);
        }
		#endregion

		#region IControlExtender Members
		public void Activate()
		{
			// Logging in makes the control receive GUI updates until DeActivate logs it out, so
			// the two calls are expected in pairs; a usage event is recorded on each activation.
			this._printLayersModelController.GUIUpdater.LogIn(this);
            this._printLayersModelController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.SelectControl, Revulytics.EventName.Control_PrintLayers); 
		}

		public void DeActivate()
		{
			this._printLayersModelController.GUIUpdater.LogOut(this);
		}

		public Guid ControlID
		{
			get { return this._controlID; }
		}

        public List<UpdateGroup> GroupIDList
        {
            get
            {
                // The list comes straight from the view controller, and this control keeps no copy
                // of its own.
                return _printLayersViewController.GroupIDList;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void UpdateData(List<Guid> filter)
        {
            this._printLayersViewController.UpdateData(filter);
        }
		#endregion

		#region IDisposable Members
		void IDisposable.Dispose()
		{
			// The is-check is false when the field is still null, so disposing a control that
			// never ran Init skips this call.
			if (_printLayersViewController is IDisposable)
			{
				((IDisposable)_printLayersViewController).Dispose();
			}
        }

        /// <summary>
        /// Handlers go directly onto the view controller's event, so subscribing before Init throws
        /// on the null field.
        /// </summary>
        public event EventHandler MainLayerSelected
        {
            add { _printLayersViewController.MainLayerSelected += value; }
            remove { _printLayersViewController.MainLayerSelected -= value; }
        }

        #endregion
        #region Utilities

        private void CleanUp()
		{
		}
		#endregion

	    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	    {
            // Returning true consumes F1 here, so it never reaches child controls or the form.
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
                this.CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

	    /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintLayers));
            this.SuspendLayout();
            // 
            // PrintLayers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Name = "PrintLayers";
            this.ResumeLayout(false);

        }
        #endregion


	    /// <summary>
	    /// These explicit implementations expose the Control's own handle state and HandleCreated
	    /// event through IControlExtender.
	    /// </summary>
	    bool IControlExtender.IsHandleCreated
	    {
	        get
	        {
	            return IsHandleCreated;
	        }
	    }

	    event EventHandler IControlExtender.HandleCreated
	    {
	        add { HandleCreated += value; }
	        remove { HandleCreated -= value; }
	    }
	}
}
