/*
 * Keeps a name-sorted list of the remote sites in the pool and routes Add, Edit and Remove through
 * it. Add and Edit open DefineRemoteSiteDlg on a new site or on a clone of the selected one. After
 * OK, FillList rebuilds the list from the pool and selects the site with the dialog's ID again.
 * Remove first asks the workflow pool whether any workflow uses the site and stops if one does.
 * UpdateButtons runs after every refill and selection change, so Edit and Remove are enabled only
 * while a site is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Lists the remote sites proofs can be sent to and lets the user add, edit and remove them.
    /// A site still used by a workflow is not removed.
    /// </summary>
    public class RemoteSitesDlg : Form
    {
        private readonly IProductInfo _productInfo;
        private readonly IRemoteSitePool _remoteSitePool;
        private readonly IWorkflowPool _workflowPool;

        private ListBox _sitesListBox;
        private Button _addButton;
        private Button _editButton;
        private Button _removeButton;
        private Button _closeButton;

        /// <param name="selectedSiteID">Site to select first; Guid.Empty for none.</param>
        public RemoteSitesDlg(IProductInfo productInfo, IRemoteSitePool remoteSitePool, IWorkflowPool workflowPool, Guid selectedSiteID)
        {
            _productInfo = productInfo;
            _remoteSitePool = remoteSitePool;
            _workflowPool = workflowPool;
            InitializeComponent();
            Text = Resources.RemoteSite;
            FillList(selectedSiteID);
        }

        /// <summary>
        /// Null when nothing is selected; FillList only ever adds IGMGRemoteSite objects to the
        /// list.
        /// </summary>
        private IGMGRemoteSite SelectedSite
        {
            get { return _sitesListBox.SelectedItem as IGMGRemoteSite; }
        }

        /// <summary>
        /// Rebuilds the whole list from the pool instead of patching it, so after a dialog it shows
        /// what the pool holds; BeginUpdate and EndUpdate stop a redraw for each item. If no site
        /// has selectedSiteID, nothing is selected.
        /// </summary>
        private void FillList(Guid selectedSiteID)
        {
            _sitesListBox.BeginUpdate();
            _sitesListBox.Items.Clear();
            foreach (IGMGRemoteSite site in _remoteSitePool.GetAllRemoteSites().OrderBy(s => s.Name))
            {
                _sitesListBox.Items.Add(site);
                if (site.ID == selectedSiteID)
                {
                    _sitesListBox.SelectedItem = site;
                }
            }
            _sitesListBox.EndUpdate();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            _editButton.Enabled = SelectedSite != null;
            _removeButton.Enabled = SelectedSite != null;
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            QUARORIORemoteSite site = new QUARORIORemoteSite();
            using (DefineRemoteSiteDlg dlg = new DefineRemoteSiteDlg(_productInfo, _remoteSitePool, site, false))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // After OK the list is reloaded and the item whose ID matches the new site's
                    // ID is selected; on Cancel the list is left untouched.
                    FillList(site.ID);
                }
            }
        }

        private void EditButtonClick(object sender, EventArgs e)
        {
            // This handler is also reached by double-clicking the list, where nothing may be
            // selected, hence the null check.
            IGMGRemoteSite selected = SelectedSite;
            if (selected == null)
            {
                return;
            }

            // The dialog edits a copy, so Cancel leaves the pool's site unchanged.
            IGMGRemoteSite copy = (IGMGRemoteSite)selected.Clone();
            using (DefineRemoteSiteDlg dlg = new DefineRemoteSiteDlg(_productInfo, _remoteSitePool, copy, true))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FillList(copy.ID);
                }
            }
        }

        private void RemoveButtonClick(object sender, EventArgs e)
        {
            IGMGRemoteSite selected = SelectedSite;
            if (selected == null)
            {
                return;
            }

            // Each returned string names a workflow that uses the site; they are shown one per
            // line and the site is kept.
            IList<string> workflows = _workflowPool.InUseRemoteSite(selected.ID);
            if (workflows != null && workflows.Count > 0)
            {
                MessageBox.Show(this, string.Join(Environment.NewLine, workflows), _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show(this, selected.Name, Resources.Remove, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // A failed removal is reported, but the list is reloaded either way with nothing
            // selected, which disables Edit and Remove.
            if (!_remoteSitePool.RemoveRemoteSite(selected.ID).Succeeded)
            {
                MessageBox.Show(this, Resources.RemoteSitePoolRemoveFromDbFailed, _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            FillList(Guid.Empty);
        }

        /// <summary>
        /// Close returns OK and is both the accept and the cancel button, so Enter and Esc both
        /// close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            _sitesListBox = new ListBox();
            _addButton = new Button();
            _editButton = new Button();
            _removeButton = new Button();
            _closeButton = new Button();
            SuspendLayout();

            _sitesListBox.Location = new Point(12, 12);
            _sitesListBox.Size = new Size(300, 240);
            _sitesListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _sitesListBox.DisplayMember = "Name";
            _sitesListBox.Name = "_sitesListBox";
            _sitesListBox.SelectedIndexChanged += delegate { UpdateButtons(); };
            _sitesListBox.DoubleClick += EditButtonClick;

            _addButton.Text = "Add...";
            _addButton.Location = new Point(322, 12);
            _addButton.Size = new Size(90, 23);
            _addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _addButton.Name = "_addButton";
            _addButton.Click += AddButtonClick;

            _editButton.Text = "Edit...";
            _editButton.Location = new Point(322, 41);
            _editButton.Size = new Size(90, 23);
            _editButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _editButton.Name = "_editButton";
            _editButton.Click += EditButtonClick;

            _removeButton.Text = Resources.Remove;
            _removeButton.Location = new Point(322, 70);
            _removeButton.Size = new Size(90, 23);
            _removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _removeButton.Name = "_removeButton";
            _removeButton.Click += RemoveButtonClick;

            _closeButton.Text = "Close";
            _closeButton.DialogResult = DialogResult.OK;
            _closeButton.Location = new Point(322, 229);
            _closeButton.Size = new Size(90, 23);
            _closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _closeButton.Name = "_closeButton";

            AcceptButton = _closeButton;
            CancelButton = _closeButton;
            ClientSize = new Size(424, 264);
            Controls.Add(_sitesListBox);
            Controls.Add(_addButton);
            Controls.Add(_editButton);
            Controls.Add(_removeButton);
            Controls.Add(_closeButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "RemoteSitesDlg";
            ResumeLayout(false);
        }
    }
}
