/*
 * Profile with contone, dot proof and ICC characterization paths, each limited by file extension
 * and tagged for the ColorProcessStandard use case. ContoneProfile allows the widest set,
 * including icc and icm. DotProofProfile allows only mx5 and mxd.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.CP.UIChecking;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IMX : IProfileBase
    {
        #region validationproperties
        [ColorProfileValidator(FileExtensions = "(mx5)|(mx4)|(mx4x)|(icc)|(icm)|(mx3)|(mx3x)|(mxn)|(mxd)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string ContoneProfile { get; set; }

        [ColorProfileValidator(FileExtensions = "(mx5)|(mxd)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string DotProofProfile { get; set; }

        [ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string ICCCharacterizationProfile { get; set; }

        #endregion
    }
}
