using System;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Marked CLSCompliant(false), so not every .NET language is guaranteed to be able to consume
    /// this contract.
    /// </summary>
    [CLSCompliant(false)]
    public interface ICaliWizard : ICaliWizardBaseController
    {
        #region Properties

        ProfileType CaliProfileType { get; set; }

        Boolean ReadOnlyMode { get; set; }
        
        #region Prelinearization (Korrektur)

        /// <summary>
        /// User-defined prelineariazation condition.
        /// </summary>
        /// <remarks>
        /// If set to null, the <see cref="PreLinType.PrelinStep"/> mechanism uses prelinearization condition from <see cref="Condition"/> property.
        /// Set to not null to force specific prelinearization condition different from the one used for the calibration itself.
        /// </remarks>
        IMeasureCondition PrelinCondition { get; set; }

        /// <summary>
        /// Should prelinearization be done before the calibration.
        /// </summary>
        PreLinType PreLinNeeded { get; }

        #endregion
        /// <summary>
        /// Kept for existing callers. Any use produces a compiler warning, and new code goes
        /// through PaperName.
        /// </summary>
        [Obsolete("Use PaperName property instead")]
        string Media { get; set; }
        
        Boolean IsCustomCalibration { get; set; }
        
        /// <summary>
        /// This is separate from IsCaliWhite; the two flags are set independently.
        /// </summary>
        Boolean IsWhiteLinearization { get; set; }

        Boolean IsCaliWhite { get; set; }

        #endregion
    }
}
