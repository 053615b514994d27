/*
 * Hosts a print settings tree and connects it to the dialog's menu controller through the four
 * command keys below. Init must be called before use: it caches the controller, container, system
 * and read-only flag, hooks the tree's selection and parameter events, and registers update and
 * execute handlers for add, delete, duplicate and set-as-reference. Every change, whether from a
 * menu command, the Delete key or the tree itself, runs through OnParamsChanged, which re-raises
 * ParamsChanged and then refreshes the commands via SetButtons. Whether each command is enabled is
 * decided by the update handlers from the read-only flag and the tree's current selection.
 */
#region Using directives

using System;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using ProductBoundaries = CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.CaliContainers;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;

#endregion
namespace QUARORIO.CP.Dialogs.CaliContainers
{
    [QUARORIOContextHelp("168")]
    public partial class QuarorioCaliContainerPrintSettingsCtrl : UserControl
    {
        #region Private & Protected Fields

        /// <summary>
        /// Each key is used in RegisterForUpdateUI, RegisterForExecuteCommand and SetButtons, so
        /// the same string must appear in all three for a command's update and execute handlers to
        /// belong together.
        /// </summary>
        private const string ADD_CALIBRATION = "CalibrationDialog.PrintSettings.Add";
        private const string DELETE_CALIBRATION = "CalibrationDialog.PrintSettings.Delete";
        private const string DUPLICATE_CALIBRATION = "CalibrationDialog.PrintSettings.Duplicate";
        private const string SET_AS_REFERENCE_CALIBRATION = "CalibrationDialog.PrintSettings.SatAsReference";        

        CaliContainer _caliContainer;
        /// <summary>
        /// Set only in Init; before Init runs it is false. All four update handlers and the Delete
        /// key path check it.
        /// </summary>
        private bool _isReadOnly;

        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        ICaliContainerDialog _controller;
        #endregion

        #region Public Properties
        /// <summary>
        /// true, if the cp system is an ultra cp system with printer bindings
        /// that have undefined bindings (e.g. no fixture)
        /// </summary>
        public bool HaveUndefinedBindings
        {
            get
            {
                // Reads the tree's state on every call; nothing is cached in this control.
                return printSettingsTreeCtrl1.HaveUndefinedBindings();
            }
        }

        #endregion

