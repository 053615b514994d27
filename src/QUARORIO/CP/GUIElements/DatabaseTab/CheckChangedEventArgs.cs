using System;

namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    /// <summary>
    /// A check box of the database toolbar changed: which one (its index) and its new state.
    /// </summary>
    public class CheckChangedEventArgs : EventArgs
    {
        public CheckChangedEventArgs(int index, bool isChecked)
        {
            Index = index;
            Checked = isChecked;
        }

        public int Index { get; private set; }

        public bool Checked { get; private set; }
    }
}
