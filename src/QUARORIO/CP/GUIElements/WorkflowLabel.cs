using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Labels.View;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using CPTools.Controller;
using QUARORIO.CP.Dialogs;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The label manually per job
    /// </summary>
    [QUARORIOContextHelp("21")]
    public class WorkflowLabel : System.Windows.Forms.UserControl, IOutputTabPage, IPrinterListSupport
    {
        #region Constants


        /// <summary>
        /// Assigned as the list control's Name in Init, replacing the designer name.
        /// </summary>
        private const string LABEL_NAME_STR = "PrinterListControl_Label";


        #endregion


        #region Members


        private PrinterListControl _printerListControl;
        private QuarorioLabelsView _quarorioLabelsView;

        private ICPSystem _cpSystem;


        private UserControl _toolBar;

        /// <summary>
        /// Starts true; only the Active setter changes it, this class never reads it otherwise.
        /// </summary>
        private bool _active = true;

        /// <summary>
        /// Keyed by printer id and filled by CreatePrinterListItem; the state-change handler
        /// indexes it directly, so a printer missing here throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Guid, PrinterListControl.PrinterItemHelper<ILabel>> _printerItems =
            new Dictionary<Guid, PrinterListControl.PrinterItemHelper<ILabel>>();

        private readonly IQuarorioWfJobLabelController _quarorioWfJobLabelController = null;

        private System.ComponentModel.IContainer components;

        #endregion


        #region Constructors


        /// <summary>
        /// constructor of class WorkflowLabel
        /// </summary>
        public WorkflowLabel()
        {
            InitializeComponent();
            // Created once per control; Init must run before RefreshControls uses it.
            _quarorioWfJobLabelController = LabelControllerFactory.GetWfJobLabelController();
        }


        #endregion


        #region Methods

        /// <summary>
        /// Called from Dispose and detaches the same handlers as Exit; removing a handler that is
        /// not attached does nothing, so calling both is harmless.
        /// </summary>
        private void CleanUp()
        {
            _printerListControl.PrinterStateChanged -= PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList -= PrinterListControl_ClearPrinterList;
        }

        /// <summary>
        /// set method for the action handler
        /// </summary>
        /// <value></value>
        public OutputActionHandler ActionHandler
        {
            set { _printerListControl.ActionHandler = value; }
        }

        /// <summary>
        /// used to determine, if there are any actions for this output at the moment
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public UserControl ToolBar
        {
            get { return _toolBar; }
        }

        /// <summary>
        /// the frame needs the cpsystem in generel, so each single control must be 
        /// be initialized with it, to access the data
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _toolBar = new WorkflowPrinterToolBar();
            _toolBar.TabStop = false;

            // Init must run before any other member that touches the list control's events or the
            // label controller.
            _printerListControl.Name = LABEL_NAME_STR;
            _printerListControl.Init(cpSystem, this);
            _printerListControl.PrinterStateChanged += PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList += PrinterListControl_ClearPrinterList;
            _printerListControl.InfoText = String.Empty;

            Dictionary<string, int> filterData = new Dictionary<string, int>();
            //Load the available label list
            List<ILabelElement> label_list = _cpSystem.JobAccessor.GetLabelList(LabelCategoryType.WorkFlowSoftProof, ref filterData);

            // init the View
            _quarorioWfJobLabelController.Init(_cpSystem.SystemDB.Entities.LabelTemplates, _cpSystem.SystemDefaults,
                _cpSystem.JobManager, _cpSystem.SystemPools.Units, _quarorioLabelsView);

            // Reading Handle forces creation of the window handle now, so the list control has one
            // before it is shown.
            IntPtr tmpHandle = _printerListControl.Handle;
        }

        /// <summary>
        /// tasks to be done before exiting
        /// </summary>
        public void Exit()
        {
            _printerListControl.PrinterStateChanged -= PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList -= PrinterListControl_ClearPrinterList;
        }

        /// <summary>
        /// creates the representing item for a printer
        /// </summary>
        /// <param name="printerID">the id of the printer</param>
        /// <returns>the representing list view item</returns>
        public QuarorioListViewPrinterItem CreatePrinterListItem(Guid printerID)
        {
            QuarorioListViewPrinterItem item = new QuarorioListViewPrinterItem();
            ILabel helperItem = null;

            try
            {
                // A failed read leaves the label null so the list still shows the printer; the
                // entry is added anyway.
                helperItem = JobAddonReadWriteTool.GetPrinterLabel(printerID, _cpSystem.SystemPools.PrinterPool);
            }
            catch (Exception)
            {
                // Do nothing, don't want to disturb UI
                // helperItem stays null
            }

            // we need to save for later reference
            // for instance: if printer sets to printing
            _printerItems.Add(printerID, new PrinterListControl.PrinterItemHelper<ILabel>(item, helperItem));
            return item;
        }

        /// <summary>
        /// refezsh the controls of the tab
        /// </summary>
        /// <param name="selectedPrinter">the selected printer id</param>
        public void RefreshControls(Guid selectedPrinter)
        {
            // No selection clears the info text and locks the label editor.
            if (selectedPrinter == Guid.Empty)
            {
                _printerListControl.InfoText = String.Empty;
                _quarorioLabelsView.Enabled = false;
                return;
            }

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(selectedPrinter);

            if (printer == null)
                return;

            // This means it's free to print to (could be a second printer job printing before the first has finished)
            if (printer.PrinterStatus == QueueStatus.Free)
            {
                _printerListControl.InfoText = Resources.Info_WFAddons_AffectRoll;
                // Only a free queue can have its label edited, and only in admin mode; every other
                // state keeps the editor disabled.
                _quarorioLabelsView.Enabled = _cpSystem.AdminMode ? true : false;
            }
            else if (printer.PrinterStatus == QueueStatus.Error)
            {
                _printerListControl.InfoText = Resources.Info_WFAddons_PrinterError;
                _quarorioLabelsView.Enabled = false;
            }
            else
            {
                _printerListControl.InfoText = Resources.Info_WFLabels_PrinterHold;
                _quarorioLabelsView.Enabled = false;
            }

            PrinterListControl.PrinterItemHelper<ILabel> printerItem;
            bool isListed = _printerItems.TryGetValue(printer.PrinterID, out printerItem);
            try
            {
                // This branch runs only when the key is present; any exception is logged.
                if (isListed)
                {
                    ILabel label = _cpSystem.LabelsTool.GetLabel(printer.LabelXml);
                    printerItem.HelperItem = label;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            // A printer never added through CreatePrinterListItem passes a null label; a null label is
            // passed through unchanged.
            _quarorioWfJobLabelController.UpdateView(isListed ? printerItem.HelperItem : null);
        }


        /// <summary>
        /// resets helper buffer
        /// </summary>
        private void PrinterListControl_ClearPrinterList(object sender, EventArgs e)
        {
            // Raised when the list is rebuilt, so later CreatePrinterListItem calls can add the
            // same ids again without a duplicate-key error.
            _printerItems.Clear();
        }

        /// <summary>
        /// if the printer gets set to printing, the label
        /// must be written to the printer pool object
        /// </summary>
        private void PrinterListControl_PrinterStateChanged(Guid printerID, QueueStatus newStatus)
        {
            // The label is stored on the printer pool object only when the queue passes to this
            // state, i.e. printing starts.
            if (newStatus == QueueStatus.ManagedByBraraNexSoftware)
            {
                // save the label data for the given printer pool object
                ILabel label = _printerItems[printerID].HelperItem;
                JobAddonReadWriteTool.WriteLabelToPrinter(printerID, label, _cpSystem.SystemPools.PrinterPool);
            }
        }

        private void _quarorioLabelsView_ShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            LabelTemplatesDlg dlg = new LabelTemplatesDlg(_cpSystem);
            dlg.ShowDialog();
        }

        #endregion


        #region Message Handling


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the context help tied to the class attribute and marks the key as handled.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }


        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowLabel));
            this._printerListControl = new PrinterListControl();
            this._quarorioLabelsView = new QuarorioLabelsView();
            this._quarorioLabelsView.ShowLabelTemplatesEdit += new System.EventHandler<System.EventArgs>(this._quarorioLabelsView_ShowLabelTemplatesEdit);
            this.SuspendLayout();
            // 
            // _printerListControl
            // 
            this._printerListControl.ActionHandler = null;
            this._printerListControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._printerListControl, "_printerListControl");
            this._printerListControl.Name = "_printerListControl";
            this._printerListControl.TabStop = false;
            // 
            // _quarorioLabelsView
            // 
            this._quarorioLabelsView.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._quarorioLabelsView, "_quarorioLabelsView");
            this._quarorioLabelsView.Name = "_quarorioLabelsView";
            // 
            // WorkflowLabel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._quarorioLabelsView);
            this.Controls.Add(this._printerListControl);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkflowLabel";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
