/*
 * Lets the user choose either every page of a file or a typed list of page numbers and ranges,
 * filtered to all, even or odd pages. The choice is recorded in an IPageSelectionInfo that the
 * caller reads through PageInfo after the dialog closes. Control events write straight into
 * _pageInfo, and each edit of the page text or toggle of the radio pair reruns three text checks
 * that produce a fresh set of error descriptions. UpdateWarningsFromTheList diffs that set against
 * the previous one and updates the error observer; UpdateErrorVisualiser then enables Save only
 * while no Error-type entry remains, and recolours the status row. Save converts the text into
 * zero-based page indexes, while Cancel and Cancel All close with the Cancel and Abort results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Dialogs;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Dialogs
{
    public partial class PageSelectDlg : QuarorioPersistentForm
    {
        #region Attributes

        /// <summary>
        /// Contains information about the page/s selected.
        /// </summary>
        private IPageSelectionInfo _pageInfo;

        /// <summary>
        /// Errors currently shown, keyed by their Description text. UpdateWarningsFromTheList
        /// replaces it on every check, so it always holds the set from the previous run, which is
        /// what the next run diffs against.
        /// </summary>
        private Dictionary<string, QuarorioWarningDescription> _descriptionsList;

        /// <summary>
        /// Built once by CreateWarnings and reused on every check, so the same instances are added
        /// to and removed from the observer each time.
        /// </summary>
        private QuarorioWarningDescription _warningTxtBoxInvalidEntry;
        private QuarorioWarningDescription _warningPageRangeInvalid;
        private QuarorioWarningDescription _warningWrongOrderOfPageRange;

        #endregion

        /// <summary>
        /// Gets the PageInfo.
        /// </summary>
        public IPageSelectionInfo PageInfo { get { return _pageInfo; } }

        /// <summary>
        /// Holds the form's Font as read right after InitializeComponent; DisposePrivate disposes
        /// it from Dispose(true).
        /// </summary>
        readonly Font _dialogFont;
        /// <summary>
        /// Owns the error list that selectPagesErrorVisualizer shows; AddWarning and RemoveWarning
        /// change it, and UpdateErrorVisualiser reads it.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;
        #region Constructors / Destructor

        public PageSelectDlg()
        {
            InitializeComponent();
            _dialogFont = Font;
            Init();
        }

        /// <summary>
        /// this() runs Init first, while _pageInfo is still null. Init therefore creates a
        /// PageSelectionInfo and sets its AllPages and Subset, and that object is then replaced by
        /// pageInfo here, so the AllPages and Subset defaults are copied to pageInfo again.
        /// </summary>
        public PageSelectDlg(ICPSystem iCpSystem,IPageSelectionInfo pageInfo) : this()
        {
            _pageInfo = pageInfo;
            rbtnAllPages_CheckedChanged(this, EventArgs.Empty);
            cboxSubset_SelectedIndexChanged(this, EventArgs.Empty);
            // The current icon is disposed before the product icon takes its place.
            if (Icon != null)
            {
                Icon.Dispose();
            }
            Icon = iCpSystem.ProductInfo.ProductIcon;
            // Only the labels are filled here. The checkbox value is not copied into pageInfo, so
            // ApplyToAllMultiPageFiles changes only when the user toggles the box.
            lblFileName.Text = Path.GetFileNameWithoutExtension(_pageInfo.FileName);
            lblFileType.Text = _pageInfo.FileType;
            lblNumberOfPages.Text = _pageInfo.NumberOfPages.ToString();
        }

        /// <summary>
        /// Called from Dispose(true) in the designer half before the components container is
        /// disposed.
        /// </summary>
        private void DisposePrivate()
        {
            _dialogFont.Dispose();
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Initializes the dialog.
        /// Sets the Background colors of some of the GUI control elements.
        /// </summary>        
        private void Init()
        {
            // Null only on the first run through the parameterless constructor; the two-argument
            // constructor swaps in its own object afterwards.
            if (_pageInfo == null)
            {
                _pageInfo = new PageSelectionInfo();
            }

            // The observer must exist before the visualizer is bound to it and before any warning
            // is added.
            _errorObserver = new DbDialogsErrorObserver();
            selectPagesErrorVisualizer.Init(_errorObserver);

            tboxPages.BackColor = Color.White;
            tboxPages.ForeColor = Color.Black;

            panel1.BackColor = ProductPalette.Current.GetColor(ProductColors.InfoBoxBackColor2);
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(ProductColors.PanelFrameColor);

            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.ToolStripBackgroundColor);
            selectPagesToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuItemFrontColor);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuItemFrontColor);

            // The designer already sets Checked to true, so this raises no CheckedChanged event;
            // AllPages is therefore set directly on the next line.
            rbtnAllPages.Checked = true;
            _pageInfo.AllPages = true;
            tboxPages.Enabled = false;
            cboxSubset.Enabled = false;

            tboxPages.Text = String.Empty;
            // Item order must match the numeric values of Subset, because
            // cboxSubset_SelectedIndexChanged maps the selected index to the member with that
            // value.
            cboxSubset.Items.Add(Resources.Dialog_PageSelection_Subset_AllPagesInRange);
            cboxSubset.Items.Add(Resources.Dialog_PageSelection_Subset_EvenPagesOnly);
            cboxSubset.Items.Add(Resources.Dialog_PageSelection_Subset_OddPagesOnly);

            // Raises SelectedIndexChanged, which sets Subset on _pageInfo to the member whose
            // value is 0.
            cboxSubset.SelectedIndex = 0;

                      
            // The dictionary must exist before UpdateWarningDisplay reads it. With All pages
            // selected the first check yields no errors, so Save starts enabled and the status row
            // starts green.
            _descriptionsList = new Dictionary<string, QuarorioWarningDescription>();
            CreateWarnings();
            UpdateWarningDisplay();
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Each description uses the same resource text for message and tooltip, and is typed Error
        /// so that its presence disables Save.
        /// </summary>
        private void CreateWarnings()
        {
            _warningTxtBoxInvalidEntry = new QuarorioWarningDescription
            {
                Description = Resources.Dialog_PageSelection_TextBoxInvalidEntry,
                TooltipText = Resources.Dialog_PageSelection_TextBoxInvalidEntry,
                Type = WarningType.Error
            };

            _warningPageRangeInvalid = new QuarorioWarningDescription
            {
                Description = Resources.Dialog_PageSelection_PageRangeInvalid,
                TooltipText = Resources.Dialog_PageSelection_PageRangeInvalid,
                Type = WarningType.Error
            };

            _warningWrongOrderOfPageRange = new QuarorioWarningDescription
            {
                Description = Resources.Dialog_PageSelection_WrongOrderOfPageRange,
                TooltipText = Resources.Dialog_PageSelection_WrongOrderOfPageRange,
                Type = WarningType.Error
            };
        }

        /// <summary>
        /// Fires up when the AllPages radio button is checked.
        /// Sets PageInfo.AllPage to true.
        /// </summary>        
        private void rbtnAllPages_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons sit in the same panel, so checking one unchecks the other. This
            // handler therefore runs on every toggle and reruns the checks in both directions;
            // rbtnPages_CheckedChanged itself does not.
            _pageInfo.AllPages = rbtnAllPages.Checked;
            UpdateWarningDisplay();
        }

        /// <summary>
        /// Fires up when the Pages radio button is checked or unchecked.
        /// </summary>
        private void rbtnPages_CheckedChanged(object sender, EventArgs e)
        {
            // The text box and subset list are editable only in Pages mode; their contents are
            // kept when switching back to All pages.
            tboxPages.Enabled = rbtnPages.Checked;
            cboxSubset.Enabled = rbtnPages.Checked;
        }

        /// <summary>
        /// Fires up when the selected subset changes.
        /// </summary>        
        private void cboxSubset_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index to name to value: index 2 yields the name of the member valued 2, which
            // Enum.Parse turns back into that member. The index must equal a defined Subset value.
            string subsetName = Enum.GetName(typeof(Subset), cboxSubset.SelectedIndex);
            _pageInfo.Subset = (Subset) Enum.Parse(typeof (Subset), subsetName);
        }
        #endregion

        private void checkboxApplyToAllMultiPageFiles_CheckedChanged(object sender, EventArgs e)
        {
            // Written straight through with no validation, and independent of the page mode.
            _pageInfo.ApplyToAllMultiPageFiles = checkboxApplyToAllMultiPageFiles.Checked;
        }

        private void tboxPages_TextChanged(object sender, EventArgs e)
        {
            UpdateWarningDisplay();
        }

        /// <summary>
        /// If the radiobtnPages was checked:
        ///     calls PageSelect.AddPageNumbersToPageSelectionInfo
        /// Sets the DialogResult of the PageSelectDialog to OK.
        /// Closes the PageSelectionDialog.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Save is enabled only while no Error-type entry is present, so the text parsed here
            // has already passed the three checks. In All pages mode, Pages is left untouched.
            if (rbtnPages.Checked)
            {
                AddPageNumbersToPageSelectionInfo();
            }
            // Setting DialogResult lets the caller of ShowDialog tell OK apart from Cancel and
            // Abort.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes the PageSelectDialog.
        /// </summary>        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnCancelAll_Click(object sender, EventArgs e)
        {
            // Abort is returned so that the caller can tell Cancel All apart from a plain Cancel.
            DialogResult = DialogResult.Abort;
            Close();
        }
        #region Help Related Functions
        #region Colored Rows Handling
        /// <summary>
        /// Starts as the error colour until the first UpdateErrorVisualiser call in Init sets the
        /// real state.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177); //Orange
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Column 0, row 2 is the cell that holds selectPagesErrorVisualizer, so only the
            // status row is filled with the current colour.
            if (e.Column == 0 && e.Row == 2)
            {
                using (var brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }
        #endregion

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // The same context id is used by the toolbar button, the Help menu item and F1.
            QuarorioRipHelp.Instance.ShowContextHelp(this, "3");
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks F1 as handled, so it is not passed on to the focused control.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, "3");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        #region Other
        private void AddPageNumbersToPageSelectionInfo()
        {
            _pageInfo.Pages = new List<string>();

            // Note: Pages are indexed starting from 0 (not from 1)
            string[] pages = tboxPages.Text.Replace(" ", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Spaces are removed and empty parts dropped before splitting on commas, so "1, 3-5"
            // becomes "1" and "3-5".
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].Contains("-"))
                {
                    string[] pageRange = pages[i].Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    int startRange = Int32.Parse(pageRange[0]);
                    int endRange = Int32.Parse(pageRange[1]);
                    for (int j = startRange; j <= endRange; j++)
                    {
                        // Parity is tested on the one-based page number before it is shifted to an
                        // index. For "1-4" with EvenPagesOnly, pages 2 and 4 pass and are stored
                        // as "1" and "3".
                        int mod = j % 2;
                        int jAsIndex = j - 1;
                        // Skips indexes already added, so overlapping entries such as "3,1-3" give
                        // "2","0","1", in typed order rather than sorted.
                        if (!_pageInfo.Pages.Contains(jAsIndex.ToString()))
                        {
                            if (_pageInfo.Subset == Subset.AllPagesInRange ||
                                (mod == 0 && _pageInfo.Subset == Subset.EvenPagesOnly) ||
                                (mod > 0 && _pageInfo.Subset == Subset.OddPagesOnly))
                            {
                                _pageInfo.Pages.Add(jAsIndex.ToString());
                            }
                        }
                    }
                }
                else
                {
                    // A single page follows the same rule: with OddPagesOnly, "7" passes as odd
                    // and is stored as "6".
                    int currentPageAsNumber = Int32.Parse(pages[i]);
                    int mod = currentPageAsNumber % 2;
                    currentPageAsNumber -= 1;

                    if (!_pageInfo.Pages.Contains(currentPageAsNumber.ToString()))
                    {
                        if (_pageInfo.Subset == Subset.AllPagesInRange ||
                            (mod == 0 && _pageInfo.Subset == Subset.EvenPagesOnly) ||
                            (mod > 0 && _pageInfo.Subset == Subset.OddPagesOnly))
                        {
                            _pageInfo.Pages.Add(currentPageAsNumber.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh error set on every call. In All pages mode the set stays empty, so every
        /// current error is removed.
        /// </summary>
        private void UpdateWarningDisplay()
        {
            Dictionary<string, QuarorioWarningDescription> updatedDescriptionsList = new Dictionary<string, QuarorioWarningDescription>();

            // The three checks are independent, so one entry can raise several errors: "a-b" is
            // flagged by all three, while "5-2" with ten pages is flagged only for wrong order.
            if (rbtnPages.Checked)
            {
                if (String.IsNullOrEmpty(tboxPages.Text) || !IsValidEntry())
                {
                    updatedDescriptionsList.Add(_warningTxtBoxInvalidEntry.Description, _warningTxtBoxInvalidEntry);
                }
                
                if (!IsPageRangeValid())
                {
                    updatedDescriptionsList.Add(_warningPageRangeInvalid.Description, _warningPageRangeInvalid);
                }
                if (IsWrongOrderOfPageRange())
                {
                    updatedDescriptionsList.Add(_warningWrongOrderOfPageRange.Description, _warningWrongOrderOfPageRange);
                }
            }
            UpdateWarningsFromTheList(updatedDescriptionsList);
        }

        /// <summary>
        /// Adds come before removes, and each AddWarning or RemoveWarning refreshes the visualizer
        /// and fires the change event, so one update can notify several times.
        /// </summary>
        private void UpdateWarningsFromTheList(Dictionary<string, QuarorioWarningDescription> updatedDescriptionsList)
        {
            List<QuarorioWarningDescription> warningsToAdd = new List<QuarorioWarningDescription>();
            List<QuarorioWarningDescription> warningsToRemove = new List<QuarorioWarningDescription>();

            foreach (QuarorioWarningDescription updatedDescription in updatedDescriptionsList.Values)
            {
                if (!_descriptionsList.ContainsKey(updatedDescription.Description))
                {
                    warningsToAdd.Add(updatedDescription);
                }
            }

            foreach (QuarorioWarningDescription description in _descriptionsList.Values)
            {
                if (!updatedDescriptionsList.ContainsKey(description.Description))
                {
                    warningsToRemove.Add(description);
                }
            }

            if (warningsToAdd.Count > 0 || warningsToRemove.Count > 0)
            {
                foreach (QuarorioWarningDescription warnToAdd in warningsToAdd)
                {
                    AddWarning(warnToAdd);
                }
                foreach (QuarorioWarningDescription warnToRemove in warningsToRemove)
                {
                    RemoveWarning(warnToRemove);
                }
            }

            // The new dictionary becomes the baseline for the next diff.
            _descriptionsList.Clear();
            _descriptionsList = updatedDescriptionsList;
        }

        /// <summary>
        /// Flags any hyphenated part that starts or ends with a hyphen, or whose first two numbers
        /// do not parse or run downward. Plain single numbers are ignored.
        /// </summary>
        private bool IsWrongOrderOfPageRange()
        {
            bool isWrongOrder = false;
            string allPages = tboxPages.Text.Replace(" ", "");
            string[] pages = allPages.Split(new[] { "," },
                StringSplitOptions.RemoveEmptyEntries);

            foreach (string curr in pages)
            {
                if (curr.Contains("-"))
                {
                    string[] pageRange = curr.Split(new[] { "-" },
                        StringSplitOptions.RemoveEmptyEntries);

                    // Leading or trailing hyphens leave fewer than two parts, so this test runs
                    // before pageRange[1] is read.
                    if (curr.StartsWith("-") || curr.EndsWith("-"))
                    {
                        isWrongOrder = true;

                        break;
                    }

                    int startRange;
                    int endRange;
                    // Only the first two parts are compared. Empty parts are dropped, so "1--3"
                    // reads as 1 to 3, and a third part is caught by IsValidEntry's length check.
                    if (!int.TryParse(pageRange[0], out startRange) ||
                        !int.TryParse(pageRange[1], out endRange) ||
                        startRange > endRange)
                    {
                        isWrongOrder = true;

                        break;
                    }
                }
            }
            return isWrongOrder;
        } 

        /// <summary>
        /// Checks only hyphenated parts; bounds of single numbers are checked in IsValidEntry
        /// instead.
        /// </summary>
        private bool IsPageRangeValid()
        {
            bool isValid = true;
            string allPages = tboxPages.Text.Replace(" ", "");
            string[] pages = allPages.Split(new[] {","},
                StringSplitOptions.RemoveEmptyEntries);

            foreach (string curr in pages)
            {
                if (curr.Contains("-"))
                {
                    string[] pageRange = curr.Split(new[] {"-"},
                        StringSplitOptions.RemoveEmptyEntries);

                    if (curr.StartsWith("-") || curr.EndsWith("-"))
                    {
                        isValid = false;

                        break;
                    }

                    int startRange;
                    int endRange;
                    // Both ends must lie in 1..NumberOfPages of the current _pageInfo. With ten
                    // pages, "3-12" fails here.
                    if (!int.TryParse(pageRange[0], out startRange) ||
                        !int.TryParse(pageRange[1], out endRange) ||
                        startRange < 1 || startRange > _pageInfo.NumberOfPages ||
                        endRange < 1 || endRange > _pageInfo.NumberOfPages)
                    {
                        isValid = false;

                        break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Accepts a part that is either a whole number within 1..NumberOfPages or exactly two
        /// numbers joined by a hyphen. A range's bounds and order are left to the other two checks.
        /// </summary>
        private bool IsValidEntry()
        {
            bool isValid = true;
            string allPages = tboxPages.Text.Replace(" ", "");
            string[] pages = allPages.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string curr in pages)
            {
                int currentPage;
                // A parsed negative such as "-3" lands in the bounds test below and fails as below
                // 1.
                if (!int.TryParse(curr, out currentPage))
                {
                    string[] pageRange = curr.Split(new[] {"-"}, StringSplitOptions.RemoveEmptyEntries);

                    int startRange;
                    int endRange;
                    // The hyphen tests run first, so "-3" or "3-" fail without relying on the part
                    // count.
                    if (curr.StartsWith("-") || curr.EndsWith("-") ||
                        pageRange.Length != 2 ||
                        !int.TryParse(pageRange[0], out startRange) || !int.TryParse(pageRange[1], out endRange))
                    {
                        isValid = false;
                        break;
                    }
                }

                else if (currentPage < 1 || currentPage > _pageInfo.NumberOfPages)
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Returns early if an equal warning, as judged by AreEqual, is already in the observer, so
        /// the same error is never listed twice.
        /// </summary>
        private void AddWarning(QuarorioWarningDescription iWarning)
        {
            if (_errorObserver.GetAllErrors().Any(warning => QuarorioWarningDescription.AreEqual(warning, iWarning)))
            {
                return; // Don't add double warnings.
            }

            _errorObserver.AddError(iWarning);
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Removes the passed instance only if an equal one is found. The visualizer is refreshed
        /// and the change event fired even when nothing was removed.
        /// </summary>
        protected void RemoveWarning(QuarorioWarningDescription iWarning)
        {
            foreach (QuarorioWarningDescription warning in _errorObserver.GetAllErrors())
            {
                if ((QuarorioWarningDescription.AreEqual(warning, iWarning)))
                {
                    _errorObserver.RemoveError(iWarning);
                    break;
                }
            }
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Any Error-type entry disables Save and gives orange; otherwise any Warning gives yellow,
        /// and an empty list gives green. The loop stops at the first Error, since nothing after it
        /// can change the result.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errors = _errorObserver.GetAllErrors();

            bool saveable = true;
            bool warningFlag = false;
            if (errors != null)
            {
                foreach (IWarningDescription error in errors)
                {
                    if (error.Type == WarningType.Error)
                    {
                        saveable = false;
                        break;
                    }
                    if (error.Type == WarningType.Warning)
                    {
                        warningFlag = true;
                    }
                }
            }
            saveToolStripButton.Enabled = saveable;
            saveToolStripMenuItem.Enabled = saveable;
            // The visualizer joins the Tab order only while errors block saving.
            selectPagesErrorVisualizer.TabStop = !saveable;

            if (saveable)
            {
                _errorVisualizerBackColor = warningFlag ?
                    Color.LemonChiffon : // Yellowish
                    Color.FromArgb(187, 255, 184); // Greenish

            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177); // Orange
            }
            // Forces a repaint so that tableLayoutPanel_CellPaint fills the status row with the
            // new colour.
            tableLayoutPanel.Refresh();
        }
        #endregion
    }
}
