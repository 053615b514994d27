using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// What the system activation dialog and its controller exchange: the user's action, the
    /// printers, media, calibration sets and details to choose from, the current choice, the
    /// read-only and changed-by-user flags and the errors found.
    /// </summary>
    public class SystemActivationModel : ISystemActivationModel
    {
        public enum ViewAction
        {
            SelectedIndexChanged,
            Edit,
            Save
        }

        public SystemActivationModel()
        {
            Errors = new List<IWarningDescription>();
            Printers = new List<IComboItem>();
            Media = new List<IComboTreeItem>();
            CaliSets = new List<IComboItem>();
            Details = new List<ListItem>();
            SelectedDetails = new List<Guid>();
        }

        public ViewAction Action { get; set; }
        public IList<IWarningDescription> Errors { get; set; }
        public IQuarorioShowReferencesDialog QuarorioShowReferencesDialog { get; set; }
        public bool IsEditPrinterAllowed { get; set; }
        public bool IsMediaChangedByUser { get; set; }
        public bool IsCaliChangedByUser { get; set; }
        public bool IsStandardListChangedByUser { get; set; }

        public IPrinterDialog PrinterDialog { get; set; }
        public bool Disabled { get; set; }

        public bool SelectedPrinterReadOnly { get; set; }
        public bool SelectedMediaReadOnly { get; set; }
        public bool SelectedCaliSetReadOnly { get; set; }

        public IList<IComboItem> Printers { get; set; }
        public IList<IComboTreeItem> Media { get; set; }
        public IList<IComboItem> CaliSets { get; set; }
        public IList<ListItem> Details { get; set; }

        public IComboItem SelectedPrinter { get; set; }
        public IComboTreeItem SelectedMedia { get; set; }
        public IComboItem SelectedCaliSet { get; set; }
        public IList<Guid> SelectedDetails { get; set; }

        /// <summary>
        /// True when the other model holds the same choice: printer, medium, calibration set and
        /// details.
        /// </summary>
        public bool Equals(ISystemActivationModel other)
        {
            if (other == null)
            {
                return false;
            }

            return Equals(SelectedPrinter, other.SelectedPrinter)
                && Equals(SelectedMedia, other.SelectedMedia)
                && Equals(SelectedCaliSet, other.SelectedCaliSet)
                && (SelectedDetails ?? new List<Guid>()).SequenceEqual(other.SelectedDetails ?? new List<Guid>());
        }
    }
}
