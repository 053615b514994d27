/*
 * State of the system activation dialog: option lists for printers, media tree, calisets and
 * details, the selection in each, a read-only flag per selection, flags for user changes, errors,
 * a view action and dialog references.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface ISystemActivationModel
    {
        SystemActivationModel.ViewAction Action { get; set; }
        IList<IWarningDescription> Errors { get; set; }
        IQuarorioShowReferencesDialog QuarorioShowReferencesDialog { get; set; }        
        bool IsEditPrinterAllowed { get; set; }
        bool IsMediaChangedByUser { get; set; }
        bool IsCaliChangedByUser { get; set; }
        bool IsStandardListChangedByUser { get; set; }
        /// <summary>
        /// Declared beside object.Equals, so a call whose argument is typed ISystemActivationModel
        /// binds to this overload.
        /// </summary>
        bool Equals(ISystemActivationModel other);

        IPrinterDialog PrinterDialog { get; set; }
        bool Disabled { get; set; }

        bool SelectedPrinterReadOnly { get; set; }
        bool SelectedMediaReadOnly { get; set; }
        bool SelectedCaliSetReadOnly { get; set; }

        //MAIN PROPERTIES

        IList<IComboItem> Printers { get; set; }
        IList<IComboTreeItem> Media { get; set; }
        IList<IComboItem> CaliSets { get; set; }
        IList<ListItem> Details { get; set; }

        //COMPONET STATES

        IComboItem SelectedPrinter { get; set; }
        IComboTreeItem SelectedMedia { get; set; }
        IComboItem SelectedCaliSet { get; set; }
        /// <summary>
        /// Details are selected as a list of Guids, while the printer, media and caliset selections
        /// are single items.
        /// </summary>
        IList<Guid> SelectedDetails { get; set; }
    }
}