        #region Constructor
        public QuarorioCaliContainerPrintSettingsCtrl()
		{
            InitializeComponent();
            // Palette colours are applied after InitializeComponent so they replace the designer's
            // border and header colours instead of being overwritten by them.
            quarorioTabControl1.BorderColor = ProductBoundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.COLOR_13);
            quarorioTabControl1.HeaderColor = ProductBoundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.COLOR_50);
            quarorioTabControl1.HeaderDisabledColor = ProductBoundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.COLOR_17);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Inits the tree control
        /// </summary>
        public void Init(ICaliContainerDialog controller)
        {
            _cpSystem = controller.CPSystem;
            _caliContainer = controller.Container;
            _controller = controller;
            // The read-only state is taken once here, so a later change of the controller's access
            // level is not seen by this control.
            _isReadOnly = controller.DialogAccessLvl == QUARORIO.CPTypes.Enums.DialogAccessLevel.ReadOnly;

            printSettingsTreeCtrl1.Init(controller);
            // The handlers are attached after the tree's own Init, so events the tree raises
            // during that Init do not reach this control. Calling Init twice would attach both
            // handlers a second time.
            printSettingsTreeCtrl1.SelectedNodeChanged += new EventHandler(printSettingsTreeCtrl1_SelectedNodeChanged);
            printSettingsTreeCtrl1.ParamsChanged += new EventHandler(OnParamsChanged);

            // Registration goes through _controller, so it must follow the assignment above.
            RegisterForUpdateUI();
            RegisterForExecuteCommand();
        }

        #endregion

        #region Public Events
        /// <summary>
        /// Event fires if measure, print or color params changed
        /// </summary>
        public event EventHandler ParamsChanged;
        /// <summary>
        /// Raises the parameter changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnParamsChanged(object sender, EventArgs e)
        {
            // The null check covers the case of no subscribers; the sender from the tree or the
            // command is passed on unchanged.
            if (ParamsChanged != null)
            {
                ParamsChanged(sender, e);
            }
            // Commands are refreshed after every change because the selection or whether a node
            // can be deleted may have changed.
            SetButtons();
        }

        private void printSettingsTreeCtrl1_SelectedNodeChanged(object sender, EventArgs e)
        {
            SetButtons();
        }
        #endregion

        #region Button Clicks

        /// <summary>
        /// Calls add Node on the Print Settings Tree Control
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            // The tree is changed before the change is reported, so ParamsChanged subscribers see
            // the updated tree.
            printSettingsTreeCtrl1.AddNode();
            OnParamsChanged(sender, e);
        }

        /// <summary>
        /// Calls Duplicate Node on the Print Settings Tree Control
        /// </summary>
        private void Duplicate_Click(object sender, EventArgs e)
        {
            printSettingsTreeCtrl1.DuplicateNode();
            OnParamsChanged(sender, e);
        }

        /// <summary>
        /// Calls Delete Node on the Print Settings Tree Control
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            printSettingsTreeCtrl1.DeleteNodeSecure();
            OnParamsChanged(sender, e);
        }

        /// <summary>
        /// Calls SetAsReference on the Print Settings Tree Control
        /// </summary>        
        private void SetAsReference_Click(object sender, EventArgs e)
        {
            printSettingsTreeCtrl1.SetAsReference();
            // OnParamsChanged also calls SetButtons, so this command refreshes the menu twice.
            SetButtons();
            OnParamsChanged(sender, e);
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Refreshes the node ping state.
        /// There's no refresh for local measure mod, thats
        /// why we have a separate method for refreshing the
        /// nodes.
        /// </summary>
        public void RefreshBindingNodes()
        {
            printSettingsTreeCtrl1.RefreshBindingNodes();            
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers all required commands for UpdateUI
        /// </summary>
        private void RegisterForUpdateUI()
        {
            _controller.MenuController.RegisterForUpdateUI(ADD_CALIBRATION, new UpdateUIDelegate(AddUpdate));
            _controller.MenuController.RegisterForUpdateUI(DELETE_CALIBRATION, new UpdateUIDelegate(DeleteUpdate));
            _controller.MenuController.RegisterForUpdateUI(DUPLICATE_CALIBRATION, new UpdateUIDelegate(DuplicateUpdate));
            _controller.MenuController.RegisterForUpdateUI(SET_AS_REFERENCE_CALIBRATION, new UpdateUIDelegate(SetAsReferenceUpdate));
        }

        /// <summary>
        /// Registers all required commands for ExecuteCommand
        /// </summary>
        private void RegisterForExecuteCommand()
        {
            _controller.MenuController.RegisterForExecuteCommand(ADD_CALIBRATION, new ExecuteCommandDelegate(Add_Click));
            _controller.MenuController.RegisterForExecuteCommand(DELETE_CALIBRATION, new ExecuteCommandDelegate(Delete_Click));
            _controller.MenuController.RegisterForExecuteCommand(DUPLICATE_CALIBRATION, new ExecuteCommandDelegate(Duplicate_Click));
            _controller.MenuController.RegisterForExecuteCommand(SET_AS_REFERENCE_CALIBRATION, new ExecuteCommandDelegate(SetAsReference_Click));
        }

        /// <summary>
        /// Sets the enable status of the buttons
        /// </summary>
        private void SetButtons()
        {
            // The refresh must run on the tree's UI thread; from another thread it is queued with
            // BeginInvoke and this call returns at once, so the refresh happens later.
            if (printSettingsTreeCtrl1.InvokeRequired)
            {
                BeginInvoke(new SetButtonsDelegate(SetButtons));
                return;
            }

            // Each command gets a new UpdateUIStruct built with true as its first value; the
            // enable rules for each key are in the update handlers registered for it below.
            _controller.MenuController.UpdateUI(ADD_CALIBRATION, new UpdateUIStruct(true, false, String.Empty));
            _controller.MenuController.UpdateUI(DELETE_CALIBRATION, new UpdateUIStruct(true, false, String.Empty));
            _controller.MenuController.UpdateUI(DUPLICATE_CALIBRATION, new UpdateUIStruct(true, false, String.Empty));
            _controller.MenuController.UpdateUI(SET_AS_REFERENCE_CALIBRATION, new UpdateUIStruct(true, false, String.Empty));
        }
        #endregion

        /// <summary>
        /// Keyevents
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 shows context help for this control and returns true, so the key is not processed
            // further.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            // Delete acts only when the control is writable and the tree allows deleting the
            // selected node; with no return here the key is still passed to the base class
            // afterwards.
            if (keyData == Keys.Delete)
            {
                if (!this._isReadOnly && this.printSettingsTreeCtrl1.IsPossibleToDeleteSelectedNode())
                {
                    this.printSettingsTreeCtrl1.DeleteNodeSecure();
                    OnParamsChanged(this, EventArgs.Empty);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
                        
        /// <summary>
        /// Matches SetButtons' signature so that it can be marshalled through BeginInvoke.
        /// </summary>
        private delegate void SetButtonsDelegate();

        #region UI Commands

        /// <summary>
        /// Adding needs only write access, no selection.
        /// </summary>
        private void AddUpdate(UpdateUIStruct uiStruct)
        {
            uiStruct.Enabled = !this._isReadOnly;
        }

        private void DeleteUpdate(UpdateUIStruct uiStruct)
        {
            // Uses the same deletability check as the Delete key, plus a selected node.
            uiStruct.Enabled = !this._isReadOnly && printSettingsTreeCtrl1.IsNodeSelected && printSettingsTreeCtrl1.IsPossibleToDeleteSelectedNode();
        }

        private void DuplicateUpdate(UpdateUIStruct uiStruct)
        {
            // Duplicating needs a selected node but no deletability check.
            uiStruct.Enabled = !this._isReadOnly && printSettingsTreeCtrl1.IsNodeSelected;
        }

        private void SetAsReferenceUpdate(UpdateUIStruct uiStruct)
        {
            // Enabled only for a selected binding for which IsMasterBindingSelected is false, and
            // only when the control is writable.
            uiStruct.Enabled = !this._isReadOnly && printSettingsTreeCtrl1.IsBindingSelected && !printSettingsTreeCtrl1.IsMasterBindingSelected;            
        }
        #endregion
    }
}
