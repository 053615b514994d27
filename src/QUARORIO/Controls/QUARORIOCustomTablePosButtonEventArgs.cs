/*
 * Carries which position button was pressed and the row it applies to, for a handler to read; both
 * values are set once in the constructor and exposed read-only.
 */
using System;

namespace QUARORIO.Controls
{
    // ReSharper disable once InconsistentNaming
    public class QUARORIOCustomTablePosButtonEventArgs : EventArgs
    {
        private PosButton _posButtonVal;
        private int _rowIndex;

        public QUARORIOCustomTablePosButtonEventArgs(PosButton posButtonVal, int rowIndex)
        {
            _posButtonVal = posButtonVal;
            _rowIndex = rowIndex;
        }

        public PosButton PositionButton
        {
            get { return _posButtonVal; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        /// <summary>
        /// The four button values a handler can receive through PositionButton.
        /// </summary>
        public enum PosButton
        {
            posButtonTop,
            posButtonUp,
            posButtonDown,
            posButtonBottom

        };
    }
}
