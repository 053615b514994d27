/*
 * Proof standard part of a color process: it names a standard detail by ID and name, exposes a
 * read-only profile list and the profile in use, and is filled from a standard detail by one of
 * two Set methods. Instances are comparable, so implementations define an order between them.
 * StandardDetailID and StandardName are tagged for both the ColorProcessStandard and PaperTint use
 * cases.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;

using System;

using QUARORIO.Types.Enums;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IColorProcessStandard : IComparable
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperTint)]
        Guid StandardDetailID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperTint)]
        string StandardName { get; set; }

        string StandardVersion { get; set; }

        ISONormVersionEnum ISONormVersion { get; set; }

        /// <summary>
        /// Read-only collection, so callers can't add or remove profiles through it.
        /// </summary>
        global::System.Collections.ObjectModel.ReadOnlyCollection<IProfileBase> Profiles { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        int ProofType { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ProfileType TypeOfProfile { get; set; }

        StandardType TypeOfStandardDefinition { get; set; }

        IProfileBase UsedProfile { get; }

        /// <summary>
        /// Only this overload takes an optional custom standard, which defaults to null; the
        /// force-profile-paths variant takes none.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IQuarorioResult SetFromStandardDetail(CPTypes.System.IColorProcessRequest colorProcessRequest, Guid standardDetailID, Standard customStandard = null);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IQuarorioResult SetFromStandardDetailWithForceProfilePathsUpdate(CPTypes.System.IColorProcessRequest colorProcessRequest, Guid standardDetailID);
    }
}
