 using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    partial class WorkflowStrip
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PrinterListControl _printerListControl;
        private WorkflowJobStripsControl _workflowStripControl;

        /// <summary> 
        /// Detaches the printer list event handlers.
        /// </summary>
        private void CleanUp()
        {
            _printerListControl.PrinterStateChanged -= PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList -= PrinterListControl_ClearPrinterList;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowStrip));
            this._printerListControl = new QUARORIO.CP.GUIElements.PrinterListControl();
            this._workflowStripControl = new QUARORIO.CP.GUIElements.WorkflowJobStripsControl();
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
            // _workflowStripControl
            // 
            resources.ApplyResources(this._workflowStripControl, "_workflowStripControl");
            this._workflowStripControl.BackColor = System.Drawing.Color.Transparent;
            this._workflowStripControl.Name = "_workflowStripControl";
            // 
            // WorkflowStrip
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._workflowStripControl);
            this.Controls.Add(this._printerListControl);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkflowStrip";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
