/*
 * Event data with one settable flag that tells handlers whether a file list is empty.
 */
using System;

namespace QUARORIO.CP.Wizard.PatternRecognition.Classes
{
    public class EmptyFileListEventArgs : EventArgs
    {
        private bool _isEmptyList;

        public bool IsEmptyList
        {
            get { return _isEmptyList; }
            set { _isEmptyList = value; }
        }
    }
}
