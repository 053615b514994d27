/*
 * Builds the workflow-order page of a hotfolder import. Init chooses the layout. With a stored
 * hotfolder and a compare result that allows the import, two HFWorkflowOrderViewControl views sit
 * side by side in a TableLayoutControl: the left shows the stored hotfolder with its workflows
 * from the pool, and the right shows the imported hotfolder with the workflows passed in.
 * Otherwise one view shows only the imported side. HaveSameOrder decides whether the right table
 * is highlighted, and each view gets RelatedWorkflowCollection in its initializer before
 * RefreshControls is called.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    /// <summary>
    /// Shows the order of the workflows an imported hotfolder runs, next to the order of the
    /// stored hotfolder's workflows when the hotfolder exists and can be imported; the imported
    /// table is highlighted when the orders differ.
    /// </summary>
    public class HFWorkflowOrder : UserControl
    {
        /// <summary>
        /// Shows the stored order in the two-sided layout, or the imported order when it is shown
        /// alone.
        /// </summary>
        private HFWorkflowOrderViewControl _leftWorkflowOrder;
        /// <summary>
        /// Made only in the two-sided layout; otherwise it stays null.
        /// </summary>
        private HFWorkflowOrderViewControl _rightWorkflowOrder;
        private IContainer components;

        public HFWorkflowOrder(IHotfolder hotfolderFromDb, IHotfolder hotfolder, ICPSystem cpSystem, IList<IWorkflow> relatedWorkflowCollection,
                               IQuarorioImportCompareResult compareResult)
        {
            InitializeComponent();
            // A null workflow list becomes an empty one, so Init and HaveSameOrder can read Count
            // and index it without null checks.
            Init(hotfolderFromDb, hotfolder, cpSystem, relatedWorkflowCollection ?? new List<IWorkflow>(), compareResult);
        }

        private void Init(IHotfolder hotfolderFromDb, IHotfolder hotfolder, ICPSystem cpSystem, IList<IWorkflow> relatedWorkflowCollection,
                          IQuarorioImportCompareResult compareResult)
        {
            // Without a stored hotfolder, without a compare result, or when the import is not
            // possible, the else branch shows only the imported order.
            if (hotfolderFromDb != null && compareResult != null && compareResult.ImportPossible)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };

                // A null result from the pool counts as no workflows, so an imported hotfolder
                // without workflows then compares as the same order.
                IList<IWorkflow> storedWorkflows = cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolderSorted(hotfolderFromDb.ID) ?? new List<IWorkflow>();
                _leftWorkflowOrder = new HFWorkflowOrderViewControl(cpSystem) { Dock = DockStyle.Fill, RelatedWorkflowCollection = storedWorkflows };
                _leftWorkflowOrder.RefreshControls(hotfolderFromDb);
                _rightWorkflowOrder = new HFWorkflowOrderViewControl(cpSystem) { Dock = DockStyle.Fill, RelatedWorkflowCollection = relatedWorkflowCollection };
                _rightWorkflowOrder.RefreshControls(hotfolder);

                // E.g., stored A, B against imported B, A differ at index 0, so the imported table
                // is coloured.
                if (!HaveSameOrder(storedWorkflows, relatedWorkflowCollection))
                {
                    _rightWorkflowOrder.HighlightWorkflowOrderTable(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                tableLayoutControl.LeftPanel.Controls.Add(_leftWorkflowOrder);
                tableLayoutControl.RightPanel.Controls.Add(_rightWorkflowOrder);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                _leftWorkflowOrder = new HFWorkflowOrderViewControl(cpSystem) { Dock = DockStyle.Fill, RelatedWorkflowCollection = relatedWorkflowCollection };
                _leftWorkflowOrder.RefreshControls(hotfolder);
                Controls.Add(_leftWorkflowOrder);
            }
        }

        /// <summary>
        /// Same workflows, by name, in the same order.
        /// </summary>
        private static bool HaveSameOrder(IList<IWorkflow> stored, IList<IWorkflow> imported)
        {
            // Lists of different length never match, and this check also keeps the loop's index
            // inside imported.
            if (stored.Count != imported.Count)
            {
                return false;
            }

            for (int i = 0; i < stored.Count; i++)
            {
                // Workflows match by Name alone; IDs and other settings play no part.
                if (stored[i].Name != imported[i].Name)
                {
                    return false;
                }
            }
            // Two empty lists count as the same order.
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "HFWorkflowOrder";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }
    }
}
