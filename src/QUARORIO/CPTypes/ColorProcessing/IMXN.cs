/*
 * Profile variant limited to mxn files for contone and dot proof, and to icc or icm for
 * characterization and output. Beyond those paths it adds a last change date and a next-gen flag.
 * ContoneProfile is also tagged for the LastChannelOrderCreationMethod use case.
 * IsUseNextGenProfiles is the one member here without a validation tag.
 */
using System;

using QUARORIO.CP.Proxy;
using QUARORIO.CP.UIChecking;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IMXN : IProfileBase
    {
        #region validationProperties
        [ColorProfileValidator(FileExtensions = "(mxn)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        [ValidationUseCase(UseCase = UpdateUseCase.LastChannelOrderCreationMethod)]
        string ContoneProfile { get; set; }

        [ColorProfileValidator(FileExtensions = "(mxn)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string DotProofProfile { get; set; }

        [ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string ICCCharacterizationProfile { get; set; }

        [ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string OutputProfile { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        DateTime LastChangeDate { get; set; }

        bool IsUseNextGenProfiles { get; set; }

        #endregion
    }
}
