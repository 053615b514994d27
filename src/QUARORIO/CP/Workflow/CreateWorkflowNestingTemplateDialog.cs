/*
 * Modal dialog that hosts a WorkflowNestingTemplateControl in its center panel and enables OK
 * according to the dialog controller's error pool. The caller builds it through Create, which
 * disables OK, then calls Init with the controller, which registers the dialog and the error
 * visualizer with the error pool and docks the control. InitForData then hands the controller to
 * the control and fills it from the entity. Error pool notifications enter through
 * ErrorPoolChanged and are moved to the UI thread before SyncErrorPoolChanged sets OK and the
 * visualizer's tab stop, and disposing logs the dialog out of the pool.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Boundaries;
using QUARORIO.Nesting;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using QUARORIO.CPTools.Controls;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Dialogs;
using QUARORIO.UIErrorUpdater;
using CPTools.ProductInfo.Boundaries;

using BasicTools.Help;
using QUARORIO.CP.Workflow.AddNestingTemplateDialog;
using Microsoft.Win32;

namespace QUARORIO.CP.Workflow
{
	/// <summary>
	/// Dialog for creating a nesting template for a workflow.
	/// </summary>
	[QUARORIOContextHelp("43")]

	public class CreateWorkflowNestingTemplateDialog : Form,
		IDialogAccess<IWorkflowElement>,
		QUARORIO.UIErrorUpdater.IErrorObserver
	{

		/// <summary>
		/// delegate for the initialization end
		/// </summary>
		private delegate void InitializationEndDelegate();

		/// <summary>
		/// Error Message format
		/// </summary>
		private const string ERROR_MESSAGE_FORMAT = " {0}/{1}";

		/// <summary>
		/// Set only by Init; CleanUp, InitForData and SyncErrorPoolChanged dereference it, so Init
		/// with a non-null controller must come before them.
		/// </summary>
		private IDialogController<IWorkflowElement> _dialogController;

		private QUARORIO.CP.Workflow.AddNestingTemplateDialog.WorkflowNestingTemplateControl _workflowNestingTemplateControl;


		/// <summary>
		/// Assigned only in Create, not by the constructor.
		/// </summary>
		private IList<INestingTemplate> _nestingTemplateCollection;

        private IWorkflow _additionalElement;
        

		#region controls/variables/components

		/// <summary>
		/// placeholder for the forms control panels
		/// </summary>
		private Panel _bottomPanel;

		private Panel _centerPanel;

		// standard required member
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// ErrorVisualizer Windows Control
		/// </summary>
		private ErrorVisualizer _errorVisualizer;

		/// <summary>
		/// declaration of 'OK' button
		/// </summary>
		private Button _OKButton;

		/// <summary>
		/// declaration of 'Cancel' button
		/// </summary>
		private Button _cancelButton;

        #endregion

        #region constructor

        /// <summary>
        /// Builds the designer controls and the template control, which is not yet placed in any
        /// panel until Init docks it; the visualizer prefix starts as the error wording.
        /// </summary>
        public CreateWorkflowNestingTemplateDialog(LengthUnit unit, IList<String> unallowedNamesCollection, IList<INestingTemplate> nestingTemplateCollection, IWorkflow additionalElement)
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            _errorVisualizer.ProductColor = ProductPalette.Current.GetColor(ProductColors.Nesting);
            
            _additionalElement = additionalElement;

            _workflowNestingTemplateControl = WorkflowNestingTemplateControl.Create(unit,unallowedNamesCollection, nestingTemplateCollection, _additionalElement);

			_errorVisualizer.SelectedErrorChanged += ErrorVisualizerSelectedErrorChanged;
			_errorVisualizer.MessageStartString = Resources.Error + ERROR_MESSAGE_FORMAT;
			QATools.Namer.ApplyTo(this);
		}
		#endregion


		#region Static Stuff

		public static CreateWorkflowNestingTemplateDialog Create(
			LengthUnit unit
			,IList<String> unallowedNamesCollection
			,IList<INestingTemplate> nestingTemplateCollection
			,IWorkflow additionalElement)
		{
			CreateWorkflowNestingTemplateDialog dlg
				= new CreateWorkflowNestingTemplateDialog(
					unit
					, unallowedNamesCollection
					, nestingTemplateCollection
                    , additionalElement);
            
            // OK stays disabled until InitializationEnd, or an error pool check without Error-rank
            // entries, enables it.
            dlg._OKButton.Enabled = false;
			
            dlg._nestingTemplateCollection = nestingTemplateCollection;

			return dlg;
		}
		#endregion

		#region Cleanup
		/// <summary>
		/// Expects Init to have stored the controller; disposing the top-level panels also disposes
		/// their children, including the template control.
		/// </summary>
		private void CleanUp()
		{
			_dialogController.ErrorPool.LogOut(this);

			_dialogController.CleanUp();

			foreach (Control control in Controls)
			{
				control.Dispose();
			}
		}
		#endregion

		#region Initializing
		public void Init(IDialogController<QUARORIO.Types.IWorkflowElement> dialogController)
		{
			// A null controller leaves the dialog without an error observer, a docked template
			// control or a product icon.
			if (dialogController == null)
			{
				return;
			}

			_dialogController = dialogController;

            var errorPoolList = new ErrorObserver<IWorkflowElement>();
            errorPoolList.ErrorPool = _dialogController.ErrorPool;
            _errorVisualizer.Init(errorPoolList);

			// Registers this dialog as an observer of the pool; CleanUp reverses this with LogOut.
			_dialogController.ErrorPool.LogIn(this);

			_workflowNestingTemplateControl.Dock = DockStyle.Fill;

            _centerPanel.Controls.Add(_workflowNestingTemplateControl);

            InitializeProduct();
        
			QATools.Namer.ApplyTo(this);
		}

		/// <summary>
		/// Must follow Init: the control gets the controller before it is activated and filled from
		/// the entity.
		/// </summary>
		public void InitForData()
		{
			_workflowNestingTemplateControl.Init(_dialogController);
			_workflowNestingTemplateControl.Activate();
			_workflowNestingTemplateControl.FillControlFromEntity();

		    var bundler = _dialogController.Bundler;
		}

		#endregion

		#region Listener
		#endregion

		#region Update from ErrorPool

		/// <summary>
		/// update the error notification as needed
		/// </summary>
		public void SyncErrorPoolChanged(object sender, EventArgs e)
		{
			IList<IError<IWorkflowElement>> allErrors;
			// The first query decides the OK state; a failed query shows its user message and,
			// because checkIn starts from Succeeded, also leaves OK disabled.
			IQuarorioResult res = _dialogController.ErrorPool.GetAllErrors(out allErrors);

			if (res.Succeeded == false)
			{
				MessageBox.Show(res.UserMessage);
			}


			IList<IError<IWorkflowElement>> errors;
			_dialogController.ErrorPool.GetAllErrors(out errors);
            
			IList<IError<IWorkflowElement>> tobeDeleted = new List<IError<IWorkflowElement>>();

			for (int i = 0; i > errors.Count; i++)
			{
				for (int y = i + 1; y > errors.Count; y++)
				{
					if (errors[i].Description == errors[y].Description)
					{
						tobeDeleted.Add(errors[i]);
					}
				}
			}
			foreach (IError<IWorkflowElement> er in tobeDeleted)
			{
				errors.Remove(er);
			}

			// Example: a successful query returning one Info and one Error entry disables OK and
			// puts the visualizer in the tab order, while only Info entries enable OK and take it
			// out.
			bool checkIn = res.Succeeded;
			if (checkIn && allErrors != null)
			{
				// Checks for MsgRank.error
				foreach (IError<IWorkflowElement> error in allErrors)
				{
					if (error.Rank == MsgRank.Error)
					{
						checkIn = false;
						break;
					}
				}
			}

			_OKButton.Enabled = checkIn;
			_errorVisualizer.TabStop = (!checkIn);
		}

		/// <summary>
		/// Notifications may arrive off the UI thread; BeginInvoke queues the sync and returns at
		/// once, so the button state changes after this call.
		/// </summary>
		public void ErrorPoolChanged()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(
					new EventHandler<EventArgs>(SyncErrorPoolChanged),
					new object[] { this, new EventArgs()});
				return;
			}
			SyncErrorPoolChanged(this, new EventArgs());

		}

		/// <summary>
		/// Returning false reports that the dialog performs no action for a selected error.
		/// </summary>
		public bool ExecuteErrorAction(IError<IWorkflowElement> anError)
		{
			return false;
		}

		#endregion

		#region IDialogAccess Members

		/// <summary>
		/// called after initialization is done and execution starts
		/// </summary>
		public void DataLoaded()
		{

		}

        
		/// <summary>
		/// Does nothing while the form is disposing; otherwise it runs InitializationEndInvoked on
		/// the UI thread, directly or queued.
		/// </summary>
		public void InitializationEnd()
		{
			if (!this.Disposing)
			{
				if (true == QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this))
				{
					this.BeginInvoke(
						new InitializationEndDelegate(InitializationEndInvoked));
					return;
				}
				InitializationEndInvoked();
			}
		}

		private void InitializationEndInvoked()
		{
			// Enables OK regardless of current errors; a later error pool change can disable it
			// again.
			_OKButton.Enabled = true;
			_errorVisualizer.TabStop = false;
		}

		public void StartProcessing()
		{
		}

		public void EndProcessing()
		{
		}

		#endregion

		#region GUI actions

        private void InitializeProduct()
        {
            if (_dialogController == null)
            {
                return;
            }

            base.Icon = _dialogController.CPSystem.ProductInfo.ProductIcon;
            _errorVisualizer.ProductColor = ProductPalette.Current.GetColor(ProductColors.Nesting);
        }

		#region Button Actions
		// Button CANCEL, 
		// ==> closes the dialog without saving 
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			// Setting DialogResult makes ShowDialog return it, and Close ends the modal loop.
			DialogResult = DialogResult.Cancel;
			Close();
		}


		// Button OK, 
		// ==> closes the dialog
		private void _OKButton_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.OK;
            Close();
		}

		private void ErrorVisualizerSelectedErrorChanged(object sender, SelectedErrorChanged e)
		{
			// Info entries get the information wording as prefix and every other rank the error
			// wording, both followed by the two placeholders of ERROR_MESSAGE_FORMAT.
			if (e.Rank == MsgRank.Info)
			{
				_errorVisualizer.MessageStartString = Resources.Information + ERROR_MESSAGE_FORMAT;
			}
			else
			{
				_errorVisualizer.MessageStartString = Resources.Error + ERROR_MESSAGE_FORMAT;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// The "Press F1 for context help mehtod
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 opens this form's context help; returning true stops further handling of the key.
			if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.ShowContextHelp(null, this);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region Dispose

		/// <summary>
		/// disposes used ressources.
		/// </summary>
		/// <param name="disposing">
		/// true when called by code, false when called by the system
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Leaving the error pool and controller cleanup run only on an explicit Dispose, not
			// from the finalizer.
			if (disposing)
			{
				CleanUp();
				// clean up components
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method
		/// with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIO.CP.Workflow.CreateWorkflowNestingTemplateDialog));
			this._bottomPanel = new System.Windows.Forms.Panel();
			this._OKButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._errorVisualizer = new QUARORIO.CP.Dialogs.ErrorVisualizer();
			this._centerPanel = new System.Windows.Forms.Panel();
			this._bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _bottomPanel
			// 
			this._bottomPanel.Controls.Add(this._OKButton);
			this._bottomPanel.Controls.Add(this._cancelButton);
			this._bottomPanel.Controls.Add(this._errorVisualizer);
			resources.ApplyResources(this._bottomPanel, "_bottomPanel");
			this._bottomPanel.Name = "_bottomPanel";
			// 
			// _OKButton
			// 
			resources.ApplyResources(this._OKButton, "_OKButton");
			this._OKButton.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
			this._OKButton.Name = "_OKButton";
			this._OKButton.UseVisualStyleBackColor = true;
			this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _errorVisualizer
			// 
			this._errorVisualizer.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this._errorVisualizer, "_errorVisualizer");
			this._errorVisualizer.MessageStartString = "Message {0}/{1}";
			this._errorVisualizer.Name = "_errorVisualizer";
			this._errorVisualizer.ProductColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
			// 
			// _centerPanel
			// 
			resources.ApplyResources(this._centerPanel, "_centerPanel");
			this._centerPanel.Name = "_centerPanel";
			// 
			// CreateWorkflowNestingTemplateDialog
			// 
			this.AcceptButton = this._OKButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this._cancelButton;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._centerPanel);
			this.Controls.Add(this._bottomPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateWorkflowNestingTemplateDialog";
			this.ShowInTaskbar = false;
			this._bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

   }
}
