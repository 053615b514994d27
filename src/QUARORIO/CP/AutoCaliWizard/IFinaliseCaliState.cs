/*
 * Exposes what the final wizard page shows: the pre-linearization iteration number, table source
 * and column groups, the calibration chart page position, calibration iteration rows, the
 * user-selected row and the process status. Events announce calibration updates, changed data and
 * a changed selection, and DisplayCurrentCaliResults shows the current results.
 */
using System;
using System.Collections.Generic;
using ValleTro.Controls.Table.Elements;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IFinaliseCaliState : IFinaliseCaliStateBase
    {
        int PreLinearisationIteration
        {
            get;
        }

        ITableSource PreLinearisationTableSource
        {
            get;
        }

        GroupCollection PreLinearisationTableColumns
        {
            get;
        }

        int CurrentCaliChartPageNum
        {
            get;
        }

        int MaxCaliChartPages
        {
            get;
        }

        List<CaliIterationRowData> CaliIterationData
        {
            get;
        }

        int UserSelectedRow
        {
            get;
            set;
        }

        CaliProcessStatus Status
        {
            get;
        }

        event EventHandler<EventArgs> CalibrationUpdate;

        event EventHandler<EventArgs> CaliDataChanged;

        event EventHandler<EventArgs> UserSelectedChanged;

        void DisplayCurrentCaliResults();
    }
}
