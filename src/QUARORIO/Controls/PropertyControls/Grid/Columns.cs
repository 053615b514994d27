namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// The columns of the property editor grid, in the order <see cref="PropertyEditorGridView"/>
    /// adds them: the expand/collapse icons, the property name and the value.
    /// </summary>
    public enum Columns
    {
        ExpandCollapse = 0,
        Name = 1,
        Value = 2
    }
}
