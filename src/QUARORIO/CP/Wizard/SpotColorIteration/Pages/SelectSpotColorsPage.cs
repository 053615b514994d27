/*
 * Lets the user pick a proofing mode (dot or cantone), a test chart and a set of spot colors shown
 * in a checkbox grid with a search filter. All shared state lives in an
 * ISpotColorIterationController: the controls write the mode, chart, filter and each
 * ISpotColorItem.IsSelected into it, and the labels read their counts back from it. Set
 * PersistenceData before calling Initialise, because Initialise builds the grid and restores
 * persisted choices in one pass; UpdateUI then re-syncs the controls from the controller. The
 * controller's progress and completion events drive the progress bar and grid refills, and user
 * edits raise SelectedSpotColorsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Wizard.SpotColorIteration.Persistence;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SpotColorIteration;
using QUARORIO.Shared.Colors;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTools.Controls;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    using CP = QUARORIO.CPTools.Controls.Properties.Resources;

    public partial class SelectSpotColorsPage : QUARORIO.SDK.Controls.StepPage
    {
        /// <summary>
        /// Set only in Initialise and used by nearly every other member, so Initialise must run
        /// before UpdateUI, Close or any control event.
        /// </summary>
        private ISpotColorIterationController _controller;

        /// <summary>
        /// Snapshot of the grid's selected rows taken on mouse-down, so a checkbox click can be
        /// applied to every row of a multi-row selection.
        /// </summary>
        private DataGridViewSelectedRowCollection _selectedRowsInGrid;

        /// <summary>
        /// Saved wizard state; when null, CheckPersistence falls back to the controller's chart and
        /// cantone mode.
        /// </summary>
        private SpotColorIterationPersistenceData _persistenceData;

        /// <summary>
        /// True only until the first grid fill in InitSpotColorDataGridView, so persisted
        /// selections are applied once and later refills keep the user's edits.
        /// </summary>
        bool _isInit = true;

        private bool _isLoadingInProgress;

        /// <summary>
        /// Names of the spot colors that were selected in the persisted session, read from the keys
        /// "Spot0" to "Spot{count-1}".
        /// </summary>
        private List<String> _spotSelectionPersitenceList = new List<string>();

        /// <summary>
        /// Write-only; it must be assigned before Initialise, since CheckPersistence reads it from
        /// there.
        /// </summary>
        public SpotColorIterationPersistenceData PersistenceData
        {
            set { _persistenceData = value; }
        }

        /// <summary>
        /// True from the first loading-progress event until the load-completed event arrives.
        /// </summary>
        public bool IsLoadingInProgress
        {
            get { return _isLoadingInProgress; }
        }

        /// <summary>
        /// Raised after any change to the check states, the search filter or the chart selection
        /// made through this page's controls.
        /// </summary>
        public EventHandler SelectedSpotColorsChanged;

        /// <summary>
        /// Raised after every load-completed event from the controller, whether the load succeeded
        /// or failed.
        /// </summary>
        public EventHandler SpotColorsLoaded;



        /// <summary>
        /// Colors from the current product palette replace the grid, header and info panel colors
        /// set by the designer code.
        /// </summary>
        public SelectSpotColorsPage()
        {
            InitializeComponent();


            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = ProductPalette.Current.GetColor(ProductColors.ColorInfoPanel);
            _dgwSpotColors.RowsDefaultCellStyle = style;

            _headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PageHeaderBorderAndBackground);
            if (ProductPalette.Current.UseFlatButtons)
            {
                // With flat buttons the gradient end color equals the background, so the header is
                // drawn in a single color.
                _headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.PageHeaderBorderAndBackground);
            }

            _infoPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.InformationControlBackground);
            _dgwSpotColors.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.PanelBackground);
        }

        public void Initialise(ISpotColorIterationController controller)
        {
            _controller = controller;

            // Both controller events may arrive while loading runs; the first drives the progress
            // bar and the second ends the load.
            _controller.SpotColorsStatus += _controller_LoadSpotColorsStatus;
            _controller.LoadingProgressSpotColorsStatus += _controller_LoadingSpotColorsStatus;

            _titleLabel.Text = CP.SelectSpotColorsPage_Title;
            _descriptionLabel.Text = CP.SelectSpotColorsPage_Description;

            _selectProofingModeLabel.Text = CP.SelectSpotColorsPage_SelectProofMode;
            _infoLabel.Text = CP.SelectSpotColorsPage_Info;
            _selectColorLabel.Text = CP.SelectSpotColorsPage_SelectSpotColors;
            _searchIconPictureBox.BackgroundImage = CP.search_display_search;
            _searchIconPictureBox.BackgroundImageLayout = ImageLayout.Center;

            _errorImgPictureBox.Image = CP.imgError;
            _pictureLabel.Image = CP.wizard_icon;

            // Must run after _controller is set, since it reads the chart items and spot colors
            // from it.
            InitControls();
        }

        public void Close()
        {
            // Detaches the load-completed handler so a later load no longer refills this page's
            // grid.
            _controller.SpotColorsStatus -= _controller_LoadSpotColorsStatus;
        }

        /// <summary>
        /// Called for each progress step: the bar is shown on the first call, and the label shows
        /// the color being loaded, e.g. the loading text followed by a color name. e.Progress is
        /// assigned directly to the bar's Value.
        /// </summary>
        void _controller_LoadingSpotColorsStatus(object sender, LoadingSpotColorsStatusArgs e)
        {
            if (!_progressBar.Visible)
            {
                ShowProgressBar(true);
            }
            _progressBarLabel.Text = string.Format("{0} {1}", CP.SelectSpotColorsPage_ProgressBar_Loading, e.SpotColorName);
            _progressBar.Value = e.Progress;

            if (!_isLoadingInProgress)
            {
                _isLoadingInProgress = true;
            }
        }

        /// <summary>
        /// Ends a load: the progress bar is hidden and the inputs are enabled again before the grid
        /// is refilled or the error is shown.
        /// </summary>
        void _controller_LoadSpotColorsStatus(object sender, LoadSpotColorsStatusArgs e)
        {
            ShowProgressBar(false);
            _isLoadingInProgress = false;
            
            // If dot proofing became unavailable while it was selected, checking cantone runs its
            // CheckedChanged handler, which switches the controller to cantone mode.
            if (_dotProofRadio.Checked && !_controller.IsDotProofAvailable)
            {
                _cantoneProofRadio.Checked = true;
            }
            if (e.Result.Succeeded)
            {
                FillDataGridView();
                _dgwSpotColors.Refresh();
            }
            else
            {
                // On failure the controller's message goes into the label that is shown when no
                // colors are selected, and UpdateSelectedText shows it only while the selected
                // count is zero.
                _noSelectedLabel.Text = e.Result.UserMessage;
                UpdateSelectedText();
            }

            if (SpotColorsLoaded != null)
            {
                SpotColorsLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Controls are synced from the controller with the three change handlers detached, so
        /// setting them here does not write back to the controller or raise
        /// SelectedSpotColorsChanged. The handlers are attached again at the end.
        /// </summary>
        public override void UpdateUI()
        {
            _testchartTemplatesComboBox.SelectedIndexChanged -= _testchartTemplatesComboBox_SelectedIndexChanged;
            _dotProofRadio.CheckedChanged -= _dotProofRadio_CheckedChanged;
            _cantoneProofRadio.CheckedChanged -= _cantoneProofRadio_CheckedChanged;

            base.UpdateUI();

            // Cantone is set first and dot second, so only one of the two is left checked.
            _cantoneProofRadio.Checked = !_controller.IsDotProofMode;
            _dotProofRadio.Checked = _controller.IsDotProofMode;
            _dotProofRadio.Enabled = _controller.IsDotProofAvailable;

            _testchartTemplatesComboBox.Items.Clear();
            _testchartTemplatesComboBox.Items.AddRange(_controller.ChartItems.ToArray());
            // The chart list is rebuilt from the controller, and the controller's current chart
            // item is selected again.
            _testchartTemplatesComboBox.SelectedItem = _controller.SelectedChartItem;

            _cantoneProofRadio.CheckedChanged += _cantoneProofRadio_CheckedChanged;
            _testchartTemplatesComboBox.SelectedIndexChanged += _testchartTemplatesComboBox_SelectedIndexChanged;
            _dotProofRadio.CheckedChanged += _dotProofRadio_CheckedChanged;
        }

        #region Private methods
        /// <summary>
        /// While loading, the progress bar takes the place of the info panel and all inputs are
        /// disabled. Afterwards the dot radio is enabled only if dot proofing is available, and the
        /// chart combo only in cantone mode.
        /// </summary>
        private void ShowProgressBar(bool showProgress)
        {
            _progressBar.Visible = showProgress;
            _progressBarLabel.Visible = showProgress;
            _infoPanel.Visible = !showProgress;

            _dotProofRadio.Enabled = !showProgress && _controller.IsDotProofAvailable;
            _cantoneProofRadio.Enabled = !showProgress;
            _testchartTemplatesComboBox.Enabled = !showProgress && !_controller.IsDotProofMode;
            _searchTextBox.Enabled = !showProgress;
            _selectAllButton.Enabled = !showProgress;
            _deselectAllButton.Enabled = !showProgress;

        }

        /// <summary>
        /// Runs once from Initialise. The chart combo must be filled before CheckPersistence,
        /// because that method looks for the persisted chart among the combo's items.
        /// </summary>
        private void InitControls()
        {
            _testchartTemplatesComboBox.Items.Clear();
            _testchartTemplatesComboBox.Items.AddRange(_controller.ChartItems.ToArray());

            CheckPersistence();
            InitSpotColorDataGridView();
            // Shows the totals template with four zeros until the first fill replaces it with the
            // controller's counts.
            _totalLabel.Text = string.Format(CP.SelectSpotColorsPage_Total, 0, 0, 0, 0);

            _infoImagePictureBox.Image = CP.CP05_icon_i_Information_Enabled;

            if (!_controller.IsDotProofAvailable)
            {
                _dotProofRadio.Enabled = false;
            }

            // Shows the placeholder search text with the TextChanged handler detached, so the
            // placeholder is not sent to the controller as a filter.
            if (string.IsNullOrEmpty(_searchTextBox.Text))
            {
                _searchTextBox.TextChanged -= _searchTextBox_TextChanged;
                _searchTextBox.Text = CPTypes.Properties.Resources.SearchTextBox_SearchListText;
                _searchTextBox.TextChanged += _searchTextBox_TextChanged;
            }

            // Removing and then adding the handler leaves exactly one subscription, even though
            // Initialise has already attached it once.
            _controller.SpotColorsStatus -= _controller_LoadSpotColorsStatus;
            _controller.SpotColorsStatus += _controller_LoadSpotColorsStatus;
        }

        /// <summary>
        /// Restores the chart, the proofing mode and the list of selected spot colors from the
        /// persisted dictionary; if no data is set, it uses the controller's chart and cantone mode
        /// instead.
        /// </summary>
        private void CheckPersistence()
        {
            if (_persistenceData != null)
            {
                Dictionary<string, string> wizardPersistenceData = _persistenceData.IterationWizardPersistenceData;
                if (wizardPersistenceData != null)
                {
                    int chartId = 0;
                    // An unparsable ChartID leaves chartId at 0, and the ID of the controller's
                    // current chart is used in its place.
                    int.TryParse(wizardPersistenceData["ChartID"], out chartId);
                    if (chartId == 0 && _controller.SelectedChartItem != null)
                    {
                        chartId = ((_controller.SelectedChartItem.Tag as ChartDataXMLEntry).ID.Value);
                    }

                    foreach (ComboItem item in _testchartTemplatesComboBox.Items)
                    {
                        int itemId = ((item.Tag as ChartDataXMLEntry).ID.Value);
                        if (chartId == itemId)
                        {
                            // The handler is detached while the persisted chart is selected, so
                            // the change is copied to the controller here without raising
                            // SelectedSpotColorsChanged.
                            _testchartTemplatesComboBox.SelectedIndexChanged -= _testchartTemplatesComboBox_SelectedIndexChanged;
                            _testchartTemplatesComboBox.SelectedItem = item;
                            _controller.SelectedChartItem = (IComboItem)_testchartTemplatesComboBox.SelectedItem;
                            _testchartTemplatesComboBox.SelectedIndexChanged += _testchartTemplatesComboBox_SelectedIndexChanged;
                            
                            break;
                        }
                    }

                    bool isDotProofMode = true;
                    // bool.TryParse writes false when parsing fails, so an unreadable value
                    // selects cantone mode even though the variable starts as true.
                    bool.TryParse(wizardPersistenceData["IsDotProofMode"], out isDotProofMode);
                    if (isDotProofMode)
                    {
                        _dotProofRadio.Checked = true;
                    }
                    else
                    {
                        _cantoneProofRadio.Checked = true;
                    }

                    // Persisted color selections are restored only when the controller's spot
                    // color name matches the saved one.
                    if (_controller.SpotColorName == wizardPersistenceData["SpotcolorName"])
                    {
                        int count = 0;
                        // For example, a count of 3 reads the keys Spot0, Spot1 and Spot2; any key
                        // that cannot be read is skipped by the empty catch.
                        int.TryParse(wizardPersistenceData["SpotcolorSelectionCount"], out count);

                        for (int i = 0; i < count; i++)
                        {
                            string key = string.Empty;
                            try
                            {
                                key = string.Format("Spot{0}", i);
                            }
                            catch (Exception)
                            {
                            }
                            if (!string.IsNullOrEmpty(key))
                            {
                                try
                                {
                                    _spotSelectionPersitenceList.Add(wizardPersistenceData[key]);
                                }
                                catch (Exception)
                                {
                                }
                            }


                        }
                    }
                }
            }
            else
            {
                _testchartTemplatesComboBox.SelectedItem = _controller.SelectedChartItem;
                _cantoneProofRadio.Checked = true;
            }
        }

        /// <summary>
        /// Columns are added before the first fill, since FillDataGridView does nothing while the
        /// grid has no columns.
        /// </summary>
        private void InitSpotColorDataGridView()
        {
            InitDataGridColumns();
            FillDataGridView();

            _isInit = false;
            _dgwSpotColors.Refresh();
        }

        /// <summary>
        /// The column order is fixed: 0 is the checkbox and 1 is the name, and the painting,
        /// select-all and dirty-state code look up cells by these indices.
        /// </summary>
        private void InitDataGridColumns()
        {
            DataGridViewCheckBoxColumn colSelection = new DataGridViewCheckBoxColumn();
            colSelection.HeaderText = CP.SelectSpotColorsPage_ColumnHeaderSelection;
            colSelection.Name = "selection";
            colSelection.MinimumWidth = 100;
            colSelection.Width = 100;
            colSelection.SortMode = DataGridViewColumnSortMode.Automatic;
            _dgwSpotColors.Columns.Add(colSelection);

            DataGridViewTextBoxColumn colColorName = new DataGridViewTextBoxColumn();
            colColorName.HeaderText = CP.SelectSpotColorsPage_ColumnHeaderColorName;
            colColorName.Name = "name";
            colColorName.MinimumWidth = 200;
            colColorName.Width = 200;
            colColorName.ReadOnly = true;
            _dgwSpotColors.Columns.Add(colColorName);

            DataGridViewTextBoxColumn colInGamut = new DataGridViewTextBoxColumn();
            colInGamut.HeaderText = CP.SelectSpotColorsPage_ColumnHeaderInGamut;
            colInGamut.Name = "gamut";
            colInGamut.MinimumWidth = 100;
            colInGamut.Width = 100;
            colInGamut.ReadOnly = true;
            _dgwSpotColors.Columns.Add(colInGamut);

            DataGridViewTextBoxColumn colInPatches = new DataGridViewTextBoxColumn();
            colInPatches.HeaderText = CP.SelectSpotColorsPage_ColumnHeaderInPatches;
            colInPatches.Name = "patches";
            colInPatches.Width = 190;
            colInPatches.ReadOnly = true;
            // The patches column fills the remaining width, so its Width of 190 only acts as a
            // starting value.
            colInPatches.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _dgwSpotColors.Columns.Add(colInPatches);
        }

        /// <summary>
        /// Rebuilds every row from the controller's SpotColorItems in their current order, then
        /// updates the totals and selection labels.
        /// </summary>
        private void FillDataGridView()
        {
            if (_dgwSpotColors.ColumnCount == 0)
            {
                return;
            }
            _dgwSpotColors.Rows.Clear();

            foreach (ISpotColorItem item in _controller.SpotColorItems)
            {
                if (_isInit)
                {
                    SetSelectionFromSwatchBook(item);
                }
                // A disabled item is always cleared before its row is added, so it never counts as
                // selected.
                if (item.IsDisabled)
                    item.IsSelected = false;
                AddRowToGrid(item);
            }

            ShowHideEmptyGridMessage(_dgwSpotColors.RowCount == 0);
            UpdateSelectedText();
        }

        /// <summary>
        /// If the persisted list is empty, each item keeps its own IsSelected value. Otherwise only
        /// listed names are selected: with the list {"A"}, item A is selected and item B is
        /// cleared.
        /// </summary>
        private void SetSelectionFromSwatchBook(ISpotColorItem colorItem)
        {
            if (_spotSelectionPersitenceList.Contains(colorItem.ColorName))
            {
                colorItem.IsSelected = true;
            }
            else if (_spotSelectionPersitenceList.Count > 0)
            {
                colorItem.IsSelected = false;                
            }
        }

        /// <summary>
        /// The cells are added in column order, and the row's Tag holds the item so handlers can
        /// reach it from the row.
        /// </summary>
        private void AddRowToGrid(ISpotColorItem color)
        {
            DataGridViewCheckBoxCell colChkSelection = new DataGridViewCheckBoxCell();
            colChkSelection.Value = color.IsSelected;

            DataGridViewTextBoxCell colName = new DataGridViewTextBoxCell();
            colName.Value = color.ColorName;

            DataGridViewTextBoxCell colInGamut = new DataGridViewTextBoxCell();
            colInGamut.Value = QUARORIOLabelAttribute.GetLabelForEnumItem(color.IsInGamut);

            DataGridViewTextBoxCell colPatches = new DataGridViewTextBoxCell();
            colPatches.Value = color.Patches;

            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(colChkSelection);
            row.Cells.Add(colName);
            row.Cells.Add(colInGamut);
            row.Cells.Add(colPatches);
            row.Tag = color;
            _dgwSpotColors.Rows.Add(row);

            // ReadOnly is set after Rows.Add, so a disabled row's checkbox cannot be toggled.
            if (color.IsDisabled)
            {
                row.ReadOnly = true;
            }
        }

        /// <summary>
        /// Sets both the checkbox cell and the item, and disabled rows always end up unchecked.
        /// </summary>
        private void SelectDeselectAll(bool selected)
        {
            if (_dgwSpotColors.RowCount > 0)
            {
                foreach (DataGridViewRow row in _dgwSpotColors.Rows)
                {
                    ISpotColorItem item = (ISpotColorItem)row.Tag;
                    row.Cells[0].Value = selected && !item.IsDisabled;
                    item.IsSelected = selected && !item.IsDisabled;
                }
            }
            UpdateSelectedText();
        }

        /// <summary>
        /// Counts come from the controller and not from the grid, so the item's IsSelected must
        /// already be updated when this runs.
        /// </summary>
        private void UpdateSelectedText()
        {
            if (_controller.SelectedSpotColorNumber != 0)
            {
                _selectedLabel.Text = string.Format(CP.SelectSpotColorsPage_SelectedInfo,
                    _controller.SelectedSpotColorNumber, _controller.SelectedPatchNumber);
                _selectedLabel.Visible = true;
                _noSelectedLabel.Visible = false;
                _errorImgPictureBox.Visible = false;
            }
            else
            {
                _selectedLabel.Visible = false;
                _noSelectedLabel.Visible = true;
                _errorImgPictureBox.Visible = true;
            }
        }

        /// <summary>
        /// When there are no rows, the label shows the no-results text with the current search
        /// text; otherwise it shows the four counts from the controller.
        /// </summary>
        private void ShowHideEmptyGridMessage(bool show)
        {
            if (show)
            {
                _totalLabel.Text = string.Format(CP.SelectSpotColorsPage_NoSearchResults, _searchTextBox.Text);
            }
            else
            {
                _totalLabel.Text = string.Format(CP.SelectSpotColorsPage_Total, 
                    _controller.AllSpotColorItemsNumber,
                    _controller.FullToneItemsNumber,
                    _controller.GradientItemsNumber,
                    _controller.NotSupportedItemsNumber);
            }
            UpdateSelectedText();
        }
        #endregion

        #region Event handlers

        void _dotProofRadio_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both radios when the choice moves, so each handler only
            // acts on the radio that became checked.
            if (_dotProofRadio.Checked)
            {
                _testchartTemplatesComboBox.Enabled = false;
                // Dot mode disables the chart combo; the combo is then rebuilt from the
                // controller's ChartItems with its handler detached, so the repopulation is not
                // written back as a user choice.
                _controller.IsDotProofMode = true;

                _testchartTemplatesComboBox.SelectedIndexChanged -= _testchartTemplatesComboBox_SelectedIndexChanged;
                _testchartTemplatesComboBox.Items.Clear();
                _testchartTemplatesComboBox.Items.AddRange(_controller.ChartItems.ToArray());
                _testchartTemplatesComboBox.SelectedItem = _controller.SelectedChartItem;
                _testchartTemplatesComboBox.SelectedIndexChanged += _testchartTemplatesComboBox_SelectedIndexChanged;
            }
        }

        void _cantoneProofRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_cantoneProofRadio.Checked)
            {
                // Cantone mode enables the chart combo and rebuilds it from the controller in the
                // same way as the dot handler.
                _testchartTemplatesComboBox.Enabled = true;
                _controller.IsDotProofMode = false;

                _testchartTemplatesComboBox.SelectedIndexChanged -= _testchartTemplatesComboBox_SelectedIndexChanged;
                _testchartTemplatesComboBox.Items.Clear();
                _testchartTemplatesComboBox.Items.AddRange(_controller.ChartItems.ToArray());
                _testchartTemplatesComboBox.SelectedItem = _controller.SelectedChartItem;
                _testchartTemplatesComboBox.SelectedIndexChanged += _testchartTemplatesComboBox_SelectedIndexChanged;
            }
        }
    
        /// <summary>
        /// Paints every cell except the checkbox column, including gray text for disabled items,
        /// selection colors for selected rows, and the right and bottom grid lines. Setting Handled
        /// stops the default painting.
        /// </summary>
        private void _dgwSpotColors_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex != 0)
            {
                DataGridView grid = sender as DataGridView;
                
                DataGridViewRow row = grid.Rows[e.RowIndex];
                ISpotColorItem item = row.Tag as ISpotColorItem;

                Color disabledColor = Color.FromArgb(173, 173, 173);
                Color backColor = e.CellStyle.BackColor;
                Color foreColor = e.CellStyle.ForeColor;

                if (row.Selected)
                {
                    backColor = e.CellStyle.SelectionBackColor;
                    foreColor = e.CellStyle.SelectionForeColor;
                }

                if (item.IsDisabled)
                {
                    foreColor = disabledColor;
                }

                e.Graphics.FillRectangle(new SolidBrush(backColor), e.CellBounds);
                // The text starts 26 pixels in to leave room for the 13-pixel color dot drawn at
                // 10 pixels in the name column.
                e.Graphics.DrawString(e.Value.ToString(), this.Font, new SolidBrush(foreColor), new Point(e.CellBounds.Left + 26, e.CellBounds.Top + 4));
                e.Graphics.DrawLine(new Pen(new SolidBrush(grid.GridColor)), new Point(e.CellBounds.Right - 1, e.CellBounds.Top),
                    new Point(e.CellBounds.Right - 1, e.CellBounds.Bottom - 1));
                e.Graphics.DrawLine(new Pen(new SolidBrush(grid.GridColor)), new Point(e.CellBounds.Left, e.CellBounds.Bottom - 1),
                    new Point(e.CellBounds.Right, e.CellBounds.Bottom - 1));

                if (e.ColumnIndex == 1)
                {
                    // The dot's color comes from the first four channel values of the item's
                    // ColorVal, converted from CMYK to RGB.
                    Color rgbColor = BraraNexConverter.ConvertCmyk2Rgb(
                       item.ColorVal[0].ChannelValue,
                       item.ColorVal[1].ChannelValue,
                       item.ColorVal[2].ChannelValue,
                       item.ColorVal[3].ChannelValue);

                    e.Graphics.FillEllipse(new SolidBrush(rgbColor), 
                        e.CellBounds.Left + 10, 
                        e.CellBounds.Top + 4, 
                        13, 13);
                }

                e.Handled = true;
            }
        }

        private void _selectAllButton_Click(object sender, EventArgs e)
        {
            SelectDeselectAll(true);
            if (SelectedSpotColorsChanged != null)
            {
                SelectedSpotColorsChanged(this, new EventArgs());
            }
        }

        private void _deselectAllButton_Click(object sender, EventArgs e)
        {
            SelectDeselectAll(false);
            if (SelectedSpotColorsChanged != null)
            {
                SelectedSpotColorsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The text is trimmed and lowercased, and the placeholder counts as an empty filter, so
        /// for example "  Red " filters on "red".
        /// </summary>
        private void _searchTextBox_TextChanged(object sender, EventArgs e)
        {
            string filter = _searchTextBox.Text.Trim().ToLower();

            if (filter == CPTypes.Properties.Resources.SearchTextBox_SearchListText.ToLower())
            {
                filter = string.Empty;
            }

            _controller.SpotColorFilter = filter;

            // The totals or no-results label is chosen from the grid's row count as it is after
            // the filter has been set on the controller.
            bool isEmpty = _dgwSpotColors.RowCount == 0;
            ShowHideEmptyGridMessage(isEmpty);
         
            if (SelectedSpotColorsChanged != null)
            {
                SelectedSpotColorsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Commits the checkbox edit right away so the grid value is updated on the click, then
        /// refreshes the selected counts.
        /// </summary>
        private void _dgwSpotColors_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            _dgwSpotColors.CommitEdit(DataGridViewDataErrorContexts.Commit);
            UpdateSelectedText();
        }

        /// <summary>
        /// The selected rows are captured here so the dirty-state handler can tell whether the
        /// clicked row was part of a multi-row selection.
        /// </summary>
        private void _dgwSpotColors_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            _selectedRowsInGrid = _dgwSpotColors.SelectedRows;
        }

        /// <summary>
        /// Only checkbox edits are handled. EditedFormattedValue is read because the new check
        /// state is not committed yet when this event fires.
        /// </summary>
        private void _dgwSpotColors_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_dgwSpotColors.CurrentCell.RowIndex >= 0 && _dgwSpotColors.CurrentCell.ColumnIndex == 0)
            {
                DataGridViewRow row = _dgwSpotColors.Rows[_dgwSpotColors.CurrentCell.RowIndex];
                bool isSelected = (bool)(row.Cells[0] as DataGridViewCheckBoxCell).EditedFormattedValue;
                var selectedSpotColors = _controller.SpotColorItems.FindAll(i => i.IsSelected);

                // If the clicked row is in the captured selection, the new state is copied to
                // every row in it, and disabled rows are set unchecked. Otherwise only the clicked
                // row's item changes.
                if (_selectedRowsInGrid != null && _selectedRowsInGrid.Count >= 1 && _selectedRowsInGrid.Contains(row))
                {
                    foreach (DataGridViewRow rw in _selectedRowsInGrid)
                    {
                        rw.Selected = true;
                        bool rowSelected = isSelected && !((ISpotColorItem)rw.Tag).IsDisabled;
                        (rw.Cells[0] as DataGridViewCheckBoxCell).Value = rowSelected;
                        ((ISpotColorItem)rw.Tag).IsSelected = rowSelected;
                    }
                }
                else
                {
                    ((ISpotColorItem)row.Tag).IsSelected = isSelected;
                }

                if (SelectedSpotColorsChanged != null)
                {
                    SelectedSpotColorsChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Entering the box clears the placeholder and leaving it empty puts it back, in both cases
        /// with TextChanged detached so the filter does not change.
        /// </summary>
        private void _searchTextBox_Enter(object sender, EventArgs e)
        {
            if (_searchTextBox.Text == CPTypes.Properties.Resources.SearchTextBox_SearchListText)
            {
                _searchTextBox.TextChanged -= _searchTextBox_TextChanged;
                _searchTextBox.Text = string.Empty;
                _searchTextBox.TextChanged += _searchTextBox_TextChanged;
            }
        }

        private void _searchTextBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_searchTextBox.Text))
            {
                _searchTextBox.TextChanged -= _searchTextBox_TextChanged;
                _searchTextBox.Text = CPTypes.Properties.Resources.SearchTextBox_SearchListText;
                _searchTextBox.TextChanged += _searchTextBox_TextChanged;
            }
        }

        /// <summary>
        /// Copies the chosen chart to the controller. Programmatic changes elsewhere detach this
        /// handler first, so it runs only for user choices.
        /// </summary>
        private void _testchartTemplatesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controller.SelectedChartItem = (IComboItem)_testchartTemplatesComboBox.SelectedItem;
            if (SelectedSpotColorsChanged != null)
            {
                SelectedSpotColorsChanged(this, new EventArgs());
            }
        }
        
        #endregion
    }
}
