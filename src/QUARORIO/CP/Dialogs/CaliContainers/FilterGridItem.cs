/*
 * Pairs a filter string with an index and a display label for a dialog grid row; the label starts
 * as the filter text and can be changed separately afterwards.
 */
namespace QUARORIO.CP.Dialogs.CaliContainers
{
    public class FilterGridItem
    {
        #region Properties

        private string _filter;
        private string _displayText;
        private int _index;

        public int FilterIndex
        {
            get { return _index; }
            set { _index = value; }
        }

        public string DisplayFilterText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }
        #endregion

        public FilterGridItem(int index, string filter)
        {
            _index = index;
            _filter = filter;
            // Calling ToString on a string gives the same text, so a null filter throws here.
            _displayText = filter.ToString();
        }
    }
}
