/*
 * Holds the display state of a cell that carries five calibration buttons (StartCali,
 * StartAutoCaliWizard, CheckCali, StartWhiteLin and CaliImport), with one visibility flag and one
 * enabled flag for each. The constructor sets all ten flags at once, and the properties let
 * callers change any of them afterwards. The class also relays calibration events.
 * OnCaliButonAction can be attached as a handler, and it passes its sender and arguments unchanged
 * to whoever subscribed to CalibrationAction, so a listener only has to subscribe to this object.
 */
namespace QUARORIO.CP.Output
{
    public class CaliButtonCellValueType
    {
        /// <summary>
        /// Visibility flags, one per button. They are independent of the enabled flags below, so a
        /// button can be shown but disabled.
        /// </summary>
        private bool _showStartCaliBtn;
        private bool _showStartAutoCaliWizardBtn;
        private bool _showCheckCaliBtn;
        private bool _showStartWhiteLinBtn;
        private bool _showCaliImportBtn;

        /// <summary>
        /// Enabled flags. Nothing here ties them to the visibility flags, so a hidden button may
        /// still be marked enabled.
        /// </summary>
        private bool _isEnabledStartCaliBtn;
        private bool _isEnabledStartAutoCaliWizardBtn;
        private bool _isEnabledCheckCaliBtn;
        private bool _isEnabledStartWhiteLinBtn;
        private bool _isEnabledCaliImportBtn;


        #region Properties

        /// <summary>
        /// Setting a property raises no event. Code that draws the cell sees a new value only the
        /// next time it reads the property.
        /// </summary>
        public bool ShowStartCaliBtn
        {
            get { return _showStartCaliBtn; }
            set { _showStartCaliBtn = value; }
        }

        public bool ShowStartAutoCaliWizardBtn
        {
            get { return _showStartAutoCaliWizardBtn; }
            set { _showStartAutoCaliWizardBtn = value; }
        }

        public bool ShowCheckCaliBtn
        {
            get { return _showCheckCaliBtn; }
            set { _showCheckCaliBtn = value; }
        }

        public bool ShowStartWhiteLinBtn
        {
            get { return _showStartWhiteLinBtn; }
            set { _showStartWhiteLinBtn = value; }
        }

        public bool ShowCaliImportBtn
        {
            get { return _showCaliImportBtn; }
            set { _showCaliImportBtn = value; }
        }

        public bool IsEnabledStartCaliBtn
        {
            get { return _isEnabledStartCaliBtn; }
            set { _isEnabledStartCaliBtn = value; }
        }

        public bool IsEnabledStartAutoCaliWizardBtn
        {
            get { return _isEnabledStartAutoCaliWizardBtn; }
            set { _isEnabledStartAutoCaliWizardBtn = value; }
        }

        public bool IsEnabledCheckCaliBtn
        {
            get { return _isEnabledCheckCaliBtn; }
            set { _isEnabledCheckCaliBtn = value; }
        }

        public bool IsEnabledStartWhiteLinBtn
        {
            get { return _isEnabledStartWhiteLinBtn; }
            set { _isEnabledStartWhiteLinBtn = value; }
        }

        public bool IsEnabledCaliImportBtn
        {
            get { return _isEnabledCaliImportBtn; }
            set { _isEnabledCaliImportBtn = value; }
        } 


        #endregion


        /// <summary>
        /// Takes ten positional bools: the five show flags, then the five enabled flags, each group
        /// in the order StartCali, StartAutoCaliWizard, CheckCali, StartWhiteLin, CaliImport. For
        /// example, true followed by four false, then true followed by four false, shows and
        /// enables only the start-calibration button. Swapping two arguments still compiles.
        /// </summary>
        public CaliButtonCellValueType(
                                                   bool showStartCaliBtn, 
                                                   bool showStartAutoCaliWizardBtn, 
                                                   bool showCheckCaliBtn, 
                                                   bool showStartWhiteLinBtn, 
                                                   bool showCaliImportBtn,
                                                   bool isEnabledStartCaliBtn,
                                                   bool isEnabledStartAutoCaliWizardBtn,
                                                   bool isEnabledCheckCaliBtn,
                                                   bool isEnabledStartWhiteLinBtn,
                                                   bool isEnabledCaliImportBtn)
        {
            _showStartCaliBtn = showStartCaliBtn;
            _showStartAutoCaliWizardBtn = showStartAutoCaliWizardBtn;
            _showCheckCaliBtn = showCheckCaliBtn;
            _showStartWhiteLinBtn = showStartWhiteLinBtn;
            _showCaliImportBtn = showCaliImportBtn;

            _isEnabledStartCaliBtn = isEnabledStartCaliBtn;
            _isEnabledStartAutoCaliWizardBtn = isEnabledStartAutoCaliWizardBtn;
            _isEnabledCheckCaliBtn = isEnabledCheckCaliBtn;
            _isEnabledStartWhiteLinBtn = isEnabledStartWhiteLinBtn;
            _isEnabledCaliImportBtn = isEnabledCaliImportBtn;
        
        }

        /// <summary>
        /// Subscribers receive the sender and the CalibrationEventArgs that were passed to
        /// OnCaliButonAction.
        /// </summary>
        public event CalibrationEventAction CalibrationAction;


        /// <summary>
        /// The sender and the arguments pass through untouched, so any detail about which button
        /// acted must already be in e.
        /// </summary>
        public void OnCaliButonAction(object sender, CalibrationEventArgs e)
        {
            // With no subscribers the event is null. This check turns the call into a no-op
            // instead of a NullReferenceException.
            if (CalibrationAction != null)
                CalibrationAction(sender, e);
        }



    }
}
