/*
 * Color preprocessing setting that links to a next item through nextItem, each item carrying a
 * Key. GetItemForKey looks up the member for a key, giving it through an out parameter alongside a
 * result. Every property in the validation region is tagged for the ColorProcessStandard update
 * use case, so changes to them are checked under that case.
 */
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IColorPreprocess
    {
        IColorPreprocess nextItem { get; set; }

        [SyncParentIgnore]
        string Key { get; set; }

        IQuarorioResult GetItemForKey(string key, out IColorPreprocess listMember);

        string GetColorSpaceDisplayStr();

        #region validationProperties

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ProfileType TypeOfProfile { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string InputProfileMX { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string InputProfileICC { get; set; }

        /// <summary>
        /// Read-only bool that sits beside the settable UseEmbedded enum below, so it can only
        /// change through UseEmbedded or other members.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool UseEmbeddedICC { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        EmbeddedICCProfile UseEmbedded { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string OutputProfileICC { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ICCRenderingIntent RenderingIntent { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool InUse { get; set; }

        #endregion
    }
}
