/*
 * Describes an ICC-based profile. It is an IProfileBase that adds input and output profile paths,
 * an embedded-profile flag, a rendering intent and an engine, and each of them is tagged with the
 * ColorProcessStandard validation use case.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.CP.UIChecking;
using QUARORIO.CPTypes.Types;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IICC : IProfileBase
    {
        #region validation properties

        /// <summary>
        /// Input and output profiles accept only icc or icm files.
        /// </summary>
        [ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string InputProfile { get; set; }

        /// <summary>
        /// Settable here, unlike the read-only IColorPreprocess.UseEmbeddedICC.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool UseEmbeddedICC { get; set; }

        /// <summary>
        /// This has the same extension rule as InputProfile, but each attribute holds its own copy,
        /// so changing the allowed formats means editing both attributes.
        /// </summary>
        [ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string OutputProfile { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ICCRenderingIntent RenderingIntent { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ICCEngine Engine { get; set; }

        #endregion
    }
}
