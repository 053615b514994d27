/*
 * Carries the row and column of a changed selection to event handlers; both are fixed at
 * construction and exposed read-only.
 */
namespace QUARORIO.CP.Dialogs.StandardDialog.Args
{
    public class ChangeSelectionEventArgs : System.EventArgs
    {
        private readonly int _row;

        private readonly int _column;

        public ChangeSelectionEventArgs(int row, int col)
        {
            _row = row;
            _column = col;
        }

        public int Row
        {
            get { return _row; }
        }

        public int Column
        {
            get { return _column; }
        }
    }
}
