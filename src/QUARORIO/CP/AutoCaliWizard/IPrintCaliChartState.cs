/*
 * Adds the current chart page number and the total page count to a wizard state; the interface is
 * partial.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.AutoCaliWizard
{
    public partial interface IPrintCaliChartState : IAutoCaliWizardState
    {
        int CurrentCaliChartPageNum
        {
            get;
        }

        int MaxCaliChartPages
        {
            get;
        }
    }
}
