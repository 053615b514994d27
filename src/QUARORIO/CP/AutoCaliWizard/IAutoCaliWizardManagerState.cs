/*
 * Holds the iteration tables the wizard shows, one with pre-linearization rows and one with
 * calibration rows, plus the row the user picked, with a separate change event for each of the
 * three; DisplayResults takes a calibration and a pre-linearization profile.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IAutoCaliWizardManagerState
    {
        List<PreLinIterationRowData> PreLinIterationData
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

        bool IsAutoCaliPreCheckEnabled
        {
            get;
        }

        bool IsAutoCaliPreCheckBelowThreshold
        {
            get;
        }

        event EventHandler<EventArgs> CaliDataChanged;

        event EventHandler<EventArgs> PreLinDataChanged;

        event EventHandler<EventArgs> UserSelectedChanged;

        void DisplayResults(IProfile iCaliProfile, IProfile iPreLinProfile);
    }
}
