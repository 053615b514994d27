/*
 * Event data that passes a pattern name to handlers. PatternName reads and writes one backing
 * field with no validation, so it may be null.
 */
using System;

namespace QUARORIO.CP.Wizard.PatternRecognition.Pages
{
    #region PatternNameChangeEventArgs

    public class PatternNameChangeEventArgs : EventArgs
    {
        #region Fields

        private string _patternName;

        #endregion

        #region Properties

        public string PatternName
        {
            get { return _patternName; }
            set { _patternName = value; }
        }

        #endregion
    }

    #endregion
}
