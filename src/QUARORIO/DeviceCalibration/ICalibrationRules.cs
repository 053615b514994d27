/*
 * Declares calibration rule values: average and maximum Delta E and Delta L, a maximum age,
 * undercoat intensity and background channels. Each Delta value has a Specified flag and a Use
 * switch. A customer rule set can be created from, reset to or removed beside the reference rules,
 * and GetXml returns both as XML.
 */
using System.Runtime.InteropServices;
using System.Resources;
using System.ComponentModel.Design;


namespace QUARORIO.DeviceCalibration
{
  [ComVisible(false)]
  public interface ICalibrationRules
  {
    double AverageDeltaE { get; set; }
    bool AverageDeltaESpecified { get; set; }
    double AverageDeltaL { get; set; }
    bool AverageDeltaLSpecified { get; set; }
    double MaxDeltaE { get; set; }
    bool MaxDeltaESpecified { get; set; }
    double MaxDeltaL { get; set; }
    bool MaxDeltaLSpecified { get; set; }
    int MaxAge { get; set; }
    double UnderCoatIntensity { get; set; }
    string BackgroundChannels { get; set; }

    void SetToDefaults();
    bool UseAverageDeltaE { get; set; }
    bool UseAverageDeltaL { get; set; }
    bool UseMaxAge { get; set; }
    bool UseMaxDeltaE { get; set; }
    bool UseMaxDeltaL { get; set; }
    bool UseUnderCoatMode { get; set; }

    #region QUARORIO DP
    bool AverageDeltaLWhiteSpecified { get; set; }
    bool UseAverageDeltaLWhite { get; set; }
    bool MaxDeltaLWhiteSpecified { get; set; }
    bool UseMaxDeltaLWhite { get; set; }
    /// <summary>
    /// These LW values pair with the LWhite Specified and Use flags above; no flag carries the LW
    /// name itself.
    /// </summary>
    double AverageDeltaLW { get; set; }
    double MaxDeltaLW { get; set; }
    #endregion


    #region Custom Rule def
    bool HasCustomerRules { get; }
    void GetXml(out string ruleXml, out string customizedRuleXml);
    void SetCustomerRuleToReferenceRule();
    void CreateCustomerRuleFromReferenceRuleIfNotExist();
    void RemoveCustomerRuleIfExist();
    #endregion
  }
}
