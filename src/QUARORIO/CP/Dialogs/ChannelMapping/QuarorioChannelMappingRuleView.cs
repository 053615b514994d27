/*
 * Read-only grid of a channel mapping rule's details, with the columns input channel, alias,
 * action and priority. Each call to SetQuarorioChannelMappingRuleView rebuilds the rows and clears
 * the selection. The highlight methods only change row back colours, and a refill drops them.
 */
#region Using Directives

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CPTypes.Classes;

#endregion

namespace QUARORIO.CP.Dialogs.ChannelMapping
{
    /// <summary>
    /// Read-only table of the details of a channel mapping rule: one row per detail, in the order
    /// given. Single rows or all rows can be given a highlight back colour.
    /// </summary>
    public class QuarorioChannelMappingRuleView : UserControl
    {
        #region Private Fields
        private System.Windows.Forms.DataGridView dataGridViewRules;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnInputChannel;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnAlias;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnPriority;
        #endregion

        #region Constructors
        public QuarorioChannelMappingRuleView()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills the table with the given rule details; earlier rows and highlights are dropped.
        /// </summary>
        public void SetQuarorioChannelMappingRuleView(List<ChannelMappingRuleDetailsEntity> ruleDetails)
        {
            // Clearing the rows also drops their back colours, so earlier highlights do not carry
            // over. A null list leaves the table empty.
            dataGridViewRules.Rows.Clear();
            if (ruleDetails == null)
                return;

            foreach (ChannelMappingRuleDetailsEntity detail in ruleDetails)
            {
                // The values go in the column order set in InitializeComponent. The action is
                // shown as its enum member name.
                dataGridViewRules.Rows.Add(detail.InputChannelName, detail.AliasName, detail.ActionType.ToString(), detail.Priority);
            }

            // Clears the selection the grid may set on its rows once they are added, so no row
            // appears selected after a refill.
            DeselectAll();
        }

        public void HighlightRuleAtRow(int rowIndex, Color color)
        {
            // An index outside the current rows is ignored without error.
            if (rowIndex < 0 || rowIndex >= dataGridViewRules.Rows.Count)
                return;

            dataGridViewRules.Rows[rowIndex].DefaultCellStyle.BackColor = color;
        }

        public void HighlightAllRows(Color color)
        {
            foreach (DataGridViewRow row in dataGridViewRules.Rows)
            {
                // Colours only the rows present now; rows added later keep the default style.
                row.DefaultCellStyle.BackColor = color;
            }
        }

        public void DeselectAll()
        {
            // Clears only the selection; back colours set by the highlight methods stay.
            dataGridViewRules.ClearSelection();
        }
        #endregion

        #region Private Methods
        private void InitializeComponent()
        {
            this.dataGridViewRules = new System.Windows.Forms.DataGridView();
            this.columnInputChannel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAlias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).BeginInit();
            this.SuspendLayout();
            // 
            // columns
            // 
            this.columnInputChannel.HeaderText = "Input channel";
            this.columnInputChannel.Name = "columnInputChannel";
            this.columnAlias.HeaderText = "Alias";
            this.columnAlias.Name = "columnAlias";
            this.columnAction.HeaderText = "Action";
            this.columnAction.Name = "columnAction";
            this.columnPriority.HeaderText = "Priority";
            this.columnPriority.Name = "columnPriority";
            // 
            // dataGridViewRules
            // 
            this.dataGridViewRules.AllowUserToAddRows = false;
            this.dataGridViewRules.AllowUserToDeleteRows = false;
            this.dataGridViewRules.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewRules.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnInputChannel,
            this.columnAlias,
            this.columnAction,
            this.columnPriority});
            this.dataGridViewRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRules.Name = "dataGridViewRules";
            this.dataGridViewRules.ReadOnly = true;
            this.dataGridViewRules.RowHeadersVisible = false;
            this.dataGridViewRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // QuarorioChannelMappingRuleView
            // 
            this.Controls.Add(this.dataGridViewRules);
            this.Name = "QuarorioChannelMappingRuleView";
            this.Size = new System.Drawing.Size(485, 250);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
