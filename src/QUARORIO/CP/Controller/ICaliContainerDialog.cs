/*
 * Declares the controller behind a CaliContainer dialog. It holds the edited container with its
 * printer type, paper type and optional cali type. It checks for duplicates, binding cali types
 * and white ink color domains, sets up bindings, and initialises for a new or duplicated
 * container.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Controller
{
    public interface ICaliContainerDialog : IDialogController
    {
        CaliContainer Container { get; set; }
        Guid PrinterTypeID { get; set; }
        Guid PaperTypeID { get; set; }
        /// <summary>
        /// Nullable, so the dialog can hold no cali type at all.
        /// </summary>
        Nullable<CaliType> CurrentCaliType { get; set; }

        PrinterCalisetBinding CreateHelperPrinter(CaliContainer.Binding binding);
        bool HasCaliContainerDuplicateBindings();

        bool HasCaliContainerDuplicates();

        bool IsQuarorioCaliContainer { get; }

        bool IsBindingCaliTypeCorrect();

        bool HasContainerWhiteInkColorDomain(CaliContainer container);

        void SetDefaultMasterBindings();

        void UpdateBindings();

        string GetVersionString(List<CaliContainer> containers);

        void Init(bool isNew);

        void InitDuplicate(bool duplicate);

        void CheckStandardCalis();

        void CheckSpotColorCalis();
    }
}
