using System.Collections.ObjectModel;
using System.Drawing;
using QUARORIO.Controls.OverviewTable;

namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// A group row holds sub rows and also carries recognised and not-recognised file summary rows.
    /// </summary>
    public interface IInputGroupRow : IInputRow
    {
        Image CollapseImage { get; set; }

        Image ExpandImage { get; set; }

        bool IsExpanded { get; set; }

        /// <summary>
        /// Adds the sub row and raises change notification, unlike AddSubRowNoChangedEventFollows.
        /// </summary>
        void AddSubRow(InputRow inputRow);

        /// <summary>
        /// Adds a sub row without updating the UI. This is required when the UI is been updated 
        /// with no notification to the server about the changes
        /// </summary>
        /// <param name="inputRow"></param>
        void AddSubRowNoChangedEventFollows(InputRow inputRow);

        /// <summary>
        ///Remove a sub row from a given inputgrouprow
        /// </summary>
        /// <param name="inputRow">Row to be removed</param>
        /// <returns>True if the row were successfully removed, false if the row to remove wasn't 
        /// found and therefore no action taken</returns>
        bool RemoveSubRow(InputRow inputRow);

        /// <summary>
        ///Remove a sub row by id from given inputgrouprow
        /// </summary>
        /// <param name="inputRowGuid">The unique Guid of the row to be removed</param>
        /// <returns>True if the row were successfully removed, false if the row to remove 
        /// wasn't found and therefore no action taken</returns>
        bool RemoveSubRow(System.Guid inputRowGuid);

        /// <summary>
        /// iNewPos is the target index among this group's sub rows.
        /// </summary>
        void MoveSubRow(System.Guid iInputRowGuid, int iNewPos);

        IInputRow GetInputRow(System.Guid inputRowGuid);

        Collection<IInputRow> GetInputRows();

        /// <summary>
        /// Returns the summary row for files no workflow matched.
        /// </summary>
        NotRecognizedFilesInputRow GetNotRecognizedFilesInputRow();

        RecognizedFilesInputRow GetRecognizedFilesInputRow();
    }
}
