/*
 * Grades a tip as information, an action or a critical notice.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum TipType
    {
        Info,
        Action,
        Critical
    }
}
