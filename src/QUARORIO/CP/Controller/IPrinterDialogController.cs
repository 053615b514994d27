/*
 * Declares the controller behind the printer dialog. It exposes the edited printer with its type,
 * name, paper and paper size, flags that enable each settings section, and state such as new,
 * duplicate and valid. It also saves and resets, checks name uniqueness, and hands out
 * sub-controllers and property pages.
 */
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Controller
{
    public interface IPrinterDialogController : IDialogController
    {
        bool FileOutSimulationAvailable();
        bool IsMediaManagementSupported { get; }
        bool IsNewPrinter { get; }
        bool IsNoDataUpload();
        bool IsPrinterTypeDefined { get; }
        bool IsValid { get; }
        string OrigPrinterName { get; }
        /// <summary>
        /// PaperSizeID and PaperTypeID have setters, while Printer, PrinterName and PrinterTypeID
        /// are get-only. The printer therefore enters through SetPrinterWithPrinterType, not
        /// through a property.
        /// </summary>
        Guid PaperSizeID { get; set; }
        Guid PaperTypeID { get; set; }
        PrinterBase Printer { get; }
        string PrinterName { get; }
        Guid PrinterTypeID { get; }
        string PrinterTypeName { get; }
        bool AllowToSavePrinter { get; set; }

        bool IsGeneralSettinsEnabled { get; set; }
        bool IsAdvancedSettinsEnabled { get; set; }
        bool IsJobDefaultsEnabled { get; set; }
        bool IsGeneralSettingsBasicEnabled { get; set; }
        bool IsGeneralSettingsConnectionEnabled { get; set; }
        bool IsGeneralSettingsMediaEnabled { get; set; }
        bool IsGeneralSettingsPrintToFileEnabled { get; set; }
        bool IsGeneralSettingsPrinterSettingsEnabled { get; set; }
        /// <summary>
        /// This is the only flag in the group without a setter, so it can be read but not changed
        /// through this interface.
        /// </summary>
        bool IsGeneralSettingsAutoDetectMeasDeviceChecked { get; }
        bool IsActivationDlgParent { get; set; }
        bool IsDuplicate { get; set; }

        /// <summary>
        /// The outcome is returned as IQuarorioResult, and IsValid and IsPrinterNameUnique are
        /// separate checks.
        /// </summary>
        IQuarorioResult Save();
        void Reset(List<Guid> guids);
        bool IsPrinterNameUnique();
        void UpdatePrinterSettings(string printerTypeName);
        IMediaSizeDialogController GetMediaSizeDialogController();
        QUARORIO.CP.Dialogs.Media.IPaperProperties GetPaperProperties();
        /// <summary>
        /// Unlike GetPaperProperties, this takes the Guid of the paper whose advanced media
        /// controller is wanted.
        /// </summary>
        IAdvancedMediaDialogController GetAdvancedMediaDialogController(Guid paperId);
        void ResetJobSettings();

        void SetPrinterWithPrinterType(PrinterBase printer);

        void PrepareDialogToShowFromDBTab();

        QUARORIOPropertyPage GetAdvancedSettingsPropertyPage();

        QUARORIOPropertyPage GetJobDefaultPropertyPage();

        void UpdateImpositionProoferMediaSize();
    }
}
