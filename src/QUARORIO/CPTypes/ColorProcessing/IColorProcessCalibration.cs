/*
 * Calibration part of a color process. Its Set methods take printer pools, calibration container
 * pools, bindings and Guid IDs and return an IQuarorioResult; SetCalibration and
 * ResetCaliFileAndPrinterICC return nothing. Every member except HasBindingUpdate carries the
 * ColorProcessCalibration validation use case, and PaperTypeID also carries PaperSize. The file
 * path properties restrict their extensions through ColorProfileValidator patterns.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using System;

using QUARORIO.Db;
using QUARORIO.CP.Proxy;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IColorProcessCalibration
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetCustomCalibrationSystem(IPrinterPool printerPool, PrinterCali printerCali);

        /// <summary>
        /// Takes the whole system pools, while the methods beside it take separate printer and
        /// container pools; note it takes printerID before paperType.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetDefaultCustomCalibrationSystem(ICPSystemPools pools, Guid printerID, Guid paperType);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetCalibrationBindingSystem(IPrinterPool printerPool, ICaliContainerPool caliContainerPool, Guid caliBinding, Guid printerID);

        /// <summary>
        /// Guid arguments come here as paperType then printerID, the reverse of
        /// SetDefaultCustomCalibrationSystem; since all are Guid, swapping them still compiles, so
        /// callers must keep the order.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetDefaultCalibrationSystemNotDeactivated(IPrinterPool printerPool, ICaliContainerPool caliContainerPool, Guid paperType, Guid printerID);

        /// <summary>
        /// The only Set method taking a CaliContainer object; its Guids run printerType, paperType,
        /// printerID.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetDefaultCalibrationCaliContainerSystemNotDeactivated(ICPSystemPools pools, CaliContainer caliContainer, Guid printerType, Guid paperType, Guid printerID);

        /// <summary>
        /// Takes only IDs and no pools, unlike the other Set methods.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetCustomCalibration(Guid printerType, Guid paperType, Guid printerID);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        void SetCalibration(IColorProcessCalibration source);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IQuarorioResult SetCalibrationBinding(CaliContainer.Binding binding, PrinterCali printerCali);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        void ResetCaliFileAndPrinterICC(ICaliContainerPool caliContainerPool, IPrinterPool printerPool, Guid printerId);

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        bool IsCustom { get; }

        bool HasBindingUpdate { get; }

        #region ValidationProperties

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        Guid CaliContainerID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        Guid CaliContainerBindingID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        Guid PrinterTypeID { get; set; }

        /// <summary>
        /// Tagged for two use cases, so it is validated both for calibration and for paper size
        /// updates.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        Guid PaperTypeID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        string Hardware { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        string Settings { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        string PrinterAdvanced { get; set; }

        /// <summary>
        /// FileExtensions is a pattern of alternated groups; here mx3, mx3x, mx4, mx4x and mxc are
        /// allowed.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        [CP.UIChecking.ColorProfileValidator(FileExtensions = "(mx3)|(mx3x)|(mx4)|(mx4x)|(mxc)")]
        string Calibration { get; set; }

        /// <summary>
        /// Only icc or icm files pass the validator for this path.
        /// </summary>
        [CP.UIChecking.ColorProfileValidator(FileExtensions = "(icc)|(icm)")]
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        string PrinterICC { get; set; }

        #endregion
    }
}
