/*
 * Serializable holder for screening settings: frequency with its unit, angle, screen state and the
 * mode of the last search. Only the frequency setter changes its input.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Classes
{
    [Serializable]
    public class ScreenInfoRule
    {
        /// <summary>
        /// A new instance reports lpi as its unit until one is set.
        /// </summary>
        private ScreenSizeUnit _freqUnit = ScreenSizeUnit.lpi;
        private double _screenAngle;
        private double _screenFreq;
        private ScreenState _screenType;
        private SearchMode _searchMode;

        public double ScreenFreq
        {
            get { return _screenFreq; }
            // The value is rounded to two decimals on every set, so 150.456 is stored and returned
            // as 150.46.
            set { _screenFreq = Math.Round(value, 2); }
        }
        public double ScreenAngle
        {
            get { return _screenAngle; }
            set { _screenAngle = value; }
        }
        public ScreenSizeUnit FreqUnit
        {
            get { return _freqUnit; }
            set { _freqUnit = value; }
        }
        public ScreenState ScreenType
        {
            get { return _screenType; }
            set { _screenType = value; }
        }
        public SearchMode ModeOfLastSearch
        {
            get { return _searchMode; }
            set { _searchMode = value; }
        }
    }
}
