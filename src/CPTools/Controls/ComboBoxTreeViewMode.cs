/*
 * Display styles for tree combo items, valued 0 through 3.
 */
namespace CPTools.Controls
{
    public enum ComboBoxTreeViewMode
    {
        Default = 0,
        RedText = 1,
        DisabledText,
        DisabledTextItalic
    }
}
