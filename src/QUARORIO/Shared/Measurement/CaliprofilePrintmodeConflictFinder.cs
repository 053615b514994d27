/*
 * Decides whether a caliprofile clashes with the calibration type required by a printer's print
 * mode. It reads the profile through the COM wrapper, resolves the printer's model, rebuilds a
 * caliset binding from the hardware and settings XML, and compares the print mode's calibration
 * type with the expected profile type. Missing input, an unreadable or non-cali profile, a failed
 * XML load or an exception all yield false.
 */
using System;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Printer;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// gets the conflicting printmode causing conflicts behind the scene..
    /// you can add additional parameters here to acheive this task.
    /// </summary>
    public class CaliprofilePrintmodeConflictFinder
    {
        #region Conflicts behind the scene
        /// <summary>
        /// takes in caliprofile and caliset, looksup the profile for conflicts caused behind the scene by printmode,
        /// required format mx.pcb.cali
        /// </summary>
        public static bool IsProfileTypePrintModeConflict(ICPSystem iCpSystem, string iProfile, ProfileType iProfileType, Guid iPrinterId, Guid iPaperTypeId, string iHardwareXml, string iSettingsXml)
        {
            // Stays false on every early exit; it is set to true only as the last step of the
            // comparison.
            bool isProfileTypePrintModeConflict = false;
            try
            {
                // An empty printer ID or a null system means no conflict, and the profile is not
                // read at all.
                if (iPrinterId != Guid.Empty && iCpSystem != null)
                {
                    // ms_pProfileCOMInfo read the profile
                    ProfileCOMInfo ms_pProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                    // The profile must be read successfully, be valid, be a caliprofile and carry
                    // valid cali info; otherwise no conflict is reported.
                    if (ms_pProfileCOMInfo.GetProfileInfo(iProfile) &&
                       ms_pProfileCOMInfo.OutParams.IsValid &&
                       ms_pProfileCOMInfo.OutParams.TypeOfProfile == QUARORIO.CPTypes.ColorProcessing.ProfileType.Caliprofile &&
                       ms_pProfileCOMInfo.OutParams.MxInfo.IsValidCali)
                    {
                        // iPrinterId identifies a printer, which is mapped here to its model type
                        // ID before a binding is created.
                        Guid modelId = iCpSystem.SystemPools.PrinterPool.GetPrinterTypeID(iPrinterId);
                        PrinterCalisetBinding pcb = iCpSystem.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(modelId);
                        if (pcb != null)
                        {
                            bool bSetXmlSucceeded = false;
                            // SetXml is attempted only when at least one XML string is non-empty;
                            // if both are empty the flag stays false and no conflict is reported.
                            if (!(string.IsNullOrEmpty(iHardwareXml) && string.IsNullOrEmpty(iSettingsXml)))
                            {
                                bSetXmlSucceeded = pcb.SetXml(iPaperTypeId, iHardwareXml, iSettingsXml);
                            }
                            if (bSetXmlSucceeded)
                            {
                                isProfileTypePrintModeConflict = false;

                                // Mx3Profile expects CaliTypeCMM, Mx4Profile expects
                                // CaliTypePlatform and MxcProfile expects CaliTypeInLine; a
                                // mismatch is a conflict. For example, Mx4Profile with a CMM print
                                // mode returns true. Any other profile type never conflicts.
                                CaliType currentPrintmodeCaliType = pcb.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();

                                /*
                                *  conflict only if it it says so
                                *   (Mx3Profile && pmCaliTypeCMM) 
                                *   (Mx4Profile && pmCaliTypePlatform) 
                                *   (MxcProfile && pmCaliTypeInLine))
                                * */
                                if ((iProfileType == ProfileType.Mx3Profile && currentPrintmodeCaliType != CaliType.CaliTypeCMM) ||
                                   (iProfileType == ProfileType.Mx4Profile && currentPrintmodeCaliType != CaliType.CaliTypePlatform) ||
                                   (iProfileType == ProfileType.MxcProfile && currentPrintmodeCaliType != CaliType.CaliTypeInLine))
                                {
                                    //*** conflict IS detected ***
                                    isProfileTypePrintModeConflict = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only traced. Because true is assigned as the final step, any
                // exception leads to a result of false.
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "CaliprofilePrintmodeConflictFinder", "IsProfileTypePrintModeConflict", ex.Message));
            }
            return isProfileTypePrintModeConflict;
        }
        #endregion Conflicts behind the scene
    }
}
