/*
 * Defines two pieces of the auto-calibration wizard: a grid row of delta-E results, and a
 * maintenance wizard state. PreLinIterationRowData extends CaliIterationRowData with a text
 * average and maximum for red, green, blue, orange and pre-linearisation, each paired with a
 * separate validity flag. MaintenanceAutoCaliState keeps no values of its own. Its properties read
 * through to the IAutoCaliWizardData and IAutoCaliWizardManagerState objects handed by reference
 * to the base constructor, so any change made there shows up here on the next read.
 */
using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Dialogs;
using System.Windows.Forms;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers;
using System.Collections.Concurrent;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Shared.Tools.Net;
using QUARORIO.Shared.Tools;
using System.Runtime.ConstrainedExecution;

namespace QUARORIO.CP.AutoCaliWizard
{
    #region PreLinIterationRowData
    ///<summary>
    ///Derived RowData specific to Calibration
    ///</summary>
    public class PreLinIterationRowData : CaliIterationRowData
    {
        #region priv variable
        /// <summary>
        /// The results are stored as ready-formatted strings, so any numeric formatting or rounding
        /// has to be done before assignment; this class does no parsing.
        /// </summary>
        private string _averageRedDeltaE, _maxRedDeltaE, _averageGreenDeltaE, _maxGreenDeltaE, _averageBlueDeltaE, _maxBlueDeltaE, _averageOrangeDeltaE, _maxOrangeDeltaE, _averagePreLinDeltaE, _maxPreLinDeltaE;
        /// <summary>
        /// Each flag matches the string of the same name, but nothing here links the two: setting a
        /// string leaves its flag unchanged, so callers must set both.
        /// </summary>
        private bool _averageRedDeltaEValid, _maxRedDeltaEValid, _averageGreenDeltaEValid, _maxGreenDeltaEValid, _averageBlueDeltaEValid, _maxBlueDeltaEValid, _averageOrangeDeltaEValid, _maxOrangeDeltaEValid, _averagePreLinDeltaEValid, _maxPreLinDeltaEValid;
        #endregion priv variable
        /// <summary>
        /// These are plain pass-through accessors; null or empty strings are accepted and stored as
        /// given.
        /// </summary>
        public string AverageRedDeltaE { get { return _averageRedDeltaE; } set { _averageRedDeltaE = value; } }
        public string MaxRedDeltaE { get { return _maxRedDeltaE; } set { _maxRedDeltaE = value; } }
        public string AverageGreenDeltaE { get { return _averageGreenDeltaE; } set { _averageGreenDeltaE = value; } }
        public string MaxGreenDeltaE { get { return _maxGreenDeltaE; } set { _maxGreenDeltaE = value; } }
        public string AverageBlueDeltaE { get { return _averageBlueDeltaE; } set { _averageBlueDeltaE = value; } }
        public string MaxBlueDeltaE { get { return _maxBlueDeltaE; } set { _maxBlueDeltaE = value; } }
        public string AverageOrangeDeltaE { get { return _averageOrangeDeltaE; } set { _averageOrangeDeltaE = value; } }
        public string MaxOrangeDeltaE { get { return _maxOrangeDeltaE; } set { _maxOrangeDeltaE = value; } }
        public string AveragePreLinDeltaE { get { return _averagePreLinDeltaE; } set { _averagePreLinDeltaE = value; } }
        public string MaxPreLinDeltaE { get { return _maxPreLinDeltaE; } set { _maxPreLinDeltaE = value; } }
        //for Null checking
        public bool AverageRedDeltaEValid { get { return _averageRedDeltaEValid; } set { _averageRedDeltaEValid = value; } }
        public bool MaxRedDeltaEValid { get { return _maxRedDeltaEValid; } set { _maxRedDeltaEValid = value; } }
        public bool AverageGreenDeltaEValid { get { return _averageGreenDeltaEValid; } set { _averageGreenDeltaEValid = value; } }
        public bool MaxGreenDeltaEValid { get { return _maxGreenDeltaEValid; } set { _maxGreenDeltaEValid = value; } }
        public bool AverageBlueDeltaEValid { get { return _averageBlueDeltaEValid; } set { _averageBlueDeltaEValid = value; } }
        public bool MaxBlueDeltaEValid { get { return _maxBlueDeltaEValid; } set { _maxBlueDeltaEValid = value; } }
        public bool AverageOrangeDeltaEValid { get { return _averageOrangeDeltaEValid; } set { _averageOrangeDeltaEValid = value; } }
        public bool MaxOrangeDeltaEValid { get { return _maxOrangeDeltaEValid; } set { _maxOrangeDeltaEValid = value; } }
        public bool AveragePreLinDeltaEValid { get { return _averagePreLinDeltaEValid; } set { _averagePreLinDeltaEValid = value; } }
        public bool MaxPreLinDeltaEValid { get { return _maxPreLinDeltaEValid; } set { _maxPreLinDeltaEValid = value; } }
    }
    #endregion

    #region MaintenanceAutoCaliState

    ///<summary>
    /// This is a IMaintenanceState class with apt functionality specific for the Maintenance states, The actual classes are derived from this class so that the BaseAutoCali can liase with the derived classes
    ///</summary>
    public class MaintenanceAutoCaliState : AutoCaliWizardState, IMaintenanceAutoCaliState
    {

        #region Property
        /// <summary>
        /// The maintenance function is read from the shared wizard data on every access, so this
        /// reflects the printer data's current value rather than a snapshot taken at construction.
        /// </summary>
        public MaintenanceFunctions MaintenanceFct { get { return DataInterface.MaintenanceFct; } }
        /// <summary>
        /// The 'new' modifier hides the base member rather than overriding it, so code holding this
        /// object as AutoCaliWizardState gets the base value, not DataInterface.CurrentProgress.
        /// </summary>
        public new int CurrentProgress { get { return DataInterface.CurrentProgress; } }
        public new ProgressHint CurrentProgressHint { get { return DataInterface.CurrentProgressHint; } }
        /// <summary>
        /// Returns the pre-linearisation iteration count from the shared data, not a counter kept
        /// by this state.
        /// </summary>
        public int Iteration { get { return DataInterface.PreLinearisationIteration; } }
        /// <summary>
        /// Hides the base Status with the pre-calibration iteration status; which one a caller sees
        /// depends on the static type of its reference.
        /// </summary>
        public new AutoCalibrationStates Status { get { return DataInterface.PreCaliIterationStatus; } }
        /// <summary>
        /// Public property to stored the userselected row of the grid
        /// </summary>
        public int UserSelectedRow { get { return WizardManagerData.UserSelectedRow; } set { WizardManagerData.UserSelectedRow = value; } }

        #endregion Property

        public event EventHandler<EventArgs> IterationUpdate;
        public event EventHandler<EventArgs> ProgressUpdate;
        public event EventHandler<EventArgs> CaliDataChanged;        

        #region stateMethods
        /// <summary>        
        /// Constructor specific to the derived autocali class. Navigation backwards is disabled for maintenance states.
        /// </summary>
        /// <param name="iDataInterface"></param>
        public MaintenanceAutoCaliState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData) : base(ref iDataInterface, ref iWizardManagerData)
        {
            // Runs after the base constructor, so it overrides any navigation setting the base
            // applied; maintenance states can't be stepped back from.
            BackwardNavigationEnabled = false;            
        }

        public void DisplayCurrentResults()
        {            
        }

        public IProfile GetIterationProfile(int iteration)
        {
            return null;
        }

        public IProfile GetPreLinProfile()
        {
            return null;
        }
        #endregion

       
    }
    #endregion
}
