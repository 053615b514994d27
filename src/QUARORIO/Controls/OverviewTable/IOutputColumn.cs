using System;
using System.Drawing;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls.OverviewTable
{
	/// <summary>
	/// An outputColumn.  Each outputcolumn must have a unique outputId.  Any new or 
	/// updated outputcolumns will be notified through the OnChange event.
	/// </summary>
    public interface IOutputColumn
    {
        /// <summary>
        /// OutputID keys cell values in every input row, so changing it detaches existing cells.
        /// </summary>
        string Caption { get; set; }
        /// <summary>
        /// Must be unique among the table's output columns.
        /// </summary>
        Guid OutputID { get; set; }
        Image Image { get; set; }
        QuarorioControlConstants.OverviewWorkFlowState Status { get; set; }
        /// <summary>
        ///  Event target that can be registered so that the UI can be updated
        /// </summary>
        event EventHandler<PropertyChangedEventArgs> OnChange;
    }
}
