/*
 * Shows and edits a workflow's printer assignment, nesting template and remote proofing export,
 * writing each change to the workflow as it is made. RefreshControls rebuilds the printer list and
 * both combo boxes from the system pools under the _refreshing flag, so the events raised while
 * loading are not saved back. Ticking a printer goes through PrinterListItemChecked. The other
 * controls share ControlValueChanged, which picks the setting by sender. Managing nesting
 * templates opens a modal dialog and then reloads the page, because the template list may have
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Workflow.NestingTemplManagement;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Dialog;
using QUARORIO.Nesting;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The workflow dialog's load balancing and nesting page: on which printers the workflow
    /// prints (with the media each uses), the nesting template it uses, and whether its jobs are
    /// sent to a remote proofing site. Changes go to the workflow at once; the nesting templates
    /// can be managed from here, and a change to them is reported through the callback.
    /// </summary>
    public class LoadBalancingNestingWFControl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// A new identifier for each instance, returned by ControlID.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Starts empty and gets UpdateGroup.Workflow_Printer in the constructor; the setter
        /// replaces the whole list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Not called here; it is passed on to the nesting template management dialog.
        /// </summary>
        private readonly NestingTemplateChangedCallback _nestingTemplateChangedCallback;
        /// <summary>
        /// True only while RefreshControls rebuilds the controls; both change handlers then write
        /// nothing.
        /// </summary>
        private bool _refreshing;

        private readonly Panel _content;
        private readonly ListView _printerList;
        private readonly ComboBox _nestingTemplateCombo;
        private readonly Button _manageNestingTemplates;
        private readonly CheckBox _exportJobForRemoteProofing;
        private readonly CheckBox _printOnLocalPrinterBeforeExporting;
        private readonly ComboBox _remoteSiteCombo;

        public LoadBalancingNestingWFControl(NestingTemplateChangedCallback nestingTemplateChangedCallback)
        {
            _nestingTemplateChangedCallback = nestingTemplateChangedCallback;
            _groupIDList.Add(UpdateGroup.Workflow_Printer);

            // Every control sits in this scrolling panel, so enabling or disabling it locks the
            // whole page at once.
            _content = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Each row is one printer; its check box marks whether the workflow uses that printer,
            // and its second column shows the media.
            _printerList = new ListView
            {
                View = View.Details,
                CheckBoxes = true,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Location = new Point(10, 10),
                Size = new Size(460, 180),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            _printerList.Columns.Add(Resources.Printer, 220);
            _printerList.Columns.Add(Resources.Paper, 220);
            // Ticks are saved through their own handler, since ListView reports them with
            // ItemCheckedEventArgs.
            _printerList.ItemChecked += PrinterListItemChecked;

            Label nestingLabel = new Label { Text = Resources.Nesting, AutoSize = true, Location = new Point(10, 204) };
            _nestingTemplateCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 224), Width = 300 };
            _manageNestingTemplates = new Button { Text = "...", Location = new Point(320, 223), Size = new Size(40, 24) };
            _nestingTemplateCombo.SelectedIndexChanged += ControlValueChanged;
            _manageNestingTemplates.Click += ManageNestingTemplatesClick;

            _exportJobForRemoteProofing = new CheckBox { Text = Resources.RemoteProofingSites, AutoSize = true, Location = new Point(10, 264) };
            _printOnLocalPrinterBeforeExporting = new CheckBox { Text = Resources.Printer, AutoSize = true, Location = new Point(30, 290) };
            _remoteSiteCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(30, 316), Width = 280 };
            _exportJobForRemoteProofing.CheckedChanged += ControlValueChanged;
            _printOnLocalPrinterBeforeExporting.CheckedChanged += ControlValueChanged;
            _remoteSiteCombo.SelectedIndexChanged += ControlValueChanged;

            _content.Controls.Add(_printerList);
            _content.Controls.Add(nestingLabel);
            _content.Controls.Add(_nestingTemplateCombo);
            _content.Controls.Add(_manageNestingTemplates);
            _content.Controls.Add(_exportJobForRemoteProofing);
            _content.Controls.Add(_printOnLocalPrinterBeforeExporting);
            _content.Controls.Add(_remoteSiteCombo);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_content);
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            // Always false, and assigned values are ignored.
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored; every call reloads the whole page.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            // Until this is set, GetWorkflow returns null and refreshing and change handling do
            // nothing.
            _dialogController = controller;
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            // Both checks make Activate and DeActivate no-ops before Init; DeActivate undoes this
            // LogIn with LogOut.
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        private IWorkflow GetWorkflow()
        {
            // Null when there is no controller yet or the data root is not an IWorkflow.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            // Only a true result marshals the call to the control's thread through BeginInvoke;
            // null or false runs here.
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IWorkflow workflow = GetWorkflow();
            if (workflow == null)
            {
                return;
            }

            _refreshing = true;
            try
            {
                // Clearing and refilling the list and combo boxes raises check and selection
                // events, which the flag set above stops from being saved.
                FillPrinterList(workflow);
                FillNestingTemplates(workflow);
                FillRemoteSites(workflow);

                _exportJobForRemoteProofing.Checked = workflow.ExportJobForRemoteProofing;
                _printOnLocalPrinterBeforeExporting.Checked = workflow.PrintOnLocalPrinterBeforeExporting;
                // Called inside the flagged block so the dependent controls match the loaded check
                // box.
                UpdateEnabledStates();
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the page shows the settings but can't change them.
            _content.Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// One row per printer of the system, ticked when the workflow prints on it.
        /// </summary>
        private void FillPrinterList(IWorkflow workflow)
        {
            // Rebuilt from scratch, so the rows follow the printer pool's current order and
            // contents.
            _printerList.Items.Clear();
            foreach (PrinterBase printer in _dialogController.CPSystem.SystemPools.PrinterPool.GetAllPrinters())
            {
                IWFPrinterProperties printerProperties;
                // A printer with no entry gets null here, which shows as an unticked row with no
                // media.
                workflow.ReadOnlyPrinterSettings.TryGetValue(printer.PrinterID, out printerProperties);

                string mediaName = string.Empty;
                // An empty media ID, or one the paper pool does not find, leaves the media column
                // blank.
                if (printerProperties != null && printerProperties.MediaID != Guid.Empty)
                {
                    PaperTypeClass media = _dialogController.CPSystem.SystemPools.PaperPool.GetPaperType(printerProperties.MediaID);
                    mediaName = media != null ? media.Name : string.Empty;
                }

                // The Tag holds the printer ID, which PrinterListItemChecked casts back to a Guid.
                ListViewItem item = new ListViewItem(printer.PrinterName) { Tag = printer.PrinterID };
                item.SubItems.Add(mediaName);
                item.Checked = printerProperties != null && printerProperties.InUse;
                _printerList.Items.Add(item);
            }
        }

        private void FillNestingTemplates(IWorkflow workflow)
        {
            _nestingTemplateCombo.Items.Clear();
            // The first entry stands for no template and carries Guid.Empty, so choosing it stores
            // Guid.Empty.
            _nestingTemplateCombo.Items.Add(new KeyValuePair<Guid, string>(Guid.Empty, Resources.None));
            foreach (KeyValuePair<Guid, string> template in _dialogController.CPSystem.SystemPools.NestingTemplatePool.GetNestingTemplateList())
            {
                _nestingTemplateCombo.Items.Add(template);
            }
            // Shows each pair's Value, the template name, while the Key stays available for
            // saving.
            _nestingTemplateCombo.DisplayMember = "Value";

            // The default is None, so a workflow whose template ID is not in the list shows None.
            _nestingTemplateCombo.SelectedIndex = 0;
            for (int i = 0; i < _nestingTemplateCombo.Items.Count; i++)
            {
                if (((KeyValuePair<Guid, string>)_nestingTemplateCombo.Items[i]).Key == workflow.NestingTemplate)
                {
                    _nestingTemplateCombo.SelectedIndex = i;
                    break;
                }
            }
        }

        private void FillRemoteSites(IWorkflow workflow)
        {
            // Clearing the items also clears the selection, so if no site matches the workflow's
            // RemoteSiteId nothing is selected.
            _remoteSiteCombo.Items.Clear();
            _remoteSiteCombo.DisplayMember = "Name";
            foreach (var remoteSite in _dialogController.CPSystem.SystemPools.RemoteSitePool.GetAllRemoteSites())
            {
                _remoteSiteCombo.Items.Add(remoteSite);
                // The loop does not stop at a match, so if several sites share an ID the last one
                // is selected.
                if (remoteSite.ID == workflow.RemoteSiteId)
                {
                    _remoteSiteCombo.SelectedItem = remoteSite;
                }
            }
        }

        private void UpdateEnabledStates()
        {
            // Local printing and site choice are editable only while export is ticked.
            _printOnLocalPrinterBeforeExporting.Enabled = _exportJobForRemoteProofing.Checked;
            _remoteSiteCombo.Enabled = _exportJobForRemoteProofing.Checked;
        }

        private void PrinterListItemChecked(object sender, ItemCheckedEventArgs e)
        {
            IWorkflow workflow = GetWorkflow();
            if (_refreshing || workflow == null)
            {
                return;
            }

            IWFPrinterProperties printerProperties;
            // Ticks are written through WFPrinterSettings, while FillPrinterList reads
            // ReadOnlyPrinterSettings. Only printers with an existing entry whose InUse differs
            // are changed.
            if (workflow.WFPrinterSettings.TryGetValue((Guid)e.Item.Tag, out printerProperties) && printerProperties.InUse != e.Item.Checked)
            {
                printerProperties.InUse = e.Item.Checked;
            }
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // This runs before the refresh check, so enabled states follow the export box even
            // while loading.
            UpdateEnabledStates();

            IWorkflow workflow = GetWorkflow();
            if (_refreshing || workflow == null)
            {
                return;
            }

            // Each event writes only its own setting; a combo box with no selection writes
            // nothing.
            if (sender == _nestingTemplateCombo && _nestingTemplateCombo.SelectedItem != null)
                workflow.NestingTemplate = ((KeyValuePair<Guid, string>)_nestingTemplateCombo.SelectedItem).Key;
            else if (sender == _exportJobForRemoteProofing)
                workflow.ExportJobForRemoteProofing = _exportJobForRemoteProofing.Checked;
            else if (sender == _printOnLocalPrinterBeforeExporting)
                workflow.PrintOnLocalPrinterBeforeExporting = _printOnLocalPrinterBeforeExporting.Checked;
            else if (sender == _remoteSiteCombo && _remoteSiteCombo.SelectedItem != null)
                workflow.RemoteSiteId = ((QUARORIO.CPTypes.Interfaces.RemoteProofing.IGMGRemoteSite)_remoteSiteCombo.SelectedItem).ID;
        }

        /// <summary>
        /// Opens the nesting template management; afterwards the template list is read again.
        /// </summary>
        private void ManageNestingTemplatesClick(object sender, EventArgs e)
        {
            // The dialog gets the system, the change callback and the current workflow, and is
            // disposed when closed.
            using (NestingTemplMgmtDlg dialog = new NestingTemplMgmtDlg(_dialogController.CPSystem, _nestingTemplateChangedCallback, GetWorkflow()))
            {
                dialog.ShowDialog(this);
            }
            // The page reloads however the dialog was closed, which picks up added, renamed or
            // removed templates.
            RefreshControls(this, EventArgs.Empty);
        }
    }
}
