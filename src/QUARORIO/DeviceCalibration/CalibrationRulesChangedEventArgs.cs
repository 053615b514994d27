/*
 * Carries one rules-check result to ParamsChangedEvent handlers: whether the customer limits stay
 * within the reference limits, and the conflict labels that HasQUARORIOQuality built.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.DeviceCalibration
{
    [ComVisible(false)]
    public class CalibrationRulesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// A shared instance with false and null values; its setters change it for every caller of
        /// Empty.
        /// </summary>
        private static CalibrationRulesChangedEventArgs empty = new CalibrationRulesChangedEventArgs();
        private bool _satisfyQUARORIORule;
        private string _conflicts;

        public CalibrationRulesChangedEventArgs() { }

        public static CalibrationRulesChangedEventArgs Empty { get { return empty; } }

        public bool SatisfyQUARORIORule
        {
            get 
            {
                return _satisfyQUARORIORule;
            }
            set 
            {
                _satisfyQUARORIORule = value;
            }
        }

        public string Conflicts
        {
            get
            {
                return _conflicts;
            }
            set
            {
                _conflicts = value;
            }
        }
    }
}
