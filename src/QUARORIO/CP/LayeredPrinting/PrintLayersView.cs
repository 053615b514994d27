/*
 * Lists a job's print layers in a grid, sorted by LayerOrder (descending when IsReversePrintmode
 * is set), with columns for active, name, repetitions, print mode and a settings button, plus up
 * and down buttons beside it. The layer objects are added from outside and shown by UpdateView,
 * which rebuilds all rows and keeps the selected layer selected. Edits in the grid and order moves
 * change the layer objects and pass the change to the model given in Init; without a model they
 * are ignored. The _filling flag keeps the grid's change events quiet while rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.LayeredPrinting
{
    /// <summary>
    /// The print layers of a job as a list in print order (reversed when the print mode prints
    /// mirrored): per layer whether it is printed, its name, repetitions and print mode, and a
    /// button that opens its settings. Up and down move the selected layer. Every change the user
    /// makes goes to the controller, which writes it to the job and refreshes the view.
    /// </summary>
    public class PrintLayersView : UserControl
    {
        /// <summary>
        /// Column indexes; they must match the order in which the constructor adds the columns.
        /// </summary>
        private const int ActiveColumn = 0;
        private const int NameColumn = 1;
        private const int RepetitionsColumn = 2;
        private const int PrintModeColumn = 3;
        private const int SettingsColumn = 4;

        private IUpdatePrintLayerModel _model;
        private readonly List<PrintLayerView> _layers = new List<PrintLayerView>();
        private readonly DataGridView _grid = new DataGridView();
        private readonly Button _upButton = new Button();
        private readonly Button _downButton = new Button();
        /// <summary>
        /// Set from outside; UpdateView and MoveSelectedLayer read it to reverse the order.
        /// </summary>
        private bool _isReversePrintmode;
        /// <summary>
        /// True while UpdateView adds rows, so the resulting CellValueChanged events are not sent
        /// to the model.
        /// </summary>
        private bool _filling;

        public PrintLayersView()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            _grid.MultiSelect = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Active checkbox, name, repetitions, print mode and settings button; only active and
            // repetitions can be edited.
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { FillWeight = 10 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true, FillWeight = 30 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { FillWeight = 15 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true, FillWeight = 30 });
            _grid.Columns.Add(new DataGridViewButtonColumn { FillWeight = 20, Text = LocalizedResources.MJM_Layer_GridButton_ChangeSettings_Text, UseColumnTextForButtonValue = true });
            // A checkbox edit is otherwise committed only when the cell loses focus; the commit in
            // this handler makes CellValueChanged fire on each click.
            _grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            _grid.CellValueChanged += Grid_CellValueChanged;
            _grid.CellContentClick += Grid_CellContentClick;
            _grid.SelectionChanged += (sender, e) => UpdateOrderButtons();

            Panel buttonPanel = new Panel();
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.Width = 36;
            _upButton.Text = "\u25B2";
            _upButton.Bounds = new Rectangle(4, 4, 28, 24);
            _upButton.Click += (sender, e) => MoveSelectedLayer(-1);
            _downButton.Text = "\u25BC";
            _downButton.Bounds = new Rectangle(4, 32, 28, 24);
            _downButton.Click += (sender, e) => MoveSelectedLayer(1);
            buttonPanel.Controls.Add(_upButton);
            buttonPanel.Controls.Add(_downButton);

            // The grid is added before the right-docked panel so the fill docking takes only the
            // space the panel leaves.
            Controls.Add(_grid);
            Controls.Add(buttonPanel);
        }

        internal void Init(IUpdatePrintLayerModel model)
        {
            // Until a model is set, moves, edits and settings clicks do nothing.
            _model = model;
        }

        /// <summary>
        /// Icon of the settings dialogs opened from the list.
        /// </summary>
        public Icon DialogIcon { get; set; }

        /// <summary>
        /// The layers in the order shown.
        /// </summary>
        public List<PrintLayerView> Layers
        {
            get { return _layers; }
        }

        public bool IsReversePrintmode
        {
            get { return _isReversePrintmode; }
            set { _isReversePrintmode = value; }
        }

        public PrintLayerView GetLayer(Guid layerElementID)
        {
            // Null when no layer has that ID.
            return _layers.Find(layer => layer.ID == layerElementID);
        }

        public void AddLayer(PrintLayerView layer)
        {
            // Only adds the layer to the list; UpdateView must run to show it.
            _layers.Add(layer);
        }

        public void Clear()
        {
            _layers.Clear();
            _grid.Rows.Clear();
        }

        /// <summary>
        /// Sorts the layers by their order in the job (the other way round for a mirrored print
        /// mode) and shows them again.
        /// </summary>
        public void UpdateView()
        {
            // Example: orders -1, 0 and 2 show as -1, 0, 2, or as 2, 0, -1 in reverse print mode.
            _layers.Sort((first, second) => _isReversePrintmode
                ? second.LayerOrder.CompareTo(first.LayerOrder)
                : first.LayerOrder.CompareTo(second.LayerOrder));
            // Taken before the rows are cleared, so the same layer can be selected again once the
            // rows are rebuilt.
            PrintLayerView selected = SelectedLayer();
            _filling = true;
            _grid.Rows.Clear();
            foreach (PrintLayerView layer in _layers)
            {
                // The settings cell takes no value because the column shows its own button text.
                int index = _grid.Rows.Add(layer.PrintLayerActivate, layer.LayerBaseName, layer.Repetitions.ToString(), layer.PrintModeName, null);
                DataGridViewRow row = _grid.Rows[index];
                row.Tag = layer;
                bool isMainLayer = layer.InternalLayerString == PrintLayerView.MainLayerString;
                // The main layer cannot be switched off, and repetitions can be edited only for an
                // active layer that is in the model.
                row.Cells[ActiveColumn].ReadOnly = isMainLayer;
                row.Cells[RepetitionsColumn].ReadOnly = !layer.IsInModel || !layer.PrintLayerActivate;
                if (layer == selected)
                {
                    row.Selected = true;
                }
            }
            _filling = false;
            UpdateOrderButtons();
        }

        private PrintLayerView SelectedLayer()
        {
            return _grid.SelectedRows.Count > 0 ? _grid.SelectedRows[0].Tag as PrintLayerView : null;
        }

        private void UpdateOrderButtons()
        {
            PrintLayerView layer = SelectedLayer();
            int index = layer != null ? _layers.IndexOf(layer) : -1;
            // Only an active layer can move; up is off on the first row and down on the last, e.g.
            // with three rows index 2 disables down.
            bool movable = layer != null && layer.PrintLayerActivate;
            _upButton.Enabled = movable && index > 0;
            _downButton.Enabled = movable && index >= 0 && index < _layers.Count - 1;
        }

        /// <summary>
        /// Moves the selected layer one place; the controller writes the new order to the job.
        /// </summary>
        private void MoveSelectedLayer(int step)
        {
            PrintLayerView layer = SelectedLayer();
            if (layer == null || _model == null)
            {
                return;
            }
            int index = _layers.IndexOf(layer);
            // A step of -1 moves the layer one row up, +1 one row down, in the order shown.
            int newIndex = index + step;
            if (newIndex < 0 || newIndex >= _layers.Count)
            {
                return;
            }
            _layers.RemoveAt(index);
            _layers.Insert(newIndex, layer);
            // The orders follow the new print order, the main layer keeping 0.
            List<PrintLayerView> printOrder = new List<PrintLayerView>(_layers);
            // Orders count in print order, which is the shown order reversed when
            // IsReversePrintmode is set.
            if (_isReversePrintmode)
            {
                printOrder.Reverse();
            }
            // Found before renumbering; if no layer has order 0, the index is -1 and the orders
            // start at 1.
            int mainIndex = printOrder.FindIndex(each => each.LayerOrder == 0);
            for (int i = 0; i < printOrder.Count; i++)
            {
                // Example: rows A(-1), M(0), B(1), with B moved up, become A, B, M; M's index is
                // 2, giving A -2, B -1, M 0.
                printOrder[i].LayerOrder = i - mainIndex;
            }
            // The model is told the layer and the direction; the grid rows are not rebuilt here.
            _model.ChangeOrder(layer.ID, step < 0
                ? QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp
                : QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown);
        }

        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header row events (index -1), events during UpdateView and events before Init are
            // ignored.
            if (_filling || e.RowIndex < 0 || _model == null)
            {
                return;
            }
            PrintLayerView layer = (PrintLayerView)_grid.Rows[e.RowIndex].Tag;
            object value = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (e.ColumnIndex == ActiveColumn)
            {
                // Anything other than a true bool counts as unchecked; checking adds the layer to
                // the model by its LayerID, unchecking removes it by its ID.
                layer.PrintLayerActivate = value is bool && (bool)value;
                if (layer.PrintLayerActivate)
                {
                    _model.Add(layer.LayerID, layer.PrintLayerModesPropertyEditor.Tag);
                }
                else
                {
                    _model.Remove(layer.ID, layer.PrintLayerModesPropertyEditor.Tag);
                }
            }
            else if (e.ColumnIndex == RepetitionsColumn)
            {
                uint repetitions;
                // Only a whole number of at least 1 is accepted: "3" is written, while "0", "-2",
                // "abc" or an empty cell are not.
                if (value != null && uint.TryParse(value.ToString(), out repetitions) && repetitions > 0)
                {
                    layer.Repetitions = repetitions;
                    _model.ChangeRepetitions(layer.ID, (int)repetitions);
                }
                else
                {
                    // Restores the rejected cell from the layer; deferred with BeginInvoke because
                    // clearing the grid's rows inside its own cell event is not allowed.
                    BeginInvoke(new MethodInvoker(UpdateView));
                }
            }
        }

        /// <summary>
        /// The main layer's settings are the job's own and shown by the job dialog; any other
        /// layer's settings open in a dialog showing its view, which comes back to the list when
        /// the dialog is closed.
        /// </summary>
        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on the settings button column count.
            if (e.RowIndex < 0 || e.ColumnIndex != SettingsColumn || _model == null)
            {
                return;
            }
            PrintLayerView layer = (PrintLayerView)_grid.Rows[e.RowIndex].Tag;
            if (layer.InternalLayerString == PrintLayerView.MainLayerString)
            {
                _model.ShowMainLayerSettings();
                return;
            }
            // The dialog is modal, owned by this control's form, and disposed as soon as it
            // closes.
            using (PrintLayerDialog dialog = new PrintLayerDialog())
            {
                if (DialogIcon != null)
                {
                    dialog.Icon = DialogIcon;
                }
                dialog.Init(layer);
                dialog.ShowDialog(FindForm());
            }
            // Rebuilds the rows so settings changed in the dialog show in the list.
            UpdateView();
        }
    }
}
