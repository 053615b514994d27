/*
 * Reads the filter template of the workflow held as the dialog's data root and rebuilds every
 * control from it in RefreshControls. That rebuild runs on Init, on UpdateData and after each
 * profile or name edit. Each check box carries its filter value as its tag, and one handler uses
 * the tags to bring a whole group box into line with the template. Name lists are always written
 * back as whole new lists, while profiles are removed and added one by one. The flag _refreshing
 * mutes the check-box handler during a rebuild, and the page is disabled outside administrator
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.Controls.OptionGroupBox;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The workflow dialog's filter page: which colour spaces, colour depths, file formats and PDF
    /// properties the workflow accepts (ticked boxes), its ICC profile filters and the file names
    /// it takes or ignores. Ticking a box adds the filter to the workflow's filter template and
    /// unticking removes it; the profile and name filters are added, edited and removed through
    /// their dialogs.
    /// </summary>
    public class FiltersInputSettingsWFCtrl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Holds only UpdateGroup.Workflow_Filter after construction; the setter can replace the
        /// whole list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// True while RefreshControls rebuilds the boxes, so GroupBoxCheckStateChanged does not
        /// write the rebuilt states back into the template.
        /// </summary>
        private bool _refreshing;

        private readonly Panel _content;
        private readonly OptionGroupBoxCtrl _colourSpaceGroupBox;
        private readonly OptionGroupBoxCtrl _colorDepthGroupBox;
        private readonly OptionGroupBoxCtrl _fileFormatGroupBox;
        private readonly OptionGroupBoxCtrl _pdfPropertyGroupBox;
        private readonly ListBox _iccProfiles;
        private readonly ListBox _includeFileNames;
        private readonly ListBox _ignoreFileNames;

        public FiltersInputSettingsWFCtrl()
        {
            _groupIDList.Add(UpdateGroup.Workflow_Filter);

            // The order of the calls below is the order of the sections on the page.
            _content = new TopDownFullWidthPanel { Dock = DockStyle.Fill, AutoScroll = true };
            _colourSpaceGroupBox = AddGroupBox(Resources.ColorSpaceFilter);
            _colorDepthGroupBox = AddGroupBox(Resources.ColorDepthFilter);
            _fileFormatGroupBox = AddGroupBox(Resources.GUIElements_WorkflowDetails_FileFormatWorkflowFilterDetail);
            _pdfPropertyGroupBox = AddGroupBox(Resources.PdfPropertyFilter);
            // The profile filter resource is a file dialog filter: its description is the caption.
            _iccProfiles = AddListWithButtons(Resources.Profile_Filter_ICCProfile.Split('|')[0], AddIccProfileClick, EditIccProfileClick, RemoveIccProfileClick);
            // Passing true serves the include list and false the ignore list, so one set of
            // methods handles both.
            _includeFileNames = AddListWithButtons(Resources.IncludeFileNameFilter, (s, e) => AddFileNameFilter(true), (s, e) => EditFileNameFilter(true), (s, e) => RemoveFileNameFilter(true));
            _ignoreFileNames = AddListWithButtons(Resources.IgnoreFileNameFilter, (s, e) => AddFileNameFilter(false), (s, e) => EditFileNameFilter(false), (s, e) => RemoveFileNameFilter(false));

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_content);
        }

        /// <summary>
        /// A group of check boxes in two columns, stacked below the previous control; RefreshControls
        /// gives it the rows its boxes fill.
        /// </summary>
        private OptionGroupBoxCtrl AddGroupBox(string header)
        {
            OptionGroupBoxCtrl groupBox = new OptionGroupBoxCtrl
            {
                HeaderText = header,
                NumberOfColumns = 2,
                Margin = new Padding(10, 4, 10, 4)
            };
            // All four group boxes share this handler; the sender tells it which box changed.
            groupBox.OnCheckStateChanged += GroupBoxCheckStateChanged;
            _content.Controls.Add(groupBox);
            return groupBox;
        }

        /// <summary>
        /// A caption, a list and its +, ... and - buttons on a row of their own; list and buttons
        /// follow the row's width.
        /// </summary>
        private ListBox AddListWithButtons(string header, EventHandler add, EventHandler edit, EventHandler remove)
        {
            // The row is 460 wide: the list spans x 0 to 360 and the buttons x 380 to 460. With
            // the anchors, the list stretches and the buttons stay at the right edge when the row
            // widens.
            Panel row = new Panel { Size = new Size(460, 108), Margin = new Padding(10, 4, 10, 4) };
            row.Controls.Add(new Label { Text = header, AutoSize = true, Location = new Point(0, 0) });
            ListBox listBox = new ListBox { Location = new Point(0, 20), Size = new Size(360, 80), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            row.Controls.Add(listBox);

            Button addButton = new Button { Text = "+", Size = new Size(80, 24), Location = new Point(380, 20), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button editButton = new Button { Text = "...", Size = new Size(80, 24), Location = new Point(380, 48), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button removeButton = new Button { Text = "-", Size = new Size(80, 24), Location = new Point(380, 76), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            addButton.Click += add;
            editButton.Click += edit;
            removeButton.Click += remove;
            row.Controls.Add(addButton);
            row.Controls.Add(editButton);
            row.Controls.Add(removeButton);

            _content.Controls.Add(row);
            return listBox;
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// The filter is not consulted; every call rebuilds the whole page.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
            // Refreshes at once, so the page shows the filter as soon as it has a controller.
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        private IFilterTemplate GetFilter()
        {
            // Null before Init or when the data root is not an IWorkflow; the refresh and every
            // edit then do nothing.
            IWorkflow workflow = _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
            return workflow == null ? null : workflow.Filter;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // Only a true result re-posts the call to the UI thread with BeginInvoke and returns;
            // false or null let the refresh run on the current thread.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IFilterTemplate filter = GetFilter();
            if (filter == null)
            {
                return;
            }

            // Reset in finally, so a failure while rebuilding cannot leave the check-box handler
            // muted.
            _refreshing = true;
            try
            {
                _colourSpaceGroupBox.ClearAllCheckBoxes();
                // One box per enum value, ticked when the template holds that value and tagged
                // with it, so the handler can map the box back to its filter.
                foreach (WorkflowColorSpace colorSpace in Enum.GetValues(typeof(WorkflowColorSpace)))
                {
                    _colourSpaceGroupBox.AddCheckBox(colorSpace.ToString(), filter.ColorSpaceFilterCollection.Contains(colorSpace), colorSpace);
                }

                _colorDepthGroupBox.ClearAllCheckBoxes();
                foreach (WorkflowColorDepth colorDepth in Enum.GetValues(typeof(WorkflowColorDepth)))
                {
                    _colorDepthGroupBox.AddCheckBox(colorDepth.ToString(), filter.ColorDepthFilterCollection.Contains(colorDepth), colorDepth);
                }

                _fileFormatGroupBox.ClearAllCheckBoxes();
                // Image and native formats are merged by Guid. The SortedDictionary orders the
                // boxes by Guid, and a Guid present in both lists shows the native name because
                // that list is written second.
                SortedDictionary<Guid, string> fileFormats = new SortedDictionary<Guid, string>();
                foreach (var kvp in _dialogController.CPSystem.WorkflowManager.GetImageFileFormatFilters())
                {
                    fileFormats[kvp.Key] = kvp.Value.Name;
                }
                foreach (var kvp in _dialogController.CPSystem.WorkflowManager.GetNativeFileFormatFilters())
                {
                    fileFormats[kvp.Key] = kvp.Value.Name;
                }
                foreach (KeyValuePair<Guid, string> fileFormat in fileFormats)
                {
                    // The tag is the format's Guid, which is how the handler recognises a
                    // file-format box.
                    _fileFormatGroupBox.AddCheckBox(fileFormat.Value, filter.FileFormatFilterCollection.Contains(fileFormat.Key), fileFormat.Key);
                }

                _pdfPropertyGroupBox.ClearAllCheckBoxes();
                foreach (WorkflowPDFPropertyFilter pdfProperty in Enum.GetValues(typeof(WorkflowPDFPropertyFilter)))
                {
                    _pdfPropertyGroupBox.AddCheckBox(pdfProperty.ToString(), filter.PDFPropertyFilterCollection.Contains(pdfProperty), pdfProperty);
                }

                foreach (OptionGroupBoxCtrl groupBox in new[] { _colourSpaceGroupBox, _colorDepthGroupBox, _fileFormatGroupBox, _pdfPropertyGroupBox })
                {
                    // Two columns need the box count divided by two, rounded up, with at least one
                    // row: 5 boxes give (5+1)/2 = 3 rows, 4 give 2, and 0 give 1.
                    groupBox.NumberOfRows = Math.Max(1, (groupBox.CheckBoxList.Count + 1) / 2);
                }

                // The list is cleared first, so entries from a previous refresh never remain.
                _iccProfiles.Items.Clear();
                foreach (IICCProfileFilter profile in filter.ICCProfileCollection)
                {
                    // The name comes from the profile engine; until it has read the profile, the file names it.
                    _iccProfiles.Items.Add(new ListItem<IICCProfileFilter>(profile, string.IsNullOrEmpty(profile.ICCProfileName) ? profile.ICCProfileFile : profile.ICCProfileName));
                }

                // Both name lists show each filter's FilterText, in the template's order.
                FillNameList(_includeFileNames, filter.NameIncludeFilters);
                FillNameList(_ignoreFileNames, filter.NameIgnoreFilters);
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the page shows the filters but can't change them.
            _content.Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// Clears and refills the list box with one entry per filter.
        /// </summary>
        private static void FillNameList(ListBox listBox, IList<IFileFilterElement> nameFilters)
        {
            listBox.Items.Clear();
            foreach (IFileFilterElement nameFilter in nameFilters)
            {
                listBox.Items.Add(new ListItem<IFileFilterElement>(nameFilter, nameFilter.FilterText));
            }
        }

        /// <summary>
        /// Brings the filter template in line with the ticked boxes of the group box.
        /// </summary>
        private void GroupBoxCheckStateChanged(object sender, EventArgs e)
        {
            IFilterTemplate filter = GetFilter();
            if (_refreshing || filter == null)
            {
                return;
            }

            // Every box in the group is checked, not just the one that changed. A filter is added
            // only when missing and removed only when present, so boxes that already agree cause
            // no calls.
            foreach (IOptionCheckBox checkBox in ((OptionGroupBoxCtrl)sender).CheckBoxList)
            {
                object tag = checkBox.Tag;
                // The tag's type picks the collection; a Guid tag always means a file format.
                if (tag is WorkflowColorSpace)
                {
                    WorkflowColorSpace colorSpace = (WorkflowColorSpace)tag;
                    if (checkBox.IsChecked && !filter.ColorSpaceFilterCollection.Contains(colorSpace)) filter.AddColorSpaceFilter(colorSpace);
                    else if (!checkBox.IsChecked && filter.ColorSpaceFilterCollection.Contains(colorSpace)) filter.RemoveColorSpaceFilter(colorSpace);
                }
                else if (tag is WorkflowColorDepth)
                {
                    WorkflowColorDepth colorDepth = (WorkflowColorDepth)tag;
                    if (checkBox.IsChecked && !filter.ColorDepthFilterCollection.Contains(colorDepth)) filter.AddColorDepthFilter(colorDepth);
                    else if (!checkBox.IsChecked && filter.ColorDepthFilterCollection.Contains(colorDepth)) filter.RemoveColorDepthFilter(colorDepth);
                }
                else if (tag is Guid)
                {
                    Guid fileFormat = (Guid)tag;
                    if (checkBox.IsChecked && !filter.FileFormatFilterCollection.Contains(fileFormat)) filter.AddFileFormatFilter(fileFormat);
                    else if (!checkBox.IsChecked && filter.FileFormatFilterCollection.Contains(fileFormat)) filter.RemoveFileFormatFilter(fileFormat);
                }
                else if (tag is WorkflowPDFPropertyFilter)
                {
                    WorkflowPDFPropertyFilter pdfProperty = (WorkflowPDFPropertyFilter)tag;
                    if (checkBox.IsChecked && !filter.PDFPropertyFilterCollection.Contains(pdfProperty)) filter.AddPDFPropertyFilter(pdfProperty);
                    else if (!checkBox.IsChecked && filter.PDFPropertyFilterCollection.Contains(pdfProperty)) filter.RemovePDFPropertyFilter(pdfProperty);
                }
            }
        }

        #region ICC profile filters

        private void AddIccProfileClick(object sender, EventArgs e)
        {
            EditIccProfile(null);
        }

        private void EditIccProfileClick(object sender, EventArgs e)
        {
            // With nothing selected the edit button does nothing.
            ListItem<IICCProfileFilter> item = _iccProfiles.SelectedItem as ListItem<IICCProfileFilter>;
            if (item != null)
            {
                EditIccProfile(item.Value);
            }
        }

        /// <summary>
        /// Adds the profile chosen in the dialog; an edited profile is replaced by it.
        /// </summary>
        private void EditIccProfile(IICCProfileFilter profileFilter)
        {
            IFilterTemplate filter = GetFilter();
            if (filter == null)
            {
                return;
            }

            // The dialog receives the existing profile filters and the one being edited, or null
            // when a new one is added.
            using (EditProfileFilterDialog dialog = new EditProfileFilterDialog(_dialogController.CPSystem, filter.ICCProfileCollection, profileFilter))
            {
                // Cancelling leaves the template untouched and skips the refresh.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // An edit removes the old filter before adding the new one, so the template never
                // holds both at once.
                if (profileFilter != null)
                {
                    filter.RemoveICCProfileFilter(profileFilter);
                }
                filter.AddICCProfileFilter(dialog.ProfilePath, dialog.RenderingIntent);
            }
            // Rebuilds the profile list so it shows the template's new state.
            RefreshControls(this, EventArgs.Empty);
        }

        private void RemoveIccProfileClick(object sender, EventArgs e)
        {
            IFilterTemplate filter = GetFilter();
            ListItem<IICCProfileFilter> item = _iccProfiles.SelectedItem as ListItem<IICCProfileFilter>;
            // Does nothing unless a profile is selected.
            if (filter != null && item != null)
            {
                filter.RemoveICCProfileFilter(item.Value);
                RefreshControls(this, EventArgs.Empty);
            }
        }

        #endregion

        #region File name filters

        private void AddFileNameFilter(bool inclusive)
        {
            IFilterTemplate filter = GetFilter();
            if (filter == null)
            {
                return;
            }

            // The dialog receives both name lists as well as the kind being added.
            using (AddFileNameFilterDialog dialog = new AddFileNameFilterDialog(inclusive, _dialogController.CPSystem, filter.NameIncludeFilters, filter.NameIgnoreFilters))
            {
                // OK with no filter returned is treated like cancel.
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.FileFilter != null)
                {
                    SetNameFilters(filter, inclusive, null, dialog.FileFilter);
                }
            }
        }

        private void EditFileNameFilter(bool inclusive)
        {
            IFilterTemplate filter = GetFilter();
            // The inclusive flag picks the list whose selection is edited; with nothing selected
            // the method returns.
            ListItem<IFileFilterElement> item = (inclusive ? _includeFileNames : _ignoreFileNames).SelectedItem as ListItem<IFileFilterElement>;
            if (filter == null || item == null)
            {
                return;
            }

            using (AddFileNameFilterDialog dialog = new AddFileNameFilterDialog(item.Value, inclusive, _dialogController.CPSystem, filter.NameIncludeFilters, filter.NameIgnoreFilters))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.FileFilter != null)
                {
                    SetNameFilters(filter, inclusive, item.Value, dialog.FileFilter);
                }
            }
        }

        private void RemoveFileNameFilter(bool inclusive)
        {
            IFilterTemplate filter = GetFilter();
            ListItem<IFileFilterElement> item = (inclusive ? _includeFileNames : _ignoreFileNames).SelectedItem as ListItem<IFileFilterElement>;
            if (filter != null && item != null)
            {
                // A null new filter makes SetNameFilters a plain removal.
                SetNameFilters(filter, inclusive, item.Value, null);
            }
        }

        /// <summary>
        /// Writes the include or ignore list back as a new list (so the change is noticed), with
        /// oldFilter taken out and newFilter put in its place or at the end.
        /// </summary>
        private void SetNameFilters(IFilterTemplate filter, bool inclusive, IFileFilterElement oldFilter, IFileFilterElement newFilter)
        {
            // Works on a copy; the template's list is not touched until the assignment below.
            List<IFileFilterElement> nameFilters = new List<IFileFilterElement>(inclusive ? filter.NameIncludeFilters : filter.NameIgnoreFilters);
            // For example, with [A, B, C], old B and new X: the index is 1, removing gives [A, C],
            // and inserting gives [A, X, C].
            int index = oldFilter != null ? nameFilters.IndexOf(oldFilter) : -1;
            if (index >= 0)
            {
                // An old filter not found in the list leaves the index at -1, and any new filter
                // is then appended.
                nameFilters.RemoveAt(index);
            }
            if (newFilter != null)
            {
                // Adding passes no old filter, so the index is -1 and the new filter goes at the
                // end.
                nameFilters.Insert(index >= 0 ? index : nameFilters.Count, newFilter);
            }

            if (inclusive)
                filter.NameIncludeFilters = nameFilters;
            else
                filter.NameIgnoreFilters = nameFilters;

            // Rebuilds both name lists from the template.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// A list entry: the filter and the text shown for it.
        /// </summary>
        private class ListItem<T>
        {
            /// <summary>
            /// Keeps the filter object so edits and removals act on that exact instance, not on its
            /// text.
            /// </summary>
            public ListItem(T value, string text)
            {
                Value = value;
                Text = text;
            }

            public T Value { get; private set; }

            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
