/*
 * Shows a table of spot color results whose column groups can be hidden or shown from a
 * right-click menu, with the remaining columns absorbing the freed or needed width. The results
 * constructor builds the columns (InitTable), attaches the menu handlers and metric-specific texts
 * (InitContextMenuStrip), binds the rows (FillTable), and then subscribes the dialog to its own
 * private ColumnVisibleChanged event. A menu click goes from ContextStripItemCheckedChanged to
 * OnColumnVisibleChanged and then to ResultDetailsDialog_ColumnVisibleChanged. That handler
 * toggles columns and header labels, then calls UpdateColumnWidths and RearrangeLabelPositions.
 * Each column's Tag holds the Label drawn above it, and each menu item's Tag holds a column name
 * or a group key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Controls;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Dialogs
{
    public partial class ResultDetailsDialog : Form
    {
        #region Private Fields

        /// <summary>
        /// Results supplied by the caller. InitTable reads them to choose the gradient or full-tone
        /// layout and tolerates null or empty. FillTable enumerates them directly, so the list must
        /// not be null.
        /// </summary>
        private List<ISpotColorResultItem> _results;

        #endregion

        /// <summary>
        /// Occurs when a column becomes visible or not visible anymore.
        /// </summary>
        private event EventHandler<ColumnVisibleChangedArgs> ColumnVisibleChanged;

        #region Constructors

        /// <summary>
        /// Builds no columns, attaches no menu handlers and subscribes nothing, so the table stays
        /// empty and the menu has no effect.
        /// </summary>
        public ResultDetailsDialog()
        {
            InitializeComponent();

            // Replaces the designer's edge color with the current product palette's header border
            // color.
            _resultDetailsTable.EdgeColor = ProductPalette.Current.GetColor(ProductColors.HeaderBorderColor);

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        public ResultDetailsDialog(List<ISpotColorResultItem> results, ColorDifferenceMetric metric)
        {
            InitializeComponent();

            _resultDetailsTable.EdgeColor = ProductPalette.Current.GetColor(ProductColors.HeaderBorderColor);

            // _results must be assigned before InitTable, which inspects it to decide which delta
            // E columns exist.
            _results = results;
            InitTable(metric);
            InitContextMenuStrip(metric);
            // Rows are bound only after the columns exist; the designer turns off
            // AutoGenerateColumns, so only the columns added in InitTable show data.
            FillTable();

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);

            // Attached last. OnColumnVisibleChanged raises nothing while no handler is attached,
            // so the parameterless constructor leaves the menu without effect.
            ColumnVisibleChanged += ResultDetailsDialog_ColumnVisibleChanged;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The handlers are attached after the designer has already set every item to Checked, so
        /// the initial state raises no visibility changes.
        /// </summary>
        private void InitContextMenuStrip(ColorDifferenceMetric metric)
        {
            quarorioToolStripMenuItemActualValues.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemAverageDeltaE.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemColorName.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemDeltaE.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemInGamut.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemMaximumDeltaE.CheckedChanged += ContextStripItemCheckedChanged;
            quarorioToolStripMenuItemTargetValues.CheckedChanged += ContextStripItemCheckedChanged;

            // Uses the same metric label as the delta E column headers built in InitTable, so menu
            // entries and headers read alike.
            quarorioToolStripMenuItemDeltaE.Text = QUARORIOLabelAttribute.GetLabelForEnumItem(metric);
            quarorioToolStripMenuItemAverageDeltaE.Text = string.Format("{0} {1}", Resources.ResultDetailsDialog_AveragedE, QUARORIOLabelAttribute.GetLabelForEnumItem(metric));
            quarorioToolStripMenuItemMaximumDeltaE.Text = string.Format("{0} {1}", Resources.ResultDetailsDialog_MaximumdE, QUARORIOLabelAttribute.GetLabelForEnumItem(metric));
        }

        /// <summary>
        /// Rebuilds all columns in a fixed order. Index 0 is the name, 1 is in-gamut, and 2 to 7
        /// are target L/a/b followed by actual L/a/b. Then come either average and maximum delta E
        /// (8, 9) or a single delta E (8). UpdateColumnWidths depends on this index layout.
        /// </summary>
        private void InitTable(ColorDifferenceMetric metric)
        {
            _resultDetailsTable.Columns.Clear();

            bool isGradient = false;
            if (_results != null && _results.Count > 0)
            {
                // The gradient layout is chosen if at least one result's Patches differs from the
                // full-tone type text. A null or empty list, or one made up only of full-tone
                // results, gives the full-tone layout.
                isGradient = _results.Exists(r => r.Patches != QUARORIO.Localized.Resources.Properties.Resources.SciwSpotColorFulltoneType);
            }

            #region ColumnConfiguration

            // Spot color name column
            DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn
            {
                Name = "colName",
                HeaderText = Resources.ResultDetailsDialog_ResultTable_ColumnTextName,
                DataPropertyName = "ColorName",
                MinimumWidth = 180,
                Width = 180,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Tag = _lblSpotColor
            };
            _resultDetailsTable.Columns.Add(nameColumn);

            //In Gamut column
            DataGridViewTextBoxColumn inGamutColumn = new DataGridViewTextBoxColumn
            {
                Name = "colInGamut",
                DataPropertyName = "IsInGamut",
                HeaderText = Resources.ResultDetailsDialog_ResultTable_ColumnTextInGamut,
                MinimumWidth = 120,
                Width = 120,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Tag = _lblInGamut
            };
            _resultDetailsTable.Columns.Add(inGamutColumn);

            // TargetValuesL column
            DataGridViewTextBoxColumn targetLColumn = new DataGridViewTextBoxColumn
            {
                Name = "colTargetL",
                DataPropertyName = "TargetDeltaL",
                HeaderText = "L",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Tag = _lblTargetValues
            };
            _resultDetailsTable.Columns.Add(targetLColumn);

            // TargetValuesA column
            DataGridViewTextBoxColumn targetAColumn = new DataGridViewTextBoxColumn
            {
                Name = "colTargetA",
                DataPropertyName = "TargetDeltaA",
                HeaderText = "a",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            };
            _resultDetailsTable.Columns.Add(targetAColumn);

            // TargetValuesB column
            DataGridViewTextBoxColumn targetBColumn = new DataGridViewTextBoxColumn
            {
                Name = "colTargetB",
                DataPropertyName = "TargetDeltaB",
                HeaderText = "b",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            };
            _resultDetailsTable.Columns.Add(targetBColumn);

            // ActualValuesL column
            DataGridViewTextBoxColumn actualLColumn = new DataGridViewTextBoxColumn
            {
                Name = "colActualL",
                DataPropertyName = "CurrentDeltaL",
                HeaderText = "L",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Tag = _lblActualValues
            };
            _resultDetailsTable.Columns.Add(actualLColumn);

            // ActualValuesA column
            DataGridViewTextBoxColumn actualAColumn = new DataGridViewTextBoxColumn
            {
                Name = "colActualA",
                DataPropertyName = "CurrentDeltaA",
                HeaderText = "a",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            };
            _resultDetailsTable.Columns.Add(actualAColumn);

            // ActualValuesB column
            DataGridViewTextBoxColumn actualBColumn = new DataGridViewTextBoxColumn
            {
                Name = "colActualB",
                DataPropertyName = "CurrentDeltaB",
                HeaderText = "b",
                MinimumWidth = 40,
                Width = 40,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            };
            _resultDetailsTable.Columns.Add(actualBColumn);

            // GradientdE column
            if (isGradient)
            {
                DataGridViewTextBoxColumn avgDEColumn = new DataGridViewTextBoxColumn
                {
                    Name = "colAveragedE",
                    DataPropertyName = "AverageDeltaE",
                    HeaderText = string.Format("{0} {1}", Resources.ResultDetailsDialog_AveragedE, QUARORIOLabelAttribute.GetLabelForEnumItem(metric)),
                    MinimumWidth = 120,
                    Width = 120,
                    Resizable = DataGridViewTriState.False,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    Tag = _lblGradient
                };
                _resultDetailsTable.Columns.Add(avgDEColumn);

                // This column shares _lblGradient with the average column. RearrangeLabelPositions
                // keeps that label over the average column while it is visible and moves it over
                // this one otherwise.
                DataGridViewTextBoxColumn maxDEColumn = new DataGridViewTextBoxColumn
                {
                    Name = "colMaximumdE",
                    DataPropertyName = "MaximumDeltaE",
                    HeaderText = string.Format("{0} {1}", Resources.ResultDetailsDialog_MaximumdE, QUARORIOLabelAttribute.GetLabelForEnumItem(metric)),
                    Resizable = DataGridViewTriState.False,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    MinimumWidth = 120,
                    Width = 120,
                    Tag = _lblGradient
                };
                _resultDetailsTable.Columns.Add(maxDEColumn);

                // No coldE column exists in this layout, so its label and menu item are hidden to
                // keep the menu from naming a missing column.
                _lblFullTone.Visible = false;
                quarorioToolStripMenuItemDeltaE.Visible = false;
            }
            else
            {
                // The full-tone layout has one 120-pixel delta E column where the gradient layout
                // has two, so the form is narrowed by 120 pixels.
                Width -= 120;
                // FulltondE Column
                DataGridViewTextBoxColumn deColumn = new DataGridViewTextBoxColumn
                {
                    Name = "coldE",
                    DataPropertyName = "DeltaE",
                    HeaderText = QUARORIOLabelAttribute.GetLabelForEnumItem(metric),
                    MinimumWidth = 120,
                    Width = 120,
                    Tag = _lblFullTone,
                    Resizable = DataGridViewTriState.False,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                };
                _resultDetailsTable.Columns.Add(deColumn);

                // No average or maximum columns exist here, so the shared gradient label and both
                // of their menu items are hidden.
                _lblGradient.Visible = false;
                quarorioToolStripMenuItemAverageDeltaE.Visible = false;
                quarorioToolStripMenuItemMaximumDeltaE.Visible = false;
            }

            #endregion ColumnConfiguration

            // Labels can only be placed once every column and its width are known.
            RearrangeLabelPositions();
        }

        /// <summary>
        /// Wraps each result in a SpotColorResultItemModel and binds them through a BindingSource.
        /// Each column takes its value from the model property named by its DataPropertyName.
        /// </summary>
        private void FillTable()
        {
            _resultDetailsTable.Rows.Clear();
            BindingSource source = new BindingSource();

            foreach (ISpotColorResultItem result in _results)
            {
                SpotColorResultItemModel res = new SpotColorResultItemModel(result);
                source.Add(res);
            }
            _resultDetailsTable.DataSource = source;
        }

        /// <summary>
        /// When a column becomes visible or not visible anymore,
        /// the columns width has to be adapted.
        /// </summary>
        /// <param name="columnName">Name of the column whose visible state was changed.</param>
        /// <param name="visible">New visible state.</param>
        /// <param name="columnWidth">Width of the columns that get visible or not visible anymore.</param>
        private void UpdateColumnWidths(string columnName, bool visible, int columnWidth)
        {
            // Counts the visible columns outside indices 2 to 7, leaving out the toggled column
            // itself. Only these columns share the width change.
            int visibleColumns = 0;

            // count visible columns
            foreach (DataGridViewColumn column in _resultDetailsTable.Columns)
            {
                if (column.Visible)
                {
                    // Don't count columns 2 - 7 as those are the target and actual values
                    // that don't get resized.
                    if (column.Index < 2 || column.Index > 7)
                    {
                        if (columnName != column.Name)
                        {
                            visibleColumns++;
                        }
                    }
                }
            }

            // column width to subtract or add for each column
            int subtraction = 0;
            if (visibleColumns != 0)
            {
                // Integer division, and any remainder is not redistributed. Hiding the 120-pixel
                // maximum column while name, in-gamut and average are visible gives 120 / 3 = 40,
                // so name becomes 220, in-gamut 160 and average 160.
                subtraction = columnWidth / visibleColumns;
            }

            // On hide, the toggled column is already invisible and is skipped here. On show, the
            // name check below keeps its own width unchanged while the others give up their share.
            foreach (DataGridViewColumn column in _resultDetailsTable.Columns)
            {
                if (column.Visible)
                {
                    if (column.Index < 2 || column.Index > 7)
                    {
                        // The column is switched back to non-resizable after the change, so users
                        // still cannot drag it.
                        column.Resizable = DataGridViewTriState.True;
                        if (visible)
                        {
                            if (column.Name != columnName)
                            {
                                column.Width -= subtraction;
                            }
                        }
                        else
                        {
                            column.Width += subtraction;
                        }
                        column.Resizable = DataGridViewTriState.False;
                    }
                }
            }
        }

        /// <summary>
        /// If a column becomes visible or not visible anymore, this raises the event that updates the columns width
        /// </summary>
        private void OnColumnVisibleChanged(string columnName, bool visible)
        {
            // Raises the event only when a handler is attached, which only the results constructor
            // does.
            if (ColumnVisibleChanged != null)
            {
                ColumnVisibleChangedArgs args = new ColumnVisibleChangedArgs();
                args.ColumnName = columnName;
                args.Visible = visible;
                ColumnVisibleChanged(this, args);
            }
        }

        /// <summary>
        /// If the columns get resized, all labels have to be moved
        /// </summary>
        private void RearrangeLabelPositions()
        {
            // Places each visible column's label at the table's left edge plus 2 pixels plus the
            // widths of all visible columns before it. In the full-tone layout with everything
            // visible, the actual-values label lands at table Left + 2 + 180 + 120 + 3 × 40 = Left
            // + 422.
            foreach (DataGridViewColumn column in _resultDetailsTable.Columns)
            {
                // Only the first column of a group carries a label, so the a and b columns are
                // skipped because their Tag is null.
                if (column.Visible && column.Tag != null)
                {
                    // The maximum column does not move the shared gradient label while the average
                    // column is visible. In the full-tone layout colMaximumdE does not exist, so
                    // the short-circuit never looks up colAveragedE.
                    if (!((column.Name == "colMaximumdE") && _resultDetailsTable.Columns["colAveragedE"].Visible))
                    {
                        Label label = (Label)column.Tag;

                        label.Left = _resultDetailsTable.Left;

                        int offset = 2;

                        for (int i = 0; i < column.Index; i++)
                        {
                            DataGridViewColumn col = _resultDetailsTable.Columns[i];
                            if (col.Visible)
                            {
                                offset += col.Width;
                            }
                        }

                        label.Left += offset;
                    }
                }
            }
        }

        private void ResultDetailsDialog_ColumnVisibleChanged(object sender, ColumnVisibleChangedArgs e)
        {
            // The name is either one of the group keys "TargetValues" or "ActualValues", or a
            // column name taken from a menu item's Tag.
            string columnName = e.ColumnName;
            bool visible = e.Visible;
            int columnsWidth = 0;

            if (columnName == "TargetValues" || columnName == "ActualValues")
            {
                if (columnName == "TargetValues")
                {
                    _resultDetailsTable.Columns["colTargetL"].Visible = visible;
                    _resultDetailsTable.Columns["colTargetA"].Visible = visible;
                    _resultDetailsTable.Columns["colTargetB"].Visible = visible;

                    // All three columns of the group are toggled together, so their combined width
                    // (120 pixels at the initial 40 each) is what the other columns gain or give
                    // up.
                    columnsWidth = _resultDetailsTable.Columns["colTargetL"].Width + _resultDetailsTable.Columns["colTargetA"].Width + _resultDetailsTable.Columns["colTargetB"].Width;
                    _lblTargetValues.Visible = visible;
                }
                else
                {
                    _resultDetailsTable.Columns["colActualL"].Visible = visible;
                    _resultDetailsTable.Columns["colActualA"].Visible = visible;
                    _resultDetailsTable.Columns["colActualB"].Visible = visible;

                    columnsWidth = _resultDetailsTable.Columns["colActualL"].Width + _resultDetailsTable.Columns["colActualA"].Width + _resultDetailsTable.Columns["colActualB"].Width;
                    _lblActualValues.Visible = visible;
                }
            }
            else
            {
                // The indexer returns null for a name that has no column, such as coldE in the
                // gradient layout. In that case columnsWidth stays 0 and the width update changes
                // nothing.
                DataGridViewColumn column = _resultDetailsTable.Columns[columnName];
                if (column != null)
                {
                    bool changeLabelVisibility = true;
                    // Average and maximum share one label, so hiding one of them leaves the label
                    // visible while the other is still shown. Showing either one always shows the
                    // label.
                    if ((columnName == "colAveragedE" || columnName == "colMaximumdE") && visible == false)
                    {
                        if (columnName == "colAveragedE")
                        {
                            if (_resultDetailsTable.Columns["colMaximumdE"].Visible)
                            {
                                changeLabelVisibility = false;
                            }
                        }
                        else
                        {
                            if (_resultDetailsTable.Columns["colAveragedE"].Visible)
                            {
                                changeLabelVisibility = false;
                            }
                        }
                    }

                    // Visibility is set before UpdateColumnWidths runs, which lets that method
                    // skip a column that has just been hidden.
                    column.Visible = visible;
                    if (changeLabelVisibility)
                    {
                        ((Label)column.Tag).Visible = column.Visible;
                    }

                    columnsWidth = column.Width;
                }
            }
            // Widths are adjusted first, because label positions are computed from the updated
            // column widths.
            UpdateColumnWidths(columnName, visible, columnsWidth);
            RearrangeLabelPositions();
        }
        #endregion

        #region EventHandling

        private void _btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ContextStripItemCheckedChanged(object sender, EventArgs e)
        {
            // Every menu item's Tag is set by the designer to a column name or a group key.
            // Because CheckOnClick is on, Checked already holds the new state, which is passed on
            // as the requested visibility.
            QuarorioToolStripMenuItem item = (QuarorioToolStripMenuItem)sender;
            string columnName = item.Tag.ToString();
            bool visible = item.Checked;
            OnColumnVisibleChanged(columnName, visible);
        }
        #endregion
    }
}
