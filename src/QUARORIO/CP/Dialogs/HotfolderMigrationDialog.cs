/*
 * Shows the hotfolders passed to Init as checkable rows and keeps the IDs of the rows the user
 * checks, which callers read through SelectedHotfolders after the dialog closes. Each call to
 * UpdateNumberOfSelectedItemsLabel recounts the checked rows and rewrites the count label. It also
 * replaces the single status message in the error observer and enables save only when at least one
 * row is checked. UpdateErrorVisualiser then picks a back color from that message, and the table
 * layout's CellPaint handler fills the status row with it. Save and cancel set DialogResult and
 * close the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes;
using QUARORIO.Controls;
using QUARORIO.Types;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Caching.Interfaces;
using System.Drawing;
using ProductInfo = QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    public partial class HotfolderMigrationDialog : QUARORIO.Dialogs.QuarorioPersistentForm
    {
        #region Fields

        /// <summary>
        /// Changed only by lstDetails_ItemChecked, which checks Contains before each add or remove,
        /// so an ID appears at most once. The setter swaps in the caller's list object, so later
        /// checks edit that list.
        /// </summary>
        List<Guid> _hotfoldersSelectedByUser = new List<Guid>();
        /// <summary>
        /// Replaced in Init, so the visualizer must be re-initialized with each new instance.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;
        /// <summary>
        /// Read by tableLayoutPanel_CellPaint and rewritten by UpdateErrorVisualiser; the starting
        /// value equals the error color.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        public List<Guid> SelectedHotfolders
        {
            get { return _hotfoldersSelectedByUser; }
            set { _hotfoldersSelectedByUser = value; }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// InitializeComponent must run first because the palette lines and the label update use
        /// the controls it creates. The observer must exist before
        /// UpdateNumberOfSelectedItemsLabel, which posts to it. With no rows, that call finds 0
        /// checked, posts the error message and disables save.
        /// </summary>
        public HotfolderMigrationDialog()
        {
            InitializeComponent();

            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.ColorTabControlBorder);
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.TabControlHeaderBackColor);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.ColorMainFilterBackground);
            hotfolderMigrationToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.TabControlHeaderSelectedTextColor);
            //Colors
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.ColorFilterArea);            
            _errorObserver = new DbDialogsErrorObserver();
            hotfolderMigrationErrorVisualizer.Init(_errorObserver);
            UpdateNumberOfSelectedItemsLabel();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the dialog with a list of hotfolders that have not been migrated
        /// to the new implementation
        /// </summary>
        /// <param name="hfForMigration"></param>
        public void Init(IList<IHotfolder> hfForMigration)
        {
            // A fresh observer drops any messages left from the constructor or an earlier Init.
            _errorObserver = new DbDialogsErrorObserver();
            hotfolderMigrationErrorVisualizer.Init(_errorObserver);
            
            if (hfForMigration != null)
            {
                InitDetailsLv(hfForMigration);
            }

            // Replaces the message posted by InitDetailsLv's label update with the information
            // message, whatever the count. The save enabled state set by that update stays as it
            // was.
            _errorObserver.CleanUp();

            _errorObserver.AddError(new QuarorioWarningDescription(Localized.Resources.Properties.Resources.LblMigrationHFDialog, WarningType.Information, Localized.Resources.Properties.Resources.LblMigrationHFDialog));
        }

        /// <summary>
        /// Each row's Tag holds its hotfolder, which lstDetails_ItemChecked casts back to read the
        /// ID. Rows whose state is Migrated start checked. On null input the list stays empty and
        /// Enabled is not touched.
        /// </summary>
        public void InitDetailsLv(IList<IHotfolder> hfForMigration)
        {
            lstDetails.Items.Clear();

            if (hfForMigration != null)
            {
                foreach (IHotfolder item in hfForMigration)
                {
                    ListViewItem newItem = new ListViewItem(item.Name);
                    newItem.Tag = item;
                    if (item.CurrentState == HotFolderState.Migrated)
                    {
                        newItem.Checked = true;
                    }
                    lstDetails.Items.Add(newItem);
                }
                lstDetails.Enabled = true;
            }

            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Shared by the save toolbar button and the save menu item.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Every row's Tag must be an IHotfolder, because the cast runs on each event. For example,
        /// checking the row with ID A gives [A], and unchecking it again gives [].
        /// </summary>
        private void lstDetails_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            //Check
            if (e.Item.Checked && !_hotfoldersSelectedByUser.Contains(((IHotfolder)e.Item.Tag).ID))
            {
                _hotfoldersSelectedByUser.Add(((IHotfolder)e.Item.Tag).ID);
            }
            //Uncheck
            if (!e.Item.Checked && _hotfoldersSelectedByUser.Contains(((IHotfolder)e.Item.Tag).ID))
            {
                _hotfoldersSelectedByUser.Remove(((IHotfolder)e.Item.Tag).ID);
            }

            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Setting Checked raises ItemChecked for each row whose state changes, so the ID list is
        /// kept in step through that handler. The final label update also covers the case where no
        /// row changed.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lstDetails.Items)
            {
                item.Checked = true;
            }

            lstDetails.Refresh();
            UpdateNumberOfSelectedItemsLabel();
        }

        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lstDetails.Items)
            {
                item.Checked = false;
            }

            lstDetails.Refresh();
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// The designer places hotfolderMigrationErrorVisualizer in column 0, row 2, so this paints
        /// the color behind it.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Returning true marks F1 as handled so the base form does not process it again.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Counts checked rows directly instead of reading the ID list. For example, with 3 rows
        /// and 2 checked, the label shows 2, the information message is posted and save is enabled;
        /// with 0 checked, the error message is posted and save is disabled. Both branches clean up
        /// first, so exactly one message remains.
        /// </summary>
        private void UpdateNumberOfSelectedItemsLabel()
        {
            int noOfSelectedItems = 0;
            foreach (ListViewItem item in lstDetails.Items)
            {
                if (item.Checked)
                {
                    noOfSelectedItems++;
                }
            }

            _lblNumberOfSelectedItems.Text = string.Format(QUARORIO.CPTools.Controls.Properties.Resources.ActivationDialog_NumberOfSelectedItems, noOfSelectedItems);

            if (noOfSelectedItems > 0)
            {
                _errorObserver.CleanUp();
                _errorObserver.AddError(new QuarorioWarningDescription(Localized.Resources.Properties.Resources.LblMigrationHFDialog, WarningType.Information, Localized.Resources.Properties.Resources.LblMigrationHFDialog));
                saveToolStripButton.Enabled = saveToolStripMenuItem.Enabled = true;
            }
            else
            {
                _errorObserver.CleanUp();
                _errorObserver.AddError(new QuarorioWarningDescription(Localized.Resources.Properties.Resources.LblMigrationHFDialogSelectOneItem, WarningType.Error, Localized.Resources.Properties.Resources.LblMigrationHFDialog));
                saveToolStripButton.Enabled = saveToolStripMenuItem.Enabled = false;
            }
            // The color and repaint are updated before observers are notified of the changed list.
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// The scan stops at the first Error; otherwise any Warning marks a warning. For example,
        /// [Information] gives green, [Warning] gives LemonChiffon and [Error] gives the peach
        /// color. TabStop is true only when an error exists.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> warnings = _errorObserver.GetAllErrors();
            bool noErrors = true;
            bool hasWarnings = false;

            if (warnings != null)
            {
                foreach (IWarningDescription warning in warnings)
                {
                    if (warning.Type == WarningType.Error)
                    {
                        noErrors = false;
                        break;
                    }
                    else if (warning.Type == WarningType.Warning)
                    {
                        hasWarnings = true;
                    }
                }
            }

            hotfolderMigrationErrorVisualizer.TabStop = !noErrors;

            if (noErrors)
            {
                // Check if has warnings and if so set the back color of the warning to Yellow
                if (hasWarnings)
                {
                    _errorVisualizerBackColor = Color.LemonChiffon;
                }
                else
                {
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                // Back color must be red when errors exist because this color is pinkish.
                // In this way when another warning will be attached to the Visualizer will appear with yellow not with pink
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }
            // Repaints the table so CellPaint draws the status row with the new color.
            tableLayoutPanel.Refresh();
        }
        #endregion    
    }
}
