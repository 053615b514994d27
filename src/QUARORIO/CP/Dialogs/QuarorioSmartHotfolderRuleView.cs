/*
 * Shows the details of a smart hotfolder rule as read-only rows of image rule, proof rule, ticket
 * template and spot set count. The details are kept in a list that parallels the rows, so a click
 * on a row's spot sets button is reported through ViewItemClicked with that row's detail as the
 * sender. Callers can color single rows and clear the selection.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CPTypes.Classes;

#endregion

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Read-only table of the details of a smart hotfolder rule: one row per detail, in the order
    /// given. A click on a row's spot set button raises ViewItemClicked with that detail as sender.
    /// </summary>
    public class QuarorioSmartHotfolderRuleView : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Has the same order and count as the grid rows, so a row index is also an index into this
        /// list.
        /// </summary>
        private readonly List<SmartHotfolderRuleDetailsEntity> _ruleDetails = new List<SmartHotfolderRuleDetailsEntity>();
        private System.Windows.Forms.DataGridView dataGridViewRules;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnImageRule;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnProofRule;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTicketTemplate;
        private System.Windows.Forms.DataGridViewButtonColumn columnSpotSets;
        #endregion

        #region Events
        public event EventHandler ViewItemClicked;
        #endregion

        #region Constructors
        public QuarorioSmartHotfolderRuleView()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills the table with the given rule details; earlier rows and highlights are dropped.
        /// </summary>
        public void SetQuarorioSmartHotfolderRuleView(List<SmartHotfolderRuleDetailsEntity> ruleDetails)
        {
            _ruleDetails.Clear();
            dataGridViewRules.Rows.Clear();
            if (ruleDetails == null)
                return;

            foreach (SmartHotfolderRuleDetailsEntity detail in ruleDetails)
            {
                _ruleDetails.Add(detail);
                // Each rule cell joins type and value with one space. The spot sets cell shows the
                // count, or "0" when the detail has no list.
                dataGridViewRules.Rows.Add(detail.ImageRuleType + " " + detail.ImageRuleValue,
                                           detail.ProofRuleType + " " + detail.ProofRuleValue,
                                           detail.ProofTicketTemplate,
                                           detail.SpotSets == null ? "0" : detail.SpotSets.Count.ToString());
            }

            // Clears the selection that the grid may place on a row after filling, so no detail
            // appears chosen.
            DeselectAll();
        }

        public void HighlightRuleAtRow(int rowIndex, Color color)
        {
            // An index outside the rows is ignored. A color stays on its row until the rows are
            // replaced.
            if (rowIndex < 0 || rowIndex >= dataGridViewRules.Rows.Count)
                return;

            dataGridViewRules.Rows[rowIndex].DefaultCellStyle.BackColor = color;
        }

        public void DeselectAll()
        {
            dataGridViewRules.ClearSelection();
        }
        #endregion

        #region Private Methods
        private void dataGridViewRules_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and clicks on any other column are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != columnSpotSets.Index)
                return;

            EventHandler handler = ViewItemClicked;
            if (handler != null)
                handler(_ruleDetails[e.RowIndex], EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.dataGridViewRules = new System.Windows.Forms.DataGridView();
            this.columnImageRule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnProofRule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTicketTemplate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSpotSets = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).BeginInit();
            this.SuspendLayout();
            // 
            // columns
            // 
            this.columnImageRule.HeaderText = "Image rule";
            this.columnImageRule.Name = "columnImageRule";
            this.columnProofRule.HeaderText = "Proof rule";
            this.columnProofRule.Name = "columnProofRule";
            this.columnTicketTemplate.HeaderText = "Ticket template";
            this.columnTicketTemplate.Name = "columnTicketTemplate";
            this.columnSpotSets.HeaderText = "Spot sets";
            this.columnSpotSets.Name = "columnSpotSets";
            // 
            // dataGridViewRules
            // 
            this.dataGridViewRules.AllowUserToAddRows = false;
            this.dataGridViewRules.AllowUserToDeleteRows = false;
            this.dataGridViewRules.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewRules.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnImageRule,
            this.columnProofRule,
            this.columnTicketTemplate,
            this.columnSpotSets});
            this.dataGridViewRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRules.Name = "dataGridViewRules";
            this.dataGridViewRules.ReadOnly = true;
            this.dataGridViewRules.RowHeadersVisible = false;
            this.dataGridViewRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRules.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRules_CellContentClick);
            // 
            // QuarorioSmartHotfolderRuleView
            // 
            this.Controls.Add(this.dataGridViewRules);
            this.Name = "QuarorioSmartHotfolderRuleView";
            this.Size = new System.Drawing.Size(485, 250);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
