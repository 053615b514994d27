/*
 * Controller contract for the spot color iteration dialog, extending IDialogController. The view
 * binds to its lists and to the selected combo items for printer, calibration container binding,
 * chart and standard. It sets tolerances, difference metric and iteration settings, then calls
 * actions such as StartIteration, AcceptResults or Cancel. Loading and iteration progress come
 * back through five events.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CP.Wizard.SpotColorIteration
{
    public interface ISpotColorIterationController:IDialogController
    {
        bool IsDummyAvailable { get; set; }

        string SpotColorName { get; }

        string SpotColorFilter { get; set; }

        List<ISpotColorItem> SpotColorItems { get; }

        /// <summary>
        /// Four separate counters, for all, full-tone, gradient and unsupported items. This
        /// interface does not derive them from SpotColorItems.
        /// </summary>
        int AllSpotColorItemsNumber { get; }
        int FullToneItemsNumber { get; }
        int GradientItemsNumber { get; }
        int NotSupportedItemsNumber { get; }

        List<ISpotColorResultItem> SpotColorResultItems { get; }

        int SelectedPatchNumber { get; }

        int SelectedSpotColorNumber { get; }

        List<IComboItem> InstalledPrinters { get; }

        IComboItem SelectedPrinterItem { get; set; }

        int CurrentPrinterJobCount { get; }

        PrinterStatusEnum CurrentPrintStatus { get; }

        string LoadedMedia { get; }

        List<IComboItem> CaliContainerBindings { get; }

        IComboItem SelectedCaliContainerBindingItem { get; set; }

        bool IsGamutFileAvailable { get; }

        /// <summary>
        /// The upper and lower gamut tolerances are two independent settable values.
        /// </summary>
        double GamutUpperTolerance { get; set; }

        double GamutLowerTolerance { get; set; }

        bool IsDotProofAvailable { get; }

        bool IsDotProofMode { get; set; }

        List<IComboItem> ChartItems { get; }

        IComboItem SelectedChartItem { get; set; }

        List<IComboItem> Standards { get; }

        IComboItem SelectedStandard { get; set; }

        string StandardMXFile { get; }

        /// <summary>
        /// An array whose length this contract does not fix.
        /// </summary>
        double[] StandardPaperTint { get; }

        bool IsManualIterationMode { get; set; }

        double IterationTolerance { get; set; }

        int IterationCycles { get; set; }

        List<IMatchSpotColorIterationItem> IterationItems { get; }

        int CurrentIteration { get; }


        /// <summary>
        /// SelectedDifferenceMethod is settable, and DifferenceMethods is the array of choices to
        /// pick from.
        /// </summary>
        ColorDifferenceMetric SelectedDifferenceMethod { get; set; }

        ColorDifferenceCalculationSpace DifferenceCalculationSpace { get; set; }

        ColorDifferenceMetric[] DifferenceMethods { get; }


        event EventHandler<IterationStatusArgs> IterationStatus;

        event EventHandler<LoadSpotColorsStatusArgs> SpotColorsStatus;

        event EventHandler<LoadingSpotColorsStatusArgs> LoadingProgressSpotColorsStatus;

        event EventHandler IterationStart;

        event EventHandler<IterationFinishEventArgs> IterationFinish;

        /// <summary>
        /// Actions report failure through IQuarorioResult rather than exceptions.
        /// </summary>
        IQuarorioResult Validate();

        IQuarorioResult LoadCustomProfile(string profile);
        
        IQuarorioResult StartIteration();

        IQuarorioResult AcceptResults();

        IQuarorioResult Cancel();

        /// <summary>
        /// The report path comes back through an out parameter, which an implementation must assign
        /// even when the call fails.
        /// </summary>
        IQuarorioResult GenerateReport(out string htmlFilePath);
    }
}
