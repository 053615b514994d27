/*
 * Edits one file-name filter through AddFileNameFilterDataHandler, which owns the filter,
 * validates it and reports errors through an error observer. The text box and the match-type combo
 * write straight into the handler's filter and revalidate on each change. Error-list changes
 * enable the OK button only when no errors remain, and are marshalled onto the form thread first.
 * Loading and programmatic updates unhook the change handlers so filling the controls does not
 * write back into the filter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BasicTools.Help;
using CPTools;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Definitions;
using QUARORIO.Controls;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("83")]
    public partial class AddFileNameFilterDialog : QuarorioPersistentForm
    {
        /// <summary>
        /// Set only by the parameterised constructors; with the parameterless constructor it stays
        /// null, so FileFilter returns null and the Load handler skips its work.
        /// </summary>
        private AddFileNameFilterDataHandler mDataHandler;

        /// <summary>
        /// Replaces the frame colour set in the designer with the current product palette colour.
        /// </summary>
        private void Init()
        {
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(ProductColors.PaletteColor21);
        }

        #region Properties
        [Browsable(false)]
        public IFileFilterElement FileFilter
        {
            get
            {
                return mDataHandler == null ? null : mDataHandler.FileFilter;
            }
            set
            {
                if (mDataHandler != null)
                {
                    mDataHandler.FileFilter = value;

                    // The handler is unhooked around the assignment so that showing the new
                    // filter's text neither copies it back into the filter nor triggers
                    // validation.
                    mFileFilterTextBox.TextChanged -= FileFilterTextBoxTextChanged;
                    mFileFilterTextBox.Text = mDataHandler.FileFilter.FilterText;
                    mFileFilterTextBox.TextChanged += FileFilterTextBoxTextChanged;
                }
            }
        }
        #endregion

        #region Constructors
        public AddFileNameFilterDialog()
        {
            InitializeComponent();
            Init();
        }

        public AddFileNameFilterDialog(bool iInclusiveFilter, ICPSystem iCpSystem, IList<IFileFilterElement> iIncludeFileFilters, IList<IFileFilterElement> iIgnoreFileFilters)
        {
            // In design mode nothing is built, so no handler, icon or combo items exist.
            if (!DesignMode)
            {
                InitializeComponent();
                Init();
                Icon = iCpSystem.ProductInfo.ProductIcon;

                mDataHandler = new AddFileNameFilterDataHandler(iInclusiveFilter, iCpSystem, iIncludeFileFilters, iIgnoreFileFilters);
                Initialise();
            }
        }

        public AddFileNameFilterDialog(IFileFilterElement filterBeingEdited, bool iInclusiveFilter, ICPSystem iCpSystem, IList<IFileFilterElement> iIncludeFileFilters, IList<IFileFilterElement> iIgnoreFileFilters)
        {
            if (!DesignMode)
            {
                InitializeComponent();
                Init();
                Icon = iCpSystem.ProductInfo.ProductIcon;

                mDataHandler = new AddFileNameFilterDataHandler(filterBeingEdited, iInclusiveFilter, iCpSystem, iIncludeFileFilters, iIgnoreFileFilters);
                // The edited filter is assigned again after construction through the handler's
                // FileFilter property.
                mDataHandler.FileFilter = filterBeingEdited;

                Initialise();
            }
        }
        #endregion

        #region Methods

        private void Initialise()
        {
            // Closing the dialog by any route other than OK therefore reports Cancel.
            DialogResult = DialogResult.Cancel;
            Text = mDataHandler.InclusiveFilter ? Resources.Workflow_AddFileNameFilterDialog_Title_Include : Resources.Workflow_AddFileNameFilterDialog_Title_Ignore;

            // Subscribed before the error visualizer is initialised with the same observer; the OK
            // button state follows this observer's error count.
            mDataHandler.FileNameFilterErrorObserver.ErrorListChanged += FileNameFilterErrorObserverErrorListChanged;
            mErrorVisualizer.Init(mDataHandler.FileNameFilterErrorObserver);

            mFileFilterTextBox.TextChanged += FileFilterTextBoxTextChanged;

            // Runs after the text box handler is hooked, and adds the combo items, so it must run
            // only once per dialog or the items would be duplicated.
            SetCurrentProofType();
        }

        private void UpdateOkButton()
        {
            // OK stays enabled only while the observer reports exactly zero errors.
            mOkButton.Enabled = 0 == mDataHandler.FileNameFilterErrorObserver.GetNumberOfErrors();
        }

        private void SetCurrentProofType()
        {
            // Create and combine additional items
            mComboFilter.SelectedIndexChanged -= mComboFilter_SelectedIndexChanged;

            mComboFilter.Items.Add(new ComboItem<int>((int)FileFilterType.BeginsWith, Resources.FIleFilter_SearchMatch_BeginsWith));
            mComboFilter.Items.Add(new ComboItem<int>((int)FileFilterType.Contains, Resources.FIleFilter_SearchMatch_Contains));
            mComboFilter.Items.Add(new ComboItem<int>((int)FileFilterType.ContainsFilePath, Resources.FIleFilter_SearchMatch_ContainsFilePath));
            mComboFilter.Items.Add(new ComboItem<int>((int)FileFilterType.EndsWith, Resources.FIleFilter_SearchMatch_EndsWith));

            // With nothing selected yet, position 1 is chosen, which is the Contains item given
            // the order the items were added above.
            if (mComboFilter.SelectedValue == null)
            {
                mComboFilter.SelectedIndex = 1;
            }

            mComboFilter.Refresh();

            mComboFilter.SelectedIndexChanged += mComboFilter_SelectedIndexChanged;
        }

        private void FileNameFilterErrorObserverErrorListChanged(object sender, EventArgs e)
        {
            // InvokeRequiredShort gives three outcomes: null while the form has no handle, true
            // off the form thread, false on the form thread with a handle.
            bool? invokeResult = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            if (invokeResult == null)
            {
                // if the form handle hasn't been created yet, need to wait for that event
                HandleCreated += AddFileNameFilterDialogHandleCreated;
            }
            else if (invokeResult.Value)
            {
                // from outside the form thread, need to call on the form thread
                BeginInvoke(new EventHandler(FileNameFilterErrorObserverErrorListChanged), sender, e);
            }
            else
            {
                // inside the form thread and the handle is created, can update the button
                UpdateOkButton();
            }
        }

        /// <summary>
        /// Fires once per subscription: it unsubscribes itself and then updates the OK button, now
        /// that the handle exists.
        /// </summary>
        private void AddFileNameFilterDialogHandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= AddFileNameFilterDialogHandleCreated;
            UpdateOkButton();
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Setting the result to OK before closing is what separates an accepted edit from the
            // Cancel default set in Initialise.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        private void FileFilterTextBoxTextChanged(object sender, EventArgs e)
        {
            // Each keystroke updates the filter text and revalidates, which in turn can change the
            // OK button through the error observer.
            mDataHandler.FileFilter.FilterText = mFileFilterTextBox.Text;
            mDataHandler.ValidateFileFilter();
        }

        private void AddFileNameFilterDialogLoad(object sender, EventArgs e)
        {
            if (mDataHandler != null)
            {
                // disable event triggers while loading controls
                mComboFilter.SelectedIndexChanged -= mComboFilter_SelectedIndexChanged;
                mFileFilterTextBox.TextChanged -= FileFilterTextBoxTextChanged;

                // The type is applied through GetFilterIndex, so the combo position follows the
                // order used in SetCurrentProofType.
                mFileFilterTextBox.Text = mDataHandler.FileFilter.FilterText;
                mComboFilter.SelectedIndex = GetFilterIndex(mDataHandler.FileFilter.FilterType);

                // Validation is run once by hand because the change handlers that would normally
                // trigger it are unhooked at this point.
                mDataHandler.ValidateFileFilter();

                // enable trigger of events again
                mFileFilterTextBox.TextChanged += FileFilterTextBoxTextChanged;
                mComboFilter.SelectedIndexChanged += mComboFilter_SelectedIndexChanged;
            }
        }

        private void mComboFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item's ID is translated by GetFilterType before being stored on the
            // filter.
            mDataHandler.FileFilter.FilterType = GetFilterType(((ComboItem<int>)mComboFilter.SelectedItem).ID);
            mDataHandler.ValidateFileFilter();
        }

        /// <summary>
        /// Translates an integer by switch: 0 gives BeginsWith, 1 Contains, 2 EndsWith, 3
        /// ContainsFilePath; any other value falls back to Contains.
        /// </summary>
        private FileFilterType GetFilterType(int filterTypeIndex)
        {
            FileFilterType filterType = FileFilterType.Contains;

            switch (filterTypeIndex)
            {
                case 0:
                    filterType = FileFilterType.BeginsWith;
                    break;
                case 1:
                    filterType = FileFilterType.Contains;
                    break;
                case 2:
                    filterType = FileFilterType.EndsWith;
                    break;
                case 3:
                    filterType = FileFilterType.ContainsFilePath;
                    break;
            }

            return filterType;
        }

        /// <summary>
        /// Maps a type to its combo position as added in SetCurrentProofType: BeginsWith 0,
        /// Contains 1, ContainsFilePath 2, EndsWith 3; any type not listed gives 1.
        /// </summary>
        private int GetFilterIndex(FileFilterType filterType)
        {
            int filterTypeIndex = 1;

            switch (filterType)
            {
                case FileFilterType.BeginsWith:
                    filterTypeIndex = 0;
                    break;

                case FileFilterType.Contains:
                    filterTypeIndex = 1;
                    break;

                case FileFilterType.ContainsFilePath:
                    filterTypeIndex = 2;
                    break;

                case FileFilterType.EndsWith:
                    filterTypeIndex = 3;
                    break;
            }

            return filterTypeIndex;
        }

        #endregion
        /// <summary>
        /// F1 opens context help: an ignore filter shows topic "84", an include filter shows the
        /// help resolved from this form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                if (!mDataHandler.InclusiveFilter)
                {
                    QuarorioRipHelp.Instance.ShowContextHelp(null, "84");
                }
                else
                {
                    QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                }

                // Returning true marks F1 as handled so it is not passed on to the base form.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
