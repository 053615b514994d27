/*
 * Carries a changed-calibration flag plus printer and session GUIDs to handlers when a calibration
 * wizard finishes. The constructor sets all three values, and the read-only properties expose them
 * unchanged, so handlers cannot alter what the raiser reported. The printer GUID is exposed as
 * printerID, in lower case.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// SOll zumindest eine gewisse äußere Transparenz über den Prozessstatus suggerieren :).
    /// </summary>
    public class CaliWizardFinishedEventArgs : EventArgs
    {
        private bool _changed;
        private Guid _printerID;
        private Guid _sessionID;

        public CaliWizardFinishedEventArgs(bool changed, Guid printerID, Guid sessionID)
        {
            _changed = changed;
            _printerID = printerID;
            _sessionID = sessionID;
        }

        public bool ChangedCalibration
        {
            get { return _changed; }
        }

        public Guid printerID
        {
            get
            {
                return _printerID;
            }
        }

        public Guid SessionID
        {
            get
            {
                return _sessionID;
            }
        }
    }
}
