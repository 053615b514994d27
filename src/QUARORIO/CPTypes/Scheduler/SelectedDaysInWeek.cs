/*
 * Keeps seven on/off flags, Monday first, and converts them to and from a semicolon-separated
 * text. ToString writes the seven flags and the string constructor parses that text back. Because
 * of this round trip, AreEqual can compare two instances by their text.
 */
using System;

namespace QUARORIO.CPTypes.Scheduler
{

    /// <summary>
    /// Class to store if a day in week is enabled when configured by the user
    /// </summary>
    public class SelectedDaysInWeek
    {
        /// <summary>
        /// Every day starts unselected, and the parameterless constructor leaves them all that way.
        /// </summary>
        private bool _monday = false;

        private bool _tuesday = false;

        private bool _wednesday = false;

        private bool _thursday = false;

        private bool _friday = false;

        private bool _saturday = false;

        private bool _sunday = false;

        public SelectedDaysInWeek()
        { }

        /// <summary>
        /// Parses text in the same form ToString writes. For example,
        /// "True;False;False;False;False;False;True" selects Monday and Sunday. bool.Parse ignores
        /// case but throws FormatException on any other word, and a null value throws on Split.
        /// </summary>
        public SelectedDaysInWeek(string value)
        {
            string[] days = value.Split(';');
            // Text with any other number of parts, such as six or eight, is ignored without error
            // and leaves every day unselected.
            if (days.Length == 7)
            {
                this._monday = bool.Parse(days[0]);
                this._tuesday = bool.Parse(days[1]);
                this._wednesday = bool.Parse(days[2]);
                this._thursday = bool.Parse(days[3]);
                this._friday = bool.Parse(days[4]);
                this._saturday = bool.Parse(days[5]);
                this._sunday = bool.Parse(days[6]);
            }
        }

        public bool Monday
        {
            get
            {
                return _monday;
            }
            set
            {
                _monday = value;
            }
        }

        public bool Tuesday
        {
            get
            {
                return _tuesday;
            }
            set
            {
                _tuesday = value;
            }
        }

        public bool Wednesday
        {
            get
            {
                return _wednesday;
            }
            set
            {
                _wednesday = value;
            }
        }

        public bool Thursday
        {
            get
            {
                return _thursday;
            }
            set
            {
                _thursday = value;
            }
        }

        public bool Friday
        {
            get
            {
                return _friday;
            }
            set
            {
                _friday = value;
            }
        }

        public bool Saturday
        {
            get
            {
                return _saturday;
            }
            set
            {
                _saturday = value;
            }
        }

        public bool Sunday
        {
            get
            {
                return _sunday;
            }
            set
            {
                _sunday = value;
            }
        }

        /// <summary>
        /// Check if any day is selected
        /// </summary>
        public bool IsAnyDaySelected
        {
            get
            {
                // This is false only when all seven flags are false, for example on a new
                // instance.
                return _monday || _tuesday || _wednesday || _thursday || _friday || _saturday || _sunday;
            }
        }

        /// <summary>
        /// Return a string from the settings saved for each day
        /// </summary>
        /// <returns>The string from the saved settings</returns>
        public override string ToString()
        {
            // bool.ToString gives "True" or "False", so a fresh instance produces
            // "False;False;False;False;False;False;False". The string constructor reads that back.
            return string.Format("{0};{1};{2};{3};{4};{5};{6}", this._monday.ToString(), this._tuesday.ToString(), this._wednesday.ToString(), this._thursday.ToString(), this._friday.ToString(), this._saturday.ToString(), this._sunday.ToString());
        }

        /// <summary>
        /// Change the day in week selected to the enabled opposite
        /// </summary>
        /// <param name="changeDay">The day to change</param>
        public void ChangeDayInWeek(Days changeDay)
        {
            SelectedDaysInWeek selectedDaysInWeek = new SelectedDaysInWeek();
            // Flips only the named day, so calling this twice with the same day restores the
            // earlier state. A Days value not listed here changes nothing.
            switch (changeDay)
            {
                case Days.Monday:
                    this._monday = !this._monday;
                    break;
                case Days.Tuesday:
                    this._tuesday = !this._tuesday;
                    break;
                case Days.Wednesday:
                    this._wednesday = !this._wednesday;
                    break;
                case Days.Thursday:
                    this._thursday = !this._thursday;
                    break;
                case Days.Friday:
                    this._friday = !this._friday;
                    break;
                case Days.Saturday:
                    this._saturday = !this._saturday;
                    break;
                case Days.Sunday:
                    this._sunday = !this._sunday;
                    break;
            }
        }

        /// <summary>
        /// Equal flags produce identical text, so this is an exact comparison. It throws if either
        /// argument is null.
        /// </summary>
        public static bool AreEqual(SelectedDaysInWeek daysInWeek1, SelectedDaysInWeek daysInWeek2)
        {
            return daysInWeek1.ToString().Equals(daysInWeek2.ToString());
        }
    }
}
