/*
 * Defines the data that a spot color iteration passes to its listeners: result, finish,
 * loading-progress and status event arguments, plus string constants that name validation
 * outcomes. The argument classes are plain property bags with no logic, so whatever raises an
 * event sets every value itself.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Wizard.SpotColorIteration
{  
    /// <summary>
    /// The result property starts as null until a sender assigns it.
    /// </summary>
    public class LoadSpotColorsStatusArgs : EventArgs
    {
        public IQuarorioResult Result { get; set; }
    }

    public class IterationFinishEventArgs : EventArgs
    {
        public Boolean AllColorsWithinRange { get; set; }
    }

    public class LoadingSpotColorsStatusArgs : EventArgs
    {
        public int Progress { get; set; }
        public String SpotColorName { get; set; }
    }

    /// <summary>
    /// Each property is settable on its own with no validation, and unset ones keep their defaults
    /// of null, zero or false.
    /// </summary>
    public class IterationStatusArgs : EventArgs
    {
        public String Message { get; set; }
        public int Progress { get; set; }
        public ProgressBarType ProgressBarType { get; set; }
        public Boolean IterationFinished {get;set;}
        public Boolean StepFinished { get; set; }
    }

    /// <summary>
    /// These values are plain strings matched by content. Each must stay unique, and changing one
    /// changes what it matches wherever it is compared or stored.
    /// </summary>
    public class SpotColorIterationValidationResultType
    {
        /// <summary>
        /// Each value repeats the class and member name, which keeps it distinct from the other
        /// five.
        /// </summary>
        public const String Success = "SpotColorIterationValidationResultType.Success";
        public const String WrongSpotColorType = "SpotColorIterationValidationResultType.WrongSpotColorType";
        public const String PrinterNotCalibrated = "SpotColorIterationValidationResultType.PrinterNotCalibrated";
        public const String PrinterNotAvailable = "SpotColorIterationValidationResultType.PrinterNotAvailable";
        public const String MediaNotSupported = "SpotColorIterationValidationResultType.MediaNotSupported";
        public const String PrinterNotSupported = "SpotColorIterationValidationResultType.PrinterNotSupported";
    }
}
