using System;

namespace QUARORIO.CP.Output
{
    /// <summary>
    /// Which calibration action the user asked for, and the row of the calibration list it was
    /// asked from (the column of the clicked button is not kept).
    /// </summary>
    public class CalibrationEventArgs : EventArgs
    {
        public CalibrationEventArgs(CalibrationEventType caliEventType, int rowIndex, int columnIndex)
        {
            CaliEventType = caliEventType;
            RowIndex = rowIndex;
        }

        public CalibrationEventType CaliEventType { get; private set; }

        public int RowIndex { get; private set; }
    }
}
