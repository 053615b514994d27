namespace QUARORIO.Controls.WorkflowView.Enums
{
    /// <summary>
    /// Determines the row type which is used to determine how a row is to be drawn
    /// </summary>
    public enum RowType
    {
        /// <summary>
        /// This is the row with the column names
        /// </summary>
        Header,
        /// <summary>
        /// This is the hotfolder group row
        /// </summary>
        Hotfolder,
        /// <summary>
        /// This is a row containing a workflow
        /// </summary>
        Workflow,
        /// <summary>
        /// This is for all recognized files row
        /// </summary>
        Recognized,
        /// <summary>
        /// This is for all unrecognized files row
        /// </summary>
        Unrecognized
    }
}
