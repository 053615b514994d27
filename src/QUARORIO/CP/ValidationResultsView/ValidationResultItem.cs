namespace QUARORIO.CP.ValidationResultsView
{
    #region ValidationResultItem
    /// <summary>
    /// Represents the Text and Group values stored in the listbox items corresponding the special items that need special rendering.
    /// </summary>
    public class ValidationResultItem
    {
        #region Fields
        /// <summary>
        /// Text starts as an empty string rather than null, so rendering can read it before it is
        /// assigned.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// Group holds the ItemGroups value zero until assigned.
        /// </summary>
        private ItemGroups _group;
        #endregion

        #region Properties
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public ItemGroups Group
        {
            get { return _group; }
            set { _group = value; }
        }

        #endregion
    }

    #endregion
}
