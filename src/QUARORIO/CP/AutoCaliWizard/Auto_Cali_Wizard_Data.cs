/*
 * Holds two data carriers for automatic calibration results. CaliResultsArgs is an EventArgs that
 * pairs a calibration profile with an optional pre-calibration profile. CaliIterationRowData
 * stores one iteration's number, status image and color and black delta E figures, each paired
 * with a validity flag, for a row of the results dialog. Neither class checks or computes
 * anything: every member wraps a field, so callers keep values and flags consistent.
 */
using System;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Class that holds results of a specific calibration iteration.
    /// </summary>
    public class CaliResultsArgs : EventArgs
    {
        /// <summary>
        /// Profile from the calibration iteration; null when built with the parameterless
        /// constructor.
        /// </summary>
        private IProfile mCaliProfile;
        /// <summary>
        /// Stays null unless set through the two-profile constructor, the copy constructor or the
        /// setter.
        /// </summary>
        private IProfile mPreCaliProfile;

        public IProfile CaliProfile
        {
            get { return this.mCaliProfile; }
            set { this.mCaliProfile = value; }
        }

        public IProfile PreCaliProfile
        {
            get { return this.mPreCaliProfile; }
            set { this.mPreCaliProfile = value; }
        }

        /// <summary>
        /// Both profiles start null and are filled later through the setters.
        /// </summary>
        public CaliResultsArgs()
        {
            this.mCaliProfile = null;
            this.mPreCaliProfile = null;
        }

        /// <summary>
        /// Single-profile form leaves PreCaliProfile null.
        /// </summary>
        public CaliResultsArgs(IProfile iCaliProfile)
        {
            this.mCaliProfile = iCaliProfile;
            this.mPreCaliProfile = null;
        }

        public CaliResultsArgs(IProfile iCaliProfile, IProfile iPreCaliProfile)
        {
            this.mCaliProfile = iCaliProfile;
            this.mPreCaliProfile = iPreCaliProfile;
        }

        /// <summary>
        /// Copies the two references, so the new instance shares the same profile objects as
        /// iOriginal; a null iOriginal throws NullReferenceException.
        /// </summary>
        public CaliResultsArgs(CaliResultsArgs iOriginal)
        {
            this.mCaliProfile = iOriginal.CaliProfile;
            this.mPreCaliProfile = iOriginal.PreCaliProfile;
        }
    }

    /// <summary>
    /// This class gathers all the results data bound to a row in the intermediary results dialog.
    /// </summary>
    public class CaliIterationRowData
    {
        /// <summary>
        /// Spells the name of the Cycle property below, which a binding can look up by name.
        /// </summary>
        public const string ITERATION_PROPERTY_NAME = "Cycle";
        public const string STATUS_IMAGE_PROPERTY_NAME = "StatusImage";
        public const string AVERAGE_COLOR_DELTA_E_PROPERTY_NAME = "AverageColorDeltaE";
        public const string MAX_COLOR_DELTA_E_PROPERTY_NAME = "MaxColorDeltaE";
        public const string AVERAGE_BLACK_DELTA_E_PROPERTY_NAME = "AverageBlackDeltaE";
        public const string MAX_BLACK_DELTA_E_PROPERTY_NAME = "MaxBlackDeltaE";
        public const string AVERAGE_RED_DELTA_E_PROPERTY_NAME = "AverageRedDeltaE";
        public const string MAX_RED_DELTA_E_PROPERTY_NAME = "MaxRedDeltaE";
        public const string AVERAGE_GREEN_DELTA_E_PROPERTY_NAME = "AverageGreenDeltaE";
        public const string MAX_GREEN_DELTA_E_PROPERTY_NAME = "MaxGreenDeltaE";
        public const string AVERAGE_BLUE_DELTA_E_PROPERTY_NAME = "AverageBlueDeltaE";
        public const string MAX_BLUE_DELTA_E_PROPERTY_NAME = "MaxBlueDeltaE";
        public const string AVERAGE_ORANGE_DELTA_E_PROPERTY_NAME = "AverageOrangeDeltaE";
        public const string MAX_ORANGE_DELTA_E_PROPERTY_NAME = "MaxOrangeDeltaE";
        public const string AVERAGE_PRELIN_DELTA_E_PROPERTY_NAME = "AveragePreLinDeltaE";
        public const string MAX_PRELIN_DELTA_E_PROPERTY_NAME = "MaxPreLinDeltaE";
        
        /// <summary>
        /// Protected so derived row types can set the iteration and image directly.
        /// </summary>
        protected int mIteration;
        protected Image mStatusImage;
        /// <summary>
        /// Each of these four figures defaults to 0.0 and has a matching Valid flag below; the
        /// class never links them, so setting a value leaves its flag unchanged.
        /// </summary>
        double mAverageColorDeltaE;
        double mMaxColorDeltaE;
        double mAverageBlackDeltaE;
        double mMaxBlackDeltaE;


        /// <summary>
        /// All flags start false until a caller sets them.
        /// </summary>
        private bool mAverageColorDeltaEValid;
        private bool mMaxColorDeltaEValid;
        private bool mAverageBlackDeltaEValid;
        private bool mMaxBlackDeltaEValid;

        public int Iteration
        {
            get { return this.mIteration; }
            set { this.mIteration = value; }
        }

        /// <summary>
        /// Read-only text form of Iteration, so Iteration 3 shows as "3"; having no setter, it
        /// cannot be written back through a binding.
        /// </summary>
        public string Cycle
        {
            get { return this.mIteration.ToString(); }
        }

        public Image StatusImage
        {
            get { return this.mStatusImage; }
            set { this.mStatusImage = value; }
        }

        public double AverageColorDeltaE
        {
            get { return this.mAverageColorDeltaE; }
            set { this.mAverageColorDeltaE = value; }
        }

        public double MaxColorDeltaE
        {
            get { return this.mMaxColorDeltaE; }
            set { this.mMaxColorDeltaE = value; }
        }

        public double AverageBlackDeltaE
        {
            get { return this.mAverageBlackDeltaE; }
            set { this.mAverageBlackDeltaE = value; }
        }

        public double MaxBlackDeltaE
        {
            get { return this.mMaxBlackDeltaE; }
            set { this.mMaxBlackDeltaE = value; }
        }
        /// <summary>
        /// Setting a flag does not change the matching delta E value.
        /// </summary>
        public bool AverageColorDeltaEValid
        {
            get { return this.mAverageColorDeltaEValid; }
            set { this.mAverageColorDeltaEValid = value; }
        }

        public bool MaxColorDeltaEValid
        {
            get { return this.mMaxColorDeltaEValid; }
            set { this.mMaxColorDeltaEValid = value; }
        }

        public bool AverageBlackDeltaEValid
        {
            get { return this.mAverageBlackDeltaEValid; }
            set { this.mAverageBlackDeltaEValid = value; }
        }

        public bool MaxBlackDeltaEValid
        {
            get { return this.mMaxBlackDeltaEValid; }
            set { this.mMaxBlackDeltaEValid = value; }
        }
    }
}
