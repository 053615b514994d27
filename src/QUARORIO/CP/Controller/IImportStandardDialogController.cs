/*
 * Declares read-only access to the outcome of a standard import: the profile type, the imported
 * standard and its detail version, and the Mxn, Icc and Mx property sets. Two flags tell whether a
 * standard alone or a standard with its detail was imported.
 */
using System.Collections.Generic;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.Controller
{
    public interface IImportStandardDialogController
    {
        ProfileType ImportedTypeOfProfile { get; }

        Dialogs.MxnStandardPropertiesModel ImportedMxnStandardModel { get; }

        Standard.Standard ImportedStandard { get; }
        bool IsImportedStandard { get; }
        bool IsImportedStandardAndDetail { get; }
        string ImportedStandardDetailVersion { get; }
        MxnProperties ImportedMxnProperties { get; }
        IccProperties ImportedIccProperties { get; }
        MxProperties ImportedMxProperties { get; }

        List<StandardProofControl> GetFixedImportedStandardProofControls();
    }
}
