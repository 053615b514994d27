using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// Raised with the group row and its new expanded state.
    /// </summary>
    public delegate void OnExpandedInputGroupRowDelegate(InputGroupRow theInputGroupRow, bool Expanded);

    /// <summary>
    /// management table view, showing the status of the production 
    /// processes and queues accross the company's production line.
    /// </summary>  
    public interface IOverviewTable
    {

        /// <summary>
        /// Builds an output column based on the details passed.  Any updated output will be notified through the OnChange event.
        /// </summary>
        /// <param name="outputColumn">Sets all the settings of the required outputs column</param>
        void AddOutput(IOutputColumn outputColumn);

        /// <summary>
        /// Removes an output from the current table
        /// </summary>
        /// <param name="outputColumn">outputColumn to be removed from the table</param>
        bool RemoveOutput(IOutputColumn outputColumn);


        /// <summary>
        /// Removes an output from the current table. 
        /// </summary>
        /// <param name="outputColumnGuid">Guid of the required output column to be removed</param>
        bool RemoveOutput(System.Guid outputColumnGuid);


        /// <summary>
        /// Gets an output from the current table.
        /// </summary>
        /// <param name="outputColumnGuid">Guid of the required output column</param>
        IOutputColumn GetOutput(System.Guid outputColumnGuid);


        /// <summary>
        /// Move the indicated output to the new position and moves the output previously in that position too.
        /// </summary>
        /// <param name="outputColumnGuid">Guid of the output to move</param>
        /// <param name="newOutputIndex">New position to move the output too</param>
        bool MoveOutput(System.Guid outputColumnGuid, int newOutputIndex);

        /// <summary>
        /// Move the indicated output to the new position and moves the output previously in that position too.
        /// </summary>
        /// <param name="currentOutputindex">the index of the column to be moved</param>
        /// <param name="newOutputIndex">New position to move the output too</param>
        bool MoveOutput(int currentOutputindex, int newOutputIndex);


        /// <summary>
        /// Add a new group of inputs
        /// </summary>
        /// <param name="inputGroup">The group of inputs to add</param>
        void AddGroupRow(IInputGroupRow inputGroup);

        /// <summary>
        /// Adds several groups in one call instead of one at a time.
        /// </summary>
        void AddGroupRowCollection(IList<IInputGroupRow> inputGroupCollection);

        /// <summary>
        /// Remove a group of inputs and ALL its subgroups and inputs
        /// </summary>
        /// <param name="inputGroup">The group of inputs to remove</param>
        bool RemoveGroupRow(IInputGroupRow inputGroup);
        

        /// <summary>
        /// Remove a group of inputs using the groups ID and ALL its subgroups and inputs
        /// </summary>
        /// <param name="inputGroupRowGuid">Guid of the group of inputs to remove</param>
        bool RemoveGroupRow(System.Guid inputGroupRowGuid);
        

        /// <summary>
        /// Move a group to another position in the table
        /// </summary>
        /// <param name="inputGroup">The required group to move</param>
        /// <param name="newInputIndex">Index specifying where to move the input group</param>
        bool MoveGroupRow(IInputGroupRow inputGroup, int newInputIndex);

        /// <summary>
        /// Clears all rows from the output table
        /// </summary>
        void Clear();

        /// <summary>
        /// Event that is fired when a cell is selected or deselected
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> OnSelectionChanged;

        /// <summary>
        /// Looks up a group by its own Guid; GetGroupWithRow finds the group holding a sub row.
        /// </summary>
        IInputGroupRow GetGroupRow(System.Guid inputGroupRowGuid);

        /// <summary>
        /// Both Guids are needed since a cell sits at a row and output column.
        /// </summary>
        string GetCell(System.Guid rowGuid, System.Guid columnGuid);

        bool RemoveCell(System.Guid rowGuid, System.Guid columnGuid);

        bool UpdateCell(System.Guid rowGuid, System.Guid columnGuid, string newValue);

        IInputGroupRow GetGroupWithRow(System.Guid iInputRowGuid);

        void SelectCell(System.Guid rowGuid, System.Guid columnGuid);

        /// <summary>
        /// Gives the id of the leftmost output column.
        /// </summary>
        System.Guid GetFirstColumnID();

        void ResetInputGroupRowExtension(IInputGroupRow inputGroupRow);

        void RefreshDataGridView();

        /// <summary>
        /// Loads saved column settings from the Windows registry.
        /// </summary>
        void ReadColumnsRegistrySettings();

        void Expand(IInputGroupRow inputGroupRow);

        void Collapse(IInputGroupRow inputGroupRow);

        /// <summary>
        /// Fires after Expand or Collapse changes a group's state.
        /// </summary>
        event OnExpandedInputGroupRowDelegate OnExpandedInputGroupRow;

    }
}
