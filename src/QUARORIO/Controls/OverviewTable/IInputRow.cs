/*
 * Contract for one input row of the overview table: its Guid, caption, per-column cell text keyed
 * by column Guid, inactive output ids, status and counts, plus two change events.
 */
using System;
using System.Collections.Generic;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls.OverviewTable
{
    public interface IInputRow
    {
        System.Guid InputID { get; set; }
        string Caption { get; set; }
        /// <summary>
        /// CellValues and InactiveOutputIDs are getter-only, so callers change their contents but
        /// cannot replace the collections.
        /// </summary>
        Dictionary<Guid, string> CellValues { get; }
        List<Guid> InactiveOutputIDs { get; }
        QuarorioControlConstants.OverviewWorkFlowState Status { get; set; }
        int Total { get; set; }
        /// <summary>
        /// OverallTotal can be null, while Total always holds an int.
        /// </summary>
        Nullable<int> OverallTotal { get; set; }

        void Clear();
        string GetCell(System.Guid columnGuid);
        bool RemoveCell(System.Guid columnGuid);
        bool UpdateCell(System.Guid columnGuid, string newValue);

        /// <summary>
        /// Event target that can be registered so that the UI can be updated
        /// </summary>
        event EventHandler<PropertyChangedEventArgs> OnChange;
        event EventHandler<System.EventArgs> RowChanged;

    }
}
