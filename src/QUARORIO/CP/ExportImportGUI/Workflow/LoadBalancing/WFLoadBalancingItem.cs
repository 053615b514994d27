/*
 * A load-balancing printer list row that only displays its values. It is built from a check
 * column, a printer name column and a media column. PrinterName and PrinterChecked pass their
 * values straight through to those sub-items.
 */
using QUARORIO.CP.GUIElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using System;
using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.Workflow.LoadBalancing
{
    public partial class WFLoadBalancingItem : QUARORIO.Controls.QuarorioListViewItem
    {
        #region Properties
        public string PrinterName
        {
            get { return mLoadBalancingSubItem.PrinterName; }
            set { mLoadBalancingSubItem.PrinterName = value; }
        }

        public CheckState PrinterChecked
        {
            get { return mLoadBalancingCheckSubItem.Checked; }
            set { mLoadBalancingCheckSubItem.Checked = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds the paper to the media sub-item under Guid.Empty with its ID and name, then selects
        /// that same Guid.Empty and ID pair.
        /// </summary>
        public void SelectMedia(PaperTypeClass paper)
        {
            mLoadBalancingMediaSubItem.AddItem(Guid.Empty, paper.ID, paper.Name, null);
            mLoadBalancingMediaSubItem.SetSelectedMedia(Guid.Empty, paper.ID);
        }

        public MediaComboItem GetSelectedItem()
        {
            return mLoadBalancingMediaSubItem.GetSelectedMedia();
        }

        #endregion

        public WFLoadBalancingItem()
        {
            InitializeComponent();
            // The check and media columns are disabled, so the state set through PrinterChecked
            // and SelectMedia can be seen but not changed by the user.
            DisableControls();
        }

        private void DisableControls()
        {
            mLoadBalancingCheckSubItem.Enabled = false;
            mLoadBalancingMediaSubItem.Enabled = false;
        }
    }
}
