/*
 * Holds two on/off fail-evaluation actions for proof-controlled jobs and stores them through the
 * database interface given to the constructor. The property setters change only the in-memory
 * values, with no database write. UpdateProofControlledJobEvaluationActionSettings writes each
 * flag under one shared title with its own detail key, and changes a field only after that field's
 * write succeeds. Both properties carry display attributes with the same group name and category
 * key, with priorities 5 and 6.
 */
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    /// <summary>
    /// Fail-evaluation actions for proof-controlled jobs. The database passed in must be non-null
    /// before the update method is called.
    /// </summary>
    public class ProofControlledJobEvaluationActionSettings : IProofControlledJobEvaluationActionSettings
    {
        #region Private fields

        /// <summary>
        /// The constructor stores this with no null check, and the update method calls WriteDbInfo
        /// on it for its first write.
        /// </summary>
        private readonly IDbCommon _dbCommon;
        /// <summary>
        /// Starts as false. It changes through the property setter, which does not touch the
        /// database, or through the update method after a successful write.
        /// </summary>
        private bool _setCalibrationForProofControlledJobToOutdated;
        private bool _setPrinterToPaused;

        #endregion

        #region Class constructors

        public ProofControlledJobEvaluationActionSettings(IDbCommon dbCommon)
        {
            this._dbCommon = dbCommon;
        }


        #endregion

        //####################################################################################
        #region Properties

        [QUARORIODisplay("Set Job Calibration Outdated.", "Job and Image Proof Strip Evaluation Actions",
                    "The calibration for a proof controlled job can be set to outdated if the evaluation failed.",
                    ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_SetCaliOutdated",
                    CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_PCAOEvaluationAction",
                    DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_SetCaliOutdated"),
         QUARORIOEnumGroup(new[] { "Job and Image Proof Strip Evaluation Actions" }, Priority = 5)]
        public bool SetCalibrationForProofControlledJobToOutdated
        {
            get { return _setCalibrationForProofControlledJobToOutdated; }
            set { _setCalibrationForProofControlledJobToOutdated = value; }
        }

        /// <summary>
        /// This uses the same group name and category key as the calibration setting, with priority
        /// 6 against that setting's 5.
        /// </summary>
        [QUARORIODisplay("Set Printer To Paused.", "Job and Image Proof Strip Evaluation Actions",
                    "The printer can be set to paused if the evaluation failed.",
                    ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_SetPrinterToPaused",
                    CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_PCAOEvaluationAction",
                    DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_SetPrinterToPaused"),
         QUARORIOEnumGroup(new[] { "Job and Image Proof Strip Evaluation Actions" }, Priority = 6)]
        public bool SetPrinterToPaused
        {
            get { return _setPrinterToPaused; }
            set { _setPrinterToPaused = value; }
        }

        #endregion
        //####################################################################################

        public bool UpdateProofControlledJobEvaluationActionSettings(bool setCalibrationForProofControlledJobToOutdated, bool setPrinterToPaused)
        {
            // Flags are stored as bool.ToString, i.e. "True" or "False". The calibration flag is
            // written first. If that write fails, the printer flag is neither written nor changed.
            if (_dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                              ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetCaliToOutdated,
                              setCalibrationForProofControlledJobToOutdated.ToString()))
            {
                // The field is set only after the write succeeds, so a refused write leaves the
                // previous in-memory value in place.
                this._setCalibrationForProofControlledJobToOutdated = setCalibrationForProofControlledJobToOutdated;
            }
            else
            {
                return false;
            }

            // Reached only after the calibration flag was stored, so a failure here returns false
            // with the first setting already saved and applied.
            if (_dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                              ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetPrinterToPaused,
                              setPrinterToPaused.ToString()))
            {
                // Like the calibration flag, this field keeps its old value if its own write was
                // refused.
                _setPrinterToPaused = setPrinterToPaused;
            }
            else
            {
                return false;
            }

            // True only when both writes succeeded and both fields now hold the values passed in.
            return true;
        }
    }
}
