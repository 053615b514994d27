/*
 * Holds the general ProofControl settings: the measurement data folder, the default
 * color-difference formula, and the ISO 12647-7:2016 validation flag, exposed to a property editor
 * through attributes. Property setters change only memory. The two
 * UpdateProofControlOutputSettings overloads write the folder, and optionally the metric, under
 * the ProofControl section before changing the fields. The two-argument overload depends on the
 * one-argument overload succeeding first.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlOutputSettings : IProofControlOutputSettings
    {
        #region Private fields

        /// <summary>
        /// Not null-checked by the constructor, while both update methods dereference it, so the
        /// update methods need a non-null database.
        /// </summary>
        private readonly IDbCommon _dbCommon;
        private string _proofControlOutputPath;
        private ColorDifferenceMetric _colorDifferenceMetric;
        /// <summary>
        /// Starts as true. Neither update overload in this class writes it to the database.
        /// </summary>
        private bool _isoNormVersion2016 = true;
        #endregion

        #region Class constructors

        /// <summary>
        /// The metric is not set here, so it keeps the enum's default value until a setter or
        /// update assigns it.
        /// </summary>
        public ProofControlOutputSettings(IDbCommon dbCommon)
        {
            this._dbCommon = dbCommon;
            _proofControlOutputPath = string.Empty;
        }

        #endregion

        //####################################################################################
        #region Properties

        [QUARORIODisplay("Measurement Data Folder", "General Configuration", "Measurement data folder.",
                    ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_MeasurementDataFolder",
                    CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_GeneralConfiguration",
                     DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_MeasurementDataFolder"),
            QUARORIOEnumGroup(new[] { "General Configuration" }, Priority = 1), 
            Editor(typeof (FolderNameEditor), typeof (UITypeEditor))]
        public string ProofControlOutputPath
        {
            get { return _proofControlOutputPath; } 
            set { _proofControlOutputPath = value; }
        }

        [QUARORIODisplay("Color Difference Formula", "General Configuration", "Default formula for calculating the differences between actual and target colors.",
                     ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_ColorDifferenceFormula",
                     CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_GeneralConfiguration",
                     DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_ColorDifferenceFormula",
                     Priority = 2),
        QUARORIOEnumGroup(new[] { "General Configuration" }, Priority = 1)]
        public ColorDifferenceMetric ProofControlDefaultMetric
        {
            get { return _colorDifferenceMetric; }
            set { _colorDifferenceMetric = value; }
        }

        [QUARORIODisplay("ISO Norm 12647-7:2016", "General Configuration", "ProofControle Inline jobs will be validated with the ISO Norm 12467-7:2016 version",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_ISONorm2016",
            CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_GeneralConfiguration",
            DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_ISONorm2016",
            Priority = 2),
        QUARORIOEnumGroup(new[] { "General Configuration" }, Priority = 1)]
        public bool ISONormVersion2016
        {
            get { return _isoNormVersion2016; }
            set { _isoNormVersion2016 = value; }
        }
        #endregion
        //####################################################################################

        public bool UpdateProofControlOutputSettings(string proofControlOutputPath, ColorDifferenceMetric defaultMetric)
        {
            if (!UpdateProofControlOutputSettings(proofControlOutputPath))
                return false;

            bool success = _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                                ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDefaultMetric,
                                                defaultMetric.ToString());
            
            _colorDifferenceMetric = defaultMetric;

            return success;
        }

        /// <summary>
        /// The path field is updated only after the database write reports success, so a failed
        /// write leaves memory unchanged.
        /// </summary>
        public bool UpdateProofControlOutputSettings(string proofControlOutputPath)
        {
            if (!_dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                       ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOutputFolder,
                                       proofControlOutputPath))
            {
                return false;
            }

            _proofControlOutputPath = proofControlOutputPath;
            return true;
        }
    }
}
