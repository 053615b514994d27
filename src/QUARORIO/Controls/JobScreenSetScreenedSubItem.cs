/*
 * Shows one screen state in a list view row, either as a bold label next to a drop-down picture
 * or, in edit mode, as a drop-down list. ScreenedValues fills the list with combo items, and
 * ScreenedValue selects the item with a matching ID. Setting a state other than sptNo then drops
 * the sptNo choice. A change of selection updates the label and raises ScreenedValueChanged, and
 * ReadOnly decides whether EditView may turn on.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public partial class JobScreenSetScreenedSubItem : QuarorioListViewSubItem
    {
        #region Fields

        /// <summary>
        /// True while the combo box replaces the label; the EditView setter keeps it false whenever
        /// mReadOnly is true.
        /// </summary>
        private bool mEditView;
        /// <summary>
        /// Starts true, so a new sub-item shows only the label, without the picture, until ReadOnly
        /// is cleared.
        /// </summary>
        private bool mReadOnly = true;

        #endregion
        #region Properties
        public CPTypes.Types.ScreenState[] ScreenedValues
        {
            get
            {
                // Stays null when the combo box is empty, so callers get null rather than an empty
                // array; otherwise the IDs come back in list order.
                CPTypes.Types.ScreenState[] states=null;
                if (mScreenedComboBox.Items != null && mScreenedComboBox.Items.Count > 0)
                {
                    ArrayList aList = new ArrayList();
                    foreach (QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState> _comboItem in mScreenedComboBox.Items)
                    {
                        aList.Add(_comboItem.ID);                      
                    }

                    states = (CPTypes.Types.ScreenState[])aList.ToArray(typeof(CPTypes.Types.ScreenState));
                }
                return states;
            }
            set
            {
                // The selection is read before Clear so it can be restored when the old state is
                // in the new list; otherwise nothing stays selected. A null value clears the list
                // and restores nothing.
                CPTypes.Types.ScreenState _tmpState = ScreenedValue;
                mScreenedComboBox.Items.Clear();
                if (value != null)
                {
                    foreach (CPTypes.Types.ScreenState state in value)
                    {
                        // The item keeps the enum value as its ID for matching, while its display
                        // text comes from GetLabelForEnum with the member name.
                        QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState> item = new QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState>(state, QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(QUARORIO.CPTypes.Types.ScreenState), Enum.GetName(typeof(QUARORIO.CPTypes.Types.ScreenState), state)));
                        mScreenedComboBox.Items.Add(item);
                    }
                    ScreenedValue = _tmpState;
                }
            }
        }

        public CPTypes.Types.ScreenState ScreenedValue
        {
            get
            {
                // With no selection the getter reports sptNo, so callers see no selection and a
                // selected sptNo the same way.
                CPTypes.Types.ScreenState _value = CPTypes.Types.ScreenState.sptNo;
                if (mScreenedComboBox.SelectedItem != null)
                {
                    _value = ((QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState>)mScreenedComboBox.SelectedItem).ID;
                   
                }
                return _value;
            }
            set
            {
                // Selects the first item whose ID matches; if none does, the current selection is
                // left as it was.
                foreach (QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState> _comboItem in mScreenedComboBox.Items)
                {
                    if (_comboItem.ID==value)
                    {
                        this.mScreenedComboBox.SelectedItem = _comboItem;
                        break;
                    }
                }
                // Runs after every set, even without a match, and removes sptNo only when the
                // resulting selection is another state.
                this.RemoveUnknownOption();
            }
        }

        public bool ReadOnly
        {
            set
            {
                // Only a real change re-runs the EditView setter to refresh visibility. For
                // example, setting true forces mEditView to false and hides the picture.
                if (value != mReadOnly)
                {
                    mReadOnly = value;
                    EditView = mEditView;
                }
            }
            get { return mReadOnly; }
        }

        public bool EditView
        {
            get { return mEditView; }
            set
            {
                try
                {
                    if (!mReadOnly)
                    {
                        mEditView = value;
                    }
                    else
                    {
                        mEditView = false;
                    }


                    if (mEditView)
                    {
                        this.mScreenedLabel.Visible = false;
                        this.mComboPictureBox.Visible = false;
                        this.mScreenedComboBox.Visible = true;
                    }
                    else
                    {
                        this.mScreenedLabel.Visible = true;
                        this.mComboPictureBox.Visible = !mReadOnly;
                        this.mScreenedComboBox.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "EditView-Set", ex.Message));
                    throw;
                }
            }
        }
        #endregion

        #region Events
        public event System.EventHandler ScreenedValueChanged;
        #endregion
    

        #region Constructors

        public JobScreenSetScreenedSubItem()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Removes the option to select the unknown screened from the combobox
        /// if a known screened is set
        /// </summary>
        private void RemoveUnknownOption()
        {
            if (ScreenedValue != CPTypes.Types.ScreenState.sptNo)
            {
                    // Stops right after the first sptNo item is removed instead of going on
                    // enumerating the collection it just changed.
                    foreach (QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState> _comboItem in mScreenedComboBox.Items)
                    {
                        if (_comboItem.ID == QUARORIO.CPTypes.Types.ScreenState.sptNo)
                        {
                            mScreenedComboBox.Items.Remove(_comboItem);
                            break;
                        }
                    }
            }
        }

        #endregion
        private void MouseClicked(object sender, MouseEventArgs e)
        {
            this.SendSubItemMouseClickedEvent(e);
        }

        #region ComboBox Events

        private void AngleComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
           
            // If the selection is cleared the label keeps its old text, but ScreenedValueChanged
            // is still raised with this sub-item as sender.
            if (mScreenedComboBox.SelectedItem != null)
            {
                mScreenedLabel.Text = (((QUARORIO.CP.Definitions.ComboItem<QUARORIO.CPTypes.Types.ScreenState>)mScreenedComboBox.SelectedItem).Name);
            }

            if(this.ScreenedValueChanged!=null)
                this.ScreenedValueChanged(this,e);
        }
        #endregion

        private void mComboPictureBox_EnabledChanged(object sender, EventArgs e)
        {
            // Tests the sub-item's own Enabled, not the picture box's, to choose between the
            // normal and disabled combo images.
            if (Enabled)
                mComboPictureBox.BackgroundImage = QUARORIO.Controls.Properties.Resources.QUARORIOCombo;
            else
                mComboPictureBox.BackgroundImage = QUARORIO.Controls.Properties.Resources.QUARORIOComboDisabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.mScreenedComboBox.DataSource = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
