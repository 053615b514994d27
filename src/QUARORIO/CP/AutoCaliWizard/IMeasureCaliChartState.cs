/*
 * Adds to a wizard state what the measuring page needs: calibration iteration rows, the current
 * chart page and page total, and a selection-change event.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IMeasureCaliChartState : IAutoCaliWizardState
    {
        List<CaliIterationRowData> CaliIterationData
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

        event EventHandler<EventArgs> UserSelectedChanged;
    }
}
