/*
 * Carries a column name and a visibility flag through an EventArgs subclass; both properties are
 * plain settable fields with no checks, so either may be null or default.
 */
using System;
using System.Windows.Forms;

using QUARORIO.CPInterop;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Dialogs
{
    internal class ColumnVisibleChangedArgs : EventArgs
    {
        private string _columnName;
        private bool _visible;

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
    }
}
