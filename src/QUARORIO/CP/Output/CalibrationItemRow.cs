/*
 * Models one row of a calibration grid: the calibration name, the last calibration date as text, a
 * calibrated flag, ids for the calibration, its file and the printer, a custom flag and the button
 * state. StatusImage is worked out from Calibrated on every read. Button state is kept in two
 * forms, a CaliButtonCellValueType object in ButtonsValue and ten separate bools in the region
 * below. Nothing in this class keeps the two forms in step, so code that sets one must also set
 * the other if both are read.
 */
namespace QUARORIO.CP.Output
{
    public class CalibrationItemRow
    {
        private bool _calibrated;
        private string _name;
        private string _date;
        private System.Drawing.Image _img = QUARORIO.CPTools.Controls.Properties.Resources.PrinterNeedsCalibration;

        /// <summary>
        /// Stays null until assigned, because no instance is created here. Readers of ButtonsValue
        /// must allow for null.
        /// </summary>
        private CaliButtonCellValueType _buttonsValue;

        private bool _isCustomCali;

        /// <summary>
        /// These ids are set only through their properties. Nothing in this class generates or
        /// checks them.
        /// </summary>
        private System.Guid _caliId;

        private System.Guid _caliFileId;
        
        /// <summary>
        /// Backed by _printerID, which is declared after the button region.
        /// </summary>
        public System.Guid PrinterID
        {
            get { return _printerID; }
            set { _printerID = value; }
        }

        /// <summary>
        /// Caprent cell object has the value to drow the required buttons   
        /// - Shows  start Cali Btn, Cali Enable call auto wizard btn etc
        /// - SetUp the flags here to show and enable
        /// </summary>
        public CaliButtonCellValueType ButtonsValue
        {
            get { return _buttonsValue;}
            set { _buttonsValue = value; }
        }


        /// <summary>
        /// calibration id set at the time of creation
        /// </summary>
        public System.Guid CaliId
        {
            get
            {
                return _caliId;
            }
            set
            {
                _caliId = value;
            }
        }

        public System.Guid CaliFileId
        {
            set
            {
                _caliFileId = value;
            }

            get
            {
                return _caliFileId;
            }
        }

        #region Buttons value

            /// <summary>
            /// Each button has a show and an enable pair, with names parallel to the
            /// CaliButtonCellValueType properties (CaliBtnShow beside ShowStartCaliBtn, and so on).
            /// No code links the two sets.
            /// </summary>
            public bool CaliBtnShow
            {
                get { return caliBtnShow; }
                set { caliBtnShow = value; }
            }

            private bool caliBtnShow;


            public bool CaliBtnEnable
            {
                get { return caliBtnEnable; }
                set { caliBtnEnable = value; }
            }

            private bool caliBtnEnable;


            public bool AutoCaliBtnShow
            {
                get { return autoCaliBtnShow; }
                set { autoCaliBtnShow = value; }
            }

            private bool autoCaliBtnShow;


            public bool AutoCaliBtnEnabled
            {
                get { return autoCaliBtnEnabled; }
                set { autoCaliBtnEnabled = value; }
            }

            private bool  autoCaliBtnEnabled;


            public bool CheckCaliBtnShow
            {
                get { return checkCaliBtnShow; }
                set { checkCaliBtnShow = value; }
            }

            private bool checkCaliBtnShow;

            public bool CheckCaliBtnEnabled
            {
                get { return checkCaliBtnEnabled; }
                set { checkCaliBtnEnabled = value; }
            }

            private bool checkCaliBtnEnabled;

            public bool WhiteLinBtnShow
            {
                get { return whiteLinBtnShow; }
                set { whiteLinBtnShow = value; }
            }

            private bool whiteLinBtnShow;


            public bool WhiteLinBtnEnabled
            {
                get { return whiteLinBtnEnabled; }
                set { whiteLinBtnEnabled = value; }
            }

            private bool whiteLinBtnEnabled;


            public bool ImportCaliBtnShow
            {
                get { return importCaliBtnShow; }
                set { importCaliBtnShow = value; }
            }

            private bool importCaliBtnShow;

            public bool ImportCaliBtnEnabled
            {
                get { return importCaliBtnEnabled; }
                set { importCaliBtnEnabled = value; }
            }

            private bool importCaliBtnEnabled;

        #endregion

        private System.Guid _printerID;

        /// <summary>
        /// A plain flag. Nothing in this class changes its behaviour based on it.
        /// </summary>
        public bool IsCustomCali
        {
            get { return _isCustomCali; }
            set { _isCustomCali = value; }
        }

        /// <summary>
        /// Worked out on every read. Only _calibrated decides the result, and the calibrated branch
        /// builds a new blank 17x17 bitmap on each call.
        /// </summary>
        public System.Drawing.Image StatusImage
        {
            get
            {
                // For example, Calibrated = false returns the needs-calibration resource image,
                // and true returns the empty 17x17 bitmap, so the image slot shows nothing.
                if (this._calibrated)
                    return new System.Drawing.Bitmap(17, 17);
                else
                    return QUARORIO.CPTools.Controls.Properties.Resources.PrinterNeedsCalibration;
            }
        }

        /// <summary>
        /// This is the only input to StatusImage.
        /// </summary>
        public bool Calibrated
        {
            get { return _calibrated; }
            set { _calibrated = value; }
        }

        public string CalibrationName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Stored as text with no parsing or formatting, so it shows exactly the string assigned.
        /// </summary>
        public string LastCalibrationDate
        {
            get { return _date; }
            set { _date = value; }
        }
    }
}
