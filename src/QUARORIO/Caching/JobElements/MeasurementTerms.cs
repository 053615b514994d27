/*
 * Holds the limits used by a set of measurement rules: a maximum age in days, plus maximum and
 * average delta E and delta L values, each paired with a flag that switches its rule on. The
 * constructor fills the limits with defaults while every flag stays false, so no rule is on until
 * a caller enables it. Each setter returns early when the new value equals the stored one; nothing
 * else happens in the setters, so that guard only skips a redundant write.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
namespace QUARORIO.Caching.JobElements
{
    [Serializable()]
    [ComVisible(false)]
    public class MeasurementTerms : SyncItemBase, IMeasurementTerms
    {
        #region Constructor
        /// <summary>
        /// Defaults: 7 days, maximum delta E and delta L of 5.0, and average delta E and delta L of
        /// 1.0. A new instance therefore reads MaxDeltaE as 5.0 and AverageDeltaL as 1.0 until they
        /// are set.
        /// </summary>
        public MeasurementTerms()
        {
            this._maxAgeDays = 7;
            this._maxDeltaE = 5.0d;
            this._averageDeltaE = 1.0d;
            this._maxDeltaL = 5.0d;
            this._averageDeltaL = 1.0d;
        }
        #endregion

        #region Use Max Age Rule
        /// <summary>
        /// Defaults to false, as do the other four rule flags, since the constructor does not set
        /// them.
        /// </summary>
        private bool _useMaxAgeRule;
        public bool UseMaxAgeRule
        {
            get { return this._useMaxAgeRule; }
            set
            {
                if (this._useMaxAgeRule == value)
                    return;

                this._useMaxAgeRule = value;
            }
        }
        #endregion

        #region Max Age (days)
        /// <summary>
        /// No range check is made, so zero or negative day counts are stored as given.
        /// </summary>
        private int _maxAgeDays;
        public int MaxAgeDays
        {
            get { return _maxAgeDays; }
            set
            {
                if (this._maxAgeDays == value)
                    return;

                this._maxAgeDays = value;
            }
        }
        #endregion

        #region Use Max Delta E Rule
        private bool useMaxDeltaERule;
        public bool UseMaxDeltaERule
        {
            get { return this.useMaxDeltaERule; }
            set
            {
                if (this.useMaxDeltaERule == value)
                    return;

                this.useMaxDeltaERule = value;
            }
        }
        #endregion

        #region Max Delta E 
        private double _maxDeltaE;
        public double MaxDeltaE
        {
            get { return _maxDeltaE; }
            set
            {
                // Doubles are compared exactly, so a value differing only in the last bit is still
                // written. NaN never equals itself, so it is always stored.
                if (this._maxDeltaE == value)
                    return;

                this._maxDeltaE = value;
            }
        }
        #endregion

        #region Use Avarage Delta E Rule
        private bool _useAverageDeltaERule;
        public bool UseAverageDeltaERule
        {
            get { return this._useAverageDeltaERule; }
            set
            {
                if (this._useAverageDeltaERule == value)
                    return;

                this._useAverageDeltaERule = value;
            }
        }
        #endregion

        #region Average Delta E
        private double _averageDeltaE;
        public double AverageDeltaE
        {
            get { return _averageDeltaE; }
            set
            {
                if (this._averageDeltaE == value)
                    return;

                this._averageDeltaE = value;
            }
        }
        #endregion

        #region Use Max Delta L Rule
        private bool _useMaxDeltaLRule;
        public bool UseMaxDeltaLRule
        {
            get { return this._useMaxDeltaLRule; }
            set
            {
                if (this._useMaxDeltaLRule == value)
                    return;

                this._useMaxDeltaLRule = value;
            }
        }
        #endregion

        #region Max Delta L
        private double _maxDeltaL;
        public double MaxDeltaL
        {
            get { return _maxDeltaL; }
            set
            {
                if (this._maxDeltaL == value)
                    return;

                this._maxDeltaL = value;
            }
        }
        #endregion

        #region Use Average Delta L Rule
        private bool _useAverageDeltaLRule;
        public bool UseAverageDeltaLRule
        {
            get { return this._useAverageDeltaLRule; }
            set
            {
                if (this._useAverageDeltaLRule == value)
                    return;

                this._useAverageDeltaLRule = value;
            }
        }
        #endregion

        #region Average Delta L
        private double _averageDeltaL;
        public double AverageDeltaL
        {
            get { return _averageDeltaL; }
            set
            {
                if (this._averageDeltaL == value)
                    return;

                this._averageDeltaL = value;
            }
        }
        #endregion
    }
}
