/*
 * Event data for ErrorVisualizer.SelectedErrorChanged, carrying the shown message text and its
 * rank; the third constructor copies both from another instance.
 */
using System;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Dialogs
{
    public class SelectedErrorChanged : EventArgs
    {
        public SelectedErrorChanged()
        { }

        public SelectedErrorChanged(string iDescription, MsgRank iRank)
        {
            mDescription = iDescription;
            mRank        = iRank;
        }

        public SelectedErrorChanged(SelectedErrorChanged iOriginal)
        {
            mDescription = iOriginal.Description;
            mRank        = iOriginal.Rank;
        }

        #region Public Fields

        /// <summary>
        /// Description of the error which has been selected.
        /// </summary>
        public string Description
        {
            set { mDescription = value; }
            get { return mDescription; }
        }

        /// <summary>
        /// Rank of the error which has been selected.
        /// </summary>
        public MsgRank Rank
        {
            set { mRank = value; }
            get { return mRank; }
        }
        #endregion

        private string mDescription     = string.Empty;
        /// <summary>
        /// ErrorVisualizer leaves Rank unset when the list is empty, so those events still report
        /// this Error default, with the no-message text as description.
        /// </summary>
        private MsgRank mRank           = MsgRank.Error;
    }
}
