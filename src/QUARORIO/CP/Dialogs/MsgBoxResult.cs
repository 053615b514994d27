/*
 * Combines a yes or no answer with whether the box's check option was checked.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum MsgBoxResult
    {
        Checked_Yes,
        Checked_No,
        Unchecked_Yes,
        Unchecked_No
    }
}
